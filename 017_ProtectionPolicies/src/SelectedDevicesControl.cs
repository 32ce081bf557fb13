/*
 * A Windows Forms control for choosing devices: one pane lists vendors and the other lists the
 * chosen vendor's devices with check boxes. A BackgroundWorker fills the vendor data from a
 * Devices store. Both panes are virtual lists, and each row is mapped to its data through a
 * MySortedList of key/index pairs, so a re-sort rebuilds or mirrors only that map. Picking a
 * vendor calls LoadAllDevices, which checks each row whose id is in selectedGuids; every later
 * check change passes through UpdateCheckedDevice and then raises ListViewDevicesChecked. Typing
 * in either pane runs a prefix search on a new thread, which reports back to the UI thread through
 * Invoke.
 */
namespace ProtectionPolicies
{
    using ESECCrmi.DeviceData;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Threading;
    using System.Windows.Forms;

    public class SelectedDevicesControl : UserControl
    {
        /// <summary>
        /// Ids of the checked devices. They are kept across vendor switches, so checks on devices
        /// of other vendors stay in this list while those devices are not shown.
        /// </summary>
        private List<string> selectedGuids;
        /// <summary>
        /// Store that LoadVendors, LoadAllDevices, btnAdd_Click and btnRemove_Click read from and
        /// write to. Its vendor and device walks use a cursor (GetFirst/GetNext), so each walk must
        /// run to the end before another one starts.
        /// </summary>
        private Devices devices;
        /// <summary>
        /// Unsorted vendor rows in the order they were added. Position 0 is always the "all
        /// vendors" row with an empty VendorId. The worker thread appends to this list while the UI
        /// thread may read it through GetVendorByIndex.
        /// </summary>
        private List<VendorData> vendorsList;
        /// <summary>
        /// False while the worker is rebuilding the vendor lists. While it is false,
        /// GetVendorByIndex reads vendorsList under a lock.
        /// </summary>
        private bool vendorListReady;
        /// <summary>
        /// Vendor ids in the same order as vendorsList. It is used for Contains and IndexOf lookups
        /// by id.
        /// </summary>
        private List<string> vendorsIdList;
        /// <summary>
        /// Pairs of a sort key and a position in vendorsList. The key is a prefix digit followed by
        /// the vendor name.
        /// </summary>
        private MySortedList vendorsSortedList;
        private bool vendorsSortedAscending;
        private List<DeviceDataChecked> devicesList;
        /// <summary>
        /// Maps a device id to its position in devicesList. LoadAllDevices rebuilds it, and
        /// GetDeviceDataById uses it.
        /// </summary>
        private Dictionary<string, int> devicesIndexByGuid;
        /// <summary>
        /// Pairs of a sort key and a position in devicesList. The key comes from
        /// GetColumnOrderCriteria for the sort column.
        /// </summary>
        private MySortedList devicesSortedList;
        private bool devicesSortedAscending;
        /// <summary>
        /// Column that the device list is currently sorted by. Its enum value is used directly as a
        /// column index into lvDevices.Columns.
        /// </summary>
        private DeviceCheckedColumn devicesSelectedColumn;
        /// <summary>
        /// True while the worker is between DoWork and RunWorkerCompleted.
        /// SelectedDevicesControl_Leave reads it.
        /// </summary>
        private bool alreadyRunning;
        private int totalSelectedDevices;
        private char lastKeyPressedDevices;
        private bool lookupWasChangedDevices;
        private bool deviceLookupIsRunning;
        private char lastKeyPressedVendors;
        private bool lookupWasChanged;
        private bool vendorLookupIsRunning;
        /// <summary>
        /// Defaults to true, and while it is true ReloadVendors does nothing. A caller must set it
        /// to false before ReloadVendors can fill the vendor pane.
        /// </summary>
        public bool ControlInDesignMode = true;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// UI culture taken on the creating thread. backGroundWorker_DoWork gives a copy of it to
        /// the worker thread, so that resource strings built there, such as the "all vendors" name,
        /// use the same language.
        /// </summary>
        private System.Globalization.CultureInfo mainCultureInfo = System.Threading.Thread.CurrentThread.CurrentUICulture;
        private SplitContainer splitContainer1;
        private CommonUtils.VirtualListView lvVendors;
        private ColumnHeader columnHeader1;
        private Label label1;
        private Label label2;
        private Panel panel1;
        private Button btnAdd;
        private Button btnRemove;
        private ImageList devicesIcons;
        private ListView lvDevices;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader7;
        private System.Windows.Forms.Timer timerDevices;
        private System.ComponentModel.BackgroundWorker backGroundWorker;
        private ContextMenuStrip contextMenuDevices;
        private ToolStripMenuItem checkSelectedToolStripMenuItem2;
        private ToolStripMenuItem uncheckSelectedToolStripMenuItem2;
        private ToolStripMenuItem checkAllToolStripMenuItem2;
        private ToolStripMenuItem contextMenuDeviceClasses2;
        private ColumnHeader columnHeader2;
        /// <summary>
        /// Vendor id whose devices are shown now. Resetting it to a placeholder makes the next
        /// vendor selection differ from it, so lvVendors_SelectedIndexChanged reloads the devices.
        /// </summary>
        private string selectedVendor = "<><>";
        /// <summary>
        /// Index of the last device row whose selection changed, selected or not. It is -1 until
        /// the first change. The Space key in lvDevices_KeyUp uses it.
        /// </summary>
        private int lastSelectedItemIndex = -1;
        /// <summary>
        /// Set ten seconds in the past so that the first key press always starts a new lookup
        /// string instead of extending one.
        /// </summary>
        private DateTime comboStartTimeDevices = DateTime.Now.AddSeconds(-10.0);
        private string devicesToLookup = "";
        private string lastSearchedStringDevices = "";
        private int lastDeviceFound = -1;
        private int foundDeviceIndex = -1;
        private DateTime comboStartTimeVendors;
        /// <summary>
        /// Guards the two lookup strings and their changed flags, which the UI thread writes and
        /// the lookup threads read.
        /// </summary>
        private object lockObject;
        private string vendorToLookup;
        private int foundVendorIndex;
        private int lastVendorFound;
        private string lastSearchedString = "";

        /// <summary>
        /// Runs the designer setup first, because the lines below use controls created there. It
        /// then creates the empty data lists and sets the devices pane to sort by Description,
        /// ascending.
        /// </summary>
        public SelectedDevicesControl()
        {
            this.comboStartTimeVendors = DateTime.Now.AddSeconds(-10.0);
            this.lockObject = new object();
            this.vendorToLookup = "";
            this.foundVendorIndex = -1;
            this.lastVendorFound = -1;
            this.InitializeComponent();
            // Checking a row while it is drawn makes Mono draw it again, without end; the list draws
            // its check boxes and the sort image of its header itself.
            this.lvDevices.OwnerDraw = false;
            this.lvDevices.ItemCheck += new ItemCheckEventHandler(this.lvDevices_ItemCheck);
            this.DoubleBuffered = true;
            this.devices = new Devices();
            this.vendorsList = new List<VendorData>();
            this.vendorsIdList = new List<string>();
            this.vendorsSortedList = new MySortedList();
            this.vendorsSortedAscending = true;
            this.devicesList = new List<DeviceDataChecked>();
            this.devicesSortedList = new MySortedList();
            this.devicesSortedAscending = true;
            this.devicesSelectedColumn = DeviceCheckedColumn.Description;
            this.selectedGuids = new List<string>();
            this.devicesIndexByGuid = new Dictionary<string, int>();
            this.contextMenuDevices.Renderer = new LandetroAppFramework.UI.ToolStrips.ContextMenuStripRenderer();
            CommonUtils.ListViewUtils.Initialize(this.lvDevices, this.devicesIcons);
            // Image 10 is the up arrow in devicesIcons, marking the first sort column as
            // ascending.
            CommonUtils.ListViewUtils.SetHeaderImage(this.lvDevices.Columns[(int) this.devicesSelectedColumn], 10);
            this.lvDevices.Refresh();
        }

