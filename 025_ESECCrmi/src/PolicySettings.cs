using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using ESECCrmi.DeviceData;

namespace ESECCrmi
{
    /// <summary>
    /// The settings of one protection policy: DataDir/Policies/&lt;policy guid without '-'&gt;.xml,
    /// root element with the attribute guid. Two cursors work on the document: the node cursor
    /// (SelectNode, then Get/SetNodeProperty; below it the sub-node cursor, MoveFirst/NextSubNode,
    /// Get/SetSubNodeProperty, AddSubNode, RemoveSubNode) and the permission grid (Users/User with
    /// name, sid, isGroup, description; below the current user DeviceCategory and Port elements with
    /// id, readAccess, writeAccess, priority, and Device elements, see PolicySettingsDeviceEntry).
    /// A policy whose file does not exist yet starts with the empty top-level nodes of a policy.
    /// </summary>
    public class PolicySettings : SettingsFile
    {
        #region Private Members

        private const string UsersPath = "Users";
        private const string UserTag = "User";
        private const string DeviceCategoryTag = "DeviceCategory";
        private const string PortTag = "Port";
        private const string DeviceTag = "Device";
        private const string VolumeEncryptionPath = "EncryptionSupport/VolumeEncryption";

        /// <summary>
        /// The top-level nodes of a new policy.
        /// </summary>
        private static readonly string[] PolicyNodes =
        {
            "ControlledDeviceCategories", "ControlledPorts", "Logger", "Alerting", "LogonCredentials",
            "FileOptions", "FileFilter", "FileUsers", "DeviceExceptions", "PowerUsers",
            "ContentBlocking", "ContentBlockingUsers", "EncryptionSupport", UsersPath
        };

        private string policyGuid;

        private XmlElement node;
        private XmlElement subNode;
        private XmlElement user;
        private XmlElement userDeviceCategory;
        private XmlElement userPort;
        private int userDeviceIndex = -1;

        #endregion

        #region Constructors

        /// <param name="policyGuid">The guid of the policy (Policies' policyGUID).</param>
        public PolicySettings(string policyGuid) : base(PolicyFile(policyGuid))
        {
            this.policyGuid = policyGuid;
            if (!File.Exists(FileName))
                NewPolicyDocument();
        }

        #endregion

        #region Node Cursor

        /// <summary>
        /// Selects a node by its '/'-separated path below the root ("" = the root).
        /// </summary>
        /// <returns>False when the node does not exist.</returns>
        public bool SelectNode(string path)
        {
            subNode = null;
            node = FindPath(document.DocumentElement, path, false);
            return node != null;
        }

        /// <summary>
        /// An attribute of the selected node, "" when missing.
        /// </summary>
        public string GetNodeProperty(string name)
        {
            return StoreXml.GetAttribute(node, name);
        }

        public void SetNodeProperty(string name, string value)
        {
            StoreXml.SetAttribute(node, name, value);
        }

        /// <summary>
        /// Moves to the first child of a path below the selected node (e.g. "User", "Users/User").
        /// </summary>
        public bool MoveFirstSubNode(string path)
        {
            subNode = null;
            if (node == null)
                return false;
            string parentPath, name;
            SplitPath(path, out parentPath, out name);
            List<XmlElement> children = StoreXml.Children(FindPath(node, parentPath, false), name);
            if (children.Count > 0)
                subNode = children[0];
            return subNode != null;
        }

        /// <summary>
        /// Moves to the next sibling of the current sub-node.
        /// </summary>
        public bool MoveNextSubNode(string path)
        {
            subNode = StoreXml.NextSibling(subNode);
            return subNode != null;
        }

        /// <summary>
        /// An attribute of the current sub-node, "" when missing.
        /// </summary>
        public string GetSubNodeProperty(string name)
        {
            return StoreXml.GetAttribute(subNode, name);
        }

        public void SetSubNodeProperty(string name, string value)
        {
            StoreXml.SetAttribute(subNode, name, value);
        }

        public bool HasSubnodeProperty(string name)
        {
            return StoreXml.HasAttribute(subNode, name);
        }

        /// <summary>
        /// Appends a child to the node at a path below the root, creating the path; the new child
        /// becomes the current sub-node.
        /// </summary>
        public bool AddSubNode(string parentPath, string childName)
        {
            if (String.IsNullOrEmpty(childName))
                return false;
            XmlElement parent = FindPath(document.DocumentElement, parentPath, true);
            subNode = (XmlElement)parent.AppendChild(document.CreateElement(childName));
            return true;
        }

