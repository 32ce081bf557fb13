using System;

namespace LogsBrowser
{
    /// <summary>
    /// One event of the agents' log (a row of AGENT_LOGS with its device, product and vendor), as
    /// the events list shows it.
    /// </summary>
    internal class EventsRow
    {
        public int Id = 0;
        public string DeviceDescription = "";
        public DateTime Timestamp = DateTime.MinValue;
        public int MessageType = 0;
        public int CategoryId = -1;
        public string Computer = "";
        public string Username = "";
        public string DevicePath = "";
        public string RealFileType = "";
        public string ContentMatch = "";
        public bool LargeFile = false;
        public string ApplicationName = "";
        public int ProcessId = 0;
        public int ConnPort = -1;
        public string ProductId = "";
        public string ProductName = "";
        public string ProductSerial = "";
        public string VendorName = "";
        public string ClassName = "";
        public ResourceStructures.DeviceCategories DeviceType = ResourceStructures.DeviceCategories.OtherDevices;
        public int RequestedAccess = 0;

        /// <summary>
        /// The text of a column of the events list; "" when the event has no value for it. The
        /// event type, category and port columns are looked up by the list itself.
        /// </summary>
        public string GetColumnText(DeviceChildColumn column)
        {
            switch (column)
            {
                case DeviceChildColumn.Device:
                    return DeviceDescription;
                case DeviceChildColumn.Time:
                    return Timestamp.ToString();
                case DeviceChildColumn.Computer:
                    return Computer;
                case DeviceChildColumn.Username:
                    return Username;
                case DeviceChildColumn.DevicePath:
                    return DevicePath;
                case DeviceChildColumn.AppName:
                    return ApplicationName;
                case DeviceChildColumn.ProcessId:
                    // no process (PROCESS_ID is NULL) leaves 0
                    return ProcessId == 0 ? "" : ProcessId.ToString();
                case DeviceChildColumn.ProductId:
                    return ProductId;
                case DeviceChildColumn.ProductName:
                    return ProductName;
                case DeviceChildColumn.ProductSerial:
                    return ProductSerial;
                case DeviceChildColumn.Vendor:
                    return VendorName;
                case DeviceChildColumn.RealFileType:
                    return RealFileType;
            }
            return "";
        }
    }
}
