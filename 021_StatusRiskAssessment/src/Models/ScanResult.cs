/*
 * Holds one scan report's totals and its per-computer Results as read by
 * ScanResultHelper.GetScanResult. That method fills every property from required root elements or
 * returns null rather than a partly filled object.
 */
using System;
using System.Collections.Generic;

namespace StatusRiskAssessment.Models
{
    public class ScanResult
    {
        public IEnumerable<Result> Results { get; set; }
        public int RiskLevel { get; set; }
        public DateTime Time { get; set; }
        public TimeSpan Duration { get; set; }
        public string Target { get; set; }
        public int ScannedCount { get; set; }
        public int SuccessCount { get; set; }
        public int ProtectedCount { get; set; }
        public int DevicesCount { get; set; }
        public int ConnectedDevicesCount { get; set; }
    }
}
