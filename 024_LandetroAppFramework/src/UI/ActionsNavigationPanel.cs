using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LandetroAppFramework.UI
{
    /// <summary>
    /// The links of an actions navigation panel; a link added is shown in the panel.
    /// </summary>
    public class ActionLinkLabelCollection : Collection<ActionLinkLabel>
    {
        #region Private Members

        private readonly ActionsNavigationPanel owner;

        #endregion

        #region Constructor

        internal ActionLinkLabelCollection(ActionsNavigationPanel owner)
        {
            this.owner = owner;
        }

        #endregion

        #region Overrides

        protected override void InsertItem(int index, ActionLinkLabel item)
        {
            base.InsertItem(index, item);
            owner.AttachLink(item);
        }

        protected override void RemoveItem(int index)
        {
            ActionLinkLabel item = this[index];
            base.RemoveItem(index);
            owner.DetachLink(item);
        }

        #endregion
    }

    /// <summary>
    /// A navigation panel: a title above a list of action links; docked at the top, its height
    /// follows the visible links.
    /// </summary>
    public class ActionsNavigationPanel : UserControl
    {
        #region Protected Members

        protected const int LinkIndent = 10;
        protected const int GroupSpacing = 8;
        protected const int LinkSpacing = 2;

        #endregion

        #region Private Members

        private string title = "";
        private readonly ActionLinkLabelCollection actionsList;
        private bool layingOut;

        #endregion

        #region Constructor

        public ActionsNavigationPanel()
        {
            actionsList = new ActionLinkLabelCollection(this);
            this.Dock = DockStyle.Top;
            this.Height = 60;
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The title shown above the links.
        /// </summary>
        [DefaultValue("")]
        public string Title
        {
            get { return title; }
            set
            {
                title = value ?? "";
                Invalidate();
            }
        }

        /// <summary>
        /// The links, shown in this order.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ActionLinkLabelCollection ActionsList
        {
            get { return actionsList; }
        }

        /// <summary>
        /// Height of the title band.
        /// </summary>
        protected virtual int TitleHeight
        {
            get { return Font.Height + 8; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Lays the visible links out again.
        /// </summary>
        public void RefreshList()
        {
            PerformLayout();
            Invalidate();
        }

        #endregion

        #region Internal Methods

        internal void AttachLink(ActionLinkLabel link)
        {
            if (!Controls.Contains(link))
                Controls.Add(link);
            link.VisibleChanged += new EventHandler(link_VisibleChanged);
            PerformLayout();
        }

        internal void DetachLink(ActionLinkLabel link)
        {
            link.VisibleChanged -= new EventHandler(link_VisibleChanged);
            Controls.Remove(link);
            PerformLayout();
        }

        #endregion

        #region Layout and Painting

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // a hidden panel reports its links hidden too, it is laid out when it is shown
            if (layingOut || !Visible)
                return;

            layingOut = true;
            try
            {
                int y = TitleHeight + LinkSpacing;
                foreach (ActionLinkLabel link in actionsList)
                {
                    if (!link.Visible)
                        continue;
                    if (link.StartsGroup)
                        y += GroupSpacing;
                    link.Location = new Point(LinkIndent, y);
                    y += link.Height + LinkSpacing;
                }
                int height = y + 6 + (Height - ClientSize.Height);
                if (Height != height)
                    Height = height;
            }
            finally
            {
                layingOut = false;
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
                PerformLayout();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle band = new Rectangle(0, 0, ClientSize.Width, TitleHeight);
            using (Brush brush = new SolidBrush(SystemColors.Control))
                e.Graphics.FillRectangle(brush, band);
            DrawTitle(e.Graphics, band);
        }

        /// <summary>
        /// Draws the title in its band.
        /// </summary>
        protected virtual void DrawTitle(Graphics graphics, Rectangle band)
        {
            using (Font font = new Font(Font, FontStyle.Bold))
            {
                TextRenderer.DrawText(graphics, title, font, new Rectangle(band.X + 6, band.Y, band.Width - 6, band.Height),
                    SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            }
        }

        #endregion

        #region Event Handlers

        private void link_VisibleChanged(object sender, EventArgs e)
        {
            PerformLayout();
        }

        #endregion
    }
}
