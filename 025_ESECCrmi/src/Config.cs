using System;
using System.IO;

namespace ESECCrmi
{
    /// <summary>
    /// Folders and files of the product beside the settings: the content-awareness dictionaries,
    /// the scan reports and the scan configuration read by the scan agent deployment.
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// The content-awareness dictionaries (DataDir/Dictionaries/; made by the callers when missing).
        /// </summary>
        public static string DictionariesFolder
        {
            get { return Path.Combine(CRMIIni.DataDir, "Dictionaries") + Path.DirectorySeparatorChar; }
        }

        /// <summary>
        /// The report templates and generated reports (Reports/ beside crmiini.xml, holding report.xsl).
        /// </summary>
        public static string ReportsFolder
        {
            get { return Path.Combine(CRMIIni.HomePath, "Reports") + Path.DirectorySeparatorChar; }
        }

        /// <summary>
        /// The device scan results (DataDir/DeviceScan/).
        /// </summary>
        public static string DeviceScanReportFolder
        {
            get { return Path.Combine(CRMIIni.DataDir, "DeviceScan") + Path.DirectorySeparatorChar; }
        }

        /// <summary>
        /// The scan configuration (root ESECConfiguration with SelectedPorts, SelectedDeviceCategories), written by Settings.Scan.
        /// </summary>
        public static string ScanXml
        {
            get { return SettingsFile.ResolvePath(Path.Combine(CRMIIni.DataDir, Settings.Scan.ScanFileName)); }
        }
    }
}
