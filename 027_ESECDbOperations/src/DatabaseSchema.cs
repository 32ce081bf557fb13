using System;

namespace ESECDbOperations
{
    /// <summary>
    /// The tables that the product's SQL reads (status pages, statistics, log browser), with SQL
    /// Server type names, the lookup rows of categories and ports, and the schema version. The log
    /// browser's Paging_Cursor pages over these tables.
    /// </summary>
    internal static class DatabaseSchema
    {
        #region Constants

        /// <summary>
        /// The version of the schema below ("4.2" is current for the change-database dialog).
        /// </summary>
        public const string CurrentVersion = "4.2";

        /// <summary>
        /// The one-row table holding the schema version.
        /// </summary>
        public const string VersionTable = "DB_VERSION";

        /// <summary>
        /// The tables of the events that the roll-over moves to the backup database.
        /// </summary>
        public const string EventsTable = "AGENT_LOGS";
        public const string StatusTable = "STATUS";

        /// <summary>
        /// The columns of AGENT_LOGS, in the order of its CREATE TABLE.
        /// </summary>
        public const string EventsColumns = "ID, MESSAGE_TIMESTAMP, MESSAGE_TYPE, COMPUTER_NAME, USERNAME, DEVICE_PATH, " +
            "REQUESTED_ACCESS, APPLICATION_NAME, PROCESS_ID, DEVICE_CLASS, DEVICE_DESCR, CONN_PORT, PRODUCT_ID, CLASS_NAME, " +
            "ESEC_CATEGORY_ID, REAL_FILE_TYPE, CONTENT_MATCH, LARGE_FILE";

        /// <summary>
        /// The columns of STATUS.
        /// </summary>
        public const string StatusColumns = "COMPUTER_NAME, MESSAGE_TIMESTAMP, ALLOWED_COUNT, BLOCKED_COUNT, CATEGORY_PORT_ID, ISCATEGORYID";

        #endregion

        #region Tables

        /// <summary>
        /// Table name and its CREATE TABLE statement.
        /// </summary>
        public static readonly string[,] Tables =
        {
            { VersionTable, "CREATE TABLE DB_VERSION (VERSION NVARCHAR(16) NOT NULL)" },
            { EventsTable, "CREATE TABLE AGENT_LOGS (ID INT NOT NULL PRIMARY KEY, MESSAGE_TIMESTAMP DATETIME NULL, " +
                "MESSAGE_TYPE INT NULL, COMPUTER_NAME NVARCHAR(255) NULL, USERNAME NVARCHAR(255) NULL, DEVICE_PATH NVARCHAR(1024) NULL, " +
                "REQUESTED_ACCESS INT NULL, APPLICATION_NAME NVARCHAR(1024) NULL, PROCESS_ID INT NULL, DEVICE_CLASS INT NULL, " +
                "DEVICE_DESCR NVARCHAR(1024) NULL, CONN_PORT INT NULL, PRODUCT_ID INT NULL, CLASS_NAME NVARCHAR(255) NULL, " +
                "ESEC_CATEGORY_ID INT NULL, REAL_FILE_TYPE NVARCHAR(255) NULL, CONTENT_MATCH NVARCHAR(1024) NULL, LARGE_FILE BIT NULL)" },
            { StatusTable, "CREATE TABLE STATUS (COMPUTER_NAME NVARCHAR(255) NULL, MESSAGE_TIMESTAMP DATETIME NULL, " +
                "ALLOWED_COUNT INT NULL, BLOCKED_COUNT INT NULL, CATEGORY_PORT_ID INT NULL, ISCATEGORYID INT NULL)" },
            { "DEVICE_CLASSES", "CREATE TABLE DEVICE_CLASSES (ID INT NOT NULL PRIMARY KEY, DESCRIPTION NVARCHAR(255) NULL)" },
            { "VENDORS", "CREATE TABLE VENDORS (ID INT NOT NULL PRIMARY KEY, NAME NVARCHAR(255) NULL)" },
            { "PRODUCTS", "CREATE TABLE PRODUCTS (ID INT NOT NULL PRIMARY KEY, PRODUCT_ID NVARCHAR(255) NULL, NAME NVARCHAR(255) NULL, " +
                "SERIAL NVARCHAR(255) NULL, VENDOR_ID INT NULL)" },
            { "ESEC_CATEGORIES", "CREATE TABLE ESEC_CATEGORIES (ID INT NOT NULL PRIMARY KEY, CATEGORY_NAME NVARCHAR(255) NULL)" },
            { "ESEC_CONN_PORTS", "CREATE TABLE ESEC_CONN_PORTS (ID INT NOT NULL PRIMARY KEY, PORT_NAME NVARCHAR(255) NULL)" }
        };

        /// <summary>
        /// The device categories, ID 1-based (the log browser maps ID - 1 to its categories).
        /// </summary>
        public static readonly string[] Categories =
        {
            "Floppy disks", "CDs / DVDs", "Storage devices", "Printers", "PDAs", "Network adapters",
            "Modems", "Imaging devices", "Human interface devices", "Other devices"
        };

        /// <summary>
        /// The connectivity ports, ID 1-based like the status statistics' ports.
        /// </summary>
        public static readonly string[] Ports =
        {
            "USB", "FireWire", "PCMCIA", "Bluetooth", "Serial & parallel", "Infrared", "Secure Digital (SD)", "Internal"
        };

        #endregion
    }
}
