using System;

namespace CommonUtils.Wizard
{
    /// <summary>
    /// Handles the closing of a wizard page.
    /// </summary>
    public delegate void PageEventHandler(object sender, PageEventArgs e);

    /// <summary>
    /// The page the wizard goes to; a handler may change it, and the current page keeps the
    /// wizard where it is.
    /// </summary>
    public class PageEventArgs : EventArgs
    {
        private WizardPage page;

        public PageEventArgs(WizardPage page)
        {
            this.page = page;
        }

        public WizardPage Page
        {
            get { return page; }
            set { page = value; }
        }
    }
}
