/*
 * Holds one device entry as read by ScanResultHelper.GetDevice, each property taken from one child
 * element of the Device node. All of them stay default together when any child is missing or fails
 * to parse, and CreationDate is kept as unparsed text.
 */
using System;

namespace StatusRiskAssessment.Models
{
    public class Device
    {
        public string DeviceName { get; set; }
        public string DeviceInfo { get; set; }
        public bool IsConnected { get; set; }
        public int Category { get; set; }
        public int Port { get; set; }
        public string VendorId { get; set; }
        public string ProductId { get; set; }
        public string HardwareId { get; set; }
        public string Letter { get; set; }
        public string Serial { get; set; }
        public string DeviceId { get; set; }
        public Guid DeviceCatGuid { get; set; }
        public string CreationDate { get; set; }
        public int ThreatLevel { get; set; }
    }
}
