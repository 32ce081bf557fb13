using System.Collections.Generic;
using Initializer.Properties;

namespace Initializer
{
    /// <summary>
    /// Names of the device categories and ports in the order of the scan settings'
    /// SelectedDeviceScategories and SelectedPorts flags (the same order as the protection policies').
    /// </summary>
    internal static class ResourceStructures
    {
        #region Enums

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

        #endregion

        #region Members

        public static Dictionary<DeviceCategories, string> deviceCategoryNames;
        public static Dictionary<DevicePorts, string> portsNames;

        #endregion

        /// <summary>
        /// Fills the name dictionaries from the resources; they stay null until this runs. Calling
        /// it again replaces them.
        /// </summary>
        public static void InitializeResourceStructures()
        {
            deviceCategoryNames = new Dictionary<DeviceCategories, string>();
            deviceCategoryNames.Add(DeviceCategories.FloppyDisks, GetString("DeviceCategoryFloppyDisks"));
            deviceCategoryNames.Add(DeviceCategories.CDDVDs, GetString("DeviceCategoryCDDVDs"));
            deviceCategoryNames.Add(DeviceCategories.Storages, GetString("DeviceCategoryStorages"));
            deviceCategoryNames.Add(DeviceCategories.Printers, GetString("DeviceCategoryPrinters"));
            deviceCategoryNames.Add(DeviceCategories.PDAs, GetString("DeviceCategoryPDAs"));
            deviceCategoryNames.Add(DeviceCategories.NetworkAdapters, GetString("DeviceCategoryNetworkAdapters"));
            deviceCategoryNames.Add(DeviceCategories.Modems, GetString("DeviceCategoryModems"));
            deviceCategoryNames.Add(DeviceCategories.Imaging, GetString("DeviceCategoryImaging"));
            deviceCategoryNames.Add(DeviceCategories.HIDs, GetString("DeviceCategoryHIDs"));
            deviceCategoryNames.Add(DeviceCategories.OtherDevices, GetString("DeviceCategoryOther"));

            portsNames = new Dictionary<DevicePorts, string>();
            portsNames.Add(DevicePorts.USBPort, GetString("DevicePortUSB"));
            portsNames.Add(DevicePorts.FireWirePort, GetString("DevicePortFirewire"));
            portsNames.Add(DevicePorts.PCMCIAPort, GetString("DevicePortPCMCIA"));
            portsNames.Add(DevicePorts.BlueToothPort, GetString("DevicePortBlueTooth"));
            portsNames.Add(DevicePorts.SerParallelPort, GetString("DevicePortSerParallel"));
            portsNames.Add(DevicePorts.InfraredPort, GetString("DevicePortInfrared"));
            portsNames.Add(DevicePorts.SDPort, GetString("DevicePortSecureDigital"));
            portsNames.Add(DevicePorts.InternalPort, GetString("DevicePortInternal"));
        }

        private static string GetString(string name)
        {
            return Resources.ResourceManager.GetString(name, Resources.Culture);
        }
    }
}
