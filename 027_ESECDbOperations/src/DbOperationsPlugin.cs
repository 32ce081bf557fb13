using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Threading;
using ESECCrmi;
using ESECDataProtocols;
using LandetroLogging;
using OpCommon;

namespace ESECDbOperations
{
    /// <summary>
    /// The configured database (DatabaseSettings: Server, Database, User, Pass): the product's
    /// queries (the log browser, the service's statistics) and the roll-over of old events to the
    /// backup database (&lt;Database&gt;Bkp). In the service it is also a plug-in: with
    /// MaintenanceType 3 it rolls the events over every maintenance interval
    /// (MaintenanceIntervalValue, MaintenanceIntervalUnits), through a console when one is
    /// connected ("Rollover"), else itself.
    /// </summary>
    public class DbOperationsPlugin : PluginBase
    {
        #region Constants

        private const string Name = "OpDbOperations";

        /// <summary>
        /// The MaintenanceType that rolls old events over to the backup database.
        /// </summary>
        private const int MaintenanceRollOver = 3;

        /// <summary>
        /// How often the plug-in looks whether the maintenance is due.
        /// </summary>
        private static readonly TimeSpan MaintenanceCheckPeriod = TimeSpan.FromHours(1);

        #endregion

        #region Private Members

        private Timer maintenanceTimer;
        private DateTime nextMaintenance;

        #endregion

        #region Plug-in Members

        public override string PluginName
        {
            get { return Name; }
        }

        public override bool Initialize(OpCommon.IServiceProvider serviceProvider, List<string> usedProtocols)
        {
            base.Initialize(serviceProvider, usedProtocols);

            DatabaseSettings settings = new DatabaseSettings();
            TimeSpan interval = GetInterval(settings.GetProperty("MaintenanceIntervalValue"), settings.GetProperty("MaintenanceIntervalUnits"));
            if (settings.GetProperty("MaintenanceType") == MaintenanceRollOver.ToString(CultureInfo.InvariantCulture) && interval > TimeSpan.Zero)
            {
                nextMaintenance = DateTime.Now + interval;
                maintenanceTimer = new Timer(OnMaintenanceTimer, null, MaintenanceCheckPeriod, MaintenanceCheckPeriod);
                LANDETROLog.LogInfo("Database maintenance: roll-over every {0}, next at {1}.", interval, nextMaintenance);
            }
            return true;
        }

