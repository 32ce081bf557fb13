using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommonUtils;
using ESECCrmi.DeviceData;
using ProtectionPolicies.Properties;

namespace ProtectionPolicies
{
    /// <summary>
    /// Asks for a device that is not in the device database yet: its description, vendor and
    /// product ids, hardware id and category. The caller adds it to the database on OK.
    /// </summary>
    public partial class NewDevice : Form
    {
        #region Fields

        /// <summary>
        /// Value of the hardware id field while it is not known.
        /// </summary>
        private const string UnknownHardwareId = "Unknown";

        #endregion

        #region Properties

        /// <summary>
        /// The device database, used to refuse a hardware id it already holds.
        /// </summary>
        public Devices Devices { get; set; }

        /// <summary>
        /// Category chosen, in the order of ResourceStructures.DeviceCategories.
        /// </summary>
        public int SelectedDeviceCategory { get; private set; }

        public string DeviceDescription { get; private set; }

        public string ProductId { get; private set; }

        public string VendorId { get; private set; }

        public string HardwareId { get; private set; }

        #endregion

        #region Constructor

        public NewDevice()
        {
            InitializeComponent();
            foreach (KeyValuePair<ResourceStructures.DeviceCategories, string> category in ResourceStructures.deviceCategoryNames)
            {
                cbCategory.Items.Add(category.Value);
            }
            tbHardwareId.Text = UnknownHardwareId;
        }

        #endregion

        #region Events

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (tbDescription.Text.Trim().Length == 0 || tbVendorId.Text.Trim().Length == 0 || cbCategory.SelectedIndex < 0)
            {
                MsgBox.Show(Resources.NewDeviceAllFieldsRequired, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            string hardwareId = tbHardwareId.Text.Trim();
            if (hardwareId.Length == 0)
            {
                MsgBox.Show(Resources.NewDeviceUnknownHardwareId, MessageBoxButtons.OK, MessageBoxIcon.Error);
                tbHardwareId.Text = UnknownHardwareId;
                return;
            }
            if (hardwareId != UnknownHardwareId && HardwareIdExists(hardwareId))
            {
                MsgBox.Show(Resources.NewDeviceExistingHardware, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            DeviceDescription = tbDescription.Text.Trim();
            VendorId = tbVendorId.Text.Trim();
            ProductId = tbProductId.Text.Trim();
            HardwareId = hardwareId;
            SelectedDeviceCategory = cbCategory.SelectedIndex;
            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion

        #region Private methods

        private bool HardwareIdExists(string hardwareId)
        {
            if (Devices == null)
            {
                return false;
            }
            Devices.SelectVendor("");
            for (DeviceEntry entry = Devices.GetFirstDevice(); entry != null; entry = Devices.GetNextDevice())
            {
                if (hardwareId.Equals(entry.HardwareId, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
