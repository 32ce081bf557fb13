/*
 * Reads a scan report XML file into a ScanResult with its Result, Computer and Device objects.
 * GetScanResult loads the whole file and reads the totals from fixed child elements of the root.
 * It turns each Result element found at any depth into a Result through GetResult, which pairs
 * GetComputer for the Computer element with GetDevice for each Device under Devices. Errors are
 * handled at two levels: GetComputer and GetDevice log and return a default object so one bad node
 * keeps its place, while any other failure makes GetScanResult log and return null. No state is
 * kept between calls.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using LandetroLogging;
using OpCommon.Extensions;
using StatusRiskAssessment.Models;

namespace StatusRiskAssessment.Helpers
{
    public static class ScanResultHelper
    {
        public static ScanResult GetScanResult(string filePath)
        {
            // A null or empty path returns null without logging anything, so the caller gets the
            // same null as for a failed parse but the log stays silent.
            if(string.IsNullOrEmpty(filePath))
                return null;

            try
            {
                using(var reader = new StreamReader(filePath))
                {
                    // The whole document is loaded into memory here, so nothing is read from the
                    // reader after it is disposed.
                    var doc = XDocument.Load(reader);
                    var rootElement = doc.Root;
                    // Every root child read here is required: a missing one makes Element return
                    // null and .Value throw, and a non-numeric count makes int.Parse throw, both
                    // ending in the catch below. Duration and Time use the en-US culture, so their
                    // text format does not depend on the machine's culture.
                    var result = new ScanResult
                    {
                        RiskLevel = int.Parse(rootElement.Element("RiskLevel").Value),
                        ConnectedDevicesCount = int.Parse(rootElement.Element("NrConnDevs").Value),
                        DevicesCount = int.Parse(rootElement.Element("NrDevs").Value),
                        Duration =
                            TimeSpan.Parse(rootElement.Element("Duration").Value, CultureInfo.CreateSpecificCulture("en-US")),
                        ProtectedCount = int.Parse(rootElement.Element("NrProt").Value),
                        ScannedCount = int.Parse(rootElement.Element("NrScanned").Value),
                        SuccessCount = int.Parse(rootElement.Element("NrSuccess").Value),
                        Target = rootElement.Element("Target").Value,
                        Time = DateTime.Parse(rootElement.Element("Time").Value, CultureInfo.CreateSpecificCulture("en-US")),
                        Results = rootElement.Descendants("Result").NullGuard().Select(e => GetResult(e)).ToList()
                    };
                    // Results is built once here, inside this try, so a failure in GetResult
                    // is logged and gives null.
                    return result;
                }
            }
            catch(Exception ex)
            {
                // Only the message is logged, and the caller gets null alike for a missing file,
                // malformed XML or a missing or invalid field.
                LANDETROLog.LogError("Error parsing the last scan file: {0}", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Expects a Devices child. Without one, Descendants is called on null and throws, and
        /// GetScanResult, which builds Results, logs it and returns null.
        /// </summary>
        private static Result GetResult(XElement element)
        {
            var computerElement = element.Element("Computer");
            var devicesElement = element.Element("Devices");
            // Devices is left as a deferred Select, so GetDevice runs each time the sequence is
            // enumerated, after GetScanResult has returned, and its error logs repeat with each
            // enumeration. Descendants matches Device elements at any depth under Devices.
            var result = new Result
            {
                Computer = GetComputer(computerElement),
                Devices = devicesElement.Descendants("Device").NullGuard().Select(e => GetDevice(e))
            };
            return result;
        }

        private static Computer GetComputer(XElement element)
        {
            // Kept as a default Computer so that if any step below throws, this one is returned
            // with every flag false, RiskLevel 0 and null strings, unlike the 10 given for a
            // missing RiskLevel attribute.
            var computer = new Computer();
            try
            {
                var isProtected = element.GetAttributeByName("Protected");
                var riskLevel = element.GetAttributeByName("RiskLevel");
                var scanned = element.GetAttributeByName("Scanned");
                var hasHighRiskDevices = element.GetAttributeByName("HighRiskDevices");
                var hasMediumRiskDevices = element.GetAttributeByName("MediumRiskDevices");
                var hasLowRiskDevices = element.GetAttributeByName("LowRiskDevices");
                var contentChecking = element.GetAttributeByName("ContentChecking");
                var encryption = element.GetAttributeByName("Encryption");
                var fileTypeChecking = element.GetAttributeByName("FileTypeChecking");
                var lastVersionAgent = element.GetAttributeByName("LastVersionAgent");
                var realComputerName = element.GetAttributeByName("RealComputerName");
                var realComputerIp = element.GetAttributeByName("RealComputerIp");
                // The initializer assigns computer only after every member is read, so no
                // half-filled Computer is returned. Each flag is true only when its attribute
                // exists and equals "1"; "0", "true" or a missing attribute give false. RiskLevel
                // is capped at 10: missing gives 10, "15" gives 10, "3" stays 3, and non-numeric
                // text throws into the catch. RealComputerName falls back to the element's text,
                // and RealComputerIp falls back to string.Empty.
                computer = new Computer
                {
                    Name = element.Value,
                    IsProtected = isProtected != null && isProtected.Value.Equals("1", StringComparison.InvariantCultureIgnoreCase),
                    IsScanned = scanned != null && scanned.Value.Equals("1", StringComparison.InvariantCultureIgnoreCase),
                    RiskLevel = riskLevel == null ? 10 : Math.Min(int.Parse(riskLevel.Value), 10),
                    HasHighRiskDevices = hasHighRiskDevices != null &&
                                         hasHighRiskDevices.Value.Equals("1", StringComparison.InvariantCultureIgnoreCase),
                    HasMediumRiskDevices = hasMediumRiskDevices != null &&
                                           hasMediumRiskDevices.Value.Equals("1", StringComparison.InvariantCultureIgnoreCase),
                    HasLowRiskDevices = hasLowRiskDevices != null &&
                                        hasLowRiskDevices.Value.Equals("1", StringComparison.InvariantCultureIgnoreCase),
                    IsContentCheckingEnabled = contentChecking != null &&
                                               contentChecking.Value.Equals("1", StringComparison.InvariantCultureIgnoreCase),
                    IsEncryptionEnabled = encryption != null && encryption.Value.Equals("1", StringComparison.InvariantCultureIgnoreCase),
                    IsFileTypeCheckingEnabled = fileTypeChecking != null &&
                                                fileTypeChecking.Value.Equals("1", StringComparison.InvariantCultureIgnoreCase),
                    IsLastVersionAgent = lastVersionAgent != null &&
                                         lastVersionAgent.Value.Equals("1", StringComparison.InvariantCultureIgnoreCase),
                    RealComputerName = realComputerName == null ? element.Value : realComputerName.Value,
                    RealComputerIp = realComputerIp == null ? string.Empty : realComputerIp.Value
                };
            }
            catch(Exception ex)
            {
                LANDETROLog.LogError("Error parsing the computer node: {0}", ex.Message);
            }
            return computer;
        }

        private static Device GetDevice(XElement element)
        {
            // As in GetComputer, a node that lacks any child read below, or has a non-numeric
            // Category, Port or TLevel or an unparsable DeviceCatGUID, yields this default Device
            // instead of being dropped, so it still appears in Devices.
            var device = new Device();
            try
            {
                // Every listed child is required, and device is assigned only after all of them
                // parse, so a returned Device is either fully read or fully default.
                device = new Device
                {
                    Category = int.Parse(element.Element("Category").Value),
                    CreationDate = element.Element("CreationDate").Value,
                    DeviceCatGuid = Guid.Parse(element.Element("DeviceCatGUID").Value),
                    DeviceId = element.Element("DeviceId").Value,
                    DeviceInfo = element.Element("DeviceInfo").Value,
                    DeviceName = element.Element("DeviceName").Value,
                    HardwareId = element.Element("HardwareID").Value,
                    IsConnected = element.Element("Connected").Value.Equals("1", StringComparison.InvariantCultureIgnoreCase),
                    Letter = element.Element("Letter").Value,
                    Port = int.Parse(element.Element("Port").Value),
                    ProductId = element.Element("ProductID").Value,
                    Serial = element.Element("Serial").Value,
                    ThreatLevel = int.Parse(element.Element("TLevel").Value),
                    VendorId = element.Element("VendorID").Value
                };
            }
            catch(Exception ex)
            {
                LANDETROLog.LogError("Error parsing device node: {0}", ex.Message);
            }
            return device;
        }
    }
}