        public override void Uninitialize()
        {
            if (maintenanceTimer != null)
            {
                maintenanceTimer.Dispose();
                maintenanceTimer = null;
            }
            base.Uninitialize();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Runs a query of the product on the configured database.
        /// </summary>
        /// <param name="table">Receives the rows (a new table when null); null on failure.</param>
        /// <returns>Ok, DatabaseNotConfigured (no server or database), FailedToConnect, or
        /// DB_UNKNOWN_ERROR when the server refused the query</returns>
        public returnCodes ExecuteSelectQuery(string sql, ref DataTable table)
        {
            MaintenanceDPBase dp = GetConfiguredDatabase();
            if (!DatabaseManager.IsConfigured(dp))
            {
                table = null;
                return returnCodes.DatabaseNotConfigured;
            }

            using (SqlConnection connection = new SqlConnection(DatabaseManager.GetConnectionString(dp, dp.DatabaseName)))
            {
                if (DatabaseManager.Open(connection) != returnCodes.OK)
                {
                    table = null;
                    return returnCodes.FailedToConnect;
                }
                table = DatabaseManager.Fill(connection, sql, table);
            }
            return table == null ? returnCodes.DB_UNKNOWN_ERROR : returnCodes.Ok;
        }

        /// <summary>
        /// Runs a query of the log browser; the statement carries its own filter, so a query filter
        /// holding no query changes nothing.
        /// </summary>
        public returnCodes ExecuteSelectQuery(string sql, ref DataTable table, QueryFilter queryFilter)
        {
            return ExecuteSelectQuery(sql, ref table);
        }

        /// <summary>
        /// Moves the events (AGENT_LOGS) and the statistics (STATUS) older than the cut-off from the
        /// configured database to its backup database &lt;Database&gt;Bkp.
        /// </summary>
        /// <param name="createBackup">True: a missing backup database is created first.</param>
        /// <param name="cutOff">A DateTime; null: now less the roll-over interval of the settings
        /// (RollOverIntervalValue, RollOverIntervalUnits 0 days, 1 weeks, 2 months).</param>
        /// <returns>Ok, DatabaseNotConfigured, DatabaseDoesNotExist (no backup), FailedToConnect,
        /// FailedToCreate or DB_UNKNOWN_ERROR.</returns>
        public returnCodes RollOverEvents(bool createBackup, object cutOff)
        {
            DatabaseSettings settings = new DatabaseSettings();
            MaintenanceDPBase dp = GetConfiguredDatabase(settings);
            if (!DatabaseManager.IsConfigured(dp))
                return returnCodes.DatabaseNotConfigured;

            DateTime cutOffDate;
            if (cutOff is DateTime)
            {
                cutOffDate = (DateTime)cutOff;
            }
            else
            {
                TimeSpan interval = GetInterval(settings.GetProperty("RollOverIntervalValue"), settings.GetProperty("RollOverIntervalUnits"));
                if (interval <= TimeSpan.Zero)
                {
                    LANDETROLog.LogWarning("Roll-over: no roll-over interval in the database settings.");
                    return returnCodes.DB_UNKNOWN_ERROR;
                }
                cutOffDate = DateTime.Now - interval;
            }

            // the backup database: checked, created when missing
            MaintenanceDPBase backup = GetConfiguredDatabase(settings);
            backup.DatabaseName = dp.DatabaseName + "Bkp";
            DatabaseManager manager = new DatabaseManager();
            string version = "";
            returnCodes result = manager.CheckDatabase(backup, true, ref version);
            if (result == returnCodes.DatabaseDoesNotExist && createBackup)
                result = manager.CreateDatabase(backup);
            if (result != returnCodes.OK)
            {
                LANDETROLog.LogError("Roll-over: the backup database {0} cannot be used ({1}).", backup.DatabaseName, result);
                return result;
            }

            LANDETROLog.LogInfo("Roll-over of the events before {0} to {1}.", cutOffDate, backup.DatabaseName);
            using (SqlConnection connection = new SqlConnection(DatabaseManager.GetConnectionString(dp, dp.DatabaseName)))
            {
                result = DatabaseManager.Open(connection);
                if (result != returnCodes.OK)
                    return result;

                try
                {
                    int moved = MoveRows(connection, backup.DatabaseName, DatabaseSchema.EventsTable, DatabaseSchema.EventsColumns, cutOffDate);
                    int movedStatus = MoveRows(connection, backup.DatabaseName, DatabaseSchema.StatusTable, DatabaseSchema.StatusColumns, cutOffDate);
                    LANDETROLog.LogInfo("Roll-over: {0} events and {1} statistics rows moved.", moved, movedStatus);
                }
                catch (SqlException ex)
                {
                    LANDETROLog.LogError("Roll-over failed: {0}", DatabaseManager.FirstError(ex));
                    return returnCodes.DB_UNKNOWN_ERROR;
                }
            }
            return returnCodes.Ok;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The database the settings name, with their login.
        /// </summary>
        private static MaintenanceDPBase GetConfiguredDatabase()
        {
            return GetConfiguredDatabase(new DatabaseSettings());
        }

        private static MaintenanceDPBase GetConfiguredDatabase(DatabaseSettings settings)
        {
            MaintenanceDPBase dp = new MaintenanceDPBase();
            dp.ServerName = settings.GetProperty("Server");
            dp.DatabaseName = settings.GetProperty("Database");
            dp.UserName = settings.GetProperty("User");
            dp.Password = settings.GetProperty("Pass");
            dp.AuthenticationType = dp.UserName.Length > 0 ? AuthenticationType.AUTHENTICATION_SQL : AuthenticationType.AUTHENTICATION_WINDOWS;
            return dp;
        }

        /// <summary>
        /// Copies the rows older than the cut-off to the backup database, then deletes them.
        /// </summary>
        private static int MoveRows(SqlConnection connection, string backupDatabase, string table, string columns, DateTime cutOff)
        {
            string copy = string.Format("INSERT INTO {0}.dbo.{1} ({2}) SELECT {2} FROM {1} WHERE MESSAGE_TIMESTAMP < @cutOff",
                DatabaseManager.QuoteName(backupDatabase), table, columns);
            using (SqlCommand command = new SqlCommand(copy, connection))
            {
                command.Parameters.Add("@cutOff", SqlDbType.DateTime).Value = cutOff;
                command.ExecuteNonQuery();
            }
            using (SqlCommand command = new SqlCommand("DELETE FROM " + table + " WHERE MESSAGE_TIMESTAMP < @cutOff", connection))
            {
                command.Parameters.Add("@cutOff", SqlDbType.DateTime).Value = cutOff;
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// A value and its units (0 days, 1 weeks, 2 months); zero when not set.
        /// </summary>
        private static TimeSpan GetInterval(string value, string units)
        {
            int count;
            if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out count) || count <= 0)
                return TimeSpan.Zero;
            switch (units)
            {
                case "1":
                    return TimeSpan.FromDays(7 * count);
                case "2":
                    return TimeSpan.FromDays(30 * count);
                default:
                    return TimeSpan.FromDays(count);
            }
        }

        /// <summary>
        /// The maintenance: a connected console rolls the events over ("Rollover" answers true),
        /// else the service does.
        /// </summary>
        private void OnMaintenanceTimer(object state)
        {
            if (DateTime.Now < nextMaintenance)
                return;
            try
            {
                object answer = SendData("Rollover");
                if (!(answer is bool && (bool)answer))
                    RollOverEvents(true, null);
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Database maintenance failed: {0}", ex.ToString());
            }
            DatabaseSettings settings = new DatabaseSettings();
            nextMaintenance = DateTime.Now + GetInterval(settings.GetProperty("MaintenanceIntervalValue"), settings.GetProperty("MaintenanceIntervalUnits"));
        }

        #endregion
    }
}
