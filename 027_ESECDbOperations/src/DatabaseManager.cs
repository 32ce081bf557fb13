using System;
using System.Data;
using System.Data.SqlClient;
using ESECCrmi;
using ESECDataProtocols;
using LandetroLogging;

namespace ESECDbOperations
{
    /// <summary>
    /// Operations on the database a <see cref="MaintenanceDPBase"/> describes: check, create and
    /// update it (the change-database dialog, the import of settings), and run the product's
    /// queries (status statistics). One connection per call, with the connection string the
    /// product builds (Connection Timeout=5).
    /// </summary>
    public class DatabaseManager
    {
        #region Constants

        /// <summary>
        /// SQL Server: cannot open the database requested by the login (it does not exist).
        /// </summary>
        private const int ErrorUnknownDatabase = 4060;

        /// <summary>
        /// SQL Server: the database already exists.
        /// </summary>
        private const int ErrorDatabaseExists = 1801;

        /// <summary>
        /// SQL Server: invalid object name (a table that does not exist).
        /// </summary>
        private const int ErrorUnknownObject = 208;

        /// <summary>
        /// The database every server has, where databases are created.
        /// </summary>
        private const string MasterDatabase = "master";

        #endregion

        #region Public Methods

        /// <summary>
        /// Checks that the database exists and is one of this product's, and reads its version.
        /// </summary>
        /// <param name="checkStructure">True: a database of the current version must also hold every table.</param>
        /// <param name="version">The schema version ("4.2" is current).</param>
        /// <returns>OK with the version, DatabaseDoesNotExist, DifferentStructureDiscontinued (no version
        /// or tables missing), FailedToConnect or DatabaseNotConfigured</returns>
        public returnCodes CheckDatabase(MaintenanceDPBase dp, bool checkStructure, ref string version)
        {
            if (!IsConfigured(dp))
                return returnCodes.DatabaseNotConfigured;

            LANDETROLog.LogInfo("Checking database {0} on {1}.", dp.DatabaseName, dp.ServerName);
            using (SqlConnection connection = new SqlConnection(GetConnectionString(dp, dp.DatabaseName)))
            {
                returnCodes result = Open(connection);
                if (result != returnCodes.OK)
                    return result;

                string storedVersion = ReadVersion(connection);
                if (storedVersion == null)
                {
                    LANDETROLog.LogWarning("Database {0} holds no version: not a database of the product.", dp.DatabaseName);
                    return returnCodes.DifferentStructureDiscontinued;
                }
                version = storedVersion;

                if (checkStructure && storedVersion == DatabaseSchema.CurrentVersion)
                {
                    for (int i = 0; i < DatabaseSchema.Tables.GetLength(0); i++)
                    {
                        if (!TableExists(connection, DatabaseSchema.Tables[i, 0]))
                        {
                            LANDETROLog.LogWarning("Database {0} lacks the table {1}.", dp.DatabaseName, DatabaseSchema.Tables[i, 0]);
                            return returnCodes.DifferentStructureDiscontinued;
                        }
                    }
                }
            }

            LANDETROLog.LogInfo("Database {0} exists, version {1}.", dp.DatabaseName, version);
            return returnCodes.OK;
        }

        /// <summary>
        /// Tells whether the database exists.
        /// </summary>
        /// <returns>OK when it exists, DatabaseDoesNotExist (DB_INEXISTENT) when the server answers
        /// that it does not, DB_DISABLED when that cannot be told</returns>
        public returnCodes CheckIfDatabaseExists(MaintenanceDPBase dp)
        {
            if (!IsConfigured(dp))
                return returnCodes.DB_DISABLED;

            using (SqlConnection connection = new SqlConnection(GetConnectionString(dp, dp.DatabaseName)))
            {
                returnCodes result = Open(connection);
                if (result == returnCodes.OK || result == returnCodes.DatabaseDoesNotExist)
                    return result;
                return returnCodes.DB_DISABLED;
            }
        }

