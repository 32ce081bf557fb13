using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommonUtils;
using ControlModelingEntities;
using ESECCrmi;
using ESECCrmi.DeviceData;
using ProtectionPolicies.Properties;
using ObjectPickerUtilities = DeviceScan.ObjectPickerUtilities;

namespace ProtectionPolicies
{
    /// <summary>
    /// Adds permissions to a policy: the chosen users and groups get read (and write) access to the
    /// checked device categories, ports and devices. Each new permission gets the next priority of
    /// its user, and the policy is saved on OK.
    /// </summary>
    internal partial class NewPermission : Form
    {
        #region Fields

        /// <summary>
        /// Kind of an entry in the list of devices and ports.
        /// </summary>
        private class PermissionObject
        {
            public UserChildData.ChildDataType Type;
            public int Id;
            public string DeviceGuid;
            public string Serials = "";
            public DeviceEntry Device;
        }

        private readonly List<UserGroupData> users = new List<UserGroupData>();

        #endregion

        #region Properties

        public PoliciesLogging PoliciesLogging { get; set; }

        /// <summary>
        /// Policy the permissions are added to; it is saved when the dialog closes with OK.
        /// </summary>
        public PolicySettings PolicySettings { get; set; }

        /// <summary>
        /// Users and groups preselected in the users view.
        /// </summary>
        public List<UserData> UsersExternalList { get; set; }

        /// <summary>
        /// Devices preselected in the devices view.
        /// </summary>
        public List<DeviceData> DevicesExternalList { get; set; }

        /// <summary>
        /// Device categories preselected in the devices view.
        /// </summary>
        public List<ResourceStructures.DeviceCategories> CategoriesExternalList { get; set; }

        /// <summary>
        /// Ports preselected in the devices view.
        /// </summary>
        public List<ResourceStructures.DevicePorts> PortsExternalList { get; set; }

        #endregion

        #region Constructor

        public NewPermission()
        {
            InitializeComponent();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Clears the users, the preselections and the checks left from the last use of the dialog.
        /// </summary>
        public void ResetDialog()
        {
            users.Clear();
            UsersExternalList = null;
            DevicesExternalList = null;
            CategoriesExternalList = null;
            PortsExternalList = null;
            chkRead.Checked = true;
            chkWrite.Checked = true;
            lvUsers.Items.Clear();
            lvObjects.Items.Clear();
        }

        #endregion

        #region Events

        private void NewPermission_Load(object sender, EventArgs e)
        {
            if (UsersExternalList != null)
            {
                foreach (UserData userData in UsersExternalList)
                {
                    AddUser(new UserGroupData
                                {
                                    UserName = userData.UserName,
                                    Sid = userData.Sid,
                                    IsGroup = userData.IsGroup,
                                    UserDescription = userData.UserDescription ?? ""
                                });
                }
            }
            LoadObjects();
            UpdateFormButtons();
        }

        private void btnAddUser_Click(object sender, EventArgs e)
        {
            UserGroupData[] result = new ObjectPickerUtilities().BrowseForUsers(Handle);
            if (result != null)
            {
                foreach (UserGroupData user in result)
                {
                    AddUser(user);
                }
            }
            UpdateFormButtons();
        }

        private void btnRemoveUser_Click(object sender, EventArgs e)
        {
            while (lvUsers.SelectedItems.Count > 0)
            {
                ListViewItem item = lvUsers.SelectedItems[0];
                users.Remove((UserGroupData)item.Tag);
                item.Remove();
            }
            UpdateFormButtons();
        }

        private void lvUsers_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnRemoveUser.Enabled = lvUsers.SelectedItems.Count > 0;
        }

        private void lvObjects_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            UpdateFormButtons();
        }

