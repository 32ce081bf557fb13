/*
 * Keeps one computer's row for a sortable list. The six values sit in an object array, and typed
 * properties read and write fixed slots of it. A static table maps each ComputersColumn value to
 * the slot used for sorting and, for most columns, for display text. The first constructor fills
 * that table, and every row shares it. The scheduled column sorts by its DateTime slot but
 * displays its string slot, and the last update is stored as an OLE Automation date in a double.
 */
namespace ProtectionPolicies {
    using System;
    
    
    public class ComputerRow {
        
        private const int fieldsCount = 6;
        
        private ComputerState state;
        
        private bool deleted;
        
        /// <summary>
        /// Slots: 0 guid, 1 computer name, 2 up-to-date text, 3 last update as an OLE Automation
        /// date (double), 4 scheduled text, 5 scheduled DateTime. The constructor seeds each slot
        /// with a value of the type its getter casts to, so the casts succeed on a fresh row.
        /// </summary>
        private object[] fields;
        
        /// <summary>
        /// Indexed by (int)ComputersColumn and giving the fields slot: ComputerName→1, UpToDate→2,
        /// LastUpdate→3, SheduledAt→5. It is static and public, so all rows share it, and it is
        /// created only while it is still null.
        /// </summary>
        public static int[] fieldsOrderCriteria;
        
        public ComputerState State {
            get {
                return this.state;
            }
            set {
                this.state = value;
            }
        }
        
        public bool Deleted {
            get {
                return this.deleted;
            }
            set {
                this.deleted = value;
            }
        }
        
        public ComputerRow() {
            this.fields = new object[] {
                    "",
                    "",
                    "",
                    0D,
                    "",
                    System.DateTime.FromOADate(0)};
            if ((fieldsOrderCriteria == null)) {
                fieldsOrderCriteria = new int[] {
                        1,
                        2,
                        3,
                        5,
                        4,
                        4};
            }
        }
        
        /// <summary>
        /// Returns the raw slot value rather than text. Sorting by SheduledAt therefore compares
        /// the DateTime in slot 5, not the display string in slot 4.
        /// </summary>
        public object GetColumnOrderCriteria(ComputersColumn computerColumn) {
            return this.fields[fieldsOrderCriteria[((int)(computerColumn))]];
        }
        
        public string GetColumnText(ComputersColumn computerColumn) {
            if ((computerColumn == ComputersColumn.LastUpdate)) {
                // LastUpdate maps to slot 3, which holds a double. Zero, the constructor's
                // default, is shown as empty text instead of being converted to the OA base date.
                double lastUpdateOADate = ((double)(this.fields[fieldsOrderCriteria[((int)(computerColumn))]]));
                if ((lastUpdateOADate == 0)) {
                    return "";
                }
                else {
                    // The conversion uses the current culture's date format.
                    return System.DateTime.FromOADate(lastUpdateOADate).ToString();
                }
            }
            if ((computerColumn == ComputersColumn.SheduledAt)) {
                // Display reads the text slot 4, while GetColumnOrderCriteria sorts this column by
                // the DateTime in slot 5.
                return this.fields[4].ToString();
            }
            else {
                return this.fields[fieldsOrderCriteria[((int)(computerColumn))]].ToString();
            }
        }
        
        public string Guid {
            get {
                return ((string)(this.fields[0]));
            }
            set {
                this.fields[0] = value;
            }
        }
        
        public string ComputerName {
            get {
                return ((string)(this.fields[1]));
            }
            set {
                this.fields[1] = value;
            }
        }
        
        public string UpToDate {
            get {
                return ((string)(this.fields[2]));
            }
            set {
                this.fields[2] = value;
            }
        }
        
        public double LastUpdate {
            get {
                return ((double)(this.fields[3]));
            }
            set {
                this.fields[3] = value;
            }
        }
        
        public string SheduledFor {
            get {
                return ((string)(this.fields[4]));
            }
            set {
                this.fields[4] = value;
            }
        }
        
        public System.DateTime SheduledForNumeric {
            get {
                return ((System.DateTime)(this.fields[5]));
            }
            set {
                this.fields[5] = value;
            }
        }
    }
}
