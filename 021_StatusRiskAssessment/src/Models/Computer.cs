/*
 * Holds one scanned computer as read by ScanResultHelper.GetComputer: the flags are true only for
 * attributes equal to "1", RiskLevel is capped at 10, and RealComputerName and RealComputerIp fall
 * back to the element text and string.Empty.
 */
namespace StatusRiskAssessment.Models
{
    public class Computer
    {
        public string Name { get; set; }
        public bool IsContentCheckingEnabled { get; set; }
        public bool IsFileTypeCheckingEnabled { get; set; }
        public bool IsEncryptionEnabled { get; set; }
        public bool HasLowRiskDevices { get; set; }
        public bool HasMediumRiskDevices { get; set; }
        public bool HasHighRiskDevices { get; set; }
        public bool IsLastVersionAgent { get; set; }
        public bool IsScanned { get; set; }
        public bool IsProtected { get; set; }
        public int RiskLevel { get; set; }
        public string RealComputerName { get; set; }
        public string RealComputerIp { get; set; }
    }
}
