using System;

namespace ESECCrmi.DeviceData
{
    /// <summary>
    /// A device of the device catalogue (the black and white lists pick from it).
    /// </summary>
    [Serializable]
    public class DeviceEntry
    {
        /// <summary>
        /// The device's guid.
        /// </summary>
        public string DeviceId { get; set; }

        public string VendorId { get; set; }

        /// <summary>
        /// The product id.
        /// </summary>
        public string OriginalDeviceId { get; set; }

        public string HardwareId { get; set; }

        public string DeviceDescr { get; set; }

        /// <summary>
        /// The device category (0-based, as the protection policies number them).
        /// </summary>
        public int DeviceCategory { get; set; }

        /// <summary>
        /// ';'-separated serial numbers.
        /// </summary>
        public string Serial { get; set; }

        public string DevicePorts { get; set; }
    }

    /// <summary>
    /// A vendor of the device catalogue.
    /// </summary>
    [Serializable]
    public class VendorEntry
    {
        public string VendorId { get; set; }

        public string VendorName { get; set; }
    }
}
