/*
 * Relays events handed to this plugin by the host to every registered UI console over .NET
 * remoting, and keeps two stores shared with other plugins (computers and beeps) up to date.
 * Initialize registers the protocol names, gets the shared locks and objects through SendData,
 * corrects policy guids, then opens an IPC channel on which consoles call OnUIEvent to add or
 * remove their callback URL. ProcessData switches on the protocol name; most cases pass the
 * payload to NotifyAllUIs, which calls each listed UI and drops those that fail with a
 * RemotingException. The lists and locks are created in Initialize, so it must run before
 * ProcessData, and Uninitialize closes the channel.
 */
using Microsoft.Win32;

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Security.Principal;
using System.Threading;

using DeploymentComm;
using Remote;
using ESECCrmi;
using GfiLogging;
using OpCommon;

namespace OpStatusMonitor
{
    /// <summary>
    /// Plugin that overrides PluginName, Initialize, ProcessData and Uninitialize of PluginBase and
    /// talks back to the host only through SendData.
    /// </summary>
    public class StatusMonitorPlugin : PluginBase
    {
        string Name = "OpStatusMonitor";
        /// <summary>
        /// Window in which a repeated beep from the same computer is dropped: with a stored beep at
        /// 10:00:00, a new one at 10:00:15 is ignored and one at 10:00:25 is processed.
        /// </summary>
        private const int BeepVerifySeconds = 20;

        // Remoting Objects
        private TransferClass		ui_Transfer		= null;
        /// <summary>
        /// Server-side object marshaled by StartListen; UI calls on it raise eventServerCall, which
        /// is wired to OnUIEvent.
        /// </summary>
        private TransferClass		op_Transfer		= null;
        /// <summary>
        /// ObjRef returned by RemotingServices.Marshal; it is kept so StopListen can release it.
        /// </summary>
        private ObjRef				op_Service		= null;
        /// <summary>
        /// IPC channel registered by StartListen and unregistered by StopListen; all three remoting
        /// fields are nulled there.
        /// </summary>
        private IpcChannel			op_Channel		= null;
        
        /// <summary>
        /// Callback URLs of connected UIs, as sent in the UIStart data; each one is passed to
        /// Activator.GetObject when notifying.
        /// </summary>
        private List<string>        activeUIList = null;
        /// <summary>
        /// UIs that failed during one NotifyAllUIs pass; they are removed from activeUIList
        /// afterwards because the list cannot change while it is being enumerated.
        /// </summary>
        private List<string>        removeUIList = null;
        
        private BeeperHandler       beeperHandler = null;
        
        /// <summary>
        /// Guards both UI lists; every method that changes them takes it with Monitor.TryEnter and
        /// a 10 second limit.
        /// </summary>
        internal object             activeUiListSynchrObj;

        /// <summary>
        /// Lock objects come from the host's shared-object store, so any other plugin that uses the
        /// same names locks the very same instance.
        /// </summary>
        private object              crmiComputersLock = null;
        private object              crmiBeepingLock = null;
        /// <summary>
        /// Shared stores used in Begin/Commit or Begin/Cancel sessions, always inside the matching
        /// lock in this class.
        /// </summary>
        private Computers           crmiComputers = null;
        private Beeping             crmiBeeping = null;

        public override string PluginName
        {
            get { return Name; }
        }

