/*
 * Shows the "black" device exceptions from the policy settings in a virtual list view, lets the
 * user add devices through a device browser, edit their serials or remove them, and on save writes
 * only the differences back and logs each action. The rows live in a Guid-keyed dictionary, and a
 * separate list of sort-key/Guid pairs maps each display index to a row, so every list view query
 * goes through GetDeviceByKey. Vendor names load on a background worker, and until that finishes
 * the vendor column shows raw vendor IDs. MyPolicySettings must be set before the form loads, and
 * PoliciesLogging before a save.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommonUtils;
using CommonUtils.PropertyPage;
using ESECCrmi;

namespace ProtectionPolicies
{
	public partial class BlackListProperty : PropertyPageBase
	{
		/// <summary>
		/// Created on the first Add click and reused afterwards, so it keeps its reference to
		/// devicesList.
		/// </summary>
		private DeviceBrowserWithSerials deviceBrowserWithSerials;

		private PoliciesLogging policiesLogging;

		/// <summary>
		/// Set to true after each save and cleared again when the form is shown.
		/// </summary>
		private bool contentWasChanged;

		/// <summary>
		/// Read and written only through MyDevices; LoadVendorsList uses its own local of the same
		/// name.
		/// </summary>
		private ESECCrmi.DeviceData.Devices devices;

		private PolicySettings policySettings;

		/// <summary>
		/// Vendor ID to vendor name, filled on the worker thread and read only once vendorListReady
		/// is true.
		/// </summary>
		private Dictionary<string, string> vendorsList;

		private bool vendorListReady;

		/// <summary>
		/// Every row currently in the list, keyed by its Guid; this is what the list view and the
		/// save read from.
		/// </summary>
		private Dictionary<Guid, DeviceRow> devicesList;

		/// <summary>
		/// IDs currently listed; on save it is compared with initialDevicesIdList to find added and
		/// removed devices.
		/// </summary>
		private List<Guid> devicesIdList;

		/// <summary>
		/// IDs as last loaded from the policy; LoadBlackList resets it, which is why a save is
		/// followed by a reload.
		/// </summary>
		private List<Guid> initialDevicesIdList;
    
		/// <summary>
		/// Sort-key/Guid pairs kept in ascending order; descending display is produced by reading
		/// it backwards, not by re-sorting.
		/// </summary>
		private MySortedList sortedDevicesList;

    	/// <summary>
    	/// Cast to and from list view column indexes, so enum values must match column positions.
    	/// </summary>
    	private DevicesColumn devicesSelectedColumn;

		private bool devicesSortedAscending;

		/// <summary>
		/// True after an Add or Edit may have appended unsorted entries, which makes the next
		/// column click rebuild the order instead of only flipping direction.
		/// </summary>
		private bool listWasChanged;

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.TabPage tabPageBlackList;

		private PropertyPageHeader propertyPageHeader1;

		private VirtualListView lvDevices;

		private ColumnHeader columnHeader3;

		private ColumnHeader columnHeader4;

		private ColumnHeader columnHeader5;

		private ColumnHeader columnHeader6;

		private System.Windows.Forms.Button btnRemove;

		private System.Windows.Forms.Button btnAdd;

		private Label label1;

		/// <summary>
		/// Holds the device category icons in slots 0-9 and the up and down sort arrows in slots 10
		/// and 11.
		/// </summary>
		private ImageList devicesIcons;

		private ColumnHeader columnHeader1;

		private System.Windows.Forms.Button btnEdit;

		/// <summary>
		/// Used as a one-shot: enabled on load and when the selection empties, and its handler
		/// disables it after setting button states.
		/// </summary>
		private System.Windows.Forms.Timer timerDevices;

		private System.ComponentModel.BackgroundWorker backGroundWorker;

		public bool ContentWasChanged
		{
			get
			{
				return contentWasChanged;
			}
			set
			{
				contentWasChanged = value;
			}
		}

		public PoliciesLogging PoliciesLogging
		{
			get
			{
				return policiesLogging;
			}
			set
			{
				policiesLogging = value;
			}
		}

		public ESECCrmi.DeviceData.Devices MyDevices
		{
			get
			{
				return devices;
			}
			set
			{
				devices = value;
			}
		}

		public PolicySettings MyPolicySettings
		{
			get
			{
				return policySettings;
			}
			set
			{
				policySettings = value;
			}
		}

		/// <summary>
		/// Captured on the thread that constructs the form, so the worker thread can use the same
		/// UI culture.
		/// </summary>
		private System.Globalization.CultureInfo mainCultureInfo = System.Threading.Thread.CurrentThread.CurrentUICulture;

		// Constructor

		public BlackListProperty()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Sorting starts on the description column, ascending.
			deviceBrowserWithSerials = null;
			devicesList = new Dictionary<Guid, DeviceRow>();

			sortedDevicesList = new MySortedList();

			devicesSelectedColumn = DevicesColumn.Description;
			devicesSortedAscending = true;

			devicesIdList = new List<Guid>();
			initialDevicesIdList = new List<Guid>();

			vendorsList = new Dictionary<string, string>();

			ListViewUtils.Initialize(lvDevices, devicesIcons);
		}

		/// <summary>
		/// A name for each instance; it is added to the plugin's shared list once this form's
		/// vendor list has loaded.
		/// </summary>
		private string InstanceName
		{
			get 
			{
				return "BlackListProperty" + this.GetHashCode().ToString();
			}
		}

		private void BlackListProperty_Load(object sender, EventArgs e)
		{
			LoadBlackList();
			// If this name is already in the shared list, the vendor load is skipped and vendor
			// names are treated as ready.
			vendorListReady = ProtectionPoliciesPlugin.formsNotUpdatedWithDeviceDatabase.IndexOf(InstanceName) != -1;
			if (!vendorListReady)
			{
				backGroundWorker.RunWorkerAsync();
			}
			timerDevices.Enabled = true;
			// Loading the rows counts as no user change.
			IsDirty = false;
		}

		/// <summary>
		/// Runs on the worker thread and walks the vendor enumeration until GetNextVendor returns
		/// null; a repeated vendor ID makes Dictionary.Add throw and stops the loop.
		/// </summary>
		private void LoadVendorsList()
		{
			vendorsList.Clear();
			ESECCrmi.DeviceData.Devices devices = new ESECCrmi.DeviceData.Devices();

			ESECCrmi.DeviceData.VendorEntry vendorEntry = devices.GetFirstVendor();
			while(vendorEntry != null)
			{
				vendorsList.Add(vendorEntry.VendorId, vendorEntry.VendorName);
				vendorEntry = devices.GetNextVendor();
			}
		}

		/// <summary>
		/// Rebuilds all four collections from the Device subnodes of "DeviceExceptions" whose type
		/// is exactly "black"; if that node is missing the list ends up empty.
		/// </summary>
		private void LoadBlackList()
		{
			devicesList.Clear();
			sortedDevicesList.Clear();
			devicesIdList.Clear();
			initialDevicesIdList.Clear();
			if (policySettings.SelectNode("DeviceExceptions"))
			{
				bool found = policySettings.MoveFirstSubNode("Device");
				DeviceRow deviceRow;
				while (found)
				{
					if (policySettings.GetSubNodeProperty("type").Equals("black"))
					{
						deviceRow = new DeviceRow();
						deviceRow.Description = policySettings.GetSubNodeProperty("description");
						// A non-numeric category makes Convert.ToInt16 throw.
						deviceRow.DeviceCategory = Convert.ToInt16(policySettings.GetSubNodeProperty("deviceCategory"));
						deviceRow.VendorId = policySettings.GetSubNodeProperty("vendorID");
						deviceRow.ProductId = policySettings.GetSubNodeProperty("originalDeviceID");
						deviceRow.GuidString = policySettings.GetSubNodeProperty("id");
						deviceRow.SerialsDataString = policySettings.GetSubNodeProperty("serials");
						// A repeated id in the policy makes this Add throw.
						devicesList.Add(deviceRow.GuidValue, deviceRow);
						devicesIdList.Add(deviceRow.GuidValue);
						initialDevicesIdList.Add(deviceRow.GuidValue);
						sortedDevicesList.Add(deviceRow.GetColumnOrderCriteria(this.devicesSelectedColumn).ToString(), deviceRow.GuidValue);
					}
					found = policySettings.MoveNextSubNode("Device");
				}

				sortedDevicesList.Sort(new Comparison<ObjectWithIndex>(this.SortList));
			}
			lvDevices.VirtualListSize = devicesList.Count;
		}

    /// <summary>
    /// Ascending comparison of sort values; descending order comes from GetDeviceByKey.
    /// </summary>
    private int SortList(ObjectWithIndex x, ObjectWithIndex y)
    {
      return x.value.CompareTo(y.value);
    }

		private void lvDevices_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			// Same column with no pending appended rows: only the direction and arrow icon change,
			// because GetDeviceByKey reads the sorted list from either end.
			if (((int) devicesSelectedColumn == e.Column) && (listWasChanged == false))
			{
				devicesSortedAscending = !devicesSortedAscending;
				if (devicesSortedAscending == true)
				{
					ListViewUtils.SetHeaderImage(lvDevices.Columns[e.Column], 10);
				}
				else
				{
					ListViewUtils.SetHeaderImage(lvDevices.Columns[e.Column], 11);
				}
				lvDevices.Refresh();
			}
			else
			{
				// New column or pending changes: reset to ascending and rebuild the order from
				// scratch.
				devicesSortedAscending = true;

				ListViewUtils.ClearHeaderImages(lvDevices);
				devicesSelectedColumn = (DevicesColumn)e.Column;
				ListViewUtils.SetHeaderImage(lvDevices.Columns[e.Column], 10);

				ReorderByCurrentColumn();
				listWasChanged = false;
				lvDevices.Refresh();
			}
		}

    /// <summary>
    /// Rebuilds the sorted list from devicesList for the selected column; this also drops entries
    /// for removed rows and places rows appended by Add.
    /// </summary>
    private void  ReorderByCurrentColumn()
    {
        this.sortedDevicesList.Clear();
        Dictionary<Guid, DeviceRow>.KeyCollection.Enumerator enumerator = this.devicesList.Keys.GetEnumerator();
        // For the vendor column, the key is the name actually displayed, so the order matches the
        // text, falling back to the ID the same way QueryItemText does.
        if (this.devicesSelectedColumn == DevicesColumn.VendorId)
        {
            while (enumerator.MoveNext())
            {
                DeviceRow row = this.devicesList[enumerator.Current];
                string name = "";
                if (!this.vendorListReady)
                {
                    name = row.VendorId;
                }
                else if (this.vendorsList.ContainsKey(row.VendorId))
                {
                    name = this.vendorsList[row.VendorId];
                }
                else
                {
                    name = row.VendorId;
                }
                this.sortedDevicesList.Add(name, row.GuidValue);
            }
        }
        else
        {
            while (enumerator.MoveNext())
            {
                DeviceRow row = this.devicesList[enumerator.Current];
                this.sortedDevicesList.Add(row.GetColumnOrderCriteria(this.devicesSelectedColumn).ToString(), row.GuidValue);
            }
        }
        this.sortedDevicesList.Sort(new Comparison<ObjectWithIndex>(this.SortList));
    }

		/// <summary>
		/// Merges the browser's chosen devices: new ones are copied into all three collections, and
		/// ones already listed only get their serials replaced.
		/// </summary>
		private void btnAdd_Click(object sender, EventArgs e)
		{
			Guid GuidValue;
			if (deviceBrowserWithSerials == null)
			{
				deviceBrowserWithSerials = new DeviceBrowserWithSerials();
				deviceBrowserWithSerials.DialogType = DeviceBrowserWithSerials.DialogTypeEnum.BlackList;
				deviceBrowserWithSerials.CurrentDevicesList = devicesList;
			}
			if (deviceBrowserWithSerials.ShowDialog() == DialogResult.OK)
			{
				int i;
				DeviceRow deviceRow;
				for (i = 0; i < deviceBrowserWithSerials.DevicesList.Count; i++)
				{
					GuidValue = new Guid(deviceBrowserWithSerials.DevicesList[i].GuidString);
					if (!devicesIdList.Contains(GuidValue))
					{
						deviceRow = new DeviceRow();
						deviceRow.GuidString = deviceBrowserWithSerials.DevicesList[i].GuidString;
						deviceRow.Description = deviceBrowserWithSerials.DevicesList[i].Description;
						deviceRow.DeviceCategory = deviceBrowserWithSerials.DevicesList[i].DeviceCategory;
						deviceRow.ProductId = deviceBrowserWithSerials.DevicesList[i].ProductId;
						deviceRow.VendorId = deviceBrowserWithSerials.DevicesList[i].VendorId;
						deviceRow.HardwareId = deviceBrowserWithSerials.DevicesList[i].HardwareId;

						// When every serial is chosen none are stored, and an empty serial list is
						// shown as "all serials".
						if ((deviceBrowserWithSerials.AllSerialsSelected == false))
						{
							for (int j = 0; j < deviceBrowserWithSerials.DevicesList[i].SelectedSerials.Count; j++)
							{
								// SelectedSerials holds indexes into Serials.
								deviceRow.AddToSerials(deviceBrowserWithSerials.DevicesList[i].Serials[deviceBrowserWithSerials.DevicesList[i].SelectedSerials[j]]);
							}
						}
						this.devicesList.Add(deviceRow.GuidValue, deviceRow);
						this.devicesIdList.Add(deviceRow.GuidValue);
						// Appended after the sorted entries without re-sorting; listWasChanged
						// below makes the next column click rebuild the order.
						this.sortedDevicesList.Add(deviceRow.GetColumnOrderCriteria(this.devicesSelectedColumn).ToString() + deviceRow.GuidString, deviceRow.GuidValue);
						IsDirty = true;
					}
					else
					{
						deviceRow = devicesList[new Guid(deviceBrowserWithSerials.DevicesList[i].GuidString)];
						deviceRow.ClearSerials();
						if ((deviceBrowserWithSerials.AllSerialsSelected == false))
						{
							for (int j = 0; j < deviceBrowserWithSerials.DevicesList[i].SelectedSerials.Count; j++)
							{
								deviceRow.AddToSerials(deviceBrowserWithSerials.DevicesList[i].Serials[deviceBrowserWithSerials.DevicesList[i].SelectedSerials[j]]);
							}
						}
						IsDirty = true;
					}
				}
				lvDevices.VirtualListSize = devicesList.Count;
			}
			// Set even when the dialog is cancelled.
			listWasChanged = true;
		}

		/// <summary>
		/// Maps a display index to its row, e.g. with 5 entries sorted descending, index 0 reads
		/// entry 4 and index 4 reads entry 0; an index past the end returns null.
		/// </summary>
		private DeviceRow GetDeviceByKey(int sortedIndex)
		{
			if (this.sortedDevicesList.Count <= sortedIndex)
			{
				return null;
			}
            Guid key = Guid.Empty;
			if (this.devicesSortedAscending) 
			{
				key = this.sortedDevicesList[sortedIndex].guidIndex;
			}
			else 
			{
				key = this.sortedDevicesList[this.sortedDevicesList.Count - sortedIndex - 1].guidIndex;
			}
			return this.devicesList[key];
		}

    private void btnRemove_Click(object sender, EventArgs e)
    {
      DeviceRow device;
      List<DeviceRow> devicesToRemove = new List<DeviceRow>();
      // Rows are collected first because removing them changes which row each display index maps
      // to.
      for (int i = 0; i < lvDevices.SelectedIndices.Count; i++)
      {
        device = GetDeviceByKey(lvDevices.SelectedIndices[i]);
        devicesToRemove.Add(device);
      }
      if (devicesToRemove.Count == 0)
      {
        return;
      }

      for (int j = 0; j < devicesToRemove.Count; j++)
      {
        devicesList.Remove(devicesToRemove[j].GuidValue);
        devicesIdList.Remove(devicesToRemove[j].GuidValue);
      }
      // The rebuild removes the deleted rows' sort entries; without it GetDeviceByKey would look
      // up Guids no longer in devicesList.
      this.ReorderByCurrentColumn();
      lvDevices.VirtualListSize = devicesList.Count;
      lvDevices.Refresh();

      // Called directly so the buttons reflect the now-cleared or shifted selection.
      this.lvDevices_SelectedIndexChanged(null, null);

      IsDirty = true;

      listWasChanged = false;
    }

    /// <summary>
    /// Supplies cell text on demand; column 3 shows the vendor name when known, column 4 empty
    /// serials as "all serials", and blank text as "not available".
    /// </summary>
    private void lvDevices_QueryItemText(int item, int subItem, out string text)
    {
      DeviceRow record = GetDeviceByKey(item);
      text = ProtectionPolicies.Properties.Resources.NotAvailable;
      if (record == null)
      {
        return;
      }

      if (subItem == 3)
      {
        if (!vendorListReady)
        {
          text = record.VendorId;
        }
        else if (vendorsList.ContainsKey(record.VendorId))
        {
          text = vendorsList[record.VendorId];
        }
        else
        {
          text = record.VendorId;
        }
      }
      else
      {
        text = record.GetColumnText((DevicesColumn)subItem);
        if ((subItem == 4) && (text == ""))
        {
          text = ProtectionPolicies.Properties.Resources.AllTheSerials;
        }
      }

      if (string.Compare(text.Trim(), "") == 0)
      {
        text = ProtectionPolicies.Properties.Resources.NotAvailable;
      }
    }

    /// <summary>
    /// Only the first column gets an icon, chosen from the row's device category.
    /// </summary>
    private void lvDevices_QueryItemImage(int item, int subItem, out int imageIndex)
    {
      DeviceRow record = GetDeviceByKey(item);
      if (record == null)
      {
        imageIndex = -1;
        return;
      }

      if (subItem == 0)
      {
        imageIndex = ResourceStructures.deviceCategoryImageIndexes[(ResourceStructures.DeviceCategories)record.DeviceCategory];
      }
      else
      {
        imageIndex = -1;
      }
    }

		/// <summary>
		/// Reloading after the save makes the loaded state the new baseline for the next save's
		/// comparison.
		/// </summary>
		private void BlackListProperty_SaveData(bool isNew, PropertyPageBase sender)
		{
			SaveBlackList();
			LoadBlackList();

			contentWasChanged = true;
		}

		/// <summary>
		/// Writes only the differences: removes nodes for dropped IDs, updates serials where
		/// SerialsChanged is set, then appends nodes for new IDs and logs each action.
		/// </summary>
		private void SaveBlackList()
		{
			List<Guid> removedDevice = new List<Guid>();
			
			for (int i = 0; i < initialDevicesIdList.Count; i++)
			{
				if (devicesIdList.Contains(initialDevicesIdList[i]) == false)
				{
					removedDevice.Add(initialDevicesIdList[i]);
				}
			}

			List<Guid> newDevices = new List<Guid>();
			List<Guid> changedDevices = new List<Guid>();

			for (int i = 0; i < devicesIdList.Count; i++)
			{
				if (initialDevicesIdList.Contains(devicesIdList[i]) == false)
				{
					newDevices.Add(devicesIdList[i]);
				}
				// New devices may also have changed serials, but they have no node yet and are
				// written in full by the add loop below.
				if (devicesList[devicesIdList[i]].SerialsChanged == true)
				{
					changedDevices.Add(devicesIdList[i]);
				}
			}
			if (policySettings.SelectNode("DeviceExceptions"))
			{
				int n;
				Guid _id;
				string _idString;
				DeviceRow _deviceRow;
				bool found = policySettings.MoveFirstSubNode("Device");
				// n counts Device nodes visited, including non-black ones, to detect running past
				// the end after removals.
				n = 0;
				while (found)
				{
					if (policySettings.GetSubNodeProperty("type") != "black")
					{
						found = policySettings.MoveNextSubNode("Device");
						n++;
						continue;
					}
					else
					{
						_idString = policySettings.GetSubNodeProperty("id");
						_id = new Guid(_idString);
						if (removedDevice.Contains(new Guid(_idString)))
						{
									policiesLogging.AddLog(String.Format(ProtectionPolicies.Properties.Resources.ActionLogRemoveDeviceBlackList, policySettings.GetSubNodeProperty("description")));
							// The cursor is not advanced after a removal; the loop ends only once
							// n reaches the remaining Device node count.
							policySettings.RemoveSubNode();
							if (n >= policySettings.ChildSubNodesCount("Device"))
							{
								found = false;
							}	
						}
						else if (changedDevices.Contains(_id) == true)
						{
							_deviceRow = this.devicesList[_id];
							policiesLogging.AddLog(String.Format(ProtectionPolicies.Properties.Resources.ActionLogUpdateSerialsBlackList, policySettings.GetSubNodeProperty("description"), _deviceRow.SerialsDataString));
							policySettings.SetSubNodeProperty("serials", _deviceRow.SerialsDataString);

							found = policySettings.MoveNextSubNode("Device");
							n++;
						}
						else
						{
							found = policySettings.MoveNextSubNode("Device");
							n++;
						}
					}
				}	
				found = policySettings.MoveFirstSubNode("Device");

				for (int i = 0; i < newDevices.Count; i++)
				{
					// If AddSubNode fails, that device is neither written nor logged.
					if (policySettings.AddSubNode("DeviceExceptions", "Device") == true)
					{
						DeviceRow deviceRow = devicesList[newDevices[i]];
						policySettings.SetSubNodeProperty("id", deviceRow.GuidString);
						policySettings.SetSubNodeProperty("type",  "black");
						policySettings.SetSubNodeProperty("description", deviceRow.Description);
						policySettings.SetSubNodeProperty("deviceCategory", deviceRow.DeviceCategory.ToString());
						policySettings.SetSubNodeProperty("vendorID", deviceRow.VendorId);
						policySettings.SetSubNodeProperty("originalDeviceID", deviceRow.ProductId);
						policySettings.SetSubNodeProperty("serials", deviceRow.SerialsDataString);
						policySettings.SetSubNodeProperty("hardwareId", deviceRow.HardwareId);
						policiesLogging.AddLog(String.Format(ProtectionPolicies.Properties.Resources.ActionLogAddDeviceBlackList, deviceRow.Description));
					}
				}
			}

			// Saved even when the DeviceExceptions node does not exist.
			policySettings.Save();
		}

    private void lvDevices_KeyUp(object sender, KeyEventArgs e)
    {
      if ((e.KeyCode == Keys.Delete) && (lvDevices.SelectedIndices.Count > 0))
      {
        // The selection is cleared afterwards because its indexes may now point at different rows.
        this.btnRemove_Click(null, null);
        lvDevices.SelectedIndices.Clear();
      }
    }

    /// <summary>
    /// Assumes exactly one selected row, which the button and double-click enablement ensure.
    /// </summary>
    private void btnEdit_Click(object sender, EventArgs e)
    {
      DeviceRow device = GetDeviceByKey(lvDevices.SelectedIndices[0]);

      EditDeviceSerials editDeviceSerials = new EditDeviceSerials();

      editDeviceSerials.DeviceData = new DeviceDataChecked();

      DeviceDataChecked.LoadFromDeviceRow(editDeviceSerials.DeviceData, device);

      if (editDeviceSerials.ShowDialog() == DialogResult.OK)
      {
        // Serials are replaced by the dialog's selection; selecting none leaves the list empty,
        // which displays as "all serials".
        device.ClearSerials();
        for (int i = 0; i < editDeviceSerials.DeviceData.SelectedSerials.Count; i++)
        {
          device.AddToSerials(editDeviceSerials.DeviceData.Serials[editDeviceSerials.DeviceData.SelectedSerials[i]]);
        }
        lvDevices.Refresh();
        IsDirty = true;
      }
      listWasChanged = true;
    }

    /// <summary>
    /// Runs once per enable, so button states are set after loading or after a selection change has
    /// settled.
    /// </summary>
    private void timerDevices_Tick(object sender, EventArgs e)
    {
      btnRemove.Enabled = lvDevices.SelectedIndices.Count > 0;
      btnEdit.Enabled = lvDevices.SelectedIndices.Count == 1;

      timerDevices.Enabled = false;
    }

    private void lvDevices_SelectedIndexChanged(object sender, EventArgs e)
    {
      // An empty selection also starts the timer, so button states are checked once more on its
      // next tick.
      if (lvDevices.SelectedIndices.Count == 0)
      {
        timerDevices.Enabled = true;
      }

      btnRemove.Enabled = lvDevices.SelectedIndices.Count > 0;
      btnEdit.Enabled = lvDevices.SelectedIndices.Count == 1;
    }

    private void lvDevices_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      if (btnEdit.Enabled == true)
      {
        btnEdit_Click(null, null);
      }
    }

    /// <summary>
    /// Runs on a worker thread; vendorsList is not read by the UI until vendorListReady is set on
    /// completion.
    /// </summary>
    private void backGroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
			System.Threading.Thread.CurrentThread.CurrentUICulture = (System.Globalization.CultureInfo) mainCultureInfo.Clone();
      LoadVendorsList();
    }

    /// <summary>
    /// Raised on the UI thread; the refresh swaps IDs for names but does not re-sort the vendor
    /// column.
    /// </summary>
    private void backGroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
        vendorListReady = true;
        lvDevices.Refresh();
        ProtectionPoliciesPlugin.formsNotUpdatedWithDeviceDatabase.Add(InstanceName);
    }

    private void BlackListProperty_Shown(object sender, EventArgs e)
    {
        // Anything set during load does not count as changed content.
        contentWasChanged = false;
		this.AcceptButton = btnOK;
        btnOK.Focus();
    }
	}
}
