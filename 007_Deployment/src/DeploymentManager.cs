using System;
using System.Collections.Generic;
using System.Threading;
using ESECCrmi;
using GfiLogging;
using DeploymentComm;
using static ESECCrmi.DeploymentHistory;
using ESECCrmi.Settings;

namespace Deployment
{
    /// <summary>
    /// Keeps at most maxQueueDeployments tasks waiting and at most maxDeployments running.
    /// queueDeployments is the lock object for both the queue and managedDeploymentsHash.
    /// </summary>
    internal class DeploymentManager
    {
        private const int maxQueueDeployments = 30;

        private Queue<DeploymentTask> queueDeployments;
        /// <summary>
        /// Keyed by computer GUID. An entry stays from enqueue until the task finishes, so a
        /// computer that is queued or running is never added twice.
        /// </summary>
        private Dictionary<string, DeploymentTask> managedDeploymentsHash;
        private int countDeployments;

        private int maxDeployments = 20;
        /// <summary>
        /// 190 seconds (each task's TimeOut takes seconds). Refresh overwrites this value and
        /// maxDeployments from AdvancedSettings.
        /// </summary>
        private int deploymentTimeout = 190;  //in s

        //stop server
        internal static bool stopSignaled;

        //events
        public event DeploymentStatusHandler StatusChanged;
        public event ComputerUpdateDelegate ComputerUpdate;
        public event ComputerUpdateDelegate ComputerDeployed;
        public event DeploymentFinishedDelegate DeploymentFinished;

        private object crmiComputersLock;
        public object CrmiComputersLock { set { crmiComputersLock = value; } }
        private ESECCrmi.Computers crmiComputers;
        public ESECCrmi.Computers CrmiComputers { set { crmiComputers = value; } }

        public DeploymentManager()
        {
            queueDeployments = new Queue<DeploymentTask>();
            managedDeploymentsHash = new Dictionary<string, DeploymentTask>();

            countDeployments = 0;
            stopSignaled = false;
        }

        public void Refresh(DeployementPlugin deployer)
        {
            try
            {
                if (stopSignaled)
                    return;

                //new updates
                ESECCrmi.Updates update = new ESECCrmi.Updates();
                if (update.GetProperty("ShowMessagesInTheApplication") == "1")
                {
                    if (update.GetProperty("NewlyInstalledUpdates") == "1")
                    {
                        deployer.SendData("UpdatesInstalled", null);
                        update.SetProperty("NewlyInstalledUpdates", "0");
                    }
                    else if (update.GetProperty("NewUpdates") == "1")
                    {
                        deployer.SendData("UpdatesAvailable", null);
                        update.SetProperty("NewUpdates", "0");
                    }

                    update.Save();
                }

                //periodic check for new updates
                if (update.GetProperty("CheckInProgress") == "0")
                    CheckForUpdates(deployer);

                AdvancedSettings settings = new AdvancedSettings();
                // TryParse writes 0 when parsing fails, so a missing or bad "deploymentThreads"
                // sets maxDeployments to 0 and StartDeployments then starts nothing.
                Int32.TryParse(settings.GetProperty("deploymentThreads"), out maxDeployments);
                // A missing or bad "deploymentTimeout" sets the timeout to 0. It is copied into
                // each task only when the task is created.
                Int32.TryParse(settings.GetProperty("deploymentTimeout"), out deploymentTimeout);

                // The same lock object is handed to every task, so the scan and the tasks' own use
                // of crmiComputers do not overlap.
                lock (crmiComputersLock)
                {
                    crmiComputers.Begin("Deployment.DeploymentManager.Refresh");
                    try
                    {
                        Computer computer = crmiComputers.GetFirstComputer("");

                        while (computer != null)
                        {
                            if (stopSignaled)
                            {
                                // Cancel is called before returning so the Begin above is not left
                                // open.
                                crmiComputers.Cancel();
                                return;
                            }

                            //schedule
                            if (computer.ScheduleDeployment != 0)
                            {
                                // ScheduleDeployment holds an OLE Automation date, and 0 means no
                                // schedule.
                                DateTime scheduledDate = DateTime.FromOADate(computer.ScheduleDeployment);

                                if (computer.PendingDeployment == true && scheduledDate <= DateTime.Now)
                                {
                                    AddDeployment(computer);

                                    // The scan stops once 30 tasks are waiting. Computers after
                                    // that point wait for a later Refresh.
                                    if (queueDeployments.Count == maxQueueDeployments)
                                        break;
                                }
                            }

                            //next
                            computer = crmiComputers.GetNextComputer("");
                        }
                    }
                    catch (Exception ex)
                    {
                        GFILog.LogError(ex.Message);
                    }
                    // The scan only reads data, so it always ends with Cancel and never with a
                    // commit, even after an exception.
                    crmiComputers.Cancel();
                }

                //start deployments
                StartDeployments();
            }
            catch (Exception ex)
            {
                GFILog.LogError(ex.Message);
            }
        }

