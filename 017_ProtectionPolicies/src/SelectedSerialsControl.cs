using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ESECCrmi.DeviceData;
using CommonUtils;

namespace ProtectionPolicies {
    /// <summary>
    /// Control to select the device serials a policy applies to.
    /// </summary>
    public partial class SelectedSerialsControl : UserControl {
        /// <summary>
        /// action is "Enter" or "Leave", raised when the device list gains or loses focus.
        /// </summary>
        public delegate void ListViewFocusChanged(object sender, string action );

        #region Private variables
            private Devices devices;                    // Devices information
            private List<DeviceDataChecked> devicesList;                 // All current devices.
            
            /// <summary>
            /// List of current selected guids. It is set before running LoadAllDevices.
            /// </summary>
            private List<string> selectedGuids;

            /// <summary>
            /// Current selected serials. It is set before running LoadAllDevices.
            /// </summary>
            private Dictionary<Guid, DeviceRow> currentDevicesList;

            private MySortedList devicesSortedList;     // Current sort of devicesList
            private bool devicesSortedAscending;        // is sorted ascending?
            private DeviceCheckedColumn devicesSelectedColumn;          // Sorted by column
        #endregion
        
        #region Properties
            /// <summary>
            /// List of current selected guids. It is set before running LoadAllDevices.
            /// </summary>
            public List<string> SelectedGuids { get { return selectedGuids; } set { selectedGuids = value; } }

            /// <summary>
            /// Current selected serials. It is set before running LoadAllDevices.
            /// </summary>
            public Dictionary<Guid, DeviceRow> CurrentDevicesList { get { return currentDevicesList; } set { currentDevicesList = value; } }

            /// <summary>
            /// Get the currents selected serials.
            /// </summary>
            public List<DeviceDataChecked> DevicesList { get { return devicesList; } }
        #endregion

        #region Constructor
            /// <summary>
            /// Default constructor
            /// </summary>
            public SelectedSerialsControl() {
                InitializeComponent();
                this.devices = new Devices();
                this.devicesList = new List<DeviceDataChecked>();
                this.devicesSortedList = new MySortedList();
                this.devicesSortedAscending = true;
                this.devicesSelectedColumn = DeviceCheckedColumn.Description; // devices list by description...
                ListViewUtils.Initialize(this.lvDevices, this.devicesIcons);

                // Sort image...
                ListViewUtils.SetHeaderImage(this.lvDevices.Columns[0], 11);
            }
        #endregion

        #region Load
            /// <summary>
            /// Load all desired devices.
            /// </summary>
            public void LoadAllDevices() {
                // With no guids set, nothing is reloaded and the list keeps its previous contents.
                if (this.selectedGuids == null) return;
                this.devices.Reload();
                this.devicesList.Clear();
                this.devicesSortedList.Clear();
                List<string> usedGuids = new List<string>();

                // All current devices
                for (int i = 0; i < this.selectedGuids.Count; i++) {
                    // Guids the reloaded store no longer knows return null and are skipped, so
                    // devicesList can be shorter than selectedGuids.
                    DeviceEntry deviceEntry = this.devices.GetDevice(this.selectedGuids[i]);
                    if (deviceEntry != null) {
                        #region Check valid guid
                            // Entries whose DeviceId does not parse as a Guid are left out of the
                            // list.
                            bool goodGuid = false;
                            try {
                                new Guid(deviceEntry.DeviceId);
                                goodGuid = true;
                            } catch (Exception) { }
                            if (!goodGuid) continue;
                        #endregion

                        #region Load device
                            DeviceDataChecked deviceData = new DeviceDataChecked();
                            deviceData.CheckedDevice = true;
                            deviceData.GuidString = deviceEntry.DeviceId;
                            deviceData.Description = deviceEntry.DeviceDescr;
                            deviceData.DeviceCategory = deviceEntry.DeviceCategory;
                            deviceData.VendorId = deviceEntry.VendorId;
                            deviceData.ProductId = deviceEntry.OriginalDeviceId;
                            deviceData.HardwareId = deviceEntry.HardwareId;
                            deviceData.Serials.Clear();
                            // A blank or whitespace serial string gives no serials. Otherwise
                            // Split keeps empty pieces, so "A;;B" yields three entries, one of
                            // them empty.
                            if (deviceEntry.Serial.Trim() != "") {
                                deviceData.Serials.AddRange(deviceEntry.Serial.Split(';'));
                                deviceData.ImportedSerials.AddRange(deviceEntry.Serial.Split(';'));
                            }
                            
                            // Taken before Add, so it equals the new item's position in
                            // devicesList. The sorted list stores it to map a display row back to
                            // its device.
                            int index = this.devicesList.Count;
                            this.devicesList.Add(deviceData);
                            usedGuids.Add(deviceData.GuidString);
                            devicesSortedList.Add(deviceData.GetColumnOrderCriteria(devicesSelectedColumn).ToString(), index);
                        #endregion
                    }
                    // sort periodically...
                    this.devicesSortedList.Sort(SortList);
                }

                // Fine tunning, mark devices and serials
                if (currentDevicesList != null) {
                    foreach (DeviceRow deviceRow in currentDevicesList.Values) {
                        // usedGuids is filled in step with devicesList, so the position found here
                        // is also the device's position in devicesList. Guids in
                        // currentDevicesList that were not loaded are ignored.
                        int ix = usedGuids.IndexOf(deviceRow.GuidString);
                        if (ix != -1) {
                            DeviceDataChecked deviceData = this.devicesList[ix];
                            // Merges the stored serials into the device. Unknown ones are appended
                            // to Serials, and SelectedSerials records positions in Serials rather
                            // than the strings. Example: Serials ["A","B"] and row serials
                            // ["B","C"] give Serials ["A","B","C"] and SelectedSerials [1,2]. A
                            // serial repeated in the row adds its position twice.
                            for (int i = 0; i < deviceRow.Serials.Count; i++) {
                                if (!deviceData.Serials.Contains(deviceRow.Serials[i])) {
                                    deviceData.Serials.Add(deviceRow.Serials[i]);
                                    deviceData.SelectedSerials.Add(deviceData.Serials.IndexOf(deviceRow.Serials[i]));
                                }
                                else deviceData.SelectedSerials.Add(deviceData.Serials.IndexOf(deviceRow.Serials[i]));
                            }
                        }
                    }
                }
                

                // Set virtual list size!
                this.lvDevices.VirtualListSize = this.devicesList.Count;
                this.lvDevices.Refresh();
                InteropUtils.CreateHoverSelectionForListView(this.lvDevices);

                // Toggle controls...
                ToggleControlsEnabled();
            }
        #endregion

