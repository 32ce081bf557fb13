/*
 * Runs the auto-protect logic as a plugin. Initialize subscribes to the DeploymentResult protocol,
 * builds a ProtectionManager and sends its alert and discovery-status events back out through
 * SendData. The manager's computer collection and its lock are fetched from the shared-object
 * store, or stored there first, so every holder uses the same instances. A three-second timer
 * drives manager.Refresh, and incoming deployment results go to the manager only when it asks for
 * them.
 */
using System.Collections.Generic;
using OpCommon;
using LandetroLogging;
using ESECCrmi;
using ESECCrmi.Settings;
using DeploymentComm;
using System.Timers;
using System.Threading;
using System;

namespace AutoProtect
{
    public class AutoProtectPlugin: PluginBase, IPlugin
    {
        // timer
        private System.Timers.Timer timerRefresh;

        // logic
        private ProtectionManager manager;

        // computer activity
        private ComputerActivityHistory crmiComputerActivity;

        #region IPluginInterface Members

        public override bool Initialize(OpCommon.IServiceProvider serviceProvider, List<string> usedProtocols)
        {
            // call the base
            base.Initialize(serviceProvider, usedProtocols);

            this.crmiComputerActivity = new ComputerActivityHistory();

            LANDETROLog.LogInfo("Initializing...");

            // asking for the protocol Deployment results
            usedProtocols.Add("DeploymentResult");

            manager = new ProtectionManager();
            manager.SendAlertMessage += new SendAlertMessageHandler(manager_SendAlertMessage);
            manager.SendDiscoveryStatus += new SendDiscoveryStatusHandler(manager_SendDiscoveryStatus);

            // manage shared objects
            object crmiComputersLock = GetCrmiComputersLock();
            // The lock is obtained first because GetCrmiComputers locks on it while looking up or
            // creating the shared collection. The manager is given the same lock object.
            manager.CrmiComputersLock = crmiComputersLock;
            manager.CrmiComputers = GetCrmiComputers(crmiComputersLock);

            // discovery progress monitor override
            AutoProtectSettings settings = new AutoProtectSettings();
            // Changes are applied between Begin and Commit. Here the discovery-running flag is
            // reset to "0" on every start-up, and the scan request below is reset to Rejected.
            settings.Begin();
            settings.SetProperty("DiscoveryRunning", "0");
            settings.Commit();

            Scan scanSettings = new Scan();
            scanSettings.Begin();
            scanSettings.ScanRequest = Scan.ScanningState.Rejected;
            scanSettings.Commit();

            timerRefresh = new System.Timers.Timer(3000);
            timerRefresh.Enabled = true;
            timerRefresh.Elapsed += new ElapsedEventHandler(timerRefresh_Elapsed);

            LANDETROLog.LogInfo("Initialized.");

            return true;
        }

        public override object ProcessData(string protocolName, object protocol)
        {
            base.ProcessData(protocolName, protocol);

            LANDETROLog.LogInfo(">> Protocol {0} received", protocolName);

            switch (protocolName)
            {
                case "DeploymentResult":
                    // Results are ignored unless the manager reports that it is checking them.
                    if (manager.CheckDeploymentResults)
                    {
                        // deployment result
                        AnalyzeDeploymentStatus(protocol);
                    }
                    break;
            }


            LANDETROLog.LogInfo("<<");

            return null;
        }

        private void AnalyzeDeploymentStatus(object protocol)
        {
            // The cast throws if a DeploymentResult payload is not a DeploymentStatusArgs.
            DeploymentStatusArgs argsStatus = (DeploymentStatusArgs)protocol;
            manager.SetNewDiscoveredComputerStatus(argsStatus.ComputerName, argsStatus.Status, argsStatus.Message);
        }
        #endregion

        public override void Uninitialize()
        {
            LANDETROLog.LogInfo("Uninitializing...");
         
            base.Uninitialize();

            // The timer is stopped and released before the manager stops, so no new tick calls Refresh.
            timerRefresh.Elapsed -= new ElapsedEventHandler(timerRefresh_Elapsed);
            timerRefresh.Stop();
            timerRefresh.Dispose();
            // Called last, so Uninitialize returns only after the manager has stopped.
            manager.WaitToStop();

            LANDETROLog.LogInfo("Uninitialized.");
        }

        public override string PluginName
        {
            get { return "OpAutoProtect"; }
        }

        private object GetCrmiComputersLock()
        {
            // Get-or-create: if no lock is stored under this key, a new object is stored, and
            // later callers receive that same object.
            object crmiComputersLock = base.SendData("GetSharedObject", "CrmiComputersLock");
            if (crmiComputersLock == null)
            {
                crmiComputersLock = new object();
                base.SendData("SetSharedObject", new KeyValuePair<string, object>("CrmiComputersLock", crmiComputersLock));
            }
            return crmiComputersLock;
        }
        private Computers GetCrmiComputers(object crmiComputersLock)
        {
            Computers cp;
            // Lookup and creation run under the shared lock, so two callers that take this lock
            // can't both create a collection.
            lock (crmiComputersLock)
            {
                cp = (Computers)base.SendData("GetSharedObject", "CrmiComputers");
                if (cp == null)
                {
                    cp = new Computers("AutoProtect.AutoProtectPlugin.GetCrmiComputers");
                    base.SendData("SetSharedObject", new KeyValuePair<string, object>("CrmiComputers", cp));
                }
            }
            return cp;
        }

        #region Event processing

        private void timerRefresh_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Disabling stops further ticks while Refresh runs, so refreshes from this timer don't
            // overlap. Re-enabling restarts the 3000 ms interval, so the next tick comes three
            // seconds after Refresh returns.
            timerRefresh.Enabled = false;

            manager.Refresh();

            timerRefresh.Enabled = true;
        }

        private void manager_SendAlertMessage(string message)
        {
            this.SendData("DiscoveryAlertEvent", message);
        }
        private void manager_SendDiscoveryStatus(OpCommon.DiscoveryEntry discoveryStatus)
        {
            this.SendData("DiscoveryStatusEvent", discoveryStatus);
        }

        #endregion
    }
}
