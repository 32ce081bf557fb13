using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Collections;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Services;
using System.Timers;
using System.Threading;
using GfiLogging;

namespace Remote //UIStatusMonitorComm.cs
{
    /// <summary>
    /// Usual call order: construct (the parameterless constructor also sends UIStart), optionally
    /// SendUIInitialized, then SendUIStop to notify the service and tear down the listener.
    /// </summary>
    public class UIStatusMonitorComm
    {
        /// <summary>
        /// Proxy to the remote operational service; each send replaces it with a fresh proxy from
        /// Activator.GetObject.
        /// </summary>
        private TransferClass op_Transfer = null;
        /// <summary>
        /// Server-side objects created by StartListen and released by StopListen, which sets them
        /// back to null.
        /// </summary>
        private TransferClass mi_Transfer = null;
        private ObjRef mi_Service = null;
        private IpcChannel mi_Channel = null;

        /// <summary>
        /// Raised on the background thread, not the remoting thread, once per queued incoming
        /// action.
        /// </summary>
        public event delegateServerCall eventServerCall;
        public delegate void delegateServerCall(TransferAction smAction);

        /// <summary>
        /// Shared by the remoting thread that enqueues in OnClientEvent and the background thread
        /// that dequeues; both sides lock on the queue itself.
        /// </summary>
        Queue<TransferAction> statusQueue;
        string remotingPortName;
        string remotingServiceName;
        /// <summary>
        /// Once set, these make SendUIStart and SendUIStop do nothing; ResendUIStart clears
        /// uiStartSent to allow another start.
        /// </summary>
        bool uiStartSent;
        bool uiStopSent;

        /// <summary>
        /// Created disabled; only a failed SendUIStart enables it, and a successful one disables it
        /// again.
        /// </summary>
        System.Timers.Timer myTimer = null;

        /// <summary>
        /// pendingUiInitialized remembers a UIInitialized asked for before UIStart went out;
        /// sendingUIStart blocks a second SendUIStart, such as a timer tick, while one is under
        /// way.
        /// </summary>
        bool pendingUiInitialized;
        bool sendingUIStart;

        /// <summary>
        /// Listens on the given port and service name but does not send UIStart, so the caller has
        /// to call SendUIStart or ResendUIStart; any failure is rethrown wrapped in a general
        /// exception.
        /// </summary>
        public UIStatusMonitorComm(string portName, string serviceName)
        {
            try
            {
                this.remotingPortName = portName;
                this.remotingServiceName = serviceName;

                string symRemotingPortName = "ipc://" + portName + "/" + serviceName;

                uiStartSent = false;
                uiStopSent = false;
                sendingUIStart = false;

                this.pendingUiInitialized = false;

                this.statusQueue = new Queue<TransferAction>();

                // The dispatch thread is a background thread, so it does not keep the process
                // alive, and it never exits on its own.
                Thread processThread = (new Thread(new ThreadStart(this.BackgroundWorkerProcessing_DoWork))); ;
                processThread.IsBackground = true;
                processThread.Start();

                this.myTimer = new System.Timers.Timer(500);
                this.myTimer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
                GC.KeepAlive(myTimer);

                this.StartListen(portName, serviceName);
            }
            catch (System.Exception e)
            {
                System.Exception exc = new System.Exception("Unknown exception when initializing UIStatusMonitorComm", e);
                throw exc;
            }
        }

        /// <summary>
        /// Uses a new GUID as the IPC port name so each instance gets its own pipe, with the fixed
        /// service name ESECMonitor, and sends UIStart at once; if that fails the timer retries it.
        /// </summary>
        public UIStatusMonitorComm()
        {
            try
            {
                this.remotingPortName = Guid.NewGuid().ToString();
                this.remotingServiceName = "ESECMonitor";

                string symRemotingPortName = "ipc://" + this.remotingPortName + "/" + this.remotingServiceName;

                uiStartSent = false;
                uiStopSent = false;
                this.pendingUiInitialized = false;

                this.statusQueue = new Queue<TransferAction>();

                Thread processThread = (new Thread(new ThreadStart(this.BackgroundWorkerProcessing_DoWork)));
                processThread.IsBackground = true;
                processThread.Start();

                this.myTimer = new System.Timers.Timer(500);
                this.myTimer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
                GC.KeepAlive(myTimer);

                this.StartListen(this.remotingPortName, this.remotingServiceName);

                SendUIStart();

            }
            catch (System.Exception e)
            {
                System.Exception exc = new System.Exception("Unknown exception when initializing UIStatusMonitorComm", e);
                throw exc;
            }
        }