        #region Connect to virtual list view
            /// <summary>
            /// Sort comparer.
            /// </summary>
            /// <param name="x">Object A</param>
            /// <param name="y">Object B</param>
            /// <returns></returns>
            private int SortList(ObjectWithIndex x, ObjectWithIndex y) { return x.value.CompareTo(y.value); }


            /// <summary>
            /// Get device for given item index. It selects from list clicking and sorting.
            /// </summary>
            /// <param name="sortedIndex">Index of desired item.</param>
            /// <returns>Device information in servers list.</returns>
            private DeviceDataChecked GetDeviceByIndex(int sortedIndex) {
                if (this.devicesSortedList.Count <= sortedIndex) return null;
                int index = 0;
                // Descending order reads the ascending list from the end. With 5 devices, row 0
                // maps to sorted entry 4.
                if (this.devicesSortedAscending) index = this.devicesSortedList[sortedIndex].index;
                else index = this.devicesSortedList[this.devicesSortedList.Count - sortedIndex - 1].index;
                return this.devicesList[index];
            }
        #endregion

        #region ListView events

            /// <summary>
            /// Query the text for an item.
            /// </summary>
            /// <param name="item">Item number</param>
            /// <param name="subItem">Subitem number</param>
            /// <param name="text">Text out-parameter</param>
            private void lvDevices_QueryItemText(int item, int subItem, out string text) {
                text = Properties.Resources.NotAvailable;
                DeviceDataChecked deviceData = GetDeviceByIndex(item);
                if (deviceData == null) return;
                text = deviceData.GetColumnText((DeviceCheckedColumn)subItem);
                // Empty or whitespace text is shown as NotAvailable, as are rows past the end of
                // the list.
                if (String.Compare(text.Trim(), "") == 0) text = Properties.Resources.NotAvailable;
            }
        
            /// <summary>
            /// Query the image for an item.
            /// </summary>
            /// <param name="item">Item number</param>
            /// <param name="subItem">Subitem number</param>
            /// <param name="imageIndex">ImageIndex out-parameter</param>
            private void lvDevices_QueryItemImage(int item, int subItem, out int imageIndex) {
                imageIndex = -1;
                if (subItem == 0) { 
                    DeviceDataChecked deviceData = GetDeviceByIndex(item);
                    // DeviceCategory is used directly as an index into devicesIcons, whose entries
                    // 10 and 11 are the sort arrows.
                    imageIndex = deviceData.DeviceCategory;
                }
            }

            /// <summary>
            /// Handles double click and select item event...
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void lvDevices_SelectedIndexChanged(object sender, EventArgs e) {
                // Selected indices are not yet updated when deselecting, so check again from the timer
                if (this.lvDevices.SelectedIndices.Count == 0) this.timerDevices.Enabled = true; // needed ...
                btnEdit.Enabled = this.lvDevices.SelectedIndices.Count > 0;
            }