        /// <summary>
        /// Calls base.Initialize first, then adds every protocol name this plugin handles;
        /// ProcessData's switch has a case for each of them.
        /// </summary>
        public override bool Initialize(OpCommon.IServiceProvider serviceProvider, List<string> usedProtocols)
        {
            base.Initialize(serviceProvider, usedProtocols);

            GfiLogging.GFILog.LogInfo("Status monitor plugin Initialization...");

            usedProtocols.Add("InsertAgentLogs");
            usedProtocols.Add("AgentStatus");
            usedProtocols.Add("BeeperEvent");
            usedProtocols.Add("DeploymentEvent");
            usedProtocols.Add("AddComputerEvent");
            usedProtocols.Add("UpdateComputerEvent");
            usedProtocols.Add("DeleteComputerEvent");
            usedProtocols.Add("InvalidLicense");
            usedProtocols.Add("ComputerDeployedEvent");
            usedProtocols.Add("DiscoveryStatusEvent");
            usedProtocols.Add("DiscoveryAlertEvent");
            usedProtocols.Add("DeploymentSuccessEvent");
            usedProtocols.Add("Rollover");
            usedProtocols.Add("Updates");
            usedProtocols.Add("UpdatesInstalled");
            usedProtocols.Add("UpdatesAvailable");

            // The lists and their lock must exist before StartListen, because a UI may call
            // OnUIEvent as soon as the channel is open.
            activeUIList = new List<string>();
            removeUIList = new List<string>();
            activeUiListSynchrObj = new object();

            beeperHandler = new BeeperHandler();
            // The beeper handler can itself push messages to the consoles through NotifyAllUIs.
            beeperHandler.eventUIMessageSend += new BeeperHandler.delegateUIMessageSend(NotifyAllUIs);

            // Create CrmiComputers
            crmiComputersLock = GetSharedLock("CrmiComputersLock");
            // The lock is fetched first because GetSharedObject locks on it while it checks for
            // and possibly creates the shared object.
            crmiComputers = (Computers)GetSharedObject("CrmiComputers", crmiComputersLock);
            beeperHandler.CrmiComputersLock = crmiComputersLock;
            beeperHandler.CrmiComputers = crmiComputers;

            // Create CrmiBeeping
            crmiBeepingLock = GetSharedLock("CrmiBeepingLock");
            crmiBeeping = (Beeping)GetSharedObject("CrmiBeeping", crmiBeepingLock);
            beeperHandler.CrmiBeepingLock = crmiBeepingLock;
            beeperHandler.CrmiBeeping = crmiBeeping;

            // Runs after crmiComputers is set, since it updates computers whose policy guid is
            // corrected.
            FixPolicyGuids();
            
            // Listening starts last; StartListen logs its own errors, so Initialize returns true
            // either way.
            StartListen();

            return true;
        }