        /// <summary>
        /// Creates the database named in DatabaseName with the current schema (an existing database
        /// of that name gets the tables it lacks).
        /// </summary>
        /// <returns>OK, FailedToConnect or FailedToCreate.</returns>
        public returnCodes CreateDatabase(MaintenanceDPBase dp)
        {
            if (!IsConfigured(dp))
                return returnCodes.DatabaseNotConfigured;

            LANDETROLog.LogInfo("Creating database {0} on {1}.", dp.DatabaseName, dp.ServerName);
            using (SqlConnection connection = new SqlConnection(GetConnectionString(dp, MasterDatabase)))
            {
                returnCodes result = Open(connection);
                if (result != returnCodes.OK)
                    return returnCodes.FailedToConnect;

                try
                {
                    using (SqlCommand command = new SqlCommand("CREATE DATABASE " + QuoteName(dp.DatabaseName), connection))
                        command.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    if (ex.Number != ErrorDatabaseExists)
                    {
                        LANDETROLog.LogError("Failed to create database {0}: {1}", dp.DatabaseName, FirstError(ex));
                        return returnCodes.FailedToCreate;
                    }
                    LANDETROLog.LogInfo("Database {0} exists already.", dp.DatabaseName);
                }
            }

            return CreateSchema(dp);
        }

        /// <summary>
        /// Brings a database of an older version to the current schema: the tables it lacks and the
        /// current version.
        /// </summary>
        /// <returns>OK, DatabaseDoesNotExist, FailedToConnect or FailedToCreate.</returns>
        public returnCodes UpdateDatabase(MaintenanceDPBase dp)
        {
            if (!IsConfigured(dp))
                return returnCodes.DatabaseNotConfigured;

            LANDETROLog.LogInfo("Updating database {0} on {1}.", dp.DatabaseName, dp.ServerName);
            return CreateSchema(dp);
        }

