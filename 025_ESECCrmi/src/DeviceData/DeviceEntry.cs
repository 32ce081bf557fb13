#region Using Directives

using System;

#endregion

namespace ESECCrmi.DeviceData
{
    /// <summary>a device of the device catalogue (the black and white lists pick from it)</summary>
    [Serializable]
    public class DeviceEntry
    {
        /// <summary>the device's guid</summary>
        public string DeviceId { get; set; }

        public string VendorId { get; set; }

        /// <summary>the product id</summary>
        public string OriginalDeviceId { get; set; }

        public string HardwareId { get; set; }

        public string DeviceDescr { get; set; }

        /// <summary>the device category (0-based, as the protection policies number them)</summary>
        public int DeviceCategory { get; set; }

        /// <summary>';'-separated serial numbers</summary>
        public string Serial { get; set; }

        public string DevicePorts { get; set; }
    }

    /// <summary>a vendor of the device catalogue</summary>
    [Serializable]
    public class VendorEntry
    {
        public string VendorId { get; set; }

        public string VendorName { get; set; }
    }
}
