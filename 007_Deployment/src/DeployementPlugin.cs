/*
 * Hosts the DeploymentManager inside the plugin framework. Initialize registers protocols, loads
 * localized activity messages and wires the manager's events to handlers. Those handlers forward
 * data to other plugins through SendData and record history. The computers list and its lock are
 * obtained as shared objects so other plugins use the same instances. A three-second timer drives
 * manager.Refresh, with timerLock and stopping coordinating timer callbacks and shutdown. UIStart
 * requests make the manager report status, and Uninitialize stops the timer before waiting for
 * running tasks.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Timers;
using OpCommon;
using DeploymentComm;
using ESECCrmi;
using GfiLogging;

namespace Deployment
{
    /// <summary>
    /// Used to deploy agent remotely to client PCs.
    /// </summary>
    public class DeployementPlugin : PluginBase, IPlugin
    {
        /// <summary>
        /// This System.Timers timer raises Elapsed on thread-pool threads, so a callback can run
        /// while Uninitialize is executing.
        /// </summary>
        private Timer timerRefresh;
        private readonly object timerLock = new object();
        /// <summary>
        /// Read and written only under timerLock; when true, callbacks neither refresh nor
        /// re-enable the timer.
        /// </summary>
        private bool stopping;
        private DeploymentManager manager;

        /// <summary>
        /// Also serves as the lock that serializes history writes in manager_StatusChanged.
        /// </summary>
        private ESECCrmi.DeploymentHistory.Deployment crmiDeployment;

        /// <summary>
        /// These format strings take the computer name as {0} and are filled in by
        /// FormatComputerMessageString.
        /// </summary>
        private string agentInstalledMessage;
        private string agentUpdatedMessage;
        private string agentUninstalledMessage;

        public override bool Initialize(OpCommon.IServiceProvider serviceProvider, List<string> usedProtocols)
        {
            base.Initialize(serviceProvider, usedProtocols);

            crmiDeployment = new ESECCrmi.DeploymentHistory.Deployment();
            
            GFILog.LogInfo("Initializing...");

            // protocols used
            usedProtocols.Add("Deployment");
            usedProtocols.Add("UIStart");
            usedProtocols.Add("UIStop");

            // get common info for the agent
            ESECCrmi.ModuleStrings moduleStrings = new ESECCrmi.ModuleStrings();
            // The message strings are looked up under the AutoProtect module, not this plugin's
            // own.
            moduleStrings.SetModule("AutoProtect");

            agentInstalledMessage = moduleStrings.GetString("IDS_MessageAgentInstalled");
            agentUpdatedMessage = moduleStrings.GetString("IDS_MessageAgentUpdated");
            agentUninstalledMessage = moduleStrings.GetString("IDS_MessageAgentUninstalled");
            
            // start the deployment manager
            manager = new DeploymentManager();
            // All handlers are attached before the timer starts, so events raised by the first
            // Refresh reach them.
            manager.StatusChanged += new DeploymentStatusHandler(this.manager_StatusChanged);
            manager.ComputerUpdate += new ComputerUpdateDelegate(this.manager_ComputerUpdate);
            manager.ComputerDeployed += new ComputerUpdateDelegate(this.manager_ComputerDeployed);
            manager.DeploymentFinished += new DeploymentFinishedDelegate(this.manager_DeploymentFinished);

            // setup the deployment manager with common computers information
            object crmiComputersLock = GetCrmiComputersLock();
            // The lock is assigned before the list so the manager holds both of the shared
            // instances.
            manager.CrmiComputersLock = crmiComputersLock;
            manager.CrmiComputers = this.GetCrmiComputers(crmiComputersLock);

            // start the reporting timer
            lock (timerLock)
            {
                // Cleared in case a previous Uninitialize left it set.
                stopping = false;
            }
            // The interval is 3000 ms, and each tick calls manager.Refresh through
            // timerRefresh_Elapsed.
            timerRefresh = new Timer(3000);
            timerRefresh.Enabled = true;
            timerRefresh.Elapsed += new ElapsedEventHandler(this.timerRefresh_Elapsed);
           
            GFILog.LogInfo("Initialized.");

            return true;
        }

        public override object ProcessData(string protocolName, object protocol)
        {
            base.ProcessData(protocolName, protocol);

            GFILog.LogInfo(">>");

            // Only UIStart triggers work. Any other protocol, including UIStop and Deployment,
            // simply returns true.
            if (String.Compare(protocolName, "UIStart") == 0)
            {
                GFILog.LogInfo("Reporting status...");
                manager.ReportStatus();
                GFILog.LogInfo("Status reported.");
            }

            GFILog.LogInfo("<<");

            return true;
        }

        /// <summary>
        /// Setting stopping and stopping the timer under timerLock means a callback already in
        /// Refresh will not re-enable the timer when it finishes. WaitToStop then blocks until the
        /// running tasks end.
        /// </summary>
        public override void Uninitialize()
        {
            GFILog.LogInfo("Uninitializing...");

            // stop the reporting timer
            lock (timerLock)
            {
                stopping = true;
                timerRefresh.Stop();
            }

            base.Uninitialize();

            // no more refreshes: a new manager (a restarted host) clears the static stop signal
            timerRefresh.Close();

            // wait for all the deployment task to finish
            manager.WaitToStop();

            GFILog.LogInfo("Uninitialized.");
        }

        public override string PluginName
        {
            get { return "OpDeployment"; }
        }

        #region Protected methods

        /// <summary>
        /// Fetches the lock shared between plugins, or creates and publishes one when no plugin has
        /// stored it yet.
        /// </summary>
        private object GetCrmiComputersLock()
        {
            // get the lock object required to lock the CRMI computers;
            // it is shared using the AutoProtect plugin
            object crmiComputersLock = SendData("GetSharedObject", "CrmiComputersLock");

            // if the shared lock doesn't exists, get it created and store it
            if (crmiComputersLock == null)
            {
                crmiComputersLock = new object();
                SendData("SetSharedObject", new KeyValuePair<string, object>("CrmiComputersLock", crmiComputersLock));
            }

            return crmiComputersLock;
        }

        /// <summary>
        /// Under the shared lock it gets the computers list, or creates and publishes it. Every
        /// plugin that goes through this lock therefore ends up with one Computers instance per
        /// service session.
        /// </summary>
        private Computers GetCrmiComputers(object crmiComputersLock)
        {
            Computers crmiComputers = null;

            // this ensures all the client devices are created only once ( per service session )
            // so they should survive a OpComieditor startup;
            // creates a list with all the devices that are distributed 
            lock (crmiComputersLock)
            {
                // see if we have the list created
                crmiComputers = (Computers)SendData("GetSharedObject", "CrmiComputers");

                // if there is no list created, we need to build one
                if (crmiComputers == null)
                {
                    // create the list
                    crmiComputers = new Computers("AutoProtect.AutoProtectPlugin.GetCrmiComputers");

                    // create shared variable in other plugins
                    SendData("SetSharedObject", new KeyValuePair<string, object>("CrmiComputers", crmiComputers));
                }
            }
            
            return crmiComputers;
        }
        
        #endregion

        #region Private methods

        /// <summary>
        /// Every status is forwarded to listeners. Only final statuses with a non-empty message are
        /// stored, so InProgress updates and empty messages never reach the history.
        /// </summary>
        private void manager_StatusChanged(object sender, DeploymentStatusArgs e)
        {
            GFILog.LogInfo("Send status message...");
            SendData("DeploymentEvent", e, true);
            GFILog.LogInfo("Status sent.");

            // see if we need to write this in the database
            if (e.Type != ESECCrmi.DeploymentHistory.StatusType.InProgress && e.Message.Length > 0)
            {
                GFILog.LogInfo("Save status");

                ESECCrmi.DeploymentHistory.DeploymentEntry status = new ESECCrmi.DeploymentHistory.DeploymentEntry();
                status.Computer = e.ComputerName;
                // ToOADate stores the timestamp as an OLE Automation date, a double counting days.
                status.DeploymentDate = e.Timestamp.ToOADate();
                status.DeploymentMessage = e.Message;
                status.DeploymentType = e.DeploymentType;
                status.StatusType = e.Type;

                // Reloading inside the lock before inserting keeps concurrent status events from
                // writing over each other's view of the history.
                lock (crmiDeployment)
                {
                    crmiDeployment.Reload();
                    crmiDeployment.InsertEntry(status);
                }

                GFILog.LogInfo("Save done");
            }
        }

        /// <summary>
        /// removed selects DeleteComputerEvent; otherwise UpdateComputerEvent is sent.
        /// </summary>
        private void manager_ComputerUpdate(bool removed, ESECCrmi.Computer computer, ESECCrmi.DeploymentHistory.DeploymentType deploymentType)
        {
            if (removed)
            {
                SendData("DeleteComputerEvent", computer);
            }
            else
            {
                SendData("UpdateComputerEvent", computer);
            }
        }

        /// <summary>
        /// Deployed-event notices go out only for computers that were not removed. Deployment types
        /// outside the three handled ones return before the success event and activity entry are
        /// written.
        /// </summary>
        private void manager_ComputerDeployed(bool removed, ESECCrmi.Computer computer, ESECCrmi.DeploymentHistory.DeploymentType deploymentType)
        {
            if (!removed)
            {
                SendData("ComputerDeployedEvent", computer);
            }

            // add entry to computer tracking history
            DeploymentResult deploymentResult = new DeploymentResult();
            switch (deploymentType)
            {
                case ESECCrmi.DeploymentHistory.DeploymentType.AddAgent:
                    {
                        deploymentResult.type = DeploymentResultType.Install;
                        break;
                    }
                case ESECCrmi.DeploymentHistory.DeploymentType.RemoveAgent:
                    {
                        deploymentResult.type = DeploymentResultType.Uninstall;
                        break;
                    }
                case ESECCrmi.DeploymentHistory.DeploymentType.UpdateAgent:
                    {
                        deploymentResult.type = DeploymentResultType.Update;
                        break;
                    }
                default:
                    {
                        return;
                    }
            }

            deploymentResult.data = computer;
            SendData("DeploymentSuccessEvent", deploymentResult);

            // add entry to system tracking history
            ESECCrmi.ComputerActivityHistory sysActivityHistory = new ESECCrmi.ComputerActivityHistory();
            ESECCrmi.ComputerActivityEntry ent = new ESECCrmi.ComputerActivityEntry(FormatComputerMessageString(deploymentType, computer.ComputerName), DateTime.Now.ToOADate());
            // The activity entry is written between Begin and Commit on a fresh history object.
            sysActivityHistory.Begin();
            sysActivityHistory.InsertEntry(ent);
            sysActivityHistory.Commit();
        }

        /// <summary>
        /// The timer is disabled while Refresh runs, so a refresh longer than three seconds does
        /// not overlap the next tick. It is re-enabled only if shutdown has not started meanwhile.
        /// </summary>
        private void timerRefresh_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock (timerLock)
            {
                if (stopping)
                {
                    return;
                }
                timerRefresh.Enabled = false;
            }
            manager.Refresh(this);
            lock (timerLock)
            {
                if (!stopping)
                {
                    timerRefresh.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Reports a finished task as Completed at progress 100 with the task's own status and
        /// message. A SendData failure is logged and dropped.
        /// </summary>
        private void manager_DeploymentFinished(DeploymentTask task)
        {
            DeploymentStatusArgs status = new DeploymentStatusArgs(ESECCrmi.DeploymentHistory.StatusType.Completed, task.Status, task.ResultMessage, task.ComputerId, task.ComputerName, 100, task.DeploymentType);
 
            try
            {
                SendData("DeploymentResult", status);
            }
            catch (Exception ex)
            {
                GFILog.LogInfo("AutoProtect plugin not loaded yet.", ex.Message);
                return;
            }
        }

        /// <summary>
        /// Types other than the three handled ones give an empty string.
        /// </summary>
        private string FormatComputerMessageString(ESECCrmi.DeploymentHistory.DeploymentType deploymentType, string computerName)
        {
            string message = "";
            switch (deploymentType)
            {
                case ESECCrmi.DeploymentHistory.DeploymentType.AddAgent:
                    {
                        message += String.Format(agentInstalledMessage, computerName);
                        break;
                    }
                case ESECCrmi.DeploymentHistory.DeploymentType.UpdateAgent:
                    {
                        message += String.Format(agentUpdatedMessage, computerName);
                        break;
                    }
                case ESECCrmi.DeploymentHistory.DeploymentType.RemoveAgent:
                    {
                        message += String.Format(agentUninstalledMessage, computerName);
                        break;
                    }
            }

            return message;
        }

        #endregion
    }
}