        public void SendUIStart()
        {
            try
            {
                if (!uiStartSent && !sendingUIStart)
                {
                    sendingUIStart = true;

                    string symRemotingPortName = "ipc://" + this.remotingPortName + "/" + this.remotingServiceName;
                    // The proxy always targets the fixed operational endpoint, whatever port this
                    // instance listens on.
                    this.op_Transfer = (TransferClass)Activator.GetObject(
                        typeof(TransferClass), "ipc://SMOperationalRemotingPort/ESEC4StatusMonitorOperationalRemotingService");

                    using (this.op_Transfer)
                    {
                        TransferAction symUI = new TransferAction();
                        symUI.data = symRemotingPortName;
                        symUI.protocolName = "UIStart";
                        this.op_Transfer.CallServer(symUI);
                    }

                    // Flushes a deferred UIInitialized; forceSend is needed because uiStartSent is
                    // only set true further down.
                    if (this.pendingUiInitialized)
                    {
                        SendUIInitialized(true);
                    }

                    // Success stops the retry timer.
                    this.myTimer.Enabled = false;

                    uiStartSent = true;
                    GFILog.LogInfo("UI Start event sent!");
                    sendingUIStart = false;
                }
            }
            catch (System.Exception)
            {
                // Any failure, including the remote call, arms the 500 ms timer so OnTimedEvent
                // retries, and clears the in-progress flag so the retry is not blocked;
                // uiStartSent stays false.
                this.myTimer.Enabled = true;
                sendingUIStart = false;
            }
        }

        /// <summary>
        /// Sends an arbitrary protocol name with the callback address as data; unlike UIStart there
        /// is no once-only guard, and failures are logged rather than thrown.
        /// </summary>
        public void SendUIEvent(string eventName)
        {
            GFILog.LogInfo(">>");
            try
            {
                string symRemotingPortName = "ipc://" + this.remotingPortName + "/" + this.remotingServiceName;
                this.op_Transfer = (TransferClass)Activator.GetObject(
                    typeof(TransferClass), "ipc://SMOperationalRemotingPort/ESEC4StatusMonitorOperationalRemotingService");

                using (this.op_Transfer)
                {
                    TransferAction symUI = new TransferAction();
                    symUI.data = symRemotingPortName;
                    symUI.protocolName = eventName;
                    this.op_Transfer.CallServer(symUI);
                }
            }
            catch (Exception exc)
            {
                GFILog.LogError("Failed to send UI event '{0}': {1}", eventName, exc.Message);
            }
            GFILog.LogInfo("<<");
        }


