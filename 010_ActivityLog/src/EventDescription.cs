/*
 * Turns one activity-log DataRow into a full, localized text describing the event.
 * FormatEventDescription reads MESSAGE_TYPE, builds the per-type format templates from the module
 * string table on its first call, and hands the row to a formatter that fills the matching
 * template with column values. Device category and port names come from two static lookup tables
 * that callers fill from DataTables through InitializeDeviceCategories and InitializePorts, and
 * IsInitialized reports whether both hold entries. An id missing from a lookup prints as empty
 * text, while null or blank string columns print as the NotAvailable resource.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using ESECCrmi;
using System.Reflection;

namespace ActivityLog
{
    internal class EventDescription
    {
        /// <summary>
        /// Template text per event type, filled once by InitializeEventsDescriptions; it stays null
        /// until FormatEventDescription is first called.
        /// </summary>
        private static Dictionary<EventsTypes, string> eventsDescriptions;
        /// <summary>
        /// Category id to display name, filled by InitializeDeviceCategories and read by
        /// GetCategoryName.
        /// </summary>
        private static Dictionary<int, string> deviceCategories = new Dictionary<int,string>();
        private static Dictionary<int, string> connectionPorts = new Dictionary<int, string>();

        /// <summary>
        /// Bit values read from the REQUESTED_ACCESS column; only FormatAccessMask turns them into
        /// text, testing each flag on its own so several can be set at once.
        /// </summary>
        [Flags]
        enum AccessMask
        {
            Read = 0x0001,
            Write = 0x0002,
            Append = 0x0004,
            ReadExtended = 0x0008,
            WriteExtended = 0x0010,
            Execute = 0x0020,
            DeleteSubFolders = 0x0040,
            ReadAttributes = 0x0080,
            WriteAttributes = 0x0100,
            Delete = 0x00010000,
            ReadPermissions = 0x00020000,
            ChangePermissions = 0x00040000,
            TakeOwnership = 0x00080000,
        }

        /// <summary>
        /// The per-type formatters index eventsDescriptions directly, so the template table must be
        /// built before the switch runs.
        /// </summary>
        public static string FormatEventDescription(DataRow row)
        {
            InitializeEventsDescriptions();
            EventsTypes type = (EventsTypes)row["MESSAGE_TYPE"];
            switch (type)
            {
                case EventsTypes.AgentServiceStart:
                    return FormatAgentStartEvent(row);
                case EventsTypes.AgentServiceStop:
                    return FormatAgentStopEvent(row);
                case EventsTypes.AgentServiceStopError:
                    return FormatAgentStopWithErrorEvent(row);
                case EventsTypes.AgentServiceStopShutdown:
                    return FormatAgentStopShutdownEvent(row);
                case EventsTypes.ReadOnlyAccessAllowed:
                case EventsTypes.ReadOnlyAccessDenied:
                case EventsTypes.FullAccessAllowed:
                case EventsTypes.FullAccessDenied:
                    // All four access types share one formatter and differ only in the template
                    // passed, so they show the same fields with different wording.
                    return FormatAccessEvent(row, eventsDescriptions[type]);
                case EventsTypes.DeviceConnected:
                    return FormatDeviceConnectedEvent(row);
                case EventsTypes.DeviceDisconnected:
                    return FormatDeviceDisconnectedEvent(row);
                case EventsTypes.InvalidPassword:
                    return FormatInvalidPasswordEvent(row);
                case EventsTypes.EncryptedDeviceMounted:
                    return FormatEncryptedDeviceMountedEvent(row);
            }
            // Reached only for types outside the switch; such a type also has no key in
            // eventsDescriptions, so the indexer throws KeyNotFoundException.
            return eventsDescriptions[type];
        }

        /// <summary>
        /// True only when both lookup tables hold at least one entry; an empty DataTable passed to
        /// either initializer leaves this false.
        /// </summary>
        public static bool IsInitialized()
        {
            return deviceCategories != null &&
                deviceCategories.Count > 0 &&
                connectionPorts != null &&
                connectionPorts.Count > 0;
        }

        /// <summary>
        /// Adds to the existing table without clearing it, so calling this twice with the same ids
        /// fails every row the second time.
        /// </summary>
        public static void InitializeDeviceCategories(DataTable table)
        {
            if (deviceCategories == null)
                deviceCategories = new Dictionary<int, string>();

            for (int i = 0; i < table.Rows.Count; i++)
            {
                // Each row is handled on its own: a wrong column type, a null cell or a duplicate
                // id throws and that row is skipped silently. With duplicates the first name read
                // for an id is the one kept.
                try
                {
                    int id = (int)table.Rows[i]["ID"];
                    string name = (string)table.Rows[i]["CATEGORY_NAME"];
                    deviceCategories.Add(id, name);
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// Works like InitializeDeviceCategories but reads PORT_NAME; a duplicate id or a bad row
        /// is skipped and the first name for an id wins.
        /// </summary>
        public static void InitializePorts(DataTable table)
        {
            if (connectionPorts == null)
                connectionPorts = new Dictionary<int, string>();

            for (int i = 0; i < table.Rows.Count; i++)
            {
                try
                {
                    int id = (int)table.Rows[i]["ID"];
                    string name = (string)table.Rows[i]["PORT_NAME"];
                    connectionPorts.Add(id, name);
                }
                catch (Exception)
                { }
            }
        }

        static private string FormatAgentStartEvent(DataRow row)
        {
            return eventsDescriptions[EventsTypes.AgentServiceStart];
        }

        static private string FormatAgentStopEvent(DataRow row)
        {
            return eventsDescriptions[EventsTypes.AgentServiceStop];
        }

        /// <summary>
        /// The template is still run through string.Format with one argument, an empty string, so a
        /// {0} in it prints as nothing.
        /// </summary>
        static private string FormatAgentStopWithErrorEvent(DataRow row)
        {
            string reason = "";
            return string.Format(eventsDescriptions[EventsTypes.AgentServiceStopError], reason);
        }

        /// <summary>
        /// A null MESSAGE_TIMESTAMP and a stored DateTime.MinValue both print as the NotAvailable
        /// text; any other value prints through DateTime.ToString in the current culture.
        /// </summary>
        static private string FormatAgentStopShutdownEvent(DataRow row)
        {
            DateTime timestamp = DateTime.MinValue;
            if (!row.IsNull("MESSAGE_TIMESTAMP"))
                timestamp = (DateTime)row["MESSAGE_TIMESTAMP"];

            return string.Format(eventsDescriptions[EventsTypes.AgentServiceStopShutdown],
                (timestamp != DateTime.MinValue ? timestamp.ToString() : Properties.Resources.NotAvailable));

        }

        /// <summary>
        /// Fills the access template, which takes indexes 0 to 12: user, product, file lines,
        /// device description, category name, class, port name, vendor, product id, serial,
        /// application, process id and access rights.
        /// </summary>
        static private string FormatAccessEvent(DataRow row, string format)
        {
            string username = GetRowStringValue(row, "USERNAME");
            string computer = GetRowStringValue(row, "COMPUTER_NAME");
            string product = GetRowStringValue(row, "PRODUCT_NAME");
            string devicePath = GetRowStringValue(row, "DEVICE_PATH");
            string realType = GetRowStringValue(row, "REAL_FILE_TYPE");
            string contentMatch = GetRowStringValue(row, "CONTENT_MATCH");
            string deviceLargeFile = GetRowStringValue(row, "LARGE_FILE");
            string deviceDescription = GetRowStringValue(row, "DEVICE_DESCR");
            // GetRowIntValue gives 0 for a null cell, so a missing category or port turns into an
            // empty name unless the lookup table holds id 0.
            int deviceCategory = GetRowIntValue(row, "ESEC_CATEGORY_ID");
            string deviceClass = GetRowStringValue(row, "CLASS_NAME");
            int connectionPort = GetRowIntValue(row, "CONN_PORT");
            string vendor = GetRowStringValue(row, "VENDOR_NAME");
            string prodId = GetRowStringValue(row, "PROD_ID");
            string serialNumber = GetRowStringValue(row, "PRODUCT_SERIAL");
            string applicationName = GetRowStringValue(row, "APPLICATION_NAME");
            int pid = GetRowIntValue(row, "PROCESS_ID");
            // A null REQUESTED_ACCESS becomes 0, which FormatAccessMask turns into an empty
            // string.
            AccessMask accessMask = (AccessMask)GetRowIntValue(row, "REQUESTED_ACCESS");


            // The file path line always appears; the optional lines below are added only when
            // their value is not the NotAvailable text, each on a new line indented by eight
            // spaces.
            string filePath = string.Format(Properties.Resources.FilePathEventDescription, devicePath);
            string fileOptionals = filePath;
            if (realType != Properties.Resources.NotAvailable)
                fileOptionals += "\r\n        " + string.Format(Properties.Resources.RealFileTypeEventDescription, realType);
            if (contentMatch != Properties.Resources.NotAvailable)
                fileOptionals += "\r\n        " + string.Format(Properties.Resources.ContentMatchEventDescription, contentMatch);
            // Only whether LARGE_FILE holds a non-blank value matters; its content is not printed,
            // and a fixed large-file resource is shown in its place.
            if (deviceLargeFile != Properties.Resources.NotAvailable)
                fileOptionals += "\r\n        " + string.Format(Properties.Resources.FileSizeEventDescription, Properties.Resources.LargeFileEventDescription);


            // With devicePath "E:\a.txt" and every optional column null, placeholder {2} receives
            // just the formatted path line.
            string result = string.Format(format, username, product, fileOptionals, deviceDescription,
                GetCategoryName(deviceCategory), deviceClass,
                GetPortName(connectionPort), vendor, prodId, serialNumber,
                applicationName, pid,
                FormatAccessMask(accessMask));

            return result;

        }

        /// <summary>
        /// Returns an empty string when the id is not in the table, so an event can still be
        /// described before InitializeDeviceCategories has run.
        /// </summary>
        private static string GetCategoryName(int category)
        {
            if (deviceCategories != null &&
                deviceCategories.ContainsKey(category))
                return deviceCategories[category];

            return "";
        }

        private static string GetPortName(int port)
        {
            if (connectionPorts != null &&
                connectionPorts.ContainsKey(port))
                return connectionPorts[port];

            return "";
        }

        /// <summary>
        /// Shared by the connect, disconnect, invalid-password and encrypted-mount events; the
        /// template takes indexes 0 to 8, from user through serial number, with no file or process
        /// fields.
        /// </summary>
        static private string FormatConnectivityEvent(DataRow row, string format)
        {
            string username = GetRowStringValue(row, "USERNAME");
            string product = GetRowStringValue(row, "PRODUCT_NAME");
            string deviceDescription = GetRowStringValue(row, "DEVICE_DESCR");
            int deviceCategory = GetRowIntValue(row, "ESEC_CATEGORY_ID");
            string deviceClass = GetRowStringValue(row, "CLASS_NAME");
            int connectionPort = GetRowIntValue(row, "CONN_PORT");
            string vendor = GetRowStringValue(row, "VENDOR_NAME");
            string prodId = GetRowStringValue(row, "PROD_ID");
            string serialNumber = GetRowStringValue(row, "PRODUCT_SERIAL");

            string result = string.Format(format, username, product, deviceDescription,
                GetCategoryName(deviceCategory), deviceClass,
                GetPortName(connectionPort), vendor, prodId, serialNumber);
            return result;

        }

        static private string FormatDeviceConnectedEvent(DataRow row)
        {
            return FormatConnectivityEvent(row, eventsDescriptions[EventsTypes.DeviceConnected]);
        }

        static private string FormatDeviceDisconnectedEvent(DataRow row)
        {
            return FormatConnectivityEvent(row, eventsDescriptions[EventsTypes.DeviceDisconnected]);
        }

        static private string FormatInvalidPasswordEvent(DataRow row)
        {
            return FormatConnectivityEvent(row, eventsDescriptions[EventsTypes.InvalidPassword]);
        }

        static private string FormatEncryptedDeviceMountedEvent(DataRow row)
        {
            return FormatConnectivityEvent(row, eventsDescriptions[EventsTypes.EncryptedDeviceMounted]);
        }

        /// <summary>
        /// Lists the set flags in a fixed order: execute, then the read rights, write rights,
        /// delete rights and permission rights. The order does not follow the bit values.
        /// </summary>
        static private string FormatAccessMask(AccessMask accessMask)
        {
            string result = "";

            // Every name gets a trailing ", " and the separator left after the last name is
            // stripped on return. For example, 0x0021 (Read and Execute) gives the execute text,
            // then the read text.
            if ((accessMask & AccessMask.Execute) == AccessMask.Execute)
                result += Properties.Resources.AccessMaskTraverseExecute + ", ";
            if ((accessMask & AccessMask.Read) == AccessMask.Read)
                result += Properties.Resources.AccessMaskListRead + ", ";
            if ((accessMask & AccessMask.ReadAttributes) == AccessMask.ReadAttributes)
                result += Properties.Resources.AccessMaskReadAttributes + ", ";
            if ((accessMask & AccessMask.ReadExtended) == AccessMask.ReadExtended)
                result += Properties.Resources.AccessMaskReadExtended + ", ";
            if ((accessMask & AccessMask.Write) == AccessMask.Write)
                result += Properties.Resources.AccessMaskCreateWrite + ", ";
            if ((accessMask & AccessMask.Append) == AccessMask.Append)
                result += Properties.Resources.AccessMaskCreateAppend + ", ";
            if ((accessMask & AccessMask.WriteAttributes) == AccessMask.WriteAttributes)
                result += Properties.Resources.AccessMaskWriteAttributes + ", ";
            if ((accessMask & AccessMask.WriteExtended) == AccessMask.WriteExtended)
                result += Properties.Resources.AccessMaskWriteExtended + ", ";
            if ((accessMask & AccessMask.DeleteSubFolders) == AccessMask.DeleteSubFolders)
                result += Properties.Resources.AccessMaskDeleteSubfolders + ", ";
            if ((accessMask & AccessMask.Delete) == AccessMask.Delete)
                result += Properties.Resources.AccessMaskDelete + ", ";
            if ((accessMask & AccessMask.ReadPermissions) == AccessMask.ReadPermissions)
                result += Properties.Resources.AccessMaskReadPermissions + ", ";
            if ((accessMask & AccessMask.ChangePermissions) == AccessMask.ChangePermissions)
                result += Properties.Resources.AccessMaskChangePermissions + ", ";
            if ((accessMask & AccessMask.TakeOwnership) == AccessMask.TakeOwnership)
                result += Properties.Resources.AccessMaskTakeOwnership + ", ";

            // Trim removes any run of comma and space characters at both ends, not just the final
            // ", "; a mask with no known bits set returns "".
            return result.Trim(", ".ToCharArray());
        }

        /// <summary>
        /// Trims surrounding whitespace, so a cell holding only spaces also counts as not
        /// available; non-string cells are turned into text through ToString.
        /// </summary>
        static private string GetRowStringValue(DataRow row, string columnName)
        {
            // in case of NULLs or empty strings return the "not available" string
            if (row.IsNull(columnName))
                return Properties.Resources.NotAvailable;
            string result = row[columnName].ToString().Trim();
            if (result.Length == 0)
                return Properties.Resources.NotAvailable;

            return result;
        }

        /// <summary>
        /// A null cell gives 0. Any other value is unboxed straight to int, so the column must hold
        /// Int32 values or the cast throws.
        /// </summary>
        static private int GetRowIntValue(DataRow row, string columnName)
        {
            if (row.IsNull(columnName))
                return 0;

            return (int)row[columnName];
        }

        /// <summary>
        /// Builds the template table only on the first call; once it is non-null, later calls
        /// return at once.
        /// </summary>
        static private void InitializeEventsDescriptions()
        {
            if (eventsDescriptions != null)
                return;

            ModuleStrings strings = new ModuleStrings();
            eventsDescriptions = new Dictionary<EventsTypes, string>();
            // The short product name replaces "[PRODUCT_NAME]" only in the four agent service
            // templates.
            string productName = new ESECCrmi.Branding().GetProperty("ProductNameShort");

            strings.SetModule("idBrowser");
            eventsDescriptions.Add(EventsTypes.AgentServiceStart,
                strings.GetString("IDS_Event1000").Replace("[PRODUCT_NAME]", productName));
            eventsDescriptions.Add(EventsTypes.AgentServiceStop,
                strings.GetString("IDS_Event1001").Replace("[PRODUCT_NAME]", productName));
            eventsDescriptions.Add(EventsTypes.AgentServiceStopShutdown,
                strings.GetString("IDS_Event1002").Replace("[PRODUCT_NAME]", productName));
            eventsDescriptions.Add(EventsTypes.AgentServiceStopError,
                strings.GetString("IDS_Event1003").Replace("[PRODUCT_NAME]", productName));

            // The access, connectivity and password templates are stored as read and keep their
            // placeholders for string.Format in the formatters above.
            eventsDescriptions.Add(EventsTypes.ReadOnlyAccessAllowed, strings.GetString("IDS_Event2000"));
            eventsDescriptions.Add(EventsTypes.ReadOnlyAccessDenied, strings.GetString("IDS_Event2001"));

            eventsDescriptions.Add(EventsTypes.FullAccessAllowed, strings.GetString("IDS_Event2002"));
            eventsDescriptions.Add(EventsTypes.FullAccessDenied, strings.GetString("IDS_Event2003"));

            eventsDescriptions.Add(EventsTypes.DeviceConnected, strings.GetString("IDS_Event3000"));
            eventsDescriptions.Add(EventsTypes.DeviceDisconnected, strings.GetString("IDS_Event3001"));

            eventsDescriptions.Add(EventsTypes.InvalidPassword, strings.GetString("IDS_Event4000"));
            eventsDescriptions.Add(EventsTypes.EncryptedDeviceMounted, strings.GetString("IDS_Event4001"));
        }
    }
}
