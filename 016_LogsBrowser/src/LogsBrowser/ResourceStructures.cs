/*
 * Keeps static lookup tables that map device categories and connection ports to image indexes,
 * plus whether each category shows images. InitializeResourceStructures fills all three tables
 * once, guarded by a static flag. Until it runs, the public dictionaries are null and any lookup
 * throws NullReferenceException.
 */
using System.Collections.Generic;

namespace LogsBrowser
{
    /// <summary>
	/// Hold the mapping structures for the resources of the logbrowser
	/// </summary>
    internal class ResourceStructures
    {

        /// <summary>
        /// Enumerate to keep the deviceCategory values and indexes
        /// </summary>
        public enum DeviceCategories
        {
            FloppyDisks = 0,
            CDDVDs = 1,
            Storages = 2,
            Printers = 3,
            PDAs = 4,
            NetworkAdapters = 5,
            Modems = 6,
            Imaging = 7,
            HIDs = 8,
            OtherDevices = 9
        }
        /// <summary>
        /// Filled by InitializeResourceStructures; each category maps to the index equal to its
        /// enum value, so FloppyDisks is 0 and OtherDevices is 9.
        /// </summary>
        public static Dictionary<ResourceStructures.DeviceCategories, int> deviceCategoryImageIndexes;
        /// <summary>
        /// True only for FloppyDisks and Storages; every other category maps to false.
        /// </summary>
        public static Dictionary<ResourceStructures.DeviceCategories, bool> deviceCategoryShowsImages;


        public enum DevicePorts
        {
            USBPort = 0,
            FireWirePort = 1,
            PCMCIAPort = 2,
            BlueToothPort = 3,
            SerParallelPort = 4,
            InfraredPort = 5,
            SDPort = 6,
            InternalPort = 7
        };
        /// <summary>
        /// Image index per port. Indexes run from USBPort 0 through InternalPort 7, matching the
        /// enum values, so reordering the enum without changing these Adds would make the two
        /// disagree.
        /// </summary>
        public static Dictionary<ResourceStructures.DevicePorts, int> portsImageIndexes;

        /// <summary>
        /// Set only at the end of initialization, so if any Add threw, a later call starts over.
        /// </summary>
        private static bool initialized = false;

        public static void InitializeResourceStructures()
        {
            // Repeat calls return at once and leave the existing tables untouched.
            if (initialized == true) return;

          
            // The dictionaries are created fresh here, so a retry after a failed run never meets
            // duplicate keys from earlier Adds.
            deviceCategoryImageIndexes = new Dictionary<ResourceStructures.DeviceCategories, int>();
            deviceCategoryShowsImages = new Dictionary<ResourceStructures.DeviceCategories, bool>();


            // Each value equals the category's enum number. If the enum gains a member, it needs
            // its own Add here, or lookups for it throw KeyNotFoundException.
            deviceCategoryImageIndexes.Add(ResourceStructures.DeviceCategories.FloppyDisks, 0);
            deviceCategoryImageIndexes.Add(ResourceStructures.DeviceCategories.CDDVDs, 1);
            deviceCategoryImageIndexes.Add(ResourceStructures.DeviceCategories.Storages, 2);
            deviceCategoryImageIndexes.Add(ResourceStructures.DeviceCategories.Printers, 3);
            deviceCategoryImageIndexes.Add(ResourceStructures.DeviceCategories.PDAs, 4);
            deviceCategoryImageIndexes.Add(ResourceStructures.DeviceCategories.NetworkAdapters, 5);
            deviceCategoryImageIndexes.Add(ResourceStructures.DeviceCategories.Modems, 6);
            deviceCategoryImageIndexes.Add(ResourceStructures.DeviceCategories.Imaging, 7);
            deviceCategoryImageIndexes.Add(ResourceStructures.DeviceCategories.HIDs, 8);
            deviceCategoryImageIndexes.Add(ResourceStructures.DeviceCategories.OtherDevices, 9);

            deviceCategoryShowsImages.Add(ResourceStructures.DeviceCategories.FloppyDisks, true);
            deviceCategoryShowsImages.Add(ResourceStructures.DeviceCategories.CDDVDs, false);
            deviceCategoryShowsImages.Add(ResourceStructures.DeviceCategories.Storages, true);
            deviceCategoryShowsImages.Add(ResourceStructures.DeviceCategories.Printers, false);
            deviceCategoryShowsImages.Add(ResourceStructures.DeviceCategories.PDAs, false);
            deviceCategoryShowsImages.Add(ResourceStructures.DeviceCategories.NetworkAdapters, false);
            deviceCategoryShowsImages.Add(ResourceStructures.DeviceCategories.Modems, false);
            deviceCategoryShowsImages.Add(ResourceStructures.DeviceCategories.Imaging, false);
            deviceCategoryShowsImages.Add(ResourceStructures.DeviceCategories.HIDs, false);
            deviceCategoryShowsImages.Add(ResourceStructures.DeviceCategories.OtherDevices, false);


            // The port table is built the same way, with indexes 0 to 7 that match the port enum
            // values.
            portsImageIndexes = new Dictionary<ResourceStructures.DevicePorts, int>();
            portsImageIndexes.Add(ResourceStructures.DevicePorts.USBPort, 0);
            portsImageIndexes.Add(ResourceStructures.DevicePorts.FireWirePort, 1);
            portsImageIndexes.Add(ResourceStructures.DevicePorts.PCMCIAPort, 2);
            portsImageIndexes.Add(ResourceStructures.DevicePorts.BlueToothPort, 3);
            portsImageIndexes.Add(ResourceStructures.DevicePorts.SerParallelPort, 4);
            portsImageIndexes.Add(ResourceStructures.DevicePorts.InfraredPort, 5);
            portsImageIndexes.Add(ResourceStructures.DevicePorts.SDPort, 6);
            portsImageIndexes.Add(ResourceStructures.DevicePorts.InternalPort, 7);


            initialized = true;
        }

    }
}
