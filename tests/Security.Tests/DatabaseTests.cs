using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using ConfigDatabase;
using ESECCrmi;
using ESECDataProtocols;
using ESECDbOperations;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The database through the product's data layer (027) and the change-database dialog (012),
    /// against the SQL Server stand-in; the product's SQL is sent as the pages send it.
    /// </summary>
    public class DatabaseTests : IClassFixture<SqlServerFixture>
    {
        #region The product's SQL

        // 019: the statistics
        private const string StatusSql = "SELECT COMPUTER_NAME, MESSAGE_TIMESTAMP, ALLOWED_COUNT, BLOCKED_COUNT, CATEGORY_PORT_ID, ISCATEGORYID FROM STATUS ORDER BY MESSAGE_TIMESTAMP";

        #endregion

        private readonly SqlServerFixture sql;

        public DatabaseTests(SqlServerFixture sql)
        {
            TestEnvironment.Ensure();
            this.sql = sql;
        }

        [Fact]
        public void DatabaseManagerCreatesTheDatabaseThatCheckDatabaseReportsWithItsVersion()
        {
            CheckDatabase dp = Describe(NewName());
            DatabaseManager manager = new DatabaseManager();
            string version = "";

            Assert.Equal(returnCodes.DB_INVALID_DB, manager.CheckDatabase(dp, true, ref version));
            Assert.Equal(returnCodes.OK, manager.CreateDatabase(dp));
            Assert.Equal(returnCodes.DB_SUCCESS, manager.CheckDatabase(dp, true, ref version));
            Assert.Equal("4.2", version);

            Assert.Equal(returnCodes.OK, manager.CheckIfDatabaseExists(dp));
            dp.DatabaseName += "1";
            Assert.Equal(returnCodes.DB_INEXISTENT, manager.CheckIfDatabaseExists(dp));
        }

        [Fact]
        public void CheckDatabaseTellsOlderForeignAndIncompleteDatabasesApart()
        {
            DatabaseManager manager = new DatabaseManager();
            string version = "";

            // an older version is reported with its version and updated to the current schema
            CheckDatabase older = Create(NewName());
            Execute(older.DatabaseName, "UPDATE DB_VERSION SET VERSION = '4.0'");
            Execute(older.DatabaseName, "DROP TABLE ESEC_CONN_PORTS");
            Assert.Equal(returnCodes.OK, manager.CheckDatabase(older, true, ref version));
            Assert.Equal("4.0", version);
            Assert.Equal(returnCodes.OK, manager.UpdateDatabase(older));
            Assert.Equal(returnCodes.OK, manager.CheckDatabase(older, true, ref version));
            Assert.Equal("4.2", version);
            DataTable ports = null;
            Assert.Equal(returnCodes.OK, manager.ExecuteSelectQuery(older, "SELECT * FROM ESEC_CONN_PORTS", ref ports));
            Assert.Equal(8, ports.Rows.Count);

            // a current version lacking a table, and a database without a version, are not the product's
            CheckDatabase incomplete = Create(NewName());
            Execute(incomplete.DatabaseName, "DROP TABLE AGENT_LOGS");
            Assert.Equal(returnCodes.DifferentStructureDiscontinued, manager.CheckDatabase(incomplete, true, ref version));

            CheckDatabase foreign = Describe(NewName());
            Execute("master", "CREATE DATABASE [" + foreign.DatabaseName + "]");
            Assert.Equal(returnCodes.DB_INVALID_STRUCTURE, manager.CheckDatabase(foreign, true, ref version));
        }

        [Fact]
        public void UnreachableOrUnconfiguredDatabaseGivesEachCallerItsCode()
        {
            DatabaseManager manager = new DatabaseManager();
            string version = "";
            CheckDatabase down = Describe("ESEC");
            down.ServerName = "127.0.0.1," + UnusedPort();

            Assert.Equal(returnCodes.FailedToConnect, manager.CheckDatabase(down, true, ref version));
            Assert.Equal(returnCodes.DB_DISABLED, manager.CheckIfDatabaseExists(down));
            DataTable table = null;
            Assert.Equal(returnCodes.NoConnection, manager.ExecuteSelectQuery(down, StatusSql, ref table));
            Assert.Null(table);
            Assert.Equal(returnCodes.NotAbleToGetADatabaseSettings, manager.ExecuteSelectQuery(new MaintenanceDPBase(), StatusSql, ref table));

            DbOperationsPlugin plugin = new DbOperationsPlugin();
            try
            {
                SetSettings(down.ServerName, "ESEC");
                table = new DataTable();
                Assert.Equal(returnCodes.FailedToConnect, plugin.ExecuteSelectQuery("SELECT * FROM ESEC_CATEGORIES", ref table, new QueryFilter()));
                Assert.Null(table);

                SetSettings("", "ESEC");
                table = new DataTable();
                Assert.Equal(returnCodes.DatabaseNotConfigured, plugin.ExecuteSelectQuery("SELECT * FROM ESEC_CATEGORIES", ref table, new QueryFilter()));

                // a query the server refuses is no success either
                Create(NewName());
                table = new DataTable();
                Assert.NotEqual(returnCodes.Ok, plugin.ExecuteSelectQuery("SELECT * FROM NO_SUCH_TABLE", ref table));
                Assert.Null(table);
            }
            finally
            {
                sql.UseDatabase("ESEC");
            }
        }

        [Fact]
        public void RollOverMovesOldEventsToTheBackupDatabase()
        {
            CheckDatabase db = Create(NewName());
            DateTime now = DateTime.Now;
            InsertEvent(db.DatabaseName, 1, now.AddDays(-60), "pc-a", "anna", false);
            InsertEvent(db.DatabaseName, 2, now.AddDays(-40), "pc-a", "anna", false);
            InsertEvent(db.DatabaseName, 3, now.AddDays(-1), "pc-a", "anna", false);
            sql.InsertStatus(db.DatabaseName, "pc-a", now.AddDays(-50), 1, 1, 1, 1);
            sql.InsertStatus(db.DatabaseName, "pc-a", now, 1, 1, 1, 1);

            // the default settings keep 4 weeks
            Assert.Equal(returnCodes.Ok, new DbOperationsPlugin().RollOverEvents(true, null));

            DatabaseManager manager = new DatabaseManager();
            CheckDatabase backup = Describe(db.DatabaseName + "Bkp");
            string version = "";
            Assert.Equal(returnCodes.OK, manager.CheckDatabase(backup, true, ref version));
            Assert.Equal(new[] { 3 }, Ids(db));
            Assert.Equal(new[] { 1, 2 }, Ids(backup));
            DataTable status = null;
            manager.ExecuteSelectQuery(backup, StatusSql, ref status);
            Assert.Equal(1, status.Rows.Count);
        }

        [Fact]
        public void ChangeDatabaseDialogCreatesAMissingDatabaseAndItsBackup()
        {
            CheckDatabase dp = Describe(NewName());
            string name = dp.DatabaseName;

            using (DChangeDatabase dialog = new DChangeDatabase(dp))
            {
                dialog.Show();
                DateTime until = DateTime.Now.AddSeconds(60);
                while (!dialog.Result && DateTime.Now < until)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
                Assert.True(dialog.Result);
                dialog.Hide();
            }

            DatabaseManager manager = new DatabaseManager();
            string version = "";
            Assert.Equal(returnCodes.OK, manager.CheckDatabase(Describe(name), true, ref version));
            Assert.Equal("4.2", version);
            Assert.Equal(returnCodes.OK, manager.CheckDatabase(Describe(name + "Bkp"), true, ref version));
        }

        [Fact]
        public void DatabasePageConfiguresTheQuickStartDatabase()
        {
            string name = NewName();
            DatabaseSettings settings = new DatabaseSettings();
            settings.SetProperty("Server", sql.Server);
            settings.SetProperty("Database", name);
            settings.SetProperty("User", SqlServerFixture.User);
            settings.SetProperty("Pass", SqlServerFixture.Password);

            // the result message of the change-database dialog is answered with OK
            Timer answer = new Timer();
            answer.Interval = 200;
            answer.Tick += delegate
            {
                foreach (Form form in new List<Form>(System.Linq.Enumerable.Cast<Form>(Application.OpenForms)))
                    if (form.GetType().Name.Contains("MessageBox"))
                        form.DialogResult = DialogResult.OK;
            };
            answer.Start();
            object ok;
            using (ConfigDatabasePage page = new ConfigDatabasePage())
                ok = page.OnRequest("initializer", "ConfigureDatabaseFromQuickStart", settings, false, null);
            answer.Stop();

            Assert.Equal(true, ok);
            Assert.Equal(name, settings.GetProperty("Database"));
            string version = "";
            Assert.Equal(returnCodes.OK, new DatabaseManager().CheckDatabase(Describe(name + "Bkp"), true, ref version));
        }

        #region Helpers

        private static string NewName()
        {
            return "Db" + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        private CheckDatabase Describe(string database)
        {
            CheckDatabase dp = new CheckDatabase();
            dp.ServerName = sql.Server;
            dp.DatabaseName = database;
            dp.UserName = SqlServerFixture.User;
            dp.Password = SqlServerFixture.Password;
            dp.AuthenticationType = AuthenticationType.AUTHENTICATION_SQL;
            return dp;
        }

        private CheckDatabase Create(string database)
        {
            sql.UseNewDatabase(database);
            return Describe(database);
        }

        private static void SetSettings(string server, string database)
        {
            DatabaseSettings settings = new DatabaseSettings();
            settings.Begin();
            settings.SetProperty("Server", server);
            settings.SetProperty("Database", database);
            settings.Commit();
        }

        private SqlCommand Command(SqlConnection connection, string text)
        {
            connection.Open();
            return new SqlCommand(text, connection);
        }

        private void Execute(string database, string text)
        {
            using (SqlConnection connection = new SqlConnection(sql.ConnectionString(database)))
            using (SqlCommand command = Command(connection, text))
                command.ExecuteNonQuery();
        }

        private void InsertEvent(string database, int id, DateTime time, string computer, string user, bool largeFile)
        {
            using (SqlConnection connection = new SqlConnection(sql.ConnectionString(database)))
            using (SqlCommand command = Command(connection, "INSERT INTO AGENT_LOGS (ID, MESSAGE_TIMESTAMP, MESSAGE_TYPE, COMPUTER_NAME, USERNAME, " +
                "DEVICE_PATH, DEVICE_DESCR, CONN_PORT, PRODUCT_ID, ESEC_CATEGORY_ID, LARGE_FILE) " +
                "VALUES (@id, @time, 2001, @computer, @user, 'E:\\', 'Stick', 1, 1, 3, @large)"))
            {
                command.Parameters.AddWithValue("@id", id);
                command.Parameters.Add("@time", SqlDbType.DateTime).Value = time;
                command.Parameters.AddWithValue("@computer", computer);
                command.Parameters.AddWithValue("@user", user);
                command.Parameters.AddWithValue("@large", largeFile ? 1 : 0);
                command.ExecuteNonQuery();
            }
        }

        private static int[] Ids(MaintenanceDPBase dp)
        {
            DataTable table = null;
            Assert.Equal(returnCodes.OK, new DatabaseManager().ExecuteSelectQuery(dp, "SELECT ID FROM AGENT_LOGS ORDER BY ID", ref table));
            int[] ids = new int[table.Rows.Count];
            for (int i = 0; i < ids.Length; i++)
                ids[i] = Convert.ToInt32(table.Rows[i]["ID"]);
            return ids;
        }

        private static int UnusedPort()
        {
            System.Net.Sockets.TcpListener listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        #endregion
    }
}
