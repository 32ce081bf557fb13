/*
 * Edits the white-listed device exceptions of a policy. On load it reads every
 * DeviceExceptions/Device node whose type is "white" into a Guid-keyed dictionary, two id lists
 * and a sorted list of keys. A virtual list view then asks for each row's text and icon by display
 * index, which is mapped through the sorted list. Vendor names load on a background worker, and
 * until it finishes the vendor column shows raw ids. Add, edit and remove change only memory;
 * saving compares current ids with those loaded to remove, update and add nodes, then reloads.
 */
namespace ProtectionPolicies {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Globalization;
    using System.Threading;
    using System.Resources;
    using ESECCrmi;
    using ESECCrmi.DeviceData;
    using CommonUtils;
    using CommonUtils.PropertyPage;
    
    
    public class WhiteListProperty : PropertyPageBase {
        
        private PoliciesLogging policiesLogging;
        
        private bool contentWasChanged;
        
        private DeviceBrowserWithSerials deviceBrowserWithSerials;
        
        private ESECCrmi.DeviceData.Devices devices;
        
        private ESECCrmi.PolicySettings policySettings;
        
        private Dictionary<string, string> vendorsList;
        
        private bool vendorListReady;
        
        /// <summary>
        /// Owns the rows, keyed by device guid. All the lists below refer to rows through these
        /// keys.
        /// </summary>
        private Dictionary<System.Guid, DeviceRow> devicesList;
        
        /// <summary>
        /// Ids currently in the list, in the order they were added. SaveWhiteList compares it with
        /// initialDevicesIdList.
        /// </summary>
        private List<System.Guid> devicesIdList;
        
        /// <summary>
        /// Ids as of the last LoadWhiteList. Remove and add leave it untouched, so saving can tell
        /// what was removed or added.
        /// </summary>
        private List<System.Guid> initialDevicesIdList;
        
        /// <summary>
        /// Pairs of sort key and guid giving the display order. Ascending order reads it front to
        /// back and descending order back to front.
        /// </summary>
        private MySortedList sortedDevicesList;
        
        private DevicesColumn devicesSelectedColumn;
        
        private bool devicesSortedAscending;
        
        /// <summary>
        /// Set after add, edit or remove. It makes the next header click rebuild the sorted list
        /// even on the current column, because btnAdd appends new keys without re-sorting.
        /// </summary>
        private bool listWasChanged;
        
        /// <summary>
        /// Captured on the constructing UI thread so the background worker can use the same UI
        /// culture.
        /// </summary>
        private CultureInfo mainCultureInfo = Thread.CurrentThread.CurrentUICulture;
        
        private System.ComponentModel.IContainer components;
        
        private System.Windows.Forms.TabPage tabPageWhiteList;
        
        private CommonUtils.PropertyPage.PropertyPageHeader propertyPageHeader1;
        
        private CommonUtils.VirtualListView lvDevices;
        
        private System.Windows.Forms.ColumnHeader columnHeader3;
        
        private System.Windows.Forms.ColumnHeader columnHeader4;
        
        private System.Windows.Forms.ColumnHeader columnHeader5;
        
        private System.Windows.Forms.ColumnHeader columnHeader6;
        
        private System.Windows.Forms.Button btnRemove;
        
        private System.Windows.Forms.Button btnAdd;
        
        private System.Windows.Forms.Label label1;
        
        private System.Windows.Forms.ImageList devicesIcons;
        
        private System.Windows.Forms.Timer timerDevices;
        
        private System.Windows.Forms.Button btnEdit;
        
        private System.Windows.Forms.ColumnHeader columnHeader1;
        
        private System.ComponentModel.BackgroundWorker backGroundWorker;
        
        private CommonUtils.PropertyPage.NoteControl noteControl1;
        
        public PoliciesLogging PoliciesLogging {
            get {
                return this.policiesLogging;
            }
            set {
                this.policiesLogging = value;
            }
        }
        
        public bool ContentWasChanged {
            get {
                return this.contentWasChanged;
            }
            set {
                this.contentWasChanged = value;
            }
        }
        
        public ESECCrmi.DeviceData.Devices MyDevices {
            get {
                return this.devices;
            }
            set {
                this.devices = value;
            }
        }
        
