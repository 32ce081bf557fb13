using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using DeploymentComm;
using ESECCrmi;
using ESECCrmi.Settings;
using ESECDataProtocols;
using ESECDbOperations;
using LandetroAppFramework;
using LandetroAppFramework.Interfaces;
using OpCommon;
using StatusComm;
using StatusGeneral;
using StatusGeneral.Panels;
using Xunit;
using static Security.Tests.ConsoleHost;

namespace Security.Tests
{
    /// <summary>
    /// The general status dashboard (idMonitorGeneral, the console's start page) with the status
    /// relay (StatusMonitorComm): the service's events arrive over IPC from the status monitor
    /// plug-in of a plug-in host started here, the statistics come from the SQL Server stand-in,
    /// and the alerting options (idConfigAlerts) and deployment status (idMonitorDeployment) pages
    /// are reached through the framework.
    /// </summary>
    public class StatusGeneralTests : IDisposable
    {
        private const string PolicyGuid = "a5c1f9d2-3b4e-4f60-8d7a-1e2b3c4d5e6f";

        private readonly string backup = Path.Combine(Path.GetTempPath(), "esec-status-backup-" + Guid.NewGuid().ToString("N"));
        private readonly ServiceProvider.ServiceProvider host = new ServiceProvider.ServiceProvider();
        private bool hostStarted;

        public StatusGeneralTests()
        {
            TestEnvironment.Ensure();
            TestEnvironment.ResetData();
            TestEnvironment.CopyFolder(TestEnvironment.DataDir, backup);
        }

        public void Dispose()
        {
            if (hostStarted)
                host.StopSp();
            Directory.Delete(TestEnvironment.DataDir, true);
            TestEnvironment.CopyFolder(backup, TestEnvironment.DataDir);
            Directory.Delete(backup, true);
        }

        [Fact]
        public void DeploymentEventsReachTheComputersAndDeploymentPagesOnce()
        {
            string name = "deployed-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Computer computer = TestEnvironment.AddComputer(name, PolicyGuid, false);
            StartHost();
            int rows = -1, messages = -1;

            RunConsole(delegate(IFramework framework, GeneralStatusPage page)
            {
                // the risk-assessment page starts the communication as well
                StatusMonitorComm.MonitorComm.StartCommunication();
                framework.SendRequest("test", "idComputers", "select", false);
                framework.SendRequest("test", "idMonitorDeployment", "Select", true);
                DeploymentStatusPage deploymentPage = FindControl<DeploymentStatusPage>();
                ListView events = GetField<ListView>(deploymentPage, "listEvents");
                Control computersPage = FindControl<Control>("Computers.ComputersPlugIn");
                WaitForConsoleRegistered();

                host.SendData("DeploymentEvent", new DeploymentStatusArgs(DeploymentHistory.StatusType.InProgress,
                    DeploymentStatus.Running, "StatusCopyFiles", computer.ComputerGuid, name, 50,
                    DeploymentHistory.DeploymentType.Install), true);
                DeploymentResult result = new DeploymentResult();
                result.type = DeploymentResultType.success;
                result.data = computer;
                host.SendData("DeploymentSuccessEvent", result, false);

                Pump(() => events.Items.Count > 0 && ActivityMessages(computersPage, name) > 0, 20000);
                // a second delivery would come right behind the first
                Pump(() => false, 1500);
                rows = events.Items.Count;
                messages = ActivityMessages(computersPage, name);
                Assert.Equal(name, events.Items[0].SubItems[1].Text);
                // the type, status and message keys are shown through the page's string table
                Assert.Equal(new[] { "Install", "Running", "50%", "Copying the installation files..." },
                    new[] { events.Items[0].SubItems[2].Text, events.Items[0].SubItems[3].Text, events.Items[0].SubItems[4].Text, events.Items[0].SubItems[5].Text });
            });

            Assert.Equal(1, rows);
            Assert.Equal(1, messages);
        }

