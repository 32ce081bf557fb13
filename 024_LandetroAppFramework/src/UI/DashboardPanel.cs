using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LandetroAppFramework.UI
{
    /// <summary>
    /// A panel of a dashboard: a caption strip (the panel's Text, with a button that collapses
    /// and expands the panel) above the client area pnlClient.
    /// </summary>
    public class DashboardPanel : UserControl
    {
        #region Protected Members

        /// <summary>
        /// The client area.
        /// </summary>
        protected Panel pnlClient;

        #endregion

        #region Private Members

        private ToolStrip captionStrip;
        private ToolStripLabel captionLabel;
        private ToolStripButton expandButton;
        private bool expanded = true;
        private bool toolStripHidden;
        private readonly List<DashboardPanel> dependencies = new List<DashboardPanel>();

        #endregion

        #region Constructor

        public DashboardPanel()
        {
            this.pnlClient = new Panel();
            this.captionStrip = new ToolStrip();
            this.captionLabel = new ToolStripLabel();
            this.expandButton = new ToolStripButton();
            this.SuspendLayout();

            this.captionLabel.Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold);
            this.expandButton.Alignment = ToolStripItemAlignment.Right;
            this.expandButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.expandButton.Text = "\u25B2";
            this.expandButton.Click += new EventHandler(expandButton_Click);

            this.captionStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.captionStrip.Dock = DockStyle.Top;
            this.captionStrip.Items.AddRange(new ToolStripItem[] { captionLabel, expandButton });
            this.captionStrip.Name = "captionStrip";

            this.pnlClient.Dock = DockStyle.Fill;
            this.pnlClient.BackColor = SystemColors.Window;
            this.pnlClient.Name = "pnlClient";

            this.Controls.Add(this.pnlClient);
            this.Controls.Add(this.captionStrip);
            this.BorderStyle = BorderStyle.FixedSingle;
            this.ResumeLayout(false);
        }

        #endregion

        #region Properties

        /// <summary>
        /// False shows only the caption.
        /// </summary>
        [DefaultValue(true)]
        public bool Expanded
        {
            get { return expanded; }
            set
            {
                if (expanded == value)
                    return;
                expanded = value;
                pnlClient.Visible = expanded;
                expandButton.Text = expanded ? "\u25B2" : "\u25BC";
                if (Parent != null)
                    Parent.PerformLayout();
            }
        }

        /// <summary>
        /// The panels this panel depends on.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<DashboardPanel> Dependencies
        {
            get { return dependencies; }
        }

        /// <summary>
        /// Height of the panel when collapsed.
        /// </summary>
        internal int CaptionHeight
        {
            get { return toolStripHidden ? Height : captionStrip.Height + (Height - ClientSize.Height); }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Hides the caption strip.
        /// </summary>
        protected void HideToolStrip()
        {
            toolStripHidden = true;
            captionStrip.Visible = false;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            captionLabel.Text = Text;
        }

        #endregion

        #region Event Handlers

        private void expandButton_Click(object sender, EventArgs e)
        {
            Expanded = !Expanded;
        }

        #endregion
    }
}
