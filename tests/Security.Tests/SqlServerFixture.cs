using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using ESECCrmi;
using ESECDataProtocols;
using ESECDbOperations;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in (bin/SqlServer.exe under mono) on a free port of 127.0.0.1
    /// with a temporary data folder, and points the database settings of the test data folder at
    /// it; stops it and puts the settings back when disposed. Use it as a class fixture.
    /// </summary>
    public class SqlServerFixture : IDisposable
    {
        public const string User = "sa";
        public const string Password = "Security1";

        private readonly Process server;
        private readonly string settingsFile;
        private readonly string savedSettings;

        public int Port { get; private set; }

        /// <summary>
        /// The Server setting that names the stand-in: 127.0.0.1,port.
        /// </summary>
        public string Server { get { return "127.0.0.1," + Port; } }

        /// <summary>
        /// The folder of the stand-in's database files (name.db).
        /// </summary>
        public string DataFolder { get; private set; }

        public SqlServerFixture()
        {
            TestEnvironment.Ensure();
            DataFolder = Path.Combine(TestEnvironment.Root, "sql-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataFolder);
            Port = TestEnvironment.FreePort();

            string exe = Path.GetFullPath(Path.Combine(TestEnvironment.BinDir, "..", "..", "..", "bin", "SqlServer.exe"));
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" " + Port + " \"" + DataFolder + "\" " + User + " " + Password);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            ManualResetEvent listening = new ManualResetEvent(false);
            StringBuilder errors = new StringBuilder();
            server = new Process();
            server.StartInfo = start;
            server.OutputDataReceived += delegate(object sender, DataReceivedEventArgs e)
            {
                if (e.Data != null && e.Data.Contains("listening on"))
                    listening.Set();
            };
            server.ErrorDataReceived += delegate(object sender, DataReceivedEventArgs e)
            {
                lock (errors)
                    errors.AppendLine(e.Data);
            };
            server.Start();
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            if (!listening.WaitOne(TimeSpan.FromSeconds(30)))
            {
                Dispose();
                lock (errors)
                    throw new InvalidOperationException("The SQL Server stand-in did not start: " + errors);
            }

            DatabaseSettings settings = new DatabaseSettings();
            settingsFile = settings.FileName;
            savedSettings = File.Exists(settingsFile) ? File.ReadAllText(settingsFile) : null;
        }

        /// <summary>
        /// Points DatabaseSettings (Server, Database, User, Pass) at a database of the stand-in.
        /// </summary>
        public void UseDatabase(string database)
        {
            DatabaseSettings settings = new DatabaseSettings();
            settings.Begin();
            settings.SetProperty("Server", Server);
            settings.SetProperty("Database", database);
            settings.SetProperty("User", User);
            settings.SetProperty("Pass", Password);
            settings.Commit();
        }

        /// <summary>
        /// Creates a database with the product's schema, as the database page does, and points the settings at it.
        /// </summary>
        public void UseNewDatabase(string database)
        {
            UseDatabase(database);
            MaintenanceDPBase dp = new MaintenanceDPBase();
            dp.ServerName = Server;
            dp.DatabaseName = database;
            dp.UserName = User;
            dp.Password = Password;
            dp.AuthenticationType = AuthenticationType.SqlServer;
            Assert.Equal(returnCodes.OK, new DatabaseManager().CreateDatabase(dp));
        }

        /// <summary>
        /// A row of the agents' access statistics.
        /// </summary>
        public void InsertStatus(string database, string computer, DateTime time, int allowed, int blocked, int categoryPort, int isCategory)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString(database)))
            using (SqlCommand command = new SqlCommand("INSERT INTO STATUS (COMPUTER_NAME, MESSAGE_TIMESTAMP, ALLOWED_COUNT, BLOCKED_COUNT, CATEGORY_PORT_ID, ISCATEGORYID) " +
                "VALUES (@computer, @time, @allowed, @blocked, @categoryPort, @isCategory)", connection))
            {
                connection.Open();
                command.Parameters.AddWithValue("@computer", computer);
                command.Parameters.Add("@time", SqlDbType.DateTime).Value = time;
                command.Parameters.AddWithValue("@allowed", allowed);
                command.Parameters.AddWithValue("@blocked", blocked);
                command.Parameters.AddWithValue("@categoryPort", categoryPort);
                command.Parameters.AddWithValue("@isCategory", isCategory);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The connection string the product builds for a database of the stand-in.
        /// </summary>
        public string ConnectionString(string database)
        {
            return string.Format("Data Source={0};Initial Catalog={1};Persist Security Info=True;User ID={2};Password={3};Connection Timeout=5",
                Server, database, User, Password);
        }

        public void Dispose()
        {
            try
            {
                if (!server.HasExited)
                {
                    server.Kill();
                    server.WaitForExit(5000);
                }
            }
            catch (InvalidOperationException)
            {
            }
            if (savedSettings != null)
                File.WriteAllText(settingsFile, savedSettings);
        }
    }
}