            /// <summary>
            /// Runs once after a deselection, when SelectedIndices has caught up, then disables
            /// itself.
            /// </summary>
            private void timerDevices_Tick(object sender, EventArgs e) {
                btnEdit.Enabled = this.lvDevices.SelectedIndices.Count > 0;
                this.timerDevices.Enabled = false;
            }

            /// <summary>
            /// Handles click on columns headers...
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void lvDevices_ColumnClick(object sender, ColumnClickEventArgs e) {
                // Relies on DeviceCheckedColumn values matching the list view column positions,
                // and QueryItemText casts subItem the same way. Clicking the current column only
                // reverses direction and reuses the existing sort.
                if ((int)this.devicesSelectedColumn == e.Column) {
                    this.devicesSortedAscending = !this.devicesSortedAscending;
                    if (this.devicesSortedAscending)
                        ListViewUtils.SetHeaderImage(this.lvDevices.Columns[e.Column], 11);
                    else 
                        ListViewUtils.SetHeaderImage(this.lvDevices.Columns[e.Column], 10);
                }
                else {
                    ListViewUtils.ClearHeaderImages(this.lvDevices);
                    ListViewUtils.SetHeaderImage(this.lvDevices.Columns[e.Column], 11);
                    this.devicesSortedAscending = true;
                    this.devicesSortedList.Clear();
                    for (int i = 0; i < this.devicesList.Count; i++) {
                        // Keys are built from the newly clicked column, which is stored only after
                        // the sort.
                        devicesSortedList.Add(this.devicesList[i].GetColumnOrderCriteria((DeviceCheckedColumn)e.Column).ToString(), i);
                    }
                    this.devicesSortedList.Sort(SortList);
                    this.devicesSelectedColumn = (DeviceCheckedColumn)e.Column;
                }
                this.lvDevices.Refresh();
                InteropUtils.CreateHoverSelectionForListView(this.lvDevices);
            }
        #endregion

        #region Events
            /// <summary>
            /// Handles click on edit button
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void btnEdit_Click(object sender, EventArgs e) {
                #region Search for selected device
                    // Assumes exactly one selected row. The button is enabled only while there is
                    // a selection, the Enter and double-click handlers check the count first, and
                    // MultiSelect is off.
                    DeviceDataChecked deviceData = GetDeviceByIndex(this.lvDevices.SelectedIndices[0]);
                #endregion

                EditDeviceSerials frm = new EditDeviceSerials();
                frm.DeviceData = deviceData;
                if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    deviceData.UpdateSerialDescription();
                    // Changing the remembered column means a later click on the previously sorted
                    // column rebuilds the sort from the edited data instead of only reversing it.
                    this.devicesSelectedColumn = DeviceCheckedColumn.VendorId;  // another column...
                    this.lvDevices.Refresh();
                    InteropUtils.CreateHoverSelectionForListView(this.lvDevices);
                }
            }


            /// <summary>
            /// Check radio button to toggle controls enabled.
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void rbAllSerials_CheckedChanged(object sender, EventArgs e) {
                // Switching radio buttons raises CheckedChanged on both, so this runs twice. It
                // only reads current state, so both calls give the same result.
                ToggleControlsEnabled();
            }

            /// <summary>
            /// Toggle controls to enable/disabled depending if all securitysystem is affected (rbAll button selected) or not (so rbSelected button is selected)
            /// </summary>
            private void ToggleControlsEnabled() {
                // rbAllSerials is checked at design time, so the list starts disabled until
                // rbSelected is chosen.
                this.lvDevices.Enabled = this.rbSelected.Checked;
                btnEdit.Enabled = this.rbSelected.Checked && this.lvDevices.SelectedIndices.Count > 0;
            }

            /// <summary>
            /// Check radio button to toggle controls enabled.
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void rbSelected_CheckedChanged(object sender, EventArgs e) {
                ToggleControlsEnabled();
            }
        #endregion

        #region Event to know if listview is enter or left

            private void lvDevices_Enter(object sender, EventArgs e) { if (this.OnListViewFocusChanged != null) this.OnListViewFocusChanged(sender, "Enter"); }
            private void lvDevices_Leave(object sender, EventArgs e) { if (this.OnListViewFocusChanged != null) this.OnListViewFocusChanged(sender, "Leave"); }
            public event ListViewFocusChanged OnListViewFocusChanged;
        #endregion

        #region Events

            /// <summary>
            /// Handles key up...
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void lvDevices_KeyUp(object sender, KeyEventArgs e) {
                if (e.KeyCode == Keys.Return && this.lvDevices.SelectedIndices.Count == 1) this.btnEdit_Click(null, null);
            }


            /// <summary>
            /// Handles double click on list view...
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void lvDevices_DoubleClick(object sender, EventArgs e) {
                if (this.lvDevices.SelectedIndices.Count == 1) this.btnEdit_Click(null, null);
            }
        #endregion

        private void SelectedSerialsControl_Enter(object sender, EventArgs e) {

        }


        
    }
}
