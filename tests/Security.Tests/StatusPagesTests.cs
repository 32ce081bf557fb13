using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ESECCrmi;
using ESECDataProtocols;
using ESECDbOperations;
using LandetroAppFramework;
using LandetroAppFramework.Interfaces;
using StatusComm;
using Xunit;
using static Security.Tests.ConsoleHost;

namespace Security.Tests
{
    /// <summary>
    /// The status pages idMonitorAgents (018), idMonitorRiskAssessment (021) and
    /// idMonitorStatistics (022), loaded by the console's framework as the user opens them.
    /// </summary>
    public class StatusPagesTests : IDisposable
    {
        private const string PolicyGuid = "a5c1f9d2-3b4e-4f60-8d7a-1e2b3c4d5e6f";

        private readonly string backup = Path.Combine(Path.GetTempPath(), "esec-statuspages-backup-" + Guid.NewGuid().ToString("N"));

        public StatusPagesTests()
        {
            TestEnvironment.Ensure();
            TestEnvironment.ResetData();
            TestEnvironment.CopyFolder(TestEnvironment.DataDir, backup);
        }

        public void Dispose()
        {
            Directory.Delete(TestEnvironment.DataDir, true);
            TestEnvironment.CopyFolder(backup, TestEnvironment.DataDir);
            Directory.Delete(backup, true);
        }

        [Fact]
        public void AgentsListShowsOnlineByLastHeartbeatAndPendingActions()
        {
            Computer online = AddComputer("online-pc", PolicyGuid, false, 0);
            Computer offline = AddComputer("offline-pc", PolicyGuid, false, 0);
            AddComputer("pending-pc", PolicyGuid, true, (int)DeploymentHistory.DeploymentType.Update);
            Beeping beeping = new Beeping();
            beeping.Begin();
            beeping.SetBeep(online.ComputerGuid, DateTime.Now.AddSeconds(-30).ToOADate().ToString(CultureInfo.InvariantCulture));
            // the limit is two minutes
            beeping.SetBeep(offline.ComputerGuid, DateTime.Now.AddMinutes(-10).ToOADate().ToString(CultureInfo.InvariantCulture));
            beeping.Commit();
            Dictionary<string, string[]> rows = new Dictionary<string, string[]>();

            RunConsole(delegate(IFramework framework)
            {
                framework.SendRequest("test", "idMonitorAgents", "Select", true);
                Control page = FindControl<Control>("StatusAgents.AgentsStatusPage");
                ListView list = GetField<ListView>(GetField<Control>(page, "agentsStatusPanel"), "lvAgents");
                Pump(() => list.VirtualListSize == 3, 20000);
                for (int i = 0; i < list.VirtualListSize; i++)
                {
                    ListViewItem item = list.Items[i];
                    rows[item.SubItems[0].Text] = new string[] { item.SubItems[2].Text, item.SubItems[3].Text };
                }
            });

            Assert.Equal(3, rows.Count);
            Assert.Equal("Yes", rows["online-pc"][0]);
            Assert.StartsWith("Online (last message:", rows["online-pc"][1]);
            Assert.StartsWith("Offline (last message:", rows["offline-pc"][1]);
            Assert.Equal("Update pending", rows["pending-pc"][0]);
            Assert.Equal("N/A", rows["pending-pc"][1]);
        }

        [Fact]
        public void CollectingAnAgentsDebugLogsReportsWhatTheTaskReports()
        {
            // a name that resolves nowhere: the task stops at its ping
            AddComputer("offline-pc.invalid", PolicyGuid, false, 0);
            List<string> messages = new List<string>();

            RunConsole(delegate(IFramework framework)
            {
                framework.SendRequest("test", "idMonitorAgents", "Select", true);
                Control page = FindControl<Control>("StatusAgents.AgentsStatusPage");
                Control panel = GetField<Control>(page, "agentsStatusPanel");
                ListView list = GetField<ListView>(panel, "lvAgents");
                Pump(() => list.VirtualListSize == 1, 20000);
                list.SelectedIndices.Add(0);
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    foreach (Form form in new List<Form>(Application.OpenForms.Cast<Form>()))
                    {
                        if (form.Visible && form.GetType().Name == "MessageBoxForm")
                        {
                            // Mono's message box draws its text, held in msgbox_text
                            messages.Add((string)GetField<string>(form, "msgbox_text"));
                            form.DialogResult = DialogResult.OK;
                        }
                    }
                };
                timer.Start();
                // the panel's menu item: the dialog runs the task and closes when it has answered
                Call(panel, "collectDebugLogsToolStripMenuItem_Click", null, EventArgs.Empty);
                timer.Stop();
            });

            Assert.Equal(new List<string> { "The computer is offline." }, messages);
        }

