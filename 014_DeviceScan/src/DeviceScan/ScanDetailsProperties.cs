/*
 * Edits the settings of a Scan object on four tabs: scan area, logon credentials, device
 * categories and ports. When the page is shown, the values are read into the controls; the
 * SaveData handler writes them back from the controls, and the ValidateData handler checks the
 * input. Unless WorkInMemory is set, reading runs between scanSettings.Begin and Cancel, and
 * writing runs between Begin and Commit. The scanArea list and the rows of listViewAreaDefinitions
 * are kept in step index by index, and AddNewAreaDefinition keeps the area entries in order.
 * Control events set IsDirty, but a checked list only counts its checks as edits after it has
 * first received focus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ESECCrmi.Settings;

namespace DeviceScan
{
    public partial class ScanDetailsProperties : CommonUtils.PropertyPage.PropertyPageBase
    {
        /// <summary>
        /// When true, Shown and SaveData work on scanSettings directly, without calling Begin,
        /// Cancel or Commit.
        /// </summary>
        public bool WorkInMemory { get; set; }

        /// <summary>
        /// The settings object passed to the constructor. Shown reads from it and SaveData writes
        /// to it.
        /// </summary>
        Scan scanSettings;
        /// <summary>
        /// The working copy of the area definitions. Entry i always matches row i of
        /// listViewAreaDefinitions, and every add, insert and remove changes both at the same
        /// index. The removal code in IsValidScanArea depends on this.
        /// </summary>
        private List<Scan.AreaDefinition> scanArea;

        /// <summary>
        /// Holds the user name read from the settings. Shown clears it before each load.
        /// </summary>
        private string userName = "";
        /// <summary>
        /// Filled only when the stored user name is not empty; Shown clears it before each load.
        /// </summary>
        private string password = "";
        /// <summary>
        /// An index into tabProperties.TabPages. The designer adds the pages as area, logon,
        /// devices, ports, so 0 opens the area tab and 2 opens the devices tab.
        /// </summary>
        private int selectedTab = 0;

        public ScanDetailsProperties(Scan scanSettings)
        {
            InitializeComponent();

            WorkInMemory = false;

            this.scanSettings = scanSettings;
            scanArea = new List<Scan.AreaDefinition>();
        }

        public int SelectedTab
        {
            get
            {
                return selectedTab;
            }
            set
            {
                selectedTab = value;
            }
        }

        /// <summary>
        /// Guards InitializeListViews so the rows are added only once. A second call would add
        /// every category and port row again.
        /// </summary>
        private bool initialized = false;
        private void ScanDetailsProperties_Load(object sender, EventArgs e)
        {
            if(!initialized)
            {
                this.InitializeListViews();
                initialized = true;
            }

            // Puts the short product name into the header title and the label text wherever they
            // contain the placeholder token.
            string currBrand = new ESECCrmi.Branding().GetProperty("ProductNameShort");
            this.propertyPageHeader1.Title = this.propertyPageHeader1.Title.Replace("[PRODUCT_NAME]", currBrand);
            this.label1.Text = this.label1.Text.Replace("[PRODUCT_NAME]", currBrand);

            // With nothing selected yet, this call disables both the Edit and the Remove buttons.
            listViewAreaDefinitions_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// When a user name is stored, the password box shows a fixed placeholder text instead of
        /// the real password. SaveCredentials checks for that same text to leave the stored
        /// password as it is. When no user name is stored, both boxes stay empty because Shown has
        /// already cleared them.
        /// </summary>
        private void LoadCredentials()
        {
            cbLogon.Checked = scanSettings.UseOtherCredentials;

            userName = scanSettings.Username;
            if(userName != "")
            {
                password = scanSettings.Password;

                edUserName.Text = userName;
                edPassword.Text = "dummyPassword";
            }
        }

        /// <summary>
        /// The user name and the flag are always written. The password is replaced only when the
        /// box no longer holds the placeholder text from LoadCredentials.
        /// </summary>
        private void SaveCredentials()
        {
            scanSettings.UseOtherCredentials = cbLogon.Checked;
            scanSettings.Username = edUserName.Text;
            if(edPassword.Text != "dummyPassword")
            {
                scanSettings.Password = edPassword.Text;
            }
        }

        /// <summary>
        /// Initialize the listview controls.
        /// </summary>
        private void InitializeListViews()
        {
            // Row i takes the description keyed by the enum value cast from i, and it takes icon i
            // from devicesIcons. So row i matches entry i of SelectedDeviceScategories, which the
            // load and save methods index by position.
            for(int i = 0; i < ResourceStructures.deviceCategoryDescriptions.Count; i++)
            {
                ListViewItem item = new ListViewItem(ResourceStructures.deviceCategoryDescriptions[(ResourceStructures.DeviceCategories)i]);

                item.ImageIndex = i;
                this.lvDeviceCategories.Items.Add(item);
            }

            // Builds the port rows the same way: row i matches entry i of SelectedPorts and uses
            // icon i from portsIcons.
            for(int i = 0; i < ResourceStructures.portsDescriptions.Count; i++)
            {
                ListViewItem item = new ListViewItem(ResourceStructures.portsDescriptions[(ResourceStructures.DevicePorts)i]);

                item.ImageIndex = i;
                this.lvPorts.Items.Add(item);
            }
        }

        /// <summary>
        /// Set the checkboxes depending on the scan settings.
        /// </summary>
        private void LoadDeviceCategories()
        {
            // Requires the list to have at least as many rows as SelectedDeviceScategories has
            // entries. Any entry beyond the last row makes Items[i] throw. The count of checked
            // rows is passed on through TotalItemsChecked.
            int deviceItemsChecked = 0;

            for(int i = 0; i < scanSettings.SelectedDeviceScategories.Count; i++)
            {
                lvDeviceCategories.Items[i].Checked = scanSettings.SelectedDeviceScategories[i];
                if(lvDeviceCategories.Items[i].Checked)
                {
                    deviceItemsChecked++;
                }
            }

            lvDeviceCategories.TotalItemsChecked = deviceItemsChecked;
        }

        /// <summary>
        /// Save device cattegories selection.
        /// </summary>
        private void SaveDeviceCategories()
        {
            // Writes each row back by position, so SelectedDeviceScategories must have at least as
            // many entries as there are rows.
            for(int i = 0; i < this.lvDeviceCategories.Items.Count; i++)
            {
                scanSettings.SelectedDeviceScategories[i] = lvDeviceCategories.Items[i].Checked;
            }
        }

        /// <summary>
        /// Save selected connection ports.
        /// </summary>
        private void SavePorts()
        {
            // Writes the port checks back by position, so SelectedPorts must have at least as many
            // entries as lvPorts has rows.
            for(int i = 0; i < this.lvPorts.Items.Count; i++)
            {
                scanSettings.SelectedPorts[i] = lvPorts.Items[i].Checked;
            }
        }

        /// <summary>
        /// Set the checkboxes depending on the scan settings and setup listview item description.
        /// </summary>
        private void LoadConnectionPorts()
        {
            // Same rule as for device categories: SelectedPorts must not have more entries than
            // lvPorts has rows.
            int connectionItemsChecked = 0;

            for(int i = 0; i < scanSettings.SelectedPorts.Count; i++)
            {
                lvPorts.Items[i].Checked = scanSettings.SelectedPorts[i];
                if(lvPorts.Items[i].Checked)
                {
                    connectionItemsChecked++;
                }
            }

            lvPorts.TotalItemsChecked = connectionItemsChecked;
        }

        /// <summary>
        /// Each flag becomes true only when its list first receives focus. Until then, ItemChecked
        /// events, including those caused by loading, do not mark the page dirty. Shown resets both
        /// flags.
        /// </summary>
        bool listViewDevicesInitialized = false;
        bool listViewPortsInitialized = false;
        private void ScanDetailsProperties_Shown(object sender, EventArgs e)
        {
            listViewDevicesInitialized = false;
            listViewPortsInitialized = false;

            // Clears the values from an earlier showing. Otherwise an old account would stay on
            // screen when the stored user name is empty.
            userName = "";
            password = "";
            edUserName.Text = "";
            edPassword.Text = "";

            if(WorkInMemory == false)
            {
                scanSettings.Begin();
            }

            LoadCredentials();
            LoadDeviceCategories();
            LoadConnectionPorts();
            LoadScanArea();

            if(WorkInMemory == false)
            {
                scanSettings.Cancel();
            }

            // Throws if selectedTab is not a valid page index.
            this.tabProperties.SelectedTab = tabProperties.TabPages[selectedTab];

            // Loading the controls fires CheckedChanged and TextChanged, which set IsDirty.
            // Resetting it here means a page that was just shown counts as unchanged.
            this.IsDirty = false;
        }

        /// <summary>
        /// The user name and password fields are enabled only while the logon box is checked.
        /// </summary>
        private void cbLogon_CheckedChanged(object sender, EventArgs e)
        {
            label2.Enabled = cbLogon.Checked;
            label3.Enabled = cbLogon.Checked;
            edUserName.Enabled = cbLogon.Checked;
            edPassword.Enabled = cbLogon.Checked;

            IsDirty = true;
        }

        private void edUserName_TextChanged(object sender, EventArgs e)
        {
            IsDirty = true;
        }

        private void edPassword_TextChanged(object sender, EventArgs e)
        {
            IsDirty = true;
        }


        /// <summary>
        /// Copies the area list, the credentials, the categories and the ports into scanSettings,
        /// and commits unless WorkInMemory is set.
        /// </summary>
        private void ScanDetailsProperties_SaveData(bool isNew, CommonUtils.PropertyPage.PropertyPageBase sender)
        {
            if(WorkInMemory == false)
            {
                scanSettings.Begin();
            }

            this.SaveScanArea();
            this.SaveCredentials();
            this.SaveDeviceCategories();
            this.SavePorts();

            if(WorkInMemory == false)
            {
                scanSettings.Commit();
            }
        }


        private void lvDeviceCategories_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if(listViewDevicesInitialized)
            {
                IsDirty = true;
            }
        }

        private void lvPorts_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if(listViewPortsInitialized)
            {
                IsDirty = true;
            }
        }

        private void lvDeviceCategories_Enter(object sender, EventArgs e)
        {
            listViewDevicesInitialized = true;
        }

        private void lvPorts_Enter(object sender, EventArgs e)
        {
            listViewPortsInitialized = true;
        }

        /// <summary>
        /// Checks run in order: area, devices, ports, user name. At the first failure it shows a
        /// message, brings the relevant tab forward, focuses a control and returns false. The area
        /// check can also change the list when the user agrees to remove entries.
        /// </summary>
        private bool ScanDetailsProperties_ValidateData()
        {
            if(!this.IsValidScanArea())
            {
                return false;
            }

            bool anyDeviceSelected = false;

            for(int i = 0; i < this.lvDeviceCategories.Items.Count; i++)
            {
                if(lvDeviceCategories.Items[i].Checked)
                {
                    anyDeviceSelected = true;
                    break;
                }
            }

            if(!anyDeviceSelected)
            {
                CommonUtils.MsgBox.Show(Properties.Resources.NoDeviceSelected, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.tabProperties.SelectedTab = tabDevices;
                this.lvDeviceCategories.Focus();

                return false;
            }

            bool anyPortSelected = false;

            for(int i = 0; i < this.lvPorts.Items.Count; i++)
            {
                if(lvPorts.Items[i].Checked)
                {
                    anyPortSelected = true;
                    break;
                }
            }

            if(!anyPortSelected)
            {
                CommonUtils.MsgBox.Show(Properties.Resources.NoPortSelected, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.tabProperties.SelectedTab = tabScanPorts;
                this.lvPorts.Focus();

                return false;
            }

            // A logon that is turned on needs a user name that is not blank.
            if(cbLogon.Checked && edUserName.Text.Trim() == "")
            {
                CommonUtils.MsgBox.Show(Properties.Resources.NoUserSpecified, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.tabProperties.SelectedTab = tabLogonCredentials;
                edUserName.Focus();

                return false;
            }

            if(cbLogon.Checked)
            {
                char[] restrictedChars = new char[] { '/', '\"', '[', ']', ':', '|', '<', '>', '+', '=', ';', ',', '?', '*' };

                if(edUserName.Text.Trim().IndexOfAny(restrictedChars) != -1 ||
                    edUserName.Text.Trim().Any(c => Char.IsLetter(c)) == false)
                {
                    CommonUtils.MsgBox.Show(String.Format(Properties.Resources.CredentialsInvalidUserName, edUserName.Text), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    edUserName.Focus();
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// An empty list is rejected. A list with "entire network" plus other include entries asks
        /// the user whether to drop those includes; answering No rejects the list. A list with
        /// exclude entries but no include entry, and no "entire network" entry, is rejected. For
        /// example, with [Entire network, Include IP range, Exclude domain], answering Yes removes
        /// the IP range and returns true.
        /// </summary>
        private bool IsValidScanArea()
        {
            if(scanArea.Count == 0)
            {
                this.tabProperties.SelectedTab = tabArea;
                CommonUtils.MsgBox.Show(Properties.Resources.ScanAreaEmpty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.buttonAdd.Focus();

                return false;
            }

            bool includeEntireNetwork = false;
            bool excludeAreaExists = false;
            bool includeRestrictedArea = false;

            foreach(Scan.AreaDefinition def in scanArea)
            {
                // An entire network entry counts here whatever its action is. Only the other types
                // are sorted into include and exclude.
                if(def.type == Scan.AreaType.EntireNetwork)
                {
                    includeEntireNetwork = true;
                }
                else
                {
                    if(def.action == Scan.AreaAction.Include)
                    {
                        includeRestrictedArea = true;
                    }
                    else
                    {
                        excludeAreaExists = true;
                    }
                }
            }

            if(includeEntireNetwork)
            {
                if(includeRestrictedArea)
                {
                    this.tabProperties.SelectedTab = tabArea;
                    if(CommonUtils.MsgBox.Show(Properties.Resources.EntireNetworkAlreadyAdded, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.No)
                    {
                        return false;
                    }
                    else
                    {
                        // Goes from the end so that each removal does not shift the indices still
                        // to be checked. Removing the same index from the list view keeps the two
                        // collections in step.
                        for(int i = scanArea.Count - 1; i >= 0; i--)
                        {
                            if(scanArea[i].type != Scan.AreaType.EntireNetwork && scanArea[i].action == Scan.AreaAction.Include)
                            {
                                scanArea.RemoveAt(i);
                                listViewAreaDefinitions.Items.RemoveAt(i);
                            }
                        }
                    }
                }
            }
            else if(excludeAreaExists && !includeRestrictedArea)
            {
                this.tabProperties.SelectedTab = tabArea;
                CommonUtils.MsgBox.Show(Properties.Resources.NoIncludeArea, MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.buttonAdd.Focus();

                return false;
            }

            return true;
        }

        /// <summary>
        /// A Cancel result leaves the list unchanged. Any other result adds the definition the
        /// builder returns.
        /// </summary>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            AreaDefinitionBuilder add = new AreaDefinitionBuilder();
            add.IsAddOperation = true;

            if(add.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }

            AddNewAreaDefinition(add.Definition);
            IsDirty = true;
        }

        private void AddNewAreaDefinition(Scan.AreaDefinition def)
        {
            string stringDef = this.GetAreaDefinitionAsText(def);
            // A match means same type and same param, compared case-insensitively, with null and
            // empty params treated as equal; the action is not part of the key. On a match the
            // existing entry is removed and the new definition is placed by the ordering rules,
            // so the shown text and scanArea both take the new action.
            int itemIndex = scanArea.FindIndex(
                areaDef => 
                    (areaDef.type == def.type) && 
                    ((String.IsNullOrEmpty(areaDef.param) && String.IsNullOrEmpty(def.param)) || 
                     (String.Equals(areaDef.param, def.param, StringComparison.CurrentCultureIgnoreCase))));

            if(itemIndex != -1)
            {
                scanArea.RemoveAt(itemIndex);
                listViewAreaDefinitions.Items.RemoveAt(itemIndex);
            }

            // Example: starting from [Include IP A, Exclude domain B], adding Include IP C gives
            // [A, C, B], and adding an included entire network puts it at index 0. An entire
            // network entry with the Exclude action falls into this first branch and is added at
            // the end.
            if(scanArea.Count == 0 || def.action == Scan.AreaAction.Exclude)
            {
                //add directly if it is the first item or an exclude item
                scanArea.Add(def);
                listViewAreaDefinitions.Items.Add(stringDef);
            }
            else //for include items
            {
                //if the area is entire network, add the item at the start of the list.
                if(def.type == Scan.AreaType.EntireNetwork)
                {
                    if(scanArea[0].type == Scan.AreaType.EntireNetwork)
                    {
                        //the item exists (is checked before this call)
                    }
                    else
                    {
                        scanArea.Insert(0, def);
                        listViewAreaDefinitions.Items.Insert(0, stringDef);
                    }
                }
                else if(def.action == Scan.AreaAction.Include)
                {
                    bool itemInserted = false;

                    //add it before the first exclude area on the list
                    for(int i = 0; i < scanArea.Count; i++)
                    {
                        if(scanArea[i].action == Scan.AreaAction.Exclude)
                        {
                            scanArea.Insert(i, def);
                            listViewAreaDefinitions.Items.Insert(i, stringDef);
                            itemInserted = true;
                            break;
                        }
                    }

                    if(!itemInserted)
                    {
                        scanArea.Add(def);
                        listViewAreaDefinitions.Items.Add(stringDef);
                    }
                }
            }
        }

        private void RemoveAreaDefinition()
        {
            // Goes through the selected indices from last to first, so earlier removals do not
            // move the rows still waiting to be removed. The matching list view rows are then
            // removed by reference.
            for(int i = listViewAreaDefinitions.SelectedIndices.Count - 1; i >= 0; i--)
            {
                scanArea.RemoveAt(listViewAreaDefinitions.SelectedIndices[i]);
            }
            foreach(ListViewItem item in listViewAreaDefinitions.SelectedItems)
            {
                listViewAreaDefinitions.Items.Remove(item);
            }
        }

        /// <summary>
        /// Builds the text for one list row. Include entries get no prefix, exclude entries are
        /// prefixed with the localized word, and entire network never gets a prefix. Types not
        /// listed in the switch return an empty string.
        /// </summary>
        private string GetAreaDefinitionAsText(Scan.AreaDefinition def)
        {
            ESECCrmi.ModuleStrings rm = new ESECCrmi.ModuleStrings();
            rm.SetModule("RiskScan");

            string stringDef = "";

            switch(def.type)
            {
                case Scan.AreaType.EntireNetwork:
                    stringDef = rm.GetString("IDS_EntireNetwork");
                break;

                case Scan.AreaType.CurrentDomain:
                    stringDef = GetAreaActionText(def.action) + rm.GetString("IDS_CurrentDomain");
                break;

                case Scan.AreaType.IndividualDomain:
                    stringDef = GetAreaActionText(def.action) + rm.GetString("IDS_Domain") + " " + def.param;
                break;

                case Scan.AreaType.IpRange:
                    stringDef = GetAreaActionText(def.action) + rm.GetString("IDS_IPRange") + " " + def.param;
                break;

                case Scan.AreaType.ComputerList:
                    // Empty names are dropped, and at most three names are shown. For example,
                    // "pc1,pc2,,pc3,pc4" becomes "pc1, pc2, pc3 ...". A parameter made only of
                    // commas produces an empty string.
                    string[] computers = def.param.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                    if(computers.Length > 0)
                    {
                        stringDef = GetAreaActionText(def.action) + rm.GetString("IDS_ComputersList") + " " + computers[0];

                        if(computers.Length > 1) stringDef += ", " + computers[1];
                        if(computers.Length > 2) stringDef += ", " + computers[2];
                        if(computers.Length > 3) stringDef += " ...";
                    }
                    break;
            }

            return stringDef;
        }

        private string GetAreaActionText(Scan.AreaAction action)
        {
            switch(action)
            {
                case Scan.AreaAction.Include:
                    return "";
                case Scan.AreaAction.Exclude:
                    return Properties.Resources.Exclude + " ";
                default:
                    return "";
            }
        }

        /// <summary>
        /// The Edit button is enabled only when exactly one row is selected, so SelectedIndices[0]
        /// is that row. The edited definition replaces the row through remove and then add, so its
        /// position is recomputed by the ordering rules and may change.
        /// </summary>
        private void buttonEdit_Click(object sender, EventArgs e)
        {
            AreaDefinitionBuilder edit = new AreaDefinitionBuilder();
            edit.IsAddOperation = false;
            edit.Definition = scanArea[listViewAreaDefinitions.SelectedIndices[0]];

            if(edit.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }

            RemoveAreaDefinition();
            AddNewAreaDefinition(edit.Definition);

            IsDirty = true;
        }

        /// <summary>
        /// Edit needs exactly one selected row; Remove needs at least one.
        /// </summary>
        private void listViewAreaDefinitions_SelectedIndexChanged(object sender, EventArgs e)
        {
            buttonEdit.Enabled = (listViewAreaDefinitions.SelectedItems.Count == 1);
            buttonRemove.Enabled = (listViewAreaDefinitions.SelectedItems.Count > 0);
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            RemoveAreaDefinition();
            IsDirty = true;
        }

        /// <summary>
        /// Rebuilds the list through AddNewAreaDefinition, so the stored definitions are put in
        /// order on load. Entire network comes first and includes come before excludes. Entries
        /// with the same type and parameter collapse to the last one.
        /// </summary>
        private void LoadScanArea()
        {
            scanArea.Clear();
            listViewAreaDefinitions.Items.Clear();

            foreach(Scan.AreaDefinition def in scanSettings.ScanArea)
            {
                AddNewAreaDefinition(def);
            }

            listViewAreaDefinitions_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Replaces the contents of the settings list with the working list, in the order it is
        /// shown.
        /// </summary>
        private void SaveScanArea()
        {
            scanSettings.ScanArea.Clear();
            if(scanArea.Count > 0)
            {
                foreach(Scan.AreaDefinition def in scanArea)
                {
                    scanSettings.ScanArea.Add(def);
                }
            }
        }
    }
}
