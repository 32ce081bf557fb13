using System;
using System.Collections.Generic;
namespace DeviceScan
{
    /// <summary>
    /// This represents a ROW IN A LIST VIEW ITEM IN THE COMPUTER LIST VIEW CONTROL
    /// DEFINES HOW TO StORE DATA AND HOW TO CREATE A LIST VIEW ITEM FOR A COMPUTER
    /// </summary>
    public class ComputerRow
    {
        /// <summary>
        /// Field slots: 0 name, 1 user, 2 protected, 3 devices, 4 connected devices, 5 state, 6
        /// error, 7 version, 8 build number, 9 risk level.
        /// </summary>
        const int fieldsCount = 10;
        object[] fields;
        /// <summary>
        /// Maps a column's enum value to a field slot and is shared by every row. Slot 4 backs
        /// several columns and slot 9 is reached through column 6. A column value of 10 or more
        /// throws.
        /// </summary>
        public static int[] fieldsOrderCriteria;

        /// <summary>
        /// Once the devices are loaded to a computer, the devices will be store in the
        /// this list. The devices column data is stored in the DeviceRow class.
        /// </summary>
        public List<DeviceRow> DevicesList
        {
            get { return devicesList; }
            set { devicesList = value; }
        }
        private List<DeviceRow> devicesList = new List<DeviceRow>();

        /// <summary>
        /// Initializes the entries for the list view item in the computer list view control
        /// </summary>
        public ComputerRow()
        {
            // Defaults must match the property casts: ints in slots 3, 4, 5 and 9, strings
            // elsewhere. Otherwise the getters throw InvalidCastException.
            fields = new object[fieldsCount]{"", "", "No", 0, 0, 0, "", "", "", 0};
            // Assigned only while still null, so a mapping set before the first row is built is
            // kept.
            if (fieldsOrderCriteria == null)
                fieldsOrderCriteria = new int[10]{0,1,2,3,4,4,9,4,4,4};
        }

        /// <summary>
        /// Returns the Object corresponding to the column from the specified list view
        /// data for sorting on the criteria.
        /// </summary>
        public object GetColumnOrderCriteria(ComputersColumn computerColumn)
        {
            // The state text comes first, so rows group by state name and then by computer name.
            // For example, state text "A" and name "PC1" give "APC1".
            if (computerColumn == ComputersColumn.ComputerName)
                return this.State.ToString() + this.ComputerName; // combine so that we sort on state first and then the ComputerName
            if(computerColumn == ComputersColumn.Version)
            {
                // Version "0" sorts as empty. Otherwise the key is "5.1 (200)" for version 5.1 and
                // build 200.
                if(this.Version == "0")
                    return "";
                else
                    return String.Format("{0} ({1})", this.Version, this.BuildNumber);
            }
            return fields[fieldsOrderCriteria[(int)computerColumn]];
        }

        public string GetColumnText(ComputersColumn computerColumn)
        {
            if (computerColumn == ComputersColumn.Version)
            {
                // Here a blank or whitespace-only version also shows as empty text, not only "0".
                if(this.Version == "0" || this.Version.Trim() == "")
                    return "";
                else
                    return String.Format("{0} ({1})", this.Version, this.BuildNumber);
            }
            // Every other column shows its mapped slot through ToString.
            return fields[fieldsOrderCriteria[(int)computerColumn]].ToString();
        }

        public string ComputerName
        {
            get { return (string)fields[0]; }
            set { fields[0] = value; }
        }
        public string User
        {
            get { return (string)fields[1]; }
            set { fields[1] = value; }
        }
        public string Protected
        {
            get { return (string)fields[2]; }
            set { fields[2] = value; }
        }
        public int Devices
        {
            get { return (int)fields[3]; }
            set { fields[3] = value; }
        }
        public int ConnectedDevs
        {
            get { return (int)fields[4]; }
            set { fields[4] = value; }
        }
        public ComputerState State
        {
            get { return (ComputerState)fields[5]; }
            set { fields[5] = value; }
        }
        public string Error
        {
            get { return (string)fields[6]; }
            set { fields[6] = value; }
        }
        public string Version
        {
            get { return (string)fields[7]; }
            set { fields[7] = value; }
        }
        public string BuildNumber
        {
            get { return (string)fields[8]; }
            set { fields[8] = value; }
        }
        public int RiskLevel
        {
            get { return (int)fields[9]; }
            set { fields[9] = value; }
        }
    }
}
