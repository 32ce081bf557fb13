using System;

namespace ESECCrmi.DeviceData
{
    /// <summary>
    /// A device in a policy's permission grid: the device of the catalogue (with the serials the
    /// permission is limited to, ';'-separated) and the current user's access to it.
    /// </summary>
    [Serializable]
    public class PolicySettingsDeviceEntry
    {
        #region Properties

        /// <summary>
        /// The device's guid in the device catalogue.
        /// </summary>
        public string DeviceId { get; set; }

        /// <summary>
        /// ';'-separated serial numbers, "" for every device of that kind.
        /// </summary>
        public string Serial { get; set; }

        public string VendorId { get; set; }

        public string HardwareId { get; set; }

        public string OriginalDeviceId { get; set; }

        public string DeviceDescr { get; set; }

        /// <summary>
        /// The device category (0-based, as the protection policies number them).
        /// </summary>
        public int DeviceCategory { get; set; }

        /// <summary>
        /// 1 when reading is allowed.
        /// </summary>
        public int ReadAccess { get; set; }

        /// <summary>
        /// 1 when writing is allowed.
        /// </summary>
        public int WriteAccess { get; set; }

        public int Priority { get; set; }

        /// <summary>
        /// The entry's position among the user's devices (where UpdateUserDevice writes it back).
        /// </summary>
        internal int Index { get; set; }

        #endregion
    }
}