        public ESECCrmi.PolicySettings MyPolicySettings {
            get {
                return this.policySettings;
            }
            set {
                this.policySettings = value;
            }
        }
        
        public WhiteListProperty() {
            this.InitializeComponent();
            this.deviceBrowserWithSerials = null;
            this.devicesList = new System.Collections.Generic.Dictionary<System.Guid, DeviceRow>();
            this.sortedDevicesList = new MySortedList();
            this.devicesSelectedColumn = DevicesColumn.Description;
            this.devicesSortedAscending = true;
            this.devicesIdList = new System.Collections.Generic.List<System.Guid>();
            this.initialDevicesIdList = new System.Collections.Generic.List<System.Guid>();
            this.vendorsList = new Dictionary<string, string>();
            CommonUtils.ListViewUtils.Initialize(this.lvDevices, this.devicesIcons);
        }
        
        /// <summary>
        /// Per-instance key built from GetHashCode. It is recorded in a list shared through
        /// ProtectionPoliciesPlugin once this instance's vendor list has loaded.
        /// </summary>
        private string InstanceName {
            get {
                return ("WhiteListProperty" + this.GetHashCode().ToString());
            }
        }
        
        private void WhiteListProperty_Load(object sender, System.EventArgs e) {
            this.LoadWhiteList();
            // The worker is skipped only when this instance's key is already recorded, which
            // happens after an earlier completed load.
            this.vendorListReady = (ProtectionPoliciesPlugin.formsNotUpdatedWithDeviceDatabase.IndexOf(InstanceName) != -1);
            if ((this.vendorListReady == false)) {
                this.backGroundWorker.RunWorkerAsync();
            }
            this.timerDevices.Enabled = true;
            // Loading rebuilds the lists, so the page starts unmodified.
            base.IsDirty = false;
        }
        
        private void LoadVendorsList() {
            this.vendorsList.Clear();
            // Walks every vendor from the device database. Dictionary.Add throws on a repeated
            // vendor id.
            ESECCrmi.DeviceData.Devices devicesDB = new ESECCrmi.DeviceData.Devices();
            ESECCrmi.DeviceData.VendorEntry vendor = devicesDB.GetFirstVendor();
            while ((vendor != null)) {
                this.vendorsList.Add(vendor.VendorId, vendor.VendorName);
                vendor = devicesDB.GetNextVendor();
            }
        }
        
        private void LoadWhiteList() {
            this.devicesList.Clear();
            this.sortedDevicesList.Clear();
            this.devicesIdList.Clear();
            this.initialDevicesIdList.Clear();
            // If the DeviceExceptions node is missing, all lists stay empty and the list view
            // shows zero rows.
            if (this.policySettings.SelectNode("DeviceExceptions")) {
                bool ok = this.policySettings.MoveFirstSubNode("Device");
                while (ok) {
                    // Nodes of other types share the same parent and are left out of this page.
                    if (this.policySettings.GetSubNodeProperty("type").Equals("white")) {
                        DeviceRow deviceData = new DeviceRow();
                        deviceData.Description = this.policySettings.GetSubNodeProperty("description");
                        deviceData.DeviceCategory = System.Convert.ToInt16(this.policySettings.GetSubNodeProperty("deviceCategory"));
                        deviceData.VendorId = this.policySettings.GetSubNodeProperty("vendorID");
                        deviceData.ProductId = this.policySettings.GetSubNodeProperty("originalDeviceID");
                        deviceData.GuidString = this.policySettings.GetSubNodeProperty("id");
                        deviceData.SerialsDataString = this.policySettings.GetSubNodeProperty("serials");
                        this.devicesList.Add(deviceData.GuidValue, deviceData);
                        this.devicesIdList.Add(deviceData.GuidValue);
                        this.initialDevicesIdList.Add(deviceData.GuidValue);
                        // The sort key is the selected column's value as text. SortList compares
                        // keys with CompareTo, so they order as strings, not numbers.
                        this.sortedDevicesList.Add((System.IComparable)(deviceData.GetColumnOrderCriteria(this.devicesSelectedColumn).ToString()), deviceData.GuidValue);
                    }
                    ok = this.policySettings.MoveNextSubNode("Device");
                }
                this.sortedDevicesList.Sort(new Comparison<ObjectWithIndex>(this.SortList));
            }
            // In virtual mode the view only knows the row count. Text and icons come from the
            // Query handlers on demand.
            this.lvDevices.VirtualListSize = this.devicesList.Count;
            this.lvDevices.Refresh();
        }
        
