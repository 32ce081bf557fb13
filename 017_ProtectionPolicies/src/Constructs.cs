/*
 * Holds the data behind one row of a checked-device list. VendorData is a plain pair of vendor
 * fields. DeviceDataChecked keeps its column values in a five-slot object array that is indexed by
 * casting a DeviceCheckedColumn to int. LoadFromDeviceRow fills an instance from a DeviceRow,
 * merging serials from a shared Devices store with the row's own serials and recording which
 * positions are selected. UpdateSerialDescription turns those positions into the summary text.
 * GetColumnText and GetColumnOrderCriteria read the array for display and sorting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ESECCrmi;
using ESECCrmi.DeviceData;

namespace ProtectionPolicies
{
    public class VendorData
    {
        public string VendorId, VendorName;

        public VendorData() { }
    }

    public class DeviceDataChecked
    {
        /// <summary>
        /// One Devices instance is shared by every DeviceDataChecked and is created by the first
        /// constructor call. LoadFromDeviceRow reads from it.
        /// </summary>
        static ESECCrmi.DeviceData.Devices devices;

        public bool CheckedDevice;
        public string GuidString;
        private List<string> serials, importedSerials;
        private List<int> selectedSerials;
        string hardwareId;

        /// <summary>
        /// Slot 0 is the description, 1 the category as an int, 2 the product id, 3 the serial
        /// summary and 4 the vendor id. This order has to match the numeric values of
        /// DeviceCheckedColumn, because the column methods index by those values.
        /// </summary>
        object[] items;

        public DeviceDataChecked()
        {
            items = new object[] { "", 1, "", Properties.Resources.AllTheSerials, "" };
            selectedSerials = new List<int>();
            serials = new List<string>();
            importedSerials = new List<string>();

            if (devices == null)
                devices = new ESECCrmi.DeviceData.Devices();
        }

        public string Description
        {
            set
            {
                items[0] = value;
            }
            get
            {
                return (string)items[0];
            }
        }

        public string VendorId
        {
            set
            {
                items[4] = value;
            }
            get
            {
                return (string)items[4];
            }
        }

        public string ProductId
        {
            set
            {
                items[2] = value;
            }
            get
            {
                return (string)items[2];
            }

        }

        public int DeviceCategory
        {
            set
            {
                items[1] = value;
            }
            get
            {
                return (int)items[1];
            }

        }

        public string DeviceCategoryDesc
        {
            get
            {
                return ResourceStructures.deviceCategoryNames[(ResourceStructures.DeviceCategories)DeviceCategory];
            }

        }

        public List<string> Serials
        {
            get
            {
                return serials;
            }
            set
            {
                serials = value;
            }

        }

        public List<string> ImportedSerials
        {
            get
            {
                return importedSerials;
            }
            set
            {
                importedSerials = value;
            }
        }

        public List<int> SelectedSerials
        {
            get
            {
                return selectedSerials;
            }
            set
            {
                selectedSerials = value;
            }
        }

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

        /// <summary>
        /// Joins the serials at the selected positions with ", ". For example, Serials [A,B,C] with
        /// SelectedSerials [0,2] gives "A, C". With no selection the text becomes AllTheSerials.
        /// Text over 250 characters is cut to 247 characters plus "...", so the result is at most
        /// 250 characters.
        /// </summary>
        public void UpdateSerialDescription()
        {
            string descriptionSerials = "";

            for (int i = 0; i < selectedSerials.Count; i++)
            {
                descriptionSerials += serials[selectedSerials[i]] + ", ";
            }

            // Removes the trailing ", " left by the loop.
            if (descriptionSerials.Length > 2)
                descriptionSerials = descriptionSerials.Substring(0, descriptionSerials.Length - 2);
            else if (descriptionSerials == "")
                descriptionSerials = Properties.Resources.AllTheSerials;

            if (descriptionSerials.Length > 250)
                descriptionSerials = descriptionSerials.Substring(0, 247) + "...";

            items[3] = descriptionSerials;
        }

        public static void LoadFromDeviceRow(DeviceDataChecked ddc, DeviceRow dr)
        {
            ddc.Description = dr.Description;
            ddc.DeviceCategory = dr.DeviceCategory;
            ddc.GuidString = dr.GuidString;
            ddc.ProductId = dr.ProductId;
            ddc.VendorId = dr.VendorId;
            ddc.HardwareId = dr.HardwareId;

            // The stored entry keeps its serials as one semicolon-separated string. A blank string
            // adds nothing.
            DeviceEntry de = devices.GetDevice(dr.GuidString);

            if (de != null && de.Serial.Trim() != "")
                ddc.Serials.AddRange(de.Serial.Split(';'));

            // Row serials are appended only when they are not already present. Selection then
            // marks every position whose serial appears in the row. For example, a stored "A;B"
            // and a row [B,C] give Serials [A,B,C] and SelectedSerials [1,2].
            for (int i = 0; i < dr.Serials.Count; i++)
            {
                if (!ddc.Serials.Contains(dr.Serials[i]))
                    ddc.Serials.Add(dr.Serials[i]);
            }

            for (int i = 0; i < ddc.Serials.Count; i++)
            {
                if (dr.Serials.Contains(ddc.Serials[i]))
                    ddc.SelectedSerials.Add(i);
            }
        }

        public string GetColumnText(DeviceCheckedColumn deviceColumn)
        {
            // Slot 1 holds an int, so it is replaced by its description text. The other slots are
            // cast straight to string.
            if (deviceColumn == DeviceCheckedColumn.DeviceCategory)
                return DeviceCategoryDesc;
            return (string)items[(int)deviceColumn];
        }

        public object GetColumnOrderCriteria(DeviceCheckedColumn deviceColumn)
        {
            // Returns the raw slot value, so the category column sorts by its number rather than
            // its name.
            return items[(int)deviceColumn];
        }
    }
}