        /// <summary>
        /// Sends UIInitialized only once UIStart has gone out or when forced; otherwise it only
        /// marks the message pending so SendUIStart sends it later. All exceptions are swallowed,
        /// and on failure pendingUiInitialized keeps its previous value.
        /// </summary>
        public void SendUIInitialized(bool forceSend)
        {
            try
            {
                GFILog.LogInfo("SENDUIInitialized - uiStartSent = {0} forceSend = {1}", uiStartSent.ToString(), forceSend.ToString());
                if (uiStartSent || forceSend)
                {
                    this.op_Transfer = (TransferClass)Activator.GetObject(
                        typeof(TransferClass), "ipc://SMOperationalRemotingPort/ESEC4StatusMonitorOperationalRemotingService");

                    using (this.op_Transfer)
                    {
                        TransferAction symUI = new TransferAction();
                        // UIInitialized carries no data.
                        symUI.data = null;
                        symUI.protocolName = "UIInitialized";
                        this.op_Transfer.CallServer(symUI);

                        GFILog.LogInfo("UI Initialized event sent!");

                        this.pendingUiInitialized = false;
                    }
                }
                else
                {
                    this.pendingUiInitialized = true;
                }

                GFILog.LogInfo("Pending ui Initialized = {0}", this.pendingUiInitialized.ToString());

            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread every 500 ms while the timer is enabled.
        /// </summary>
        private void OnTimedEvent(object source, ElapsedEventArgs e)
        {
            SendUIStart();
        }

        /// <summary>
        /// Clears the once-only flag so SendUIStart sends again; if a send is already in progress,
        /// the call only clears the flag.
        /// </summary>
        public void ResendUIStart()
        {
            uiStartSent = false;
            SendUIStart();
        }

        /// <summary>
        /// Sends UIStop at most once, then always stops listening in the finally block, even when
        /// the send fails or was already done; a send failure is rethrown wrapped after StopListen
        /// has run, while a StopListen failure is only logged.
        /// </summary>
        public void SendUIStop()
        {
            try
            {
                if (!uiStopSent)
                {
                    string symRemotingPortName = "ipc://" + this.remotingPortName + "/" + this.remotingServiceName;
                    this.op_Transfer = (TransferClass)Activator.GetObject(
                        typeof(TransferClass), "ipc://SMOperationalRemotingPort/ESEC4StatusMonitorOperationalRemotingService");

                    using (this.op_Transfer)
                    {
                        TransferAction symUI = new TransferAction();
                        symUI.data = symRemotingPortName;
                        symUI.protocolName = "UIStop";
                        this.op_Transfer.CallServer(symUI);
                        uiStopSent = true;
                        GFILog.LogInfo("UI Stop event sent!");
                    }
                }
            }
            catch (System.Exception e)
            {
                System.Exception exc = new System.Exception("Unknown exception when notifying OP of UI Stop.", e);
                throw exc;
            }
            finally
            {
                try
                {
                    this.StopListen();
                }
                catch (Exception exc)
                {
                    GFILog.LogError(@"Error in stoplisten: {0}", exc.Message);
                }
            }
        }

        #region Listen

        /// <summary>
        /// Registers an IPC server channel named after the service on the given pipe name and
        /// publishes a TransferClass instance under the service name as its URI, so remote calls on
        /// it raise OnClientEvent.
        /// </summary>
        private void StartListen(string portName, string serviceName)
        {
            IDictionary hchannel = new Hashtable();

            hchannel["name"] = serviceName;
            hchannel["portName"] = portName;
            hchannel["tokenImpersonationLevel"] = System.Security.Principal.TokenImpersonationLevel.Impersonation;
            hchannel["includeVersions"] = false;
            hchannel["strictBinding"] = false;    //Inga sessionnyckelnummer matchningar (SessionKeys)

            hchannel["secure"] = true;

            // Only the administrators (the service's account among them) may call back into the console.
            string administrators = new System.Security.Principal.SecurityIdentifier("S-1-5-32-544").Translate(typeof(System.Security.Principal.NTAccount)).ToString();
            // Translating the well-known SID yields the local, possibly localized, group name that
            // authorizedGroup expects.
            hchannel["authorizedGroup"] = administrators;

            mi_Channel = new IpcChannel(hchannel, null, null);
            ChannelServices.RegisterChannel(mi_Channel, false);

            mi_Transfer = new TransferClass();
            mi_Service = System.Runtime.Remoting.RemotingServices.Marshal(mi_Transfer, serviceName);

            mi_Transfer.eventServerCall += new TransferClass.delegateServerCall(OnClientEvent);
        }

        /// <summary>
        /// Releases in reverse order of StartListen and nulls the fields, so a second call does
        /// nothing.
        /// </summary>
        private void StopListen()
        {
            GFILog.LogInfo("Stop listening called!");

            if (mi_Service != null) RemotingServices.Unmarshal(mi_Service);
            if (mi_Transfer != null) RemotingServices.Disconnect(mi_Transfer);
            if (mi_Channel != null) ChannelServices.UnregisterChannel(mi_Channel);

            mi_Service = null;
            mi_Transfer = null;
            mi_Channel = null;
        }

        /// <summary>
        /// Runs on a remoting thread; it only queues the action, so the remote caller returns
        /// without waiting for eventServerCall handlers.
        /// </summary>
        private void OnClientEvent(TransferAction smAction)
        {
            try
            {
                lock (statusQueue)
                {
                    statusQueue.Enqueue(smAction);
                }
            }
            catch (Exception exc)
            {
                GFILog.LogError(exc.Message);
            }
        }
        #endregion

        #region BackgroundWorker

        private void BackgroundWorkerProcessing_DoWork()
        {
            while (true)
            {
                #region Main loop

                // Actions stay queued while nobody subscribes to eventServerCall and are delivered
                // once someone does; each handler exception is logged as a warning and the loop
                // moves on.
                while (this.eventServerCall != null && this.statusQueue.Count > 0)
                {
                    TransferAction smAction;
                    lock (statusQueue)
                    {
                        smAction = this.statusQueue.Dequeue();
                    }
                    try
                    {
                        this.eventServerCall(smAction);
                    }
                    catch (Exception exc)
                    {
                        GFILog.LogWarning(exc.Message);
                    }
                }

                #endregion

                // Polls every 300 ms, so an incoming action may wait up to about that long before
                // delivery.
                Thread.Sleep(300);
            }
        }
        #endregion

    }
}
