/*
 * A ListView that selects every item when exactly Ctrl+A is pressed.
 */
using System.Windows.Forms;

namespace DeviceScan
{
    public class ExtListView : ListView
    {
        public ExtListView()
        {
            InitializeComponent();           
        }

        private void InitializeComponent()
        {
            this.KeyDown += new KeyEventHandler(extListView_KeyDown);
        }

        private void extListView_KeyDown(object sender, KeyEventArgs e)
        {
            // if ctrl+A is pressed
            if ((e.Modifiers == Keys.Control) && (e.KeyCode == Keys.A))
            {
                if (sender != null)
                {
                    // Selection is cleared first, then every index is added; Ctrl+Shift+A does not
                    // match because Modifiers must equal Control alone.
                    SelectedIndices.Clear();
                    for (int i = 0; i < this.Items.Count; i++)
                    {
                        SelectedIndices.Add(i);
                    }
                }
            }
        }
    }
}