        [Fact]
        public void RiskAssessmentShowsTheNewestScanResultAndWritesItsReport()
        {
            string folder = Config.DeviceScanReportFolder;
            Directory.CreateDirectory(folder);
            WriteScanResult(Path.Combine(folder, "ScanResult_20240101_100000.xml"), 9, DateTime.Now.AddHours(-2));
            WriteScanResult(Path.Combine(folder, "ScanResult_20240102_100000.xml"), 7, DateTime.Now.AddHours(-1));
            // newer, but not named as a scan result
            WriteScanResult(Path.Combine(folder, "ScanResult_copy.xml"), 2, DateTime.Now);
            float needle = -1;
            string scanned = null, successful = null, protectedCount = null, unprotected = null, devices = null;
            List<string> computerRows = new List<string>();
            string report = null;
            // the service, as it starts, rejects any pending scan request
            ServiceProvider.ServiceProvider service = new ServiceProvider.ServiceProvider();
            service.StartSp(true);
            service.StopSp();

            RunConsole(delegate(IFramework framework)
            {
                framework.SendRequest("test", "idMonitorRiskAssessment", "select", true);
                Control page = FindControl<Control>("StatusRiskAssessment.RiskAssessmentStatusPage");
                Control summary = GetField<Control>(page, "summaryStatusPanel");
                Label scannedLabel = GetField<Label>(summary, "lblScannedEndpoints");
                Pump(() => scannedLabel.Text == "3", 20000);
                needle = GetField<DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleNeedleComponent>(
                    GetField<Control>(page, "dataLeakageStatusPanel"), "arcScaleNeedleComponent").Value;
                scanned = scannedLabel.Text;
                successful = GetField<Label>(summary, "lblSuccessfulScans").Text;
                protectedCount = GetField<Label>(summary, "lblProtectedEndpoints").Text;
                unprotected = GetField<Label>(summary, "lblUnprotectedEndpoints").Text;
                devices = GetField<Label>(summary, "lblDevicesDiscovered").Text;
                Control computers = GetField<Control>(page, "computersStatusPanel");
                DevExpress.XtraGrid.Views.Grid.GridView grid = GetField<DevExpress.XtraGrid.Views.Grid.GridView>(computers, "computersGridView");
                DevExpress.XtraGrid.Columns.GridColumn status = GetField<DevExpress.XtraGrid.Columns.GridColumn>(computers, "statusGridColumn");
                for (int i = 0; grid.GetRow(i) != null; i++)
                {
                    StatusRiskAssessment.Models.Computer row = (StatusRiskAssessment.Models.Computer)grid.GetRow(i);
                    computerRows.Add(row.Name + " " + row.RiskLevel + " " + grid.GetRowCellValue(i, status));
                }

                // the report link: the report is written, then handed to a browser this machine lacks
                DateTime before = DateTime.Now.AddSeconds(-1);
                try
                {
                    Call(page, "llViewReport_LinkClicked", null, null);
                }
                catch (Win32Exception)
                {
                }
                foreach (string file in Directory.GetFiles(Config.ReportsFolder, "Report_*.html"))
                {
                    if (File.GetLastWriteTime(file) >= before)
                    {
                        report = File.ReadAllText(file);
                        File.Delete(file);
                    }
                }
            });

            Assert.Equal(7f, needle);
            Assert.Equal("3", scanned);
            Assert.Equal("2", successful);
            Assert.Equal("1", protectedCount);
            Assert.Equal("1", unprotected);
            Assert.Equal("4", devices);
            // by risk, highest first; a computer not scanned has no risk level and counts as 10
            Assert.Equal(new List<string> { "down-pc 10 Offline", "risky-pc 8 Unprotected", "safe-pc 2 Protected" }, computerRows);
            Assert.NotNull(report);
            Assert.Contains("risky-pc", report);
            Assert.Contains("7 / 10", report);
            // the risk factors the page adds to the scanned, unprotected computer
            Assert.Contains("Encryption disabled", report);
        }