        /// <summary>
        /// Runs a query of the product.
        /// </summary>
        /// <param name="table">The rows; a new table when null, left null on failure.</param>
        /// <returns>OK, NotAbleToGetADatabaseSettings (no server or database), NoConnection, or
        /// DB_UNKNOWN_ERROR when the server refused the query</returns>
        public returnCodes ExecuteSelectQuery(MaintenanceDPBase dp, string sql, ref DataTable table)
        {
            if (!IsConfigured(dp))
                return returnCodes.NotAbleToGetADatabaseSettings;

            using (SqlConnection connection = new SqlConnection(GetConnectionString(dp, dp.DatabaseName)))
            {
                if (Open(connection) != returnCodes.OK)
                    return returnCodes.NoConnection;

                DataTable result = Fill(connection, sql, table);
                if (result == null)
                    return returnCodes.DB_UNKNOWN_ERROR;
                table = result;
            }
            return returnCodes.OK;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// The product's connection string: SSPI without a user, otherwise SQL Server authentication.
        /// </summary>
        internal static string GetConnectionString(string server, string database, string user, string password, bool sqlAuthentication)
        {
            if (!sqlAuthentication)
                return string.Format("Data Source={0};Initial Catalog={1};Integrated Security=SSPI;Connection Timeout=5", server, database);
            return string.Format("Data Source={0};Initial Catalog={1};Persist Security Info=True;User ID={2};Password={3};Connection Timeout=5",
                new object[] { server, database, user, password });
        }

        internal static string GetConnectionString(MaintenanceDPBase dp, string database)
        {
            return GetConnectionString(dp.ServerName, database, dp.UserName, dp.Password,
                dp.AuthenticationType == AuthenticationType.AUTHENTICATION_SQL);
        }

        internal static bool IsConfigured(MaintenanceDPBase dp)
        {
            return dp != null && dp.ServerName.Trim().Length > 0 && dp.DatabaseName.Trim().Length > 0;
        }

        /// <summary>
        /// Opens a connection: OK, DatabaseDoesNotExist (the server answers 4060) or FailedToConnect.
        /// </summary>
        internal static returnCodes Open(SqlConnection connection)
        {
            try
            {
                connection.Open();
                return returnCodes.OK;
            }
            catch (SqlException ex)
            {
                // the pool would answer the next opens with this error for a while: a database
                // created right after must be reachable
                SqlConnection.ClearPool(connection);
                if (ex.Number == ErrorUnknownDatabase)
                {
                    LANDETROLog.LogInfo("Database {0} does not exist.", connection.Database);
                    return returnCodes.DatabaseDoesNotExist;
                }
                LANDETROLog.LogError("Failed to connect to {0}: {1}", connection.DataSource, FirstError(ex));
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Failed to connect to {0}: {1}", connection.DataSource, ex.Message);
            }
            return returnCodes.FailedToConnect;
        }

        /// <summary>
        /// Fills a table (a new one when null) with the rows of a query; null when the query fails.
        /// </summary>
        internal static DataTable Fill(SqlConnection connection, string sql, DataTable table)
        {
            try
            {
                DataTable result = table ?? new DataTable();
                using (SqlDataAdapter adapter = new SqlDataAdapter(sql, connection))
                    adapter.Fill(result);
                return result;
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Query failed: {0}\n{1}", ex is SqlException ? FirstError((SqlException)ex) : ex.Message, sql);
                return null;
            }
        }

        /// <summary>
        /// A database name as a bracketed identifier.
        /// </summary>
        internal static string QuoteName(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// The first error's text (the client repeats the lines in Message).
        /// </summary>
        internal static string FirstError(SqlException ex)
        {
            return ex.Errors.Count > 0 ? ex.Errors[0].Number + ": " + ex.Errors[0].Message : ex.Message;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Creates the tables the database lacks (the lookup tables with their rows) and records the
        /// current version.
        /// </summary>
        private static returnCodes CreateSchema(MaintenanceDPBase dp)
        {
            using (SqlConnection connection = new SqlConnection(GetConnectionString(dp, dp.DatabaseName)))
            {
                returnCodes result = Open(connection);
                if (result != returnCodes.OK)
                    return result;

                try
                {
                    for (int i = 0; i < DatabaseSchema.Tables.GetLength(0); i++)
                    {
                        string name = DatabaseSchema.Tables[i, 0];
                        if (TableExists(connection, name))
                            continue;
                        Execute(connection, DatabaseSchema.Tables[i, 1]);
                        if (name == "ESEC_CATEGORIES")
                            InsertNames(connection, "INSERT INTO ESEC_CATEGORIES (ID, CATEGORY_NAME) VALUES (@id, @name)", DatabaseSchema.Categories);
                        else if (name == "ESEC_CONN_PORTS")
                            InsertNames(connection, "INSERT INTO ESEC_CONN_PORTS (ID, PORT_NAME) VALUES (@id, @name)", DatabaseSchema.Ports);
                    }

                    using (SqlCommand command = new SqlCommand("DELETE FROM DB_VERSION", connection))
                        command.ExecuteNonQuery();
                    using (SqlCommand command = new SqlCommand("INSERT INTO DB_VERSION (VERSION) VALUES (@version)", connection))
                    {
                        command.Parameters.AddWithValue("@version", DatabaseSchema.CurrentVersion);
                        command.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    LANDETROLog.LogError("Failed to create the tables of {0}: {1}", dp.DatabaseName,
                        ex is SqlException ? FirstError((SqlException)ex) : ex.Message);
                    return returnCodes.FailedToCreate;
                }
            }

            LANDETROLog.LogInfo("Database {0} has the schema version {1}.", dp.DatabaseName, DatabaseSchema.CurrentVersion);
            return returnCodes.OK;
        }

        /// <summary>
        /// The schema version, null when the database has none.
        /// </summary>
        private static string ReadVersion(SqlConnection connection)
        {
            try
            {
                using (SqlCommand command = new SqlCommand("SELECT VERSION FROM DB_VERSION", connection))
                {
                    object version = command.ExecuteScalar();
                    return version == null || version is DBNull ? null : version.ToString().Trim();
                }
            }
            catch (SqlException ex)
            {
                LANDETROLog.LogInfo("No version: {0}", FirstError(ex));
                return null;
            }
        }

        private static bool TableExists(SqlConnection connection, string table)
        {
            try
            {
                using (SqlCommand command = new SqlCommand("SELECT COUNT(0) FROM " + table, connection))
                    command.ExecuteScalar();
                return true;
            }
            catch (SqlException ex)
            {
                if (ex.Number != ErrorUnknownObject)
                    throw;
                return false;
            }
        }

        private static void Execute(SqlConnection connection, string sql)
        {
            using (SqlCommand command = new SqlCommand(sql, connection))
                command.ExecuteNonQuery();
        }

        /// <summary>
        /// Inserts the names with the IDs 1, 2, ...
        /// </summary>
        private static void InsertNames(SqlConnection connection, string sql, string[] names)
        {
            for (int i = 0; i < names.Length; i++)
            {
                using (SqlCommand command = new SqlCommand(sql, connection))
                {
                    command.Parameters.AddWithValue("@id", i + 1);
                    command.Parameters.AddWithValue("@name", names[i]);
                    command.ExecuteNonQuery();
                }
            }
        }

        #endregion
    }
}
