/*
 * Shows a dashboard of system health: the state of a Windows service, whether the database can be
 * reached, the mail alerting setup, agent deployment counts, online and offline computer counts,
 * and protection statistics. Each check runs on its own BackgroundWorker. For the service,
 * database and online checks, a WinForms timer tick disables its timer and starts the worker, and
 * the worker's completion handler refreshes the panel and turns the timer back on, so runs of one
 * check never overlap. The shared monitor communication object supplies the computer and beep
 * stores and their locks. It also pushes protocol events that update counts or defer refreshes
 * while the page is inactive, and it carries the statistics that fill three panels. Framework
 * requests drive navigation, the wizards and full reloads.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;

using LandetroAppFramework;

using LandetroAppFramework.UI;
using LandetroLogging;

using StatusGeneral.Panels;

using ESECCrmi;
using ESECCrmi.Settings;

#endregion

namespace StatusGeneral
{
    // Page attribute
    [PageAttribute()]
    public class GeneralStatusPage : PageControl
    {
        #region Constants
        /// <summary>
        /// Minutes since a computer's last beep after which CalculateOnlineStatus counts it as
        /// offline.
        /// </summary>
        const int OfflineInterval = 2; // minutes
        #endregion

        #region Private Fields

        AlertingStatusPanel   alertingStatusPanel;
        ServiceStatusPanel    serviceStatusPanel;
        DatabaseStatusPanel   databaseStatusPanel;
        GeneralStatusPanel    generalStatusPanel;
        ProtectionStatusPanel protectionStatusPanel;
        OnlineStatusPanel     onlineStatusPanel;
        AgentsStatusPanel     agentsStatusPanel;
        DeviceClassesStatusPanel     deviceClassesStatusPanel;

		IContainer components;

        PageHeader            pageHeader;
        DashboardControl      dashboardControl;
        
        System.Windows.Forms.Timer timerLoad;
        ServiceController     serviceController;

        /// <summary>
        /// Maps a computer GUID to its last beep time. LoadOnlineStatus seeds it from the stored
        /// beeps and UpdateLastBeep updates it live. Every read and write in this class holds
        /// crmiComputersLock, and a missing key and a DateTime.MinValue entry both end up counted
        /// as offline.
        /// </summary>
        Dictionary<string, DateTime> onlineStatus;

        /// <summary>
        /// Maps each panel name to its panel and is handed, with the dashboard control, to
        /// LoadPanels when the page loads. The keys are the panels' field names.
        /// </summary>
        Dictionary<string, DashboardPanel> panels;

        /// <summary>
        /// Built by LoadDatabaseInformation. An empty string makes the database worker report
        /// NotConfigured instead of trying to connect.
        /// </summary>
        string connectionString;

        /// <summary>
        /// Set when an agents or online refresh is requested while the page is not active. OnSelect
        /// runs the deferred refresh and clears the flag. It starts true, so the first selection
        /// always refreshes.
        /// </summary>
        private bool refreshAgentsStatus = true;

        /// <summary>
        /// Lock and store for the computer list, both copied from the shared monitor communication
        /// object in GeneralStatusPage_Load, so they are null until the page has loaded. Every
        /// Begin and Cancel walk over the list happens under this lock.
        /// </summary>
        object crmiComputersLock;
        ESECCrmi.Computers crmiComputers;

        /// <summary>
        /// Lock and store for the stored beeps, also copied at load. Where both locks are held
        /// (LoadOnlineStatus, UpdateLastBeep), this one is taken first; keep that order so that two
        /// threads cannot each hold one lock while waiting for the other.
        /// </summary>
        object crmiBeepingLock;
        ESECCrmi.Beeping crmiBeeping;

        /// <summary>
        /// True while the statistics worker is inside LoadStatistics. The database completion
        /// handler checks it before starting that worker again.
        /// </summary>
        private bool databaseStatisticsRunning;

        #endregion
        /// <summary>
        /// Captured on the thread that constructs the page. Each worker clones it into its own
        /// thread so that text produced there uses the same UI culture.
        /// </summary>
        private CultureInfo mainCultureInfo = Thread.CurrentThread.CurrentUICulture;
        /// <summary>
        /// Copy of the current number format with the decimal separator swapped: a culture using
        /// ',' gets '.', and any other separator, such as '.', becomes ','.
        /// </summary>
        NumberFormatInfo formatInfo;

        /// <summary>
        /// Polling timers. InitializeComponent sets their intervals: service 1.5 s, database 20 s,
        /// online 5 s.
        /// </summary>
        private System.Windows.Forms.Timer timerServiceStatus;
        private System.Windows.Forms.Timer timerDatabaseStatus;
        private System.Windows.Forms.Timer timerOnlineStatus;
        /// <summary>
        /// One worker per check. Each is started only when IsBusy is false, because RunWorkerAsync
        /// on a busy worker throws InvalidOperationException.
        /// </summary>
        private BackgroundWorker bgWorkerDatabaseStatus;
        private BackgroundWorker bgWorkerOnlineStatus;
        private BackgroundWorker bgWorkerAgentsStatus;
        private BackgroundWorker bgWorkerServiceStatus;
        private BackgroundWorker bgWorkerLoadDbStatistics;

        #region Public Methods

        /// <summary>
        /// Creates the panels, registers them under their names and wires the panel actions to page
        /// handlers.
        /// </summary>
        public GeneralStatusPage()
        {
            InitializeComponent();
            // InitializeComponent has just set 150; the 240 set here is the value that stays.
            SplitterPosition = 240;

            alertingStatusPanel   = new AlertingStatusPanel();
            serviceStatusPanel    = new ServiceStatusPanel();
            databaseStatusPanel   = new DatabaseStatusPanel();
            generalStatusPanel    = new GeneralStatusPanel();
            protectionStatusPanel = new ProtectionStatusPanel();
            onlineStatusPanel     = new OnlineStatusPanel();
            agentsStatusPanel     = new AgentsStatusPanel();
            deviceClassesStatusPanel     = new DeviceClassesStatusPanel();

            onlineStatus = new Dictionary<string, DateTime>();

            // These keys are what LoadPanels receives; a panel left out of this map is not passed
            // to it.
            panels = new Dictionary<string, DashboardPanel>();
            panels.Add("serviceStatusPanel",    serviceStatusPanel);
            panels.Add("databaseStatusPanel",   databaseStatusPanel);
            panels.Add("generalStatusPanel",    generalStatusPanel);
            panels.Add("alertingStatusPanel",   alertingStatusPanel);
            panels.Add("protectionStatusPanel", protectionStatusPanel);
            panels.Add("onlineStatusPanel",     onlineStatusPanel);
            panels.Add("agentsStatusPanel",     agentsStatusPanel);
            panels.Add("deviceClassesStatusPanel", deviceClassesStatusPanel);
            
            alertingStatusPanel.ConfigureAlerting += new EventHandler(alertingStatusPanel_ConfigureAlerting);
            agentsStatusPanel.DeployAgents += new EventHandler(agentsStatusPanel_DeployAgents);
            serviceStatusPanel.StartService += new EventHandler(serviceStatusPanel_StartService);
            databaseStatusPanel.ConfigureDatabase += new EventHandler(databaseStatusPanel_ConfigureDatabase);
            deviceClassesStatusPanel.ViewStatistics += new EventHandler(deviceClassesStatusPanel_ViewStatistics);
            deviceClassesStatusPanel.ClearStatistics += new EventHandler(OnClearStatistics);
            onlineStatusPanel.ViewAgentsStatus += new EventHandler(onlineStatusPanel_ViewAgentsStatus);
            protectionStatusPanel.ViewLogsBrowser += new EventHandler(protectionStatusPanel_ViewLogsBrowser);
            protectionStatusPanel.ClearStatistics += new EventHandler(OnClearStatistics);

            formatInfo = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            if (formatInfo.NumberDecimalSeparator == ",") { formatInfo.NumberDecimalSeparator = "."; } else { formatInfo.NumberDecimalSeparator = ","; }
            // Replaces the [PRODUCT_NAME] token in the header description with the short product
            // name from the branding settings.
            Branding blanding = new Branding();
            string productName = blanding.GetProperty("ProductNameShort");
            pageHeader.Description = pageHeader.Description.Replace("[PRODUCT_NAME]", productName);
        }
        #endregion

        #region Alerting Status

        /// <summary>
        /// Sends a framework request to open the alerting properties, then rereads the alerting
        /// status straight away.
        /// </summary>
        void alertingStatusPanel_ConfigureAlerting(object sender, EventArgs e)
        {
            try
            {
                LANDETROLog.LogInfo(">>");

                //call configuration wizard
                Framework.SendRequest(ID, "idConfigAlerts", "select", false, "properties");
                LoadAlertingStatus();

                LANDETROLog.LogInfo("<<");
            }
            catch(Exception ex)
            {
                LANDETROLog.LogError("Error configuring alerting: " + ex.Message);
            }
        }

        /// <summary>
        /// A MoveFirstMailServer result of -1 means no mail server is configured, so the server
        /// name is cleared. Any other result marks alerting as configured and shows that server's
        /// ServerName. On an error the exception is logged and the panel is not refreshed.
        /// </summary>
        void LoadAlertingStatus()
        {
            try
            {
                Alerting alertingManager= new Alerting();
                long count = alertingManager.MoveFirstMailServer();
                if (count == -1)
                {
                    alertingStatusPanel.AlertingStatus = AlertingStatus.NotConfigured;
                    alertingStatusPanel.ServerName = string.Empty;
                }
                else
                {
                    alertingStatusPanel.AlertingStatus = AlertingStatus.Configured;
                    alertingStatusPanel.ServerName = alertingManager.GetMailServerProperty("ServerName");
                }

                alertingStatusPanel.RefreshData();
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Error loading alerting status: " + ex.Message);
            }
        }

        #endregion

        #region Service Status

        /// <summary>
        /// Called on the UI thread from load and from StartService, and on a pool thread from the
        /// service worker. It reads the service state and the service account from the registry.
        /// Only when the state differs from what the panel showed does it also read the start and
        /// stop times and notify the monitor.
        /// </summary>
        void LoadServiceStatus()
        {
            LANDETROLog.LogInfo(">>");
            bool dataChanged = false;
            
            try
            {
                serviceController.Refresh();
                // The comparison happens before the assignment. If Refresh throws, the status
                // becomes Stopped but dataChanged stays false, so no notification is sent for that
                // change.
                dataChanged = serviceStatusPanel.Status != serviceController.Status;
                serviceStatusPanel.Status = serviceController.Status;
            }
            catch
            {
                serviceStatusPanel.Status = ServiceControllerStatus.Stopped;
            }

            try
            {
                // ObjectName under the service's registry key is the account the service runs as.
                // A missing key or a read error gives an empty name.
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\" + serviceController.ServiceName))
                {
                    if (key != null)
                    {
                        serviceStatusPanel.UserName = (string)key.GetValue("ObjectName");
                    }
                    else
                    {
                        serviceStatusPanel.UserName = "";
                    }
                }
            }
            catch
            {
                serviceStatusPanel.UserName = "";
            }
            try
            {
                if (dataChanged) // send notifications only if the service status has changed
                {
                    LANDETROLog.LogInfo("New service status {0} ", serviceController.Status);
                    Miscellaneous miscellaneusSettings = new Miscellaneous();
                    miscellaneusSettings.SetModule("Service");

                    // The stored Service settings are converted to doubles and read as OLE
                    // Automation dates.
                    serviceStatusPanel.StartTime = DateTime.FromOADate(miscellaneusSettings.GetProperty("StartTime").SafeConvertToDouble());
                    serviceStatusPanel.StopTime = DateTime.FromOADate(miscellaneusSettings.GetProperty("StopTime").SafeConvertToDouble());

                    // On a change to Running, the UI start message is sent again. The shared
                    // running flag follows the new state either way.
                    if (serviceController.Status == ServiceControllerStatus.Running)
                    {
                        StatusComm.StatusMonitorComm.MonitorComm.ResendUIStartMessage();
                    }
                    StatusComm.StatusMonitorComm.MonitorComm.IsServiceRunning = (serviceController.Status == ServiceControllerStatus.Running);
                }

                // BackgroundWorker.DoWork runs on a thread pool thread, so when called from the
                // worker the refresh is left to RunWorkerCompleted on the UI thread. Direct calls
                // from the UI thread refresh here.
                if (!Thread.CurrentThread.IsThreadPoolThread) // call the GUI refreshing procedure only when this is NOT a thread pool thread
                {
                    serviceStatusPanel.RefreshData();
                }

                LANDETROLog.LogInfo("<<");
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Error loading service status: " + ex.Message);
            }
        }

        void bgWorkerServiceStatus_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                LANDETROLog.LogInfo(">>");
                // Gives the worker thread the page's UI culture so that any resource text it loads
                // matches the UI.
                Thread.CurrentThread.CurrentUICulture = (CultureInfo)mainCultureInfo.Clone();
                LoadServiceStatus();
                LANDETROLog.LogInfo("<<");
            }
            catch(Exception ex)
            {
                LANDETROLog.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Runs on the UI thread. It shows the loaded state and turns the timer back on, so the
        /// next poll starts 1.5 s after this one finished.
        /// </summary>
        void bgWorkerServiceStatus_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                serviceStatusPanel.RefreshData();
                timerServiceStatus.Enabled = true;
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError(ex.Message);
            }

        }

        /// <summary>
        /// Starts the service only when it is Stopped; other states are left alone. The status is
        /// reloaded at once and may still show a pending state until a later poll sees Running.
        /// </summary>
        void serviceStatusPanel_StartService(object sender, EventArgs e)
        {
            try
            {
                serviceController.Refresh();
                if (serviceController.Status == ServiceControllerStatus.Stopped)
                {
                    serviceController.Start();
                    LoadServiceStatus();
                }
            }
            catch(Exception ex)
            {
                LANDETROLog.LogError("Failed tot start the service: {0}", ex);
            }
        }

        #endregion

        #region Agents Status

        /// <summary>
        /// Walks every computer under crmiComputersLock and puts each one into one bucket: pending
        /// deployment by type, no policy, or up to date. Scheduled is counted in addition to the
        /// type bucket. The general panel totals leave out no-policy computers. With 5 up to date,
        /// 2 update, 1 uninstall and 3 install pending, AgentsInstalled is 8 and AgentsNotUpdated
        /// is 6.
        /// </summary>
        void LoadAgentsStatus()
        {
            LANDETROLog.LogInfo(">>");
            try
            {
                int countUpToDate = 0;
                int countUpdatePending = 0;
                int countInstallPending = 0;
                int countUninstallPending = 0;
                int countScheduled = 0;
                int countNoPolicyAssigned = 0;   // Computers without policies

                lock (crmiComputersLock)
                {
                    // Begin and Cancel bracket the walk. Index 0 is fetched first, then 1, 2 and
                    // so on, and the loop ends at the first null.
                    crmiComputers.Begin("GeneralStatusPage.LoadAgentsStatus");
                    ESECCrmi.Computer comp = crmiComputers.GetComputerAt(0);
                    int index = 1;
                    while (null != comp)
                    {
                        if (comp != null)
                        {
                            if (comp.PendingDeployment)
                            {
                                if (comp.ScheduleDeployment != 0) countScheduled++;
                                // DeploymentType 0 counts as install, 1 as uninstall, and every
                                // other value as update.
                                if (comp.DeploymentType == 0)
                                {
                                    countInstallPending++;
                                }
                                else if (comp.DeploymentType == 1)
                                {
                                    countUninstallPending++;
                                }
                                else
                                {
                                    countUpdatePending++;
                                }
                            }
                            else if (comp.PolicyGuid == null || comp.PolicyGuid == "")
                            {
                                countNoPolicyAssigned++;
                            }
                            else
                            {
                                countUpToDate++;
                            }

                            comp = crmiComputers.GetComputerAt(index);
                        }
                        index++;
                    }
                    crmiComputers.Cancel();
                }

                // The panel values are set on the worker thread; the completion handler redraws
                // the panels on the UI thread.
                agentsStatusPanel.CountUpToDate = countUpToDate;
                agentsStatusPanel.CountUpdatePending = countUpdatePending;
                agentsStatusPanel.CountUninstallPending = countUninstallPending;
                agentsStatusPanel.CountInstallPending = countInstallPending;
                agentsStatusPanel.CountNoPolicyAssigned = countNoPolicyAssigned;

                generalStatusPanel.SetProperty("AgentsInstalled", countUpToDate + countUpdatePending + countUninstallPending);
                generalStatusPanel.SetProperty("AgentsNotUpdated", countUpdatePending + countInstallPending + countUninstallPending);
                generalStatusPanel.SetProperty("Scheduled", countScheduled);

                LANDETROLog.LogInfo("<<");
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Error loading agent status: " + ex.Message);
            }
        }

        /// <summary>
        /// Asks the computers page to deploy now.
        /// </summary>
        void agentsStatusPanel_DeployAgents(object sender, EventArgs e)
        {
            Framework.SendRequest(ID, "idComputers", "DeployNow", true, true);
        }

        void bgWorkerAgentsStatus_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                LANDETROLog.LogInfo(">>");
                Thread.CurrentThread.CurrentUICulture = (CultureInfo) mainCultureInfo.Clone();
                LoadAgentsStatus();
                LANDETROLog.LogInfo("<<");
            }
            catch (Exception ex )
            {
                LANDETROLog.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Refreshes both panels that LoadAgentsStatus filled. This worker has no timer: load,
        /// computer events, refresh requests and OnSelect start it.
        /// </summary>
        void bgWorkerAgentsStatus_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                agentsStatusPanel.RefreshData();
                generalStatusPanel.RefreshData();
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError(ex.Message);
            }
        }

        #endregion

        #region Online Status

        /// <summary>
        /// Switches to the agents monitor page.
        /// </summary>
        private void onlineStatusPanel_ViewAgentsStatus(object sender, EventArgs e)
        {
            Framework.SendRequest(ID, "idMonitorAgents", "Select", true);
        }
        #endregion

        #region Database Status

        /// <summary>
        /// Probes the database by opening a connection and running a count query. Success sets
        /// Online and any exception sets Offline, and the shared IsDatabaseServerRunning flag
        /// follows the result. The 5 s connection timeout bounds how long an unreachable server
        /// holds the connection attempt.
        /// </summary>
        void bgWorkerDatabaseStatus_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                LANDETROLog.LogInfo("DatabaseStatus Dowork begin...");
                Thread.CurrentThread.CurrentUICulture = (CultureInfo) mainCultureInfo.Clone();
                if (string.IsNullOrEmpty(connectionString))
                {
                    databaseStatusPanel.DatabaseStatus = DatabaseStatus.NotConfigured;
                }
                else
                {
                    try
                    {
                        using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(connectionString))
                        {
                            conn.Open();
                            string sql = "SELECT COUNT(0) FROM ESEC_CATEGORIES";
                            System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand(sql, conn);
                            command.ExecuteNonQuery();
                            conn.Close();             // things fine   
                            databaseStatusPanel.DatabaseStatus = DatabaseStatus.Online;
                            StatusComm.StatusMonitorComm.MonitorComm.IsDatabaseServerRunning = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        LANDETROLog.LogWarning(ex.Message);
                        databaseStatusPanel.DatabaseStatus = DatabaseStatus.Offline; // got exception it must be somthing else
                        StatusComm.StatusMonitorComm.MonitorComm.IsDatabaseServerRunning = false;
                    }
                }
                LANDETROLog.LogInfo("Updating status to {0}.", databaseStatusPanel.DatabaseStatus);
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Runs on the UI thread. It shows the result and turns the 20 s timer back on. Statistics
        /// are loaded only once the database is up and they are not loaded yet, and not while an
        /// earlier load is still running.
        /// </summary>
        void bgWorkerDatabaseStatus_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                LANDETROLog.LogInfo(">>");
                databaseStatusPanel.RefreshData();
                timerDatabaseStatus.Enabled = true;
                if (StatusComm.StatusMonitorComm.MonitorComm.IsDatabaseServerRunning == true
                 && StatusComm.StatusMonitorComm.MonitorComm.AreStatisticsLoad == false)
                {
                    LANDETROLog.LogInfo("Load database statistics...");
                    if (!databaseStatisticsRunning)
                    {
                        bgWorkerLoadDbStatistics.RunWorkerAsync();
                    }
                }
                LANDETROLog.LogInfo("<<");
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Asks the framework to open the database configuration.
        /// </summary>
        void databaseStatusPanel_ConfigureDatabase(object sender, EventArgs e)
        {
            Framework.SendRequest(ID, "idConfigDatabase", "ConfigureDatabase", false);
        }

        /// <summary>
        /// Reads the server, database and credentials from settings and builds the connection
        /// string. With no user it uses integrated Windows security; otherwise it uses a SQL login
        /// with the stored user and password. Both forms use a 5 s timeout. An empty server or
        /// database name gives an empty string and marks the database as unconfigured. The panel
        /// shows Verifing until the worker finishes.
        /// </summary>
        void LoadDatabaseInformation()
        {
            try
            {
                LANDETROLog.LogInfo(">>");
                DatabaseSettings database = new DatabaseSettings();
                databaseStatusPanel.ServerName = database.GetProperty("Server");
                databaseStatusPanel.DatabaseName = database.GetProperty("Database");
                string user = database.GetProperty("User");
                string pass = database.GetProperty("Pass");

                if (!string.IsNullOrEmpty(databaseStatusPanel.ServerName)
                 && !string.IsNullOrEmpty(databaseStatusPanel.DatabaseName)
                    )
                {
                    StatusComm.StatusMonitorComm.MonitorComm.IsDatabaseServerConfigured = true;
                    if (string.IsNullOrEmpty(user))
                    {
                        connectionString = string.Format(
                            "Data Source={0};Initial Catalog={1};Integrated Security=SSPI;Connection Timeout=5",
                                         databaseStatusPanel.ServerName, databaseStatusPanel.DatabaseName);
                    }
                    else
                    {
                        connectionString = string.Format(
                            "Data Source={0};Initial Catalog={1};Persist Security Info=True;User ID={2};Password={3};Connection Timeout=5",
                                         databaseStatusPanel.ServerName, databaseStatusPanel.DatabaseName, user, pass);
                    }
                }
                else
                {
                    connectionString = "";
                    StatusComm.StatusMonitorComm.MonitorComm.IsDatabaseServerConfigured = false;
                }

                databaseStatusPanel.DatabaseStatus = DatabaseStatus.Verifing;
                databaseStatusPanel.RefreshData();

                if (!bgWorkerDatabaseStatus.IsBusy)
                {
                    bgWorkerDatabaseStatus.RunWorkerAsync();
                }
                LANDETROLog.LogInfo("<<");
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Error loading database information: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs the statistics load. The flag is cleared on both success and failure, so a later
        /// database check can start another load.
        /// </summary>
        void bgWorkerLoadDbStatistics_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                LANDETROLog.LogInfo(">>");
                databaseStatisticsRunning = true;
                Thread.CurrentThread.CurrentUICulture = (CultureInfo) mainCultureInfo.Clone();
                StatusComm.StatusMonitorComm.MonitorComm.LoadStatistics();
                databaseStatisticsRunning = false;
                LANDETROLog.LogInfo("<<");
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError(ex.Message);
                databaseStatisticsRunning = false;
            }
        }

        /// <summary>
        /// Takes the aggregated statistics and fills the protection, device classes and general
        /// panels; the AgentStatus protocol event does the same.
        /// </summary>
        void bgWorkerLoadDbStatistics_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                LANDETROLog.LogInfo(">>");
                StatusComm.ComputerStatisticsData allComputerStatistics

                    = StatusComm.StatusMonitorComm.MonitorComm.GetAllComputersStatistics();

                protectionStatusPanel.SetValues(allComputerStatistics);
                deviceClassesStatusPanel.SetValues(allComputerStatistics);
                generalStatusPanel.SetStatisticsValues(allComputerStatistics);
                LANDETROLog.LogInfo("<<");
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError(ex.Message);
            }
        }

        #endregion

        #region Device Statistics

        void deviceClassesStatusPanel_ViewStatistics(object sender, EventArgs e)
        {
            Framework.SendRequest(ID, "idMonitorStatistics", "Select", true);
        }

        /// <summary>
        /// Shared by the clear actions of the device classes and protection panels. Failures are
        /// only logged.
        /// </summary>
        private void OnClearStatistics(object sender, EventArgs e)
        {
            try
            {
                StatusComm.StatusMonitorComm.MonitorComm.ClearStatisticsInternal();
            }
            catch(Exception ex)
            {
                LANDETROLog.LogError("Error cleaning statistics: " + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Switches to the log browser page.
        /// </summary>
        void protectionStatusPanel_ViewLogsBrowser(object sender, EventArgs e)
        {
            Framework.SendRequest(ID, "idBrowser", "Select", true);
        }

        #region GeneralStatusPage_Load


        /// <summary>
        /// The order matters. The shared communication control is created and given the framework
        /// before the locks and stores are copied from it, and those must be set before the agents
        /// worker and the pool thread below lock them. The handler is attached before
        /// StartCommunication, so it is in place for any data that arrives once communication
        /// starts.
        /// </summary>
        private void GeneralStatusPage_Load(object sender, EventArgs e)
        {
            LANDETROLog.LogInfo(">>");

            StatusComm.StatusMonitorComm.MonitorComm.CreateControl(); // create communication control
            StatusComm.StatusMonitorComm.MonitorComm.Framework = Framework;
            this.crmiComputersLock = StatusComm.StatusMonitorComm.MonitorComm.CrmiComputersLock;
            this.crmiComputers = StatusComm.StatusMonitorComm.MonitorComm.CrmiComputers;
            this.crmiBeepingLock = StatusComm.StatusMonitorComm.MonitorComm.CrmiBeepingLock;
            this.crmiBeeping = StatusComm.StatusMonitorComm.MonitorComm.CrmiBeeping;

            StatusComm.StatusMonitorComm.MonitorComm.LoadPanels("idMonitorGeneral", dashboardControl, panels);
            StatusComm.StatusMonitorComm.MonitorComm.CommunicationDataReceived += MonitorComm_CommunicationDataReceived;
            StatusComm.StatusMonitorComm.MonitorComm.StartCommunication();
            // The service and database checks start here. The database worker turns its own timer
            // on, while the service timer is enabled below.
            LoadServiceStatus();
            LoadDatabaseInformation();
            bgWorkerAgentsStatus.RunWorkerAsync();

            // The stored beeps load on a pool thread. When that finishes, it hands over to the UI
            // thread to start online polling, so the first online count already sees the loaded
            // beeps.
            ThreadPool.QueueUserWorkItem(new WaitCallback(LoadOnlineStatus));

            timerServiceStatus.Enabled = true;
            // timerLoad has no Interval set, so it fires after the Windows Forms default of 100 ms
            // and shows the charts once the page is up.
            timerLoad.Enabled = true;
            LoadAlertingStatus();
            LANDETROLog.LogInfo("<<");
        }

        /// <summary>
        /// Dispatches protocol events by name. Computer add, update and delete events recount the
        /// agents now if the page is active and the worker is idle, and otherwise defer to
        /// OnSelect. Beeper events record the beep and recompute the online counts. AgentStatus
        /// repaints the statistics, RefreshComputersEvent asks the pages to refresh, and a
        /// performed discovery asks for a computers refresh.
        /// </summary>
        void MonitorComm_CommunicationDataReceived(string protocolName, object data)
        {
            try
            {
                LANDETROLog.LogInfo("Protocol: " + protocolName);
                if (protocolName == "AddComputerEvent" ||
                    protocolName == "UpdateComputerEvent" ||
                    protocolName == "DeleteComputerEvent")
                {
                    // If the page is active but the worker is busy, the flag is set instead, so
                    // the change is picked up at the next selection.
                    if (isActive && !bgWorkerAgentsStatus.IsBusy)
                    {
                        bgWorkerAgentsStatus.RunWorkerAsync();
                    }
                    else
                    {
                        refreshAgentsStatus = true;
                    }
                }
                else if (protocolName == "BeeperEvent")
                {
                    // LastUpdateTime is an OLE Automation date. A payload that is not BeeperData
                    // leaves beeperData null, and the exception that follows is logged by the
                    // outer catch.
                    OpCommon.BeeperData beeperData = data as OpCommon.BeeperData;
                    LANDETROLog.LogInfo("LastUpdateTime {0}", beeperData.LastUpdateTime);
                    UpdateLastBeep(beeperData.ComputerGUID, DateTime.FromOADate(beeperData.LastUpdateTime));

                    if (isActive)
                    {
                        // Calling the tick handler directly starts an online pass now if the
                        // worker is idle. It also disables the timer, which the worker's
                        // completion turns back on.
                        timerOnlineStatus_Tick(this, null);
                    }
                    else
                    {
                        refreshAgentsStatus = true;
                    }
                }
                else if (protocolName == "AgentStatus")
                {
                    StatusComm.ComputerStatisticsData allComputerStatistics

                        = StatusComm.StatusMonitorComm.MonitorComm.GetAllComputersStatistics();

                    protectionStatusPanel.SetValues(allComputerStatistics);
                    deviceClassesStatusPanel.SetValues(allComputerStatistics);
                    generalStatusPanel.SetStatisticsValues(allComputerStatistics);
                }
                else if (protocolName == "RefreshComputersEvent")
                {
                    LANDETROLog.LogInfo("Refresh computers event received.");
                    // Broadcasts RefreshAll from the monitor page's id and also sends one directly
                    // to the general page.
                    Framework.BroadcastRequest("idMonitorGeneral", "RefreshAll");
                    Framework.SendRequest("idMonitorGeneral", "idGeneral", "RefreshAll", false, true, (object[])null);
                }
                else if (protocolName == "DiscoveryStatusEvent")
                {
                    // Anything other than a DiscoveryEntry is logged and ignored. Only the
                    // dstPerformed status triggers a refresh.
                    if (data == null || !(data is OpCommon.DiscoveryEntry))
                    {
                        LANDETROLog.LogError("Invalid data sent for discovery status.");
                        return;
                    }
                    OpCommon.DiscoveryEntry entry = (OpCommon.DiscoveryEntry)data;
                    if (entry.discoveryStatus == OpCommon.DiscoveryStatus.dstPerformed)
                    {
                        Framework.SendRequest("idStatusComm", "idMonitorGeneral", "MonitorComputersRefresh", false, true, (object[])null);
                    }
                }
            }
            catch (Exception exc)
            {
                LANDETROLog.LogError("Error in communication data received: " + exc.Message);
            }
        }
        #endregion

        /// <summary>
        /// Closes the shared monitor communication when the page closes. Errors are only logged.
        /// </summary>
        public override void OnClose()
        {
            try
            {
                StatusComm.StatusMonitorComm.MonitorComm.CloseCommunication();
            }
            catch(Exception ex)
            {
                LANDETROLog.LogError("Error on closing communication: " + ex.Message);
            }
        }

        /// <summary>
        /// Handles framework requests by method name with case-sensitive comparisons. Unknown
        /// methods are ignored, and the result is always null, even on an error.
        /// </summary>
        public override object OnRequest(string senderId, string method, params object[] list)
        {
            try
            {
                LANDETROLog.LogInfo("Method {0}", method);

                if (string.Compare(method, "refreshConnection") == 0)
                {
                    // The database worker's completion handler turns this timer back on.
                    timerDatabaseStatus.Enabled = false;
                    StatusComm.StatusMonitorComm.MonitorComm.ResendUIStartMessage();
                    LoadDatabaseInformation();
                    StatusComm.StatusMonitorComm.MonitorComm.ClearStatistics();
                    if (!bgWorkerDatabaseStatus.IsBusy)
                    {
                        bgWorkerDatabaseStatus.RunWorkerAsync();
                    }
                }
                else if (string.Compare(method, "MonitorComputersRefresh") == 0)
                {
                    if (isActive)
                    {
                        if (!bgWorkerAgentsStatus.IsBusy)
                        {
                            bgWorkerAgentsStatus.RunWorkerAsync();
                        }
                        timerOnlineStatus_Tick(this, null);
                    }
                    else
                    {
                        refreshAgentsStatus = true;
                    }
                }
                else if (string.Compare(method, "select") == 0 && list.Length > 0)
                {
                    if ((string) list[0] == "initWizard")
                    {
                        // The quick start dialog is modal. On OK a main refresh and a computers
                        // refresh are broadcast. Navigation then goes to the monitor page if
                        // auto-discovery was enabled, and to the computers page otherwise.
                        Initializer.QuickStart frm = new Initializer.QuickStart();
                        frm.Framework = Framework;
                        frm.FirstTimeRun = false;
                        if (frm.ShowDialog() == DialogResult.OK)
                        {
                            Framework.BroadcastRequest("idMonitorMain", "RefreshAll");
                            Framework.BroadcastRequest(ID, "MonitorComputersRefresh");
                            if (frm.cbEnableAutoDiscovery.Checked)
                            {
                                Framework.SendRequest(ID, "idMonitorGeneral", "select", true);
                            }
                            else
                            {
                                Framework.SendRequest(ID, "idComputers", "select", true);
                            }
                        }
                    }
                    else if ((string) list[0] == "importExportWizard")
                    {
                        // On OK, RefreshAll is broadcast and also sent directly to the general
                        // page.
                        ImportExport.ImportExportDialog frm = new ImportExport.ImportExportDialog();
                        if (frm.ShowDialog() == DialogResult.OK)
                        {
                            Framework.BroadcastRequest(ID, "RefreshAll");
                            Framework.SendRequest(ID, "idGeneral", "RefreshAll", false, true, (object[])null);
                        }
                    }
                }
                else if (string.Compare(method, "RefreshAll") == 0)
                {
                    StatusComm.StatusMonitorComm.MonitorComm.ResendUIStartMessage();
                    LoadDatabaseInformation();
                    LoadAlertingStatus();
                    if (!bgWorkerAgentsStatus.IsBusy)
                    {
                        bgWorkerAgentsStatus.RunWorkerAsync();
                    }
                    timerOnlineStatus_Tick(this, null);
                }
                else if (string.Compare(method, "refreshAlerting") == 0)
                {
                    LoadAlertingStatus();
                }
                return null;
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Error in OnRequest: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Runs any refresh deferred while the page was inactive. The flag is cleared before the
        /// refresh starts, so an event that arrives during the refresh sets it again.
        /// </summary>
        public override void OnSelect()
        {
            try
            {
                LANDETROLog.LogInfo(">>");
                base.OnSelect();
                // Runs on every selection, whether or not a refresh was deferred.
                onlineStatusPanel.UpdateEnableStatus();
                if (refreshAgentsStatus)
                {
                    refreshAgentsStatus = false;
                    if (!bgWorkerAgentsStatus.IsBusy)
                    {
                        bgWorkerAgentsStatus.RunWorkerAsync();
                    }
                    timerOnlineStatus_Tick(this, null);
                }
                LANDETROLog.LogInfo("<<");
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Error On Select: " + ex.Message);
            }
        }
        #region Online Status

        /// <summary>
        /// Seeds onlineStatus from the stored beeps, one entry per computer node. An empty or
        /// non-positive stored value becomes DateTime.MinValue, so that computer counts as offline
        /// until a BeeperEvent arrives.
        /// </summary>
        void LoadOnlineStatus()
        {
            LANDETROLog.LogInfo(">>");
            try
            {
                DateTime beep;
                string computerid;
                lock (crmiBeepingLock)
                {
                    // Begin and Cancel bracket the node walk, which ends at the first null or
                    // empty id.
                    crmiBeeping.Begin();
                    computerid = crmiBeeping.MoveFirstComputerNode();

                    while(!string.IsNullOrEmpty(computerid)) 
                    {
                        string beepString = crmiBeeping.GetBeep(computerid);

                        if (!string.IsNullOrEmpty(beepString))
                        {
                            // For example, a stored 0 or a negative value gives DateTime.MinValue,
                            // which is always earlier than now minus 2 minutes, so the computer
                            // counts as offline.
                            double dbeep = beepString.SafeConvertToDouble();
                            if (dbeep > 0)
                            {
                                beep = DateTime.FromOADate(dbeep);
                            }
                            else
                            {
                                beep = DateTime.MinValue;
                            }
                        }
                        else
                        {
                            beep = DateTime.MinValue;
                        }

                        // Existing entries are kept, so a beep already received through
                        // BeeperEvent is not overwritten by the stored value.
                        // Under the computers lock too, as the online count reads the table under it.
                        lock (crmiComputersLock)
                        {
                            if (!onlineStatus.ContainsKey(computerid))
                            {
                                onlineStatus.Add(computerid, beep);
                            }
                        }
                        computerid = crmiBeeping.MoveNextComputerNode();
                    }
                    crmiBeeping.Cancel();
                }
                LANDETROLog.LogInfo("<<");
            }
            catch(Exception ex)
            {
                LANDETROLog.LogError("Error loading online status: " + ex.Message);
            }
        }

        /// <summary>
        /// Thread pool entry point from load. Invoke blocks this pool thread until
        /// EnableOnlineStatusTimer has run on the UI thread.
        /// </summary>
        private void LoadOnlineStatus(object obj)
        {
            LoadOnlineStatus();
            Invoke(new RefreshStatusDelegate(EnableOnlineStatusTimer));
        }

        /// <summary>
        /// Online worker: recomputes the online, offline and no-agent counts from onlineStatus.
        /// </summary>
        void bgWorkerOnlineStatus_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                LANDETROLog.LogInfo(">>");
                Thread.CurrentThread.CurrentUICulture = (CultureInfo) mainCultureInfo.Clone();
                CalculateOnlineStatus();
                LANDETROLog.LogInfo("<<");
            }
            catch(Exception ex)
            {
                LANDETROLog.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Turns the 5 s online timer back on after each pass.
        /// </summary>
        void bgWorkerOnlineStatus_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                timerOnlineStatus.Enabled = true;
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Counts are taken under crmiComputersLock over the same computer list as the agents
        /// count, so no-agent here matches the agents panel's no-policy-and-not-pending bucket.
        /// </summary>
        void CalculateOnlineStatus()
        {
            try
            {
                int countOnline = 0;
                int countOffline = 0;
                int countNoAgent = 0;
                lock (crmiComputersLock)
                {
                    crmiComputers.Begin("GeneralStatusPage.CalculateOnlineStatus");
                    ESECCrmi.Computer comp = crmiComputers.GetComputerAt(0);
                    int index = 1;
                    while (null != comp)
                    {
                        // A computer counts as online only if its last beep is within
                        // OfflineInterval minutes of now. With a 2 minute interval, a beep at
                        // 10:00 is still online at 10:01:59 and offline after 10:02. A computer
                        // with no beep record, or one stored as DateTime.MinValue, always counts
                        // as offline.
                        // A computer with no policy and nothing pending has no agent (the agents
                        // panel's "no policy assigned"); it is neither online nor offline.
                        if ((comp.PolicyGuid == null || comp.PolicyGuid == "") && !comp.PendingDeployment)
                        {
                            countNoAgent++;
                        }
                        else if (onlineStatus.ContainsKey(comp.ComputerGuid))
                        {
                            DateTime dt = onlineStatus[comp.ComputerGuid];
                            if (dt < DateTime.Now.AddMinutes(-OfflineInterval))
                            {
                                countOffline++;
                            }
                            else
                            {
                                countOnline++;
                            }
                        }
                        else
                        {
                            countOffline++;
                        }

                        comp = crmiComputers.GetComputerAt(index);
                        index++;
                    }
                    crmiComputers.Cancel();
                }
                // The panel receives the three counts after the lock is released.
                onlineStatusPanel.AddStatus(countOnline, countOffline, countNoAgent);
            }
            catch(Exception ex)
            {
                LANDETROLog.LogError("Error calculating online status: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs one online pass at once and turns on the 5 s timer. The tick disables the timer and
        /// the next line enables it again, so polling goes on while the worker runs, and any tick
        /// that finds the worker busy is skipped.
        /// </summary>
        void EnableOnlineStatusTimer()
        {
            timerOnlineStatus_Tick(this, null);
            timerOnlineStatus.Enabled = true;
        }
        /// <summary>
        /// Overwrites or adds the beep for one computer. It takes the beeping lock and then the
        /// computers lock, the same order as LoadOnlineStatus, so a seed pass and a live beep
        /// cannot interleave on the map.
        /// </summary>
        void UpdateLastBeep(string computerId, DateTime lastBeep)
        {
            try
            {
                LANDETROLog.LogInfo(">>");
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
                LANDETROLog.LogInfo("<<");
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Error updating last beep: " + ex.Message);
            }
        }

        #endregion

        #region Timers

        /// <summary>
        /// Disables itself before starting the worker; RunWorkerCompleted enables it again, which
        /// gives 20 s between the end of one check and the start of the next.
        /// </summary>
        private void timerDatabaseStatus_Tick(object sender, EventArgs e)
        {
            try
            {
                timerDatabaseStatus.Enabled = false;
                if (!bgWorkerDatabaseStatus.IsBusy)
                {
                    bgWorkerDatabaseStatus.RunWorkerAsync();
                }
            }
            catch(Exception ex)
            {
                LANDETROLog.LogError("Error in timerDatabaseStatus_Tick: " + ex.Message);
            }
        }
        
        /// <summary>
        /// Runs once: disabled on its first tick, it shows the four charts and enables the service
        /// poll.
        /// </summary>
        private void timerLoad_Tick(object sender, EventArgs e)
        {
            try
            {
                timerLoad.Enabled = false;
                agentsStatusPanel.ShowChart();
                deviceClassesStatusPanel.ShowChart();
                onlineStatusPanel.ShowChart();
                protectionStatusPanel.ShowChart();

                timerServiceStatus.Enabled = true;
            }
            catch(Exception ex)
            {
                LANDETROLog.LogError("Error in timerLoadStatus_Tick: " + ex.Message);
            }
        }


        /// <summary>
        /// Also called directly from events, requests and OnSelect to force an online pass. The
        /// worker's completion turns the timer back on.
        /// </summary>
        private void timerOnlineStatus_Tick(object sender, EventArgs e)
        {
            try
            {
                timerOnlineStatus.Enabled = false;
                if (!bgWorkerOnlineStatus.IsBusy)
                {
                    bgWorkerOnlineStatus.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Error in timerOnlineStatus_Tick: " + ex.Message);
            }
        }

        /// <summary>
        /// Same disable, start and re-enable cycle as the database timer, at 1.5 s.
        /// </summary>
        private void timerServiceStatus_Tick(object sender, EventArgs e)
        {
            try
            {
                timerServiceStatus.Enabled = false;
                if (!bgWorkerServiceStatus.IsBusy)
                {
                    bgWorkerServiceStatus.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Error in timerServiceStatus_Tick: " + ex.Message);
            }
        }


        #endregion

        #region Dispose
        /// <summary>
        /// The four timers were created with components as their container, so disposing components
        /// disposes them.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Initialize
        /// <summary>
        /// Designer setup: creates the header, the dashboard, the timers, the workers and a
        /// controller for the page's Windows service, applies localized resources, and hooks every
        /// Tick, DoWork and RunWorkerCompleted handler. It sets SplitterPosition to 150, which the
        /// constructor then replaces.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralStatusPage));
            this.pageHeader = new LandetroAppFramework.UI.PageHeader();
            this.dashboardControl = new LandetroAppFramework.UI.DashboardControl();
            this.timerLoad = new System.Windows.Forms.Timer(this.components);
            this.serviceController = new System.ServiceProcess.ServiceController("EsecSvc");
            this.timerServiceStatus = new System.Windows.Forms.Timer(this.components);
            this.timerDatabaseStatus = new System.Windows.Forms.Timer(this.components);
            this.timerOnlineStatus = new System.Windows.Forms.Timer(this.components);
            this.bgWorkerDatabaseStatus = new System.ComponentModel.BackgroundWorker();
            this.bgWorkerOnlineStatus = new System.ComponentModel.BackgroundWorker();
            this.bgWorkerAgentsStatus = new System.ComponentModel.BackgroundWorker();
            this.bgWorkerServiceStatus = new System.ComponentModel.BackgroundWorker();
            this.bgWorkerLoadDbStatistics = new System.ComponentModel.BackgroundWorker();
            this.navigationControl.SuspendLayout();
            this.panelPageContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // navigationControl
            // 
            this.navigationControl.AccessibleDescription = null;
            this.navigationControl.AccessibleName = null;
            resources.ApplyResources(this.navigationControl, "navigationControl");
            this.navigationControl.BackgroundImage = null;
            this.navigationControl.Font = null;
            // 
            // panelPageContent
            // 
            this.panelPageContent.AccessibleDescription = null;
            this.panelPageContent.AccessibleName = null;
            resources.ApplyResources(this.panelPageContent, "panelPageContent");
            this.panelPageContent.BackgroundImage = null;
            this.panelPageContent.Controls.Add(this.dashboardControl);
            this.panelPageContent.Controls.Add(this.pageHeader);
            this.panelPageContent.Font = null;
            // 
            // panelPlaceHolder
            // 
            this.panelPlaceHolder.AccessibleDescription = null;
            this.panelPlaceHolder.AccessibleName = null;
            resources.ApplyResources(this.panelPlaceHolder, "panelPlaceHolder");
            this.panelPlaceHolder.BackgroundImage = null;
            this.panelPlaceHolder.Font = null;
            // 
            // splitter
            // 
            this.splitter.AccessibleDescription = null;
            this.splitter.AccessibleName = null;
            resources.ApplyResources(this.splitter, "splitter");
            this.splitter.BackgroundImage = null;
            this.splitter.Font = null;
            // 
            // pageHeader
            // 
            this.pageHeader.AccessibleDescription = null;
            this.pageHeader.AccessibleName = null;
            resources.ApplyResources(this.pageHeader, "pageHeader");
            this.pageHeader.BackColor = System.Drawing.Color.White;
            this.pageHeader.BackgroundImage = null;
            this.pageHeader.DescriptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.pageHeader.Font = null;
            this.pageHeader.ImageMain = global::StatusGeneral.Properties.Resources.monitor32;
            this.pageHeader.MinimumSize = new System.Drawing.Size(100, 50);
            this.pageHeader.Name = "pageHeader";
            this.pageHeader.TitleColor = System.Drawing.SystemColors.ControlText;
            this.pageHeader.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            // 
            // dashboardControl
            // 
            this.dashboardControl.AccessibleDescription = null;
            this.dashboardControl.AccessibleName = null;
            resources.ApplyResources(this.dashboardControl, "dashboardControl");
            this.dashboardControl.BackColor = System.Drawing.Color.White;
            this.dashboardControl.BackgroundImage = null;
            this.dashboardControl.Font = null;
            this.dashboardControl.Name = "dashboardControl";
            // 
            // timerLoad
            // 
            this.timerLoad.Tick += new System.EventHandler(this.timerLoad_Tick);
            // 
            // timerServiceStatus
            // 
            this.timerServiceStatus.Interval = 1500;
            this.timerServiceStatus.Tick += new System.EventHandler(this.timerServiceStatus_Tick);
            // 
            // timerDatabaseStatus
            // 
            this.timerDatabaseStatus.Interval = 20000;
            this.timerDatabaseStatus.Tick += new System.EventHandler(this.timerDatabaseStatus_Tick);
            // 
            // timerOnlineStatus
            // 
            this.timerOnlineStatus.Interval = 5000;
            this.timerOnlineStatus.Tick += new System.EventHandler(this.timerOnlineStatus_Tick);
            // 
            // bgWorkerDatabaseStatus
            // 
            this.bgWorkerDatabaseStatus.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerDatabaseStatus_DoWork);
            this.bgWorkerDatabaseStatus.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorkerDatabaseStatus_RunWorkerCompleted);
            // 
            // bgWorkerOnlineStatus
            // 
            this.bgWorkerOnlineStatus.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerOnlineStatus_DoWork);
            this.bgWorkerOnlineStatus.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorkerOnlineStatus_RunWorkerCompleted);
            // 
            // bgWorkerAgentsStatus
            // 
            this.bgWorkerAgentsStatus.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerAgentsStatus_DoWork);
            this.bgWorkerAgentsStatus.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorkerAgentsStatus_RunWorkerCompleted);
            // 
            // bgWorkerServiceStatus
            // 
            this.bgWorkerServiceStatus.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerServiceStatus_DoWork);
            this.bgWorkerServiceStatus.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorkerServiceStatus_RunWorkerCompleted);
            // 
            // bgWorkerLoadDbStatistics
            // 
            this.bgWorkerLoadDbStatistics.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerLoadDbStatistics_DoWork);
            this.bgWorkerLoadDbStatistics.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorkerLoadDbStatistics_RunWorkerCompleted);
            // 
            // GeneralStatusPage
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Font = null;
            this.Name = "GeneralStatusPage";
            this.SplitterPosition = 150;
            this.Load += new System.EventHandler(this.GeneralStatusPage_Load);
            this.navigationControl.ResumeLayout(false);
            this.panelPageContent.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region Delegates
        /// <summary>
        /// Parameterless delegate used to Invoke EnableOnlineStatusTimer on the UI thread.
        /// </summary>
        private delegate void RefreshStatusDelegate();
        #endregion
    }
}