        private int SortList(ObjectWithIndex x, ObjectWithIndex y) {
            return x.value.CompareTo(y.value);
        }
        
        private void lvDevices_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e) {
            // A second click on the same column, with no edits since the last sort, only flips the
            // direction. GetDeviceByKey reverses the index, so no re-sort is needed.
            if ((((int)(this.devicesSelectedColumn)) == e.Column) && (this.listWasChanged == false)) {
                this.devicesSortedAscending = (this.devicesSortedAscending == false);
                if (this.devicesSortedAscending) {
                    // Image 10 is the up arrow and 11 the down arrow in devicesIcons.
                    ListViewUtils.SetHeaderImage(this.lvDevices.Columns[e.Column], 10);
                }
                else {
                    ListViewUtils.SetHeaderImage(this.lvDevices.Columns[e.Column], 11);
                }
                this.lvDevices.Refresh();
            }
            else {
                // A new column, or any edit since the last sort, resets to ascending and rebuilds
                // the keys for the selected column.
                this.devicesSortedAscending = true;
                ListViewUtils.ClearHeaderImages(this.lvDevices);
                this.devicesSelectedColumn = ((DevicesColumn)(e.Column));
                ListViewUtils.SetHeaderImage(this.lvDevices.Columns[e.Column], 10);
                this.ReorderByCurrentColumn();
                this.listWasChanged = false;
                this.lvDevices.Refresh();
            }
        }
        
        private void ReorderByCurrentColumn() {
            this.sortedDevicesList.Clear();
            Dictionary<Guid, DeviceRow>.KeyCollection.Enumerator devicesListEnumerator = this.devicesList.Keys.GetEnumerator();
            string columnOrderString;
            // The vendor column sorts by the same text it displays: the vendor name when the list
            // is loaded and the id is known, otherwise the raw id. This keeps the visible order
            // consistent with QueryItemText.
            if ((this.devicesSelectedColumn == DevicesColumn.VendorId)) {
                bool ok = devicesListEnumerator.MoveNext();
                while (ok) {
                    DeviceRow deviceData = this.devicesList[devicesListEnumerator.Current];
                    columnOrderString = "";
                    if ((this.vendorListReady == false)) {
                        columnOrderString = deviceData.VendorId;
                    }
                    else if (this.vendorsList.ContainsKey(deviceData.VendorId)) {
                        columnOrderString = this.vendorsList[deviceData.VendorId];
                    }
                    else {
                        columnOrderString = deviceData.VendorId;
                    }
                    this.sortedDevicesList.Add(columnOrderString, deviceData.GuidValue);
                    ok = devicesListEnumerator.MoveNext();
                }
            }
            else {
                bool ok = devicesListEnumerator.MoveNext();
                while (ok) {
                    DeviceRow deviceData = this.devicesList[devicesListEnumerator.Current];
                    this.sortedDevicesList.Add((System.IComparable)(deviceData.GetColumnOrderCriteria(this.devicesSelectedColumn).ToString()), deviceData.GuidValue);
                    ok = devicesListEnumerator.MoveNext();
                }
            }
            this.sortedDevicesList.Sort(new Comparison<ObjectWithIndex>(this.SortList));
        }
        