        private void chkRead_CheckedChanged(object sender, EventArgs e)
        {
            // Write access without read access is not a permission the grid can show.
            chkWrite.Enabled = chkRead.Checked;
            if (!chkRead.Checked)
            {
                chkWrite.Checked = false;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (lvObjects.CheckedItems.Count == 0)
            {
                MsgBox.Show(Resources.NoDeviceCatPortSelected, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            SavePermissions();
            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion

        #region Private methods

        private void AddUser(UserGroupData user)
        {
            foreach (UserGroupData existing in users)
            {
                if (existing.UserName.Equals(user.UserName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return;
                }
            }
            users.Add(user);
            ListViewItem item = new ListViewItem(user.UserName, user.IsGroup ? 1 : 0);
            item.Tag = user;
            lvUsers.Items.Add(item);
        }

        /// <summary>
        /// Lists the device categories, the ports and the devices of the device database, with the
        /// preselected ones checked.
        /// </summary>
        private void LoadObjects()
        {
            lvObjects.BeginUpdate();
            lvObjects.Items.Clear();
            foreach (KeyValuePair<ResourceStructures.DeviceCategories, string> category in ResourceStructures.deviceCategoryNames)
            {
                PermissionObject permissionObject = new PermissionObject { Type = UserChildData.ChildDataType.DeviceCategory, Id = (int)category.Key };
                bool preselected = CategoriesExternalList != null && CategoriesExternalList.Contains(category.Key);
                AddObject(category.Value, permissionObject, preselected);
            }
            foreach (KeyValuePair<ResourceStructures.DevicePorts, string> port in ResourceStructures.portsNames)
            {
                PermissionObject permissionObject = new PermissionObject { Type = UserChildData.ChildDataType.Port, Id = (int)port.Key };
                bool preselected = PortsExternalList != null && PortsExternalList.Contains(port.Key);
                AddObject(port.Value, permissionObject, preselected);
            }

            List<string> listedDevices = new List<string>();
            if (DevicesExternalList != null)
            {
                foreach (DeviceData deviceData in DevicesExternalList)
                {
                    DeviceEntry entry = ProtectionPoliciesPlugin.Devices.GetDevice(deviceData.DevGuid);
                    if (entry == null)
                    {
                        continue;
                    }
                    PermissionObject permissionObject = new PermissionObject
                                                            {
                                                                Type = UserChildData.ChildDataType.Device,
                                                                DeviceGuid = deviceData.DevGuid,
                                                                Serials = string.Join(";", deviceData.DevSerials.ToArray()),
                                                                Device = entry
                                                            };
                    AddObject(deviceData.Description ?? entry.DeviceDescr, permissionObject, true);
                    if (permissionObject.Serials.Length == 0)
                    {
                        listedDevices.Add(entry.DeviceId);
                    }
                }
            }

            Devices devices = ProtectionPoliciesPlugin.Devices;
            devices.SelectVendor("");
            for (DeviceEntry entry = devices.GetFirstDevice(); entry != null; entry = devices.GetNextDevice())
            {
                if (listedDevices.Contains(entry.DeviceId))
                {
                    continue;
                }
                PermissionObject permissionObject = new PermissionObject
                                                        {
                                                            Type = UserChildData.ChildDataType.Device,
                                                            DeviceGuid = entry.DeviceId,
                                                            Device = entry
                                                        };
                AddObject(entry.DeviceDescr, permissionObject, false);
            }
            lvObjects.EndUpdate();
        }

        private void AddObject(string text, PermissionObject permissionObject, bool isChecked)
        {
            ListViewItem item = new ListViewItem(text);
            item.Tag = permissionObject;
            item.Checked = isChecked;
            lvObjects.Items.Add(item);
        }

        private void UpdateFormButtons()
        {
            btnRemoveUser.Enabled = lvUsers.SelectedItems.Count > 0;
            btnOk.Enabled = users.Count > 0 && lvObjects.CheckedItems.Count > 0;
        }

        /// <summary>
        /// Writes one permission per user and checked object, logs it, and saves the policy.
        /// </summary>
        private void SavePermissions()
        {
            string readAccess = chkRead.Checked ? "1" : "0";
            string writeAccess = chkWrite.Checked ? "1" : "0";

            foreach (UserGroupData user in users)
            {
                int userIndex = PolicySettings.GetUserIndex(user.UserName);
                if (userIndex < 0)
                {
                    PolicySettings.AddNewUser(user.UserName);
                    PolicySettings.SetUserProperty("sid", user.Sid ?? "");
                    PolicySettings.SetUserProperty("isGroup", user.IsGroup ? "1" : "0");
                    PolicySettings.SetUserProperty("description", user.UserDescription ?? "");
                    Log(Resources.ActionLogAddUserPermission, user.UserName);
                }
                else
                {
                    PolicySettings.MoveToUser(userIndex);
                }

                int priority = NextPriority();
                foreach (ListViewItem item in lvObjects.CheckedItems)
                {
                    PermissionObject permissionObject = (PermissionObject)item.Tag;
                    if (permissionObject.Type == UserChildData.ChildDataType.DeviceCategory)
                    {
                        PolicySettings.AddNewUserDeviceCategory(permissionObject.Id.ToString());
                        PolicySettings.SetUserDeviceCategoryProperty("readAccess", readAccess);
                        PolicySettings.SetUserDeviceCategoryProperty("writeAccess", writeAccess);
                        PolicySettings.SetUserDeviceCategoryProperty("priority", (priority++).ToString());
                        Log(Resources.ActionLogAddDevCatUserPermission, user.UserName + ": " + item.Text);
                    }
                    else if (permissionObject.Type == UserChildData.ChildDataType.Port)
                    {
                        PolicySettings.AddNewUserPort(permissionObject.Id.ToString());
                        PolicySettings.SetUserPortProperty("readAccess", readAccess);
                        PolicySettings.SetUserPortProperty("writeAccess", writeAccess);
                        PolicySettings.SetUserPortProperty("priority", (priority++).ToString());
                        Log(Resources.ActionLogAddPortUserPermission, user.UserName + ": " + item.Text);
                    }
                    else
                    {
                        DeviceEntry device = permissionObject.Device;
                        PolicySettingsDeviceEntry entry = new PolicySettingsDeviceEntry
                                                              {
                                                                  // the 32-digit form, as the page's DeviceRow.GuidString compares it
                                                                  DeviceId = new Guid(permissionObject.DeviceGuid).ToString("N"),
                                                                  Serial = permissionObject.Serials,
                                                                  VendorId = device.VendorId,
                                                                  HardwareId = device.HardwareId,
                                                                  OriginalDeviceId = device.OriginalDeviceId,
                                                                  DeviceDescr = device.DeviceDescr,
                                                                  DeviceCategory = device.DeviceCategory,
                                                                  ReadAccess = chkRead.Checked ? 1 : 0,
                                                                  WriteAccess = chkWrite.Checked ? 1 : 0,
                                                                  Priority = priority++
                                                              };
                        PolicySettings.AddNewUserDevice(entry);
                        Log(Resources.ActionLogAddDeviceUserPermission, user.UserName + ": " + item.Text);
                    }
                }
            }
            PolicySettings.Save();
        }

        /// <summary>
        /// The priority after the highest one of the current user's permissions.
        /// </summary>
        private int NextPriority()
        {
            int priority = 0;
            for (bool found = PolicySettings.MoveFirstUserDeviceCategory(); found; found = PolicySettings.MoveNextUserDeviceCategory())
            {
                priority = Math.Max(priority, ToInt(PolicySettings.GetUserDeviceCategoryProperty("priority")));
            }
            for (bool found = PolicySettings.MoveFirstUserPort(); found; found = PolicySettings.MoveNextUserPort())
            {
                priority = Math.Max(priority, ToInt(PolicySettings.GetUserPortProperty("priority")));
            }
            for (PolicySettingsDeviceEntry entry = PolicySettings.GetFirstUserDevice(); entry != null; entry = PolicySettings.GetNextUserDevice())
            {
                priority = Math.Max(priority, entry.Priority);
            }
            return priority + 1;
        }

        private static int ToInt(string value)
        {
            int result;
            return int.TryParse(value, out result) ? result : 0;
        }

        private void Log(string action, string what)
        {
            if (PoliciesLogging != null)
            {
                PoliciesLogging.AddLog(action + " " + what);
            }
        }

        #endregion
    }
}
