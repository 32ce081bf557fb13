/*
 * Shows a risk-assessment dashboard page whose status panels are filled from the newest scan
 * result file and refreshed when the scanning state changes. While the page is selected, a
 * two-second timer polls the shared scan settings. When the state changes or a scan is reported,
 * an idle state loads the newest result into the status panels, and any other state covers the
 * dashboard with a faded "scanning" overlay. Load connects the page to the shared monitor
 * communication object, which delivers protocol events, while the framework's request dispatch
 * drives the wizards, computer selection and refreshes. The report link builds an HTML report by
 * running an XSL transform over an annotated temporary copy of the newest result, and a file
 * watcher on the updates file can prompt for a restart that launches the updater on exit.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.Xsl;

using static StatusComm.StatusMonitorComm;
using StatusComm;

using ESECCrmi;
using ESECCrmi.Settings;
using System.ComponentModel;
using System.Globalization;
using CommonUtils;
using OpCommon;
using StatusRiskAssessment.Helpers;
using Config = ESECCrmi.Config;

namespace StatusRiskAssessment
{
    /// <summary>
    /// Page registered with the application framework; all work happens on events (Load, Select,
    /// Leave, Close, timer ticks, watcher changes) and on string-keyed requests from other pages.
    /// </summary>
    [LandetroAppFramework.PageAttribute]
    public class RiskAssessmentStatusPage : LandetroAppFramework.UI.PageControl
    {
        #region Constructor

        /// <summary>
        /// Builds the designer controls first, then the seven panels, which are only registered by
        /// name here and are placed on the dashboard later in Load.
        /// </summary>
        public RiskAssessmentStatusPage()
        {
            InitializeComponent();
            // The field initializer for mainCultureInfo has already run when this line executes,
            // so a copy of the UI culture captured at construction is put back on the constructing
            // thread.
            Thread.CurrentThread.CurrentUICulture = (CultureInfo)mainCultureInfo.Clone();

            dataLeakageStatusPanel = new StatusRiskAssessment.Panels.DataLeakageStatusPanel();
            summaryStatusPanel = new StatusRiskAssessment.Panels.SummaryStatusPanel();
            protectionStatusPanel = new StatusRiskAssessment.Panels.ProtectionStatusPanel();
            deviceThreatStatusPanel = new StatusRiskAssessment.Panels.DeviceThreatStatusPanel();
            deviceUsageStatusPanel = new StatusRiskAssessment.Panels.DeviceUsageStatusPanel();
            computersStatusPanel = new StatusRiskAssessment.Panels.ComputersStatusPanel();
            selectedComputerStatusPanel = new StatusRiskAssessment.Panels.SelectedComputerStatusPanel();

            // Keys are the panel field names; this dictionary is what MonitorComm.LoadPanels
            // receives in Load, so a panel missing here is never laid out on the dashboard.
            panels = new Dictionary<string, LandetroAppFramework.UI.DashboardPanel>();
            panels.Add("dataLeakageStatusPanel", this.dataLeakageStatusPanel);
            panels.Add("summaryStatusPanel", this.summaryStatusPanel);
            panels.Add("protectionStatusPanel", this.protectionStatusPanel);
            panels.Add("deviceThreatStatusPanel", this.deviceThreatStatusPanel);
            panels.Add("deviceUsageStatusPanel", this.deviceUsageStatusPanel);
            panels.Add("computersStatusPanel", this.computersStatusPanel);
            panels.Add("selectedComputerStatusPanel", this.selectedComputerStatusPanel);

            // Clones the current number format and then swaps its decimal separator: a culture
            // that uses "," gets "." and any other culture gets ",", so a culture using "." ends
            // up with ",".
            formatInfo = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();

            if (formatInfo.NumberDecimalSeparator == ",")
            {
                formatInfo.NumberDecimalSeparator = ".";
            }
            else
            {
                formatInfo.NumberDecimalSeparator = ",";
            }
            // Scan wraps the scan settings; CheckForNewScanResult reads its ScanRequest inside a
            // Begin/Cancel pair on each check.
            scanSettings = new Scan();
        }

        #endregion

        #region MonitorComm handling

        /// <summary>
        /// Handles protocol events from the shared monitor communication object. Events with other
        /// names are only logged, and any exception is logged instead of being raised to the
        /// sender.
        /// </summary>
        private void MonitorComm_CommunicationDataReceived(
            string protocolName,
            object data)
        {
            try
            {
                LandetroLogging.LANDETROLog.LogInfo("Protocol: {0}", new object[] { protocolName });

                if (protocolName == "RefreshComputersEvent")
                {
                    LandetroLogging.LANDETROLog.LogInfo("Refresh computers event received.");
                    // A computers refresh is broadcast to every page and also sent directly to the
                    // general page.
                    Framework.BroadcastRequest("idMonitorRiskAssessment", "RefreshAll");
                    Framework.SendRequest("idMonitorRiskAssessment", "idGeneral", "RefreshAll", false, true);
                }
                else
                    if (protocolName == "DiscoveryStatusEvent")
                    {
                        // Only a DiscoveryEntry payload is acted on; a null or other payload is
                        // logged as an error.
                        if (data != null && data is DiscoveryEntry)
                        {
                            DiscoveryEntry entry = (DiscoveryEntry)data;
                            // Only a finished discovery (dstPerformed) asks the agents monitor to
                            // refresh its computers; other discovery states are ignored.
                            if (entry.discoveryStatus == DiscoveryStatus.dstPerformed)
                            {
                                Framework.SendRequest("idStatusComm", "idMonitorAgents", "MonitorComputersRefresh", false, true);
                            }
                        }
                        else
                        {
                            LandetroLogging.LANDETROLog.LogError("Invalid data sent for discovery status.");
                        }
                    }
            }
            catch (Exception ex)
            {
                LandetroLogging.LANDETROLog.LogError("Error in communication data received: " + ex.Message);
            }
        }

        /// <summary>
        /// Closes the shared communication when the page closes; a failure is logged, so closing
        /// continues.
        /// </summary>
        public override void OnClose()
        {
            // Close existing communication (if any)...
            try
            {
                StatusMonitorComm.MonitorComm.CloseCommunication();
            }
            catch (Exception ex)
            {
                LandetroLogging.LANDETROLog.LogError("Error on closing communication: " + ex.Message);
            }
        }

        /// <summary>
        /// Stops the scan-result polling timer started in OnSelect, so polling runs only while this
        /// page is shown.
        /// </summary>
        public override void OnLeave()
        {
            try
            {
                LandetroLogging.LANDETROLog.LogInfo(">>");
                base.OnLeave();
                checkForNewScanResultTimer.Stop();
                LandetroLogging.LANDETROLog.LogInfo("<<");
            }
            catch (Exception ex)
            {
                LandetroLogging.LANDETROLog.LogError("Error selecting RiskAssessmentPage: {0}", new object[] { ex.Message });
            }
        }

        /// <summary>
        /// Dispatches framework requests by method name. Every branch falls through to
        /// base.OnRequest, whose result is returned, so the base class also sees each request.
        /// </summary>
        public override object OnRequest(string senderId, string method, params object[] list)
        {
            // Process requests from the framework...
            if (method == "refreshConnection")
            {
                StatusMonitorComm.MonitorComm.ResendUIStartMessage();
            }
            else
                if (method == "select" && list.Length > 0)
                {
                    // For "select", list[0] must be a string; the cast throws for any other type.
                    if ((string)list[0] == "initWizard")
                    {
                        Initializer.QuickStart initDlg = new Initializer.QuickStart();
                        initDlg.Framework = Framework;
                        initDlg.FirstTimeRun = false;
                        if (initDlg.ShowDialog() == DialogResult.OK)
                        {
                            Framework.BroadcastRequest("idMonitorMain", "RefreshAll");
                            Framework.BroadcastRequest(ID, "MonitorComputersRefresh");

                            // After the wizard finishes with OK, this page is selected when
                            // auto-discovery was enabled in it, and the computers page otherwise.
                            if (initDlg.cbEnableAutoDiscovery.Checked)
                                Framework.SendRequest(
                                    ID,
                                    "idMonitorRiskAssessment",
                                    "select",
                                    true);
                            else
                                Framework.SendRequest(ID, "idComputers", "select", true);
                        }
                    }
                    else
                        if ((string)list[0] == "importExportWizard")
                        {
                            // A confirmed import or export changes the stored data, so all pages
                            // and the general page are asked to refresh.
                            ImportExport.ImportExportDialog dialog = new ImportExport.ImportExportDialog();
                            if (dialog.ShowDialog() == DialogResult.OK)
                            {
                                Framework.BroadcastRequest(ID, "RefreshAll");
                                Framework.SendRequest(ID, "idGeneral", "RefreshAll", false, true);
                            }
                        }
                }
                else
                    if (method == "RefreshAll")
                    {
                        StatusMonitorComm.MonitorComm.ResendUIStartMessage();
                    }
                    else
                        if (method == "UpdateScanData")
                        {
                            // Only sets a flag; the next timer tick or OnSelect sees it and
                            // reloads the results, even if the scanning state has not changed.
                            scanPerformed = true;
                        }
                        else
                            if (method == "SelectComputer")
                            {
                                // A payload that is not a Computer becomes null here and is passed
                                // to LoadData as null.
                                StatusRiskAssessment.Models.Computer selectedComputer = list[0] as StatusRiskAssessment.Models.Computer;

                                this.selectedComputerStatusPanel.LoadData(selectedComputer);
                            }
                            else
                                if (method == "RefreshComputerData")
                                {
                                    // The payload must be a boxed bool; the cast throws if it is
                                    // anything else, and indexing throws on an empty list.
                                    var found = (bool)list[0];

                                    this.selectedComputerStatusPanel.RefreshUI();
                                }

            return base.OnRequest(senderId, method, list);
        }

        /// <summary>
        /// Starts two-second polling and checks right away, so the panels are current on entry
        /// without waiting for the first tick.
        /// </summary>
        public override void OnSelect()
        {
            try
            {
                LandetroLogging.LANDETROLog.LogInfo(">>");
                base.OnSelect();
                checkForNewScanResultTimer.Start();

                this.CheckForNewScanResult();
                selectedComputerStatusPanel.RefreshUI();

                LandetroLogging.LANDETROLog.LogInfo("<<");
            }
            catch (Exception ex)
            {
                LandetroLogging.LANDETROLog.LogError("Error selecting RiskAssessmentPage: {0}", new object[] { ex.Message });
            }
        }

        #endregion

        #region Checking method for available new scan result

        /// <summary>
        /// Raised every 2000 ms while the timer runs (started in OnSelect, stopped in OnLeave); on
        /// the UI thread because it is a Forms timer.
        /// </summary>
        private void checkForNewScanResultTimer_Tick(object sender, EventArgs e)
        {
            this.CheckForNewScanResult();
        }

        /// <summary>
        /// Compares the scan state with the value read at the previous check. For example, going
        /// from running to idle hides the overlay and reloads the results, going from idle to
        /// running shows the overlay, and two idle reads in a row do nothing unless scanPerformed
        /// is set.
        /// </summary>
        private void CheckForNewScanResult()
        {
            // Update previous Scanning State
            scanSettings.Begin();
            // The settings are only read, so the Begin is closed with Cancel instead of Commit.
            this.previousScanningState = this.currentScanningState;
            this.currentScanningState = scanSettings.ScanRequest;
            scanSettings.Cancel();


            // Detects when [STOP] executed as well...
            if (this.currentScanningState != this.previousScanningState ||
                scanPerformed)
            {
                // The flag is consumed here so that one UpdateScanData request causes exactly one
                // reload.
                scanPerformed = false;

                // If a scan  is idle an it detects the last scan result...
                if (this.currentScanningState.Value == Scan.ScanningState.scan_IDLE)
                {
                    this.disabledOverlayPanel.Visible = false;

                    this.LoadScanResultsData();
                }
                else
                {
                    // Shows the faded overlay with the "scanning in progress" box over the
                    // dashboard while a scan is not idle.
                    this.disabledOverlayPanel.Visible = true;
                }
            }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Gets the last scan result file path.
        /// </summary>
        private string GetLastScanResultFilePath()
        {
            // Searches the scan report folder and all of its subfolders, keeps names that
            // ScanUtils accepts, and returns the file created most recently.
            try
            {
                return Directory.EnumerateFiles(Config.DeviceScanReportFolder, "*.*", SearchOption.AllDirectories)
                       .Where(f => ScanUtils.IsValidScanResultFileName(f))
                       .OrderByDescending(f => File.GetCreationTime(f))
                       .FirstOrDefault();
            }
            catch (Exception ex)
            {
                LandetroLogging.LANDETROLog.LogError("Error retrieving the last scan result file path: {0}",
                           ex.Message);
                // Returns null when the folder cannot be read, and FirstOrDefault also returns
                // null when no file matches; callers must handle both.
                return null;
            }

        }


        /// <summary>
        /// Loads the flag-based indicators with the data from the latest scan result.
        /// </summary>
        private void LoadScanResultsData()
        {
            LandetroLogging.LANDETROLog.LogInfo(">>");

            // The path may be null; it is passed to ScanResultHelper unchecked.
            string lastScanResultFilePath = this.GetLastScanResultFilePath();
            
            var scanResult = ScanResultHelper.GetScanResult(lastScanResultFilePath);
            // The same result object goes to six panels; the selected-computer panel is not loaded
            // here and is refreshed through its own requests.
            this.dataLeakageStatusPanel.LoadPanelData(scanResult);
            this.summaryStatusPanel.LoadPanelData(scanResult);
            this.protectionStatusPanel.LoadPanelData(scanResult);
            this.deviceThreatStatusPanel.LoadPanelData(scanResult);
            this.deviceUsageStatusPanel.LoadPanelData(scanResult);
            // The report link is shown only when a scan result was obtained, because the report is
            // built from that same newest file.
            this.computersStatusPanel.LoadPanelData(scanResult);

            // Set underlying link visibility
            this.llViewReport.Visible = (scanResult != null);

            LandetroLogging.LANDETROLog.LogInfo("<<");
        }

        /// <summary>
        /// Starts the updater.
        /// </summary>
        private void StartUpdater()
        {
            // Notify updater to start update monitoring
            Updates updater = new Updates();
            // Writes NotifyUI = "2" through a Begin/SetProperty/Commit sequence before starting
            // the updater process.
            updater.Begin();
            updater.SetProperty("NotifyUI", "2");
            updater.Commit();
            // Start updater
            System.Diagnostics.Process updateProcess = new System.Diagnostics.Process();
            updateProcess.StartInfo.UseShellExecute = true;
            // update.exe is looked up in the executable's folder, runs hidden with -noui, and is
            // started through the shell.
            updateProcess.StartInfo.WorkingDirectory = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
            updateProcess.StartInfo.FileName = "update.exe";
            updateProcess.StartInfo.Arguments = "-noui";
            updateProcess.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            updateProcess.Start();
        }

        /// <summary>
        /// Returns true only when the XSL load, the annotated temporary copy and the transform all
        /// finish without throwing. A null or empty scan path skips all of them and returns false.
        /// </summary>
        private bool BuildReport(string scanResultFilePath, string reportFilePath)
        {
            LandetroLogging.LANDETROLog.LogInfo(">>");

            bool reportGenerationSuccess = false;

            if (!string.IsNullOrEmpty(scanResultFilePath))
            {
                try
                {
                    string xslFilePath = Path.Combine(Config.ReportsFolder, "report.xsl");
                    XslCompiledTransform transformer = new XslCompiledTransform();
                    transformer.Load(xslFilePath);
                    
                    // The temporary copy keeps the scan file's own name but sits in the user temp
                    // folder, so a later report from the same file overwrites it.
                    var tmpScanResultFilePath = Path.Combine(Path.GetTempPath(), Path.GetFileName(scanResultFilePath));
                    this.CreateTemporaryScanResultFile(scanResultFilePath, tmpScanResultFilePath);

                    // The transform reads the annotated copy, not the original file, so the
                    // stylesheet can use the RiskFactors attribute added to each computer.
                    transformer.Transform(tmpScanResultFilePath, reportFilePath);

                    // Clean up
                    if (File.Exists(tmpScanResultFilePath))
                        File.Delete(tmpScanResultFilePath);

                    reportGenerationSuccess = true;
                }
                catch (Exception ex)
                {
                    LandetroLogging.LANDETROLog.LogError("Failed to build report: {0}", new object[] { ex.Message });
                    reportGenerationSuccess = false;
                }
            }

            LandetroLogging.LANDETROLog.LogInfo("<<");

            return reportGenerationSuccess;
        }

        /// <summary>
        /// Loads the scan XML, adds a RiskFactors attribute to each scanned Computer that has at
        /// least one risk, and saves the result to the temporary path. The source file is only
        /// read.
        /// </summary>
        private void CreateTemporaryScanResultFile(string scanResultFilePath, string tmpScanResultFilePath)
        {
            LandetroLogging.LANDETROLog.LogInfo(">>");

            try
            {
                using (FileStream tmpScanResultFileStream = new FileStream(scanResultFilePath, FileMode.Open, FileAccess.Read))
                {
                    var scanResultDocument = XDocument.Load(tmpScanResultFileStream);

                    var computers = scanResultDocument.Descendants("Computer");
                    // Computers whose Scanned attribute is "0" are skipped and get no RiskFactors.
                    // Any missing attribute makes .Value throw, which stops the whole copy.
                    foreach (var computer in computers.Where(c => !c.Attribute("Scanned").Value.Equals("0")))
                    {
                        // For these three features, "0" means disabled and counts as a risk.
                        var encryptionIndicator = computer.Attribute("Encryption").Value.Equals("0");
                        var fileTypeCheckingIndicator = computer.Attribute("FileTypeChecking").Value.Equals("0");
                        var contentCheckingIndicator = computer.Attribute("ContentChecking").Value.Equals("0");
                        // The device indicator is set when any of the high, medium or low risk
                        // device flags is "1".
                        var highThreatDevicesIndicator = (
                            computer.Attribute("HighRiskDevices").Value.Equals("1") ||
                            computer.Attribute("MediumRiskDevices").Value.Equals("1") ||
                            computer.Attribute("LowRiskDevices").Value.Equals("1") );

                        if (highThreatDevicesIndicator || encryptionIndicator || fileTypeCheckingIndicator || contentCheckingIndicator)
                        {
                            var factors = new List<string>();
                            if (highThreatDevicesIndicator)
                                factors.Add(Properties.Resources.HighThreatDevicesFound);
                            if (encryptionIndicator)
                                factors.Add(Properties.Resources.EncryptionDisabled);
                            if (fileTypeCheckingIndicator)
                                factors.Add(Properties.Resources.FileTypeCheckingDisabled);
                            if (contentCheckingIndicator)
                                factors.Add(Properties.Resources.ContentCheckingDisabled);
                            
                            // Factors are always listed in this fixed order. For example,
                            // Encryption="0" with HighRiskDevices="1" gives RiskFactors of
                            // HighThreatDevicesFound, then EncryptionDisabled, joined by ", ".
                            computer.Add(new XAttribute("RiskFactors", string.Join(", ", factors)));
                        }
                    }

                    // The save is inside the try, so after any earlier failure nothing is written
                    // and the transform in BuildReport has no fresh copy to read.
                    scanResultDocument.Save(tmpScanResultFilePath);
                }
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so BuildReport goes on to the transform
                // whether or not the copy was written.
                LandetroLogging.LANDETROLog.LogError("Failed to create temporary report file: {0}", new object[] { ex.Message });
            }

            LandetroLogging.LANDETROLog.LogInfo("<<");
        }

        /// <summary>
        /// Builds a report name from today's year, month and day and a counter that starts at 1.
        /// For example, if _1 and _2 already exist for today, the name ending in _3 is returned.
        /// </summary>
        private string GetReportPath()
        {
            string reportFileName = Path.Combine(Config.ReportsFolder, "Report_{0}{1}{2}_{3}.html");

            int year = DateTime.Now.Year;
            int month = DateTime.Now.Month;
            int day = DateTime.Now.Day;

            string fileName = string.Empty;
            int i = 1;
            do
            {
                fileName = string.Format(reportFileName, year, month, day, i++);
            }
            while (File.Exists(fileName));

            return fileName;
        }

        #endregion

        #region protected event handlers

        private void disabledOverlayPanel_Paint(object sender, PaintEventArgs e)
        {
            // Draws a snapshot of the dashboard onto the overlay and fills it with white at alpha
            // 200 of 255, so the panels show through faded while they cannot be used.
            using (Bitmap bmp = new Bitmap(this.dashboardControl.Width, this.dashboardControl.Height))
            using (SolidBrush br = new SolidBrush(Color.FromArgb(200, Color.White)))
            {
                var rect = new Rectangle(Point.Empty, this.dashboardControl.Size);

                // DrawToBitmap renders the dashboard as it currently looks, so the overlay shows
                // the last loaded data rather than an empty area.
                this.dashboardControl.DrawToBitmap(bmp, rect);
                e.Graphics.DrawImageUnscaled(bmp, Point.Empty);
                e.Graphics.FillRectangle(br, rect);
            }
        }

        private void disabledOverlayPanel_Resize(object sender, EventArgs e)
        {
            // Repaints the overlay at its new size and keeps the progress box centred. For
            // example, an overlay of 600x400 with a 200x100 box gives Top 150 and Left 200.
            var panel = sender as Panel;
            panel.Refresh();
            this.scanningInProgressPanel.Top = (panel.Height - this.scanningInProgressPanel.Height) / 2;
            this.scanningInProgressPanel.Left = (panel.Width - this.scanningInProgressPanel.Width) / 2;
        }

        private void fswUpdates_Changed(object sender, FileSystemEventArgs e)
        {
            // Get the current program status
            Updates updater = new Updates();
            // A missing property is treated as an empty string, which never matches "1".
            string notify = updater.GetProperty("NotifyUI") ?? string.Empty;

            // Check on the status
            if (notify.Equals("1", StringComparison.Ordinal) && notifyRestartNeeded == true)
            {
                // notifyRestartNeeded limits the prompt to one showing per page instance, whether
                // the user answers Yes or No.
                LandetroLogging.LANDETROLog.LogInfo("Update settings changed.");

                // Ensuring notification run once
                notifyRestartNeeded = false;

                // On Yes, the form closes and StartUpdater is hooked to ApplicationExit, so the
                // updater is started only as the application exits.
                if (CommonUtils.MsgBox.Show(Properties.Resources.ApplicationRestartRequired,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // Inform user that the application will be closed
                    LandetroLogging.LANDETROLog.LogInfo("Closing application...");

                    // Close the application for the updater to run
                    FindForm().Close();


                    System.EventHandler runUpdateOnExit = (sndr, args) =>
                    {
                        StartUpdater();
                    };
                    System.Windows.Forms.Application.ApplicationExit += runUpdateOnExit;
                }
                else
                {
                    // Re-enable updates.xml generator
                    updater.Begin();
                    // On No, NotifyUI is reset to "0" so the updates file is produced again and
                    // can prompt later.
                    updater.SetProperty("NotifyUI", "0");
                    updater.Commit();
                }
            }
        }

        private void llViewProgressAndDetails_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Switches to the device scan page, where scan progress and details are shown.
            this.Framework.SendRequest("idMonitorRiskAssessment", "idDeviceScan", "select", true);
        }

        private void llViewReport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The report is built from the same newest file that LoadScanResultsData uses, and it
            // is opened with the default HTML handler only when BuildReport returns true.
            var scanResultFile = this.GetLastScanResultFilePath();
            var reportFile = this.GetReportPath();
            if (this.BuildReport(scanResultFile, reportFile))
                System.Diagnostics.Process.Start(reportFile);
        }

        /// <summary>
        /// Runs once when the page loads. Communication is set up in order: create the control,
        /// give it the framework, copy its shared references, lay out the panels, subscribe to
        /// events and only then start communication, so that no event arrives before the handler is
        /// attached.
        /// </summary>
        private void RiskAssessmentStatusPage_Load(object sneder, EventArgs e)
        {
            try
            {
                LandetroLogging.LANDETROLog.LogInfo(">>");
                // Call CreateControl inorder to initialize StatusMonitorComm.
                StatusMonitorComm.MonitorComm.CreateControl();
                StatusMonitorComm.MonitorComm.Framework = Framework;

                // These locks and collections are owned by the shared monitor communication
                // object; only references are kept here.
                crmiComputersLock = StatusMonitorComm.MonitorComm.CrmiComputersLock;
                crmiComputers = StatusMonitorComm.MonitorComm.CrmiComputers;
                crmiBeepingLock = StatusMonitorComm.MonitorComm.CrmiBeepingLock;
                crmiBeeping = StatusMonitorComm.MonitorComm.CrmiBeeping;

                StatusMonitorComm.MonitorComm.LoadPanels("idMonitorRiskAssessment", this.dashboardControl, this.panels);
                StatusMonitorComm.MonitorComm.CommunicationDataReceived +=
                    new CommunicationDelegate(MonitorComm_CommunicationDataReceived);
                StatusMonitorComm.MonitorComm.StartCommunication();

                // Set the frameworkId of the corresponding panels
                this.dataLeakageStatusPanel.Framework = Framework;
                this.dataLeakageStatusPanel.ParentPageId = ID;

                this.summaryStatusPanel.Framework = Framework;
                this.summaryStatusPanel.ParentPageId = ID;

                this.computersStatusPanel.Framework = Framework;
                this.computersStatusPanel.ParentPageId = ID;

                this.selectedComputerStatusPanel.Framework = Framework;
                this.selectedComputerStatusPanel.ParentPageId = ID;

                // Watch for update notification
                ESECCrmi.CRMIIni config = new ESECCrmi.CRMIIni();
                // The watcher is aimed at the toolcfg_updates.xml file in the configured data
                // directory, and its events reach the UI thread through SynchronizingObject.
                this.fswUpdates.Path = config.GetProperty("DataDir");
                this.fswUpdates.Filter = "toolcfg_updates.xml";
                // Runs the update check once at load with null arguments, so a notification that
                // was pending before the watcher started is still handled.
                new Thread(new ThreadStart(() => fswUpdates_Changed(null, null))).Start();
                LandetroLogging.LANDETROLog.LogInfo("<<");
            }
            catch (Exception ex)
            {
                // Load failures are logged at info level and swallowed, so the page still appears
                // even if communication was not set up.
                LandetroLogging.LANDETROLog.LogInfo(ex.Message);
            }
        }

        #endregion

        #region Background worker test database connection method

        /// <summary>
        /// Runs on a background worker thread and records in the shared monitor object whether the
        /// database is configured and reachable.
        /// </summary>
        private void bgWorkerDatabaseStatus_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                LandetroLogging.LANDETROLog.LogInfo("DatabaseStatus DoWork begin...");
                // A worker thread does not take the UI culture, so the culture captured at
                // construction is applied here for any localized text.
                System.Threading.Thread.CurrentThread.CurrentUICulture = (CultureInfo)mainCultureInfo.Clone();

                // An empty or null connection string marks the server as not configured, and no
                // connection is attempted.
                if (string.IsNullOrEmpty(dbConnectionString))
                {
                    StatusMonitorComm.MonitorComm.IsDatabaseServerConfigured = false;
                }
                else
                {
                    try
                    {
                        using (SqlConnection cxn = new SqlConnection(dbConnectionString))
                        {
                            cxn.Open();

                            SqlCommand cmd = new SqlCommand("SELECT COUNT(0) FROM ESEC_CATEGORIES", cxn);
                            // The query only shows that the connection works and the table can be
                            // reached; any exception marks the server as not running.
                            cmd.ExecuteNonQuery();

                            cxn.Close();

                            StatusMonitorComm.MonitorComm.IsDatabaseServerRunning = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        LandetroLogging.LANDETROLog.LogWarning(ex.Message);
                        StatusMonitorComm.MonitorComm.IsDatabaseServerRunning = false;
                    }
                    finally
                    {
                        LandetroLogging.LANDETROLog.LogInfo("Database is {0}running.", StatusMonitorComm.MonitorComm.IsDatabaseServerRunning);
                    }
                }
            }
            catch (Exception ex)
            {
                LandetroLogging.LANDETROLog.LogError(ex.Message);
            }
        }

        #endregion


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components holds the timer and the other designer components, and disposing it
            // releases them.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code edit.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RiskAssessmentStatusPage));
            this.pageHeader = new LandetroAppFramework.UI.PageHeader();
            this.dashboardControl = new LandetroAppFramework.UI.DashboardControl();
            this.checkForNewScanResultTimer = new System.Windows.Forms.Timer(this.components);
            this.disabledOverlayPanel = new System.Windows.Forms.Panel();
            this.scanningInProgressPanel = new System.Windows.Forms.Panel();
            this.llViewProgressAndDetails = new System.Windows.Forms.LinkLabel();
            this.lblScanningInProgress = new System.Windows.Forms.Label();
            this.pbProgress = new System.Windows.Forms.PictureBox();
            this.fswUpdates = new System.IO.FileSystemWatcher();
            this.llViewReport = new System.Windows.Forms.LinkLabel();
            this.bgWorkerDatabaseStatus = new System.ComponentModel.BackgroundWorker();
            this.navigationControl.SuspendLayout();
            this.panelPageContent.SuspendLayout();
            this.disabledOverlayPanel.SuspendLayout();
            this.scanningInProgressPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbProgress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fswUpdates)).BeginInit();
            this.SuspendLayout();
            // 
            // navigationControl
            // 
            resources.ApplyResources(this.navigationControl, "navigationControl");
            // 
            // panelPageContent
            // 
            resources.ApplyResources(this.panelPageContent, "panelPageContent");
            this.panelPageContent.Controls.Add(this.llViewReport);
            this.panelPageContent.Controls.Add(this.disabledOverlayPanel);
            this.panelPageContent.Controls.Add(this.dashboardControl);
            this.panelPageContent.Controls.Add(this.pageHeader);
            // 
            // panelPlaceHolder
            // 
            resources.ApplyResources(this.panelPlaceHolder, "panelPlaceHolder");
            // 
            // splitter
            // 
            resources.ApplyResources(this.splitter, "splitter");
            // 
            // pageHeader
            // 
            resources.ApplyResources(this.pageHeader, "pageHeader");
            this.pageHeader.BackColor = System.Drawing.Color.White;
            this.pageHeader.DescriptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.pageHeader.ImageMain = ((System.Drawing.Bitmap)(resources.GetObject("pageHeader.ImageMain")));
            this.pageHeader.MinimumSize = new System.Drawing.Size(100, 50);
            this.pageHeader.Name = "pageHeader";
            this.pageHeader.TitleColor = System.Drawing.SystemColors.ControlText;
            this.pageHeader.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            // 
            // dashboardControl
            // 
            resources.ApplyResources(this.dashboardControl, "dashboardControl");
            this.dashboardControl.BackColor = System.Drawing.Color.White;
            this.dashboardControl.Name = "dashboardControl";
            // 
            // checkForNewScanResultTimer
            // 
            this.checkForNewScanResultTimer.Interval = 2000;
            this.checkForNewScanResultTimer.Tick += new System.EventHandler(this.checkForNewScanResultTimer_Tick);
            // 
            // disabledOverlayPanel
            // 
            resources.ApplyResources(this.disabledOverlayPanel, "disabledOverlayPanel");
            this.disabledOverlayPanel.Controls.Add(this.scanningInProgressPanel);
            this.disabledOverlayPanel.Name = "disabledOverlayPanel";
            this.disabledOverlayPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.disabledOverlayPanel_Paint);
            this.disabledOverlayPanel.Resize += new System.EventHandler(this.disabledOverlayPanel_Resize);
            // 
            // scanningInProgressPanel
            // 
            resources.ApplyResources(this.scanningInProgressPanel, "scanningInProgressPanel");
            this.scanningInProgressPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.scanningInProgressPanel.Controls.Add(this.llViewProgressAndDetails);
            this.scanningInProgressPanel.Controls.Add(this.lblScanningInProgress);
            this.scanningInProgressPanel.Controls.Add(this.pbProgress);
            this.scanningInProgressPanel.Name = "scanningInProgressPanel";
            // 
            // llViewProgressAndDetails
            // 
            resources.ApplyResources(this.llViewProgressAndDetails, "llViewProgressAndDetails");
            this.llViewProgressAndDetails.LinkColor = System.Drawing.Color.RoyalBlue;
            this.llViewProgressAndDetails.Name = "llViewProgressAndDetails";
            this.llViewProgressAndDetails.TabStop = true;
            this.llViewProgressAndDetails.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llViewProgressAndDetails_LinkClicked);
            // 
            // lblScanningInProgress
            // 
            resources.ApplyResources(this.lblScanningInProgress, "lblScanningInProgress");
            this.lblScanningInProgress.Name = "lblScanningInProgress";
            // 
            // pbProgress
            // 
            resources.ApplyResources(this.pbProgress, "pbProgress");
            this.pbProgress.Image = global::StatusRiskAssessment.Properties.Resources.saving_settings;
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.TabStop = false;
            // 
            // fswUpdates
            // 
            this.fswUpdates.EnableRaisingEvents = true;
            this.fswUpdates.SynchronizingObject = this;
            this.fswUpdates.Changed += new System.IO.FileSystemEventHandler(this.fswUpdates_Changed);
            // 
            // llViewReport
            // 
            resources.ApplyResources(this.llViewReport, "llViewReport");
            this.llViewReport.LinkColor = System.Drawing.Color.RoyalBlue;
            this.llViewReport.Name = "llViewReport";
            this.llViewReport.TabStop = true;
            this.llViewReport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llViewReport_LinkClicked);
            // 
            // bgWorkerDatabaseStatus
            // 
            this.bgWorkerDatabaseStatus.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerDatabaseStatus_DoWork);
            // 
            // RiskAssessmentStatusPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "RiskAssessmentStatusPage";
            this.Load += new System.EventHandler(this.RiskAssessmentStatusPage_Load);
            this.navigationControl.ResumeLayout(false);
            this.panelPageContent.ResumeLayout(false);
            this.panelPageContent.PerformLayout();
            this.disabledOverlayPanel.ResumeLayout(false);
            this.scanningInProgressPanel.ResumeLayout(false);
            this.scanningInProgressPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbProgress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fswUpdates)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region Member variables

        /// <summary>
        /// Initialized before the constructor body runs, so it holds the UI culture of the thread
        /// that created the page.
        /// </summary>
        CultureInfo mainCultureInfo = Thread.CurrentThread.CurrentUICulture;
        private StatusRiskAssessment.Panels.DataLeakageStatusPanel dataLeakageStatusPanel;
        private StatusRiskAssessment.Panels.SummaryStatusPanel summaryStatusPanel;
        private StatusRiskAssessment.Panels.ProtectionStatusPanel protectionStatusPanel;
        private StatusRiskAssessment.Panels.DeviceThreatStatusPanel deviceThreatStatusPanel;
        private StatusRiskAssessment.Panels.DeviceUsageStatusPanel deviceUsageStatusPanel;
        private StatusRiskAssessment.Panels.ComputersStatusPanel computersStatusPanel;
        private StatusRiskAssessment.Panels.SelectedComputerStatusPanel selectedComputerStatusPanel;

        /// <summary>
        /// Panel name to panel map, filled in the constructor and passed to MonitorComm.LoadPanels
        /// in Load.
        /// </summary>
        Dictionary<string, LandetroAppFramework.UI.DashboardPanel> panels;

        /// <summary>
        /// Starts true and is cleared the first time the restart prompt is shown.
        /// </summary>
        bool notifyRestartNeeded = true;

        Scan scanSettings;
        /// <summary>
        /// Both states start as null, so the first check always sees a change and either loads the
        /// results or shows the overlay.
        /// </summary>
        Scan.ScanningState? currentScanningState;
        Scan.ScanningState? previousScanningState;

        /// <summary>
        /// Set by the UpdateScanData request and cleared by the next CheckForNewScanResult, which
        /// forces one reload.
        /// </summary>
        bool scanPerformed = false;

        // Lock Objects
        Object crmiComputersLock;
        /// <summary>
        /// Shared with the monitor communication object; access is expected under
        /// crmiComputersLock.
        /// </summary>
        ESECCrmi.Computers crmiComputers;

        Object crmiBeepingLock;
        ESECCrmi.Beeping crmiBeeping;

        /// <summary>
        /// Number format with the decimal separator swapped in the constructor.
        /// </summary>
        NumberFormatInfo formatInfo;

        /// <summary>
        /// Connection string read by the database status worker; when empty, the database is
        /// reported as not configured.
        /// </summary>
        private string dbConnectionString;

        #endregion

        #region Control variables
        
        private LandetroAppFramework.UI.PageHeader pageHeader;
        private LandetroAppFramework.UI.DashboardControl dashboardControl;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Polling timer, set to 2000 ms in InitializeComponent; it runs only between OnSelect and
        /// OnLeave.
        /// </summary>
        private System.Windows.Forms.Timer checkForNewScanResultTimer;
        private Panel disabledOverlayPanel;
        private Panel scanningInProgressPanel;
        private PictureBox pbProgress;
        private Label lblScanningInProgress;
        private LinkLabel llViewProgressAndDetails;
        private FileSystemWatcher fswUpdates;
        private LinkLabel llViewReport;
        private BackgroundWorker bgWorkerDatabaseStatus;

        #endregion

    }
}
