using System;
using System.Drawing;
using System.Windows.Forms;

namespace LandetroAppFramework
{
    /// <summary>
    /// The main window: the menu, the navigation tree on the left, the host of the current page
    /// on the right, the bottom note bar and the status bar.
    /// </summary>
    internal class MainForm : Form
    {
        #region Private Members

        private MenuStrip mainMenu;
        private ToolStripMenuItem toolsMenu;
        private TreeView navigationTree;
        private Splitter navigationSplitter;
        private Panel pageHost;
        private Panel bottomNoteBar;
        private Label bottomNoteLabel;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel statusLabel;
        private ToolStripProgressBar statusProgress;
        private ImageList navigationImages;
        private EventHandler bottomNoteClick;

        #endregion

        #region Constructor

        public MainForm()
        {
            navigationImages = new ImageList();
            navigationImages.ColorDepth = ColorDepth.Depth32Bit;
            navigationImages.ImageSize = new Size(16, 16);

            pageHost = new Panel();
            pageHost.Dock = DockStyle.Fill;
            pageHost.Name = "pageHost";

            navigationSplitter = new Splitter();
            navigationSplitter.Dock = DockStyle.Left;

            navigationTree = new TreeView();
            navigationTree.Dock = DockStyle.Left;
            navigationTree.Width = 200;
            navigationTree.HideSelection = false;
            navigationTree.FullRowSelect = true;
            navigationTree.ShowLines = false;
            navigationTree.ImageList = navigationImages;
            navigationTree.Name = "navigationTree";

            bottomNoteLabel = new Label();
            bottomNoteLabel.Dock = DockStyle.Fill;
            bottomNoteLabel.TextAlign = ContentAlignment.MiddleLeft;
            bottomNoteLabel.Padding = new Padding(6, 0, 0, 0);
            bottomNoteLabel.Click += new EventHandler(OnBottomNoteClick);

            bottomNoteBar = new Panel();
            bottomNoteBar.Dock = DockStyle.Bottom;
            bottomNoteBar.Height = 26;
            bottomNoteBar.Visible = false;
            bottomNoteBar.Controls.Add(bottomNoteLabel);
            bottomNoteBar.Click += new EventHandler(OnBottomNoteClick);

            statusLabel = new ToolStripStatusLabel();
            statusLabel.Spring = true;
            statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            statusProgress = new ToolStripProgressBar();
            statusProgress.Visible = false;
            statusStrip = new StatusStrip();
            statusStrip.Items.AddRange(new ToolStripItem[] { statusLabel, statusProgress });

            toolsMenu = new ToolStripMenuItem("&Tools");
            mainMenu = new MenuStrip();
            mainMenu.Items.Add(toolsMenu);

            // docked from the last one added to the first one: menu, status strip, note bar,
            // tree, splitter, then the page host fills the rest
            this.Controls.Add(pageHost);
            this.Controls.Add(navigationSplitter);
            this.Controls.Add(navigationTree);
            this.Controls.Add(bottomNoteBar);
            this.Controls.Add(statusStrip);
            this.Controls.Add(mainMenu);
            this.MainMenuStrip = mainMenu;

            this.StartPosition = FormStartPosition.CenterScreen;
            this.Name = "MainForm";
        }

        #endregion

        #region Properties

        public TreeView NavigationTree
        {
            get { return navigationTree; }
        }

        public ImageList NavigationImages
        {
            get { return navigationImages; }
        }

        public Panel PageHost
        {
            get { return pageHost; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds an entry to the Tools menu.
        /// </summary>
        public void AddToolsMenuItem(string text, EventHandler onClick)
        {
            toolsMenu.DropDownItems.Add(text, null, onClick);
        }

        /// <summary>
        /// Shows a note in the bottom bar; an empty message hides the bar.
        /// </summary>
        public void ShowBottomNote(string message, BottomNoteType type, EventHandler onClick)
        {
            bottomNoteClick = onClick;
            if (string.IsNullOrEmpty(message))
            {
                bottomNoteBar.Visible = false;
                return;
            }

            bottomNoteLabel.Text = message;
            bottomNoteBar.BackColor = (type == BottomNoteType.Warning) ? Color.FromArgb(255, 225, 160) : SystemColors.Info;
            bottomNoteLabel.ForeColor = SystemColors.InfoText;
            bottomNoteLabel.Cursor = (onClick != null) ? Cursors.Hand : Cursors.Default;
            bottomNoteBar.Visible = true;
        }

        /// <summary>
        /// The note shown in the bottom bar, "" when the bar is hidden.
        /// </summary>
        public string BottomNote
        {
            get { return bottomNoteBar.Visible ? bottomNoteLabel.Text : ""; }
        }

        /// <summary>
        /// Sets the status bar text and progress.
        /// </summary>
        public void SetStatus(string text, int progress, bool showProgress)
        {
            statusLabel.Text = text;
            statusProgress.Visible = showProgress;
            if (showProgress && progress >= statusProgress.Minimum && progress <= statusProgress.Maximum)
                statusProgress.Value = progress;
        }

        /// <summary>
        /// The status bar text.
        /// </summary>
        public string StatusText
        {
            get { return statusLabel.Text; }
        }

        #endregion

        #region Event Handlers

        private void OnBottomNoteClick(object sender, EventArgs e)
        {
            if (bottomNoteClick != null)
                bottomNoteClick(this, e);
        }

        #endregion
    }
}