        [Fact]
        public void AgentHeartbeatUpdatesTheOnlineCounts()
        {
            Computer withAgent = TestEnvironment.AddComputer("beeping-pc", PolicyGuid, false);
            TestEnvironment.AddComputer("no-agent-pc", "", false);
            StartHost();
            double[] before = null, after = null;

            RunConsole(delegate(IFramework framework, GeneralStatusPage page)
            {
                OnlineStatusPanel panel = GetField<OnlineStatusPanel>(page, "onlineStatusPanel");
                WaitForConsoleRegistered();
                Pump(() => OnlineCounts(panel)[1] == 1, 20000);
                before = OnlineCounts(panel);

                BeeperData beep = new BeeperData();
                beep.ComputerGUID = withAgent.ComputerGuid;
                beep.ComputerName = withAgent.ComputerName;
                beep.PolicyGUID = PolicyGuid;
                beep.PolicyCheckSum = "";
                host.SendData("BeeperEvent", beep, false);

                Pump(() => OnlineCounts(panel)[0] == 1, 20000);
                after = OnlineCounts(panel);
            });

            // online, offline, without an agent
            Assert.Equal(new double[] { 0, 1, 1 }, before);
            Assert.Equal(new double[] { 1, 0, 1 }, after);
        }

        [Fact]
        public void StatisticsRowsShowInTheProtectionPanelAndClearingEmptiesIt()
        {
            using (SqlServerFixture sql = new SqlServerFixture())
            {
                string database = "StatusStatistics" + Guid.NewGuid().ToString("N").Substring(0, 8);
                sql.UseNewDatabase(database);
                // two device-category rows and one port row, which the time chart leaves out
                DateTime now = DateTime.Now;
                sql.InsertStatus(database, "pc-one", now, 3, 1, (int)DeviceCategories.StorageDevices, 0);
                sql.InsertStatus(database, "PC-two", now, 2, 4, (int)DeviceCategories.Printers, 0);
                sql.InsertStatus(database, "pc-one", now, 7, 7, (int)ConectivityPorts.USB, 1);
                double[] loaded = null, cleared = null;
                int storageAllowed = -1;
                bool chartShown = false, chartInside = false;

                RunConsole(delegate(IFramework framework, GeneralStatusPage page)
                {
                    ProtectionStatusPanel protection = GetField<ProtectionStatusPanel>(page, "protectionStatusPanel");
                    DeviceClassesStatusPanel deviceClasses = GetField<DeviceClassesStatusPanel>(page, "deviceClassesStatusPanel");
                    Control chart = GetField<Control>(protection, "chartStatus");
                    Pump(() => SeriesTotals(protection)[0] == 5 && chart.Visible, 30000);
                    loaded = SeriesTotals(protection);
                    chartShown = chart.Visible;
                    // the axis and the day's bars are drawn inside the panel
                    chartInside = chart.Parent.ClientRectangle.Contains(chart.Bounds);
                    storageAllowed = (int)SeriesTotals(deviceClasses, "Storage devices")[0];

                    GetField<ToolStripMenuItem>(protection, "clearAllStatisticsToolStripMenuItem").PerformClick();
                    Pump(() => false, 200);
                    cleared = SeriesTotals(protection);
                });

                Assert.Equal(new double[] { 5, 5 }, loaded);
                Assert.True(chartShown);
                Assert.True(chartInside);
                Assert.Equal(3, storageAllowed);
                Assert.Equal(new double[] { 0, 0 }, cleared);
            }
        }

        [Fact]
        public void DashboardShowsADatabaseNotConfiguredAndAServiceItCannotRead()
        {
            DatabaseSettings settings = new DatabaseSettings();
            settings.Begin();
            settings.SetProperty("Server", "");
            settings.Commit();
            string databaseText = null, protectionText = null, serviceText = null;
            bool startLink = false, clearOfScrollBar = false;
            object sharedConfigured = null;

            RunConsole(delegate(IFramework framework, GeneralStatusPage page)
            {
                DatabaseStatusPanel database = GetField<DatabaseStatusPanel>(page, "databaseStatusPanel");
                ProtectionStatusPanel protection = GetField<ProtectionStatusPanel>(page, "protectionStatusPanel");
                ServiceStatusPanel service = GetField<ServiceStatusPanel>(page, "serviceStatusPanel");
                Label databaseLabel = GetField<Label>(database, "lblDatabaseStatus");
                Label protectionLabel = GetField<Label>(protection, "lblNoValues");
                Pump(() => databaseLabel.Text == Text("DatabaseNotConfigured") && protectionLabel.Text == Text("DatabaseNotConfigured"), 20000);
                databaseText = databaseLabel.Text;
                protectionText = protectionLabel.Text;
                sharedConfigured = framework.GetSharedObject("IsDatabaseServerConfigured");
                // Mono cannot read a service's status: the panel shows it stopped, with its start link
                serviceText = GetField<Label>(service, "lblServiceStatus").Text;
                startLink = GetField<LinkLabel>(service, "linkStartService").Visible;
                // the right column keeps clear of the dashboard's vertical scroll bar
                clearOfScrollBar = protection.Right <= protection.Parent.Width - SystemInformation.VerticalScrollBarWidth;
            });

            Assert.Equal(Text("DatabaseNotConfigured"), databaseText);
            Assert.Equal(Text("DatabaseNotConfigured"), protectionText);
            Assert.Equal(false, sharedConfigured);
            Assert.Equal(Text("ServiceStopped").Replace("[PRODUCT_NAME]", new Branding().GetProperty("ProductNameShort")), serviceText);
            Assert.True(startLink);
            Assert.True(clearOfScrollBar);
        }