        [Fact]
        public void StatisticsShowTheTotalsOfAllComputersAndOfOne()
        {
            using (SqlServerFixture sql = new SqlServerFixture())
            {
                string database = "StatusPages" + Guid.NewGuid().ToString("N").Substring(0, 8);
                sql.UseNewDatabase(database);
                DateTime now = DateTime.Now;
                sql.InsertStatus(database, "pc-one", now, 3, 1, (int)DeviceCategories.StorageDevices, 0);
                sql.InsertStatus(database, "pc-one", now, 7, 7, (int)ConectivityPorts.USB, 1);
                sql.InsertStatus(database, "pc-two", now, 2, 4, (int)DeviceCategories.Printers, 0);
                sql.InsertStatus(database, "pc-two", now, 1, 2, (int)ConectivityPorts.USB, 1);
                sql.InsertStatus(database, "pc-two", now, 5, 0, (int)ConectivityPorts.Bluetooth, 1);
                double[] allPorts = null, allUsb = null, allStorage = null, allPrinters = null;
                double[] onePorts = null, oneUsb = null, oneStorage = null, onePrinters = null;
                double[] allTimes = null, oneTimes = null;
                bool classesShown = false;

                RunConsole(delegate(IFramework framework)
                {
                    framework.SendRequest("test", "idMonitorStatistics", "Select", true);
                    Control page = FindControl<Control>("StatusStatistics.StatisticsStatusPage");
                    Control ports = GetField<Control>(page, "portStatusPanel");
                    Control classes = GetField<Control>(page, "deviceClassesStatusPanel");
                    Control times = GetField<Control>(page, "protectionStatusPanel");
                    ComboBox computers = GetField<ComboBox>(page, "cbComputers");
                    Control classesChart = GetField<Control>(classes, "chartStatus");
                    Pump(() => SeriesTotals(ports)[0] == 13 && computers.Items.Count == 3 && classesChart.Visible, 30000);
                    classesShown = classesChart.Visible;
                    allPorts = SeriesTotals(ports);
                    allUsb = SeriesTotals(ports, "USB");
                    allStorage = SeriesTotals(classes, "Storage devices");
                    allPrinters = SeriesTotals(classes, "Printers");
                    allTimes = SeriesTotals(times);

                    computers.SelectedItem = "pc-one";
                    Pump(() => SeriesTotals(ports)[0] == 7, 10000);
                    onePorts = SeriesTotals(ports);
                    oneUsb = SeriesTotals(ports, "USB");
                    oneStorage = SeriesTotals(classes, "Storage devices");
                    onePrinters = SeriesTotals(classes, "Printers");
                    oneTimes = SeriesTotals(times);
                });

                Assert.True(classesShown);
                // allowed, blocked
                Assert.Equal(new double[] { 13, 9 }, allPorts);
                Assert.Equal(new double[] { 8, 9 }, allUsb);
                Assert.Equal(new double[] { 3, 1 }, allStorage);
                Assert.Equal(new double[] { 2, 4 }, allPrinters);
                Assert.Equal(new double[] { 7, 7 }, onePorts);
                Assert.Equal(new double[] { 7, 7 }, oneUsb);
                Assert.Equal(new double[] { 3, 1 }, oneStorage);
                Assert.Equal(new double[] { 0, 0 }, onePrinters);
                // the per-time chart counts the device-category rows
                Assert.Equal(new double[] { 5, 5 }, allTimes);
                Assert.Equal(new double[] { 3, 1 }, oneTimes);
            }
        }

        #region Helpers

        /// <summary>
        /// A scan result of three computers: one scanned and unprotected with three devices, one
        /// scanned and protected with one device, one not scanned.
        /// </summary>
        private static void WriteScanResult(string path, int riskLevel, DateTime written)
        {
            string device = "<Device><Category>{0}</Category><CreationDate>2024-01-01</CreationDate><DeviceCatGUID>{1}</DeviceCatGUID>" +
                "<DeviceId>d{2}</DeviceId><DeviceInfo>info</DeviceInfo><DeviceName>device {2}</DeviceName><HardwareID>hw</HardwareID>" +
                "<Connected>1</Connected><Letter>E:</Letter><Port>1</Port><ProductID>p</ProductID><Serial>s{2}</Serial>" +
                "<TLevel>{3}</TLevel><VendorID>v</VendorID></Device>";
            string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ScanResult>" +
                "<RiskLevel>" + riskLevel + "</RiskLevel><NrConnDevs>4</NrConnDevs><NrDevs>4</NrDevs><Duration>00:02:30</Duration>" +
                "<NrProt>1</NrProt><NrScanned>3</NrScanned><NrSuccess>2</NrSuccess><Target>office</Target><Time>1/2/2024 10:00:00 AM</Time>" +
                "<Result><Computer Protected=\"0\" RiskLevel=\"8\" Scanned=\"1\" HighRiskDevices=\"1\" MediumRiskDevices=\"0\" LowRiskDevices=\"0\" " +
                "ContentChecking=\"1\" Encryption=\"0\" FileTypeChecking=\"1\" LastVersionAgent=\"0\">risky-pc</Computer><Devices>" +
                string.Format(device, 3, Guid.NewGuid(), 1, 1) + string.Format(device, 3, Guid.NewGuid(), 2, 1) +
                string.Format(device, 4, Guid.NewGuid(), 3, 2) + "</Devices></Result>" +
                "<Result><Computer Protected=\"1\" RiskLevel=\"2\" Scanned=\"1\" HighRiskDevices=\"0\" MediumRiskDevices=\"0\" LowRiskDevices=\"1\" " +
                "ContentChecking=\"1\" Encryption=\"1\" FileTypeChecking=\"1\" LastVersionAgent=\"1\">safe-pc</Computer><Devices>" +
                string.Format(device, 1, Guid.NewGuid(), 4, 3) + "</Devices></Result>" +
                "<Result><Computer Scanned=\"0\">down-pc</Computer><Devices /></Result>" +
                "</ScanResult>";
            File.WriteAllText(path, xml);
            File.SetLastWriteTime(path, written);
        }

        private static Computer AddComputer(string name, string policyGuid, bool pending, int deploymentType)
        {
            Computer computer = new Computer();
            computer.ComputerGuid = Guid.NewGuid().ToString();
            computer.ComputerName = name;
            computer.PolicyGuid = policyGuid;
            computer.PendingDeployment = pending;
            computer.DeploymentType = deploymentType;
            Computers computers = new Computers();
            computers.Begin();
            computers.AddComputer(computer);
            computers.Commit();
            return computer;
        }

        #endregion
    }
}
