/*
 * Shows a dashboard of five status panels for agents, the background service, the database,
 * alerting and online computers, and keeps them current from WinForms timers that start
 * BackgroundWorkers. The service, database and online timers switch themselves off on each tick
 * and are switched back on by their worker's completion handler, so a check never overlaps the
 * previous one. The shared computers and beeping tables, with their lock objects, are copied from
 * MonitorComm in the Load handler, so every worker must start after it. The onlineStatus map of
 * last beep times is filled once at load and then updated by beeper events. Communication events
 * restart a short debounce timer that rebuilds the agents list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

using ESECCrmi;
using LandetroAppFramework;
using LandetroAppFramework.UI;
using GfiLogging;
using StatusAgents.Panels;
using StatusComm;
using static StatusComm.StatusMonitorComm;
using OpCommon;
using ServiceStatusPanel = StatusGeneral.Panels.ServiceStatusPanel;
using DatabaseStatusPanel = StatusGeneral.Panels.DatabaseStatusPanel;
using OnlineStatusPanel = StatusGeneral.Panels.OnlineStatusPanel;
using AlertingStatus = StatusGeneral.AlertingStatus;
using DatabaseStatus = StatusGeneral.DatabaseStatus;

namespace StatusAgents
{
    [PageAttribute]
    public class AgentsStatusPage : PageControl
    {
        /// <summary>
        /// Parameterless signature used with Invoke to run a method of this page on the UI thread
        /// from a worker or communication thread.
        /// </summary>
        private delegate void RefreshStatusDelegate();

        /// <summary>
        /// In minutes. A computer whose last beep is older than now minus this value counts as
        /// offline; with now at 10:05, a beep at 10:02:30 is before 10:03 and so is offline.
        /// </summary>
        private const int OfflineInterval = 2;

        /// <summary>
        /// Captured on the creating thread; each worker clones it into its own thread so text built
        /// there uses the same UI culture.
        /// </summary>
        private CultureInfo mainCultureInfo = Thread.CurrentThread.CurrentUICulture;
        private AgentsPanel agentsStatusPanel;
        private AlertingStatusPanel alertingStatusPanel;
        private ServiceStatusPanel serviceStatusPanel;
        private DatabaseStatusPanel databaseStatusPanel;
        private OnlineStatusPanel onlineStatusPanel;
        /// <summary>
        /// Panel name to panel; handed to MonitorComm.LoadPanels in the Load handler.
        /// </summary>
        private Dictionary<string, DashboardPanel> panels;
        /// <summary>
        /// Built by LoadDatabaseInformation; empty when server or database name is missing, which
        /// the database worker reports as not configured without connecting.
        /// </summary>
        private string connectionString;
        /// <summary>
        /// Computer id to last beep time. CalculateOnlineStatus reads it under crmiComputersLock,
        /// and every writer takes that lock too.
        /// </summary>
        private Dictionary<string, DateTime> onlineStatus;
        
        /// <summary>
        /// Null until the Load handler copies it from MonitorComm; a lock on null throws, so code
        /// that locks it must run after Load.
        /// </summary>
        private object crmiComputersLock;
        private Computers crmiComputers;

        /// <summary>
        /// Wherever both locks are taken, this one is taken first and crmiComputersLock second, so
        /// two threads cannot each hold one while waiting for the other.
        /// </summary>
        private object crmiBeepingLock;
        private Beeping crmiBeeping;
        /// <summary>
        /// Created on the first LoadAgentsStatus; UpdateAgentStatus uses it to turn policy ids into
        /// names.
        /// </summary>
        private Policies crmiPolicies;

        /// <summary>
        /// Guarded by agentStatusLockObj; the same list instance is handed to the agents panel.
        /// </summary>
        private List<AgentStatus> agentsStatus;

        private object agentStatusLockObj = new object();
        /// <summary>
        /// Reset at the start of each UpdateAgentsList and incremented by UpdateAgentStatus for
        /// every computer judged to have no agent.
        /// </summary>
        private int noagentCount;

        /// <summary>
        /// Raw counts from the previous CalculateOnlineStatus, kept before the no-agent
        /// subtraction; a change in either one triggers UpdateAgentsList.
        /// </summary>
        private int oldAgentOnlineCount;
        private int oldAgentOfflineCount;

        private System.ComponentModel.IContainer components = null;
        private DashboardControl dashboardControl;
        private PageHeader pageHeader;
        private BackgroundWorker backgroundWorkerRefresh;
        private BackgroundWorker bgWorkerDatabaseStatus;
        private BackgroundWorker bgWorkerAgentsStatus;
        private BackgroundWorker bgWorkerServiceStatus;
        private BackgroundWorker bgWorkerOnlineStatus;
        private System.Windows.Forms.Timer timerRefresh;
        private System.Windows.Forms.Timer timerLoad;
        private System.Windows.Forms.Timer timerUpdateOffline;
        private System.Windows.Forms.Timer timerServiceStatus;
        private System.Windows.Forms.Timer timerDatabaseStatus;
        private System.Windows.Forms.Timer timerOnlineStatus;
        private System.ServiceProcess.ServiceController serviceController;

        /// <summary>
        /// Panels and their event hooks are created after InitializeComponent, because the product
        /// name is written into the page header that InitializeComponent builds.
        /// </summary>
        public AgentsStatusPage()
        {
            InitializeComponent();

            // Panels construction
            agentsStatusPanel = new AgentsPanel();
            agentsStatusPanel.DeployAgents += new AgentsPanel.DeployDelegate(agentsStatusPanel_DeployAgents);
            agentsStatusPanel.ScheduleAgentsDeployment += new AgentsPanel.DeployDelegate(agentsStatusPanel_ScheduleAgentsDeployment);
            alertingStatusPanel = new AlertingStatusPanel();
            serviceStatusPanel = new ServiceStatusPanel();
            databaseStatusPanel = new DatabaseStatusPanel();
            onlineStatusPanel = new OnlineStatusPanel();

            agentsStatus = new List<AgentStatus>();
            onlineStatus = new Dictionary<string, DateTime>();

            panels = new Dictionary<string, DashboardPanel>();
            // These keys are the names MonitorComm.LoadPanels receives; adding a duplicate key
            // throws ArgumentException and aborts construction.
            panels.Add("agentsStatusPanel", agentsStatusPanel);
            panels.Add("serviceStatusPanel", serviceStatusPanel);
            panels.Add("databaseStatusPanel", databaseStatusPanel);            
            panels.Add("alertingStatusPanel", alertingStatusPanel);
            panels.Add("onlineStatusPanel", onlineStatusPanel);

            string productName = (new ESECCrmi.Branding()).GetProperty("ProductNameShort");
            // Replaces the placeholder in the localized header text with the short product name
            // from branding settings.
            pageHeader.Description = pageHeader.Description.Replace(@"[PRODUCT_NAME]", productName);

            alertingStatusPanel.ConfigureAlerting += new EventHandler(alertingStatusPanel_ConfigureAlerting);
            serviceStatusPanel.StartService += new EventHandler(serviceStatusPanel_StartService);
            databaseStatusPanel.ConfigureDatabase += new EventHandler(databaseStatusPanel_ConfigureDatabase);

            onlineStatusPanel.ViewAgentsStatus += new EventHandler(onlineStatusPanel_ViewAgentsStatus);
        }

        #region Alerting

        /// <summary>
        /// Sends the configuration request, then rereads the settings so the panel shows whatever
        /// the request changed.
        /// </summary>
        private void alertingStatusPanel_ConfigureAlerting(object sender, EventArgs e)
        {
            try
            {
                GFILog.LogInfo(">>");
                Framework.SendRequest(ID, "idConfigAlerts", "select", false, "properties");
                LoadAlertingStatus();
                GFILog.LogInfo("<<");
            }
            catch (Exception ex)
            {
                GFILog.LogError("Error configuring alerting: " + ex.Message);
            }
        }

        /// <summary>
        /// Configured means at least one mail server is stored; the panel shows the first server's
        /// name.
        /// </summary>
        private void LoadAlertingStatus() 
        {
            try
            {
                ESECCrmi.Settings.Alerting settAlerting = new ESECCrmi.Settings.Alerting();

                long serverPosition = settAlerting.MoveFirstMailServer();
                // A position of -1 is treated as an empty mail server list.
                if (-1 == serverPosition)
                {
                    alertingStatusPanel.AlertingStatus = AlertingStatus.NotConfigured;
                    alertingStatusPanel.ServerName = string.Empty;
                }
                else
                {
                    alertingStatusPanel.AlertingStatus = AlertingStatus.Configured;
                    alertingStatusPanel.ServerName = settAlerting.GetMailServerProperty("ServerName");
                }

                alertingStatusPanel.RefreshData();
            }
            catch (Exception ex)
            {
                GFILog.LogError("Error loading alerting status: " + ex.Message);
            }
        }

        #endregion

        #region Service

        /// <summary>
        /// Called on the UI thread from Load and StartService, and on a pool thread from
        /// bgWorkerServiceStatus; the UI refresh at the end depends on which.
        /// </summary>
        private void LoadServiceStatus()
        {
            bool statusChanged = false;
            try
            {
                serviceController.Refresh();
                // Compared before assigning, so statusChanged is true only when the queried status
                // differs from what the panel last showed.
                statusChanged = (serviceStatusPanel.Status != serviceController.Status);
                serviceStatusPanel.Status = serviceController.Status;
            }
            catch
            {
                // Any failure to query, such as a service that is not installed, is shown as
                // stopped; statusChanged stays false, so the stored times are not reloaded.
                serviceStatusPanel.Status = System.ServiceProcess.ServiceControllerStatus.Stopped;
            }

            try 
            {
                // The service's ObjectName registry value holds the account it runs under.
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\" + serviceController.ServiceName);
                if (key != null)
                {
                    serviceStatusPanel.UserName = (string)key.GetValue("ObjectName");
                }
                key.Close();
            }
            catch
            {
                serviceStatusPanel.UserName = "";
            }

            try
            {
                // Start and stop times are reread only on a change, which keeps the 1500 ms
                // polling to one service query per tick.
                if (statusChanged)
                {
                    GFILog.LogInfo("New service status {0} ", serviceController.Status);

                    // When the service status changes also update the service starttime and stoptime                
                    ESECCrmi.Settings.Miscellaneous miscSettings = new ESECCrmi.Settings.Miscellaneous();
                    miscSettings.SetModule("Service");
                    // The stored times are OLE Automation dates; a value that converts to 0
                    // becomes 30 December 1899.
                    serviceStatusPanel.StartTime = DateTime.FromOADate(Utils.SafeConvertToDouble(miscSettings.GetProperty("StartTime")));
                    serviceStatusPanel.StopTime = DateTime.FromOADate(Utils.SafeConvertToDouble(miscSettings.GetProperty("StopTime")));

                    if (serviceController.Status == System.ServiceProcess.ServiceControllerStatus.Running)
                    {
                        // A transition to running makes MonitorComm resend its UI start message so
                        // the newly started service hears from this UI.
                        MonitorComm.ResendUIStartMessage();
                    }
                    MonitorComm.IsServiceRunning = (serviceController.Status == System.ServiceProcess.ServiceControllerStatus.Running);
                }
                
                // BackgroundWorker runs DoWork on a pool thread; there the panel refresh is left
                // to RunWorkerCompleted, which runs on the UI thread.
                if (!Thread.CurrentThread.IsThreadPoolThread)
                {
                    serviceStatusPanel.RefreshData();
                }
            }
            catch (Exception ex)
            {
                GFILog.LogError("Error loading service status: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs the service check on a pool thread under the UI culture; exceptions are logged so
        /// the completion handler still re-enables the timer.
        /// </summary>
        private void bgWorkerServiceStatus_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Sets the culture
                Thread.CurrentThread.CurrentUICulture = (CultureInfo)mainCultureInfo.Clone();
                LoadServiceStatus();
            }
            catch (Exception ex)
            {
                GFILog.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Re-enabling here makes the next check start 1500 ms after this one finished, not 1500 ms
        /// after the last tick.
        /// </summary>
        private void bgWorkerServiceStatus_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                serviceStatusPanel.RefreshData();
                timerServiceStatus.Enabled = true;
            }
            catch (Exception ex)
            {
                GFILog.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Only a stopped service is started. ServiceController.Start does not wait for the running
        /// state, so the panel may first show a pending status until the service timer's next
        /// check.
        /// </summary>
        private void serviceStatusPanel_StartService(object sender, EventArgs e)
        {
            try
            {
                serviceController.Refresh();
                if (serviceController.Status == System.ServiceProcess.ServiceControllerStatus.Stopped)
                {
                    serviceController.Start();
                    LoadServiceStatus();
                }
            }
            catch (Exception ex)
            {
                GFILog.LogError("Failed tot start the service: {0}", ex);
            }
        }
        #endregion

        #region Database

        /// <summary>
        /// Decides the database status on a pool thread by opening a connection and running one
        /// query; the panel is redrawn later by the completion handler.
        /// </summary>
        private void bgWorkerDatabaseStatus_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                GFILog.LogInfo("DatabaseStatus DoWork begin...");
                // Sets the culture
                Thread.CurrentThread.CurrentUICulture = (CultureInfo)mainCultureInfo.Clone();
                // No connection string means server or database name was missing, so no connection
                // is tried.
                if (string.IsNullOrEmpty(connectionString))
                {
                    databaseStatusPanel.DatabaseStatus = DatabaseStatus.NotConfigured;
                }
                else
                {
                    try
                    {
                        // Success of the open and the query alone marks the database online; the
                        // count is never read. The 5 second timeout in the connection string
                        // bounds how long an unreachable server blocks this worker.
                        using (SqlConnection con = new SqlConnection(connectionString))
                        {
                            con.Open();
                            var cmd = new SqlCommand("SELECT COUNT(0) FROM ESEC_CATEGORIES", con);
                            cmd.ExecuteNonQuery();
                            con.Close();
                            databaseStatusPanel.DatabaseStatus = DatabaseStatus.Online;
                            MonitorComm.IsDatabaseServerRunning = true;
                        }
                    }
                    catch (Exception dbEx)
                    {
                        // Any failure, whether an unreachable server, bad credentials or a missing
                        // table, is shown as offline and logged as a warning only.
                        GFILog.LogWarning(dbEx.Message);
                        databaseStatusPanel.DatabaseStatus = DatabaseStatus.Offline;
                        MonitorComm.IsDatabaseServerRunning = false;
                    }
                }
                GFILog.LogInfo("Updating status to {0}.", databaseStatusPanel.DatabaseStatus);
            }
            catch (Exception ex)
            {
                GFILog.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Runs on the UI thread; redraws the panel and restarts the 20 second timer, so checks are
        /// spaced from the end of the previous check.
        /// </summary>
        private void bgWorkerDatabaseStatus_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                GFILog.LogInfo(">>");

                databaseStatusPanel.RefreshData();
                timerDatabaseStatus.Enabled = true;

                GFILog.LogInfo("<<");
            }
            catch (Exception ex)
            {
                GFILog.LogError(ex.Message);
            }
        }

        private void databaseStatusPanel_ConfigureDatabase(object sender, EventArgs e)
        {
            // Opens database configuration; this page picks up new settings when a
            // refreshConnection request arrives.
            Framework.SendRequest(ID, "idConfigDatabase", "ConfigureDatabase", false);
        }

        /// <summary>
        /// Reads server, database and credentials, builds connectionString, shows verifying and
        /// starts the database worker. Server S and database D with an empty user give Data
        /// Source=S;Initial Catalog=D;Integrated Security=SSPI;Connection Timeout=5.
        /// </summary>
        private void LoadDatabaseInformation()
        {
            try
            {
                GFILog.LogInfo(">>");

                // Loads the database server information
                DatabaseSettings settDb = new DatabaseSettings();

                databaseStatusPanel.ServerName = settDb.GetProperty("Server");
                databaseStatusPanel.DatabaseName = settDb.GetProperty("Database");
                string connectionUser = settDb.GetProperty("User");
                string connectionPass = settDb.GetProperty("Pass");

                if (!string.IsNullOrEmpty(databaseStatusPanel.ServerName) && !string.IsNullOrEmpty(databaseStatusPanel.DatabaseName))
                {
                    MonitorComm.IsDatabaseServerConfigured = true;
                    // An empty user name selects Windows authentication; otherwise SQL
                    // authentication with the stored user and password.
                    if (string.IsNullOrEmpty(connectionUser))
                    {
                        connectionString = string.Format("Data Source={0};Initial Catalog={1};Integrated Security=SSPI;Connection Timeout=5",
                            databaseStatusPanel.ServerName, databaseStatusPanel.DatabaseName);
                    }
                    else
                    {
                        connectionString = string.Format("Data Source={0};Initial Catalog={1};Persist Security Info=True;User ID={2};Password={3};Connection Timeout=5",
                            databaseStatusPanel.ServerName, databaseStatusPanel.DatabaseName, connectionUser, connectionPass);
                    }
                }
                else
                {
                    connectionString = "";
                    MonitorComm.IsDatabaseServerConfigured = false;
                }
                // Verifying stays on screen until the worker sets online, offline or not
                // configured.
                databaseStatusPanel.DatabaseStatus = DatabaseStatus.Verifing;
                databaseStatusPanel.RefreshData();

                // BackgroundWorker.RunWorkerAsync throws InvalidOperationException while the
                // worker is busy, so a running check is left to finish instead.
                if (!bgWorkerDatabaseStatus.IsBusy)
                {
                    bgWorkerDatabaseStatus.RunWorkerAsync();
                }

                GFILog.LogInfo("<<");
            }
            catch (Exception ex)
            {
                GFILog.LogError("Error loading database information: " + ex.Message);
            }
        }
        #endregion

        #region Online

        /// <summary>
        /// Seeds onlineStatus from the stored beeping data, one entry per computer node, holding
        /// the beeping lock for the whole walk so the Begin/Cancel session is not shared with
        /// another thread.
        /// </summary>
        private void LoadOnlineStatus()
        {
            GFILog.LogInfo(">>");
            string computerId;
            DateTime lastBeep;
            string lastBeepStr;
            double lastBeepDouble;
            try
            {
                lock (crmiBeepingLock)
                {
                    crmiBeeping.Begin();
                    computerId = crmiBeeping.MoveFirstComputerNode();
                    // The node walk ends when the next id comes back null or empty.
                    while (!string.IsNullOrEmpty(computerId))
                    {
                        lastBeepStr = crmiBeeping.GetBeep(computerId);
                        if (!string.IsNullOrEmpty(lastBeepStr))
                        {
                            lastBeepDouble = Utils.SafeConvertToDouble(lastBeepStr);
                            // Zero or negative values, including unparsable strings if
                            // SafeConvertToDouble returns 0 for them, become MinValue so the
                            // computer counts as offline.
                            if (lastBeepDouble > 0) // Verify if the control does not have some empty entries
                                lastBeep = DateTime.FromOADate(lastBeepDouble);
                            else
                                lastBeep = DateTime.MinValue;
                        }
                        // The date is empty, just mark it as long ago.
                        else
                        {
                            lastBeep = DateTime.MinValue;
                        }

                        // Only fills gaps. An entry that is already present, such as one set by
                        // UpdateLastBeep from a newer beeper event, is kept rather than
                        // overwritten with the stored value.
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
                GFILog.LogInfo("<<");
            }
            catch (Exception ex)
            {
                GFILog.LogError("Error loading online status: " + ex.Message);
            }
        }

        /// <summary>
        /// WaitCallback entry queued from Load; after the initial fill it runs the first online
        /// count and starts the 5 second timer on the UI thread.
        /// </summary>
        private void LoadOnlineStatus(object obj)
        {
            LoadOnlineStatus();
            // Invoke blocks this pool thread until the UI thread has run EnableOnlineStatusTimer.
            Invoke(new RefreshStatusDelegate(EnableOnlineStatusTimer));
        }

        /// <summary>
        /// Counts online and offline computers on a pool thread; the panel update happens inside
        /// CalculateOnlineStatus itself.
        /// </summary>
        private void bgWorkerOnlineStatus_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Sets the culture
                Thread.CurrentThread.CurrentUICulture = (CultureInfo)mainCultureInfo.Clone();
                CalculateOnlineStatus();
            }
            catch (Exception ex)
            {
                GFILog.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Re-enables the timer only after the count finished, so counts run at most every 5
        /// seconds and never two at once.
        /// </summary>
        private void bgWorkerOnlineStatus_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                timerOnlineStatus.Enabled = true;
            }
            catch (Exception ex)
            {
                GFILog.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Classifies every computer by its last beep and pushes the totals to the online panel.
        /// Example: 10 computers, 6 with beeps within 2 minutes, 4 stale or without entry gives
        /// online 6 and offline 4; with noagentCount 3 the panel gets 6, 1 and 3.
        /// </summary>
        private void CalculateOnlineStatus()
        {
            int onlineCount = 0;
            int offlineCount = 0;
            Computer computer;
            int i;
            DateTime lastBeep;

            try
            {
                lock (crmiComputersLock)
                {
                    crmiComputers.Begin("GeneralStatusPage.CalculateOnlineStatus");
                    // Index-based walk: reading stops at the first index for which GetComputerAt
                    // returns null.
                    computer = crmiComputers.GetComputerAt(0);
                    i = 1;
                    while (computer != null)
                    {
                        if (onlineStatus.ContainsKey(computer.ComputerGuid))
                        {
                            lastBeep = onlineStatus[computer.ComputerGuid];
                            if (lastBeep < DateTime.Now.AddMinutes(-OfflineInterval)) //mark offline computers
                            {
                                offlineCount++;
                            }
                            else
                            {
                                onlineCount++;
                            }
                        }
                        else
                        {
                            // A computer with no beep entry counts as offline; this includes
                            // computers without agent, because UpdateAgentStatus removes them from
                            // onlineStatus.
                            offlineCount++;
                        }

                        computer = crmiComputers.GetComputerAt(i);
                        i++;
                    }
                    crmiComputers.Cancel();
                }

                // A change in the raw counts rebuilds the agents list first, so noagentCount is
                // current before it is subtracted below.
                if (offlineCount != oldAgentOfflineCount || onlineCount != oldAgentOnlineCount)
                {
                    UpdateAgentsList();
                }

                oldAgentOfflineCount = offlineCount;
                oldAgentOnlineCount = onlineCount;

                // Computers without agent were counted as offline above; subtracting them leaves
                // only agents that stopped beeping.
                offlineCount -= noagentCount;

                // Clamped because noagentCount and the raw counts are not taken in one pass;
                // without it the chart could get a negative value.
                if (offlineCount < 0)
                    offlineCount = 0;

                onlineStatusPanel.AddStatus(onlineCount, offlineCount, noagentCount);
            }
            catch (Exception ex)
            {
                GFILog.LogError("Error calculating online status: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs one count at once, then enables the timer for the following ones.
        /// </summary>
        private void EnableOnlineStatusTimer()
        {
            timerOnlineStatus_Tick(this, null);
            timerOnlineStatus.Enabled = true;
        }

        /// <summary>
        /// Unlike LoadOnlineStatus, this overwrites an existing entry, because a beeper event
        /// carries a newer time than the stored data.
        /// </summary>
        private void UpdateLastBeep(string computerId, DateTime lastBeep)
        {
            try
            {
                GFILog.LogInfo(">>");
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
                GFILog.LogInfo("<<");
            }
            catch (Exception ex)
            {
                GFILog.LogError("Error updating last beep: " + ex.Message);
            }
        }

        /// <summary>
        /// Switches to the page that shows the individual agents.
        /// </summary>
        private void onlineStatusPanel_ViewAgentsStatus(object sender, EventArgs e)
        {
            Framework.SendRequest(this.ID, "idMonitorAgents", "Select", true);
        }

        #endregion

        #region IPageControl Members

        /// <summary>
        /// Startup order matters: MonitorComm must exist and the shared tables and locks must be
        /// copied before any worker or pool item that locks them is started.
        /// </summary>
        private void AgentsStatusPage_Load(object sender, EventArgs e)
        {
            try
            {
                MonitorComm.CreateControl();
                MonitorComm.Framework = Framework;
                MonitorComm.LoadPanels("idMonitorAgents", dashboardControl, panels);
                MonitorComm.CommunicationDataReceived += new CommunicationDelegate(MonitorComm_CommunicationDataReceived);

                // From here on this page and MonitorComm share the same table objects and lock
                // objects.
                crmiComputersLock = MonitorComm.CrmiComputersLock;
                crmiComputers = MonitorComm.CrmiComputers;

                crmiBeepingLock = MonitorComm.CrmiBeepingLock;
                crmiBeeping = MonitorComm.CrmiBeeping;

                LoadServiceStatus();                
                LoadDatabaseInformation();
                // Both this worker and backgroundWorkerRefresh below run LoadAgentsStatus;
                // agentStatusLockObj serializes their changes to the list.
                bgWorkerAgentsStatus.RunWorkerAsync();
                timerServiceStatus.Enabled = true;

                LoadAlertingStatus();
                // One-shot: with the default 100 ms interval the chart is shown shortly after
                // load, once the page has been laid out.
                timerLoad.Enabled = true;

                // The initial online fill runs on a pool thread so the page can finish loading
                // while the beeping data is read.
                ThreadPool.QueueUserWorkItem(new WaitCallback(LoadOnlineStatus));

                backgroundWorkerRefresh.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                GFILog.LogError("Error in agentstatus page load: " + ex.Message);
            }
        }

        /// <summary>
        /// Raised by MonitorComm, off the UI thread as the Invoke calls assume; UI timers are only
        /// touched through Invoke.
        /// </summary>
        private void MonitorComm_CommunicationDataReceived(string protocolName, object data)
        {
            try
            {
                GFILog.LogInfo("Protocol: " + protocolName);
                // Add, update and delete events restart the debounce timer, so a burst of events
                // arriving within 500 ms of each other yields one list refresh.
                if (protocolName == "AddComputerEvent" ||
                    protocolName == "UpdateComputerEvent" ||
                    protocolName == "DeleteComputerEvent")
                {
                    //Refresh agent list
                    Invoke(new RefreshStatusDelegate(StartRefresh));
                }
                else if (protocolName == "BeeperEvent")
                {
                    //Refresh agent list
                    Invoke(new RefreshStatusDelegate(StartRefresh));

                    //Update online status
                    BeeperData beeperData = data as BeeperData;
                    GFILog.LogInfo("LastUpdateTime {0}", beeperData.LastUpdateTime);
                    // LastUpdateTime is an OLE Automation date; the new time goes straight into
                    // onlineStatus, replacing the older stored one.
                    UpdateLastBeep(beeperData.ComputerGUID, DateTime.FromOADate(beeperData.LastUpdateTime));

                    // isActive limits the immediate recount to when this page is the one being
                    // used; otherwise the timers pick it up.
                    if (isActive)
                    {
                        timerOnlineStatus_Tick(this, null);
                    }
                }
                else if (protocolName == "RefreshComputersEvent")
                {
                    GFILog.LogInfo("Refresh computers event received!");
                    Invoke(new RefreshStatusDelegate(StartRefresh));
                    // Other pages are told to refresh too, and the general page gets a direct
                    // RefreshAll request.
                    Framework.BroadcastRequest("idMonitorAgents", "RefreshAll");
                    Framework.SendRequest("idMonitorAgents", "idGeneral", "RefreshAll", false, true, null);
                }
            }
            catch (Exception ex)
            {
                GFILog.LogError("Error in communication data receive: " + ex.Message);
            }
        }
        
        /// <summary>
        /// Handles requests from other pages by method name; string.Compare with no options is
        /// case-sensitive, and every branch returns null.
        /// </summary>
        public override object OnRequest(string senderId, string method, params object[] list)
        {
            try
            {
                GFILog.LogInfo("Method {0}", method);
                if (string.Compare(method, "refreshConnection") == 0)
                {
                    // The database timer is stopped here and restarted by the worker's completion
                    // handler once the new settings have been checked.
                    timerDatabaseStatus.Enabled = false;
                    MonitorComm.ResendUIStartMessage();
                    LoadDatabaseInformation();
                    if (!bgWorkerDatabaseStatus.IsBusy)
                    {
                        bgWorkerDatabaseStatus.RunWorkerAsync();
                    }
                }
                else if (string.Compare(method, "MonitorComputersRefresh") == 0)
                {
                    // Only an active page reloads agents and recounts online computers; an
                    // inactive one refreshes when selected.
                    if (isActive)
                    {
                        if (!bgWorkerAgentsStatus.IsBusy)
                        {
                            bgWorkerAgentsStatus.RunWorkerAsync();
                        }
                        timerOnlineStatus_Tick(this, null);
                    }
                }
                else if (string.Compare(method, "RefreshAll") == 0)
                {
                    // Reloads every panel except the service panel, which its own timer keeps
                    // polling.
                    MonitorComm.ResendUIStartMessage();
                    LoadDatabaseInformation();
                    LoadAlertingStatus();
                    if (!backgroundWorkerRefresh.IsBusy)
                    {
                        backgroundWorkerRefresh.RunWorkerAsync();
                    }
                    timerOnlineStatus_Tick(this, null);
                }
                //Alerting settings have changed
                else if (string.Compare(method, "refreshAlerting") == 0)
                {
                    LoadAlertingStatus();
                }
            }
            catch (Exception ex)
            {
                GFILog.LogError("Error in OnRequest: " + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Only closes the MonitorComm communication; timers and workers are released by Dispose.
        /// </summary>
        public override void OnClose()
        {
            try
            {
                MonitorComm.CloseCommunication();
            }
            catch (Exception ex)
            {
                GFILog.LogError("Error on closing communication: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs on a worker thread: prepares the policies object, rebuilds agentsStatus and, if
        /// asked, hands it to the panel and redraws it on the UI thread.
        /// </summary>
        private void LoadAgentsStatus(bool updatePanel)
        {
            try
            {
                GFILog.LogInfo(">>");
                // The first call creates the policies object; later calls run a Begin/Cancel pair
                // on the existing one before the list is rebuilt.
                if (crmiPolicies == null)
                {
                    crmiPolicies = new Policies();
                }
                else
                {
                    crmiPolicies.Begin();
                    crmiPolicies.Cancel();
                }
                UpdateAgentsList();
                if (updatePanel)
                {
                    GFILog.LogInfo("Update agents list...");
                    // The panel gets the same list instance, so assignment under the lock keeps it
                    // from being handed over while UpdateAgentsList is changing it.
                    lock (agentStatusLockObj)
                    {
                        agentsStatusPanel.AgentsStatus = agentsStatus;
                    }
                    // Redraws through Invoke; the worker's completion handler redraws once more
                    // afterwards.
                    Invoke(new RefreshStatusDelegate(RefreshAgentsStatus));
                }
                GFILog.LogInfo("<<");
            }
            catch (Exception ex)
            {
                GFILog.LogError("Error in LoadAgentStatus: " + ex.Message);
            }
        }

        /// <summary>
        /// Reconciles agentsStatus with the computers table, keeping existing entries, adding new
        /// ones and dropping those no longer listed. Example: the list holds A and B, the table
        /// holds B and C; B is updated, C is added, A stays in tableCopy and is removed.
        /// </summary>
        private void UpdateAgentsList()
        {
            noagentCount = 0;
            GFILog.LogInfo(">>");
            try
            {
                Dictionary<string, AgentStatus> tableCopy = new Dictionary<string, AgentStatus>();
                lock (agentStatusLockObj)
                {
                    // copy the agents status table
                    foreach (AgentStatus status in agentsStatus)
                    {
                        // Dictionary.Add throws on a duplicate ComputerId; the outer catch logs it
                        // and the list is left unchanged for this pass.
                        tableCopy.Add(status.ComputerId, status);
                    }

                    // gets the beep information
                    lock (crmiBeepingLock)
                    {
                        crmiBeeping.Begin();
                        // Lock order here is agentStatusLockObj, then beeping, then computers,
                        // matching the beeping-before-computers order used elsewhere.
                        lock (crmiComputersLock)
                        {
                            crmiComputers.Begin("Status.StatusAgents.AgentsStatusPage.UpdateAgentsList");
                            try
                            {
                                Computer computer = crmiComputers.GetComputerAt(0);
                                int i = 1;
                                while (computer != null)
                                {
                                    AgentStatus status;
                                    if (tableCopy.ContainsKey(computer.ComputerGuid))
                                    {
                                        status = tableCopy[computer.ComputerGuid];
                                        UpdateAgentStatus(ref status, computer);
                                        tableCopy.Remove(computer.ComputerGuid);
                                    }
                                    else
                                    {
                                        status = new AgentStatus();
                                        UpdateAgentStatus(ref status, computer);
                                        agentsStatus.Add(status);
                                    }
                                    string beep = crmiBeeping.GetBeep(computer.ComputerGuid);
                                    double beepDbl = Utils.SafeConvertToDouble(beep);
                                    // An empty or zero beep becomes MinValue, meaning no beep
                                    // received.
                                    if (!string.IsNullOrEmpty(beep) && beepDbl != 0d)
                                    {
                                        status.LastBeep = DateTime.FromOADate(beepDbl);
                                    }
                                    else
                                    {
                                        status.LastBeep = DateTime.MinValue;
                                    }
                                    GFILog.LogInfo("Last beep for computer {0} is {1}", computer.ComputerName, status.LastBeep);

                                    computer = crmiComputers.GetComputerAt(i);
                                    i++;
                                }
                                crmiComputers.Cancel();
                                // Whatever is still in tableCopy was not in the computers table,
                                // so it is removed from the list.
                                foreach (KeyValuePair<string, AgentStatus> status in tableCopy)
                                {
                                    agentsStatus.Remove(status.Value);
                                } 
                            }
                            catch (Exception ex)
                            {
                                // The computers session is closed on failure too; stale entries
                                // then stay until the next successful pass.
                                crmiComputers.Cancel();
                                GFILog.LogError(ex.Message);
                            }
                        }
                        crmiBeeping.Cancel();
                    }
                }
            }
            catch (Exception ex)
            {
                GFILog.LogError(ex.Message);
            }
            GFILog.LogInfo("<<");
        }

        /// <summary>
        /// Copies a computer's fields into its status entry and decides whether the computer has an
        /// agent at all.
        /// </summary>
        private void UpdateAgentStatus(ref AgentStatus status, Computer computer)
        {
            status.ComputerId = computer.ComputerGuid;
            status.ComputerName = computer.ComputerName;
            status.DeploymentType = (DeploymentHistory.DeploymentType)computer.DeploymentType;
            status.PolicyId = computer.PolicyGuid;
            status.PolicyName = crmiPolicies.PolicyIdExists(computer.PolicyGuid);
            status.UpToDate = !computer.PendingDeployment;
            // No agent means either no policy with nothing pending, or an unknown deployment type
            // with a deployment still pending.
            if ((status.PolicyId == "" && status.UpToDate) ||
                ((status.DeploymentType == DeploymentHistory.DeploymentType.Unknown) && !status.UpToDate))
            {
                status.NoAgent = true;
                noagentCount += 1;

                try
                {
                    // Removing the entry makes CalculateOnlineStatus count the computer as
                    // offline, which the later noagentCount subtraction cancels out.
                    onlineStatus.Remove(status.ComputerId);
                }
                catch
                {
                }
            }
            else
            {
                status.NoAgent = false;
            }
            // Only the exact string "1" marks the license as expired.
            status.LicenseExpired = (!string.IsNullOrEmpty(computer.InvalidLicense) && computer.InvalidLicense == "1");

            // A schedule value of 0 becomes MinValue, meaning no deployment is scheduled.
            if (computer.ScheduleDeployment == 0)
            {
                status.Schedule = DateTime.MinValue;
            }
            else
            {
                status.Schedule = DateTime.FromOADate(computer.ScheduleDeployment);
            }
        }

        /// <summary>
        /// Switching off and on restarts the 500 ms countdown. Calls at 0, 300 and 600 ms give a
        /// single tick at 1100 ms.
        /// </summary>
        private void StartRefresh()
        {
            timerRefresh.Enabled = false;
            timerRefresh.Enabled = true;
        }

        #endregion

        #region Refresh agents

        /// <summary>
        /// One-shot tick: the debounce timer stays off until StartRefresh runs again. It also
        /// restarts the service polling.
        /// </summary>
        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            try
            {
                timerRefresh.Enabled = false;
                timerServiceStatus.Enabled = true;
                // An inactive page skips the reload and picks the change up in OnSelect.
                if (isActive && (!backgroundWorkerRefresh.IsBusy))
                {
                    backgroundWorkerRefresh.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                GFILog.LogError("Error in timerRefresh_Tick: " + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Reloads the agents list each time the page is selected, unless a reload is already
        /// running.
        /// </summary>
        public override void OnSelect()
        {
            try
            {
                base.OnSelect();
                if (!backgroundWorkerRefresh.IsBusy)
                {
                    backgroundWorkerRefresh.RunWorkerAsync();
                }

            }
            catch (Exception ex)
            {
                GFILog.LogError("Error in OnSelect: " + ex.Message);
            }
        }

        /// <summary>
        /// DoWork handler for both backgroundWorkerRefresh and bgWorkerAgentsStatus; it always asks
        /// for the panel to be updated.
        /// </summary>
        private void backgroundWorkerRefresh_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Sets the culture
                Thread.CurrentThread.CurrentUICulture = (CultureInfo)mainCultureInfo.Clone();
                LoadAgentsStatus(true);
            }
            catch (Exception ex)
            {
                GFILog.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Completion handler for both refresh workers; runs on the UI thread.
        /// </summary>
        private void backgroundWorkerRefresh_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                RefreshAgentsStatus();
            }
            catch (Exception ex)
            {
                GFILog.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Must run on the UI thread because it redraws the panel.
        /// </summary>
        private void RefreshAgentsStatus()
        {
            GFILog.LogInfo(">>");
            lock (agentStatusLockObj)
            {
                agentsStatusPanel.AgentsStatus = agentsStatus;
            }
            agentsStatusPanel.RefreshData();
            GFILog.LogInfo("<<");
        }

        /// <summary>
        /// After scheduling, the list is reloaded so the panel shows the new schedule.
        /// </summary>
        private void agentsStatusPanel_ScheduleAgentsDeployment(List<string> computersList)
        {
            try
            {
                Framework.SendRequest(ID, "idComputers", "ScheduleDeployForComputers", false, computersList);
                if (!backgroundWorkerRefresh.IsBusy)
                {
                    backgroundWorkerRefresh.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                GFILog.LogError("Error in ScheduleAgentsDeployment: " + ex.Message);
            }
        }

        /// <summary>
        /// After asking for deployment, the list is reloaded so pending deployments show up.
        /// </summary>
        private void agentsStatusPanel_DeployAgents(List<string> computersList)
        {
            try
            {
                GFILog.LogInfo(">>");
                Framework.SendRequest(ID, "idComputers", "DeployNowComputers", true, computersList);
                if (!backgroundWorkerRefresh.IsBusy)
                {
                    backgroundWorkerRefresh.RunWorkerAsync();
                }
                GFILog.LogInfo("<<");
            }
            catch (Exception ex)
            {
                GFILog.LogError("Error in DeployAgents: " + ex.Message);
            }
        }

        /// <summary>
        /// Every 60 seconds an active page restarts the debounce timer, so last beeps and offline
        /// states are refreshed even without events.
        /// </summary>
        private void timerUpdateOffline_Tick(object sender, EventArgs e)
        {
            if (isActive)
            {
                // Updates the offline
                StartRefresh();
            }
        }

        /// <summary>
        /// The timer stays off while the check runs; bgWorkerDatabaseStatus_RunWorkerCompleted
        /// switches it back on.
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
            catch (Exception ex)
            {
                GFILog.LogError("Error in timerDatabaseStatus_Tick: " + ex.Message);
            }
        }

        /// <summary>
        /// The timer stays off while the check runs; bgWorkerServiceStatus_RunWorkerCompleted
        /// switches it back on.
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
                GFILog.LogError("Error in timerServiceStatus_Tick: " + ex.Message);
            }
        }

        /// <summary>
        /// One-shot: shows the online chart once and starts service polling.
        /// </summary>
        private void timerLoad_Tick(object sender, EventArgs e)
        {
            try
            {
                timerLoad.Enabled = false;
                onlineStatusPanel.ShowChart();
                timerServiceStatus.Enabled = true;
            }
            catch (Exception ex)
            {
                GFILog.LogError("Error in timerLoadStatus_Tick: " + ex.Message);
            }
        }

        /// <summary>
        /// The timer stays off while the count runs; bgWorkerOnlineStatus_RunWorkerCompleted
        /// switches it back on.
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
                GFILog.LogError("Error in timerOnlineStatus_Tick: " + ex.Message);
            }
        } 

        #region Component Designer generated code

        /// <summary>
        /// Disposing the components container also disposes every timer, as they were created with
        /// it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the polling intervals: 500 ms debounce, 60 s offline refresh, 1.5 s service, 20 s
        /// database and 5 s online. bgWorkerAgentsStatus is wired to the same handlers as
        /// backgroundWorkerRefresh, and only timerUpdateOffline starts enabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AgentsStatusPage));
            this.dashboardControl = new LandetroAppFramework.UI.DashboardControl();
            this.pageHeader = new LandetroAppFramework.UI.PageHeader();
            this.backgroundWorkerRefresh = new System.ComponentModel.BackgroundWorker();
            this.timerRefresh = new System.Windows.Forms.Timer(this.components);
            this.timerUpdateOffline = new System.Windows.Forms.Timer(this.components);
            this.timerLoad = new System.Windows.Forms.Timer(this.components);
            this.timerOnlineStatus = new System.Windows.Forms.Timer(this.components);
            this.bgWorkerOnlineStatus = new System.ComponentModel.BackgroundWorker();
            this.serviceController = new System.ServiceProcess.ServiceController("EsecSvc");
            this.timerServiceStatus = new System.Windows.Forms.Timer(this.components);
            this.timerDatabaseStatus = new System.Windows.Forms.Timer(this.components);
            this.bgWorkerDatabaseStatus = new System.ComponentModel.BackgroundWorker();
            this.bgWorkerAgentsStatus = new System.ComponentModel.BackgroundWorker();
            this.bgWorkerServiceStatus = new System.ComponentModel.BackgroundWorker();
            this.navigationControl.SuspendLayout();
            this.panelPageContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // navigationControl
            // 
            resources.ApplyResources(this.navigationControl, "navigationControl");
            // 
            // panelPageContent
            // 
            this.panelPageContent.Controls.Add(this.dashboardControl);
            this.panelPageContent.Controls.Add(this.pageHeader);
            resources.ApplyResources(this.panelPageContent, "panelPageContent");
            // 
            // splitter
            // 
            resources.ApplyResources(this.splitter, "splitter");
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
            // timerOnlineStatus
            // 
            this.timerOnlineStatus.Interval = 5000;
            this.timerOnlineStatus.Tick += new System.EventHandler(this.timerOnlineStatus_Tick);
            // 
            // bgWorkerOnlineStatus
            // 
            this.bgWorkerOnlineStatus.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerOnlineStatus_DoWork);
            this.bgWorkerOnlineStatus.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorkerOnlineStatus_RunWorkerCompleted);
            // 
            // pageHeader
            // 
            this.pageHeader.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.pageHeader, "pageHeader");
            this.pageHeader.DescriptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.pageHeader.ImageMain = global::StatusAgents.Properties.Resources.monitor32;
            this.pageHeader.MinimumSize = new System.Drawing.Size(100, 50);
            this.pageHeader.Name = "pageHeader";
            this.pageHeader.TitleColor = System.Drawing.SystemColors.ControlText;
            this.pageHeader.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            // 
            // backgroundWorkerRefresh
            // 
            this.backgroundWorkerRefresh.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerRefresh_DoWork);
            this.backgroundWorkerRefresh.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerRefresh_RunWorkerCompleted);
            // 
            // timerRefresh
            // 
            this.timerRefresh.Interval = 500;
            this.timerRefresh.Tick += new System.EventHandler(this.timerRefresh_Tick);
            // 
            // timerUpdateOffline
            // 
            this.timerUpdateOffline.Enabled = true;
            this.timerUpdateOffline.Interval = 60000;
            this.timerUpdateOffline.Tick += new System.EventHandler(this.timerUpdateOffline_Tick);
            // 
            // serviceController
            // 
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
            // bgWorkerDatabaseStatus
            // 
            this.bgWorkerDatabaseStatus.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerDatabaseStatus_DoWork);
            this.bgWorkerDatabaseStatus.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorkerDatabaseStatus_RunWorkerCompleted);
            // 
            // bgWorkerServiceStatus
            // 
            this.bgWorkerServiceStatus.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerServiceStatus_DoWork);
            this.bgWorkerServiceStatus.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorkerServiceStatus_RunWorkerCompleted);
            // 
            // bgWorkerAgentsStatus
            // 
            this.bgWorkerAgentsStatus.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerRefresh_DoWork);
            this.bgWorkerAgentsStatus.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerRefresh_RunWorkerCompleted);
            // 
            // AgentsStatusPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "AgentsStatusPage";
            this.Load += new System.EventHandler(this.AgentsStatusPage_Load);
            this.navigationControl.ResumeLayout(false);
            this.panelPageContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