        [Fact]
        public void SavingTheAlertingOptionsWritesWhatTheServiceReads()
        {
            string before = null, after = null;

            RunConsole(delegate(IFramework framework, GeneralStatusPage page)
            {
                AlertingStatusPanel panel = GetField<AlertingStatusPanel>(page, "alertingStatusPanel");
                Label status = GetField<Label>(panel, "lblAlertingStatus");
                before = status.Text;
                WhenShown<AlertingOptionsDialog>(delegate(AlertingOptionsDialog dialog)
                {
                    GetField<TextBox>(dialog, "txtServerName").Text = "127.0.0.1";
                    GetField<NumericUpDown>(dialog, "numPort").Value = 2525;
                    GetField<TextBox>(dialog, "txtSenderEmail").Text = "alerts@example.com";
                    GetField<TextBox>(dialog, "txtSenderName").Text = "Alerts";
                    GetField<CheckBox>(dialog, "chkLogonRequired").Checked = true;
                    GetField<TextBox>(dialog, "txtUserName").Text = "mailer";
                    GetField<TextBox>(dialog, "txtPassword").Text = "secret";
                    DataGridView administrators = GetField<DataGridView>(dialog, "gridAdministrators");
                    Assert.Equal(1, administrators.Rows.Count);
                    administrators.Rows[0].Cells[1].Value = "admin@example.com;boss@example.com";
                    GetField<Button>(dialog, "btnOK").PerformClick();
                });
                // the panel's "configure alerting" link
                Call(panel, "linkConfigureAlerting_LinkClicked", null, null);
                after = status.Text;
            });

            Assert.Equal(Text("AlertingNotConfigured"), before);
            Assert.Equal(Text("AlertingConfigured"), after);
            // read as the service reads it for its mails
            Alerting alerting = new Alerting();
            Assert.Equal(0, alerting.MoveFirstMailServer());
            Assert.Equal("127.0.0.1", alerting.GetMailServerProperty("ServerName"));
            Assert.Equal(2525, int.Parse(alerting.GetMailServerProperty("Port")));
            Assert.Equal("alerts@example.com", alerting.GetMailServerProperty("SenderEmail"));
            Assert.Equal("Alerts", alerting.GetMailServerProperty("SenderDisplayName"));
            Assert.Equal("1", alerting.GetMailServerProperty("LogonRequired"));
            Assert.Equal("mailer", alerting.GetMailServerProperty("Username"));
            Assert.Equal("secret", alerting.GetMailServerProperty("Password"));
            Groups groups = new Groups();
            groups.MoveToGroup(groups.GroupExists("esec_administrators", true), false);
            Assert.True(groups.MoveFirstUser());
            Users users = new Users();
            users.MoveToUser(groups.GetUserId(), false);
            Assert.Equal("admin@example.com;boss@example.com", users.GetUserProperty("General", "mail"));
        }

