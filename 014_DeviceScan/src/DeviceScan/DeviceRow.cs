/*
 * Stores one device's values in a private object array, one slot per property, and turns them into
 * sort keys and display text for a device list. The static fieldsOrderCriteria maps a column's
 * numeric DevicesColumn value to a slot and is shared by every row. VendorName has no slot of its
 * own and is looked up from the static vendorsList by VendorId. Category and port are stored as
 * ints and shown through ResourceStructures description tables, and booleans are shown as
 * localized Yes/No.
 */
using System;
using System.Collections.Generic;
namespace DeviceScan
{
    /// <summary>
    /// DEFINES HOW TO CREATE A LIST VIEW ITEM FOR A DEVICE AND HANDLES SORTING ON A PARTICULAR
    /// COLUMN OF THE LIST VIEW
    /// </summary>
    public class DeviceRow
    {
        const int fieldsCount = 9;
        object[] fields;
        public DeviceRow()
        {
            // Slot types must match the property casts: slot 2 is bool, slots 3 and 4 are int, and
            // the rest are strings; a getter reading a slot of another type throws
            // InvalidCastException.
            fields = new object[fieldsCount] { "", "", false, 0, 0, "", "", "", "" };
            if (fieldsOrderCriteria == null) // if order criteria is created then no need to create this
                fieldsOrderCriteria = new int[fieldsCount] { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
        }

        /// <summary>
        /// The default is an identity mapping, so column N reads slot N; (int)column is used
        /// directly as the index.
        /// </summary>
        public static int[] fieldsOrderCriteria = null;
        /// <summary>
        /// Shared by all rows; a VendorId missing from it yields an empty vendor name rather than
        /// an error.
        /// </summary>
        public static Dictionary<String, String> vendorsList = new Dictionary<String, String>();

        /// <summary>
        /// Returns the Object corresponding to the column from the specified list view
        /// data for sorting on the criteria.
        /// </summary>
        public object GetColumnOrderCriteria(DevicesColumn computerColumn)
        {
            if (computerColumn == DevicesColumn.VendorName)
            {
                String vendorName = "";
                if (DeviceRow.vendorsList.ContainsKey(this.VendorId))
                {
                    vendorName = DeviceRow.vendorsList[this.VendorId];
                }
                return vendorName;
            }
            return fields[fieldsOrderCriteria[(int)computerColumn]];
        }
        public string GetColumnText(DevicesColumn computerColumn)
        {
            if (computerColumn == DevicesColumn.DeviceCategory)
            {
                // The stored int is cast to the category enum and used as the key into the
                // description table.
                return ResourceStructures.deviceCategoryDescriptions[(ResourceStructures.DeviceCategories)this.DeviceCategory];
            }
            else if (computerColumn == DevicesColumn.Port)
            {
                return ResourceStructures.portsDescriptions[(ResourceStructures.DevicePorts)this.Port];
            }
            else if (computerColumn == DevicesColumn.VendorName)
            {
                // Reuses the sort key so the displayed vendor text and the sort order always
                // agree.
                return (string)GetColumnOrderCriteria(computerColumn);
            }
            else
            {
                object fieldString = fields[fieldsOrderCriteria[(int)computerColumn]];
                // Connected is the only bool slot; it is shown as the Yes/No resource text instead
                // of True/False.
                if (fieldString is bool)
                {
                    if ((bool)fieldString)
                        return Properties.Resources.YesText;
                    else
                        return Properties.Resources.NoText;
                }
                else
                    return fieldString.ToString();
            }
        }
        public string DeviceName
        {
            get { return (string)fields[0]; }
            set { fields[0] = value; }
        }
        public string DeviceInfo
        {
            get { return (string)fields[1]; }
            set { fields[1] = value; }
        }
        public bool Connected
        {
            get { return (bool)fields[2]; }
            set { fields[2] = value; }
        }
        public int DeviceCategory
        {
            get { return (int)fields[3]; }
            set { fields[3] = value; }
        }
        public int Port
        {
            get { return (int)fields[4]; }
            set { fields[4] = value; }
        }
        public string VendorId
        {
            get { return (string)fields[5]; }
            set { fields[5] = value; }
        }
        public string ProductId
        {
            get { return (string)fields[6]; }
            set { fields[6] = value; }
        }
        public string Serial
        {
            get { return (string)fields[7]; }
            set { fields[7] = value; }
        }
        public string HardwareId
        {
            get { return (string)fields[8]; }
            set { fields[8] = value; }
        }
    }
}
