using System;
using System.Globalization;
using System.IO;

using LandetroLogging;

namespace ESECCrmi
{
    /// <summary>
    /// The audit of policy changes: each AddLog appends a line (time, policy, operator, text) to
    /// policies.log in the log folder.
    /// </summary>
    public class PoliciesLogging
    {
        #region Private Members

        private const string LogFileName = "policies.log";

        private static readonly object fileLock = new object();

        #endregion

        #region Properties

        /// <summary>
        /// The policy the next lines are about.
        /// </summary>
        public string PolicyId { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Appends a line about the current policy.
        /// </summary>
        public void AddLog(string text)
        {
            string line = String.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss}\t{1}\t{2}\t{3}",
                DateTime.Now, PolicyId ?? String.Empty, Environment.UserName, text);
            try
            {
                string folder = new CRMIIni().GetProperty("LogDir");
                lock (fileLock)
                {
                    if (!Directory.Exists(folder))
                        Directory.CreateDirectory(folder);
                    File.AppendAllText(Path.Combine(folder, LogFileName), line + Environment.NewLine);
                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("PoliciesLogging: {0}", ex.Message);
            }
        }

        #endregion
    }
}
