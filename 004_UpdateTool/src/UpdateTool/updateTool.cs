/*
 * Generates a Windows batch script that swaps out a program file. The script deletes the old file
 * and retries until it is gone, runs a starter script from that script's own directory, then waits
 * for the new file and launches it with an argument before deleting the batch. CreateBatch opens
 * the file and hands its stream to WriteBatch. Config reads app settings once, logging and
 * rethrowing any failure.
 */
using GfiLogging;
using System;
using System.Configuration;
using System.Globalization;
using System.IO;

namespace UpdateTool
{
    public static class BatchBuilder
    {
        public static void WriteBatch(string filePath, string targetPath, string newInstanceArg, Stream stream, string starter)
        {
            // Disposing the writer also closes the stream passed in, so callers cannot use that
            // stream afterwards.
            using (StreamWriter writer = new StreamWriter(stream))
            {
                writer.WriteLine(":retry");
                // Only the target's file name is used, so the batch must run in the directory
                // holding the target; the retry loop has no pause and repeats until deletion
                // succeeds.
                writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "DEL \"{0}\"", Path.GetFileName(targetPath)));
                writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "IF EXIST \"{0}\" GOTO :retry", Path.GetFileName(targetPath)));
                writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "CD \"{0}\"", Path.GetDirectoryName(starter)));
                writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "CALL \"{0}\"", Path.GetFileName(starter)));
                // Climbs two levels from the starter's directory, so later checks for the target's
                // file name only match when the starter sits two levels below the target's folder.
                writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "CD \"..\\..\\\""));
                writer.WriteLine("SET tries=0");
                writer.WriteLine(":retry1");
                // Waits for the installer to place the new program file before launching it, for
                // two minutes at most: after a failed or cancelled install nothing is launched.
                writer.WriteLine("SET /A tries+=1");
                writer.WriteLine("IF %tries% GTR 120 GOTO :done");
                writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "IF NOT EXIST \"{0}\" (TIMEOUT /T 1 /NOBREAK > NUL & GOTO :retry1)", Path.GetFileName(targetPath)));
                writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "CALL \"{0}\" {1}", Path.GetFileName(targetPath), newInstanceArg));
                writer.WriteLine(":done");
                // Uses the full path, so the batch deletes itself as its final command.
                writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "DEL \"{0}\"", filePath));
                writer.Flush();
            }
        }

        public static void CreateBatch(string filePath, string targetPath, string newInstanceArg, string starter)
        {
            // FileMode.Create overwrites an existing batch at this path.
            using (FileStream fs = File.Open(filePath, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                WriteBatch(filePath, targetPath, newInstanceArg, fs, starter);
            }
        }
    }

    public static class Config
    {
        /// <summary>
        /// A missing "debug" or "debugUrl" setting makes bool.Parse or the Uri constructor throw,
        /// and the rethrow turns the first use of Config into a TypeInitializationException.
        /// </summary>
        static Config()
        {
            try
            {
                InstallerName = ConfigurationManager.AppSettings["installerName"];
                Debug = bool.Parse(ConfigurationManager.AppSettings["debug"]);
                // The URL and product setting are loaded from the debug keys whatever the Debug
                // flag says.
                Url = new Uri(ConfigurationManager.AppSettings["debugUrl"]);
                ProductName = ConfigurationManager.AppSettings["debugProductCode"];
            }
            catch (Exception e)
            {
                GFILog.LogError("Failed to read app settings: {0}", e.Message);
                throw;
            }
        }
        public static Uri Url { get; set; }
        public static string ProductName { get; set; }
        public static bool Debug { get; set; }
        public static string InstallerName { get; set; }
    }
}
