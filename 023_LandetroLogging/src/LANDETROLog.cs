using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;

namespace LandetroLogging
{
    /// <summary>
    /// Kinds of log entries.
    /// </summary>
    public enum LANDETROLogType
    {
        Debug,
        Info,
        Warning,
        Error,
        LANDETROLogTypeError = Error
    }

    /// <summary>
    /// Process wide log: one file per process in the LogDir named by crmiini.xml
    /// (or Logs beside the executable), thread safe, never throws.
    /// </summary>
    public static class LANDETROLog
    {
        #region Private Members

        private static readonly object syncRoot = new object();
        private static string logFile;

        #endregion

        #region Public Methods

        public static void LogInfo(string format, params object[] args)
        {
            Write(LANDETROLogType.Info, format, args);
        }

        public static void LogWarning(string format, params object[] args)
        {
            Write(LANDETROLogType.Warning, format, args);
        }

        public static void LogError(string format, params object[] args)
        {
            Write(LANDETROLogType.Error, format, args);
        }

        public static void LogEntry(LANDETROLogType type, string format, params object[] args)
        {
            Write(type, format, args);
        }

        #endregion

        #region Private Methods

        internal static void Write(LANDETROLogType type, string format, object[] args)
        {
            try
            {
                string line = String.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2,-7} {3}: {4}",
                    DateTime.Now, Thread.CurrentThread.ManagedThreadId, type, GetCaller(), Format(format, args));

                lock (syncRoot)
                {
                    if (logFile == null)
                        logFile = GetLogFile();
                    if (logFile.Length == 0)
                        Trace.WriteLine(line);
                    else
                        File.AppendAllText(logFile, line + Environment.NewLine, Encoding.UTF8);
                }
            }
            catch (Exception ex)
            {
                try { Trace.WriteLine(ex.Message); }
                catch { }
            }
        }

        private static string Format(string format, object[] args)
        {
            if (format == null)
                format = String.Empty;
            if (args == null || args.Length == 0)
                return format;
            try
            {
                return String.Format(format, args);
            }
            catch (FormatException)
            {
                StringBuilder text = new StringBuilder(format);
                foreach (object arg in args)
                    text.Append(' ').Append(arg);
                return text.ToString();
            }
        }

        private static string GetCaller()
        {
            StackTrace trace = new StackTrace(2, false);
            for (int i = 0; i < trace.FrameCount; i++)
            {
                MethodBase method = trace.GetFrame(i).GetMethod();
                if (method == null || method.DeclaringType == null)
                    continue;
                if (method.DeclaringType == typeof(LANDETROLog) || method.DeclaringType.Namespace == "GfiLogging")
                    continue;
                return method.DeclaringType.Name + "." + method.Name;
            }
            return String.Empty;
        }

        /// <summary>
        /// LogDir of crmiini.xml beside the executables, else Logs beside them, else "" (Trace).
        /// </summary>
        private static string GetLogFile()
        {
            string baseDir = Path.GetDirectoryName(typeof(LANDETROLog).Assembly.Location);
            string name = "log";
            try
            {
                Assembly entry = Assembly.GetEntryAssembly();
                name = entry != null ? entry.GetName().Name : Process.GetCurrentProcess().ProcessName;
            }
            catch { }

            string[] folders = { ReadLogDir(baseDir), Path.Combine(baseDir, "Logs") };
            foreach (string folder in folders)
            {
                if (String.IsNullOrEmpty(folder))
                    continue;
                try
                {
                    Directory.CreateDirectory(folder);
                    string file = Path.Combine(folder, name + ".log");
                    File.AppendAllText(file, String.Empty);
                    return file;
                }
                catch { }
            }
            return String.Empty;
        }

        private static string ReadLogDir(string baseDir)
        {
            try
            {
                string ini = Path.Combine(baseDir, "crmiini.xml");
                if (!File.Exists(ini))
                    return null;
                XmlDocument doc = new XmlDocument();
                doc.Load(ini);
                XmlNodeList nodes = doc.GetElementsByTagName("LogDir");
                if (nodes.Count == 0 || nodes[0].InnerText.Trim().Length == 0)
                    return null;
                return Path.Combine(baseDir, nodes[0].InnerText.Trim().Replace('\\', Path.DirectorySeparatorChar));
            }
            catch
            {
                return null;
            }
        }

        #endregion
    }
}