        /// <summary>
        /// Returns null in every case except Rollover, which returns whether any UI was connected.
        /// A wrong payload type throws InvalidCastException, which is caught and logged, so nothing
        /// reaches the caller.
        /// </summary>
        public override object ProcessData(string protocolName, object protocol)
        {
            try
            {
                GFILog.LogInfo("ProcessData received!");
                switch (protocolName)
                {
                    case "InsertAgentLogs":
                        GFILog.LogEntry(GFILogType.Debug, "Agent log event.");
                        List<AgentLogsEntry> logList = (List<AgentLogsEntry>)protocol;
                        NotifyAllUIs(protocolName, logList);
                        break;

                    case "AgentStatus":
                        GFILog.LogEntry(GFILogType.Debug, "Agent status event.");
                        List<AgentStatusEntry> statusList = (List<AgentStatusEntry>)protocol;
                        NotifyAllUIs(protocolName, statusList);
                        break;

                    case "BeeperEvent":
                        GFILog.LogEntry(GFILogType.Debug, "Beeper event.");
                        BeeperData beepData = (BeeperData)protocol;
                        // The beep is stamped with the server's local time as an OLE Automation
                        // date before it is logged and stored.
                        beepData.LastUpdateTime = DateTime.Now.ToOADate();

                        GFILog.LogInfo("ComputerGuid={0}, compname={1}", beepData.ComputerGUID, beepData.ComputerName);
                        GFILog.LogInfo("lastupdate={0}, policychk={1}, policyguid={2}", beepData.LastUpdateTime, beepData.PolicyCheckSum, beepData.PolicyGUID);

                        string PingTime;
                        // Only a read, so the session is cancelled rather than committed.
                        lock (crmiBeepingLock)
                        {
                            crmiBeeping.Begin();
                            PingTime = crmiBeeping.GetBeep(beepData.ComputerGUID);
                            crmiBeeping.Cancel();
                        }

                        // An empty string means no beep is recorded for this computer, so the time
                        // check is skipped.
                        if (PingTime != "")
                        {
                            // The stored value is an OLE Automation date written as text, for
                            // example "45000.5" for noon; ComputerDeployedEvent writes it in en-US
                            // format.
                            DateTime pingDateTime = DateTime.FromOADate(Utils.SafeConvertToDouble(PingTime));
                            // Both bounds must hold, so a stored time in the future does not
                            // suppress the beep and neither does one older than BeepVerifySeconds.
                            if (pingDateTime < DateTime.Now && pingDateTime.AddSeconds(BeepVerifySeconds) > DateTime.Now)
                            {
                                GFILog.LogInfo("Last beep from this computer was received less than {0} seconds ago! Beep will be ignored!", BeepVerifySeconds);
                                // Leaves the switch, so the duplicate is neither passed to the
                                // handler nor sent to the UIs, and null is returned.
                                break;
                            }
                        }

                        // First process the new beep
                        beeperHandler.AddBeep(beepData);

                        // Notify all UIs
                        NotifyAllUIs(protocolName, beepData);
                        break;

                    case "DeploymentEvent":
                        GFILog.LogEntry(GFILogType.Debug, "Deployment event.");

                        DeploymentStatusArgs openStatusArgs = (DeploymentStatusArgs)protocol;

                        NotifyAllUIs(protocolName, openStatusArgs);
                        break;

                    case "AddComputerEvent":
                    case "UpdateComputerEvent":
                    case "DeleteComputerEvent":
                        GFILog.LogEntry(GFILogType.Debug, protocolName);
                        NotifyAllUIs(protocolName, protocol);
                        break;

                    case "InvalidLicense":
                        GFILog.LogEntry(GFILogType.Debug, "Invalid license event.");
                        InvalidLicense invalidLicense = (InvalidLicense)protocol;
                        // No direct UI notification here; the handler only records the computer
                        // guid.
                        beeperHandler.AddInvalidLicenseNotification(invalidLicense.ComputerGuid);
                        break;

                    case "ComputerDeployedEvent":
                        GFILog.LogEntry(GFILogType.Debug, "Computer deploy event.");
                        Computer compDep = (Computer)protocol;

                        // Remove any possible notifications for this computer
                        beeperHandler.RemoveComputerFromBeeps(compDep.ComputerGuid);

                        GFILog.LogEntry(GFILogType.Debug, "Computer deploy event on: {0}", compDep.ComputerName);
                        lock (crmiBeepingLock)
                        {
                            crmiBeeping.Begin();
                            // AddBeep to crmiBeeping class, to mark this computer as 'recently beeped'.
                            if (crmiBeeping.SetBeep(compDep.ComputerGuid, DateTime.Now.ToOADate().ToString(new System.Globalization.CultureInfo("en-US"))))
                                crmiBeeping.Commit();
                            else
                                crmiBeeping.Cancel();
                        }
                        // The beeping lock is released before the computers lock is taken, so this
                        // case never holds both at once.
                        lock (crmiComputersLock)
                        {
                            crmiComputers.Begin("OpStatusMonitor.StatusMonitorPlugIn.ProcessData - ComputerDeployedEvent");
                            crmiComputers.UpdateComputer(compDep);
                            crmiComputers.Commit();
                        }

                        GFILog.LogEntry(GFILogType.Debug, "Computer '{0}' has been updated as deployment complete.", compDep.ComputerName );
                        break;

                    case "DiscoveryAlertEvent":
                    case "DiscoveryStatusEvent":
                        GFILog.LogInfo(protocolName);
                        NotifyAllUIs(protocolName, protocol);
                        break;

                    case "DeploymentSuccessEvent":
                        GFILog.LogInfo(protocolName);
                        NotifyAllUIs(protocolName, protocol);
                        break;

                    case "Rollover":
                        GFILog.LogInfo(protocolName);
                        // The return value tells the caller whether any UI was connected to
                        // receive the rollover.
                        if (activeUIList.Count > 0)
                        {
                            NotifyAllUIs(protocolName, protocol);
                            return true;
                        }
                        return false;

                    case "Updates":
                        GFILog.LogInfo(protocolName);
                        NotifyAllUIs(protocolName, protocol);
                        break;

                    case "UpdatesInstalled":
                        GFILog.LogInfo(protocolName);
                        NotifyAllUIs(protocolName, protocol);
                        break;

                    case "UpdatesAvailable":
                        GFILog.LogInfo(protocolName);
                        NotifyAllUIs(protocolName, protocol);
                        break;

                    default:
                        GFILog.LogEntry(GFILogType.Error, "Unknown protocol name: {0}", protocolName);
                        break;
                }
            }
            catch (Exception ex)
            {
                GFILog.LogEntry(GFILogType.Error, "Unknown exception in ProcessData: {0}", ex.Message);
            }

            return null;
        }		
      
