using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LandetroAppFramework.UI
{
    /// <summary>
    /// An item of a task pad: an image, a title (the Text) and a flow of links, each named by
    /// a link id.
    /// </summary>
    public class TaskPadItemEx : UserControl
    {
        #region Delegates and Events

        /// <summary>
        /// A link of the item was clicked.
        /// </summary>
        /// <param name="linkId">Id of the link.</param>
        public delegate void LinkClickedDelegate(string linkId);

        public event LinkClickedDelegate LinkClicked;

        #endregion

        #region Private Members

        private const int ItemMargin = 8;
        private const int LinkSpacing = 16;

        private readonly List<LinkLabel> links = new List<LinkLabel>();
        private Font titleFont = new Font(SystemFonts.DefaultFont, FontStyle.Bold);
        private Color titleColor = SystemColors.ControlText;
        private Font linkFont = SystemFonts.DefaultFont;
        private Color linkColor = Color.RoyalBlue;
        private Color linkHoverColor = Color.Blue;
        private Image imageMain;
        private bool hotTrack;
        private bool hover;
        private int maximumLinksWidth;
        private bool layingOut;

        #endregion

        #region Constructor

        public TaskPadItemEx()
        {
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            this.Dock = DockStyle.Top;
            this.Height = 60;
        }

        #endregion

        #region Properties

        public Font TitleFont
        {
            get { return titleFont; }
            set { titleFont = value ?? SystemFonts.DefaultFont; PerformLayout(); Invalidate(); }
        }

        public Color TitleColor
        {
            get { return titleColor; }
            set { titleColor = value; Invalidate(); }
        }

        public Font LinkFont
        {
            get { return linkFont; }
            set
            {
                linkFont = value ?? SystemFonts.DefaultFont;
                foreach (LinkLabel link in links)
                    link.Font = linkFont;
                PerformLayout();
            }
        }

        public Color LinkColor
        {
            get { return linkColor; }
            set
            {
                linkColor = value;
                foreach (LinkLabel link in links)
                    link.LinkColor = link.VisitedLinkColor = linkColor;
            }
        }

        public Color LinkHoverColor
        {
            get { return linkHoverColor; }
            set
            {
                linkHoverColor = value;
                foreach (LinkLabel link in links)
                    link.ActiveLinkColor = linkHoverColor;
            }
        }

        /// <summary>
        /// The image on the left of the item.
        /// </summary>
        public Image ImageMain
        {
            get { return imageMain; }
            set { imageMain = value; PerformLayout(); Invalidate(); }
        }

        /// <summary>
        /// True to highlight the item under the mouse.
        /// </summary>
        [DefaultValue(false)]
        public bool HotTrack
        {
            get { return hotTrack; }
            set { hotTrack = value; Invalidate(); }
        }

        /// <summary>
        /// The width the links may take before they wrap, 0 for the item's width.
        /// </summary>
        [DefaultValue(0)]
        public int MaximumLinksWidth
        {
            get { return maximumLinksWidth; }
            set { maximumLinksWidth = value; PerformLayout(); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds a link.
        /// </summary>
        /// <param name="linkId">Id passed to LinkClicked.</param>
        /// <param name="text">Text of the link.</param>
        public void AddLink(string linkId, string text)
        {
            LinkLabel link = new LinkLabel();
            link.AutoSize = true;
            link.Text = text;
            link.Tag = linkId;
            link.Name = linkId;
            link.Font = linkFont;
            link.LinkColor = link.VisitedLinkColor = linkColor;
            link.ActiveLinkColor = linkHoverColor;
            link.LinkBehavior = LinkBehavior.HoverUnderline;
            link.BackColor = Color.Transparent;
            link.LinkClicked += new LinkLabelLinkClickedEventHandler(link_LinkClicked);
            link.MouseEnter += new EventHandler(link_MouseEnter);
            link.MouseLeave += new EventHandler(link_MouseLeave);
            links.Add(link);
            Controls.Add(link);
            PerformLayout();
        }

        /// <summary>
        /// Enables or disables a link.
        /// </summary>
        public void EnableLink(string linkId, bool enabled)
        {
            foreach (LinkLabel link in links)
            {
                if ((string)link.Tag == linkId)
                    link.Enabled = enabled;
            }
        }

        #endregion

        #region Layout and Painting

        private int ContentLeft
        {
            get { return ItemMargin + ((imageMain != null) ? imageMain.Width + ItemMargin : 0); }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (layingOut)
                return;

            layingOut = true;
            try
            {
                int left = ContentLeft;
                int right = ClientSize.Width - ItemMargin;
                if (maximumLinksWidth > 0)
                    right = Math.Min(right, left + maximumLinksWidth);
                int x = left;
                int y = ItemMargin + titleFont.Height + 6;
                int rowHeight = 0;
                foreach (LinkLabel link in links)
                {
                    Size size = link.PreferredSize;
                    if (x > left && x + size.Width > right)
                    {
                        x = left;
                        y += rowHeight + 4;
                        rowHeight = 0;
                    }
                    link.Location = new Point(x, y);
                    x += size.Width + LinkSpacing;
                    rowHeight = Math.Max(rowHeight, size.Height);
                }
                int height = Math.Max(y + rowHeight, ItemMargin + ((imageMain != null) ? imageMain.Height : 0)) + ItemMargin;
                height += Height - ClientSize.Height;
                if (links.Count > 0 && Height != height)
                    Height = height;
            }
            finally
            {
                layingOut = false;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (hotTrack && hover)
            {
                using (Brush brush = new SolidBrush(Color.FromArgb(240, 245, 255)))
                    e.Graphics.FillRectangle(brush, ClientRectangle);
            }
            if (imageMain != null)
                e.Graphics.DrawImage(imageMain, ItemMargin, ItemMargin, imageMain.Width, imageMain.Height);
            TextRenderer.DrawText(e.Graphics, Text, titleFont, new Point(ContentLeft, ItemMargin), titleColor);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            SetHover(true);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            SetHover(ClientRectangle.Contains(PointToClient(Control.MousePosition)));
        }

        private void SetHover(bool value)
        {
            if (hover == value)
                return;
            hover = value;
            if (hotTrack)
                Invalidate();
        }

        #endregion

        #region Event Handlers

        private void link_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (LinkClicked != null)
                LinkClicked((string)((LinkLabel)sender).Tag);
        }

        private void link_MouseEnter(object sender, EventArgs e)
        {
            SetHover(true);
        }

        private void link_MouseLeave(object sender, EventArgs e)
        {
            SetHover(ClientRectangle.Contains(PointToClient(Control.MousePosition)));
        }

        #endregion
    }
}
