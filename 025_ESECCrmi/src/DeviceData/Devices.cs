using System;
using System.Collections.Generic;
using System.Xml;

namespace ESECCrmi.DeviceData
{
    /// <summary>
    /// The device catalogue behind the black and white lists (devices.xml): Vendor elements (id,
    /// name) and Device elements (id, vendorID, originalDeviceID, hardwareId, description,
    /// deviceCategory, serial, ports). The device cursor walks the devices of the selected vendor.
    /// </summary>
    public class Devices : SettingsFile
    {
        #region Private Members

        private const string VendorTag = "Vendor";
        private const string DeviceTag = "Device";

        private XmlElement currentVendor;
        private XmlElement currentDevice;
        private string selectedVendor = String.Empty;

        #endregion

        #region Constructors

        public Devices() : base("devices.xml")
        {
        }

        #endregion

        #region Vendors

        /// <returns>The first vendor, null when there is none.</returns>
        public VendorEntry GetFirstVendor()
        {
            List<XmlElement> vendors = StoreXml.Children(document.DocumentElement, VendorTag);
            currentVendor = vendors.Count > 0 ? vendors[0] : null;
            return ReadVendor(currentVendor);
        }

        /// <returns>The next vendor, null at the end.</returns>
        public VendorEntry GetNextVendor()
        {
            currentVendor = StoreXml.NextSibling(currentVendor);
            return ReadVendor(currentVendor);
        }

        /// <summary>
        /// The vendor with an id, null when unknown.
        /// </summary>
        public VendorEntry GetVendor(string vendorId)
        {
            return ReadVendor(StoreXml.Children(document.DocumentElement, VendorTag).Find(v => SameId(v, vendorId)));
        }

        /// <summary>
        /// True when the catalogue holds a device of the vendor.
        /// </summary>
        public bool HasDevices(string vendorId)
        {
            return DeviceElements().Exists(d => String.Equals(StoreXml.GetAttribute(d, "vendorID"), vendorId, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Selects the vendor whose devices the device cursor walks ("" = all vendors).
        /// </summary>
        public void SelectVendor(string vendorId)
        {
            selectedVendor = vendorId ?? String.Empty;
            currentDevice = null;
        }

        #endregion

        #region Devices

        /// <returns>The first device of the selected vendor, null when there is none.</returns>
        public DeviceEntry GetFirstDevice()
        {
            currentDevice = NextOfVendor(DeviceElements(), 0);
            return ReadDevice(currentDevice);
        }

        /// <returns>The next device of the selected vendor, null at the end.</returns>
        public DeviceEntry GetNextDevice()
        {
            if (currentDevice == null)
                return null;
            List<XmlElement> devices = DeviceElements();
            currentDevice = NextOfVendor(devices, devices.IndexOf(currentDevice) + 1);
            return ReadDevice(currentDevice);
        }

        /// <summary>
        /// The device with a guid, null when unknown.
        /// </summary>
        public DeviceEntry GetDevice(string deviceId)
        {
            return ReadDevice(DeviceElements().Find(d => SameId(d, deviceId)));
        }

        /// <summary>
        /// Adds a device to the catalogue.
        /// </summary>
        public void AddNewDevice(DeviceEntry device)
        {
            if (device == null)
                return;
            XmlElement element = document.CreateElement(DeviceTag);
            element.SetAttribute("id", device.DeviceId ?? String.Empty);
            element.SetAttribute("vendorID", device.VendorId ?? String.Empty);
            element.SetAttribute("originalDeviceID", device.OriginalDeviceId ?? String.Empty);
            element.SetAttribute("hardwareId", device.HardwareId ?? String.Empty);
            element.SetAttribute("description", device.DeviceDescr ?? String.Empty);
            element.SetAttribute("deviceCategory", device.DeviceCategory.ToString());
            element.SetAttribute("serial", device.Serial ?? String.Empty);
            element.SetAttribute("ports", device.DevicePorts ?? String.Empty);
            document.DocumentElement.AppendChild(element);
        }

        /// <summary>
        /// Removes the device with a guid.
        /// </summary>
        public void DeleteDevice(string deviceId)
        {
            XmlElement element = DeviceElements().Find(d => SameId(d, deviceId));
            if (element == null)
                return;
            if (element == currentDevice)
                currentDevice = null;
            element.ParentNode.RemoveChild(element);
        }

        #endregion

        #region Public Methods

        public override void Reload()
        {
            base.Reload();
            currentVendor = null;
            currentDevice = null;
        }

        #endregion

        #region Protected Methods

        protected override string RootName
        {
            get { return "Devices"; }
        }

        #endregion

        #region Private Methods

        private List<XmlElement> DeviceElements()
        {
            return StoreXml.Children(document.DocumentElement, DeviceTag);
        }

        private XmlElement NextOfVendor(List<XmlElement> devices, int start)
        {
            for (int i = start; i < devices.Count; i++)
                if (selectedVendor.Length == 0 ||
                    String.Equals(StoreXml.GetAttribute(devices[i], "vendorID"), selectedVendor, StringComparison.OrdinalIgnoreCase))
                    return devices[i];
            return null;
        }

        /// <summary>
        /// True when the element has the id; a device's guid matches in either of its forms (with
        /// dashes, or the 32 digits that the policies keep).
        /// </summary>
        private static bool SameId(XmlElement element, string id)
        {
            string own = StoreXml.GetAttribute(element, "id");
            Guid ownGuid, idGuid;
            if (Guid.TryParse(own, out ownGuid) && Guid.TryParse(id, out idGuid))
                return ownGuid == idGuid;
            return String.Equals(own, id, StringComparison.OrdinalIgnoreCase);
        }

        private static VendorEntry ReadVendor(XmlElement element)
        {
            if (element == null)
                return null;
            VendorEntry vendor = new VendorEntry();
            vendor.VendorId = StoreXml.GetAttribute(element, "id");
            vendor.VendorName = StoreXml.GetAttribute(element, "name");
            return vendor;
        }

        private static DeviceEntry ReadDevice(XmlElement element)
        {
            if (element == null)
                return null;
            DeviceEntry device = new DeviceEntry();
            device.DeviceId = StoreXml.GetAttribute(element, "id");
            device.VendorId = StoreXml.GetAttribute(element, "vendorID");
            device.OriginalDeviceId = StoreXml.GetAttribute(element, "originalDeviceID");
            device.HardwareId = StoreXml.GetAttribute(element, "hardwareId");
            device.DeviceDescr = StoreXml.GetAttribute(element, "description");
            device.DeviceCategory = StoreXml.ToInt(StoreXml.GetAttribute(element, "deviceCategory"));
            device.Serial = StoreXml.GetAttribute(element, "serial");
            device.DevicePorts = StoreXml.GetAttribute(element, "ports");
            return device;
        }

        #endregion
    }
}
