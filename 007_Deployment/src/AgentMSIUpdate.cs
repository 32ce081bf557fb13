using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using GfiLogging;

namespace Deployment
{
    /// <summary>
    /// Builds the agent installation package for one computer or one policy: a copy of the
    /// agent MSI of the server whose Property table carries the policy, the computer id, the
    /// agent protection data and the address of the server, so that the installed agent joins
    /// this server with its policy. The MSI database is changed with the Windows Installer API.
    /// </summary>
    public class AgentMSIUpdate
    {
        #region External Method Declarations

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        private static extern int MsiOpenDatabase(string szDatabasePath, IntPtr szPersist, out IntPtr phDatabase);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        private static extern int MsiDatabaseOpenView(IntPtr hDatabase, string szQuery, out IntPtr phView);

        [DllImport("msi.dll")]
        private static extern int MsiViewExecute(IntPtr hView, IntPtr hRecord);

        [DllImport("msi.dll")]
        private static extern int MsiViewModify(IntPtr hView, int eModifyMode, IntPtr hRecord);

        [DllImport("msi.dll")]
        private static extern int MsiViewClose(IntPtr hView);

        [DllImport("msi.dll")]
        private static extern IntPtr MsiCreateRecord(uint cParams);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        private static extern int MsiRecordSetString(IntPtr hRecord, uint iField, string szValue);

        [DllImport("msi.dll")]
        private static extern int MsiDatabaseCommit(IntPtr hDatabase);

        [DllImport("msi.dll")]
        private static extern int MsiCloseHandle(IntPtr hAny);

        #endregion

        private const string AgentMsiFile = "EndPointSecurityAgent.msi";

        // MSIDBOPEN_TRANSACT: the changes are written by MsiDatabaseCommit
        private static readonly IntPtr MSIDBOPEN_TRANSACT = new IntPtr(1);
        // MSIMODIFY_ASSIGN: insert the row, or update it when the key exists
        private const int MSIMODIFY_ASSIGN = 3;

        /// <summary>
        /// Builds the package of a policy, for installing the agent by other means (a directory
        /// group policy); the computer is not known yet.
        /// </summary>
        /// <param name="policyId">The GUID of the policy.</param>
        /// <param name="outFile">The package to write.</param>
        public static void PrepareBuild(string policyId, string outFile)
        {
            PrepareBuild(policyId, outFile, "", "");
        }

        /// <summary>
        /// Builds the package of one computer.
        /// </summary>
        /// <param name="policyId">The GUID of the computer's policy.</param>
        /// <param name="outFile">The package to write.</param>
        /// <param name="computerId">The GUID of the computer.</param>
        /// <param name="extraData">The agent protection data ("-" when agent protection is off).</param>
        /// <exception cref="MSIUpdateException">The package could not be built.</exception>
        public static void PrepareBuild(string policyId, string outFile, string computerId, string extraData)
        {
            try
            {
                CommonInfo.Initialize();

                string sourceFile = CommonInfo.AgentFolderPath + "\\" + AgentMsiFile;
                GFILog.LogInfo("Preparing the agent package {0} from {1}...", outFile, sourceFile);
                File.Copy(sourceFile, outFile, true);

                ESECCrmi.Settings.AdvancedSettings settings = new ESECCrmi.Settings.AdvancedSettings();

                Dictionary<string, string> properties = new Dictionary<string, string>();
                properties.Add("POLICYID", policyId);
                properties.Add("COMPUTERID", computerId);
                properties.Add("EXTRADATA", extraData);
                properties.Add("SERVERIP", settings.GetProperty("mainIP"));
                properties.Add("LANGUAGEID", CommonInfo.LanguageId);

                SetProperties(outFile, properties);

                GFILog.LogInfo("Agent package prepared.");
            }
            catch (Exception e)
            {
                throw new MSIUpdateException("Failed to prepare the agent installation package", e);
            }
        }

        /// <summary>
        /// Writes the non-empty values into the Property table of the package.
        /// </summary>
        private static void SetProperties(string msiFile, Dictionary<string, string> properties)
        {
            IntPtr database;
            int result = MsiOpenDatabase(msiFile, MSIDBOPEN_TRANSACT, out database);
            if (result != 0)
            {
                throw new MSIUpdateException(String.Format("Failed to open the package (error {0})", result));
            }

            try
            {
                IntPtr view;
                result = MsiDatabaseOpenView(database, "SELECT `Property`, `Value` FROM `Property`", out view);
                if (result != 0)
                {
                    throw new MSIUpdateException(String.Format("Failed to open the property table (error {0})", result));
                }

                try
                {
                    MsiViewExecute(view, IntPtr.Zero);
                    foreach (KeyValuePair<string, string> property in properties)
                    {
                        if (String.IsNullOrEmpty(property.Value))
                            continue;

                        IntPtr record = MsiCreateRecord(2);
                        MsiRecordSetString(record, 1, property.Key);
                        MsiRecordSetString(record, 2, property.Value);
                        result = MsiViewModify(view, MSIMODIFY_ASSIGN, record);
                        MsiCloseHandle(record);
                        if (result != 0)
                        {
                            throw new MSIUpdateException(String.Format("Failed to set the property {0} (error {1})", property.Key, result));
                        }
                    }
                    MsiViewClose(view);
                }
                finally
                {
                    MsiCloseHandle(view);
                }

                result = MsiDatabaseCommit(database);
                if (result != 0)
                {
                    throw new MSIUpdateException(String.Format("Failed to save the package (error {0})", result));
                }
            }
            finally
            {
                MsiCloseHandle(database);
            }
        }
    }
}