        /// <summary>
        /// Returns null for an id that is not among the devices of the currently loaded vendor,
        /// even if the store knows it.
        /// </summary>
        public DeviceDataChecked GetDeviceDataById(string deviceGuid)
        {
            if (!this.devicesIndexByGuid.ContainsKey(deviceGuid))
            {
                return null;
            }
            return this.devicesList[this.devicesIndexByGuid[deviceGuid]];
        }

        /// <summary>
        /// Starts a rebuild of the vendor lists on the worker thread.
        /// BackgroundWorker.RunWorkerAsync throws InvalidOperationException if the worker is still
        /// busy, so calls must not overlap with a running load.
        /// </summary>
        public void ReloadVendors()
        {
            if (!this.ControlInDesignMode)
            {
                this.vendorListReady = false;
                this.backGroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Sizes the vendor pane to whatever is loaded when the control first loads. If no reload
        /// has run yet, this is zero.
        /// </summary>
        private void SelectedDevicesControl_Load(object sender, EventArgs e)
        {
            this.lvVendors.VirtualListSize = this.vendorsList.Count;
            this.lvVendors.Refresh();
        }

        /// <summary>
        /// Runs on the worker thread. It rebuilds vendorsList, vendorsIdList and vendorsSortedList
        /// from the store. A vendor gets a row only if it has devices, and vendor ids that appear
        /// only on devices get a row named with a resource prefix plus the id. The sorted list is
        /// sorted once, at the end.
        /// </summary>
        private void LoadVendors()
        {
            this.devices.Reload();
            this.vendorsList.Clear();
            this.vendorsIdList.Clear();
            this.vendorsSortedList.Clear();
            VendorEntry firstVendor = this.devices.GetFirstVendor();
            // The "all vendors" row has an empty id and is given the key prefix "0". The other
            // rows use "1", so this row sorts first in ascending order and stays at row 0.
            VendorData item = new VendorData {
                VendorId = "",
                VendorName = Properties.Resources.SelectedDevicesAllVendors
            };
            int count = this.vendorsList.Count;
            this.vendorsList.Add(item);
            this.vendorsIdList.Add(item.VendorId);
            this.vendorsSortedList.Add("0" + item.VendorName, count);
            DateTime now = DateTime.Now;
            int vendorsAdded = 0;
            while (firstVendor != null)
            {
                item = new VendorData {
                    VendorId = firstVendor.VendorId,
                    VendorName = firstVendor.VendorName
                };
                // Vendors without devices are skipped and get no row.
                if (!this.devices.HasDevices(item.VendorId))
                {
                    firstVendor = this.devices.GetNextVendor();
                }
                else
                {
                    count = this.vendorsList.Count;
                    object lockTarget = this.vendorsList;
                    bool lockTaken = false;
                    try
                    {
                        System.Threading.Monitor.Enter(lockTarget, ref lockTaken);
                        this.vendorsList.Add(item);
                    }
                    finally
                    {
                        if (lockTaken)
                        {
                            System.Threading.Monitor.Exit(lockTarget);
                        }
                    }
                    // Progress is reported at most once per ten vendors (when vendorsAdded is 1, 11, 21,
                    // …). It is reported only when the Seconds component of the time since the
                    // last report is above zero. Each report resizes the vendor list on the UI
                    // thread.
                    if (vendorsAdded % 10 == 1)
                    {
                        TimeSpan span = DateTime.Now - now;
                        if (span.Seconds > 0)
                        {
                            this.backGroundWorker.ReportProgress(1);
                            now = DateTime.Now;
                        }
                    }
                    this.vendorsIdList.Add(item.VendorId);
                    this.vendorsSortedList.Add("1" + item.VendorName, count);
                    vendorsAdded++;
                    firstVendor = this.devices.GetNextVendor();
                }
            }
            // Second pass over the devices after SelectVendor(""). It adds a row for each vendor
            // id that the vendor walk did not list. For example, a device with vendor id X and no
            // matching vendor entry yields a row named with the prefix and X.
            this.devices.SelectVendor("");
            DeviceEntry deviceEntry = this.devices.GetFirstDevice();
            while (deviceEntry != null)
            {
                if (!this.vendorsIdList.Contains(deviceEntry.VendorId))
                {
                    item = new VendorData {
                        VendorId = deviceEntry.VendorId,
                        VendorName = Properties.Resources.SelectedDevicesVendorIdPrefix + deviceEntry.VendorId
                    };
                    count = this.vendorsList.Count;
                    this.vendorsList.Add(item);
                    this.vendorsIdList.Add(item.VendorId);
                    this.vendorsSortedList.Add("1" + item.VendorName, count);
                }
                deviceEntry = this.devices.GetNextDevice();
            }
            // Sorting happens only here, after both passes. Until then, rows reported through
            // progress map through an unsorted key list.
            this.vendorsSortedList.Sort(new Comparison<ObjectWithIndex>(this.SortList));
        }

        /// <summary>
        /// Orders pairs by their stored key alone. Ties between equal keys keep no defined order.
        /// </summary>
        private int SortList(ObjectWithIndex x, ObjectWithIndex y)
        {
            return x.value.CompareTo(y.value);
        }

        /// <summary>
        /// Maps a visible vendor row to its VendorData and returns null past the end. In descending
        /// order, row 0 stays the "all vendors" row, and row k (k &gt; 0) reads the sorted pair at
        /// Count - k. Example with keys "0All", "1A", "1B", "1C" (Count 4): descending row 1 gives
        /// C, row 3 gives A, and the "0All" pair at position 0 is never reached again.
        /// </summary>
        private VendorData GetVendorByIndex(int sortedIndex)
        {
            int sortedPosition = sortedIndex;
            if (!this.vendorsSortedAscending)
            {
                if (sortedIndex == 0)
                {
                    return this.vendorsList[0];
                }
                sortedPosition = --sortedIndex;
            }
            if (this.vendorsSortedList.Count <= sortedPosition)
            {
                return null;
            }
            int index = 0;
            if (this.vendorsSortedAscending)
            {
                index = this.vendorsSortedList[sortedPosition].index;
            }
            else
            {
                index = this.vendorsSortedList[(this.vendorsSortedList.Count - sortedPosition) - 1].index;
            }
            VendorData data = null;
            // Once the load has finished, the list no longer changes, so it is read without the
            // lock.
            if (this.vendorListReady)
            {
                return this.vendorsList[index];
            }
            object lockTarget = this.vendorsList;
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(lockTarget, ref lockTaken);
                data = this.vendorsList[index];
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(lockTarget);
                }
            }
            return data;
        }

