using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using OpCommon;
using LandetroLogging;
using ESECCrmi;
using ESECCrmi.Settings;
using DeploymentComm;
using General;

namespace AutoProtect
{
    /// <summary>
    /// The automatic protection, refreshed by the plug-in's timer:
    /// - the discovery: when AutoDiscovery is on and DiscoveryStart (OLE date) is due, the
    ///   computers of the discovery area (DiscoveryArea: 0 the current domain, 1 the domains of
    ///   DiscoveryDomains, 2 the entire network) are enumerated; when the licence allows it, the
    ///   ones the computer store does not know are added with the default policy, up to the
    ///   licence's computer count, and, when AutoDeploy is on, their agent deployment is
    ///   scheduled at once. The next discovery is due ScheduleInterval hours later. The consoles
    ///   follow it through the discovery status (started, the computers added, finished).
    /// - the deployments to the discovered computers: a success arrives as the deployment result;
    ///   a deployment that failed leaves the computer pending without a schedule, and with
    ///   SendAlert on an alert is sent about it.
    /// - the risk scan: a scan requested by the device scan page (ScanRequest = scan_START) runs on
    ///   the scan engine, which deploys the scan agent to each computer of the scan area; the
    ///   request goes back to idle when the scan ends.
    /// </summary>
    internal class ProtectionManager
    {
        #region Members

        private const int DefaultScheduleInterval = 24; // hours
        private const string AlertMessageFormat = "The agent could not be deployed to the discovered computer {0}. {1}";

        private object crmiComputersLock;
        private Computers crmiComputers;

        // the discovered computers whose deployment is awaited, by lower-case name
        private Dictionary<string, DiscoveredComputer> awaitedDeployments = new Dictionary<string, DiscoveredComputer>();

        // held while Refresh runs, so WaitToStop waits for it
        private object refreshLock = new object();
        private volatile bool stopSignaled;

        // the risk scan
        private Thread scanThread;
        private ManualResetEvent scanEnded = new ManualResetEvent(false);
        // the engine keeps these; the references keep them alive while it runs
        private ScanEngine.ExtManagerCallBack managerCallback;
        private ScanEngine.DeployScanAgentCallback deployScanAgentCallback;

        #endregion

        #region Events

        public event SendAlertMessageHandler SendAlertMessage;
        public event SendDiscoveryStatusHandler SendDiscoveryStatus;

        #endregion

        #region Properties

        public object CrmiComputersLock
        {
            set { crmiComputersLock = value; }
        }

        public Computers CrmiComputers
        {
            set { crmiComputers = value; }
        }

        /// <summary>
        /// True while deployments to discovered computers are awaited.
        /// </summary>
        public bool CheckDeploymentResults
        {
            get
            {
                lock (awaitedDeployments)
                {
                    return awaitedDeployments.Count > 0;
                }
            }
        }

        #endregion

        #region Public methods

        public ProtectionManager()
        {
            managerCallback = new ScanEngine.ExtManagerCallBack(OnScanManagerCallback);
            deployScanAgentCallback = new ScanEngine.DeployScanAgentCallback(OnDeployScanAgent);
        }

        /// <summary>
        /// Starts a requested scan, checks the awaited deployments and runs the discovery when it
        /// is due.
        /// </summary>
        public void Refresh()
        {
            lock (refreshLock)
            {
                if (stopSignaled)
                    return;

                try
                {
                    CheckScanRequest();

                    CheckAwaitedDeployments();

                    AutoProtectSettings settings = new AutoProtectSettings();
                    if (IsDiscoveryDue(settings))
                    {
                        RunDiscovery(settings);
                    }
                }
                catch (Exception ex)
                {
                    LANDETROLog.LogError(ex.Message);
                }
            }
        }

        /// <summary>
        /// Stops the manager: waits for a running refresh and stops a running scan.
        /// </summary>
        public void WaitToStop()
        {
            stopSignaled = true;

            lock (refreshLock)
            {
            }

            if (scanThread != null && scanThread.IsAlive)
            {
                LANDETROLog.LogInfo("Stopping the scan...");
                try
                {
                    ScanEngine.StopScan();
                }
                catch (Exception ex)
                {
                    LANDETROLog.LogError("Failed to stop the scan engine: {0}", ex.Message);
                }
                scanEnded.Set();
                scanThread.Join();
            }
        }

