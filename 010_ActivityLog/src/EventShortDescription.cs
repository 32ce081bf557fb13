/*
 * Builds a one-line summary of an activity-log DataRow, picking the wording by MESSAGE_TYPE. Each
 * event type maps to a formatter that reads a few columns (user, computer, product, device path)
 * and fills a resource template. Unlike the full description, it needs no lookup tables or
 * string-table setup, since every template comes straight from Properties.Resources. Null columns
 * become empty strings here, not the NotAvailable text.
 */
using System;
using System.Data;
using System.IO;
using ESECCrmi;

namespace ActivityLog
{
    internal class EventShortDescription
    {
        /// <summary>
        /// Any MESSAGE_TYPE outside the twelve listed cases gets an empty summary, not an
        /// exception.
        /// </summary>
        public static string FormatEventShortDescription(DataRow row)
        {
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
                    return FormatReadOnlyAccessAllowedEvent(row);
                case EventsTypes.ReadOnlyAccessDenied:
                    return FormatReadOnlyAccessDeniedEvent(row);
                case EventsTypes.FullAccessAllowed:
                    return FormatFullAccessAllowedEvent(row);
                case EventsTypes.FullAccessDenied:
                    return FormatFullAccessDeniedEvent(row);
                case EventsTypes.DeviceConnected:
                    return FormatDeviceConnectedEvent(row);
                case EventsTypes.DeviceDisconnected:
                    return FormatDeviceDisconnectedEvent(row);
                case EventsTypes.InvalidPassword:
                    return FormatInvalidPasswordEvent(row);
                case EventsTypes.EncryptedDeviceMounted:
                    return FormatEncryptedDeviceMountedEvent(row);
            }
            return "";
        }

        static private string GetRowStringValue(DataRow row, string columnName)
        {
            if (row.IsNull(columnName))
                return "";
            // Casts the value directly, so the column must hold strings or the cast throws;
            // whitespace is kept as stored.
            return (string)row[columnName];
        }

        /// <summary>
        /// The four agent events fill only {0}, the computer name, each with its own resource
        /// template.
        /// </summary>
        static private string FormatAgentStartEvent(DataRow row)
        {
            string computer = GetRowStringValue(row, "COMPUTER_NAME");
            return string.Format(Properties.Resources.AgentStartShortDescription, computer);
        }

        static private string FormatAgentStopEvent(DataRow row)
        {
            string computer = GetRowStringValue(row, "COMPUTER_NAME");
            return string.Format(Properties.Resources.AgentStopShortDescription, computer);
        }

        static private string FormatAgentStopShutdownEvent(DataRow row)
        {
            string computer = GetRowStringValue(row, "COMPUTER_NAME");
            return string.Format(Properties.Resources.AgentStopShutdownShortDescription, computer); 
        }

        static private string FormatAgentStopWithErrorEvent(DataRow row)
        {
            string computer = GetRowStringValue(row, "COMPUTER_NAME");
            return string.Format(Properties.Resources.AgentStopErrorShortDescription, computer);
        }

        static private string FormatDeviceDisconnectedEvent(DataRow row)
        {
            string username = GetRowStringValue(row, "USERNAME").Trim(@"\".ToCharArray());
            string computer = GetRowStringValue(row, "COMPUTER_NAME");
            string product = GetRowStringValue(row, "PRODUCT_NAME");

            return string.Format(Properties.Resources.DeviceDisconnectedShortDescription, username, computer, product);
        }

        static private string FormatDeviceConnectedEvent(DataRow row)
        {
            string username = GetRowStringValue(row, "USERNAME").Trim(@"\".ToCharArray());
            string computer = GetRowStringValue(row, "COMPUTER_NAME");
            string product = GetRowStringValue(row, "PRODUCT_NAME");

            return string.Format(Properties.Resources.DeviceConnectedShortDescription, username, computer, product);
        }

        /// <summary>
        /// Each access formatter supplies three templates; FormatAccessEvent picks one by the
        /// length of DEVICE_PATH.
        /// </summary>
        static private string FormatReadOnlyAccessDeniedEvent(DataRow row)
        {
            return FormatAccessEvent(row,
                Properties.Resources.ReadOnlyDeniedNoFilePathShortDescription,
                Properties.Resources.ReadOnlyDeniedNoFileShortDescription,
                Properties.Resources.ReadOnlyDeniedShortDescription);
        }

        static private string FormatReadOnlyAccessAllowedEvent(DataRow row)
        {
            return FormatAccessEvent(row,
                Properties.Resources.ReadOnlyAllowedNoFilePathShortDescription,
                Properties.Resources.ReadOnlyAllowedNoFileShortDescription,
                Properties.Resources.ReadOnlyAllowedShortDescription);
        }

        static private string FormatFullAccessDeniedEvent(DataRow row)
        {
            return FormatAccessEvent(row,
                Properties.Resources.FullAccessDeniedNoFilePathShortDescription,
                Properties.Resources.FullAccessDeniedNoFileShortDescription,
                Properties.Resources.FullAccessDeniedShortDescription);
        }

        static private string FormatFullAccessAllowedEvent(DataRow row)
        {
            return FormatAccessEvent(row,
                Properties.Resources.FullAccessAllowedNoFilePathShortDescription,
                Properties.Resources.FullAccessAllowedNoFileShortDescription,
                Properties.Resources.FullAccessAllowedShortDescription);
        }

        /// <summary>
        /// With no path, the first template gets user, computer and product; a path of one to three
        /// characters (for example "E:\") counts as a bare device and is passed as {3}; a longer
        /// path is split into folder and file name.
        /// </summary>
        static private string FormatAccessEvent(DataRow row, 
            string noFilePathShortDescription, 
            string noFileShortDescription, 
            string shortDescription)
        {
            string username = GetRowStringValue(row, "USERNAME").Trim(@"\".ToCharArray());
            string computer = GetRowStringValue(row, "COMPUTER_NAME");
            string product = GetRowStringValue(row, "PRODUCT_NAME");
            string devicePath = GetRowStringValue(row, "DEVICE_PATH");


            if (devicePath.Length == 0)
                return string.Format(noFilePathShortDescription, username, computer, product);
            if (devicePath.Length < 4)
                return string.Format(noFileShortDescription, username, computer, product, devicePath);

            // Here {2} and {3} are the folder and file name, and the product is not passed. For
            // example, "E:\docs\a.txt" gives "E:\docs" and "a.txt".
            return string.Format(shortDescription, username, computer,
                Path.GetDirectoryName(devicePath), Path.GetFileName(devicePath));
        }

        /// <summary>
        /// This and the encrypted-mount summary pass the product as {1} and the computer as {2},
        /// the reverse of the connect and disconnect summaries.
        /// </summary>
        static private string FormatInvalidPasswordEvent(DataRow row)
        {
            string username = GetRowStringValue(row, "USERNAME").Trim(@"\".ToCharArray());
            string computer = GetRowStringValue(row, "COMPUTER_NAME");
            string product = GetRowStringValue(row, "PRODUCT_NAME");

            return string.Format(Properties.Resources.InvalidPasswordShortDescription, username, product, computer);
        }

        static private string FormatEncryptedDeviceMountedEvent(DataRow row)
        {
            string username = GetRowStringValue(row, "USERNAME").Trim(@"\".ToCharArray());
            string computer = GetRowStringValue(row, "COMPUTER_NAME");
            string product = GetRowStringValue(row, "PRODUCT_NAME");

            return string.Format(Properties.Resources.EncryptedDeviceMountedShortDescription, username, product, computer);
        }



    }
}
