using System;
using LandetroLogging;

namespace GfiLogging
{
    /// <summary>
    /// Older name of LANDETROLogType.
    /// </summary>
    public enum GFILogType
    {
        Debug,
        Info,
        Warning,
        Error
    }

    /// <summary>
    /// Older name of the log: forwards to LANDETROLog.
    /// </summary>
    public static class GFILog
    {
        public static void LogInfo(string format, params object[] args)
        {
            LANDETROLog.Write(LANDETROLogType.Info, format, args);
        }

        public static void LogWarning(string format, params object[] args)
        {
            LANDETROLog.Write(LANDETROLogType.Warning, format, args);
        }

        public static void LogError(string format, params object[] args)
        {
            LANDETROLog.Write(LANDETROLogType.Error, format, args);
        }

        public static void LogEntry(GFILogType type, string format, params object[] args)
        {
            LANDETROLog.Write((LANDETROLogType)Enum.Parse(typeof(LANDETROLogType), type.ToString()), format, args);
        }
    }
}
