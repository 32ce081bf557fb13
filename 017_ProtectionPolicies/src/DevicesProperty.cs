/*
 * Shows a read-only summary of one device. On Shown it puts the icon chosen by ImageIndex and the
 * Description into the header, looks up the vendor name through Devices, and fills the text box
 * from a localized format string loaded in the constructor. Devices, DeviceRow, ImageIndex and
 * Description must all be set before the form is shown.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CommonUtils.PropertyPage;
using ESECCrmi;
using ESECCrmi.DeviceData;

namespace ProtectionPolicies
{
    public partial class DevicesProperty : PropertyPageBase
    {
        private Devices devices;        
        private DeviceRow deviceRow;
        private int imageIndex;
        private string description;

        public Devices Devices
        {
            get { return this.devices; }
            set { this.devices = value; }
        }

        public DeviceRow DeviceRow
        {
            get { return deviceRow; }
            set { deviceRow = value; }
        }
        public int ImageIndex
        {
            get { return imageIndex; }
            set { imageIndex = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        private string mask = "";        

        public DevicesProperty()
            : base()
        {
            this.InitializeComponent();

            ModuleStrings ms = new ModuleStrings();

            ms.SetModule("idProtectionPolicies");
            // This is a composite format string with placeholders {0} to {4}. Shown fills them in
            // order with the hardware id, product id, vendor id, vendor name and serial list.
            mask = ms.GetString("IDS_DeviceInformation");
        }

        private void DevicesProperty_Shown(object sender, EventArgs e)
        {
            // ImageIndex must be 0 to 9, matching the ten icons in devicesIcons, or the indexer
            // throws.
            propertyPageHeader1.Image = devicesIcons.Images[imageIndex];
            propertyPageHeader1.Title = description;

            string vendorName = "";
            VendorEntry entry = devices.GetVendor(deviceRow.VendorId);
            if (entry != null)
            {
                vendorName = entry.VendorName;
            }

            // A missing vendor leaves the name empty. Serials are joined with a comma and space,
            // so ["A1","B2"] shows as "A1, B2".
            edInfo.Text = string.Format(mask, deviceRow.HardwareId, deviceRow.ProductId, deviceRow.VendorId, vendorName, string.Join(", ", deviceRow.Serials));
            edInfo.DeselectAll();            
        }                      
    }
}
