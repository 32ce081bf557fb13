// Stand-in for Microsoft SQL Server. It is not SQL Server: a small TDS server on 127.0.0.1 that
// keeps each database as a SQLite file (Mono.Data.Sqlite) and translates only the T-SQL forms the
// product and its data layer send.

using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServer
{
    /// <summary>
    /// What the command line gives: port, data folder, the one accepted login.
    /// </summary>
    internal class ServerSettings
    {
        public int Port;
        public string DataFolder;
        public string User;
        public string Password;
        public bool Verbose;
    }

    /// <summary>
    /// SqlServer.exe port dataFolder user password [-v].
    /// </summary>
    internal static class Program
    {
        #region Private Members

        private static readonly object consoleLock = new object();

        #endregion

        #region Entry Point

        private static int Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.Error.WriteLine("SQL Server stand-in. Usage: SqlServer.exe <port> <data folder> <user> <password> [-v]");
                return 2;
            }

            ServerSettings settings = new ServerSettings();
            if (!int.TryParse(args[0], out settings.Port) || settings.Port <= 0 || settings.Port > 65535)
            {
                Console.Error.WriteLine("Invalid port: {0}", args[0]);
                return 2;
            }
            settings.DataFolder = Path.GetFullPath(args[1]);
            settings.User = args[2];
            settings.Password = args[3];
            for (int i = 4; i < args.Length; i++)
            {
                if (args[i] == "-v")
                {
                    settings.Verbose = true;
                }
            }
            Directory.CreateDirectory(settings.DataFolder);

            TcpListener listener = new TcpListener(IPAddress.Loopback, settings.Port);
            try
            {
                listener.Start();
            }
            catch (SocketException e)
            {
                Console.Error.WriteLine("Cannot listen on 127.0.0.1:{0}: {1}", settings.Port, e.Message);
                return 1;
            }
            Log("SQL Server stand-in listening on 127.0.0.1:{0}, databases in {1}", settings.Port, settings.DataFolder);

            int spid = 50;
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                client.NoDelay = true;
                spid = spid >= 32000 ? 51 : spid + 1;
                TdsSession session = new TdsSession(client, settings, spid);
                Thread thread = new Thread(session.Run);
                thread.IsBackground = true;
                thread.Name = "TDS session " + spid;
                thread.Start();
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// One line on the console, serialised between the session threads.
        /// </summary>
        internal static void Log(string format, params object[] args)
        {
            lock (consoleLock)
            {
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + string.Format(format, args));
            }
        }

        #endregion
    }
}