        private void CheckForUpdates(DeployementPlugin deployer)
        {
            ESECCrmi.Updates settings = new ESECCrmi.Updates();

            if (settings.GetProperty("NewUpdates") == "1" && settings.GetProperty("ShowMessagesInTheApplication") == "1")
            {
                deployer.SendData("Updates", null);
            }

            // Both "CheckUpdatesAutomatically" and "UpdateAtInterval" must be "1" before any
            // timing is checked.
            if (settings.GetProperty("CheckUpdatesAutomatically") != "1")
                return;

            if (settings.GetProperty("UpdateAtInterval") != "1")
                return;

            bool result = false;
            string updateInterval = settings.GetProperty("UpdateInterval");
            DateTime now = DateTime.Now;

            switch (updateInterval)
            {
                case "Daily":
                    result = true;
                    break;
                case "Sunday":
                    result = now.DayOfWeek == DayOfWeek.Sunday;
                    break;
                case "Monday":
                    result = now.DayOfWeek == DayOfWeek.Monday;
                    break;
                case "Tuesday":
                    result = now.DayOfWeek == DayOfWeek.Tuesday;
                    break;
                case "Wednesday":
                    result = now.DayOfWeek == DayOfWeek.Wednesday;
                    break;
                case "Thursday":
                    result = now.DayOfWeek == DayOfWeek.Thursday;
                    break;
                case "Friday":
                    result = now.DayOfWeek == DayOfWeek.Friday;
                    break;
                case "Saturday":
                    result = now.DayOfWeek == DayOfWeek.Saturday;
                    break;
                default:
                    // An unknown interval leaves result false, so no update is started.
                    GFILog.LogError("Invalid update iterval: {0}", updateInterval);
                    break;
            }

            if (!result)
                return;

            //if day is good analyse the hour
            string strHour = settings.GetProperty("UpdateTime");
            int hour;
            if (!Int32.TryParse(strHour, out hour))
            {
                GFILog.LogError("Unable to convert update time value: {0}", strHour);
                return;
            }

            // Any hour at or after "UpdateTime" qualifies. With 14, the updater can start anywhere
            // from 14:00 to 23:59.
            result = now.Hour >= hour;
            if (!result)
                return;

            //check last check time
            DateTime lastCheck;
            // When "LastCheck" is missing or unparsable, lastCheck stays DateTime.MinValue, so the
            // date test below passes.
            DateTime.TryParse(settings.GetProperty("LastCheck"), out lastCheck);

            // Allows at most one start per calendar day, as long as the updater changes
            // "LastCheck". Nothing here writes that value.
            result = now.Date > lastCheck.Date;
            if (!result)
                return;

            //if day is right and hour is right then start update
            GFILog.LogInfo(">> Start the updater.");

            System.Diagnostics.Process process = new System.Diagnostics.Process();
            process.StartInfo.UseShellExecute = true;
            // update.exe is resolved relative to the directory of this assembly's module.
            process.StartInfo.WorkingDirectory = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
            process.StartInfo.FileName = System.IO.Path.Combine(process.StartInfo.WorkingDirectory, "update.exe");
            if (settings.GetProperty("InstallUpdatesAutomatically") == "1")
                process.StartInfo.Arguments = "-noui";
            else
                process.StartInfo.Arguments = "-autocheck -noui";
            process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            // Start does not wait for the process to exit, so the following log line runs while
            // the updater is still active. A failed start must not stop the deployment scan.
            try
            {
                process.Start();
            }
            catch (Exception ex)
            {
                GFILog.LogError("Failed to start the updater: {0}", ex.Message);
                return;
            }

            GFILog.LogInfo("<< Updater closed.");
        }

        public void ReportStatus()
        {
            // Reports only tasks still waiting in the queue. Running tasks have already been
            // dequeued and are skipped.
            lock (queueDeployments)
            {
                foreach (DeploymentTask item in queueDeployments)
                {
                    item.ReportStatus();
                }
            }
        }

        protected DeploymentTask AddDeployment(ESECCrmi.Computer computer)
        {
            if (stopSignaled)
                return null;

            // The duplicate check and the Add below take the lock separately. This method is only
            // called from Refresh, which holds crmiComputersLock.
            bool hasTask = false;
            lock (queueDeployments)
                hasTask = managedDeploymentsHash.ContainsKey(computer.ComputerGuid);

            if (hasTask == true)
                return null;

            string usr = "";
            string pass = "";
            bool inheritance = false;

            usr = computer.LoginUserName;
            pass = computer.LoginUserPassword;
            inheritance = computer.InheritLogonCredentials == "1";

            DeploymentTask task = new DeploymentTask();
            task.CrmiComputersLock = crmiComputersLock;
            task.CrmiComputers = crmiComputers;
            task.Canceled = false;
            task.ComputerId = computer.ComputerGuid;
            task.ComputerName = computer.ComputerName;
            task.PolicyId = computer.PolicyGuid;
            task.DeploymentType = (ESECCrmi.DeploymentHistory.DeploymentType)computer.DeploymentType;
            task.Status = DeploymentStatus.Waiting;
            task.InheritSecContext = inheritance;
            task.User = usr;
            task.Password = pass;
            task.TimeOut = deploymentTimeout;
            task.PreviouseExtraData = computer.ExtraData;

            task.StatusChanged += new DeploymentStatusHandler(task_StatusChanged);
            task.DeploymentFinished += new DeploymentFinishedDelegate(task_DeploymentFinished);
            task.ComputerUpdate += new ComputerUpdateDelegate(task_ComputerUpdate);
            task.ComputerDeployed += new ComputerUpdateDelegate(task_ComputerDeployed);

            // Sends the Waiting status before the task is visible in the queue.
            OnStatus(ESECCrmi.DeploymentHistory.StatusType.Waiting, task, "", -1);

            lock (queueDeployments)
            {
                queueDeployments.Enqueue(task);
                managedDeploymentsHash.Add(task.ComputerId, task);
            }

            return task;
        }

