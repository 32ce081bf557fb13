using System;
using System.Globalization;
using System.IO;

namespace StatusRiskAssessment
{
    /// <summary>
    /// Names of the scan result files that a device scan leaves in Config.DeviceScanReportFolder.
    /// </summary>
    public static class ScanUtils
    {
        /// <summary>
        /// A scan result file is named after the time its scan ended: ScanResult_yyyyMMdd_HHmmss.xml.
        /// </summary>
        public const string ScanResultFileNameFormat = "'ScanResult_'yyyyMMdd'_'HHmmss'.xml'";

        /// <summary>
        /// True when the file (a name or a path) is named as a scan result file. Any other file
        /// of the folder is not a scan result.
        /// </summary>
        /// <param name="filePath">Name or path of the file.</param>
        public static bool IsValidScanResultFileName(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                return false;

            DateTime time;
            return DateTime.TryParseExact(Path.GetFileName(filePath), ScanResultFileNameFormat,
                CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
        }
    }
}
