using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CommonUtils.Wizard
{
    /// <summary>
    /// A page of a wizard; its Text is its title.
    /// </summary>
    public class WizardPage : Panel
    {
        private Wizard wizard;
        private bool isFinishPage;
        private bool canClickTitle = true;

        /// <summary>
        /// Raised when the page is shown by Next.
        /// </summary>
        public event EventHandler ShowFromNext;

        /// <summary>
        /// Raised when the page is shown by Back.
        /// </summary>
        public event EventHandler ShowFromBack;

        /// <summary>
        /// Raised when Next leaves the page; the handler may change the page to go to.
        /// </summary>
        public event PageEventHandler CloseFromNext;

        /// <summary>
        /// Raised before Next leaves the page; cancel keeps the wizard on the page.
        /// </summary>
        public event CancelEventHandler ValidatingContent;

        public WizardPage()
        {
            this.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// The wizard of the page.
        /// </summary>
        [Browsable(false)]
        public Wizard Wizard
        {
            get { return wizard; }
            set { wizard = value; }
        }

        /// <summary>
        /// Next finishes the wizard on this page.
        /// </summary>
        [DefaultValue(false)]
        public bool IsFinishPage
        {
            get { return isFinishPage; }
            set
            {
                isFinishPage = value;
                if (wizard != null && wizard.Page == this)
                    wizard.UpdateButtons();
            }
        }

        /// <summary>
        /// Clicking the page's title in the navigation panel goes to the page.
        /// </summary>
        [DefaultValue(true)]
        public bool CanClickTitle
        {
            get { return canClickTitle; }
            set { canClickTitle = value; }
        }

        internal void RaiseShowFromNext()
        {
            if (ShowFromNext != null)
                ShowFromNext(this, EventArgs.Empty);
        }

        internal void RaiseShowFromBack()
        {
            if (ShowFromBack != null)
                ShowFromBack(this, EventArgs.Empty);
        }

        internal void RaiseCloseFromNext(PageEventArgs e)
        {
            if (CloseFromNext != null)
                CloseFromNext(this, e);
        }

        internal bool RaiseValidatingContent()
        {
            CancelEventArgs e = new CancelEventArgs();
            if (ValidatingContent != null)
                ValidatingContent(this, e);
            return !e.Cancel;
        }
    }
}