		public override void Uninitialize()
		{
			base.Uninitialize ();

			GFILog.LogEntry(GFILogType.Debug, ">> Uninitialize OpStatusMonitor.");

			StopListen();
			
			GFILog.LogEntry(GFILogType.Debug, ">> OPStatusMonitor uninitialized.");
		}

        /// <summary>
        /// Fetch-or-create: if the host has no object under lockName, a fresh object is stored
        /// there so later callers get the same instance.
        /// </summary>
        private object GetSharedLock(string lockName)
        {
            // Get shared lock
            object compShared = SendData("GetSharedObject", lockName);
            if (compShared == null)
            {
                compShared = new Object();
                SendData("SetSharedObject", new KeyValuePair<string, object>(lockName, compShared));
            }
            return compShared;
        }

        /// <summary>
        /// Same fetch-or-create pattern as GetSharedLock, but done under sharedLock; only the names
        /// CrmiComputers and CrmiBeeping create an object.
        /// </summary>
        private object GetSharedObject(string objectName, object sharedLock)
        {
            object sharedObject;
            
            lock (sharedLock)
            {
                sharedObject = SendData("GetSharedObject", objectName);
                if (sharedObject == null)
                {
                    // Status Monitor creates a shared Computers. This can be used by OpStausMonitor and OpAutoProtect.
                    if (objectName == "CrmiComputers")
                        sharedObject = new Computers("AutoProtect.AutoProtectPlugin.GetCrmiComputers");
                    if (objectName == "CrmiBeeping")
                        sharedObject = new Beeping();
                    SendData("SetSharedObject", new KeyValuePair<string, object>(objectName, sharedObject));
                }
            }
            return sharedObject;
        }

		/// <summary>
		/// Opens the IPC endpoint where UIs register; any failure is logged at debug level and the
		/// plugin runs without listening.
		/// </summary>
		private void StartListen()
		{
			try
			{                
                System.Collections.IDictionary channelOptions = new System.Collections.Hashtable();

                channelOptions["name"] = "ESEC4StatusMonitorOperationalRemotingService";
                channelOptions["portName"] = "SMOperationalRemotingPort";
                // Not exclusive, so another process may also open the same port name.
                channelOptions["exclusiveAddressUse"] = false;

                // Define Channel to allow passing client credential information in the bi-directional process.
                channelOptions["tokenImpersonationLevel"] = TokenImpersonationLevel.Impersonation;
                // Version and strict-binding checks are turned off for the types exchanged over
                // the channel.
                channelOptions["includeVersions"] = false;
                channelOptions["strictBinding"] = false;
                channelOptions["secure"] = true;

                // Only the administrators (the consoles' users and the service's own account) may connect.
                string groupName = (new System.Security.Principal.SecurityIdentifier("S-1-5-32-544")).Translate(typeof(System.Security.Principal.NTAccount)).ToString();
                channelOptions["authorizedGroup"] = groupName;

                // Null sink providers make the channel use its default formatters.
                op_Channel = new IpcChannel(channelOptions, null, null);
                ChannelServices.RegisterChannel(op_Channel, false);

                op_Transfer = new TransferClass();

                op_Service = RemotingServices.Marshal(op_Transfer, "ESEC4StatusMonitorOperationalRemotingService");
                op_Transfer.eventServerCall += new TransferClass.delegateServerCall(OnUIEvent);
                GFILog.LogInfo("SM OP listening...");
            }
            catch (Exception err)
			{
				GFILog.LogEntry(GFILogType.Debug, "Error why trying to start listening on StatusMonitor OP: {0}", err.Message); 
			}
		}

		/// <summary>
		/// Releases the remoting objects in reverse order of creation and nulls them, so a second
		/// call does nothing.
		/// </summary>
		private void StopListen()
		{
			try
			{                
                if (op_Service != null) RemotingServices.Unmarshal(op_Service);
                if (op_Transfer != null) RemotingServices.Disconnect(op_Transfer);
                if (op_Channel != null) ChannelServices.UnregisterChannel(op_Channel);

                op_Service = null;
                op_Transfer = null;
                op_Channel = null;                
			}
			catch(Exception err)
			{
				GFILog.LogEntry(GFILogType.Debug, "Error why stopping listening on StatusMonitor OP: {0}", err.Message);
			}
		}