        /// <summary>
        /// Virtual-list callback for the vendor pane. A row that has no data shows as empty text.
        /// </summary>
        private void lvVendors_QueryItemText(int item, int subItem, out string text)
        {
            text = "";
            VendorData data = this.GetVendorByIndex(item);
            if (data != null)
            {
                text = data.VendorName;
            }
        }

        /// <summary>
        /// Empties only devicesList and the visible count. The id map and sorted list keep their
        /// entries until the next LoadAllDevices.
        /// </summary>
        public void ResetDevicesList()
        {
            this.devicesList.Clear();
            this.lvDevices.VirtualListSize = 0;
        }

        /// <summary>
        /// Selects row 0 and gives the vendor pane focus. Resetting selectedVendor first makes that
        /// selection reload the devices, even if the same vendor was shown before.
        /// </summary>
        public void ShowDevicesByDefault()
        {
            this.lvVendors.Refresh();
            this.lvVendors.SelectedIndices.Clear();
            this.selectedVendor = "<><>";
            if (this.lvVendors.VirtualListSize > 0)
            {
                this.lvVendors.SelectItem(0, true);
                this.lvVendors.Focus();
                // The vendor data counts as ready only if the worker is not still filling it.
                this.vendorListReady = !this.backGroundWorker.IsBusy;
                this.alreadyRunning = false;
            }
        }

