using LandetroAppFramework.UI;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace ProtectionPolicies
{
    public partial class ProtectionPoliciesPlugin : PageControl
    {
        public static List<string> formsNotUpdatedWithDeviceDatabase = new List<string>();

        public delegate void DelegateFromThread();

        
        #region Deployment tasks
        private enum DeploymentTaskPadActions
        {
            DeployThroughAD
        }
        #endregion

        #region FileControl tasks
        private enum FileControlTaskPadActions
        {
            FileFilter,
            FileEncryption,
            Shadowing,
            ContentAwareness,
            FileOptions
        }
        #endregion

        #region Logging tasks
        private enum LoggingTaskPadActions
        {
            LoggingOptions,
            AlertingSettings
        }
        #endregion
        
        #region Temporary Access tasks
        private enum TemporaryAccessTaskPadActions
        {
            GrantAccess
        }
        #endregion

        #region Security tasks
        private enum SecurityTaskPadActions
        {
            SetPermissions,
            DevicesBlacklist,
            DevicesWhitelist,
            PowerUsers,
            Encryption
        }
        #endregion
    }

    internal class ResourceStructures
    {
        public enum DeviceCategories
        {
            FloppyDisks,
            CDDVDs,
            Storages,
            Printers,
            PDAs,
            NetworkAdapters,
            Modems,
            Imaging,
            HIDs,
            OtherDevices
        }

        public enum DevicePorts
        {
            USBPort,
            FireWirePort,
            PCMCIAPort,
            BlueToothPort,
            SerParallelPort,
            InfraredPort,
            SDPort,
            InternalPort
        }

        public static Dictionary<DeviceCategories, string> deviceCategoryNames;
        public static Dictionary<DeviceCategories, int> deviceCategoryImageIndexes;
        public static Dictionary<DeviceCategories, bool> deviceCategoryShowsImages;
        public static Dictionary<DevicePorts, string> portsNames;
        public static Dictionary<DevicePorts, int> portsImageIndexes;
    
        /// <summary>
        /// Must run before any Description, DeviceCategoryDescription or HasWriteAccess lookup,
        /// since those index these dictionaries directly and throw KeyNotFoundException on a
        /// missing key. Calling it again replaces every dictionary with a fresh one instead of
        /// throwing on duplicate keys.
        /// </summary>
        public static void InitializeResourceStructures()
        {
            deviceCategoryNames = new Dictionary<DeviceCategories, string>();
            deviceCategoryImageIndexes = new Dictionary<DeviceCategories, int>();
            deviceCategoryShowsImages = new Dictionary<DeviceCategories, bool>();
            deviceCategoryNames.Add(DeviceCategories.FloppyDisks, Properties.Resources.DeviceCategoryFloppyDisks);
            deviceCategoryNames.Add(DeviceCategories.CDDVDs, Properties.Resources.DeviceCategoryCDDVDs);
            deviceCategoryNames.Add(DeviceCategories.Storages, Properties.Resources.DeviceCategoryStorages);
            deviceCategoryNames.Add(DeviceCategories.Printers, Properties.Resources.DeviceCategoryPrinters);
            deviceCategoryNames.Add(DeviceCategories.PDAs, Properties.Resources.DeviceCategoryPDAs);
            deviceCategoryNames.Add(DeviceCategories.NetworkAdapters, Properties.Resources.DeviceCategoryNetworkAdapters);
            deviceCategoryNames.Add(DeviceCategories.Modems, Properties.Resources.DeviceCategoryModems);
            deviceCategoryNames.Add(DeviceCategories.Imaging, Properties.Resources.DeviceCategoryImaging);
            deviceCategoryNames.Add(DeviceCategories.HIDs, Properties.Resources.DeviceCategoryHIDs);
            deviceCategoryNames.Add(DeviceCategories.OtherDevices, Properties.Resources.DeviceCategoryOther);
            // Image indexes follow the enum order (FloppyDisks 0 through OtherDevices 9), so a new
            // category must get the next index and a matching image in the list.
            deviceCategoryImageIndexes.Add(DeviceCategories.FloppyDisks, 0);
            deviceCategoryImageIndexes.Add(DeviceCategories.CDDVDs, 1);
            deviceCategoryImageIndexes.Add(DeviceCategories.Storages, 2);
            deviceCategoryImageIndexes.Add(DeviceCategories.Printers, 3);
            deviceCategoryImageIndexes.Add(DeviceCategories.PDAs, 4);
            deviceCategoryImageIndexes.Add(DeviceCategories.NetworkAdapters, 5);
            deviceCategoryImageIndexes.Add(DeviceCategories.Modems, 6);
            deviceCategoryImageIndexes.Add(DeviceCategories.Imaging, 7);
            deviceCategoryImageIndexes.Add(DeviceCategories.HIDs, 8);
            deviceCategoryImageIndexes.Add(DeviceCategories.OtherDevices, 9);
            // UserChildData.HasWriteAccess reads these flags. Only FloppyDisks, CDDVDs and
            // Storages are true, so only those categories have a separate write right.
            deviceCategoryShowsImages.Add(DeviceCategories.FloppyDisks, true);
            deviceCategoryShowsImages.Add(DeviceCategories.CDDVDs, true);
            deviceCategoryShowsImages.Add(DeviceCategories.Storages, true);
            deviceCategoryShowsImages.Add(DeviceCategories.Printers, false);
            deviceCategoryShowsImages.Add(DeviceCategories.PDAs, false);
            deviceCategoryShowsImages.Add(DeviceCategories.NetworkAdapters, false);
            deviceCategoryShowsImages.Add(DeviceCategories.Modems, false);
            deviceCategoryShowsImages.Add(DeviceCategories.Imaging, false);
            deviceCategoryShowsImages.Add(DeviceCategories.HIDs, false);
            deviceCategoryShowsImages.Add(DeviceCategories.OtherDevices, false);
            portsNames = new Dictionary<DevicePorts, string>();
            portsImageIndexes = new Dictionary<DevicePorts, int>();
            portsNames.Add(DevicePorts.USBPort, Properties.Resources.DevicePortUSB);
            portsNames.Add(DevicePorts.FireWirePort, Properties.Resources.DevicePortFirewire);
            portsNames.Add(DevicePorts.PCMCIAPort, Properties.Resources.DevicePortPCMCIA);
            portsNames.Add(DevicePorts.BlueToothPort, Properties.Resources.DevicePortBlueTooth);
            portsNames.Add(DevicePorts.SerParallelPort, Properties.Resources.DevicePortSerParallel);
            portsNames.Add(DevicePorts.InfraredPort, Properties.Resources.DevicePortInfrared);
            portsNames.Add(DevicePorts.SDPort, Properties.Resources.DevicePortSecureDigital);
            portsNames.Add(DevicePorts.InternalPort, Properties.Resources.DevicePortInternal);
            // Port image indexes also follow enum order, from USBPort 0 to InternalPort 7.
            portsImageIndexes.Add(DevicePorts.USBPort, 0);
            portsImageIndexes.Add(DevicePorts.FireWirePort, 1);
            portsImageIndexes.Add(DevicePorts.PCMCIAPort, 2);
            portsImageIndexes.Add(DevicePorts.BlueToothPort, 3);
            portsImageIndexes.Add(DevicePorts.SerParallelPort, 4);
            portsImageIndexes.Add(DevicePorts.InfraredPort, 5);
            portsImageIndexes.Add(DevicePorts.SDPort, 6);
            portsImageIndexes.Add(DevicePorts.InternalPort, 7);
        }

        /// <summary>
        /// Only the exact pair 1/1 gives full control and 1/0 gives allow. Every other pair,
        /// including 0/1 or any value other than 0 or 1, gives block.
        /// </summary>
        public static string GetSecurityStatusMessage(int accessRead, int accessWrite)
        {
            if (accessRead == 1 && accessWrite == 1) return Properties.Resources.SecurityStatusFullControl;
            else if (accessRead == 1 && accessWrite == 0) return Properties.Resources.SecurityStatusAllowAccess;
            else return Properties.Resources.SecurityStatusBlockAccess;
        }
    }

    /// <summary>
    /// Thread-safe dictionary with serials
    /// </summary>
    /// <typeparam name="T">Dictionary value</typeparam>
    public class SerialsDictionary<T> : List<Tuple<string, List<string>, T>>
    {
        /// <summary>
        /// This calls the one-argument List.Add with the tuple, not this method again, so the lock
        /// is taken once.
        /// </summary>
        public void Add(string deviceGuid, List<string> deviceSerials, T val)
        {
            lock (this)
            {
                this.Add(new Tuple<string,List<string>,T>(deviceGuid, deviceSerials, val));
            }
        }

        public new void Clear()
        {
            lock (this)
            {
                base.Clear();
            }
        }

        public bool IsInList(string deviceGuid, List<string> deviceSerials)
        {
            return this.CheckDevice(deviceGuid, deviceSerials) != -1;
        }

        public T GetDevice(string deviceGuid, List<string> deviceSerials)
        {
            int index = this.CheckDevice(deviceGuid, deviceSerials);
            if (index == -1) return default(T);
            return this[index].Item3;
        }

        /// <summary>
        /// A match needs an equal guid and the same number of serials, with every stored serial
        /// present in the query, in any order. For example, stored {"A","B"} matches query
        /// {"B","A"}. Because only counts and containment are compared, stored {"A","A"} also
        /// matches {"A","B"}.
        /// </summary>
        private int CheckDevice(string deviceGuid, List<string> deviceSerials)
        {
            return this.FindIndex(
                delegate(Tuple<string, List<string>, T> item)
                {
                    return deviceGuid == item.Item1
                        && deviceSerials.Count == item.Item2.Count
                        && item.Item2.TrueForAll(new Predicate<string>(s => { return deviceSerials.Contains(s); }));
                }
            );
        }
    }

    /// <summary>
    /// Thread-safe list of DeviceRows
    /// </summary>
    public class DevicesList : List<DeviceRow>
    {
        public new void Add(DeviceRow item)
        {
            lock (this)
            {
                base.Add(item);
            }
        }

        public new void Clear()
        {
            lock (this)
            {
                base.Clear();
            }
        }

        /// <summary>
        /// Serials come as one ';'-separated string, and empty entries are dropped. For example,
        /// "A;;B;" becomes {"A","B"}.
        /// </summary>
        public bool IsInList(string deviceGuid, string deviceSerials)
        {
            List<string> deviceSerialsList = new List<string>();
            deviceSerialsList.AddRange(deviceSerials.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
            return this.IsInList(deviceGuid, deviceSerialsList);
        }

        public bool IsInList(string deviceGuid, List<string> deviceSerials)
        {
            return this.CheckDevice(deviceGuid, deviceSerials) != -1;
        }

        public DeviceRow GetDevice(string deviceGuid, string deviceSerials)
        {
            List<string> deviceSerialsList = new List<string>();
            deviceSerialsList.AddRange(deviceSerials.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
            return this.GetDevice(deviceGuid, deviceSerialsList);
        }

        public DeviceRow GetDevice(string deviceGuid, List<string> deviceSerials)
        {
            int index = this.CheckDevice(deviceGuid, deviceSerials);
            if (index == -1) return null;
            return this[index];
        }

        /// <summary>
        /// This uses the same order-free rule as SerialsDictionary: equal guid, equal serial count,
        /// and every row serial contained in the query.
        /// </summary>
        private int CheckDevice(string deviceGuid, List<string> deviceSerials)
        {
            return this.FindIndex(
                delegate(DeviceRow dr)
                {
                    return deviceGuid == dr.GuidString
                        && dr.Serials.Count == deviceSerials.Count
                        && dr.Serials.TrueForAll(new Predicate<string>(s => { return deviceSerials.Contains(s); }));
                }
            );
        }
    }

    /// <summary>
    /// Thread-safe dictionary
    /// </summary>
    public class TSafeDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public new TValue this[TKey key]
        {
            get 
            {
                // A missing key still throws KeyNotFoundException from base[key]. The default
                // value is never returned.
                TValue value = default(TValue);
                lock (this)
                {
                    value = base[key];
                }
                return value;
            }
            set
            {
                lock (this)
                {
                    base[key] = value;
                }
            }
        }

        public new void Clear()
        {
            lock (this)
            {
                base.Clear();
            }
        }

        public new void Add(TKey key, TValue value)
        {
            lock (this)
            {
                base.Add(key, value);
            }
        }

        public new bool ContainsKey(TKey key)
        {
            bool result = false;
            lock (this)
            {
                result = base.ContainsKey(key);
            }
            return result;
        }
    }

    /// <summary>
    /// Thread-safe sorted list
    /// </summary>
    public class TSafeSortedList<TKey, TValue> : SortedList<TKey, TValue>
    {
        public new TValue this[TKey key]
        {
            get
            {
                TValue value = default(TValue);
                lock (this)
                {
                    value = base[key];
                }
                return value;
            }
            set
            {
                lock (this)
                {
                    base[key] = value;
                }
            }
        }

        public new void Clear()
        {
            lock (this)
            {
                base.Clear();
            }
        }

        public new void Add(TKey key, TValue value)
        {
            lock (this)
            {
                base.Add(key, value);
            }
        }

        public new bool ContainsKey(TKey key)
        {
            bool result = false;
            lock (this)
            {
                result = base.ContainsKey(key);
            }
            return result;
        }

        /// <summary>
        /// When sortedAscending is false the index counts from the end. With 5 keys, index 0 reads
        /// Keys[4] and index 1 reads Keys[3]. Out-of-range indexes throw.
        /// </summary>
        public TValue GetAtIndex(int index, bool sortedAscending)
        {
            TValue value = default(TValue);
            lock (this)
            {
                if (sortedAscending)
                    value = base[Keys[index]];
                else
                    value = base[Keys[Keys.Count - index - 1]];
            }
            return value;
        }
    }

    /// <summary>
    /// Thread-safe list
    /// </summary>
    /// <typeparam name="T">List type(s)</typeparam>
    public class TSafeList<T> : List<T>
    {
        public new T this[int index]
        {
            get
            {
                T value = default(T);
                lock (this)
                {
                    value = base[index];
                }
                return value;
            }
            set
            {
                lock (this)
                {
                    base[index] = value;
                }
            }
        }

        public new void Clear()
        {
            lock (this)
            {
                base.Clear();
            }
        }

        /// <summary>
        /// Count is read under the lock, but loops that read Count and then index take the lock
        /// separately for each call.
        /// </summary>
        public new int Count
        {
            get
            {
                int value = 0;
                lock (this)
                {
                    value = base.Count;
                }
                return value;
            }
        }

        public new void Add(T item)
        {
            lock (this)
            {
                base.Add(item);
            }
        }

        public new void Sort()
        {
            lock (this)
            {
                base.Sort();
            }
        }

        public new void Sort(Comparison<T> comparison)
        {
            lock (this)
            {
                base.Sort(comparison);
            }
        }

        public new void Sort(IComparer<T> comparer)
        {
            lock (this)
            {
                base.Sort(comparer);
            }
        }

        public new void Sort(int index, int count, IComparer<T> comparer)
        {
            lock (this)
            {
                base.Sort(index, count, comparer);
            }
        }
    }

    public class ObjectWithIndex
    {
        public IComparable value;
        public int index;
        public Guid guidIndex;

        public ObjectWithIndex()
        {
        }

        public ObjectWithIndex(int val)
        {
            value = val;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    /// <summary>
    /// Thread-safe sorted list of ObjectWithIndexes
    /// </summary>
    public class TSafeMySortedList : TSafeList<ObjectWithIndex>
    {
        public void Add(IComparable value, int index)
        {
            ObjectWithIndex oItem = new ObjectWithIndex();
            oItem.value = value;
            oItem.index = index;
            this.Add(oItem);
        }

        /// <summary>
        /// This is a linear scan that returns the first item whose value compares equal, or null if
        /// none does. Each stored value must be non-null, or CompareTo throws.
        /// </summary>
        public ObjectWithIndex GetObjectForValue(IComparable value)
        {
            int i;
            for (i = 0;i<this.Count;i++)
            {
                if (this[i].value.CompareTo(value) == 0) return this[i];
            }
            return null;
        }
    }

    /// <summary>
    /// List of ObjectWithIndexes
    /// </summary>
    public class MySortedList : List<ObjectWithIndex>
    {
        /// <summary>
        /// Only the int index is set here, and guidIndex stays Guid.Empty. The Guid overload below
        /// does the reverse and leaves index at 0.
        /// </summary>
        public void Add(IComparable value, int index)
        {
            ObjectWithIndex oItem = new ObjectWithIndex();
            oItem.value = value;
            oItem.index = index;
            this.Add(oItem);
        }

        public void Add(IComparable value, Guid guidIndex)
        {
            ObjectWithIndex oItem = new ObjectWithIndex();
            oItem.value = value;
            oItem.guidIndex = guidIndex;
            this.Add(oItem);
        }

    }

    /// <summary>
    /// Object to be attached to TreeView nodes to hold information
    /// </summary>
    public class DeviceData
    {
        #region Properties

        /// <summary>
        /// Description:
        /// Returns the description based on type.
        /// If type is a device category, it will return the device category name
        /// If type is a port, it will return the port name
        /// If it is a tracked device, it will return its description
        /// </summary>
        public string Description
        {
            // For a device category or port, DevId must be a defined enum value present in
            // ResourceStructures. For a device, the row is found by guid and serials in
            // PoliciesDevicesList. Null is returned when no such row exists or the type is
            // unknown.
            get
            {
                if (this.ChildType == UserChildData.ChildDataType.DeviceCategory)
                {
                    return ResourceStructures.deviceCategoryNames[(ResourceStructures.DeviceCategories)this.DevId];
                }
                else if (this.ChildType == UserChildData.ChildDataType.Port)
                {
                    return ResourceStructures.portsNames[(ResourceStructures.DevicePorts)this.DevId];
                }
                else if (this.ChildType == UserChildData.ChildDataType.Device)
                {
                    DeviceRow d = ProtectionPoliciesPlugin.PoliciesDevicesList.GetDevice(DevGuid, DevSerials);
                    if (d != null) return d.Description;
                }
                return null;
            }
        }

        #endregion

        #region Internal variables
        public Dictionary<int, DeviceChildData> DeviceChildData;
        public TSafeMySortedList SortedChildData;
        /// <summary>
        /// This flag is static, so one sort direction is shared by every DeviceData instance.
        /// </summary>
        public static bool AscendingSort;
        public UserChildData.ChildDataType ChildType;
        public int DevId;
        public string DevGuid;
        public List<string> DevSerials = new List<string>();
        public bool Controlled = true;
        #endregion
    }

    /// <summary>
    /// Object to be attached to ListView items for Device Categories, Ports and Devices
    /// It holds information about the user or group the rights refer to
    /// </summary>
    public class DeviceChildData
    {
        private const int fieldsCount = 5;

        /// <summary>
        /// Set to True if the user is a Power User
        /// </summary>
        public bool PowerUser;
        /// <summary>
        /// Index of the user or group inside CRMI
        /// </summary>
        public int UserCRMIIndex;

        /// <summary>
        /// Index of the user or group inside the level 2 (Trusted/Untrusted) CRMI
        /// </summary>
        public int SecondLevelCRMIIndex;
        /// <summary>
        /// Is a group? True for group, false... not so much
        /// </summary>
        public bool IsGroup;
        /// <summary>
        /// Is it allowed write access?
        /// </summary>
        public bool HasWriteAccess;

        // -----------------------------------------
        // This is what holds the actual values !!!
        // -----------------------------------------
        private object[] fields;

        // This is an array that allows the sorting list to use the proper variable to sort on for each sortable column
        public static int[] fieldsOrderCriteria;

        public DeviceChildData()
        {
            // Slot 3 is never read by any property here. Status is computed instead of stored.
            fields = new object[fieldsCount] { "", 0, 0, "", "" };
            // The mapping is static and set only by the first constructor call, so later instances
            // share it. Column index 0 maps to UserName and column 1 to ReadAccess. Columns 2 to 4
            // all map to WriteAccess unless handled earlier in GetColumnOrderCriteria.
            if (fieldsOrderCriteria == null)
                fieldsOrderCriteria = new int[fieldsCount] { 0, 1, 2, 2, 2 };
        }

        /// <summary>
        /// DomainName\UserName (SAM)
        /// </summary>
        public string UserName
        {
            get { return (string)fields[0]; }
            set { fields[0] = value; }
        }

        /// <summary>
        /// 1 if read can be done
        /// </summary>
        public int ReadAccess
        {
            get { return (int)fields[1]; }
            set { fields[1] = value; }
        }

        /// <summary>
        /// 1 if write can be done
        /// </summary>
        public int WriteAccess
        {
            get { return (int)fields[2]; }
            set { fields[2] = value; }
        }

        /// <summary>
        /// Security status message based on access
        /// </summary>
        public string Status
        {
            get
            {
                // Without a separate write right, read access stands in for write, so ReadAccess 1
                // shows full control rather than allow.
                if (this.HasWriteAccess)
                    return ResourceStructures.GetSecurityStatusMessage(this.ReadAccess, this.WriteAccess);
                else
                    return ResourceStructures.GetSecurityStatusMessage(this.ReadAccess, this.ReadAccess);
            }
        }

        /// <summary>
        /// User/Group description
        /// </summary>
        public string UserDescription
        {
            get { return (string)fields[4]; }
            set { fields[4] = value; }
        }

        /// <summary>
        /// This gets the corresponding data to compare when sorting by a column.
        /// For Read Access and Write Access, this will return a string with Read/WriteAccess + HasWriteAccess + UserName so that full control will be displayed (in ascending order):
        /// Full control -> ReadAccess + WriteAccess
        /// Allow Access -> ReadAccess
        /// Revoke -> nothing
        /// For status... as good as before. Only changed the formatting of the criteria string
        /// </summary>
        /// <param name="deviceColumn">DeviceChildColumn</param>
        /// <returns>What it returns is a string that can be used to compare two DeviceChildData objects by the given criteria, so each element can be separated using the semi-colon, for example</returns>
        public object GetColumnOrderCriteria(DeviceChildColumn deviceColumn)
        {
            // The sort keys are strings, so values compare character by character, and the user
            // name breaks ties among equal rights. For example, ReadAccess 1 for "DOM\ann" gives
            // "00001DOM\ann".
            if (deviceColumn == DeviceChildColumn.ReadAccess)
            {
                return "0000" + this.ReadAccess.ToString() + this.UserName;
            }
            else if (deviceColumn == DeviceChildColumn.WriteAccess)
            {
                // HasWriteAccess.ToString() adds "True" or "False", so rows are grouped by whether
                // write applies before the write value is compared. For example,
                // "0000False0DOM\ann" sorts before "0000True1DOM\ann".
                return "0000" + this.HasWriteAccess.ToString() + this.WriteAccess.ToString()  + this.UserName;
            }
            else if (deviceColumn == DeviceChildColumn.Status)
            {
                // The read digit comes before the write digit. Ascending order is therefore block
                // 00, then allow 10, then full control 11, each ordered by user name.
                return "0000" + this.ReadAccess.ToString() + this.WriteAccess.ToString() + this.UserName;
            }
            else
                return fields[fieldsOrderCriteria[(int)deviceColumn]];
        }
    }

    public class UserData {
        /// <summary>
        /// Set to True if the user is a Power User
        /// </summary>
        public bool PowerUser;
        /// <summary>
        /// DomainName\UserName (SAM)
        /// </summary>
        public string UserName;
        /// <summary>
        /// User/Group description
        /// </summary>
        public string UserDescription;
        /// <summary>
        /// Collection on which policies exist for this user
        /// </summary>
        public TSafeDictionary<int, UserChildData> UserChildData;
        public TSafeMySortedList SortedChildData;
        /// <summary>
        /// This flag is static and shared by all UserData instances.
        /// </summary>
        public static bool AscendingSort;
        /// <summary>
        /// Index of the user inside CRMI
        /// </summary>
        public int CRMIIndex;
        /// <summary>
        /// Is a group? True for group, false... not so much
        /// </summary>
        public bool IsGroup;

        public string Sid;
    }
    /// <summary>
    /// Object to be attached to ListView items for User Categories
    /// It holds information about the device category, port or device the rights refer to
    /// </summary>
    public class UserChildData
    {
        public enum ChildDataType
        {
            DeviceCategory,
            Port,
            Device
        }

        public ChildDataType ChildType;
        public int ChildId;
        public int Priority;
        public int ReadAccess;
        public int WriteAccess;
        public int CRMIIndex;
        public string ChildGuid;
        public List<string> ChildSerials = new List<string>();
        public bool Controlled = true;
        public string Description
        {
            get 
            {
                string notControlledStr = "";
                // The not-controlled suffix is added to category and port names only. A device
                // returns its row description unchanged.
                if (!Controlled) notControlledStr = " " + Properties.Resources.NotControlledItem;
                if (this.ChildType == ChildDataType.DeviceCategory)
                    return ResourceStructures.deviceCategoryNames[(ResourceStructures.DeviceCategories)this.ChildId] + notControlledStr;
                else if (this.ChildType == ChildDataType.Port)
                    return ResourceStructures.portsNames[(ResourceStructures.DevicePorts)this.ChildId] +notControlledStr;
                else if (this.ChildType == ChildDataType.Device)
                {
                    DeviceRow d = ProtectionPoliciesPlugin.PoliciesDevicesList.GetDevice(this.ChildGuid, this.ChildSerials);
                    if (d != null) return d.Description;
                }
                return null;
            }
        }

        public bool HasWriteAccess
        {
            get
            {
                // ChildId is always cast to a device category, even for a Device child. In that
                // case ChildId must be a defined category value, or the dictionary lookup throws.
                // A Port child never has write access.
                return (this.ChildType == ChildDataType.DeviceCategory || this.ChildType == ChildDataType.Device)
                    && ResourceStructures.deviceCategoryShowsImages[(ResourceStructures.DeviceCategories)this.ChildId];
            }
        }
    }

    /// <summary>
    /// List view item structure for DEVICES
    /// </summary>
    public class DeviceRow
    {
        private const int fieldsCount = 6;
        // -----------------------------------------
        // This is what holds the actual values !!!
        // -----------------------------------------
        private object[] fields;

        // This is an array that allows the sorting list to use the proper variable to sort on for each sortable column
        public static int[] fieldsOrderCriteria;

        public bool SerialsChanged = false;
        private List<string> serials;
        private bool serialsDescriptionUpdated = false;
        /// <summary>
        /// Assigning a new list only marks the description stale. Unlike AddToSerials and
        /// ClearSerials, it does not set SerialsChanged.
        /// </summary>
        public List<string> Serials
        {
            get { return this.serials; }
            set
            {
                this.serials = value;
                this.serialsDescriptionUpdated = false;
            }
        }

        public void AddToSerials(string serial)
        {
            this.serials.Add(serial);
            this.serialsDescriptionUpdated = false;
            this.SerialsChanged = true;
        }

        public void ClearSerials()
        {
            this.serials.Clear();
            this.serialsDescriptionUpdated = false;
            this.SerialsChanged = true;
        }

        public string SerialsDataString
        {
            get
            {
                // Serials are joined with ';' and the trailing separator is removed. For example,
                // {"A","B"} gives "A;B", and no serials gives "".
                string s = "";
                for (int i = 0; i < this.serials.Count; i++)
                {
                    s += this.serials[i] + ";";
                }
                if (s.Length > 1)
                    s = s.Substring(0, s.Length - 1);
                return s;
            }
            set
            {
                this.serials.Clear();
                // Empty pieces are skipped, so "A;;B;" stores {"A","B"}. SerialsChanged is not set
                // here.
                string[] serialsArray = value.Split(new char[] { ';' });
                for (int i = 0; i < serialsArray.Length; i++)
                {
                    if (serialsArray[i] != "") this.serials.Add(serialsArray[i]);
                }
                this.serialsDescriptionUpdated = false;
            }
        }

        public DeviceRow()
        {
            // Slot 0 holds a string until GuidString or GuidValue is assigned, so reading either
            // one first fails the Guid cast. Slot 5 caches the serials text shown in the list.
            fields = new object[fieldsCount] { "", "", "", "", 0, "All" };
            if (fieldsOrderCriteria == null)
                fieldsOrderCriteria = new int[fieldsCount] { 1, 4, 3, 2, 5, 5 }; // customized for the device column
            serials = new List<string>();
            this.serialsDescriptionUpdated = false;
        }

        /// <summary>
        /// Gets the given object to compare on for sorting (normal chars)
        /// </summary>
        /// <param name="deviceColumn"></param>
        /// <returns></returns>
        public object GetColumnOrderCriteria(DevicesColumn deviceColumn)
        {
            // Sorting on the serials column compares the cached text in slot 5. It is current only
            // after SerialsDescription has rebuilt it.
            return fields[fieldsOrderCriteria[(int)deviceColumn]];
        }

        /// <summary>
        /// Gets the given text that will be written in the ListView item (converted from non-string data)
        /// </summary>
        /// <param name="deviceColumn"></param>
        /// <returns></returns>
        public string GetColumnText(DevicesColumn deviceColumn)
        {
            // Category and serials are converted to display text. Other columns use ToString of
            // the mapped raw field.
            if (deviceColumn == DevicesColumn.Category)
            {
                return this.DeviceCategoryDescription;
            }
            else if (deviceColumn == DevicesColumn.Serials)
            {
                return this.SerialsDescription;
            }
            else
                return fields[fieldsOrderCriteria[(int)deviceColumn]].ToString();
        }

        /// <summary>
        /// Unique Guid in string format
        /// </summary>
        public string GuidString
        {
            // The "N" format gives 32 hex digits with no hyphens. Comparisons in DevicesList use
            // this form, so guids passed in must use it too.
            get { return ((Guid)fields[0]).ToString("N"); }
            // Any format accepted by the Guid constructor is stored. An invalid string throws
            // FormatException.
            set { fields[0] = new Guid(value); }
        }

        /// <summary>
        /// Unique Guid in Guid format
        /// </summary>
        public Guid GuidValue
        {
            get { return (Guid)fields[0]; }
            set { fields[0] = value; }
        }

        /// <summary>
        /// Example: 
        /// Generic USB Hub
        /// </summary>
        public string Description
        {
            get { return (string)fields[1]; }
            set { fields[1] = value; }
        }

        /// <summary>
        /// Example:
        /// VID_1234
        /// VENDOR_80EE
        /// In general it is shown as a four-digit hexadecimal number
        /// </summary>
        public string VendorId
        {
            get { return (string)fields[2]; }
            set { fields[2] = value; }
        }

        /// <summary>
        /// Example:
        /// PID_1234
        /// PRODUCT_2021
        /// In general it is shown as a four-digit hexadecimal number
        /// </summary>
        public string ProductId
        {
            get { return (string)fields[3]; }
            set { fields[3] = value; }
        }

        /// <summary>
        /// Device Category integer identifier inside ResourceStructures
        /// </summary>
        public int DeviceCategory
        {
            get { return (int)fields[4]; }
            set { fields[4] = value; }
        }

        public string SerialsDescription
        {
            get
            {
                // The text is rebuilt only when the flag is stale, so every change to the serials
                // must clear the flag. The setters and methods above do this.
                if (!this.serialsDescriptionUpdated)
                {
                    string result = "";
                    for (int i = 0; i < this.serials.Count; i++)
                    {
                        result += this.serials[i] + ", ";
                    }
                    // This removes the trailing ", ". For example, {"A","B"} gives "A, B".
                    if (result.Length > 2)
                        result = result.Substring(0, result.Length - 2);
                    // Text over 150 characters is cut to 147 characters plus "...", so it never
                    // exceeds 150 characters.
                    if (result.Length > 150)
                        result = result.Substring(0, 147) + "...";
                    fields[5] = result;
                    this.serialsDescriptionUpdated = true;
                }
                return fields[5].ToString();
            }
        }

        public string DeviceCategoryDescription
        {
            // The stored category must be a defined DeviceCategories value, or the lookup throws.
            get { return ResourceStructures.deviceCategoryNames[(ResourceStructures.DeviceCategories)fields[4]]; }
        }

        private string hardwareId;

        public string HardwareId
        {
            get
            {
                return hardwareId;
            }
            set
            {
                hardwareId = value;
            }
        }
    }

    public class UserRow
    {
        private const int fieldsCount = 7;
        // -----------------------------------------
        // This is what holds the actual values !!!
        // -----------------------------------------
        private object[] fields;

        // This is an array that allows the sorting list to use the proper variable to sort on for each sortable column
        public static int[] fieldsOrderCriteria;

        public UserRow()
        {
            // Slot 4 holds IsGroup, but no column maps to it.
            fields = new object[fieldsCount] { "", "", 0, 0, false, "", ""};
            if (fieldsOrderCriteria == null)
                fieldsOrderCriteria = new int[fieldsCount] { 6, 2, 3, 3, 3, 3,3 }; // customized for the user column
        }

        /// <summary>
        /// Gets the given object to compare on for sorting (normal chars)
        /// </summary>
        /// <param name="deviceColumn"></param>
        /// <returns></returns>
        public object GetColumnOrderCriteria(UsersColumn deviceColumn)
        {
            return fields[fieldsOrderCriteria[(int)deviceColumn]];
        }

        /// <summary>
        /// Gets the given text that will be written in the ListView item (converted from non-string data)
        /// </summary>
        /// <param name="deviceColumn"></param>
        /// <returns></returns>
        public string GetColumnText(UsersColumn deviceColumn)
        {
            return fields[fieldsOrderCriteria[(int)deviceColumn]].ToString();
        }

        /// <summary>
        /// Unique Sid
        /// </summary>
        public string Sid
        {
            get
            {
                // An empty value is reported as an empty Sid; well-known SIDs such as S-1-1-0
                // are short, so any other length is a Sid.
                if (((string)fields[0]).Length > 0)
                    return (string)fields[0];
                else
                    return "";
            }
            set { fields[0] = value; }
        }

        public string UserName
        {
            get { return (string)fields[1]; }
            set { fields[1] = value; }
        }

        public int ReadAccess
        {
            get { return (int)fields[2]; }
            set { fields[2] = value; }
        }

        public int WriteAccess
        {
            get { return (int)fields[3]; }
            set { fields[3] = value; }
        }

        public bool IsGroup
        {
            get { return (bool)fields[4]; }
            set { fields[4] = value; }
        }

        /// <summary>
        /// Guid for CRMI element of the user/group
        /// </summary>
        public string Guid
        {
            get { return (string)fields[5]; }
            set { fields[5] = value; }
        }

        public string UserDescription
        {
            get { return (string)fields[6]; }
            set { fields[6] = value; }
        }
    }
}