        private void btnAdd_Click(object sender, System.EventArgs e) {
            // The browser dialog is created once and reused. It is given the live dictionary, so
            // it sees devices added earlier in this session.
            if ((this.deviceBrowserWithSerials == null)) {
                this.deviceBrowserWithSerials = new DeviceBrowserWithSerials();
                this.deviceBrowserWithSerials.DialogType = DeviceBrowserWithSerials.DialogTypeEnum.WhiteList;
                this.deviceBrowserWithSerials.CurrentDevicesList = this.devicesList;
            }
            if ((this.deviceBrowserWithSerials.ShowDialog(this) == DialogResult.OK)) {
                for (int i = 0; (i < this.deviceBrowserWithSerials.DevicesList.Count); i = (i + 1)) {
                    DeviceDataChecked deviceBrowserData = this.deviceBrowserWithSerials.DevicesList[i];
                    // A device not yet in the list becomes a new row. A device already present
                    // only has its serials replaced.
                    if ((this.devicesIdList.Contains(new System.Guid(deviceBrowserData.GuidString)) == false)) {
                        DeviceRow newDeviceData = new DeviceRow();
                        newDeviceData.GuidString = deviceBrowserData.GuidString;
                        newDeviceData.Description = deviceBrowserData.Description;
                        newDeviceData.DeviceCategory = deviceBrowserData.DeviceCategory;
                        newDeviceData.ProductId = deviceBrowserData.ProductId;
                        newDeviceData.VendorId = deviceBrowserData.VendorId;
                        newDeviceData.HardwareId = deviceBrowserData.HardwareId;
                        // When all serials are selected, no serials are stored. An empty serials
                        // value is shown as AllTheSerials in the list.
                        if ((this.deviceBrowserWithSerials.AllSerialsSelected == false)) {
                            for (int j = 0; (j < deviceBrowserData.SelectedSerials.Count); j = (j + 1)) {
                                newDeviceData.AddToSerials(deviceBrowserData.Serials[deviceBrowserData.SelectedSerials[j]]);
                            }
                        }
                        this.devicesList.Add(newDeviceData.GuidValue, newDeviceData);
                        this.devicesIdList.Add(newDeviceData.GuidValue);
                        // The new key is appended without sorting, so the row shows at the end (or
                        // start when descending) until the next reorder. This is why
                        // listWasChanged is set below.
                        this.sortedDevicesList.Add((System.IComparable)(newDeviceData.GetColumnOrderCriteria(this.devicesSelectedColumn).ToString() + newDeviceData.GuidString), newDeviceData.GuidValue);
                        base.IsDirty = true;
                    }
                    else {
                        DeviceRow existingDeviceData = this.devicesList[new System.Guid(deviceBrowserData.GuidString)];
                        existingDeviceData.ClearSerials();
                        if ((this.deviceBrowserWithSerials.AllSerialsSelected == false)) {
                            for (int j = 0; (j < deviceBrowserData.SelectedSerials.Count); j = (j + 1)) {
                                existingDeviceData.AddToSerials(deviceBrowserData.Serials[deviceBrowserData.SelectedSerials[j]]);
                            }
                        }
                        base.IsDirty = true;
                    }
                }
                // The row count is updated here, but there is no refresh; the count change alone
                // redraws the view.
                this.lvDevices.VirtualListSize = this.devicesList.Count;
            }
            // This is set even when the dialog is cancelled.
            this.listWasChanged = true;
        }
        
        private DeviceRow GetDeviceByKey(int sortedIndex) {
            // An index past the sorted list returns null. The Query handlers use this null to show
            // placeholder text or no image.
            if ((this.sortedDevicesList.Count <= sortedIndex)) {
                return null;
            }
            System.Guid devicesListIndex = System.Guid.Empty;
            if (this.devicesSortedAscending) {
                devicesListIndex = this.sortedDevicesList[sortedIndex].guidIndex;
            }
            else {
                // Descending order mirrors the index. With 5 entries, display index 0 reads
                // position 4 and index 4 reads position 0.
                devicesListIndex = this.sortedDevicesList[((this.sortedDevicesList.Count - sortedIndex) 
                            - 1)].guidIndex;
            }
            return this.devicesList[devicesListIndex];
        }
        
        private void btnRemove_Click(object sender, System.EventArgs e) {
            List<DeviceRow> devicesToBeRemoved = new List<DeviceRow>();
            // All selected rows are resolved before anything is removed, because removal rebuilds
            // the sorted list and would change what later indices point to.
            for (int i = 0; (i < this.lvDevices.SelectedIndices.Count); i = (i + 1)) {
                DeviceRow deviceData = this.GetDeviceByKey(this.lvDevices.SelectedIndices[i]);
                devicesToBeRemoved.Add(deviceData);
            }
            if ((devicesToBeRemoved.Count == 0)) {
                return;
            }
            for (int i = 0; (i < devicesToBeRemoved.Count); i = (i + 1)) {
                DeviceRow deviceData = devicesToBeRemoved[i];
                this.devicesList.Remove(deviceData.GuidValue);
                // initialDevicesIdList keeps the id, so SaveWhiteList can detect the removal.
                this.devicesIdList.Remove(deviceData.GuidValue);
            }
            this.ReorderByCurrentColumn();
            this.lvDevices.VirtualListSize = this.devicesList.Count;
            this.lvDevices.Refresh();
            // Called directly to re-enable or disable Remove and Edit for the now-empty or changed
            // selection.
            this.lvDevices_SelectedIndexChanged(null, null);
            base.IsDirty = true;
            this.listWasChanged = true;
        }
        