        [Fact]
        public void AnImportFromTheToolsMenuShowsTheImportedMailServerAndScanPortsOnTheirPages()
        {
            // the folder to import: this data with a mail server, and the first port not scanned
            string source = Path.Combine(TestEnvironment.Root, "import-" + Guid.NewGuid().ToString("N"));
            TestEnvironment.CopyFolder(TestEnvironment.DataDir, source);
            File.WriteAllText(Path.Combine(source, "toolcfg_alerting.xml"),
                "<Settings><MailServer><ServerName>mail.example.com</ServerName><Port>2525</Port><SenderEmail>alerts@example.com</SenderEmail></MailServer></Settings>");
            string scanFile = Path.Combine(source, "toolcfg_scanConfiguration.xml");
            File.WriteAllText(scanFile, File.ReadAllText(scanFile).Replace("<SelectedPorts>11111111", "<SelectedPorts>01111111"));
            string summary = null, ports = null;
            List<string> messages = new List<string>();

            RunConsole(delegate(IFramework framework, GeneralStatusPage page)
            {
                framework.SendRequest("test", "idConfigAlerts", "select", true);
                framework.SendRequest("test", "idDeviceScan", "select", true);
                framework.SendRequest("test", "idMonitorGeneral", "select", true);
                AnswerMessages(messages, DialogResult.OK);
                WhenShown<ImportExport.ImportExportDialog>(delegate(ImportExport.ImportExportDialog wizard)
                {
                    CommonUtils.Wizard.Wizard steps = GetField<CommonUtils.Wizard.Wizard>(wizard, "wizard");
                    GetField<RadioButton>(wizard, "rbImportFromFolder").Checked = true;
                    steps.btnNext.PerformClick();
                    GetField<TextBox>(wizard, "edLocation").Text = source;
                    steps.btnNext.PerformClick();
                    Pump(() => steps.Page.Name == "pageSelectSettings", 30000);
                    // the default policy is in both folders
                    WhenShown<ImportExport.DConflict>(delegate(ImportExport.DConflict conflict)
                    {
                        GetField<Button>(conflict, "btnOverwrite").PerformClick();
                    });
                    steps.btnNext.PerformClick();
                });
                ((ToolStripMenuItem)MainForm().MainMenuStrip.Items[0]).DropDownItems[1].PerformClick();
                summary = Find<Label>(MainForm(), "lblSummary").Text;
                ports = Find<DeviceScan.ColumnActionsPanel>(MainForm(), "columnActionsPanel").linkScanPorts.Text;
            });

            Assert.Single(messages);
            Assert.Equal(string.Format(Text("AlertingSummary"), "mail.example.com", "2525", "alerts@example.com"), summary);
            Assert.Equal("Firewire, PCMCIA, Bluetooth, Serial & Parallel, Infrared, SD, Internal", ports);
        }

        #region Helpers

        private void StartHost()
        {
            host.StartSp(true);
            hostStarted = true;
        }

        /// <summary>
        /// Waits until the console's relay has announced itself to the status monitor.
        /// </summary>
        private static void WaitForConsoleRegistered()
        {
            object communication = GetField<object>(StatusMonitorComm.MonitorComm, "communication");
            Pump(() => GetField<bool>(communication, "uiStartSent"), 20000);
        }

        /// <summary>
        /// The entries about a computer in the computers page's activity list.
        /// </summary>
        private static int ActivityMessages(Control computersPage, string computerName)
        {
            int count = 0;
            foreach (ComputerActivityEntry entry in GetField<List<ComputerActivityEntry>>(computersPage, "computerActivities"))
            {
                if (entry.ActivityMessage.Contains(computerName))
                    count++;
            }
            return count;
        }

        /// <summary>
        /// The pie of the online panel: online, offline, without an agent.
        /// </summary>
        private static double[] OnlineCounts(OnlineStatusPanel panel)
        {
            Dundas.Charting.WinControl.Chart chart = GetField<Dundas.Charting.WinControl.Chart>(panel, "chartStatus");
            double[] counts = new double[3];
            for (int i = 0; i < chart.Series[0].Points.Count && i < 3; i++)
                counts[i] = chart.Series[0].Points[i].YValues[0];
            return counts;
        }

        private static string Text(string key)
        {
            return new ResourceManager("StatusGeneral.Properties.Resources", typeof(GeneralStatusPage).Assembly).GetString(key);
        }

        /// <summary>
        /// Runs the console's host; the check runs once the start page, this dashboard, is loaded.
        /// </summary>
        private static void RunConsole(Action<IFramework, GeneralStatusPage> check)
        {
            ConsoleHost.RunConsole(delegate(IFramework framework)
            {
                GeneralStatusPage page = FindControl<GeneralStatusPage>();
                Assert.NotNull(page);
                check(framework, page);
            });
        }

        #endregion
    }
}
