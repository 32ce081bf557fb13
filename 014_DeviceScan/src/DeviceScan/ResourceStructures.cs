/*
 * Builds static lookup tables that attach a resource description string, an image index and, for
 * categories, a true/false flag to each device category and each device port. Every table stays
 * null until InitializeResourceStructures runs, so that call must come before any lookup. Each
 * call creates new dictionaries and fills them again, so a repeated call replaces the earlier
 * tables instead of failing on duplicate keys.
 */
namespace DeviceScan {
    using System.Collections.Generic;
    using Properties;
    using Microsoft.Win32;
        
    // class for device categories and ports
    internal class ResourceStructures {

        /// <summary>
        /// Keyed by category; each value is read from the Resources strings when the tables are
        /// built.
        /// </summary>
        public static Dictionary<DeviceCategories, string> deviceCategoryDescriptions;
        /// <summary>
        /// Indexes are written one by one rather than taken from the enum's numeric values,
        /// although they happen to match declaration order (FloppyDisks 0 through OtherDevices 9).
        /// </summary>
        public static Dictionary<DeviceCategories, int> deviceCategoryImageIndexes;
        /// <summary>
        /// True only for FloppyDisks and Storages; every other category maps to false.
        /// </summary>
        public static Dictionary<DeviceCategories, bool> deviceCategoryShowsImages;               
        /// <summary>
        /// A member added here has no entry in any of the three category tables until matching Add
        /// calls are written, so a dictionary lookup for it would throw KeyNotFoundException.
        /// </summary>
        public enum DeviceCategories {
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

        /// <summary>
        /// Filled from Resources in the same way as the category descriptions, one entry per port.
        /// </summary>
        public static Dictionary<DevicePorts, string> portsDescriptions;
        /// <summary>
        /// Numbered in the same order as the port enum, USBPort 0 through InternalPort 7, and
        /// counted separately from the category indexes, which also start at 0.
        /// </summary>
        public static Dictionary<DevicePorts, int> portsImageIndexes;        
        public enum DevicePorts {
            USBPort,
            FireWirePort,
            PCMCIAPort,
            BlueToothPort,
            SerParallelPort,
            InfraredPort,
            SDPort,
            InternalPort
        }

        /// <summary>
        /// Assigning new instances to the static fields before the Add calls is what lets this
        /// method be called more than once, because Add would throw on a key already present in an
        /// old table.
        /// </summary>
        public static void InitializeResourceStructures() {
            deviceCategoryDescriptions = new Dictionary<DeviceCategories, string>();
            deviceCategoryImageIndexes = new Dictionary<DeviceCategories, int>();
            deviceCategoryShowsImages = new Dictionary<DeviceCategories, bool>();

            // Each Add reads one resource property, so the text stored is whatever the Resources
            // strings hold at that moment.
            deviceCategoryDescriptions.Add(DeviceCategories.FloppyDisks, Resources.DeviceCategoryFloppyDisks);
            deviceCategoryDescriptions.Add(DeviceCategories.CDDVDs, Resources.DeviceCategoryCDDVDs);
            deviceCategoryDescriptions.Add(DeviceCategories.Storages, Resources.DeviceCategoryStorages);
            deviceCategoryDescriptions.Add(DeviceCategories.Printers, Resources.DeviceCategoryPrinters);
            deviceCategoryDescriptions.Add(DeviceCategories.PDAs, Resources.DeviceCategoryPDAs);
            deviceCategoryDescriptions.Add(DeviceCategories.NetworkAdapters, Resources.DeviceCategoryNetworkAdapters);
            deviceCategoryDescriptions.Add(DeviceCategories.Modems, Resources.DeviceCategoryModems);
            deviceCategoryDescriptions.Add(DeviceCategories.Imaging, Resources.DeviceCategoryImaging);
            deviceCategoryDescriptions.Add(DeviceCategories.HIDs, Resources.DeviceCategoryHIDs);
            deviceCategoryDescriptions.Add(DeviceCategories.OtherDevices, Resources.DeviceCategoryOther);

            // Each category gets a distinct index from 0 to 9, in the same order as the
            // descriptions above.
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

            // Only these two entries are true; the remaining eight are false.
            deviceCategoryShowsImages.Add(DeviceCategories.FloppyDisks, true);
            deviceCategoryShowsImages.Add(DeviceCategories.CDDVDs, false);
            deviceCategoryShowsImages.Add(DeviceCategories.Storages, true);
            deviceCategoryShowsImages.Add(DeviceCategories.Printers, false);
            deviceCategoryShowsImages.Add(DeviceCategories.PDAs, false);
            deviceCategoryShowsImages.Add(DeviceCategories.NetworkAdapters, false);
            deviceCategoryShowsImages.Add(DeviceCategories.Modems, false);
            deviceCategoryShowsImages.Add(DeviceCategories.Imaging, false);
            deviceCategoryShowsImages.Add(DeviceCategories.HIDs, false);
            deviceCategoryShowsImages.Add(DeviceCategories.OtherDevices, false);

            // Port tables are built after the category tables but do not depend on them.
            portsDescriptions = new Dictionary<DevicePorts, string>();
            portsImageIndexes = new Dictionary<DevicePorts, int>();

            portsDescriptions.Add(DevicePorts.USBPort, Resources.DevicePortUSB);
            portsDescriptions.Add(DevicePorts.FireWirePort, Resources.DevicePortFirewire);
            portsDescriptions.Add(DevicePorts.PCMCIAPort, Resources.DevicePortPCMCIA);
            portsDescriptions.Add(DevicePorts.BlueToothPort, Resources.DevicePortBlueTooth);
            portsDescriptions.Add(DevicePorts.SerParallelPort, Resources.DevicePortSerParallel);
            portsDescriptions.Add(DevicePorts.InfraredPort, Resources.DevicePortInfrared);
            portsDescriptions.Add(DevicePorts.SDPort, Resources.DevicePortSecureDigital);
            portsDescriptions.Add(DevicePorts.InternalPort, Resources.DevicePortInternal);

            // Eight entries, one for each port member, numbered 0 to 7 in declaration order.
            portsImageIndexes.Add(DevicePorts.USBPort, 0);
            portsImageIndexes.Add(DevicePorts.FireWirePort, 1);
            portsImageIndexes.Add(DevicePorts.PCMCIAPort, 2);
            portsImageIndexes.Add(DevicePorts.BlueToothPort, 3);
            portsImageIndexes.Add(DevicePorts.SerParallelPort, 4);
            portsImageIndexes.Add(DevicePorts.InfraredPort, 5);
            portsImageIndexes.Add(DevicePorts.SDPort, 6);
            portsImageIndexes.Add(DevicePorts.InternalPort, 7);
        }        
    }    
}
