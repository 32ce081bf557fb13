using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace CommonUtils
{
    /// <summary>
    /// Panels laid on top of each other, of which only the one at PanelIndex is shown.
    /// </summary>
    public class OverlappedControl : UserControl
    {
        private readonly List<Panel> panels = new List<Panel>();
        private int panelIndex = -1;

        public OverlappedControl()
        {
            this.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// The panels.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<Panel> Panels
        {
            get { return panels; }
        }

        /// <summary>
        /// Index in Panels of the panel shown, -1 for none.
        /// </summary>
        [DefaultValue(-1)]
        public int PanelIndex
        {
            get { return panelIndex; }
            set
            {
                panelIndex = value;
                for (int i = 0; i < panels.Count; i++)
                {
                    Panel panel = panels[i];
                    if (i == panelIndex)
                    {
                        if (!Controls.Contains(panel))
                            Controls.Add(panel);
                        panel.Dock = DockStyle.Fill;
                        panel.Visible = true;
                        panel.BringToFront();
                    }
                    else
                    {
                        panel.Visible = false;
                    }
                }
            }
        }
    }
}