        /// <summary>
        /// Removes the current sub-node; its next sibling becomes the current one.
        /// </summary>
        public void RemoveSubNode()
        {
            if (subNode == null)
                return;
            XmlElement next = StoreXml.NextSibling(subNode);
            subNode.ParentNode.RemoveChild(subNode);
            subNode = next;
        }

        /// <summary>
        /// The number of children of a name (or path) below the selected node.
        /// </summary>
        public int ChildSubNodesCount(string path)
        {
            if (node == null)
                return 0;
            string parentPath, name;
            SplitPath(path, out parentPath, out name);
            return StoreXml.Children(FindPath(node, parentPath, false), name).Count;
        }

        #endregion

        #region Users

        public bool MoveFirstUser()
        {
            List<XmlElement> users = UserElements();
            SetUser(users.Count > 0 ? users[0] : null);
            return user != null;
        }

        public bool MoveNextUser()
        {
            SetUser(StoreXml.NextSibling(user));
            return user != null;
        }

        /// <summary>
        /// Moves to the user at an index of the users list.
        /// </summary>
        public bool MoveToUser(int index)
        {
            List<XmlElement> users = UserElements();
            if (index < 0 || index >= users.Count)
                return false;
            SetUser(users[index]);
            return true;
        }

        /// <summary>
        /// The index of a user by name (ignoring case), -1 when absent.
        /// </summary>
        public int GetUserIndex(string name)
        {
            List<XmlElement> users = UserElements();
            for (int i = 0; i < users.Count; i++)
                if (String.Equals(StoreXml.GetAttribute(users[i], "name"), name, StringComparison.OrdinalIgnoreCase))
                    return i;
            return -1;
        }

        /// <summary>
        /// Adds a user, who becomes the current user.
        /// </summary>
        /// <returns>False when the user is already in the policy.</returns>
        public bool AddNewUser(string name)
        {
            if (GetUserIndex(name) >= 0)
                return false;
            XmlElement element = document.CreateElement(UserTag);
            element.SetAttribute("name", name);
            FindPath(document.DocumentElement, UsersPath, true).AppendChild(element);
            SetUser(element);
            return true;
        }

        /// <summary>
        /// Removes a user with his device categories, ports and devices.
        /// </summary>
        public void RemoveUser(string name)
        {
            int index = GetUserIndex(name);
            if (index < 0)
                return;
            XmlElement element = UserElements()[index];
            element.ParentNode.RemoveChild(element);
            if (element == user)
                SetUser(null);
        }

        public string GetUserProperty(string name)
        {
            return StoreXml.GetAttribute(user, name);
        }

        public void SetUserProperty(string name, string value)
        {
            StoreXml.SetAttribute(user, name, value);
        }

        public bool HasUserProperty(string name)
        {
            return StoreXml.HasAttribute(user, name);
        }

        #endregion

        #region User Device Categories

        public bool MoveFirstUserDeviceCategory()
        {
            userDeviceCategory = First(StoreXml.Children(user, DeviceCategoryTag));
            return userDeviceCategory != null;
        }

        public bool MoveNextUserDeviceCategory()
        {
            userDeviceCategory = StoreXml.NextSibling(userDeviceCategory);
            return userDeviceCategory != null;
        }

        public bool MoveToUserDeviceCategory(int index)
        {
            userDeviceCategory = At(StoreXml.Children(user, DeviceCategoryTag), index);
            return userDeviceCategory != null;
        }

        /// <summary>
        /// Adds a device category (by id) to the current user; it becomes the current category.
        /// </summary>
        public void AddNewUserDeviceCategory(string id)
        {
            if (user == null)
                return;
            userDeviceCategory = FindById(user, DeviceCategoryTag, id);
            if (userDeviceCategory == null)
            {
                userDeviceCategory = document.CreateElement(DeviceCategoryTag);
                userDeviceCategory.SetAttribute("id", id);
                user.AppendChild(userDeviceCategory);
            }
        }

        /// <summary>
        /// Removes a device category (by id) from the current user.
        /// </summary>
        public void RemoveUserDeviceCategory(string id)
        {
            XmlElement element = FindById(user, DeviceCategoryTag, id);
            if (element == null)
                return;
            user.RemoveChild(element);
            if (element == userDeviceCategory)
                userDeviceCategory = null;
        }