		/// <summary>
		/// Handles calls made by UIs on op_Transfer. For UIStart and UIStop the data is the UI's
		/// callback URL, and the event is also passed to the host through SendData.
		/// </summary>
		private void OnUIEvent(TransferAction sm_Action)
		{
			try
			{
				switch( sm_Action.protocolName)
				{
					case "UIStart":
						GFILog.LogInfo("UI Started.");
						AddUIToList((string)sm_Action.data);
						SendData("UIStart");
						break;

					case "UIStop":
						GFILog.LogInfo("UI Stopped.");
						RemoveUIFromList((string)sm_Action.data);
						SendData("UIStop");
                        break;
                    
                    case "UIInitialized":
                        GFILog.LogInfo("UI Initialized.");
                        // Passes UIStart to the host again but does not touch the UI list.
                        SendData("UIStart");
                        break;

					default:
						GFILog.LogError("Unknown protocol found: {0}", sm_Action.protocolName);
						break;
				}
			}
			catch (Exception err)
			{
				GFILog.LogError("Unknown exception: {0}", err.Message);
			}
		}

		/// <summary>
		/// Sends one TransferAction to every active UI. The same object goes to all of them, and
		/// failing UIs are removed after the loop.
		/// </summary>
		private void NotifyAllUIs(string protocolName, object dataObject)
		{
            bool ok = false;
            try
            {
                // If the lock cannot be taken within 10 seconds, this message is dropped for all
                // UIs and only a warning is logged.
                if ((ok = Monitor.TryEnter(activeUiListSynchrObj, 10000)) == true)
                {
                    GFILog.LogInfo("Active UI count = {0}", activeUIList.Count);
                    if (activeUIList.Count > 0)
                    {
                        TransferAction statusAction = new TransferAction();
                        statusAction.protocolName = protocolName;
                        statusAction.data = dataObject;

                        foreach (string currentUI in activeUIList)
                        {
                            try
                            {
                                // A proxy for the UI's URL is created on each call and stored in
                                // the shared ui_Transfer field.
                                ui_Transfer = (TransferClass)Activator.GetObject(typeof(TransferClass), currentUI);
                                ui_Transfer.CallServer(statusAction);
                                GFILog.LogInfo("Notification sent to UI: {0}", currentUI);
                            }
                            catch (RemotingException remoting_err)
                            {
                                GFILog.LogError("Error communicating with UI: {0}. Removing UI instance {1} from active UI list.", remoting_err.Message, currentUI);
                                try
                                {
                                    if (!removeUIList.Contains(currentUI)) removeUIList.Add(currentUI);
                                }
                                catch (Exception) { }
                            }
                        }

                        if (removeUIList.Count > 0)
                        {
                            // Runs while this thread still holds the monitor; Monitor is
                            // re-entrant, so UpdateUiList's TryEnter succeeds at once.
                            UpdateUiList();
                        }
                    }
                }
                else
                {
                    GFILog.LogWarning("Unable to synchronize active UI list in a given time amount.");
                }
            }
            catch (Exception err)
            {
                GFILog.LogError("Unknown exception when notifying all UIs: {0}", err.Message);
            }
            finally
            {
                if (ok) Monitor.Exit(activeUiListSynchrObj);
            }
		}

        /// <summary>
        /// Removes every UI collected in removeUIList from the active list and then empties
        /// removeUIList.
        /// </summary>
        private void UpdateUiList()
        {
            bool ok = false;
            try
            {
                if ((ok = Monitor.TryEnter(activeUiListSynchrObj, 10000)) == true)
                {
                    foreach (string uiItem in removeUIList)
                    {
                        activeUIList.Remove(uiItem);
                    }
                    removeUIList.Clear();
                }
                else
                {
                    GFILog.LogWarning("Unable to synchronize active UI list in a given time amount.");
                }
            }
            catch (Exception err)
            {
                GFILog.LogError("Unknown exception when updating UI list: {0}", err.Message);
            }
            finally
            {
                if (ok) Monitor.Exit(activeUiListSynchrObj);
            }
        }

