/*
 * Shows each device category as a checkable list item, loads which ones are checked from the
 * policy's ControlledDeviceCategories node, and writes the choices back as a string of '1' and '0'
 * characters, one per category in list order. Load fills and checks the list, ItemChecked marks
 * the page dirty, ValidateData may ask for confirmation, and SaveData stores the string and saves
 * the policy. PolicySettings and the three Select flags must be set before the page loads.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommonUtils;
using ESECCrmi;
using CommonUtils.PropertyPage;

namespace ProtectionPolicies
{
    public partial class ControlledDevCategoriesProperty : PropertyPageBase
    {
        #region Properties

        /// <summary>
        /// Reset to false when the page is shown and set to true after each save, so a caller can
        /// tell afterwards whether a save happened.
        /// </summary>
        public bool ContentWasChanged { get; set; }
        public PolicySettings PolicySettings { get; set; }
        /// <summary>
        /// These flags pick which RiskCriterias lists decide the selection of unchecked items; only
        /// LoadDeviceCategories reads them.
        /// </summary>
        public bool SelectUncontrolledHighRiskDeviceCategories { get; set; }
        public bool SelectUncontrolledLowRiskDeviceCategories { get; set; }
        public bool SelectUncontrolledMediumRiskDeviceCategories { get; set; }

        #endregion

        public ControlledDevCategoriesProperty()
        {
            InitializeComponent();
        }

        #region Wizard Event Handling

        private void ControlledDevCategoriesProperty_Load(object sender, EventArgs e)
        {
            LoadDeviceCategories();
            // Checking items while loading raises ItemChecked, which sets IsDirty, so it is
            // cleared here to keep a freshly opened page unchanged.
            IsDirty = false;
        }

        private void ControlledDevCategoriesProperty_SaveData(bool isNew, PropertyPageBase sender)
        {
            SaveDevices();

            ContentWasChanged = true;
        }

        private void ControlledDevCategoriesProperty_Shown(object sender, EventArgs e)
        {
            ContentWasChanged = false;
        }

        private bool ControlledDevCategoriesProperty_ValidateData()
        {
            // Only the item at index 8 is guarded: when it is checked, the HID warning appears and
            // choosing Cancel makes validation return false; otherwise no prompt is shown.
            if (lvDevices.Items[8].Checked &&
                MsgBox.Show(
                    String.Format(Properties.Resources.ControlledHIDQuestion, Properties.Resources.DeviceCategoryHIDs), 
                    MessageBoxButtons.OKCancel, 
                    MessageBoxIcon.Warning) == DialogResult.Cancel)
            {
                return false;
            }

            return true;
        }

        #endregion

        #region EventHandler

        private void lvDevices_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            IsDirty = true;
        }

        #endregion

        #region Private Functions

        private void LoadDeviceCategories()
        {
            // Adding items
            for (int i = 0; i < ResourceStructures.deviceCategoryNames.Count; i++)
            {
                ListViewItem lv = new ListViewItem(ResourceStructures.deviceCategoryNames[(ResourceStructures.DeviceCategories)i]);
                lv.ImageIndex = i;
                lvDevices.Items.Add(lv);
            }

            // Selecting item
            if (PolicySettings.SelectNode("ControlledDeviceCategories"))
            {
                string selected = PolicySettings.GetNodeProperty("deviceCategory");
                if (selected == null)
                    selected = "";

                RiskCriterias riskCriterias = new RiskCriterias();
                List<int> listOfUncontrolledRiskDeviceCategories = new List<int>();

                if (SelectUncontrolledHighRiskDeviceCategories)
                    listOfUncontrolledRiskDeviceCategories.AddRange(riskCriterias.HighRiskDeviceCategories);

                if (SelectUncontrolledLowRiskDeviceCategories)
                    listOfUncontrolledRiskDeviceCategories.AddRange(riskCriterias.LowRiskDeviceCategories);

                if (SelectUncontrolledMediumRiskDeviceCategories)
                    listOfUncontrolledRiskDeviceCategories.AddRange(riskCriterias.MediumRiskDeviceCategories);

                // The loop stops at the shorter of string and list: with "0100" and ten
                // categories, item 1 is checked, items 0, 2 and 3 are unchecked, and items 4 to 9
                // keep their unchecked default.
                for (int i = 0; i < Math.Min(selected.Length, ResourceStructures.deviceCategoryNames.Count); i++)
                {
                    if (selected[i].Equals('1'))
                    {
                        lvDevices.Items[i].Checked = true;
                    }
                    else
                    {
                        lvDevices.Items[i].Checked = false;
                        // Lists are compared with i + 1, so list value 1 matches item 0; only
                        // unchecked items get selected, which highlights them without checking
                        // them.
                        lvDevices.Items[i].Selected = listOfUncontrolledRiskDeviceCategories.Contains(i + 1);
                    }
                }
            }

            // Counting items
            int c = 0;
            for (int i = 0; i < lvDevices.Items.Count; i++)
            {
                if (lvDevices.Items[i].Checked)
                    c++;
            }
            lvDevices.TotalItemsChecked = c;
        }

        private void SaveDevices()
        {
            string selected = String.Empty;
            for (int i = 0; i < lvDevices.Items.Count; i++)
            {
                if (lvDevices.Items[i].Checked)
                    selected += "1";
                else
                    selected += "0";
            }

            if (PolicySettings.SelectNode("ControlledDeviceCategories"))
            {
                PolicySettings.SetNodeProperty("deviceCategory", selected);
            }
            // Save runs even when the node cannot be selected, and then the new string is not
            // stored.
            PolicySettings.Save();
        }

        #endregion
    }
}