        public string GetUserDeviceCategoryProperty(string name)
        {
            return StoreXml.GetAttribute(userDeviceCategory, name);
        }

        public void SetUserDeviceCategoryProperty(string name, string value)
        {
            StoreXml.SetAttribute(userDeviceCategory, name, value);
        }

        public int UserDeviceCategoriesNodesCount()
        {
            return StoreXml.Children(user, DeviceCategoryTag).Count;
        }

        #endregion

        #region User Ports

        public bool MoveFirstUserPort()
        {
            userPort = First(StoreXml.Children(user, PortTag));
            return userPort != null;
        }

        public bool MoveNextUserPort()
        {
            userPort = StoreXml.NextSibling(userPort);
            return userPort != null;
        }

        public bool MoveToUserPort(int index)
        {
            userPort = At(StoreXml.Children(user, PortTag), index);
            return userPort != null;
        }

        /// <summary>
        /// Adds a port (by id) to the current user; it becomes the current port.
        /// </summary>
        public void AddNewUserPort(string id)
        {
            if (user == null)
                return;
            userPort = FindById(user, PortTag, id);
            if (userPort == null)
            {
                userPort = document.CreateElement(PortTag);
                userPort.SetAttribute("id", id);
                user.AppendChild(userPort);
            }
        }

        /// <summary>
        /// Removes a port (by id) from the current user.
        /// </summary>
        public void RemoveUserPort(string id)
        {
            XmlElement element = FindById(user, PortTag, id);
            if (element == null)
                return;
            user.RemoveChild(element);
            if (element == userPort)
                userPort = null;
        }

        public string GetUserPortProperty(string name)
        {
            return StoreXml.GetAttribute(userPort, name);
        }

        public void SetUserPortProperty(string name, string value)
        {
            StoreXml.SetAttribute(userPort, name, value);
        }

        public int UserPortNodesCount()
        {
            return StoreXml.Children(user, PortTag).Count;
        }

        #endregion

        #region User Devices

        /// <returns>The first device of the current user, null when there is none.</returns>
        public PolicySettingsDeviceEntry GetFirstUserDevice()
        {
            userDeviceIndex = 0;
            return GetUserDevice(userDeviceIndex);
        }

        /// <returns>The next device of the current user, null at the end.</returns>
        public PolicySettingsDeviceEntry GetNextUserDevice()
        {
            userDeviceIndex++;
            return GetUserDevice(userDeviceIndex);
        }

        /// <summary>
        /// The device at an index of the current user's devices, null when out of range.
        /// </summary>
        public PolicySettingsDeviceEntry GetUserDevice(int index)
        {
            XmlElement element = At(StoreXml.Children(user, DeviceTag), index);
            if (element == null)
                return null;
            PolicySettingsDeviceEntry entry = new PolicySettingsDeviceEntry();
            entry.Index = index;
            entry.DeviceId = StoreXml.GetAttribute(element, "id");
            entry.Serial = StoreXml.GetAttribute(element, "serial");
            entry.VendorId = StoreXml.GetAttribute(element, "vendorID");
            entry.HardwareId = StoreXml.GetAttribute(element, "hardwareId");
            entry.OriginalDeviceId = StoreXml.GetAttribute(element, "originalDeviceID");
            entry.DeviceDescr = StoreXml.GetAttribute(element, "description");
            entry.DeviceCategory = StoreXml.ToInt(StoreXml.GetAttribute(element, "deviceCategory"));
            entry.ReadAccess = StoreXml.ToInt(StoreXml.GetAttribute(element, "readAccess"));
            entry.WriteAccess = StoreXml.ToInt(StoreXml.GetAttribute(element, "writeAccess"));
            entry.Priority = StoreXml.ToInt(StoreXml.GetAttribute(element, "priority"));
            return entry;
        }