        /// <summary>
        /// Adds a UI URL once; a duplicate UIStart leaves the list unchanged.
        /// </summary>
        private void AddUIToList(string ui)
        {
            bool ok = false;
            try
            {
                if ((ok = Monitor.TryEnter(activeUiListSynchrObj, 10000)) == true)
                {
                    if (activeUIList.IndexOf(ui) < 0)
                    {
                        activeUIList.Add(ui);
                    }
                }
                else
                {
                    GFILog.LogWarning("Unable to synchronize active UI list in a given time amount.");
                }
            }
            catch (Exception err)
            {
                GFILog.LogError("Unknown exception while trying to add UI to active UI list: {0}", err.Message);
            }
            finally
            {
                if (ok) Monitor.Exit(activeUiListSynchrObj);
            }
        }

        /// <summary>
        /// Removes a UI URL if present; an unknown URL is ignored.
        /// </summary>
        private void RemoveUIFromList(string ui)
        {
            bool ok = false;
            try
            {
                if ((ok = Monitor.TryEnter(activeUiListSynchrObj, 10000)) == true)
                {
                    if (activeUIList.IndexOf(ui) >= 0)
                    {
                        activeUIList.Remove(ui);
                    }
                }
                else
                {
                    GFILog.LogWarning("Unable to synchronize active UI list in a given time amount.");
                }
            }
            catch (Exception err)
            {
                // The message says add, but this path is reached while removing a UI.
                GFILog.LogError("Unknown exception while trying to add UI to active UI list: {0}", err.Message);
            }
            finally
            {
                if(ok) Monitor.Exit(activeUiListSynchrObj);
            }
        }

        // Go through the policies and correct the guid inside their xml files.
        private void FixPolicyGuids()
        {
            // Check all policy files
            Policies policies = new Policies();
            // Walks every policy record; a record with an empty policyGUID is skipped.
            bool HasPolicy = policies.MoveFirstPolicy();
            while (HasPolicy)
            {
                string PolicyGuid = policies.GetProperty("policyGUID");
                if (PolicyGuid != "")
                {
                    PolicySettings policy = new PolicySettings(PolicyGuid);
                    if (policy != null)
                    {
                        // If xml file guid is different from real policy name, update xml file.
                        string PolicyFileGuid = PolicyGuid.Replace("-", "").ToLower();
                        if (policy.SelectNode(""))
                        {
                            string PolicyXmlGuid = policy.GetNodeProperty("guid").Replace("-", "").ToLower();
                            if (PolicyFileGuid != PolicyXmlGuid)
                            {
                                // Update xml file guid
                                GFILog.LogInfo("Correcting policy guid in xml: {0}", PolicyFileGuid + ".xml");
                                // The XML gets the policy's guid in its stored form, dashes
                                // included.
                                policy.SetNodeProperty("guid", PolicyGuid);
                                policy.Save();

                                // Update computers with this policy guid
                                lock (crmiComputersLock)
                                {
                                    crmiComputers.Begin("OpStatusMonitor.StatusMonitorPlugIn.Initialize");
                                    bool bChanged = false;
                                    Computer compItem = crmiComputers.GetFirstComputer("");
                                    while (compItem != null)
                                    {
                                        // Computers still carry the old XML guid, so they are
                                        // matched on its normalized form and given the policy's
                                        // guid. The empty check keeps computers with no policy
                                        // guid from matching an XML file that has no guid.
                                        if (PolicyXmlGuid != "" && compItem.PolicyGuid.Replace("-", "").ToLower() == PolicyXmlGuid)
                                        {
                                            compItem.PolicyGuid = PolicyGuid;
                                            crmiComputers.UpdateComputer(compItem);
                                            bChanged = true;
                                        }
                                        compItem = crmiComputers.GetNextComputer("");
                                    }
                                    // The session is committed only if at least one computer
                                    // changed; otherwise it is cancelled.
                                    if (bChanged) crmiComputers.Commit();
                                    else crmiComputers.Cancel();
                                }
                            }
                        }
                    }
                }
                // Advances after each policy whether or not it was corrected.
                HasPolicy = policies.MoveNextPolicy();
            }
        }
    }
}
