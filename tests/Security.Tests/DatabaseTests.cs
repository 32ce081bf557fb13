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

        // 018/020 (probe with ExecuteNonQuery), 019, 003, 022
        private const string ProbeSql = "SELECT COUNT(0) FROM ESEC_CATEGORIES";
        private const string StatusSql = "SELECT COMPUTER_NAME, MESSAGE_TIMESTAMP, ALLOWED_COUNT, BLOCKED_COUNT, CATEGORY_PORT_ID, ISCATEGORYID FROM STATUS ORDER BY MESSAGE_TIMESTAMP";
        private const string TotalsSql = "SELECT SUM([ALLOWED_COUNT]) AS TOTAL_ALLOWED, SUM([BLOCKED_COUNT]) AS TOTAL_DENIED FROM [STATUS] WHERE [ISCATEGORYID] = 1 AND [CATEGORY_PORT_ID]<>-1";
        private const string ComputersSql = "SELECT COMPUTER_NAME FROM STATUS GROUP BY COMPUTER_NAME";

        // 016 LogsBrowserPlugin: counterString and pagingCursorString
        private const string CounterSql = "exec ('SELECT COUNT(*) AS CNT" +
            " FROM AGENT_LOGS LEFT OUTER JOIN DEVICE_CLASSES ON AGENT_LOGS.DEVICE_CLASS =  DEVICE_CLASSES.ID " +
            " LEFT OUTER JOIN PRODUCTS ON AGENT_LOGS.PRODUCT_ID = PRODUCTS.ID " +
            " LEFT OUTER JOIN VENDORS ON PRODUCTS.VENDOR_ID = VENDORS.ID" +
            " WHERE {0}')";
        private const string PagingSql =
            " exec Paging_Cursor @Tables = 'AGENT_LOGS LEFT OUTER JOIN DEVICE_CLASSES ON AGENT_LOGS.DEVICE_CLASS = DEVICE_CLASSES.ID LEFT OUTER JOIN PRODUCTS ON AGENT_LOGS.PRODUCT_ID = PRODUCTS.ID LEFT OUTER JOIN ESEC_CONN_PORTS ON AGENT_LOGS.CONN_PORT = ESEC_CONN_PORTS.ID LEFT OUTER JOIN VENDORS ON PRODUCTS.VENDOR_ID = VENDORS.ID ', " +
                " @PK = 'AGENT_LOGS.ID', " +
                " @Sort = {0}, " +
                " @PageSize  = 1000, " +
                " @Filter = {1}, " +
                " @PageNumber = {2}, " +
                " @Fields  = 'AGENT_LOGS.ID, MESSAGE_TIMESTAMP, MESSAGE_TYPE, COMPUTER_NAME, USERNAME, DEVICE_PATH, REQUESTED_ACCESS, APPLICATION_NAME, PROCESS_ID, DEVICE_CLASS, DEVICE_DESCR, CONN_PORT, AGENT_LOGS.PRODUCT_ID , CLASS_NAME, ESEC_CATEGORY_ID, PRODUCTS.PRODUCT_ID AS PROD_ID,  PRODUCTS.NAME AS PRODUCT_NAME, PRODUCTS.SERIAL AS PRODUCT_SERIAL, VENDORS.NAME AS VENDOR_NAME, REAL_FILE_TYPE, CONTENT_MATCH, LARGE_FILE'";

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
                CheckDatabase db = Create(NewName());
                sql.UseDatabase(db.DatabaseName);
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
        public void StatusPagesQueriesAnswerFromTheCreatedDatabase()
        {
            CheckDatabase db = Create(NewName());
            sql.UseDatabase(db.DatabaseName);
            sql.InsertStatus(db.DatabaseName, "pc-a", DateTime.Now.AddHours(-2), 5, 1, 2, 1);
            sql.InsertStatus(db.DatabaseName, "pc-b", DateTime.Now.AddHours(-1), 3, 4, 0, 1);
            sql.InsertStatus(db.DatabaseName, "pc-b", DateTime.Now, 7, 7, 1, 0);

            // 018/020: the probe on a connection string built from the settings
            DatabaseSettings settings = new DatabaseSettings();
            string connectionString = string.Format("Data Source={0};Initial Catalog={1};Persist Security Info=True;User ID={2};Password={3};Connection Timeout=5",
                new object[] { settings.GetProperty("Server"), settings.GetProperty("Database"), settings.GetProperty("User"), settings.GetProperty("Pass") });
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                using (SqlCommand command = new SqlCommand(ProbeSql, connection))
                    Assert.Equal(-1, command.ExecuteNonQuery());
            }

            // 019: the statistics, read with casts
            DataTable status = null;
            Assert.Equal(returnCodes.Ok, new DatabaseManager().ExecuteSelectQuery(Describe(db.DatabaseName), StatusSql, ref status));
            Assert.Equal(3, status.Rows.Count);
            Assert.Equal("pc-a", (string)status.Rows[0]["COMPUTER_NAME"]);
            Assert.Equal(5, (int)status.Rows[0]["ALLOWED_COUNT"]);
            Assert.IsType<DateTime>(status.Rows[0]["MESSAGE_TIMESTAMP"]);
            Assert.Equal(1, (int)status.Rows[0]["ISCATEGORYID"]);

            // 003: the totals of the categories
            DataTable totals = new DataTable();
            Assert.Equal(0, (int)new DbOperationsPlugin().ExecuteSelectQuery(TotalsSql, ref totals));
            Assert.Equal(8, (int)totals.Rows[0]["TOTAL_ALLOWED"]);
            Assert.Equal(5, (int)totals.Rows[0]["TOTAL_DENIED"]);

            // 022: the computers
            DataTable computers = null;
            new DatabaseManager().ExecuteSelectQuery(Describe(db.DatabaseName), ComputersSql, ref computers);
            Assert.Equal(new[] { "pc-a", "pc-b" }, new[] { (string)computers.Rows[0]["COMPUTER_NAME"], (string)computers.Rows[1]["COMPUTER_NAME"] });
        }

        [Fact]
        public void LogBrowserCountAndPageQueriesReturnTheInsertedEvents()
        {
            CheckDatabase db = Create(NewName());
            sql.UseDatabase(db.DatabaseName);
            Execute(db.DatabaseName, "INSERT INTO VENDORS (ID, NAME) VALUES (1, 'Vendor One')");
            Execute(db.DatabaseName, "INSERT INTO PRODUCTS (ID, PRODUCT_ID, NAME, SERIAL, VENDOR_ID) VALUES (1, 'USB\\VID_1', 'Stick', 'S-1', 1)");
            DateTime now = DateTime.Now;
            InsertEvent(db.DatabaseName, 1, now.AddDays(-3), "pc-a", "O'Brien", true);
            InsertEvent(db.DatabaseName, 2, now.AddDays(-2), "pc-b", "anna", false);
            InsertEvent(db.DatabaseName, 3, now.AddDays(-1), "pc-a", "anna", false);
            DbOperationsPlugin plugin = new DbOperationsPlugin();

            Assert.Equal(3, Count(plugin, "1=1"));
            // filters as the log browser writes them: doubled quotes inside the nested literal
            Assert.Equal(2, Count(plugin, " COMPUTER_NAME = ''pc-a''"));
            Assert.Equal(1, Count(plugin, " (USERNAME LIKE ''O''''B%'' OR USERNAME LIKE ''%O''''B%'' OR USERNAME LIKE ''%O''''B'')"));
            int day = (int)Math.Floor(now.AddDays(-2).Date.ToOADate()) - 2;
            Assert.Equal(2, Count(plugin, " MESSAGE_TIMESTAMP >= " + day));

            DataTable page = new DataTable();
            string command = string.Format(PagingSql, "'MESSAGE_TIMESTAMP DESC'", "'1=1'", 1);
            Assert.Equal(returnCodes.Ok, plugin.ExecuteSelectQuery(command, ref page, new QueryFilter()));
            Assert.Equal(new[] { 3, 2, 1 }, new[] { Convert.ToInt32(page.Rows[0]["ID"]), Convert.ToInt32(page.Rows[1]["ID"]), Convert.ToInt32(page.Rows[2]["ID"]) });
            DataRow oldest = page.Rows[2];
            Assert.IsType<DateTime>(oldest["MESSAGE_TIMESTAMP"]);
            Assert.True(Boolean.Parse(oldest["LARGE_FILE"].ToString()));
            Assert.Equal("Stick", oldest["PRODUCT_NAME"].ToString());
            Assert.Equal("Vendor One", oldest["VENDOR_NAME"].ToString());
            Assert.Equal("USB\\VID_1", oldest["PROD_ID"].ToString());

            // page 2 of 1000 rows is empty
            page = new DataTable();
            Assert.Equal(returnCodes.Ok, plugin.ExecuteSelectQuery(string.Format(PagingSql, "'VENDORS.NAME ASC'", "'1=1'", 2), ref page, new QueryFilter()));
            Assert.Equal(0, page.Rows.Count);
        }

        [Fact]
        public void EveryFieldOfTheQueryCatalogueCanBeQueried()
        {
            CheckDatabase db = Create(NewName());
            sql.UseDatabase(db.DatabaseName);
            DbOperationsPlugin plugin = new DbOperationsPlugin();
            QueryBuilder catalogue = new QueryBuilder();
            int fields = 0;

            for (bool field = catalogue.MoveFirstField(); field; field = catalogue.MoveNextField())
            {
                fields++;
                string name = catalogue.GetFieldProperty("fieldName");
                string type = catalogue.GetFieldProperty("fieldType");
                for (bool op = catalogue.MoveFirstOperator(); op; op = catalogue.MoveNextOperator())
                {
                    // the terms Query.GetQuery writes for each kind of field
                    string value = catalogue.GetOperatorProperty("value");
                    List<string> terms = new List<string>();
                    if (value == "@Contains")
                        terms.Add(string.Format("({0} LIKE ''x%'' OR {0} LIKE ''%x%'' OR {0} LIKE ''%x'')", name));
                    else if (catalogue.MoveFirstValue())
                        do { terms.Add(name + " " + value + " " + catalogue.GetValueProperty("value")); } while (catalogue.MoveNextValue());
                    else
                        terms.Add(name + " " + value + " " + (type == "0" ? "''x''" : type == "1" ? "45000" : "1"));

                    foreach (string term in terms)
                        Assert.True(Count(plugin, " " + term) == 0, term);
                }
            }
            Assert.True(fields >= 15);
        }

        [Fact]
        public void RollOverMovesOldEventsToTheBackupDatabase()
        {
            CheckDatabase db = Create(NewName());
            sql.UseDatabase(db.DatabaseName);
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
            CheckDatabase dp = Describe(database);
            Assert.Equal(returnCodes.OK, new DatabaseManager().CreateDatabase(dp));
            return dp;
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

        private static int Count(DbOperationsPlugin plugin, string filter)
        {
            DataTable table = new DataTable();
            Assert.Equal(returnCodes.Ok, plugin.ExecuteSelectQuery(string.Format(CounterSql, filter), ref table, new QueryFilter()));
            return Convert.ToInt32(table.Rows[0]["CNT"]);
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
