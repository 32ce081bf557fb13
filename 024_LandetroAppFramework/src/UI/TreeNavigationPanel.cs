using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LandetroAppFramework.UI
{
    /// <summary>
    /// A navigation panel: a title above a tree; docked at the top, its height follows the
    /// content unless the owner sizes it through AutoResize.
    /// </summary>
    public class TreeNavigationPanel : UserControl
    {
        #region Private Members

        private Label titleLabel;
        private TreeView treeView;
        private bool ownerSized;
        private bool resizing;

        #endregion

        #region Events

        public event TreeViewEventHandler AfterSelect;
        public event TreeViewEventHandler AfterExpand;
        public event TreeViewEventHandler AfterCollapse;
        public event NodeLabelEditEventHandler BeforeLabelEdit;
        public event NodeLabelEditEventHandler AfterLabelEdit;
        public event KeyEventHandler TreeKeyDown;

        #endregion

        #region Constructor

        public TreeNavigationPanel()
        {
            this.titleLabel = new Label();
            this.treeView = new TreeView();
            this.SuspendLayout();

            this.titleLabel.Dock = DockStyle.Top;
            this.titleLabel.Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold);
            this.titleLabel.Height = 20;
            this.titleLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.titleLabel.Visible = false;
            this.titleLabel.Name = "titleLabel";

            this.treeView.Dock = DockStyle.Fill;
            this.treeView.BorderStyle = BorderStyle.None;
            this.treeView.HideSelection = false;
            this.treeView.Name = "treeView";
            this.treeView.AfterSelect += new TreeViewEventHandler(treeView_AfterSelect);
            this.treeView.AfterExpand += new TreeViewEventHandler(treeView_AfterExpand);
            this.treeView.AfterCollapse += new TreeViewEventHandler(treeView_AfterCollapse);
            this.treeView.BeforeLabelEdit += new NodeLabelEditEventHandler(treeView_BeforeLabelEdit);
            this.treeView.AfterLabelEdit += new NodeLabelEditEventHandler(treeView_AfterLabelEdit);
            this.treeView.KeyDown += new KeyEventHandler(treeView_KeyDown);

            this.Controls.Add(this.treeView);
            this.Controls.Add(this.titleLabel);
            this.Dock = DockStyle.Top;
            this.Height = 100;
            this.ResumeLayout(false);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The title shown above the tree.
        /// </summary>
        [DefaultValue("")]
        public string Title
        {
            get { return titleLabel.Text; }
            set
            {
                titleLabel.Text = value;
                titleLabel.Visible = !string.IsNullOrEmpty(value);
                FitHeight();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TreeNodeCollection Nodes
        {
            get { return treeView.Nodes; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TreeNode SelectedNode
        {
            get { return treeView.SelectedNode; }
            set { treeView.SelectedNode = value; }
        }

        public ImageList Images
        {
            get { return treeView.ImageList; }
            set { treeView.ImageList = value; }
        }

        public bool HotTracking
        {
            get { return treeView.HotTracking; }
            set { treeView.HotTracking = value; }
        }

        public bool LabelEdit
        {
            get { return treeView.LabelEdit; }
            set { treeView.LabelEdit = value; }
        }

        public bool ShowLines
        {
            get { return treeView.ShowLines; }
            set { treeView.ShowLines = value; }
        }

        public bool ShowRootLines
        {
            get { return treeView.ShowRootLines; }
            set { treeView.ShowRootLines = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IComparer NodeSorter
        {
            get { return treeView.TreeViewNodeSorter; }
            set { treeView.TreeViewNodeSorter = value; }
        }

        /// <summary>
        /// The context menu of the tree.
        /// </summary>
        public ContextMenuStrip TreeContextMenu
        {
            get { return treeView.ContextMenuStrip; }
            set { treeView.ContextMenuStrip = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Fits the height to the content, between the given bounds.
        /// </summary>
        public void AutoResize(int minHeight, int maxHeight)
        {
            ownerSized = true;
            SetFittedHeight(minHeight, maxHeight);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Height of the title and of the visible nodes.
        /// </summary>
        private int GetContentHeight()
        {
            int rows = CountVisibleNodes(treeView.Nodes);
            int height = Math.Max(1, rows) * treeView.ItemHeight + 6 + (Height - ClientSize.Height);
            if (titleLabel.Visible || !string.IsNullOrEmpty(titleLabel.Text))
                height += titleLabel.Height;
            return height;
        }

        private static int CountVisibleNodes(TreeNodeCollection nodes)
        {
            int count = 0;
            foreach (TreeNode node in nodes)
            {
                count++;
                if (node.IsExpanded)
                    count += CountVisibleNodes(node.Nodes);
            }
            return count;
        }

        private void SetFittedHeight(int minHeight, int maxHeight)
        {
            if (resizing)
                return;
            int height = GetContentHeight();
            if (maxHeight > 0 && height > maxHeight)
                height = maxHeight;
            if (height < minHeight)
                height = minHeight;
            if (height == Height)
                return;

            resizing = true;
            try
            {
                Height = height;
            }
            finally
            {
                resizing = false;
            }
        }

        /// <summary>
        /// Fits the height to the content unless the owner sizes the panel.
        /// </summary>
        private void FitHeight()
        {
            if (!ownerSized)
                SetFittedHeight(0, 0);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
                FitHeight();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            FitHeight();
        }

        #endregion

        #region Event Handlers

        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (AfterSelect != null)
                AfterSelect(this, e);
        }

        private void treeView_AfterExpand(object sender, TreeViewEventArgs e)
        {
            FitHeight();
            if (AfterExpand != null)
                AfterExpand(this, e);
        }

        private void treeView_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            FitHeight();
            if (AfterCollapse != null)
                AfterCollapse(this, e);
        }

        private void treeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (BeforeLabelEdit != null)
                BeforeLabelEdit(this, e);
        }

        private void treeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (AfterLabelEdit != null)
                AfterLabelEdit(this, e);
        }

        private void treeView_KeyDown(object sender, KeyEventArgs e)
        {
            if (TreeKeyDown != null)
                TreeKeyDown(this, e);
        }

        #endregion
    }
}
