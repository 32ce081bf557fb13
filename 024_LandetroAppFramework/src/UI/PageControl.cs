using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LandetroAppFramework.UI
{
    /// <summary>
    /// Base of the pages: a navigation column on the left (navigationControl, with
    /// panelPlaceHolder at its top), a splitter and the content area (panelPageContent); the
    /// framework gives the page its id and the framework before Load, and calls OnSelect,
    /// OnLeave, OnRequest and OnClose.
    /// </summary>
    public class PageControl : UserControl
    {
        #region Protected Members

        /// <summary>
        /// True while the page is the one shown.
        /// </summary>
        protected internal bool isActive;

        /// <summary>
        /// The navigation column on the left.
        /// </summary>
        protected Panel navigationControl;

        /// <summary>
        /// The top part of the navigation column.
        /// </summary>
        protected Panel panelPlaceHolder;

        /// <summary>
        /// The splitter between the navigation column and the content area.
        /// </summary>
        protected Splitter splitter;

        /// <summary>
        /// The content area on the right.
        /// </summary>
        protected Panel panelPageContent;

        #endregion

        #region Private Members

        private IFramework framework;
        private string id = "";
        private string caption = "";
        private Icon icon;

        #endregion

        #region Constructor

        public PageControl()
        {
            this.panelPageContent = new Panel();
            this.splitter = new Splitter();
            this.navigationControl = new Panel();
            this.panelPlaceHolder = new Panel();
            this.navigationControl.SuspendLayout();
            this.SuspendLayout();

            this.panelPlaceHolder.Dock = DockStyle.Top;
            this.panelPlaceHolder.Height = 8;
            this.panelPlaceHolder.Name = "panelPlaceHolder";

            this.navigationControl.Dock = DockStyle.Left;
            this.navigationControl.Width = 220;
            this.navigationControl.AutoScroll = true;
            this.navigationControl.BackColor = SystemColors.Window;
            this.navigationControl.Name = "navigationControl";
            this.navigationControl.Controls.Add(this.panelPlaceHolder);

            this.splitter.Dock = DockStyle.Left;
            this.splitter.Name = "splitter";

            this.panelPageContent.Dock = DockStyle.Fill;
            this.panelPageContent.Name = "panelPageContent";

            // docked from the last one added: the navigation column, the splitter, then the
            // content area fills the rest
            this.Controls.Add(this.panelPageContent);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.navigationControl);

            this.navigationControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The host; set by the framework before Load.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IFramework Framework
        {
            get { return framework; }
            set { framework = value; }
        }

        /// <summary>
        /// The page id, used as recipient of requests.
        /// </summary>
        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// The caption of the page in the navigation tree.
        /// </summary>
        public string Caption
        {
            get { return caption; }
            set { caption = value; }
        }

        /// <summary>
        /// The icon of the page in the navigation tree.
        /// </summary>
        public Icon Icon
        {
            get { return icon; }
            set { icon = value; }
        }

        /// <summary>
        /// Width of the navigation column.
        /// </summary>
        public int SplitterPosition
        {
            get { return navigationControl.Width; }
            set { navigationControl.Width = value; }
        }

        #endregion

        #region Virtual Methods

        /// <summary>
        /// Called when the page is shown.
        /// </summary>
        public virtual void OnSelect()
        {
            isActive = true;
        }

        /// <summary>
        /// Called when another page is shown instead of this one; the page's Leave event follows,
        /// as the focus leaves a page that is hidden (the pages that had not held the focus too).
        /// </summary>
        public virtual void OnLeave()
        {
            isActive = false;
            OnLeave(System.EventArgs.Empty);
        }

        /// <summary>
        /// Called when the application closes.
        /// </summary>
        public virtual void OnClose()
        {
        }

        /// <summary>
        /// Answers a request from another page or from the framework.
        /// </summary>
        /// <param name="senderId">Id of the sender.</param>
        /// <param name="method">Request name.</param>
        /// <param name="list">Request arguments, may be null.</param>
        /// <returns>The answer to the request.</returns>
        public virtual object OnRequest(string senderId, string method, params object[] list)
        {
            return null;
        }

        #endregion
    }
}
