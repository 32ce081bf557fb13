// Stand-in for Microsoft SQL Server: the databases, one SQLite file each in the data folder.

using System;
using System.IO;
using Mono.Data.Sqlite;

namespace SqlServer
{
    /// <summary>
    /// &lt;folder&gt;/&lt;name&gt;.db per database; names are case-insensitive; master is built in.
    /// </summary>
    internal class DataFolder
    {
        #region Constants

        public const string Master = "master";

        #endregion

        #region Private Members

        private static readonly object createLock = new object();
        private readonly string folder;

        #endregion

        #region Constructors

        public DataFolder(string folder)
        {
            this.folder = folder;
        }

        #endregion

        #region Public Methods

        public static bool IsMaster(string name)
        {
            return string.Equals(name, Master, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A name that can be a file name in the folder.
        /// </summary>
        public static bool IsValidName(string name)
        {
            return !string.IsNullOrEmpty(name) && name.Trim().Length == name.Length && name.IndexOf("..", StringComparison.Ordinal) < 0 &&
                name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && name.IndexOfAny(new[] { '/', '\\', ':', '*', '?', '"', '<', '>', '|' }) < 0;
        }

        /// <summary>
        /// The database's name as stored (its file's spelling), or null when it does not exist.
        /// </summary>
        public string Find(string name)
        {
            if (IsMaster(name))
            {
                return Master;
            }
            if (!IsValidName(name) || !Directory.Exists(folder))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(folder, "*.db"))
            {
                string stored = Path.GetFileNameWithoutExtension(file);
                if (string.Equals(stored, name, StringComparison.OrdinalIgnoreCase))
                {
                    return stored;
                }
            }
            return null;
        }

        /// <summary>
        /// The file of an existing database (null for master, which lives in memory).
        /// </summary>
        public string FilePath(string storedName)
        {
            return IsMaster(storedName) ? null : Path.Combine(folder, storedName + ".db");
        }

        /// <summary>
        /// CREATE DATABASE: an empty SQLite file in WAL mode; 1801 when the name exists.
        /// </summary>
        public void Create(string name)
        {
            if (!IsValidName(name))
            {
                throw new ServerError(102, 15, string.Format("Incorrect syntax near '{0}'.", name));
            }
            lock (createLock)
            {
                if (Find(name) != null)
                {
                    throw new ServerError(1801, 16, string.Format("Database '{0}' already exists. Choose a different database name.", name));
                }
                using (SqliteConnection connection = Open(Path.Combine(folder, name + ".db")))
                {
                }
            }
        }

        /// <summary>
        /// An open connection to a database file (created when missing), in WAL mode with a busy timeout.
        /// </summary>
        public static SqliteConnection Open(string file)
        {
            // Open itself sets the journal mode (Delete unless named), so WAL is named here
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
            builder.DataSource = file ?? ":memory:";
            builder.Version = 3;
            builder.DefaultTimeout = 10;
            SqliteConnection connection = new SqliteConnection(builder.ConnectionString + ";Journal Mode=WAL");
            connection.Open();
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = "PRAGMA busy_timeout = 10000";
                command.ExecuteNonQuery();
            }
            return connection;
        }

        #endregion
    }
}