        /// <summary>
        /// The result of the deployment to a computer (only the awaited discovered computers are
        /// followed); a failure is alerted.
        /// </summary>
        public void SetNewDiscoveredComputerStatus(string computerName, DeploymentStatus status, string message)
        {
            DiscoveredComputer computer;
            lock (awaitedDeployments)
            {
                string key = computerName.ToLower();
                if (!awaitedDeployments.TryGetValue(key, out computer))
                    return;
                awaitedDeployments.Remove(key);
            }

            computer.deploymentResult = message;
            LANDETROLog.LogInfo("Deployment to the discovered computer {0}: {1} {2}", computerName, status, message);

            if (status != DeploymentStatus.Success && status != DeploymentStatus.SuccessAfterReboot)
            {
                SendDeploymentAlert(computer);
            }
        }

        #endregion

        #region Discovery

        private bool IsDiscoveryDue(AutoProtectSettings settings)
        {
            if (settings.GetProperty("AutoDiscovery") != "1")
                return false;

            // no start time yet: the first discovery starts now
            double start;
            if (!Double.TryParse(settings.GetProperty("DiscoveryStart"), NumberStyles.Float, CultureInfo.InvariantCulture, out start) || start == 0)
                return true;

            return DateTime.FromOADate(start) <= DateTime.Now;
        }