        private void lvDevices_QueryItemText(int item, int subItem, out string text) {
            DeviceRow deviceData = this.GetDeviceByKey(item);
            // NotAvailable is the default, used for a missing row and for blank text.
            text = ProtectionPolicies.Properties.Resources.NotAvailable;
            if ((deviceData == null)) {
                return;
            }
            // Subitem 3 is the vendor column. It shows the vendor name once the background load
            // has finished and the id is known, otherwise the raw vendor id.
            if ((subItem == 3)) {
                if ((this.vendorListReady == false)) {
                    text = deviceData.VendorId;
                }
                else if (this.vendorsList.ContainsKey(deviceData.VendorId)) {
                    text = this.vendorsList[deviceData.VendorId];
                }
                else {
                    text = deviceData.VendorId;
                }
            }
            else {
                text = deviceData.GetColumnText(((DevicesColumn)(subItem)));
                // Subitem 4 is the serials column. An empty value means no specific serials were
                // chosen, which btnAdd stores when all serials are selected.
                if (((subItem == 4) 
                            && (text == ""))) {
                    text = ProtectionPolicies.Properties.Resources.AllTheSerials;
                }
            }
            // Whitespace-only text is also shown as NotAvailable.
            if ((string.Compare(text.Trim(), "") == 0)) {
                text = ProtectionPolicies.Properties.Resources.NotAvailable;
            }
        }
        
        private void lvDevices_QueryItemImage(int item, int subItem, out int imageIndex) {
            DeviceRow deviceData = this.GetDeviceByKey(item);
            if ((deviceData == null)) {
                imageIndex = -1;
                return;
            }
            // Only the first column gets an icon, chosen by device category. An index of -1 means
            // no image.
            if ((subItem == 0)) {
                imageIndex = ResourceStructures.deviceCategoryImageIndexes[((ResourceStructures.DeviceCategories)(deviceData.DeviceCategory))];
            }
            else {
                imageIndex = -1;
            }
        }
        
        private void WhiteListProperty_SaveData(bool isNew, PropertyPageBase sender) {
            // Reloading after the save makes initialDevicesIdList match what was saved, so a later
            // save does not repeat adds or removals.
            this.SaveWhiteList();
            this.LoadWhiteList();
            this.contentWasChanged = true;
        }
        
