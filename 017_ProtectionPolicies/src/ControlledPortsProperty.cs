/*
 * Shows each device port as a checkable list item, loads the checked state from the policy's
 * ControlledPorts node and writes it back as a string of '1' and '0' characters, one per port in
 * list order. Load fills the list, ItemChecked marks the page dirty, and SaveData stores the
 * string and saves the policy. MyPolicySettings must be assigned before the page loads.
 */
using System;
using System.Windows.Forms;
using CommonUtils;
using CommonUtils.PropertyPage;
using ESECCrmi;

namespace ProtectionPolicies
{
    public partial class ControlledPortsProperty : PropertyPageBase
    {
        #region Variables

        private PolicySettings policySettings;
        private bool contentWasChanged;

        #endregion

        #region Properties

        public PolicySettings MyPolicySettings
        {
            get { return policySettings; }
            set { this.policySettings = value; }
        }

        /// <summary>
        /// False once the page is shown and true after any save, so callers can read it after the
        /// page closes.
        /// </summary>
        public bool ContentWasChanged
        {
            get { return contentWasChanged; }
            set { this.contentWasChanged = value; }
        }

        #endregion

        public ControlledPortsProperty()
        {
            InitializeComponent();
        }

        #region Dialog Events

        private void ControlledPortsProperties_Load(object sender, EventArgs e)
        {
            loadPorts();
            // Clears the dirty flag that setting check states during loading turned on through
            // ItemChecked.
            IsDirty = false;
        }

        private void loadPorts()
        {
            // Adding items
            for (int i = 0; i < ResourceStructures.portsNames.Count; i++)
            {
                ListViewItem lv = new ListViewItem(ResourceStructures.portsNames[(ResourceStructures.DevicePorts)i]);
                lv.ImageIndex = i;
                lvPorts.Items.Add(lv);
            }

            // Selecting 
            if (MyPolicySettings.SelectNode("ControlledPorts"))
            {
                string selected = MyPolicySettings.GetNodeProperty("ports");
                if (selected == null) selected = "";
                // A stored string such as "101" checks items 0 and 2 and unchecks item 1; ports
                // beyond its length stay unchecked and extra characters are ignored.
                int count = Math.Min(selected.Length, ResourceStructures.portsNames.Count);
                for (int i = 0; i < count; i++)
                {
                    if (selected[i].Equals('1')) lvPorts.Items[i].Checked = true;
                    else lvPorts.Items[i].Checked = false;
                }
            }

            // Counting items
            int c = 0;
            for (int i = 0; i < lvPorts.Items.Count; i++)
            {
                if (lvPorts.Items[i].Checked) c++;
            }
            lvPorts.TotalItemsChecked = c;
        }

        private void SavePorts()
        {
            // Builds one character per port in list order, the same layout loadPorts reads back.
            string selected = "";
            for (int i = 0; i < lvPorts.Items.Count; i++)
            {
                if (lvPorts.Items[i].Checked) selected += "1";
                else selected += "0";
            }

            if (MyPolicySettings.SelectNode("ControlledPorts"))
            {
                MyPolicySettings.SetNodeProperty("ports", selected);
            }
            // Saves even when the ControlledPorts node cannot be selected, in which case the
            // string is not stored.
            MyPolicySettings.Save();
        }

        private void lvPorts_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            IsDirty = true;
        }

        private void ControlledPortsProperties_SaveData(bool isNew, PropertyPageBase sender)
        {
            SavePorts();

            contentWasChanged = true;
        }

        private void ControlledPortsProperty_Shown(object sender, EventArgs e)
        {
            contentWasChanged = false;
        }

        #endregion
    }
}