        private void RunDiscovery(AutoProtectSettings settings)
        {
            LANDETROLog.LogInfo(">> Discovery started.");

            settings.Begin();
            settings.SetProperty("DiscoveryRunning", "1");
            settings.Commit();

            OnDiscoveryStatus(DiscoveryStatus.dstPerformEvent, null);

            List<Computer> added = new List<Computer>();
            bool aborted = false;
            try
            {
                // the computers of the discovery area
                List<DiscoveredComputer> found = new List<DiscoveredComputer>();
                foreach (Scan.AreaDefinition area in GetDiscoveryArea(settings))
                {
                    if (stopSignaled)
                    {
                        aborted = true;
                        break;
                    }
                    new ScanArea(area).EnumerateComputers(found);
                }

                if (!aborted)
                {
                    added = AddDiscoveredComputers(found, settings);
                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Discovery failed: {0}", ex.Message);
                aborted = true;
            }

            // the next discovery
            int interval;
            if (!Int32.TryParse(settings.GetProperty("ScheduleInterval"), out interval) || interval <= 0)
                interval = DefaultScheduleInterval;

            settings.Begin();
            settings.SetProperty("DiscoveryRunning", "0");
            settings.SetProperty("DiscoveryStart", DateTime.Now.AddHours(interval).ToOADate().ToString(CultureInfo.InvariantCulture));
            settings.Commit();

            if (aborted)
            {
                OnDiscoveryStatus(DiscoveryStatus.dstAborted, null);
            }
            else
            {
                OnDiscoveryStatus(DiscoveryStatus.dstPerformed, added);
                OnDiscoveryStatus(DiscoveryStatus.dstStopped, null);
            }

            LANDETROLog.LogInfo("<< Discovery finished, {0} computer(s) added.", added.Count);
        }

        /// <summary>
        /// The discovery area of the settings, one area definition per domain.
        /// </summary>
        private List<Scan.AreaDefinition> GetDiscoveryArea(AutoProtectSettings settings)
        {
            List<Scan.AreaDefinition> area = new List<Scan.AreaDefinition>();
            switch (settings.GetProperty("DiscoveryArea"))
            {
                case "1":
                    foreach (string domain in settings.GetProperty("DiscoveryDomains").Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                        area.Add(new Scan.AreaDefinition() { type = Scan.AreaType.Domain, param = domain.Trim() });
                    break;
                case "2":
                    area.Add(new Scan.AreaDefinition() { type = Scan.AreaType.Entire_Network });
                    break;
                default:
                    area.Add(new Scan.AreaDefinition() { type = Scan.AreaType.Current_Domain });
                    break;
            }
            return area;
        }

        /// <summary>
        /// Adds the computers the store does not know (by name or address) with the default
        /// policy, as the licence allows (an invalid key or an expired evaluation adds none, the
        /// computers with a policy stay within the licence's count); with AutoDeploy their
        /// deployment is scheduled now.
        /// </summary>
        /// <returns>Copies of the added computers.</returns>
        private List<Computer> AddDiscoveredComputers(List<DiscoveredComputer> found, AutoProtectSettings settings)
        {
            List<Computer> added = new List<Computer>();
            string defaultPolicy = settings.GetProperty("DefaultPolicy");
            bool autoDeploy = settings.GetProperty("AutoDeploy") == "1";

            LicenseValidator licenseValidator = new LicenseValidator(new Licensing().GetLicenseKey());
            if (!licenseValidator.IsValid)
            {
                LANDETROLog.LogWarning("The licence key is not valid: the {0} discovered computer(s) are not added.", found.Count);
                return added;
            }
            int maxComputers = -1;
            if (!licenseValidator.IsUnlimited)
            {
                if (licenseValidator.IsEvaluation && licenseValidator.IsExpired)
                {
                    LANDETROLog.LogWarning("The evaluation period has expired: the {0} discovered computer(s) are not added.", found.Count);
                    return added;
                }
                maxComputers = licenseValidator.ComputersAllowed;
            }

            lock (crmiComputersLock)
            {
                crmiComputers.Begin("AutoProtect.ProtectionManager.AddDiscoveredComputers");
                try
                {
                    int computerCount = crmiComputers.GetComputerCountWithAssignedPolicies();
                    foreach (DiscoveredComputer discovered in found)
                    {
                        if (IsKnownComputer(discovered))
                            continue;

                        if (maxComputers > -1 && defaultPolicy.Length > 0 && computerCount + added.Count >= maxComputers)
                        {
                            LANDETROLog.LogWarning("The licence allows {0} computers: the discovered computer {1} is not added.", maxComputers, discovered.name);
                            continue;
                        }

                        Computer computer = new Computer();
                        computer.ComputerGuid = new Utils().GenerateGUID();
                        computer.ComputerName = discovered.name;
                        computer.PolicyGuid = defaultPolicy;
                        computer.DeploymentType = (int)ESECCrmi.DeploymentType.dtInstall;
                        computer.InheritLogonCredentials = settings.GetProperty("InheritLogon") == "0" ? "0" : "1";
                        computer.LoginUserName = settings.GetProperty("LogonUser");
                        computer.LoginUserPassword = settings.GetProperty("LogonPassword");
                        if (autoDeploy)
                        {
                            computer.PendingDeployment = true;
                            computer.ScheduleDeployment = DateTime.Now.ToOADate();
                        }

                        if (crmiComputers.AddComputer(computer) < 0)
                        {
                            LANDETROLog.LogWarning("Failed to add the discovered computer {0}.", discovered.name);
                            continue;
                        }

                        LANDETROLog.LogInfo("Discovered computer {0} added.", discovered.name);
                        added.Add((Computer)computer.Clone());

                        if (autoDeploy)
                        {
                            lock (awaitedDeployments)
                            {
                                awaitedDeployments[discovered.name.ToLower()] = discovered;
                            }
                        }
                    }

                    crmiComputers.Commit();
                }
                catch (Exception)
                {
                    crmiComputers.Cancel();
                    throw;
                }
            }

            return added;
        }

        private bool IsKnownComputer(DiscoveredComputer discovered)
        {
            if (crmiComputers.ComputerNameExists(discovered.name))
                return true;

            if (discovered.ips != null)
            {
                foreach (string ip in discovered.ips)
                {
                    if (crmiComputers.ComputerNameExists(ip))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A deployment that failed leaves the computer pending with no schedule (an offline
        /// computer is rescheduled and stays awaited); a computer no longer pending or removed is
        /// no longer awaited.
        /// </summary>
        private void CheckAwaitedDeployments()
        {
            List<DiscoveredComputer> awaited;
            lock (awaitedDeployments)
            {
                if (awaitedDeployments.Count == 0)
                    return;
                awaited = new List<DiscoveredComputer>(awaitedDeployments.Values);
            }

            List<DiscoveredComputer> failed = new List<DiscoveredComputer>();
            List<DiscoveredComputer> done = new List<DiscoveredComputer>();
            lock (crmiComputersLock)
            {
                crmiComputers.Begin("AutoProtect.ProtectionManager.CheckAwaitedDeployments");
                try
                {
                    foreach (DiscoveredComputer discovered in awaited)
                    {
                        Computer computer = crmiComputers.GetComputerByName(discovered.name);
                        if (computer == null || !computer.PendingDeployment)
                            done.Add(discovered);
                        else if (computer.ScheduleDeployment == 0)
                            failed.Add(discovered);
                    }
                }
                finally
                {
                    crmiComputers.Cancel();
                }
            }

            lock (awaitedDeployments)
            {
                foreach (DiscoveredComputer discovered in done)
                    awaitedDeployments.Remove(discovered.name.ToLower());
                foreach (DiscoveredComputer discovered in failed)
                    awaitedDeployments.Remove(discovered.name.ToLower());
            }

            foreach (DiscoveredComputer discovered in failed)
            {
                SendDeploymentAlert(discovered);
            }
        }

        private void SendDeploymentAlert(DiscoveredComputer computer)
        {
            AutoProtectSettings settings = new AutoProtectSettings();
            if (settings.GetProperty("SendAlert") != "1")
                return;

            LANDETROLog.LogInfo("Alert about the discovered computer {0}.", computer.name);
            if (SendAlertMessage != null)
                SendAlertMessage(String.Format(AlertMessageFormat, computer.name, computer.deploymentResult).Trim());

            OnDiscoveryStatus(DiscoveryStatus.dstFoundEvent, null);
        }

        private void OnDiscoveryStatus(DiscoveryStatus status, List<Computer> computers)
        {
            if (SendDiscoveryStatus == null)
                return;

            DiscoveryEntry entry = new DiscoveryEntry();
            entry.discoveryStatus = status;
            entry.data = computers;
            SendDiscoveryStatus(entry);
        }

        #endregion

        #region Risk scan

        private void CheckScanRequest()
        {
            if (scanThread != null && scanThread.IsAlive)
                return;

            Scan scan = new Scan();
            if (scan.ScanRequest != Scan.ScanningState.scan_START)
                return;

            LANDETROLog.LogInfo("Scan requested.");
            scanEnded.Reset();
            scanThread = new Thread(new ParameterizedThreadStart(RunScan));
            scanThread.IsBackground = true;
            scanThread.Start(scan);
        }

        /// <summary>
        /// Runs the requested scan on the scan engine and sets the request back to idle when it
        /// ends or cannot start.
        /// </summary>
        private void RunScan(object data)
        {
            Scan scan = (Scan)data;
            try
            {
                // the computers of the scan area, as the engine's target "name|name|..."
                List<DiscoveredComputer> computers = new List<DiscoveredComputer>();
                foreach (Scan.AreaDefinition area in scan.ScanArea)
                {
                    new ScanArea(area).EnumerateComputers(computers);
                }
                List<string> names = computers.ConvertAll<string>(delegate(DiscoveredComputer c) { return c.name; });
                string target = String.Join("|", names.ToArray());

                int threads;
                Int32.TryParse(new AdvancedSettings().GetProperty("deploymentThreads"), out threads);

                LANDETROLog.LogInfo("Starting the scan of {0}...", target);

                ScanEngine.Initialize();
                ScanEngine.SetCallback(managerCallback);
                ScanEngine.SetDeployScanAgentCallback(deployScanAgentCallback);
                ScanEngine.SetParameters(target,
                    scan.UseOtherCredentials ? scan.Username : "",
                    scan.UseOtherCredentials ? scan.Password : "",
                    threads,
                    scan.SelectedDeviceScategories,
                    scan.SelectedPorts,
                    new AutoProtectSettings().GetProperty("DefaultPolicy"),
                    Config.DeviceScanReportFolder,
                    false);

                int error = ScanEngine.GetInitError();
                if (error != 0)
                {
                    LANDETROLog.LogError("The scan engine rejected the scan parameters (error {0}).", error);
                }
                else
                {
                    ScanEngine.StartScan();
                    LANDETROLog.LogInfo("{0} computer(s) to scan.", ScanEngine.GetTargetsCount());
                    scanEnded.WaitOne();
                    LANDETROLog.LogInfo("Scan ended.");
                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("The scan failed: {0}", ex.Message);
            }

            try
            {
                Scan state = new Scan();
                state.Begin();
                state.ScanRequest = Scan.ScanningState.scan_IDLE;
                state.Commit();
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError(ex.Message);
            }
        }

        private bool OnScanManagerCallback(int iCallbackType, ref IntPtr szXMLResult, IntPtr hManager, IntPtr hUserData)
        {
            if (iCallbackType == ScanEngine.CALLBACK_MANAGER_ENDED)
            {
                scanEnded.Set();
            }
            else if (iCallbackType == ScanEngine.CALLBACK_STATUS_REPORT && szXMLResult != IntPtr.Zero)
            {
                LANDETROLog.LogInfo("Scan status: {0}", Marshal.PtrToStringUni(szXMLResult));
            }

            return !stopSignaled;
        }

        /// <summary>
        /// The engine's request to scan one computer: the scan agent is deployed there and its
        /// result returned (null when the computer could not be scanned).
        /// </summary>
        private IntPtr OnDeployScanAgent(string machine, string user, string password)
        {
            ScanAgentDeploy task = new ScanAgentDeploy();
            task.ComputerName = machine;
            task.User = user;
            task.Password = password;
            task.InheritSecContext = String.IsNullOrEmpty(user);
            task.CrmiComputersLock = crmiComputersLock;
            task.CrmiComputers = crmiComputers;
            task.Canceled = stopSignaled;

            if (!task.Execute())
                return IntPtr.Zero;

            return Marshal.StringToHGlobalUni(task.ScanResultString.ToString());
        }

        #endregion
    }
}