        /// <summary>
        /// Writes a device read with GetUserDevice back to the current user.
        /// </summary>
        public void UpdateUserDevice(PolicySettingsDeviceEntry entry)
        {
            if (entry == null)
                return;
            List<XmlElement> devices = StoreXml.Children(user, DeviceTag);
            XmlElement element = At(devices, entry.Index);
            if (element == null || !String.Equals(StoreXml.GetAttribute(element, "id"), entry.DeviceId, StringComparison.OrdinalIgnoreCase))
                element = devices.Find(d => String.Equals(StoreXml.GetAttribute(d, "id"), entry.DeviceId, StringComparison.OrdinalIgnoreCase)
                    && StoreXml.GetAttribute(d, "serial") == (entry.Serial ?? String.Empty));
            if (element == null)
                return;
            StoreXml.SetAttribute(element, "id", entry.DeviceId);
            StoreXml.SetAttribute(element, "serial", entry.Serial);
            StoreXml.SetAttribute(element, "vendorID", entry.VendorId);
            StoreXml.SetAttribute(element, "hardwareId", entry.HardwareId);
            StoreXml.SetAttribute(element, "originalDeviceID", entry.OriginalDeviceId);
            StoreXml.SetAttribute(element, "description", entry.DeviceDescr);
            StoreXml.SetAttribute(element, "deviceCategory", entry.DeviceCategory.ToString());
            StoreXml.SetAttribute(element, "readAccess", entry.ReadAccess.ToString());
            StoreXml.SetAttribute(element, "writeAccess", entry.WriteAccess.ToString());
            StoreXml.SetAttribute(element, "priority", entry.Priority.ToString());
        }

        /// <summary>
        /// Adds a device to the current user (a device with the same guid and serials is replaced).
        /// </summary>
        public void AddNewUserDevice(PolicySettingsDeviceEntry entry)
        {
            if (user == null || entry == null)
                return;
            List<XmlElement> devices = StoreXml.Children(user, DeviceTag);
            entry.Index = devices.FindIndex(d => String.Equals(StoreXml.GetAttribute(d, "id"), entry.DeviceId, StringComparison.OrdinalIgnoreCase)
                && StoreXml.GetAttribute(d, "serial") == (entry.Serial ?? String.Empty));
            if (entry.Index < 0)
            {
                XmlElement element = document.CreateElement(DeviceTag);
                element.SetAttribute("id", entry.DeviceId ?? String.Empty);
                user.AppendChild(element);
                entry.Index = devices.Count;
            }
            UpdateUserDevice(entry);
        }

        /// <summary>
        /// Removes a device (by its guid) from the current user.
        /// </summary>
        public void RemoveUserDevice(string deviceGuid)
        {
            XmlElement element = FindById(user, DeviceTag, deviceGuid);
            if (element != null)
                user.RemoveChild(element);
        }

        public int UserDeviceNodesCount()
        {
            return StoreXml.Children(user, DeviceTag).Count;
        }

        #endregion

        #region Volume Encryption

        /// <summary>
        /// The volume encryption settings of the policy.
        /// </summary>
        /// <param name="createIfMissing">Give default settings when the policy holds none.</param>
        /// <returns>The settings, or null when the policy holds none and createIfMissing is false.</returns>
        public PolicySettingsVolumeEncryptionSettings GetVolumeEncryptionSettings(bool createIfMissing)
        {
            XmlElement element = FindPath(document.DocumentElement, VolumeEncryptionPath, false);
            if (element == null)
                return createIfMissing ? new PolicySettingsVolumeEncryptionSettings() : null;

            PolicySettingsVolumeEncryptionSettings settings = new PolicySettingsVolumeEncryptionSettings();
            settings.IsVolumeEncryptionEnabled = StoreXml.GetAttribute(element, "enabled") == "1";
            settings.IsPasswordSecurityEnabled = StoreXml.GetAttribute(element, "passwordSecurity") == "1";
            settings.MinimumPasswordLength = StoreXml.ToInt(StoreXml.GetAttribute(element, "minimumPasswordLength"));
            settings.RecoveryKey = StoreXml.GetAttribute(element, "recoveryKey");
            foreach (XmlElement userElement in StoreXml.Children(element, UserTag))
                settings.Users.Add(new PolicySettingsVolumeEncryptionSettingsUser(
                    StoreXml.GetAttribute(userElement, "name"), StoreXml.GetAttribute(userElement, "sid")));
            return settings;
        }

