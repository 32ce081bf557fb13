/*
 * Shows a statistics dashboard (protection status, device classes and ports) for all computers or
 * for one computer picked in a combo box, using data and events from the shared
 * StatusMonitorComm.MonitorComm object. The Load handler wires MonitorComm events, takes its lock
 * objects and crmi objects, and starts three kinds of background work: the computer list from the
 * database, a thread-pool snapshot of last beeps, and the database statistics load. Beeper events
 * and the snapshot both write the onlineStatus table, and the online-status worker reads it under
 * the shared computers lock. Each timer disables itself before starting its worker, and the
 * worker's completion re-enables it, so at most one run of each is in flight.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using LandetroAppFramework;
using LandetroAppFramework.UI;

using ESECDataProtocols;
using ESECCrmi;
using OpCommon;
using StatusComm;
using System.Threading;
using System.Globalization;
using System.ComponentModel;
using ESECDbOperations;
using System.Data;
using StatusStatistics.Properties;

namespace StatusStatistics
{
    [LandetroAppFramework.Page()]
    public class StatisticsStatusPage : PageControl
    {
        private const int MaxComputers = 1000;
        /// <summary>
        /// In minutes: a computer whose last beep is older than this counts as offline.
        /// </summary>
        private const int OfflineInterval = 2;

        private StatusGeneral.Panels.ProtectionStatusPanel protectionStatusPanel;
        private StatusGeneral.Panels.DeviceClassesStatusPanel deviceClassesStatusPanel;
        private Panels.PortsStatusPanel portStatusPanel;

        /// <summary>
        /// Maps a computer id, as given by the beeper, to its last beep time; DateTime.MinValue
        /// means no usable beep. It is read and written only under crmiComputersLock.
        /// </summary>
        private Dictionary<string, DateTime> onlineStatus;
        /// <summary>
        /// Keyed by the same ids GetPanel recognises, and handed to MonitorComm.LoadPanels in the
        /// Load handler.
        /// </summary>
        private Dictionary<string, DashboardPanel> panels;

        /// <summary>
        /// Written by the refresh worker with the all-computers entry first, and null until one
        /// query succeeds.
        /// </summary>
        private string[] computers;
        /// <summary>
        /// Both locks come from MonitorComm in the Load handler, so they are shared with other
        /// users of the same crmi objects and are null until Load runs.
        /// </summary>
        private Object crmiBeepingLock;
        private Object crmiComputersLock;
        private Beeping crmiBeeping;
        private Computers crmiComputers;

        /// <summary>
        /// The last non-blank name passed to LoadStatistics, reused by the 10-second refresh timer.
        /// </summary>
        private string selectedComputer;

        /// <summary>
        /// Set on the worker thread while MonitorComm loads statistics, so a timer tick during a
        /// load does not start another.
        /// </summary>
        private bool databaseStatisticsRunning = false;

        private System.ComponentModel.IContainer components;
        private PageHeader pageHeader;
        private DashboardControl dashboardControl;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbComputers;
        private System.Windows.Forms.Timer timerLoad;
        private System.Windows.Forms.Timer timerOnlineStatus;
        private System.Windows.Forms.Timer timerLoadStatistics;
        /// <summary>
        /// Captured on the thread that creates the page, and cloned onto worker threads so they use
        /// the same UI language.
        /// </summary>
        private System.Globalization.CultureInfo mainCultureInfo =
                System.Threading.Thread.CurrentThread.CurrentUICulture;
        private System.ComponentModel.BackgroundWorker bgWorkerLoadDbStatistics;
        private System.ComponentModel.BackgroundWorker bgWorkerRefreshComputers;
        private System.ComponentModel.BackgroundWorker bgWorkerOnlineStatus;
        private System.Windows.Forms.Timer timerProtectionStatusUpdate;


        //********************************************************

        public StatisticsStatusPage()
        {
            // InitializeComponent must run first, because it creates the timers and workers that
            // the rest of the page relies on.
            InitializeComponent();

            protectionStatusPanel = new StatusGeneral.Panels.ProtectionStatusPanel();
            deviceClassesStatusPanel = new StatusGeneral.Panels.DeviceClassesStatusPanel();
            portStatusPanel = new Panels.PortsStatusPanel();

            onlineStatus = new Dictionary<string, DateTime>();

            // All three panels share one handler, so clearing from any panel clears the statistics
            // kept by MonitorComm.
            protectionStatusPanel.ClearStatistics += OnClearStatistics;
            deviceClassesStatusPanel.ClearStatistics += OnClearStatistics;
            portStatusPanel.ClearStatistics += OnClearStatistics;

            panels = new Dictionary<string, DashboardPanel>();
            panels.Add("protectionStatusPanel", protectionStatusPanel);
            panels.Add("deviceClassesStatusPanel", deviceClassesStatusPanel);
            panels.Add("portStatusPanel", portStatusPanel);
        }

        //********************************************************

        private void LoadOnlineStatus()
        {
            // Runs on a thread-pool thread. It walks every computer node known to the beeping
            // object and records its last beep time once.
            LandetroLogging.LANDETROLog.LogInfo(">>");
            string computerId;
            DateTime lastBeep;
            string lastBeepString;
            double beepValue;

            try
            {
                lock (crmiBeepingLock)
                {
                    crmiBeeping.Begin();
                    computerId = crmiBeeping.MoveFirstComputerNode();
                    while (!string.IsNullOrEmpty(computerId))
                    {
                        lastBeepString = crmiBeeping.GetBeep(computerId);
                        if (!string.IsNullOrEmpty(lastBeepString))
                        {
                            // A positive value is read as an OLE Automation date. Zero, a negative
                            // value or an unparsable string falls back to DateTime.MinValue, which
                            // always counts as offline.
                            beepValue = ESECCrmi.Utils.SafeConvertToDouble(lastBeepString);
                            if (beepValue > 0)
                            {
                                lastBeep = DateTime.FromOADate(beepValue); 
                            }
                            else
                            {
                                lastBeep = DateTime.MinValue;
                            }
                        }
                        else
                        {
                            lastBeep = DateTime.MinValue;
                        }

                        // An entry that is already present is kept rather than overwritten. A
                        // beeper event may already have recorded a newer time, and this initial
                        // snapshot must not replace it.
                        // Under the computers lock too, as the online count reads the table under it.
                        lock (crmiComputersLock)
                        {
                            if (!onlineStatus.ContainsKey(computerId))
                            {
                                onlineStatus.Add(computerId, lastBeep);
                            }
                        }

                        computerId = crmiBeeping.MoveNextComputerNode();
                    }

                    crmiBeeping.Cancel();
                }

                LandetroLogging.LANDETROLog.LogInfo("<<");
            }
            catch (Exception ex)
            {
                LandetroLogging.LANDETROLog.LogError("Error loading online status: " + ex.Message);
            }
        }

        /// <summary>
        /// WaitCallback entry point queued from the Load handler. Invoke marshals back to the UI
        /// thread and blocks until the timer is started, so the first online count runs only after
        /// the snapshot is in the table.
        /// </summary>
        private void LoadOnlineStatus(object obj)
        {
            LoadOnlineStatus();
            this.Invoke(new RefreshStatusDelegate(this.EnableOnlineStatusTimer));
        }

        void bgWorkerOnlineStatus_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                LandetroLogging.LANDETROLog.LogInfo(">>");

                // The worker thread does not inherit the page's UI culture, so a copy of the
                // captured culture is applied before any work.
                System.Threading.Thread.CurrentThread.CurrentUICulture =
                        (CultureInfo)mainCultureInfo.Clone();

                CalculateOnlineStatus();

                LandetroLogging.LANDETROLog.LogInfo("<<");
            }
            catch (System.Exception ex)
            {
                LandetroLogging.LANDETROLog.LogError(ex.Message);
            }
        }

        void bgWorkerOnlineStatus_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Re-enabling the timer here, after the run ends, makes the 5-second interval
                // count from the end of one calculation to the start of the next.
                timerOnlineStatus.Enabled = true;
            }
            catch (System.Exception ex)
            {
                LandetroLogging.LANDETROLog.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Walks the computer list by index from 0 until GetComputerAt returns null, and sorts each
        /// computer into online or offline. For example, at 10:05 a last beep at 10:02:30 is before
        /// 10:03, so the computer is offline. A computer with no entry in onlineStatus is also
        /// offline.
        /// </summary>
        private void CalculateOnlineStatus()
        {
            int onlinePCs = 0;
            int offlinePCs = 0;

            try
            {
                // The table is read under the same lock the writers take, so a beeper update
                // cannot change it during the walk.
                lock (crmiComputersLock)
                {
                    crmiComputers.Begin("GeneralStatusPage.CalculateOnlineStatus");
                    Computer computer = crmiComputers.GetComputerAt(0);
                    int i = 1;
                    while (computer != null)
                    {
                        if (onlineStatus.ContainsKey(computer.ComputerGuid))
                        {
                            DateTime lastBeep = onlineStatus[computer.ComputerGuid];
                            if (lastBeep < DateTime.Now.AddMinutes(-OfflineInterval))
                            {
                                offlinePCs++;
                            }
                            else
                            {
                                onlinePCs++;
                            }
                        }
                        else
                        {
                            offlinePCs++;
                        }

                        computer = crmiComputers.GetComputerAt(i);
                        i++;
                    }

                    crmiComputers.Cancel();
                }
            }
            catch (System.Exception ex)
            {
                LandetroLogging.LANDETROLog.LogError("Error calculating online status: " + ex.Message);
            }
        }


        delegate void RefreshDataDelegate();

        delegate void RefreshStatusDelegate();

        /// <summary>
        /// The direct tick call starts a count at once. Because the tick disables the timer and the
        /// next line enables it again while that run may still be going, the IsBusy check in the
        /// tick is what keeps a second run from starting.
        /// </summary>
        private void EnableOnlineStatusTimer()
        {
            timerOnlineStatus_Tick(this, null);
            timerOnlineStatus.Enabled = true;
        }

        //********************************************************

        private void UpdateLastBeep(string computerId, DateTime lastBeep)
        {
            try
            {
                LandetroLogging.LANDETROLog.LogInfo(">>");
                // The locks are taken in the same order as in LoadOnlineStatus, beeping first and
                // then computers. Unlike the snapshot, this always overwrites, since a beeper
                // event carries the newest time.
                lock (crmiBeepingLock)
                {
                    lock (crmiComputersLock)
                    {
                        if (onlineStatus.ContainsKey(computerId))
                        {
                            onlineStatus[computerId] = lastBeep;
                        }
                        else
                        {
                            onlineStatus.Add(computerId, lastBeep);
                        }
                    }
                }
                LandetroLogging.LANDETROLog.LogInfo("<<");
            }
            catch (Exception ex)
            {
                LandetroLogging.LANDETROLog.LogError("Error updating last beep: " + ex.Message);
            }
        }

        //********************************************************

        private DashboardPanel GetPanel(string id)
        {
            // Returns the same instances stored in the panels dictionary; an unknown id gives
            // null.
            switch (id)
            {
                case "protectionStatusPanel":
                    return protectionStatusPanel;

                case "deviceClassesStatusPanel":
                    return deviceClassesStatusPanel;

                case "portStatusPanel":
                    return portStatusPanel;

                default:
                    return null;
            }
        }

        //********************************************************

        private void StatisticsStatusPage_Load(object sender, EventArgs e)
        {
            try
            {
                LandetroLogging.LANDETROLog.LogInfo(">>");

                // The MonitorComm setup and event wiring come before any background work, so
                // results arriving from that work have handlers to reach.
                StatusMonitorComm.MonitorComm.CreateControl();

                StatusMonitorComm.MonitorComm.Framework = this.Framework;
                StatusMonitorComm.MonitorComm.LoadPanels("idMonitorStatistics", dashboardControl, panels);

                StatusMonitorComm.MonitorComm.CommunicationDataReceived +=
                        new StatusMonitorComm.CommunicationDelegate(MonitorComm_CommunicationDataReceived);

                StatusMonitorComm.MonitorComm.DatabaseStatusChanged +=
                        new StatusMonitorComm.StatusChangedDelegate(MonitorComm_DatabaseStatusChanged);

                StatusMonitorComm.MonitorComm.StatisticsLoad +=
                        new StatusMonitorComm.StatusChangedDelegate(MonitorComm_StatisticsLoad);

                crmiComputers = StatusMonitorComm.MonitorComm.CrmiComputers;

                timerLoad.Enabled = true;

                cbComputers.Items.Add(Resources.AllComputers);
                // Setting the index raises SelectedIndexChanged, which loads the all-computers
                // statistics and sets selectedComputer for the 10-second timer.
                cbComputers.SelectedIndex = 0;
                // The combo box stays disabled until MonitorComm reports that statistics are
                // loaded.
                cbComputers.Enabled = StatusMonitorComm.MonitorComm.AreStatisticsLoad;

                bgWorkerRefreshComputers.RunWorkerAsync();

                // The locks and crmiBeeping must be assigned before the snapshot is queued,
                // because the thread-pool callback uses them at once.
                crmiBeepingLock = StatusMonitorComm.MonitorComm.CrmiBeepingLock;
                crmiComputersLock = StatusMonitorComm.MonitorComm.CrmiComputersLock;

                crmiBeeping = StatusMonitorComm.MonitorComm.CrmiBeeping;
                ThreadPool.QueueUserWorkItem(new WaitCallback(this.LoadOnlineStatus));

                // The database counts as configured when both Server and Database are non-empty.
                // Whether it runs is told by the statistics load below, which queries it.
                StatusComm.StatusMonitorComm.MonitorComm.IsDatabaseServerConfigured = IsDatabaseConfigured();

                // Starts the first database statistics load now instead of waiting for the
                // 60-second timer.
                timerLoadStatistics_Tick(this, new System.EventArgs());

                LandetroLogging.LANDETROLog.LogInfo("<<");
            }
            catch (System.Exception ex)
            {
                LandetroLogging.LANDETROLog.LogError("Error loading statistics status page: " + ex.Message);
            }
        }

        /// <summary>
        /// Raised by MonitorComm after statistics load, so the panels are filled again for whatever
        /// name the combo box shows.
        /// </summary>
        void MonitorComm_StatisticsLoad()
        {
            LoadStatistics(cbComputers.Text.Trim());
        }

        void MonitorComm_DatabaseStatusChanged()
        {
            // Choosing a computer needs all three conditions: statistics loaded, the database
            // server running and the database server configured.
            cbComputers.Enabled = StatusMonitorComm.MonitorComm.AreStatisticsLoad &&
                                  StatusMonitorComm.MonitorComm.IsDatabaseServerRunning &&
                                  StatusMonitorComm.MonitorComm.IsDatabaseServerConfigured;
        }

        // This function creates an object that will have all the required information of the database server.
        private MaintenanceDPBase CreateDatabaseInformationObject()
        {
            MaintenanceDPBase dataBaseInformation = new MaintenanceDPBase();

            try
            {
                DatabaseSettings DatabaseSettingsHandler = new DatabaseSettings();

                dataBaseInformation.ServerName = DatabaseSettingsHandler.GetProperty("Server");
                dataBaseInformation.DatabaseName = DatabaseSettingsHandler.GetProperty("Database");
                dataBaseInformation.UserName = DatabaseSettingsHandler.GetProperty("User");
                dataBaseInformation.Password = DatabaseSettingsHandler.GetProperty("Pass");

                // Any user value other than the empty string, null included, selects database
                // authentication; an empty user selects integrated authentication.
                if (dataBaseInformation.UserName != "")
                {
                    dataBaseInformation.AuthenticationType = AuthenticationType.DBAuthentication;
                }
                else
                {
                    dataBaseInformation.AuthenticationType = AuthenticationType.IntegratedAuthentication;
                }

                // int.Parse throws on a missing or non-numeric setting. The catch below logs the
                // error, and the object is returned with whatever fields were set before the
                // failure.
                dataBaseInformation.MaintenanceType = int.Parse(DatabaseSettingsHandler.GetProperty("MaintenanceType"));
                dataBaseInformation.MaintenanceIntervalValue = int.Parse(DatabaseSettingsHandler.GetProperty("MaintenanceIntervalValue"));
                dataBaseInformation.MaintenanceIntervalUnits = int.Parse(DatabaseSettingsHandler.GetProperty("MaintenanceIntervalUnits"));
            }
            catch (Exception ex)
            {
                LandetroLogging.LANDETROLog.LogError(ex.ToString());
            }

            return dataBaseInformation;
        }

        //********************************************************

        private void bgWorkerRefreshComputers_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Set the cultureinfo of the thread
            System.Threading.Thread.CurrentThread.CurrentUICulture =
                (CultureInfo)mainCultureInfo.Clone();

            try
            {
                LandetroLogging.LANDETROLog.LogInfo(">>");

                DatabaseManager dm = new DatabaseManager();

                System.Data.DataTable table = null;

                // Grouping by COMPUTER_NAME yields each name once, and these names go after the
                // all-computers entry in the list.
                dm.ExecuteSelectQuery(this.CreateDatabaseInformationObject(),
                    "SELECT COMPUTER_NAME FROM STATUS GROUP BY COMPUTER_NAME", ref table);
                
                if (table == null)
                {
                    // A null table leaves computers as it was, so the combo box keeps its previous
                    // items.
                    return;
                }

                List<string> list = new List<string>();
                list.Add(Resources.AllComputers);

                foreach (System.Data.DataRow row in table.Rows)
                {
                    list.Add((string)row["COMPUTER_NAME"]);
                }

                this.computers = list.ToArray();
                LandetroLogging.LANDETROLog.LogInfo(">>");
            }
            catch
            {

            }
        }

        

        /// <summary>
        /// Runs on the UI thread. A null list means no query has succeeded yet, and then the items
        /// are left alone.
        /// </summary>
        private void bgWorkerRefreshComputers_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (computers == null)
            {
                return;
            }
            // the computer shown stays selected
            string shown = cbComputers.Text;
            cbComputers.Items.Clear();
            cbComputers.Items.AddRange(computers);
            cbComputers.Text = shown;
        }

        //********************************************************

        private void LoadStatistics(string computer)
        {
            LandetroLogging.LANDETROLog.LogInfo(">>");
            try
            {
                // A blank or whitespace-only name does nothing and keeps the previous
                // selectedComputer.
                if (computer.Trim().Length > 0)
                {
                    selectedComputer = computer;

                    // All-computers statistics are always fetched. They are replaced by the
                    // per-computer statistics only when the name differs from the all-computers
                    // label, compared ignoring case; for example "PC-01" leads to
                    // GetComputersStatistics("PC-01").
                    ComputerStatisticsData probData =
                            StatusMonitorComm.MonitorComm.GetAllComputersStatistics();
                    if (string.Compare(computer, Resources.AllComputers, true) != 0)
                    {
                        probData = StatusMonitorComm.MonitorComm.GetComputersStatistics(computer);
                    }

                    protectionStatusPanel.SetValues(probData);
                    deviceClassesStatusPanel.SetValues(probData);
                    portStatusPanel.SetValues(probData);
                }
            }
            catch (Exception ex)
            {
                LandetroLogging.LANDETROLog.LogError("Error loading statistics: " + ex.Message);
            }
            LandetroLogging.LANDETROLog.LogInfo("<<");
        }

        private void onlineStatusPanel_ViewAgentsStatus(object sender, System.EventArgs e)
        {
            Framework.SendRequest(ID, "idMonitorAgents", "Select", true);
        }

        private void OnClearStatistics(object sender, System.EventArgs e)
        {
            try
            {
                StatusComm.StatusMonitorComm.MonitorComm.ClearStatisticsInternal();
            }
            catch (Exception ex)
            {
                LandetroLogging.LANDETROLog.LogError("Error cleaning statistics: " + ex.Message);
            }
        }

        //********************************************************

        private void MonitorComm_CommunicationDataReceived(string protocolName, object data)
        {
            try
            {
                LandetroLogging.LANDETROLog.LogInfo("Protocol: " + protocolName);

                // AgentStatus refreshes the panels for the shown name. AddComputerEvent reloads
                // the computer list. BeeperEvent records a new beep time.
                if (protocolName == "AgentStatus")
                {
                    LoadStatistics(cbComputers.Text.Trim());
                }
                else if (protocolName == "AddComputerEvent")
                {
                    // BackgroundWorker.RunWorkerAsync throws when the worker is already running,
                    // so a request made during a refresh is dropped.
                    if (!bgWorkerRefreshComputers.IsBusy)
                    {
                        bgWorkerRefreshComputers.RunWorkerAsync();
                    }
                }
                else if (protocolName == "BeeperEvent")
                {
                    BeeperData beeperData = data as BeeperData;
                    LandetroLogging.LANDETROLog.LogInfo("LastUpdateTime {0}", beeperData.LastUpdateTime);
                    // LastUpdateTime is an OLE Automation date. It is converted and written with
                    // overwrite semantics.
                    UpdateLastBeep(beeperData.ComputerGUID, DateTime.FromOADate(beeperData.LastUpdateTime));

                    // The online count is only run again at once while the page is active;
                    // otherwise the periodic timer picks up the change.
                    if (isActive)
                    {
                        timerOnlineStatus_Tick(this, null);
                    }
                }
            }
            catch (Exception ex)
            {
                LandetroLogging.LANDETROLog.LogError("Error in communication data receive: " + ex.Message);
            }
        }

        public override object OnRequest(string senderId,
                                         string method, params object[] list)
        {
            try
            {
                LandetroLogging.LANDETROLog.LogInfo("Method: " + method);
                // MonitorComputersRefresh reloads the computer list. RefreshAll asks MonitorComm
                // to resend its start message and recounts the online status. The method always
                // returns null.
                if (String.Compare(method, "MonitorComputersRefresh") == 0)
                {
                    if (!bgWorkerRefreshComputers.IsBusy)
                    {
                        bgWorkerRefreshComputers.RunWorkerAsync();
                    }
                }
                else if (String.Compare(method, "RefreshAll") == 0)
                {
                    StatusComm.StatusMonitorComm.MonitorComm.ResendUIStartMessage();
                    timerOnlineStatus_Tick(this, null);
                }
            }
            catch (Exception ex)
            {
                LandetroLogging.LANDETROLog.LogError("Error in OnRequest: " + ex.Message);
            }

            return null;
        }

        //********************************************************

        private void timerOnlineStatus_Tick(object sender, System.EventArgs e)
        {
            try
            {
                // The timer stays off while the worker runs; the worker's completion handler turns
                // it back on.
                timerOnlineStatus.Enabled = false;
                if (!bgWorkerOnlineStatus.IsBusy)
                {
                    bgWorkerOnlineStatus.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                LandetroLogging.LANDETROLog.LogError("Error in timerOnlineStatus_Tick: " + ex.Message);
            }
        }

        //********************************************************

        private void timerLoad_Tick(object sender, System.EventArgs e)
        {
            // One-shot: the timer disables itself, so the two charts are shown only once after
            // load.
            timerLoad.Enabled = false;
            protectionStatusPanel.ShowChart();
            deviceClassesStatusPanel.ShowChart();
        }

        private void cbComputers_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadStatistics(cbComputers.Text.Trim());
        }

        //********************************************************

        private void cbComputers_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter on an empty box falls back to the all-computers label. A typed name that is
            // not in the list is still passed on to LoadStatistics.
            if (e.KeyCode == Keys.Return)
            {
                if (cbComputers.Text.Trim().Length == 0)
                {
                    cbComputers.Text = Resources.AllComputers;
                }
                LoadStatistics(cbComputers.Text.Trim());
            }
        }

        //********************************************************

        private void timerProtectionStatusUpdate_Tick(object sender, EventArgs e)
        {
            // Fires every 10 seconds from construction on, and redraws the panels for the last
            // name that was loaded.
            LoadStatistics(selectedComputer);
        }

        //********************************************************

        void bgWorkerLoadDbStatistics_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The flag is cleared on both the success path and the error path, so a failed
                // load does not block later ticks.
                databaseStatisticsRunning = true;

                System.Threading.Thread.CurrentThread.CurrentUICulture =
                        (CultureInfo)mainCultureInfo.Clone();

                StatusMonitorComm.MonitorComm.LoadStatistics();

                databaseStatisticsRunning = false;
            }
            catch (System.Exception ex)
            {
                LandetroLogging.LANDETROLog.LogError(ex.Message);
                databaseStatisticsRunning = false;
            }
        }

        void bgWorkerLoadDbStatistics_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // The 60-second reload continues only while the page is active; OnSelect starts it
                // again when the page becomes active.
                timerLoadStatistics.Enabled = isActive;
                // This handler only checks that statistics are loaded, while
                // MonitorComm_DatabaseStatusChanged also requires the database to be running and
                // configured.
                cbComputers.Enabled = StatusMonitorComm.MonitorComm.AreStatisticsLoad;
            }
            catch (System.Exception ex)
            {
                LandetroLogging.LANDETROLog.LogError(ex.Message);
            }
        }

        //********************************************************

        private void timerLoadStatistics_Tick(object sender, System.EventArgs e)
        {
            // The flag and IsBusy both guard against overlap. If a load is running, the timer
            // stays enabled and tries again on the next tick.
            if (!databaseStatisticsRunning)
            {
                timerLoadStatistics.Enabled = false;
                if (!bgWorkerLoadDbStatistics.IsBusy)
                {
                    bgWorkerLoadDbStatistics.RunWorkerAsync();
                }
            }
        }

        //********************************************************

        private bool IsDatabaseConfigured()
        {
            DatabaseSettings settings = new DatabaseSettings();

            string server = settings.GetProperty("Server");
            string database = settings.GetProperty("Database");

            // Only null or empty values fail the check; a value of only spaces counts as
            // configured, because IsNullOrEmpty does not trim.
            return !string.IsNullOrEmpty(server) && !string.IsNullOrEmpty(database);
        }

        //******************************************************


        public override void OnSelect()
        {
            base.OnSelect();
            // Selecting the page starts a statistics load at once, which re-arms the periodic
            // timer when it completes.
            timerLoadStatistics_Tick(this, new System.EventArgs());
        }

        public override void OnLeave()
        {
            // Stops the periodic reload. A load already running still finishes, and its completion
            // re-enables the timer only while isActive holds.
            timerLoadStatistics.Enabled = false;
            base.OnLeave();
        }

        //********************************************************

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The container holds the four timers created with it; the background workers are
                // not added to it.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, timers and workers and wires their handlers. The 10-second panel
        /// refresh timer starts enabled. The 5-second online-status timer and the 60-second
        /// statistics timer start disabled and are enabled by code. timerLoad keeps the default 100
        /// ms interval for its one-shot chart display.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatisticsStatusPage));
            this.pageHeader = new LandetroAppFramework.UI.PageHeader();
            this.panelTop = new System.Windows.Forms.Panel();
            this.cbComputers = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.dashboardControl = new LandetroAppFramework.UI.DashboardControl();
            this.timerLoad = new System.Windows.Forms.Timer(this.components);
            this.bgWorkerLoadDbStatistics = new System.ComponentModel.BackgroundWorker();
            this.bgWorkerRefreshComputers = new System.ComponentModel.BackgroundWorker();
            this.timerProtectionStatusUpdate = new System.Windows.Forms.Timer(this.components);
            this.timerOnlineStatus = new System.Windows.Forms.Timer(this.components);
            this.timerLoadStatistics = new System.Windows.Forms.Timer(this.components);
            this.bgWorkerOnlineStatus = new System.ComponentModel.BackgroundWorker();
            this.navigationControl.SuspendLayout();
            this.panelPageContent.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // navigationControl
            // 
            resources.ApplyResources(this.navigationControl, "navigationControl");
            // 
            // panelPageContent
            // 
            this.panelPageContent.Controls.Add(this.dashboardControl);
            this.panelPageContent.Controls.Add(this.panelTop);
            this.panelPageContent.Controls.Add(this.pageHeader);
            resources.ApplyResources(this.panelPageContent, "panelPageContent");
            // 
            // splitter
            // 
            resources.ApplyResources(this.splitter, "splitter");
            // 
            // pageHeader
            // 
            this.pageHeader.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.pageHeader, "pageHeader");
            this.pageHeader.DescriptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.pageHeader.ImageMain = global::StatusStatistics.Properties.Resources.monitor32;
            this.pageHeader.Name = "pageHeader";
            this.pageHeader.TitleColor = System.Drawing.SystemColors.ControlText;
            this.pageHeader.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.cbComputers);
            this.panelTop.Controls.Add(this.label1);
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            // 
            // cbComputers
            // 
            this.cbComputers.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cbComputers.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbComputers.FormattingEnabled = true;
            resources.ApplyResources(this.cbComputers, "cbComputers");
            this.cbComputers.Name = "cbComputers";
            this.cbComputers.SelectedIndexChanged += new System.EventHandler(this.cbComputers_SelectedIndexChanged);
            this.cbComputers.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cbComputers_KeyDown);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // dashboardControl
            // 
            resources.ApplyResources(this.dashboardControl, "dashboardControl");
            this.dashboardControl.BackColor = System.Drawing.Color.White;
            this.dashboardControl.Name = "dashboardControl";
            // 
            // timerLoad
            // 
            this.timerLoad.Tick += new System.EventHandler(this.timerLoad_Tick);
            // 
            // bgWorkerLoadDbStatistics
            // 
            this.bgWorkerLoadDbStatistics.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerLoadDbStatistics_DoWork);
            this.bgWorkerLoadDbStatistics.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorkerLoadDbStatistics_RunWorkerCompleted);
            // 
            // bgWorkerRefreshComputers
            // 
            this.bgWorkerRefreshComputers.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerRefreshComputers_DoWork);
            this.bgWorkerRefreshComputers.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorkerRefreshComputers_RunWorkerCompleted);
            // 
            // timerProtectionStatusUpdate
            // 
            this.timerProtectionStatusUpdate.Enabled = true;
            this.timerProtectionStatusUpdate.Interval = 10000;
            this.timerProtectionStatusUpdate.Tick += new System.EventHandler(this.timerProtectionStatusUpdate_Tick);
            // 
            // timerOnlineStatus
            // 
            this.timerOnlineStatus.Interval = 5000;
            this.timerOnlineStatus.Tick += new System.EventHandler(this.timerOnlineStatus_Tick);
            // 
            // timerLoadStatistics
            // 
            this.timerLoadStatistics.Interval = 60000;
            this.timerLoadStatistics.Tick += new System.EventHandler(this.timerLoadStatistics_Tick);
            // 
            // bgWorkerOnlineStatus
            // 
            this.bgWorkerOnlineStatus.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerOnlineStatus_DoWork);
            this.bgWorkerOnlineStatus.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorkerOnlineStatus_RunWorkerCompleted);
            // 
            // StatisticsStatusPage
            // 
            this.Name = "StatisticsStatusPage";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.StatisticsStatusPage_Load);
            this.navigationControl.ResumeLayout(false);
            this.panelPageContent.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