        /// <summary>
        /// Reloads the devices only when the chosen row has a different vendor id, so selecting the
        /// same vendor again keeps the current checks and scroll position.
        /// </summary>
        private void lvVendors_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.lvVendors.SelectedIndices.Count > 0)
            {
                VendorData data = this.GetVendorByIndex(this.lvVendors.SelectedIndices[0]);
                if (this.selectedVendor != data.VendorId)
                {
                    this.selectedVendor = data.VendorId;
                    this.LoadAllDevices();
                }
            }
        }

        /// <summary>
        /// Rebuilds devicesList, devicesIndexByGuid and devicesSortedList for selectedVendor. Each
        /// row starts checked if its id is in selectedGuids. Device ids must be unique within one
        /// load, because Dictionary.Add throws on a repeated key.
        /// </summary>
        public void LoadAllDevices()
        {
            this.devicesList.Clear();
            this.devicesSortedList.Clear();
            this.devicesIndexByGuid.Clear();
            this.devices.SelectVendor(this.selectedVendor);
            DeviceEntry firstDevice = this.devices.GetFirstDevice();
            int totalSelectedDevices = 0;
            while (firstDevice != null)
            {
                DeviceDataChecked item = new DeviceDataChecked {
                    CheckedDevice = this.selectedGuids.Contains(firstDevice.DeviceId)
                };
                if (item.CheckedDevice)
                {
                    totalSelectedDevices++;
                }
                item.GuidString = firstDevice.DeviceId;
                item.Description = firstDevice.DeviceDescr;
                item.DeviceCategory = firstDevice.DeviceCategory;
                item.VendorId = firstDevice.VendorId;
                item.ProductId = firstDevice.OriginalDeviceId;
                item.HardwareId = firstDevice.HardwareId;
                int count = this.devicesList.Count;
                this.devicesList.Add(item);
                this.devicesIndexByGuid.Add(item.GuidString, count);
                this.devicesSortedList.Add(item.GetColumnOrderCriteria(this.devicesSelectedColumn).ToString(), count);
                firstDevice = this.devices.GetNextDevice();
            }
            this.devicesSortedList.Sort(new Comparison<ObjectWithIndex>(this.SortList));
            // Counts only the checked devices of this vendor. Ids in selectedGuids that belong to
            // other vendors are not included.
            this.TotalSelectedDevices = totalSelectedDevices;
            this.lvDevices.VirtualListSize = this.devicesList.Count;
            // The list is rebuilt with no selection, so removal is disabled until the user selects
            // again.
            this.btnRemove.Enabled = false;
            this.lvDevices.Refresh();
        }

        /// <summary>
        /// Maps a visible device row to its data. Descending order reads the sorted list from its
        /// end: with 5 devices, row 0 reads sorted pair 4, and row 4 reads pair 0. It returns null
        /// when the row is past the end of the sorted list.
        /// </summary>
        private DeviceDataChecked GetDeviceByIndex(int sortedIndex)
        {
            if (this.devicesSortedList.Count <= sortedIndex)
            {
                return null;
            }
            int index = 0;
            if (this.devicesSortedAscending)
            {
                index = this.devicesSortedList[sortedIndex].index;
            }
            else
            {
                index = this.devicesSortedList[(this.devicesSortedList.Count - sortedIndex) - 1].index;
            }
            return this.devicesList[index];
        }

        /// <summary>
        /// Reverses the vendor order and swaps the header arrow. The selection is moved so that the
        /// same vendor stays selected.
        /// </summary>
        private void lvVendors_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            this.vendorsSortedAscending = !this.vendorsSortedAscending;
            this.lvVendors.Columns[0].ImageIndex = 11;
            if (this.vendorsSortedAscending)
            {
                this.lvVendors.Columns[0].ImageIndex = 10;
            }
            this.lvVendors.Refresh();
            if (this.lvVendors.SelectedIndices.Count > 0)
            {
                int selectedRow = this.lvVendors.SelectedIndices[0];
                this.lvVendors.SelectedIndices.Clear();
                // Row r becomes VirtualListSize - r, and row 0 (the "all vendors" row) stays put.
                // Example with 4 rows: descending row 1 (C) becomes ascending row 3, which is C
                // again.
                this.lvVendors.SelectItem((selectedRow == 0) ? 0 : (this.lvVendors.VirtualListSize - selectedRow), true);
            }
        }

        /// <summary>
        /// Virtual-list callback that builds a row on demand. Blank text fields are shown as the
        /// NotAvailable resource. The category number is used as an index into devicesIcons. The
        /// state image (0 or 1) follows the check state.
        /// </summary>
        private void lvDevices_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            if (e.Item == null)
            {
                DeviceDataChecked deviceByIndex = this.GetDeviceByIndex(e.ItemIndex);
                string description = Properties.Resources.NotAvailable;
                string deviceCategoryDesc = Properties.Resources.NotAvailable;
                string productId = Properties.Resources.NotAvailable;
                string vendorId = Properties.Resources.NotAvailable;
                if (string.Compare(deviceByIndex.Description.Trim(), "") != 0)
                {
                    description = deviceByIndex.Description;
                }
                if (string.Compare(deviceByIndex.DeviceCategoryDesc.Trim(), "") != 0)
                {
                    deviceCategoryDesc = deviceByIndex.DeviceCategoryDesc;
                }
                if (string.Compare(deviceByIndex.ProductId.Trim(), "") != 0)
                {
                    productId = deviceByIndex.ProductId;
                }
                if (string.Compare(deviceByIndex.VendorId.Trim(), "") != 0)
                {
                    vendorId = deviceByIndex.VendorId;
                }
                e.Item = new ListViewItem(new string[] { description, deviceCategoryDesc, productId, vendorId });
                e.Item.ImageIndex = deviceByIndex.DeviceCategory;
                e.Item.Checked = deviceByIndex.CheckedDevice;
                if (e.Item.Checked)
                {
                    e.Item.StateImageIndex = 1;
                }
                else
                {
                    e.Item.StateImageIndex = 0;
                }
            }
        }

        /// <summary>
        /// Lets the list paint the row itself.
        /// </summary>
        private void lvDevices_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            e.DrawDefault = true;
            if (!e.Item.Checked)
            {
                e.Item.Checked = true;
                e.Item.Checked = false;
            }
        }

        /// <summary>
        /// Only the first header is drawn by this code. It centres the text vertically; for
        /// example, a 24-pixel header with 14-pixel text gives top = 5. If the header is the sort
        /// column, the code first draws the up or down arrow (image 10 or 11) and moves the text
        /// right by the image width plus 5.
        /// </summary>
        private void lvDevices_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            int top;
            if (e.Header.Index != 0)
            {
                e.DrawDefault = true;
                return;
            }
            e.DrawBackground();
            Rectangle bounds = e.Bounds;
            top = (bounds.Size.Height - TextRenderer.MeasureText(e.Header.Text, e.Font).Height) / 2;
            Rectangle rectangle = new Rectangle(4, top, e.Bounds.Width - 4, e.Bounds.Height - top);
            if (((int) this.devicesSelectedColumn) == e.Header.Index)
            {
                if (this.lvDevices.SmallImageList != null)
                {
                    bounds = e.Bounds;
                    top = (bounds.Size.Height - this.lvDevices.SmallImageList.ImageSize.Height) / 2;
                    this.lvDevices.SmallImageList.Draw(e.Graphics, 5, top, (this.devicesSortedAscending ? 10 : 11));
                }
                int imageShift = this.lvDevices.SmallImageList.ImageSize.Width + 5;
                rectangle = new Rectangle(rectangle.X + imageShift, rectangle.Y, rectangle.Width - imageShift, rectangle.Height);
            }
            TextRenderer.DrawText(e.Graphics, e.Header.Text, e.Font, rectangle, e.ForeColor, Color.Transparent, TextFormatFlags.WordEllipsis);
        }

        /// <summary>
        /// Clicking the current sort column only flips the direction. Clicking another column
        /// rebuilds the sorted keys for that column in ascending order. The devices themselves are
        /// never reordered.
        /// </summary>
        private void lvDevices_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (((int) this.devicesSelectedColumn) == e.Column)
            {
                this.devicesSortedAscending = !this.devicesSortedAscending;
                if (this.devicesSortedAscending)
                {
                    CommonUtils.ListViewUtils.SetHeaderImage(this.lvDevices.Columns[(int) this.devicesSelectedColumn], 10);
                }
                else
                {
                    CommonUtils.ListViewUtils.SetHeaderImage(this.lvDevices.Columns[(int) this.devicesSelectedColumn], 11);
                }
                this.lvDevices.Refresh();
            }
            else
            {
                CommonUtils.ListViewUtils.ClearHeaderImages(this.lvDevices);
                this.devicesSortedAscending = true;
                this.devicesSelectedColumn = (DeviceCheckedColumn) e.Column;
                CommonUtils.ListViewUtils.SetHeaderImage(this.lvDevices.Columns[(int) this.devicesSelectedColumn], 10);
                DeviceCheckedColumn orderColumn = this.devicesSelectedColumn;
                // The Serials column is ordered by the VendorId criteria.
                if (this.devicesSelectedColumn == DeviceCheckedColumn.Serials)
                {
                    orderColumn = DeviceCheckedColumn.VendorId;
                }
                this.devicesSortedList.Clear();
                for (int i = 0; i < this.devicesList.Count; i++)
                {
                    DeviceDataChecked device = this.devicesList[i];
                    this.devicesSortedList.Add(device.GetColumnOrderCriteria(orderColumn).ToString(), i);
                }
                this.devicesSortedList.Sort(new Comparison<ObjectWithIndex>(this.SortList));
                this.lvDevices.Refresh();
            }
        }

        /// <summary>
        /// Treats a click within the first 16 pixels of a row as a click on its check box. It flips
        /// the device's stored check state, updates the selection set, repaints that row and raises
        /// ListViewDevicesChecked.
        /// </summary>
        private void lvDevices_MouseClick(object sender, MouseEventArgs e)
        {
            ListView view = (ListView) sender;
            ListViewItem itemAt = view.GetItemAt(e.X, e.Y);
            if (itemAt != null)
            {
                DeviceDataChecked deviceByIndex;
                if (e.X < (itemAt.Bounds.Left + 0x10))
                {
                    deviceByIndex = this.GetDeviceByIndex(itemAt.Index);
                    deviceByIndex.CheckedDevice = !deviceByIndex.CheckedDevice;
                    this.UpdateCheckedDevice(deviceByIndex);
                    view.Invalidate(itemAt.Bounds);
                    if (this.ListViewDevicesChecked != null)
                    {
                        this.ListViewDevicesChecked(sender, null);
                    }
                }
            }
        }

        /// <summary>
        /// Mono checks the box of a clicked row itself and raises no MouseClick for it; the click is passed on.
        /// </summary>
        private void lvDevices_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Only a left button held down at this moment counts as a click. Check changes made in
            // code or from the keyboard are not passed on.
            if (Control.MouseButtons == MouseButtons.Left)
            {
                Point point = this.lvDevices.PointToClient(Control.MousePosition);
                this.lvDevices_MouseClick(sender, new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
            }
        }

        /// <summary>
        /// Keeps selectedGuids and TotalSelectedDevices in step with a device's CheckedDevice flag.
        /// Adding an id that is already present, or removing one that is absent, changes nothing,
        /// so the count cannot drift on repeated calls.
        /// </summary>
        private void UpdateCheckedDevice(DeviceDataChecked ddc)
        {
            if (ddc.CheckedDevice)
            {
                if (!this.selectedGuids.Contains(ddc.GuidString))
                {
                    this.selectedGuids.Add(ddc.GuidString);
                    this.TotalSelectedDevices++;
                }
            }
            else if (this.selectedGuids.Contains(ddc.GuidString))
            {
                this.selectedGuids.Remove(ddc.GuidString);
                this.TotalSelectedDevices--;
            }
        }

        /// <summary>
        /// Creates a device from the NewDevice dialog with a newly generated id and saves the
        /// store. It adds a vendor row if the vendor id is new, then selects that vendor and
        /// reloads its devices. Cancelling the dialog changes nothing.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            NewDevice device = new NewDevice {
                Devices = this.devices
            };
            if (device.ShowDialog(this) == DialogResult.OK)
            {
                DeviceEntry entry = new DeviceEntry {
                    DevicePorts = "",
                    DeviceCategory = device.SelectedDeviceCategory,
                    DeviceDescr = device.DeviceDescription
                };
                ESECCrmi.Utils utils = new ESECCrmi.Utils();
                entry.DeviceId = utils.GenerateGUID();
                entry.OriginalDeviceId = device.ProductId;
                entry.VendorId = device.VendorId;
                entry.HardwareId = device.HardwareId;
                entry.Serial = "";
                this.devices.AddNewDevice(entry);
                this.devices.Save();
                if (!this.vendorsIdList.Contains(device.VendorId))
                {
                    VendorData data = new VendorData {
                        VendorId = entry.VendorId,
                        VendorName = entry.VendorId
                    };
                    int count = this.vendorsList.Count;
                    this.vendorsList.Add(data);
                    this.vendorsIdList.Add(data.VendorId);
                    // The "2" prefix places these entries after every "1" and "0" key. Because the
                    // entry is appended at the end without a re-sort, the sorted list stays in
                    // order.
                    this.vendorsSortedList.Add("2" + data.VendorName + count.ToString(), count);
                    this.lvVendors.VirtualListSize = this.vendorsList.Count;
                    this.lvVendors.Refresh();
                }
                if (this.vendorsIdList.Contains(device.VendorId))
                {
                    // Turns the vendor's position in vendorsList into its position in the sorted
                    // list. In descending order, that position k becomes row Count - k, which
                    // matches the mapping in GetVendorByIndex.
                    int vendorRow = this.vendorsIdList.IndexOf(device.VendorId);
                    for (int k = 0; k < this.vendorsSortedList.Count; k++)
                    {
                        if (this.vendorsSortedList[k].index == vendorRow)
                        {
                            vendorRow = k;
                            break;
                        }
                    }
                    if (!this.vendorsSortedAscending && (vendorRow != 0))
                    {
                        vendorRow = this.vendorsSortedList.Count - vendorRow;
                    }
                    this.lvVendors.SelectItem(vendorRow, true);
                    // A placeholder that differs from the current vendor id, so the handler call
                    // below always reloads the device list, even when the vendor was already
                    // shown.
                    this.selectedVendor = "<!@#$%^&*()>";
                    this.lvVendors_SelectedIndexChanged(null, null);
                }
                // Clears this shared collection after the device database changes.
                ProtectionPoliciesPlugin.formsNotUpdatedWithDeviceDatabase.Clear();
            }
        }

        /// <summary>
        /// After the user confirms, deletes every selected device from the store and from
        /// selectedGuids. The ids are collected before anything is deleted, so the mapping from row
        /// to device cannot shift during the deletion. If anything was deleted, the store is saved,
        /// the devices are reloaded and the vendor lists are rebuilt.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (CommonUtils.MsgBox.Show(Properties.Resources.DevicesControlDeleteDeviceConfirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                List<string> guidsToDelete = new List<string>();
                for (int i = 0; i < this.lvDevices.SelectedIndices.Count; i++)
                {
                    DeviceDataChecked deviceByIndex = this.GetDeviceByIndex(this.lvDevices.SelectedIndices[i]);
                    guidsToDelete.Add(deviceByIndex.GuidString);
                }
                for (int j = 0; j < guidsToDelete.Count; j++)
                {
                    this.devices.DeleteDevice(guidsToDelete[j]);
                    this.selectedGuids.Remove(guidsToDelete[j]);
                }
                if (guidsToDelete.Count > 0)
                {
                    this.devices.Save();
                    this.LoadAllDevices();
                    this.btnRemove.Enabled = this.devicesList.Count > 0;
                    this.vendorListReady = false;
                    // This rebuild runs on the worker thread. It throws if an earlier vendor load
                    // is still running.
                    this.backGroundWorker.RunWorkerAsync();
                }
                ProtectionPoliciesPlugin.formsNotUpdatedWithDeviceDatabase.Clear();
            }
        }

        /// <summary>
        /// An empty selection turns on the timer, whose tick reads the selection again and sets the
        /// Remove button from the count at that later moment.
        /// </summary>
        private void lvDevices_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.lvDevices.SelectedIndices.Count == 0)
            {
                this.timerDevices.Enabled = true;
            }
            this.btnRemove.Enabled = this.lvDevices.SelectedIndices.Count > 0;
        }

        /// <summary>
        /// Fires once: it sets the Remove button from the current selection, then stops itself.
        /// </summary>
        private void timerDevices_Tick(object sender, EventArgs e)
        {
            this.btnRemove.Enabled = this.lvDevices.SelectedIndices.Count > 0;
            this.timerDevices.Enabled = false;
        }

        /// <summary>
        /// Delete removes the selected devices when removal is enabled, and Ctrl+A selects every
        /// row. Space checks or unchecks all selected rows, based on the current state of the row
        /// in lastSelectedItemIndex: if that row is checked, all selected rows are unchecked.
        /// </summary>
        private void lvDevices_KeyUp(object sender, KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Delete) && this.btnRemove.Enabled)
            {
                this.btnRemove_Click(null, null);
            }
            else if ((e.Modifiers == Keys.Control) && (e.KeyCode == Keys.A))
            {
                if (sender != null)
                {
                    ListView listView = (ListView) sender;
                    listView.SelectedIndices.Clear();
                    for (int i = 0; i < listView.Items.Count; i++)
                    {
                        listView.SelectedIndices.Add(i);
                    }
                }
            }
            else if (e.KeyCode == Keys.Space)
            {
                if (this.lastSelectedItemIndex != -1)
                {
                    DeviceDataChecked deviceByIndex = this.GetDeviceByIndex(this.lastSelectedItemIndex);
                    if (this.lvDevices.SelectedIndices.Count > 0)
                    {
                        if (deviceByIndex.CheckedDevice)
                        {
                            this.uncheckSelectedToolStripMenuItem2_Click(null, null);
                        }
                        else
                        {
                            this.checkSelectedToolStripMenuItem2_Click(null, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread. LoadVendors reads and writes the shared vendor lists here,
        /// and the progress and completion handlers run on the UI thread.
        /// </summary>
        private void backGroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.CurrentThread.CurrentUICulture = (CultureInfo) this.mainCultureInfo.Clone();
            this.alreadyRunning = true;
            this.LoadVendors();
        }

        /// <summary>
        /// Runs on the UI thread when the load ends. It sizes the vendor pane to the final count
        /// and selects row 0. Because selectedVendor was reset first, that selection reloads the
        /// devices for the "all vendors" row.
        /// </summary>
        private void backGroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.lvVendors.VirtualListSize = this.vendorsList.Count;
            this.lvVendors.Refresh();
            this.lvVendors.SelectedIndices.Clear();
            this.selectedVendor = "<><>";
            this.lvVendors.SelectItem(0, true);
            this.vendorListReady = true;
            this.alreadyRunning = false;
        }

        /// <summary>
        /// Lets rows become visible while the load is still running.
        /// </summary>
        private void backGroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.lvVendors.VirtualListSize = this.vendorsList.Count;
            this.lvVendors.Refresh();
        }

        /// <summary>
        /// Checks each selected row. Its loop body stays the same whether or not a row is already
        /// checked, because UpdateCheckedDevice ignores ids that are already present.
        /// </summary>
        private void checkSelectedToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < this.lvDevices.SelectedIndices.Count; i++)
            {
                DeviceDataChecked deviceByIndex = this.GetDeviceByIndex(this.lvDevices.SelectedIndices[i]);
                deviceByIndex.CheckedDevice = true;
                this.UpdateCheckedDevice(deviceByIndex);
            }
            this.lvDevices.Refresh();
            if (this.ListViewDevicesChecked != null)
            {
                this.ListViewDevicesChecked(sender, null);
            }
        }

        private void uncheckSelectedToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < this.lvDevices.SelectedIndices.Count; i++)
            {
                DeviceDataChecked deviceByIndex = this.GetDeviceByIndex(this.lvDevices.SelectedIndices[i]);
                deviceByIndex.CheckedDevice = false;
                this.UpdateCheckedDevice(deviceByIndex);
            }
            this.lvDevices.Refresh();
            if (this.ListViewDevicesChecked != null)
            {
                this.ListViewDevicesChecked(sender, null);
            }
        }

        /// <summary>
        /// Enables menu items from the checked state of the selection. The loop stops as soon as
        /// both checked and unchecked rows have been seen. With no rows selected, both flags stay
        /// true, so the "check selected" and "uncheck selected" items are disabled.
        /// </summary>
        private void contextMenuDevices_Opening(object sender, CancelEventArgs e)
        {
            bool allUnchecked = true;
            bool allChecked = true;
            for (int i = 0; i < this.lvDevices.SelectedIndices.Count; i++)
            {
                DeviceDataChecked deviceByIndex = this.GetDeviceByIndex(this.lvDevices.SelectedIndices[i]);
                if (deviceByIndex.CheckedDevice)
                {
                    allUnchecked = false;
                }
                else
                {
                    allChecked = false;
                }
                if (!allUnchecked && !allChecked)
                {
                    break;
                }
            }
            // Checking all is offered while fewer devices are counted as checked than there are
            // rows.
            this.checkAllToolStripMenuItem2.Enabled = this.TotalSelectedDevices < this.lvDevices.VirtualListSize;
            this.contextMenuDeviceClasses2.Enabled = this.TotalSelectedDevices > 0;
            this.checkSelectedToolStripMenuItem2.Enabled = !allChecked;
            this.uncheckSelectedToolStripMenuItem2.Enabled = !allUnchecked;
        }

        /// <summary>
        /// Checks every device of the loaded vendor, not only the visible or selected rows.
        /// </summary>
        private void checkAllToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < this.devicesList.Count; i++)
            {
                this.devicesList[i].CheckedDevice = true;
                this.UpdateCheckedDevice(this.devicesList[i]);
            }
            this.lvDevices.Refresh();
            if (this.ListViewDevicesChecked != null)
            {
                this.ListViewDevicesChecked(sender, null);
            }
        }

        /// <summary>
        /// Unchecks every device of the loaded vendor. Ids of other vendors' devices stay in
        /// selectedGuids.
        /// </summary>
        private void contextMenuDeviceClasses2_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < this.devicesList.Count; i++)
            {
                this.devicesList[i].CheckedDevice = false;
                this.UpdateCheckedDevice(this.devicesList[i]);
            }
            this.lvDevices.Refresh();
            if (this.ListViewDevicesChecked != null)
            {
                this.ListViewDevicesChecked(sender, null);
            }
        }

        /// <summary>
        /// The vendor pane shows no images and no indent.
        /// </summary>
        private void lvVendors_QueryItemImage(int item, int subItem, out int imageIndex)
        {
            imageIndex = -1;
        }

        private void lvVendors_QueryItemIndent(int item, out int itemIndent)
        {
            itemIndent = -1;
        }

        /// <summary>
        /// Requests cancellation of a running vendor load when focus leaves the control.
        /// </summary>
        private void SelectedDevicesControl_Leave(object sender, EventArgs e)
        {
            if (this.alreadyRunning)
            {
                this.backGroundWorker.CancelAsync();
            }
        }

        /// <summary>
        /// Records the row for Space in lvDevices_KeyUp. This event also fires when a row is
        /// deselected, so the index may point to a row that is no longer selected.
        /// </summary>
        private void lvDevices_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            this.lastSelectedItemIndex = e.ItemIndex;
        }

        /// <summary>
        /// Text of the current device search. Every set also raises lookupWasChangedDevices, which
        /// tells a running LookupDevice to restart its scan with the new text.
        /// </summary>
        public string DevicesToLookup
        {
            get
            {
                string lookupText = "";
                bool lockTaken = false;
                object lockTarget = this.lockObject;
                try
                {
                    System.Threading.Monitor.Enter(lockTarget, ref lockTaken);
                    lookupText = this.devicesToLookup;
                }
                finally
                {
                    if (lockTaken)
                    {
                        System.Threading.Monitor.Exit(lockTarget);
                    }
                }
                return lookupText;
            }
            set
            {
                bool lockTaken = false;
                object lockTarget = this.lockObject;
                try
                {
                    System.Threading.Monitor.Enter(lockTarget, ref lockTaken);
                    this.lookupWasChangedDevices = true;
                    this.devicesToLookup = value;
                }
                finally
                {
                    if (lockTaken)
                    {
                        System.Threading.Monitor.Exit(lockTarget);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the search text from typed keys. The text starts again when the Seconds part of
        /// the time since the last restart is above zero, or when the same key is pressed again;
        /// otherwise the key is appended. Typing "a" then "b" quickly searches for "ab", while "a"
        /// then "a" searches for "a" again, which moves on to the next match. A new thread starts
        /// only if no device lookup is running.
        /// </summary>
        private void lvDevices_KeyPress(object sender, KeyPressEventArgs e)
        {
            TimeSpan span = DateTime.Now - this.comboStartTimeDevices;
            if ((span.Seconds > 0) || (e.KeyChar == this.lastKeyPressedDevices))
            {
                this.comboStartTimeDevices = DateTime.Now;
                this.DevicesToLookup = string.Concat(new object[] { e.KeyChar });
            }
            else
            {
                this.DevicesToLookup = this.DevicesToLookup + string.Concat(new object[] { e.KeyChar });
            }
            this.lastKeyPressedDevices = e.KeyChar;
            if (!this.deviceLookupIsRunning)
            {
                new Thread(new ThreadStart(this.LookupDevice)).Start();
            }
        }

        /// <summary>
        /// Runs on its own thread and scans visible device rows for a description that starts with
        /// the search text, ignoring case. If the text is the same as the last found search, the
        /// scan resumes after the last match. It reads the text again at each row if the text
        /// changed, and it always reports through Invoke, whether or not a match was found.
        /// </summary>
        private void LookupDevice()
        {
            this.deviceLookupIsRunning = true;
            int row = 0;
            string devicesToLookup = this.DevicesToLookup;
            if ((this.lastSearchedStringDevices == devicesToLookup) && (this.lastDeviceFound != -1))
            {
                row = this.lastDeviceFound + 1;
            }
            this.foundDeviceIndex = -1;
            while (row < this.devicesList.Count)
            {
                if (this.lookupWasChangedDevices)
                {
                    devicesToLookup = this.DevicesToLookup;
                    if ((this.lastSearchedStringDevices == devicesToLookup) && (this.lastDeviceFound != -1))
                    {
                        row = this.lastDeviceFound + 1;
                    }
                    else
                    {
                        row = 0;
                    }
                    this.lookupWasChangedDevices = false;
                }
                if (this.GetDeviceByIndex(row).Description.StartsWith(devicesToLookup, StringComparison.OrdinalIgnoreCase))
                {
                    this.foundDeviceIndex = row;
                    this.lastDeviceFound = this.foundDeviceIndex;
                    this.lastSearchedStringDevices = devicesToLookup;
                    break;
                }
                row++;
            }
            this.Invoke(new DelegateFromThread(this.OnLookupFinishedDevices));
        }

        /// <summary>
        /// Runs on the UI thread. It selects and scrolls to the match. With no match, it falls back
        /// to the last match, beeps and clears the search text, so the next key press starts a new
        /// search.
        /// </summary>
        public void OnLookupFinishedDevices()
        {
            if ((this.foundDeviceIndex != -1) && (this.foundDeviceIndex < this.lvDevices.VirtualListSize))
            {
                this.lvDevices.SelectedIndices.Clear();
                this.lvDevices.SelectedIndices.Add(this.foundDeviceIndex);
                this.lvDevices.EnsureVisible(this.foundDeviceIndex);
            }
            else
            {
                if ((this.lastDeviceFound != -1) && (this.lastDeviceFound < this.lvDevices.VirtualListSize))
                {
                    this.lvDevices.SelectedIndices.Clear();
                    this.lvDevices.SelectedIndices.Add(this.lastDeviceFound);
                    this.lvDevices.EnsureVisible(this.lastDeviceFound);
                }
                InteropUtils.MessageBeep(0);
                this.DevicesToLookup = "";
            }
            this.deviceLookupIsRunning = false;
        }

        /// <summary>
        /// Vendor-pane counterpart of lvDevices_KeyPress, with its own search text, last key and
        /// start time.
        /// </summary>
        private void lvVendors_KeyPress(object sender, KeyPressEventArgs e)
        {
            TimeSpan span = DateTime.Now - this.comboStartTimeVendors;
            if ((span.Seconds > 0) || (e.KeyChar == this.lastKeyPressedVendors))
            {
                this.comboStartTimeVendors = DateTime.Now;
                this.VendorToLookup = string.Concat(new object[] { e.KeyChar });
            }
            else
            {
                this.VendorToLookup = this.VendorToLookup + string.Concat(new object[] { e.KeyChar });
            }
            this.lastKeyPressedVendors = e.KeyChar;
            if (!this.vendorLookupIsRunning)
            {
                new Thread(new ThreadStart(this.LookupVendor)).Start();
            }
        }

        /// <summary>
        /// Text of the current vendor search. Every set raises lookupWasChanged, which restarts a
        /// running LookupVendor.
        /// </summary>
        public string VendorToLookup
        {
            get
            {
                string lookupText = "";
                bool lockTaken = false;
                object lockTarget = this.lockObject;
                try
                {
                    System.Threading.Monitor.Enter(lockTarget, ref lockTaken);
                    lookupText = this.vendorToLookup;
                }
                finally
                {
                    if (lockTaken)
                    {
                        System.Threading.Monitor.Exit(lockTarget);
                    }
                }
                return lookupText;
            }
            set
            {
                bool lockTaken = false;
                object lockTarget = this.lockObject;
                try
                {
                    System.Threading.Monitor.Enter(lockTarget, ref lockTaken);
                    this.lookupWasChanged = true;
                    this.vendorToLookup = value;
                }
                finally
                {
                    if (lockTaken)
                    {
                        System.Threading.Monitor.Exit(lockTarget);
                    }
                }
            }
        }

        /// <summary>
        /// Scans visible vendor rows the same way LookupDevice scans devices. It goes through
        /// GetVendorByIndex, so the order follows the current sort, and rows that return null are
        /// skipped.
        /// </summary>
        private void LookupVendor()
        {
            this.vendorLookupIsRunning = true;
            int row = 0;
            string vendorToLookup = this.VendorToLookup;
            if ((this.lastSearchedString == vendorToLookup) && (this.lastVendorFound != -1))
            {
                row = this.lastVendorFound + 1;
            }
            this.foundVendorIndex = -1;
            while (row < this.vendorsList.Count)
            {
                if (this.lookupWasChanged)
                {
                    vendorToLookup = this.VendorToLookup;
                    if ((this.lastSearchedString == vendorToLookup) && (this.lastVendorFound != -1))
                    {
                        row = this.lastVendorFound + 1;
                    }
                    else
                    {
                        row = 0;
                    }
                    this.lookupWasChanged = false;
                }
                VendorData vendorByIndex = this.GetVendorByIndex(row);
                if ((vendorByIndex != null) && vendorByIndex.VendorName.StartsWith(vendorToLookup, StringComparison.OrdinalIgnoreCase))
                {
                    this.foundVendorIndex = row;
                    this.lastVendorFound = this.foundVendorIndex;
                    this.lastSearchedString = vendorToLookup;
                    break;
                }
                row++;
            }
            this.Invoke(new DelegateFromThread(this.OnLookupFinishedVendors));
        }

        /// <summary>
        /// Unlike the device version, the fallback selects lastVendorFound without checking it
        /// against the current list size.
        /// </summary>
        public void OnLookupFinishedVendors()
        {
            if ((this.foundVendorIndex != -1) && (this.foundVendorIndex < this.lvVendors.VirtualListSize))
            {
                this.lvVendors.SelectedIndices.Clear();
                this.lvVendors.SelectItem(this.foundVendorIndex, true);
                this.lvVendors.EnsureVisible(this.foundVendorIndex);
            }
            else
            {
                if (this.lastVendorFound != -1)
                {
                    this.lvVendors.SelectedIndices.Clear();
                    this.lvVendors.SelectItem(this.lastVendorFound, true);
                    this.lvVendors.EnsureVisible(this.lastVendorFound);
                }
                InteropUtils.MessageBeep(0);
                this.VendorToLookup = "";
            }
            this.vendorLookupIsRunning = false;
        }

        /// <summary>
        /// Unchecks every loaded device and clears the shared id list through SelectedGuids. The
        /// rows are not repainted here.
        /// </summary>
        public void ResetSelections()
        {
            if (this.devicesList.Count > 0)
            {
                for (int i = 0; i < this.devicesList.Count; i++)
                {
                    this.devicesList[i].CheckedDevice = false;
                }
            }
            this.SelectedGuids.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the child controls and wires their events. Here, lvDevices is set
        /// to owner-draw, which the constructor turns off again afterwards. Images 10 and 11 of
        /// devicesIcons are the up and down arrows used for sort marks. WorkerReportsProgress must
        /// stay true, because ReportProgress throws otherwise.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectedDevicesControl));
            this.splitContainer1 = new SplitContainer();
            this.lvVendors = new CommonUtils.VirtualListView();
            this.columnHeader1 = new ColumnHeader();
            this.devicesIcons = new ImageList(this.components);
            this.label1 = new Label();
            this.lvDevices = new ListView();
            this.columnHeader5 = new ColumnHeader();
            this.columnHeader7 = new ColumnHeader();
            this.columnHeader6 = new ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.contextMenuDevices = new ContextMenuStrip(this.components);
            this.checkSelectedToolStripMenuItem2 = new ToolStripMenuItem();
            this.uncheckSelectedToolStripMenuItem2 = new ToolStripMenuItem();
            this.checkAllToolStripMenuItem2 = new ToolStripMenuItem();
            this.contextMenuDeviceClasses2 = new ToolStripMenuItem();
            this.label2 = new Label();
            this.panel1 = new Panel();
            this.btnAdd = new Button();
            this.btnRemove = new Button();
            this.timerDevices = new System.Windows.Forms.Timer(this.components);
            this.backGroundWorker = new System.ComponentModel.BackgroundWorker();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.contextMenuDevices.SuspendLayout();
            this.panel1.SuspendLayout();
            base.SuspendLayout();
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.lvVendors);
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            this.splitContainer1.Panel2.Controls.Add(this.lvDevices);
            this.splitContainer1.Panel2.Controls.Add(this.label2);
            this.splitContainer1.TabStop = false;
            this.lvVendors.Columns.AddRange(new ColumnHeader[] { this.columnHeader1 });
            resources.ApplyResources(this.lvVendors, "lvVendors");
            this.lvVendors.DoubleBuffered = false;
            this.lvVendors.FullRowSelect = true;
            this.lvVendors.HideSelection = false;
            this.lvVendors.MultiSelect = false;
            this.lvVendors.Name = "lvVendors";
            this.lvVendors.SmallImageList = this.devicesIcons;
            this.lvVendors.UseCompatibleStateImageBehavior = false;
            this.lvVendors.View = View.Details;
            this.lvVendors.VirtualMode = true;
            this.lvVendors.KeyPress += new KeyPressEventHandler(this.lvVendors_KeyPress);
            this.lvVendors.QueryItemImage += new CommonUtils.QueryItemImageHandler(this.lvVendors_QueryItemImage);
            this.lvVendors.QueryItemIndent += new CommonUtils.QueryItemIndentHandler(this.lvVendors_QueryItemIndent);
            this.lvVendors.QueryItemText += new CommonUtils.QueryItemTextHandler(this.lvVendors_QueryItemText);
            this.lvVendors.ColumnClick += new ColumnClickEventHandler(this.lvVendors_ColumnClick);
            this.lvVendors.SelectedIndexChanged += new EventHandler(this.lvVendors_SelectedIndexChanged);
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            this.devicesIcons.ImageStream = (ImageListStreamer) resources.GetObject("devicesIcons.ImageStream");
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
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.lvDevices.CheckBoxes = true;
            this.lvDevices.Columns.AddRange(new ColumnHeader[] { this.columnHeader5, this.columnHeader7, this.columnHeader6, this.columnHeader2 });
            this.lvDevices.ContextMenuStrip = this.contextMenuDevices;
            resources.ApplyResources(this.lvDevices, "lvDevices");
            this.lvDevices.FullRowSelect = true;
            this.lvDevices.HideSelection = false;
            this.lvDevices.Name = "lvDevices";
            this.lvDevices.OwnerDraw = true;
            this.lvDevices.SmallImageList = this.devicesIcons;
            this.lvDevices.UseCompatibleStateImageBehavior = false;
            this.lvDevices.View = View.Details;
            this.lvDevices.VirtualMode = true;
            this.lvDevices.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(this.lvDevices_DrawColumnHeader);
            this.lvDevices.MouseClick += new MouseEventHandler(this.lvDevices_MouseClick);
            this.lvDevices.DrawItem += new DrawListViewItemEventHandler(this.lvDevices_DrawItem);
            this.lvDevices.SelectedIndexChanged += new EventHandler(this.lvDevices_SelectedIndexChanged);
            this.lvDevices.ColumnClick += new ColumnClickEventHandler(this.lvDevices_ColumnClick);
            this.lvDevices.RetrieveVirtualItem += new RetrieveVirtualItemEventHandler(this.lvDevices_RetrieveVirtualItem);
            this.lvDevices.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.lvDevices_ItemSelectionChanged);
            this.lvDevices.KeyPress += new KeyPressEventHandler(this.lvDevices_KeyPress);
            this.lvDevices.KeyUp += new KeyEventHandler(this.lvDevices_KeyUp);
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            resources.ApplyResources(this.columnHeader7, "columnHeader7");
            resources.ApplyResources(this.columnHeader6, "columnHeader6");
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            this.contextMenuDevices.Items.AddRange(new ToolStripItem[] { this.checkSelectedToolStripMenuItem2, this.uncheckSelectedToolStripMenuItem2, this.checkAllToolStripMenuItem2, this.contextMenuDeviceClasses2 });
            this.contextMenuDevices.Name = "contextMenuEditDevice";
            resources.ApplyResources(this.contextMenuDevices, "contextMenuDevices");
            this.contextMenuDevices.Opening += new CancelEventHandler(this.contextMenuDevices_Opening);
            this.checkSelectedToolStripMenuItem2.Name = "checkSelectedToolStripMenuItem2";
            resources.ApplyResources(this.checkSelectedToolStripMenuItem2, "checkSelectedToolStripMenuItem2");
            this.checkSelectedToolStripMenuItem2.Click += new EventHandler(this.checkSelectedToolStripMenuItem2_Click);
            this.uncheckSelectedToolStripMenuItem2.Name = "uncheckSelectedToolStripMenuItem2";
            resources.ApplyResources(this.uncheckSelectedToolStripMenuItem2, "uncheckSelectedToolStripMenuItem2");
            this.uncheckSelectedToolStripMenuItem2.Click += new EventHandler(this.uncheckSelectedToolStripMenuItem2_Click);
            this.checkAllToolStripMenuItem2.Name = "checkAllToolStripMenuItem2";
            resources.ApplyResources(this.checkAllToolStripMenuItem2, "checkAllToolStripMenuItem2");
            this.checkAllToolStripMenuItem2.Click += new EventHandler(this.checkAllToolStripMenuItem2_Click);
            this.contextMenuDeviceClasses2.Name = "contextMenuDeviceClasses2";
            resources.ApplyResources(this.contextMenuDeviceClasses2, "contextMenuDeviceClasses2");
            this.contextMenuDeviceClasses2.Click += new EventHandler(this.contextMenuDeviceClasses2_Click);
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.panel1.Controls.Add(this.btnAdd);
            this.panel1.Controls.Add(this.btnRemove);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            this.timerDevices.Tick += new EventHandler(this.timerDevices_Tick);
            this.backGroundWorker.WorkerReportsProgress = true;
            this.backGroundWorker.WorkerSupportsCancellation = true;
            this.backGroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backGroundWorker_DoWork);
            this.backGroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backGroundWorker_RunWorkerCompleted);
            this.backGroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backGroundWorker_ProgressChanged);
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.splitContainer1);
            base.Controls.Add(this.panel1);
            base.Name = "SelectedDevicesControl";
            base.Load += new EventHandler(this.SelectedDevicesControl_Load);
            base.Leave += new EventHandler(this.SelectedDevicesControl_Leave);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.contextMenuDevices.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Raised after any check change made by click, keyboard or menu. It is raised with null
        /// event arguments, and the sender may be null.
        /// </summary>
        public event EventHandler ListViewDevicesChecked;

        /// <summary>
        /// Returns and replaces the list itself, with no copy. A list set by a caller is then
        /// changed directly by later checks and by ResetSelections.
        /// </summary>
        public List<string> SelectedGuids
        {
            get
            {
                return this.selectedGuids;
            }
            set
            {
                this.selectedGuids = value;
            }
        }

        public int TotalSelectedDevices
        {
            get
            {
                return this.totalSelectedDevices;
            }
            set
            {
                this.totalSelectedDevices = value;
            }
        }

        /// <summary>
        /// Signature used with Invoke to run the lookup-finished handlers on the UI thread.
        /// </summary>
        public delegate void DelegateFromThread();
    }
}