        public void SetVolumeEncryptionSettings(PolicySettingsVolumeEncryptionSettings settings)
        {
            if (settings == null)
                return;
            XmlElement element = FindPath(document.DocumentElement, VolumeEncryptionPath, true);
            element.RemoveAll();
            element.SetAttribute("enabled", settings.IsVolumeEncryptionEnabled ? "1" : "0");
            element.SetAttribute("passwordSecurity", settings.IsPasswordSecurityEnabled ? "1" : "0");
            element.SetAttribute("minimumPasswordLength", settings.MinimumPasswordLength.ToString());
            element.SetAttribute("recoveryKey", settings.RecoveryKey ?? String.Empty);
            foreach (PolicySettingsVolumeEncryptionSettingsUser volumeUser in settings.Users)
            {
                XmlElement userElement = document.CreateElement(UserTag);
                userElement.SetAttribute("name", volumeUser.Name ?? String.Empty);
                userElement.SetAttribute("sid", volumeUser.SID ?? String.Empty);
                element.AppendChild(userElement);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Replaces the settings of this policy by those of another policy (keeping this policy's guid).
        /// </summary>
        public void CopyPolicySettings(string sourcePolicyGuid)
        {
            XmlElement source = new PolicySettings(sourcePolicyGuid).document.DocumentElement;
            XmlElement root = document.DocumentElement;
            string guid = StoreXml.GetAttribute(root, "guid");
            root.RemoveAll();
            foreach (XmlAttribute attribute in source.Attributes)
                root.SetAttribute(attribute.Name, attribute.Value);
            StoreXml.SetAttribute(root, "guid", guid);
            foreach (XmlNode child in source.ChildNodes)
                root.AppendChild(document.ImportNode(child, true));
            ResetCursors();
        }

        /// <summary>
        /// Re-reads the policy file.
        /// </summary>
        public override void Reload()
        {
            base.Reload();
            ResetCursors();
            if (!File.Exists(FileName))
                NewPolicyDocument();
        }

        #endregion

        #region Protected Methods

        protected override string RootName
        {
            get { return "PolicySettings"; }
        }

        #endregion

        #region Private Methods

        private static string PolicyFile(string policyGuid)
        {
            return Path.Combine("Policies", (policyGuid ?? String.Empty).Replace("-", "") + ".xml");
        }

        /// <summary>
        /// The document of a policy not stored yet: its guid and the empty top-level nodes.
        /// </summary>
        private void NewPolicyDocument()
        {
            XmlElement root = document.DocumentElement;
            root.RemoveAll();
            root.SetAttribute("guid", policyGuid ?? Path.GetFileNameWithoutExtension(FileName));
            foreach (string name in PolicyNodes)
                root.AppendChild(document.CreateElement(name));
            ResetCursors();
        }

        private void ResetCursors()
        {
            node = null;
            subNode = null;
            SetUser(null);
        }

        private void SetUser(XmlElement element)
        {
            user = element;
            userDeviceCategory = null;
            userPort = null;
            userDeviceIndex = -1;
        }

        private List<XmlElement> UserElements()
        {
            return StoreXml.Children(FindPath(document.DocumentElement, UsersPath, false), UserTag);
        }

        /// <summary>
        /// The element at a '/'-separated path below a start element; "" is the start itself.
        /// </summary>
        private XmlElement FindPath(XmlElement start, string path, bool create)
        {
            XmlElement current = start;
            if (String.IsNullOrEmpty(path))
                return current;
            foreach (string name in path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (current == null)
                    return null;
                XmlElement child = FindChild(current, name);
                if (child == null && create)
                    child = (XmlElement)current.AppendChild(document.CreateElement(name));
                current = child;
            }
            return current;
        }

        private static void SplitPath(string path, out string parentPath, out string name)
        {
            path = (path ?? String.Empty).Trim('/');
            int slash = path.LastIndexOf('/');
            parentPath = slash < 0 ? String.Empty : path.Substring(0, slash);
            name = slash < 0 ? path : path.Substring(slash + 1);
        }

        private static XmlElement FindById(XmlElement parent, string tag, string id)
        {
            return StoreXml.Children(parent, tag).Find(e => String.Equals(StoreXml.GetAttribute(e, "id"), id, StringComparison.OrdinalIgnoreCase));
        }

        private static XmlElement First(List<XmlElement> elements)
        {
            return elements.Count > 0 ? elements[0] : null;
        }

        private static XmlElement At(List<XmlElement> elements, int index)
        {
            return index >= 0 && index < elements.Count ? elements[index] : null;
        }

        #endregion
    }
}