        protected void StartDeployments()
        {
            lock (queueDeployments)
            {
                // The server address is saved only when something is queued. When "manualIPConfig"
                // is "1", the configured address is left as it is.
                if (queueDeployments.Count > 0)
                {
                    //save server ip
                    AdvancedSettings settings = new AdvancedSettings();
                    settings.Begin();

                    bool isCommited = false;
                    if (settings.GetProperty("manualIPConfig") != "1")
                    {
                        string ipAddr = GetIpAddress();
                        if (!string.IsNullOrEmpty(ipAddr))
                        {
                            GFILog.LogInfo("Saving advanced settings...");

                            settings.SetProperty("mainIP", ipAddr);
                            settings.Commit();
                            isCommited = true;
                        }
                    }

                    // Every Begin ends in either Commit or Cancel.
                    if (!isCommited)
                        settings.Cancel();
                }

                try
                {
                    // Starts tasks until countDeployments plus the number started reaches
                    // maxDeployments. Example: with 18 running and a limit of 20, two are started.
                    for (int i = countDeployments; i < maxDeployments; i++)
                    {
                        if (stopSignaled)
                            return;

                        // Dequeue on an empty queue throws InvalidOperationException. The catch
                        // below uses that to end the loop.
                        DeploymentTask task = queueDeployments.Dequeue();

                        GFILog.LogInfo("Start deployment {0} ", task.ComputerName);
                        ThreadPool.QueueUserWorkItem(new WaitCallback(task.Execute));
                        Interlocked.Increment(ref countDeployments);
                    }
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        public void WaitToStop()
        {
            // This static flag also stops every other manager instance and prevents new tasks from
            // being queued or started.
            stopSignaled = true;

            //stop deployments
            lock (queueDeployments)
            {
                foreach (KeyValuePair<string, DeploymentTask> pair in managedDeploymentsHash)
                {
                    pair.Value.SignalStop();
                }
            }

            //wait deployment
            while (countDeployments > 0)
            {
                GFILog.LogInfo("Waiting for the deployments to finish. Remaining deployment {0}", countDeployments);
                Thread.Sleep(200);
            }
        }

        #region Events
        private void OnStatus(ESECCrmi.DeploymentHistory.StatusType type, DeploymentTask task, string message, int progress)
        {
            if (StatusChanged != null)
                StatusChanged(this, new DeploymentStatusArgs(type, task.Status, message, task.ComputerId, task.ComputerName, progress, task.DeploymentType));
        }

        private void task_StatusChanged(Object sender, DeploymentStatusArgs e)
        {
            if (StatusChanged != null)
                StatusChanged(this, e);
        }

        private void task_DeploymentFinished(DeploymentTask task)
        {
            // DeploymentFinished is raised to listeners only for success results. The cleanup
            // below runs for every result.
            if (task.Status == DeploymentStatus.Success || task.Status == DeploymentStatus.SuccessAfterReboot)
                if (DeploymentFinished != null)
                    DeploymentFinished(task);

            lock (queueDeployments)
            {
                managedDeploymentsHash.Remove(task.ComputerId);
            }

            // Frees a slot before StartDeployments so a waiting task can take it.
            Interlocked.Decrement(ref countDeployments);

            //try to start more deployments
            StartDeployments();
        }

        private void task_ComputerUpdate(bool removed, Computer computer, DeploymentHistory.DeploymentType deploymentType)
        {
            if (ComputerUpdate != null)
                ComputerUpdate(removed, computer, deploymentType);
        }

        private void task_ComputerDeployed(bool removed, Computer computer, DeploymentHistory.DeploymentType deploymentType)
        {
            if (ComputerDeployed != null)
                ComputerDeployed(removed, computer, deploymentType);
        }
        #endregion

        #region helpers 
        private string GetIpAddress()
        {
            string ip = "";

            //get machine ip
            System.Net.IPHostEntry hostEntry = System.Net.Dns.GetHostEntry(Environment.MachineName);
            if (hostEntry.AddressList.Length > 0)
            {
                foreach (System.Net.IPAddress ipaddress in hostEntry.AddressList)
                {
                    // Only IPv4 addresses are used. Without one, an empty string is returned and
                    // nothing is saved.
                    if (ipaddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        ip = ipaddress.ToString();
                        break;
                    }
                }
            }

            return ip;
        }
        #endregion
    }
}