        private void SaveWhiteList() {
            // Removed means in the loaded ids but not in the current ids. Added means the reverse.
            // A device counts as updated when its row reports SerialsChanged.
            List<System.Guid> removedDevicesIdList = new List<System.Guid>();
            for (int i = 0; (i < this.initialDevicesIdList.Count); i = (i + 1)) {
                if ((this.devicesIdList.Contains(this.initialDevicesIdList[i]) == false)) {
                    removedDevicesIdList.Add(this.initialDevicesIdList[i]);
                }
            }
            List<System.Guid> addedDevicesIdList = new List<System.Guid>();
            List<System.Guid> updatedSerialsIdList = new List<System.Guid>();
            for (int i = 0; (i < this.devicesIdList.Count); i = (i + 1)) {
                if ((this.initialDevicesIdList.Contains(this.devicesIdList[i]) == false)) {
                    addedDevicesIdList.Add(this.devicesIdList[i]);
                }
                if (this.devicesList[this.devicesIdList[i]].SerialsChanged) {
                    updatedSerialsIdList.Add(this.devicesIdList[i]);
                }
            }
            if (this.policySettings.SelectNode("DeviceExceptions")) {
                int deviceIndex = 0;
                bool ok = this.policySettings.MoveFirstSubNode("Device");
                while (ok) {
                    // Non-white nodes are passed over, but deviceIndex still counts them, because
                    // it tracks position among all Device nodes.
                    if ((this.policySettings.GetSubNodeProperty("type") != "white")) {
                        ok = this.policySettings.MoveNextSubNode("Device");
                        deviceIndex = (deviceIndex + 1);
                        continue;
                    }
                    string guidString = this.policySettings.GetSubNodeProperty("id");
                    System.Guid deviceGuid = new System.Guid(guidString);
                    if (removedDevicesIdList.Contains(deviceGuid)) {
                        this.policiesLogging.AddLog(string.Format(ProtectionPolicies.Properties.Resources.ActionLogRemoveDeviceWhiteList, this.policySettings.GetSubNodeProperty("description")));
                        // After the removal the loop neither moves the cursor nor increments
                        // deviceIndex, so the current node is read again. The child count is read
                        // after the removal; when deviceIndex is no longer below it, no node
                        // remains at this position and the loop ends. For example, removing the
                        // third of three nodes leaves a count of 2, and 2 < 2 is false.
                        this.policySettings.RemoveSubNode();
                        if ((deviceIndex < this.policySettings.ChildSubNodesCount("Device"))) {
                            continue;
                        }
                        else {
                            break;
                        }
                    }
                    if (updatedSerialsIdList.Contains(deviceGuid)) {
                        this.policiesLogging.AddLog(string.Format(ProtectionPolicies.Properties.Resources.ActionLogUpdateSerialsWhiteList, this.policySettings.GetSubNodeProperty("description"), this.devicesList[deviceGuid].SerialsDataString));
                        this.policySettings.SetSubNodeProperty("serials", this.devicesList[deviceGuid].SerialsDataString);
                    }
                    ok = this.policySettings.MoveNextSubNode("Device");
                    deviceIndex = (deviceIndex + 1);
                }
                // The cursor is reset before new nodes are appended under DeviceExceptions.
                this.policySettings.MoveFirstSubNode("Device");
                for (int i = 0; (i < addedDevicesIdList.Count); i = (i + 1)) {
                    if (this.policySettings.AddSubNode("DeviceExceptions", "Device")) {
                        DeviceRow addedDevice = this.devicesList[addedDevicesIdList[i]];
                        this.policySettings.SetSubNodeProperty("id", addedDevice.GuidString);
                        this.policySettings.SetSubNodeProperty("type", "white");
                        this.policySettings.SetSubNodeProperty("description", addedDevice.Description);
                        this.policySettings.SetSubNodeProperty("deviceCategory", addedDevice.DeviceCategory.ToString());
                        this.policySettings.SetSubNodeProperty("vendorID", addedDevice.VendorId);
                        this.policySettings.SetSubNodeProperty("originalDeviceID", addedDevice.ProductId);
                        this.policySettings.SetSubNodeProperty("serials", addedDevice.SerialsDataString);
                        // hardwareId is written only for newly added devices. Existing nodes only
                        // have their serials updated.
                        this.policySettings.SetSubNodeProperty("hardwareId", addedDevice.HardwareId);
                        this.policiesLogging.AddLog(string.Format(ProtectionPolicies.Properties.Resources.ActionLogAddDeviceWhiteList, addedDevice.Description));
                    }
                }
            }
            // Save runs even when the DeviceExceptions node was not found.
            this.policySettings.Save();
        }
        
