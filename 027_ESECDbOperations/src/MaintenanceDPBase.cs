using System;
using ESECCrmi;

namespace ESECDataProtocols
{
    /// <summary>
    /// Describes one database for the database operations: the server, the database, how to log in
    /// and the maintenance settings (DatabaseSettings MaintenanceType, MaintenanceIntervalValue,
    /// MaintenanceIntervalUnits).
    /// </summary>
    public class MaintenanceDPBase
    {
        #region Private Members

        private string serverName = String.Empty;
        private string databaseName = String.Empty;
        private string userName = String.Empty;
        private string password = String.Empty;
        private AuthenticationType authenticationType = AuthenticationType.AUTHENTICATION_WINDOWS;
        private int maintenanceType;
        private int maintenanceIntervalValue;
        private int maintenanceIntervalUnits;

        #endregion

        #region Properties

        /// <summary>
        /// The server: host, host,port or host\instance.
        /// </summary>
        public string ServerName
        {
            get { return serverName; }
            set { serverName = value ?? String.Empty; }
        }

        public string DatabaseName
        {
            get { return databaseName; }
            set { databaseName = value ?? String.Empty; }
        }

        /// <summary>
        /// The login of SQL Server authentication.
        /// </summary>
        public string UserName
        {
            get { return userName; }
            set { userName = value ?? String.Empty; }
        }

        public string Password
        {
            get { return password; }
            set { password = value ?? String.Empty; }
        }

        /// <summary>
        /// Windows (integrated) or SQL Server authentication with UserName and Password.
        /// </summary>
        public AuthenticationType AuthenticationType
        {
            get { return authenticationType; }
            set { authenticationType = value; }
        }

        public int MaintenanceType
        {
            get { return maintenanceType; }
            set { maintenanceType = value; }
        }

        public int MaintenanceIntervalValue
        {
            get { return maintenanceIntervalValue; }
            set { maintenanceIntervalValue = value; }
        }

        public int MaintenanceIntervalUnits
        {
            get { return maintenanceIntervalUnits; }
            set { maintenanceIntervalUnits = value; }
        }

        #endregion
    }
}