        private void lvDevices_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
            if (((e.KeyCode == System.Windows.Forms.Keys.Delete) 
                        && (this.lvDevices.SelectedIndices.Count > 0))) {
                // Delete goes through the same path as the Remove button, then clears the
                // selection so stale indices do not remain.
                this.btnRemove_Click(null, null);
                this.lvDevices.SelectedIndices.Clear();
            }
        }
        
        private void btnEdit_Click(object sender, System.EventArgs e) {
            // Edit uses the first selected row. It is enabled only when exactly one row is
            // selected.
            DeviceRow deviceRow = this.GetDeviceByKey(this.lvDevices.SelectedIndices[0]);
            EditDeviceSerials editForm = new EditDeviceSerials();
            // The dialog works on a DeviceDataChecked copy built from the row. The row's serials
            // change only when the dialog returns OK.
            editForm.DeviceData = new DeviceDataChecked();
            DeviceDataChecked.LoadFromDeviceRow(editForm.DeviceData, deviceRow);
            if ((editForm.ShowDialog() == DialogResult.OK)) {
                deviceRow.ClearSerials();
                for (int i = 0; (i < editForm.DeviceData.SelectedSerials.Count); i = (i + 1)) {
                    deviceRow.AddToSerials(editForm.DeviceData.Serials[editForm.DeviceData.SelectedSerials[i]]);
                }
                this.lvDevices.Refresh();
                base.IsDirty = true;
            }
            this.listWasChanged = true;
        }
        
        /// <summary>
        /// A one-shot tick: it sets the button states from the current selection, then switches
        /// itself off.
        /// </summary>
        private void timerDevices_Tick(object sender, System.EventArgs e) {
            this.btnRemove.Enabled = (this.lvDevices.SelectedIndices.Count > 0);
            this.btnEdit.Enabled = (this.lvDevices.SelectedIndices.Count == 1);
            this.timerDevices.Enabled = false;
        }
        
        private void lvDevices_SelectedIndexChanged(object sender, System.EventArgs e) {
            if ((this.lvDevices.SelectedIndices.Count == 0)) {
                // An empty selection can be passing while the list view moves from one item to
                // another. The timer re-checks the buttons on its next tick, after the selection
                // has settled.
                this.timerDevices.Enabled = true;
            }
            this.btnRemove.Enabled = (this.lvDevices.SelectedIndices.Count > 0);
            this.btnEdit.Enabled = (this.lvDevices.SelectedIndices.Count == 1);
        }
        
        private void backGroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e) {
            // The worker thread gets a clone of the UI culture captured at construction, so text
            // loaded there uses the same culture.
            Thread.CurrentThread.CurrentUICulture = ((CultureInfo)(this.mainCultureInfo.Clone()));
            // This fills vendorsList on the worker thread. The UI reads it only after
            // vendorListReady is set in RunWorkerCompleted.
            this.LoadVendorsList();
        }
        
        /// <summary>
        /// This runs after DoWork ends, even if DoWork failed. It then marks the vendor list ready,
        /// redraws so the vendor column shows names, and records this instance as loaded.
        /// </summary>
        private void backGroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e) {
            this.vendorListReady = true;
            this.lvDevices.Refresh();
            ProtectionPoliciesPlugin.formsNotUpdatedWithDeviceDatabase.Add(InstanceName);
        }
        
        private void WhiteListProperty_Shown(object sender, System.EventArgs e) {
            // Showing the page resets the flag. It becomes true again only when SaveData runs.
            this.contentWasChanged = false;
            this.AcceptButton = this.btnOK;
            this.btnOK.Focus();
        }
        
        private void lvDevices_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e) {
            // Double-click edits only when Edit is enabled, that is, when exactly one row is
            // selected.
            if (this.btnEdit.Enabled) {
                this.btnEdit_Click(null, null);
            }
        }
        
        protected override void Dispose(bool disposing) {
            if (((disposing 
                        && (this.components != null)) 
                        == true)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Builds the page and wires every handler. The list view runs in virtual mode with five
        /// columns, whose indexes the Query and ColumnClick handlers cast to DevicesColumn.
        /// devicesIcons holds ten device images followed by the up (10) and down (11) arrows used
        /// on the column headers.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WhiteListProperty));
            this.tabPageWhiteList = new System.Windows.Forms.TabPage();
            this.noteControl1 = new CommonUtils.PropertyPage.NoteControl();
            this.btnEdit = new System.Windows.Forms.Button();
            this.lvDevices = new CommonUtils.VirtualListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.devicesIcons = new System.Windows.Forms.ImageList(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.propertyPageHeader1 = new CommonUtils.PropertyPage.PropertyPageHeader();
            this.timerDevices = new System.Windows.Forms.Timer(this.components);
            this.backGroundWorker = new System.ComponentModel.BackgroundWorker();
            this.tabProperties.SuspendLayout();
            this.tabPageWhiteList.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabProperties
            // 
            resources.ApplyResources(this.tabProperties, "tabProperties");
            this.tabProperties.Controls.Add(this.tabPageWhiteList);
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            // 
            // tabPageWhiteList
            // 
            resources.ApplyResources(this.tabPageWhiteList, "tabPageWhiteList");
            this.tabPageWhiteList.Controls.Add(this.noteControl1);
            this.tabPageWhiteList.Controls.Add(this.btnEdit);
            this.tabPageWhiteList.Controls.Add(this.lvDevices);
            this.tabPageWhiteList.Controls.Add(this.label1);
            this.tabPageWhiteList.Controls.Add(this.btnRemove);
            this.tabPageWhiteList.Controls.Add(this.btnAdd);
            this.tabPageWhiteList.Controls.Add(this.propertyPageHeader1);
            this.tabPageWhiteList.Name = "tabPageWhiteList";
            this.tabPageWhiteList.UseVisualStyleBackColor = true;
            // 
            // noteControl1
            // 
            resources.ApplyResources(this.noteControl1, "noteControl1");
            this.noteControl1.Image = ((System.Drawing.Image)(resources.GetObject("noteControl1.Image")));
            this.noteControl1.Name = "noteControl1";
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // lvDevices
            // 
            resources.ApplyResources(this.lvDevices, "lvDevices");
            this.lvDevices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                        this.columnHeader3,
                        this.columnHeader6,
                        this.columnHeader5,
                        this.columnHeader4,
                        this.columnHeader1});
            this.lvDevices.DoubleBuffered = true;
            this.lvDevices.FullRowSelect = true;
            this.lvDevices.HideSelection = false;
            this.lvDevices.Name = "lvDevices";
            this.lvDevices.SmallImageList = this.devicesIcons;
            this.lvDevices.UseCompatibleStateImageBehavior = false;
            this.lvDevices.View = System.Windows.Forms.View.Details;
            this.lvDevices.VirtualMode = true;
            this.lvDevices.QueryItemText += new CommonUtils.QueryItemTextHandler(this.lvDevices_QueryItemText);
            this.lvDevices.QueryItemImage += new CommonUtils.QueryItemImageHandler(this.lvDevices_QueryItemImage);
            this.lvDevices.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvDevices_ColumnClick);
            this.lvDevices.SelectedIndexChanged += new System.EventHandler(this.lvDevices_SelectedIndexChanged);
            this.lvDevices.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lvDevices_KeyUp);
            this.lvDevices.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvDevices_MouseDoubleClick);
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // columnHeader6
            // 
            resources.ApplyResources(this.columnHeader6, "columnHeader6");
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // devicesIcons
            // 
            this.devicesIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("devicesIcons.ImageStream")));
            this.devicesIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.devicesIcons.Images.SetKeyName(0, "imagDevice_116x256.ico");
            this.devicesIcons.Images.SetKeyName(1, "imagDevice_216x256.ico");
            this.devicesIcons.Images.SetKeyName(2, "imagDevice_316x256.ico");
            this.devicesIcons.Images.SetKeyName(3, "imagDevice_416x256.ico");
            this.devicesIcons.Images.SetKeyName(4, "imagDevice_516x256.ico");
            this.devicesIcons.Images.SetKeyName(5, "imagDevice_616x256.ico");
            this.devicesIcons.Images.SetKeyName(6, "imagDevice_716x256.ico");
            this.devicesIcons.Images.SetKeyName(7, "imagDevice_816x256.ico");
            this.devicesIcons.Images.SetKeyName(8, "imagDevice_916x256.ico");
            this.devicesIcons.Images.SetKeyName(9, "imagDevice_1016x256.ico");
            this.devicesIcons.Images.SetKeyName(10, "upArrow.ico");
            this.devicesIcons.Images.SetKeyName(11, "downArrow.ico");
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // propertyPageHeader1
            // 
            resources.ApplyResources(this.propertyPageHeader1, "propertyPageHeader1");
            this.propertyPageHeader1.Image = global::ProtectionPolicies.Properties.Resources.DeviceWhiteList;
            this.propertyPageHeader1.Name = "propertyPageHeader1";
            this.propertyPageHeader1.TabStop = false;
            // 
            // timerDevices
            // 
            this.timerDevices.Tick += new System.EventHandler(this.timerDevices_Tick);
            // 
            // backGroundWorker
            // 
            this.backGroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backGroundWorker_DoWork);
            this.backGroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backGroundWorker_RunWorkerCompleted);
            // 
            // WhiteListProperty
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Name = "WhiteListProperty";
            this.SaveData += new CommonUtils.PropertyPage.PropertyPageBase.SaveDataDelegate(this.WhiteListProperty_SaveData);
            this.Load += new System.EventHandler(this.WhiteListProperty_Load);
            this.Shown += new System.EventHandler(this.WhiteListProperty_Shown);
            this.tabProperties.ResumeLayout(false);
            this.tabPageWhiteList.ResumeLayout(false);
            this.tabPageWhiteList.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
