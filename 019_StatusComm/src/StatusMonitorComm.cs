/*
 * A WinForms control that links a remote status service to the framework's UI plugins and keeps
 * daily allow/block statistics per computer. Server calls arrive on the communication thread in
 * communication_eventServerCall. Each call is turned into framework requests on the UI thread
 * through Invoke and then passed on to CommunicationDataReceived subscribers. Statistics are
 * rebuilt from the STATUS table by LoadStatistics and then updated from AgentStatus messages, both
 * under a lock on the per-computer dictionary. Framework must be assigned, and the control's
 * handle must exist, before the status setters, shared-object properties or message handling are
 * used.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using LandetroAppFramework;
using LandetroAppFramework.UI;
using GfiLogging;
using OpCommon;
using ESECCrmi;
using ESECDataProtocols;
using ESECDbOperations;
using System.Windows.Forms;

namespace StatusComm
{
	/// <summary>
	/// Deriving from Control gives access to Invoke, which marshals work from the communication
	/// thread onto the UI thread; Invoke needs a created window handle.
	/// </summary>
	public class StatusMonitorComm : Control
	{
		#region Delegates

		/// <summary>
		/// Used to pass each service message on to subscribers: the protocol name as received and
		/// its payload object.
		/// </summary>
		public delegate void CommunicationDelegate(string protocolName, object data);
		/// <summary>
		/// Matches the private SendRequest, so Invoke can call it with one object array holding all
		/// six arguments, the last being the params list.
		/// </summary>
		private delegate void SendRequestDelegate(string senderId, string recipientId, string method, bool bringToFront, bool loadPlugin, params object[] list);

		public delegate void StatusChangedDelegate();

		#endregion
		
		#region Constants
		internal const int MinutesInterval = 10;
        /// <summary>
        /// Rows come ordered by timestamp, so LoadStatistics replays entries in time order. The
        /// column names must match the indexers read by the DataRow overload of
        /// UpdateComputerStatistic.
        /// </summary>
        const string SQL_STATUS = @"SELECT COMPUTER_NAME, MESSAGE_TIMESTAMP, ALLOWED_COUNT, BLOCKED_COUNT, CATEGORY_PORT_ID, ISCATEGORYID FROM STATUS ORDER BY MESSAGE_TIMESTAMP";	
		#endregion
		#region Variables
		/// <summary>
		/// Used without null checks by the shared-object helpers, the database status setters and
		/// SendRequest, so it must be set first.
		/// </summary>
		private IFramework framework;
		
		/// <summary>
		/// Each lock is fetched from the framework once and then cached.
		/// </summary>
		private object crmiComputersLock;
		private Computers crmiComputers;
		private object crmiBeepingLock;
		private Beeping crmiBeeping;
		private StatusMonitor crmiMonitor;

		/// <summary>
		/// Created by the first StartCommunication and reused after that; until then it is null,
		/// which is why the UI-event methods check it.
		/// </summary>
		private Remote.UIStatusMonitorComm communication;
		private CommunicationDelegate communicationDataReceived;
		private StatusChangedDelegate serviceStatusChanged;
		private StatusChangedDelegate databaseStatusChanged;
		private StatusChangedDelegate statisticsLoad;

		////Statistics
		private DatabaseManager dbManager = new DatabaseManager();
		/// <summary>
		/// Keyed by the lower-cased computer name, so lookups ignore case, while each value keeps
		/// the spelling first seen. The dictionary itself is also the lock for every statistics
		/// update.
		/// </summary>
		private Dictionary<string, ComputerStatisticsData> computersStatistics;
		/// <summary>
		/// Running totals over all computers, updated alongside each computer's own entry. Load and
		/// clear replace this object rather than emptying it.
		/// </summary>
		private ComputerStatisticsData allComputersStatistics;
		/// <summary>
		/// Start of the day being collected (midnight). maxDateTime is the following midnight.
		/// </summary>
		private DateTime minDateTime;
		private DateTime maxDateTime;
		private bool isDatabaseServerRunning;
		/// <summary>
		/// Starts true so the UI treats the service and the database configuration as present until
		/// told otherwise.
		/// </summary>
		private bool isServiceRunning = true;
		private bool isDatabaseServerConfigured = true;
		/// <summary>
		/// Becomes true only after LoadStatistics has filled the tables from a returned query
		/// result. It is reset when the database is reported down or unconfigured.
		/// </summary>
		private bool areStatisticsLoad;

		#endregion
		
		#region Constructor
		/// <summary>
		/// Sets the window to today. For example, at 14:30 the window runs from 00:00 today to
		/// 00:00 tomorrow. The constructor does not use framework, so the instance can exist before
		/// Framework is assigned.
		/// </summary>
		public StatusMonitorComm()
		{
			crmiMonitor = new StatusMonitor();
			minDateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
			maxDateTime = minDateTime.AddDays(1);
			computersStatistics = new Dictionary<string, ComputerStatisticsData>();
			allComputersStatistics = new ComputerStatisticsData(minDateTime, maxDateTime);
			allComputersStatistics.ComputerName = string.Empty;
		}
		#endregion
		#region Properties
		public IFramework Framework
		{
			get { return framework; }
			set { framework = value; }
		}

		/// <summary>
		/// The lock is taken from the framework's shared objects, so every plugin asking for the
		/// same name locks on the same object.
		/// </summary>
		public object CrmiComputersLock
		{
			get
			{
				if (crmiComputersLock == null)
				{
					crmiComputersLock = GetSharedLock("CrmiComputersLock");
				}
				return crmiComputersLock;
			}
		}

		/// <summary>
		/// On first access this fetches or creates the shared instance under CrmiComputersLock and
		/// caches it.
		/// </summary>
		public Computers CrmiComputers
		{
			get
			{
				if (crmiComputers == null)
				{
					crmiComputers = (Computers) GetSharedObject("CrmiComputers", CrmiComputersLock);
				}
				return crmiComputers;
			}
		}

		public object CrmiBeepingLock {
			get
			{
				if (crmiBeepingLock == null) {
					crmiBeepingLock = GetSharedLock("CrmiBeepingLock");
				}
				return crmiBeepingLock;
			}
		}

		public Beeping CrmiBeeping {
			get {
				if (crmiBeeping == null) {
					crmiBeeping = (Beeping)GetSharedObject("CrmiBeeping", CrmiBeepingLock);
				}
				return crmiBeeping;
			}
		}

		/// <summary>
		/// Returns the object stored under lockName. If none is stored yet, it creates a new one
		/// and registers it.
		/// </summary>
		private object GetSharedLock(string lockName)
		{
			object sharedLock = framework.GetSharedObject(lockName);
			if (sharedLock == null)
			{
				sharedLock = new object();
				framework.SetSharedObject(lockName, sharedLock);
			}
			return sharedLock;
		}

		/// <summary>
		/// The lookup and the creation both happen inside the lock, so concurrent first callers end
		/// up with one instance. Only the two known names create an object; for any other name,
		/// null is stored and returned.
		/// </summary>
		private object GetSharedObject(string objectName, object sharedLock)
		{
			object sharedObject = null;
			lock (sharedLock)
			{
				sharedObject = framework.GetSharedObject(objectName);
				if (sharedObject == null)
				{
					if (objectName == "CrmiComputers")
					{
						sharedObject = new Computers("Computers.ComputersPlugin.GetCrmiComputers");
					}
					else if (objectName == "CrmiBeeping") {
						sharedObject = new Beeping();
					}
					framework.SetSharedObject(objectName, sharedObject);
				}
			}
			return sharedObject;
		}

		/// <summary>
		/// The backing field is read by communication_eventServerCall and ClearStatisticsInternal,
		/// and each calls it only when it is non-null.
		/// </summary>
		public event CommunicationDelegate CommunicationDataReceived
		{
			add { communicationDataReceived = (CommunicationDelegate)Delegate.Combine(communicationDataReceived, value); }
			remove { communicationDataReceived = (CommunicationDelegate)Delegate.Remove(communicationDataReceived, value); }
		}
		public event StatusChangedDelegate ServiceStatusChanged
		{
			add { serviceStatusChanged = (StatusChangedDelegate)Delegate.Combine(serviceStatusChanged, value); }
			remove { serviceStatusChanged = (StatusChangedDelegate)Delegate.Remove(serviceStatusChanged, value); }
		}
		public event StatusChangedDelegate DatabaseStatusChanged {
			add {
				databaseStatusChanged = (StatusChangedDelegate)Delegate.Combine(databaseStatusChanged, value);
			}
			remove {
				databaseStatusChanged = (StatusChangedDelegate)Delegate.Remove(databaseStatusChanged, value);
			}
		}
		public event StatusChangedDelegate StatisticsLoad {
			add {
				statisticsLoad = (StatusChangedDelegate)Delegate.Combine(statisticsLoad, value);
			}
			remove {
				statisticsLoad = (StatusChangedDelegate)Delegate.Remove(statisticsLoad, value);
			}
		}
		#endregion

		#region Statistics
		public DateTime MinDateTime {
			get {
				return minDateTime;
			}
		}

		public DateTime MaxDateTime {
			get {
				return maxDateTime;
			}
		}

		public bool IsServiceRunning {
			get {
				return isServiceRunning;
			}
			// The event is raised through Invoke on every set, even when the value has not
			// changed.
			set {
				isServiceRunning = value;
				this.Invoke(new StatusChangedDelegate(this.OnServiceStatus));
			}
		}

		public bool IsDatabaseServerRunning {
			get {
				return isDatabaseServerRunning;
			}
			set {
				// Comparing before the assignment means the browser and activity log plugins are
				// notified only on a real transition. DatabaseStatusChanged subscribers, by
				// contrast, are raised on every set.
				bool changed = isDatabaseServerRunning != value;
				isDatabaseServerRunning = value;
				// A running server implies a configured one, so true also sets and shares the
				// configured flag. False leaves the configured flag as it is.
				if (value)
				{
					isDatabaseServerConfigured = value;
					framework.SetSharedObject("IsDatabaseServerConfigured", value);
				}
				// When the database goes down, statistics count as not loaded, so
				// AreStatisticsLoad stays false until LoadStatistics succeeds again.
				if (this.areStatisticsLoad && !value) {
					areStatisticsLoad = false;
				}
				// Published so other plugins can read the current state from the framework.
				framework.SetSharedObject("IsDatabaseServerRunning", value);
				if (changed) {
					this.framework.SendRequest("idStatusComm", "idBrowser", "DatabaseStatusChanged", false, false);
					this.framework.SendRequest("idStatusComm", "idActivityLog", "DatabaseStatusChanged", false, false);
				}
				this.Invoke(new StatusChangedDelegate(this.OnDatabaseStatus));
			}
		}

		public bool IsDatabaseServerConfigured
		{
			get
			{
				return isDatabaseServerConfigured;
			}
			set
			{
				// The browser and activity log are notified on every set here. Setting false also
				// goes through the IsDatabaseServerRunning setter, so DatabaseStatusChanged
				// subscribers are raised twice.
				isDatabaseServerConfigured = value;
				if (!value)
				{
					IsDatabaseServerRunning = false;
					if (areStatisticsLoad)
					{
						areStatisticsLoad = false;
					}
				}
				framework.SetSharedObject("IsDatabaseServerConfigured", value);
				this.framework.SendRequest("idStatusComm", "idBrowser", "DatabaseStatusChanged", false, false);
				this.framework.SendRequest("idStatusComm", "idActivityLog", "DatabaseStatusChanged", false, false);
				this.Invoke(new StatusChangedDelegate(this.OnDatabaseStatus));
			}
		}

		public bool AreStatisticsLoad {
			get {
				return areStatisticsLoad;
			}
		}

		/// <summary>
		/// Called on the UI thread through Invoke. Each of these helpers raises its event only when
		/// there are subscribers.
		/// </summary>
		private void OnServiceStatus() {
			if ( this.serviceStatusChanged != null ) {
				this.serviceStatusChanged();
			}
		}

		private void OnDatabaseStatus() {
			if ( this.databaseStatusChanged != null ) {
				this.databaseStatusChanged();
			}
		}

		private void OnStatisticsLoad() {
			if ( this.statisticsLoad != null ) {
				this.statisticsLoad();
			}
		}

		#endregion

		#region Singleton
		/// <summary>
		/// Created on first access without a Framework; the caller must assign one before using the
		/// instance.
		/// </summary>
		private static StatusMonitorComm monitorComm;
		public static StatusMonitorComm MonitorComm
		{
			get
			{
				if (monitorComm == null)
				{
					monitorComm = new StatusMonitorComm();
				}
				return monitorComm;
			}
		}
		#endregion
		#region Handler Panel Operations
		/// <summary>
		/// Walks the page layout held by crmiMonitor. Each column is added first, then each panel
		/// listed under that column that also exists in panels is placed in it. Layout panels
		/// missing from the dictionary are skipped. The Move calls return false when nothing is
		/// left, so each do/while runs only after a successful MoveFirst.
		/// </summary>
		public void LoadPanels(string id, DashboardControl dashboard, Dictionary<string, DashboardPanel> panels)
		{
			GFILog.LogInfo(">>");
			crmiMonitor.SelectPage(id);
			if (crmiMonitor.MoveFirstColumn())
			{
				do
				{
					string columnId = crmiMonitor.GetColumnProperty("id");
					AddColumn(dashboard, columnId, crmiMonitor.GetColumnProperty("sizeType"), crmiMonitor.GetColumnProperty("width"));
					if (crmiMonitor.MoveFirstPanel())
					{
						do
						{
							string panelId = crmiMonitor.GetPanelProperty("id");
							if (panels.ContainsKey(panelId))
							{
								DashboardPanel panel = panels[panelId];
								string dependencies = crmiMonitor.GetPanelProperty("dependencies");
								int height;
								// A missing or non-numeric height parses to 0.
								int.TryParse(crmiMonitor.GetPanelProperty("height"), out height);
								int columnSpan;
								int.TryParse(crmiMonitor.GetPanelProperty("columnSpan"), out columnSpan);
								// A span of 0, from a missing or invalid value, is placed as 1.
								dashboard.AddPanel(columnId, panel, height, columnSpan == 0 ? 1 : columnSpan);
								if (crmiMonitor.GetPanelProperty("collapsed") == "1")
								{
									panel.Expanded = false;
								}
								if (!string.IsNullOrEmpty(dependencies))
								{
									// Ids are split on commas and are not trimmed, so "a, b"
									// yields " b". Any id not found in panels is ignored.
									string[] dependenciesList = dependencies.Split(",".ToCharArray());
									DashboardPanel dependency;
									foreach (string dependencyId in dependenciesList)
									{
										if (panels.ContainsKey(dependencyId))
										{
											dependency = panels[dependencyId];
											panel.Dependencies.Add(dependency);
										}
									}
								}
							}
						}
						while (crmiMonitor.MoveNextPanel());
					}
				}
				while (crmiMonitor.MoveNextColumn());
			}
			GFILog.LogInfo("<<");
		}

		/// <summary>
		/// Values that fail to parse become 0. For example, an empty sizeType gives (SizeType)0 and
		/// an empty width gives 0.
		/// </summary>
		private void AddColumn(DashboardControl dashboard, string id, string sizeType, string width)
		{
			int type;
			int.TryParse(sizeType, out type);
			int columnWidth;
			int.TryParse(width, out columnWidth);
			dashboard.AddColumn(id, (SizeType)type, columnWidth);
		}
		#endregion
		
		/// <summary>
		/// Built on first use and then reused, so later changes to the current culture are not
		/// picked up.
		/// </summary>
		private static NumberFormatInfo numberFormatInfo;

		/// <summary>
		/// Uses the culture's digit grouping with no decimals; under an en-US culture, 1234567
		/// becomes "1,234,567". Passing false to CultureInfo ignores the user's overrides to the
		/// culture settings.
		/// </summary>
		public static string FormatNumber(int number) {
			if (numberFormatInfo == null) {
				numberFormatInfo = new CultureInfo(CultureInfo.CurrentCulture.LCID, false).NumberFormat;
				numberFormatInfo.NumberDecimalDigits = 0;
			}
			return number.ToString("N", numberFormatInfo);
		}
		#region Communication Operations
		/// <summary>
		/// Target of SendRequestDelegate. When called through Invoke it runs on the UI thread and
		/// forwards the arguments unchanged.
		/// </summary>
		private void SendRequest(string senderId, string recipientId, string method, bool bringToFront, bool loadPlugin, params object[] list)
		{
			GFILog.LogInfo("Sending request...");
			this.framework.SendRequest(senderId, recipientId, method, bringToFront, loadPlugin, list);
			GFILog.LogInfo("Request sent.");
		}

		/// <summary>
		/// Called only through Invoke, after communicationDataReceived has been checked for null.
		/// </summary>
		private void SendCommunicationData(string protocolName, object data)
		{
			GFILog.LogInfo("Sending communication data...");
			this.communicationDataReceived(protocolName, data);
			GFILog.LogInfo("Data sent.");
		}

		//Starts communication with the remote process
		public void StartCommunication()
		{
			// Creates the remote channel once and announces that the UI is initialized. On any
			// failure it logs and returns before subscribing, so a later call can try again.
			try
			{
				#region Monitor comms
				if (this.communication == null)
				{
					this.communication = new Remote.UIStatusMonitorComm();
				}
				SendUIStartMessage();
				#endregion
			}
			catch (Exception g)
			{
				GFILog.LogError(g.Message + " " + (g.InnerException != null ? g.InnerException.Message : ""));
				return;
			}
			GFILog.LogInfo("Monitor communication object created.");
			// Removing before adding leaves exactly one subscription when StartCommunication is
			// called more than once.
			this.communication.eventServerCall -= new Remote.UIStatusMonitorComm.delegateServerCall(communication_eventServerCall);
			this.communication.eventServerCall += new Remote.UIStatusMonitorComm.delegateServerCall(communication_eventServerCall);
		}

		//Closes communication with the remote process
		public void CloseCommunication()
		{
			try
			{
				// Failures while stopping are logged only as warnings, so shutdown carries on.
				if (this.communication != null)
				{
					GFILog.LogInfo("Close the communication chanel...");
					this.communication.SendUIStop();
					GFILog.LogInfo("Communication chanel closed.");
				}
			}
			catch (Exception g)
			{
				GFILog.LogWarning(g.Message + " " + (g.InnerException != null ? g.InnerException.Message : ""));
			}
		}

		//Sends a notification to inform us the we are fully initialized
		public void SendUIStartMessage()
		{
			GFILog.LogInfo("Sending initialization notification...");
			// Expects communication to exist; StartCommunication calls this only after creating
			// it.
			this.communication.SendUIInitialized(false);
			GFILog.LogInfo("Notification sent.");
		}

		//Resends the ui started messages
		public void ResendUIStartMessage()
		{
			GFILog.LogInfo("Resending initialization notification...");
			// Does nothing if StartCommunication has not yet created the channel.
			if (this.communication != null)
				this.communication.ResendUIStart();
			GFILog.LogInfo("Notification sent.");
		}

		//Handles the messages received from the Service
		private void communication_eventServerCall(Remote.TransferAction smAction)
		{
			// Runs on the communication thread, so every framework request is sent through Invoke
			// to the UI thread. After the switch, every message, including unknown protocol names
			// and ones whose case logged an error, is passed on to subscribers.
			GFILog.LogInfo("Protocol: " + smAction.protocolName);
			try
			{
				switch (smAction.protocolName)
				{
					#region AddComputerEvent
					case "AddComputerEvent":
						// The "is" test is false for null, so this branch needs the payload to be
						// a Computer.
						if (smAction.data != null && smAction.data is Computer)
						{
							// Without a framework the event is dropped without logging.
							if (this.framework != null)
							{
								// The new computer is sent first, then the computer list and the
								// monitor agents are refreshed. The payload is wrapped as a
								// one-element params array; the refresh requests pass null for it.
								this.Invoke(new SendRequestDelegate(SendRequest), new object[] { "idStatusComm", "idComputers", "NewComputerFromBeep", false, false, new object[] { smAction.data } });
								this.Invoke(new SendRequestDelegate(SendRequest), new object[] { "idStatusComm", "idComputers", "RefreshComputers", false, false, null });
								this.Invoke(new SendRequestDelegate(SendRequest), new object[] { "idStatusComm", "idMonitorAgents", "MonitorComputersRefresh", false, false, null });
							}
						}
						else
						{
							GFILog.LogError("The computer object received from the operational part is null");
						}
						break;
					#endregion
					#region UpdateComputerEvent
					case "UpdateComputerEvent":
						GFILog.LogInfo("UpdateComputer...");
						if (smAction.data != null && smAction.data is Computer)
						{
							if (this.framework != null)
							{
								this.Invoke(new SendRequestDelegate(SendRequest), new object[] { "idStatusComm", "idComputers", "RefreshComputers", false, false, null });
								this.Invoke(new SendRequestDelegate(SendRequest), new object[] { "idStatusComm", "idMonitorAgents", "MonitorComputersRefresh", false, false, null });
							}
						}
						else
						{
							GFILog.LogError("The computer object received from the operational part is null");
						}
						break;
					#endregion
					#region DeleteComputerEvent
					case "DeleteComputerEvent":
						if (smAction.data != null && smAction.data is Computer)
						{
							if (this.framework != null)
							{
								this.Invoke(new SendRequestDelegate(SendRequest), new object[] { "idStatusComm", "idComputers", "RefreshComputers", false, false, null });
								this.Invoke(new SendRequestDelegate(SendRequest), new object[] { "idStatusComm", "idMonitorAgents", "MonitorComputersRefresh", false, false, null });
							}
						}
						else
						{
							GFILog.LogError("The computer object received from the operational part is null");
						}
						break;
					#endregion
					#region AgentStatus
					case "AgentStatus":
						if (smAction.data != null)
						{
							// "as" gives null for any other payload type. ProcessStatusEntries
							// then fails on Count, and its own catch logs the error.
							List<AgentStatusEntry> statusEntries = smAction.data as List<AgentStatusEntry>;
							ProcessStatusEntries(statusEntries);
						}
						else
						{
							GFILog.LogError("The data object received from the operational part is null");
						}

						break;
					#endregion
					#region DiscoveryStatusEvent
					case "DiscoveryStatusEvent":
						{
							if (smAction.data != null && smAction.data is DiscoveryEntry)
							{
								this.Invoke(new SendRequestDelegate(SendRequest), new object[] { "idStatusComm", "idComputers", "DiscoveryStatusEvent", false, false, new object[] { smAction.data } });
								this.Invoke(new SendRequestDelegate(SendRequest), new object[] { "idStatusComm", "idMonitorAgents", "MonitorComputersRefresh", false, false, null });
							}
							else {
								GFILog.LogError("Invalid data sent for discovery status.");
							}
						}
						break;
					#endregion
					#region DeploymentSuccessEvent
					case "DeploymentSuccessEvent":
						{
							if (smAction.data != null && smAction.data is DeploymentResult)
							{
								this.Invoke(new SendRequestDelegate(SendRequest), new object[] { "idStatusComm", "idComputers", "DeploymentSuccessEvent", false, false, new object[] { smAction.data } });
							}
							else {
								GFILog.LogError("Invalid data sent for discovery status.");
							}
						}
						break;
					#endregion
					#region BeeperEvent
					case "BeeperEvent":
						// The payload is ignored; only a refresh of the computer list is
						// requested.
						this.Invoke(new SendRequestDelegate(SendRequest), new object[] { "idStatusComm", "idComputers", "RefreshComputers", false, false, null });
						break;
					#endregion
					#region Rollover
					case "Rollover":
						GFILog.LogInfo("Rollover event received");
						// Runs directly on the communication thread, not through Invoke.
						MakeDatabaseRollover();
						break;
					#endregion
					#region Updates
					case "Updates":
						GFILog.LogInfo("Updates available event received");
						this.Invoke(new SendRequestDelegate(SendRequest), new object[] { "idStatusComm", "idGeneral", "displayUpdateNotifications", false, true, null });
						break;
					#endregion
					#region UpdatesInstalled
					case "UpdatesInstalled":
						GFILog.LogInfo("Updates installed event received");
						this.Invoke(new SendRequestDelegate(SendRequest), new object[] { "idStatusComm", "idGeneral", "UpdatesInstalled", false, true, null });
						break;
					#endregion
					#region UpdatesAvailable
					case "UpdatesAvailable":
						GFILog.LogInfo("Updates available event received");
						this.Invoke(new SendRequestDelegate(SendRequest), new object[] { "idStatusComm", "idGeneral", "UpdatesAvailable", false, true, null });
						break;
					#endregion
				}
				if (communicationDataReceived != null)
				{
					// Runs only if no case above threw, because an exception jumps straight to the
					// catch.
					this.Invoke(new CommunicationDelegate(SendCommunicationData), new object[] { smAction.protocolName, smAction.data });
				}
			}
			catch (Exception g)
			{
				GFILog.LogError("Exception while processing the service status message: " + g.Message);
			}
			GFILog.LogInfo("<<");
		}
		#endregion
		#region UI Events
		/// <summary>
		/// Does nothing before StartCommunication has created the channel.
		/// </summary>
		public void SendUIEvent(string eventName)
		{
			GFILog.LogInfo(">>");
			if (this.communication != null)
				this.communication.SendUIEvent(eventName);
			GFILog.LogInfo("<<");
		}
		#endregion
		
		#region Statistics methods
		/// <summary>
		/// Holds the statistics lock for the whole batch. CheckStatisticsDay runs first, so entries
		/// arriving after midnight land in the new day's window. Each entry is counted twice: once
		/// in the totals and once for its own computer.
		/// </summary>
		private void ProcessStatusEntries(List<AgentStatusEntry> statusEntries)
		{
			try
			{
				GFILog.LogInfo(">>");
				lock (computersStatistics)
				{
					CheckStatisticsDay();
					for (int index = 0; index < statusEntries.Count; index++)
					{
						GFILog.LogInfo("Status entry for computer {0}, IsCategory {1}, PortCategoryId {2}, Allowed {3}, Blocked {4}", statusEntries[index].ComputerName, statusEntries[index].IsCategoryId, statusEntries[index].CategoryPortId, statusEntries[index].AllowedCount, statusEntries[index].BlockedCount);
                        ComputerStatisticsData computerStatistic = null;
						// The lower-cased name finds an existing entry whatever case the service
						// sends; a new entry keeps the name as received.
						if (computersStatistics.ContainsKey(statusEntries[index].ComputerName.ToLower()))
						{
							computerStatistic = computersStatistics[statusEntries[index].ComputerName.ToLower()];
						}
						else {
							computerStatistic = new ComputerStatisticsData(this.minDateTime, this.maxDateTime);
							computerStatistic.ComputerName = statusEntries[index].ComputerName;
							computersStatistics.Add(statusEntries[index].ComputerName.ToLower(), computerStatistic);
						}
						UpdateComputerStatistic(allComputersStatistics, statusEntries[index]);
						UpdateComputerStatistic(computerStatistic, statusEntries[index]);
					}
				}
				GFILog.LogInfo("<<");
			}
			catch (Exception ex)
			{
				GFILog.LogError("Error processing status entries: " + ex.Message);
			}
		}

		/// <summary>
		/// An IsCategoryId of 0 treats the id as a DeviceCategories value and also records a time
		/// statistic. Any other value treats it as a ConectivityPorts value and updates only the
		/// counts. For example, two category entries with Allowed 3 and 5 leave that category at
		/// Allowed 8.
		/// </summary>
		private void UpdateComputerStatistic(ComputerStatisticsData computerStatistic, AgentStatusEntry statusEntry)
		{
			try
			{
				if (statusEntry.IsCategoryId == 0)
				{
					DeviceCategories deviceCategory = (DeviceCategories)statusEntry.CategoryPortId;
					if (!computerStatistic.DeviceCategoriesStatistics.ContainsKey(deviceCategory))
					{
						computerStatistic.DeviceCategoriesStatistics[deviceCategory] = new StatisticData(statusEntry.AllowedCount, statusEntry.BlockedCount);
					}
					else {
						computerStatistic.DeviceCategoriesStatistics[deviceCategory].Allowed += statusEntry.AllowedCount;
						computerStatistic.DeviceCategoriesStatistics[deviceCategory].Blocked += statusEntry.BlockedCount;
					}
					// MessageTimeStamp is an OLE Automation date number, converted here to a
					// DateTime.
					computerStatistic.AddTimeStatistic(DateTime.FromOADate(statusEntry.MessageTimeStamp), statusEntry.AllowedCount, statusEntry.BlockedCount);
				}
				else {
					ConectivityPorts conectivityPort = (ConectivityPorts)statusEntry.CategoryPortId;
					if (!computerStatistic.PortStatistics.ContainsKey(conectivityPort))
					{
						computerStatistic.PortStatistics[conectivityPort] = new StatisticData(statusEntry.AllowedCount, statusEntry.BlockedCount);
					}
					else {
						computerStatistic.PortStatistics[conectivityPort].Allowed += statusEntry.AllowedCount;
						computerStatistic.PortStatistics[conectivityPort].Blocked += statusEntry.BlockedCount;
					}
				}
			}
			catch (Exception ex)
			{
				GFILog.LogError("Error updating computer statistics: " + ex.Message);
			}
		}

		/// <summary>
		/// Same rules as the AgentStatusEntry overload, applied to a STATUS row. The direct casts
		/// need the columns to hold int and DateTime values; DBNull or any other type throws, and
		/// the catch logs it and skips the row.
		/// </summary>
		private void UpdateComputerStatistic(ComputerStatisticsData computerStatistic, DataRow row)
		{
			try
			{
				int category = (int)row["CATEGORY_PORT_ID"];
				int allowed = (int)row["ALLOWED_COUNT"];
				int blocked = (int)row["BLOCKED_COUNT"];
				DateTime timeStamp = (DateTime)row["MESSAGE_TIMESTAMP"];
				if ((int)row["ISCATEGORYID"] == 0)
				{
					DeviceCategories deviceCategory = (DeviceCategories)category;
					if (!computerStatistic.DeviceCategoriesStatistics.ContainsKey(deviceCategory))
					{
						computerStatistic.DeviceCategoriesStatistics[deviceCategory] = new StatisticData(allowed, blocked);
					}
					else {
						computerStatistic.DeviceCategoriesStatistics[deviceCategory].Allowed += allowed;
						computerStatistic.DeviceCategoriesStatistics[deviceCategory].Blocked += blocked;
					}
					computerStatistic.AddTimeStatistic(timeStamp, allowed, blocked);
				}
				else {
					ConectivityPorts conectivityPort = (ConectivityPorts)category;
					if (!computerStatistic.PortStatistics.ContainsKey(conectivityPort))
					{
						computerStatistic.PortStatistics[conectivityPort] = new StatisticData(allowed, blocked);
					}
					else {
						computerStatistic.PortStatistics[conectivityPort].Allowed += allowed;
						computerStatistic.PortStatistics[conectivityPort].Blocked += blocked;
					}
				}
			}
			catch (Exception ex)
			{
				GFILog.LogError("Error updating computer statistic: " + ex.Message);
			}
		}

		/// <summary>
		/// Moves the statistics window on to the current day once the day it covers has passed:
		/// the time slots of the totals and of every computer start again from the new day.
		/// Called under the statistics lock.
		/// </summary>
		private void CheckStatisticsDay()
		{
			// For example, with maxDateTime at Tuesday 00:00, a call on Monday at 23:59 returns
			// here. A call on Tuesday at 09:00 moves the window to Tuesday–Wednesday. After
			// several idle days, Today is used rather than the old maximum, so the window jumps
			// straight to the current day.
			if (DateTime.Now < maxDateTime)
			{
				return;
			}
			minDateTime = DateTime.Today;
			maxDateTime = minDateTime.AddDays(1);
			allComputersStatistics.RebuildTimeStatistics(minDateTime, maxDateTime);
			foreach (ComputerStatisticsData computerStatistic in computersStatistics.Values)
			{
				computerStatistic.RebuildTimeStatistics(minDateTime, maxDateTime);
			}
		}

		/// <summary>
		/// Returns the live object, which later status entries keep changing; it is not a copy.
		/// </summary>
		public ComputerStatisticsData GetAllComputersStatistics()
		{
			return allComputersStatistics;
		}

		/// <summary>
		/// For an unknown computer this returns a new empty object for the current window without
		/// adding it to the dictionary. A null name throws on ToLower.
		/// </summary>
		public ComputerStatisticsData GetComputersStatistics(string computer)
		{
			if(computersStatistics.ContainsKey(computer.ToLower())) {
				return computersStatistics[computer.ToLower()];
			}
			return new ComputerStatisticsData(this.minDateTime, this.maxDateTime);
		}

		private MaintenanceDPBase CreateDatabaseInformationObject()
		{
			// Reads connection and maintenance settings. An empty user name selects Windows
			// authentication; any other selects SQL Server authentication. If a value fails to
			// parse, the error is logged and the object is returned with only the fields set
			// before the failure.
			MaintenanceDPBase maintenanceObject = new MaintenanceDPBase();
			try {
				DatabaseSettings settings = new DatabaseSettings();
				maintenanceObject.ServerName = settings.GetProperty("Server");
				maintenanceObject.DatabaseName = settings.GetProperty("Database");
				maintenanceObject.UserName = settings.GetProperty("User");
				maintenanceObject.Password = settings.GetProperty("Pass");
				if (maintenanceObject.UserName != string.Empty) {
					maintenanceObject.AuthenticationType = AuthenticationType.SqlServer;
				} else {
					maintenanceObject.AuthenticationType = AuthenticationType.WindowsServer;
				}
				maintenanceObject.MaintenanceType = int.Parse(settings.GetProperty("MaintenanceType"));
				maintenanceObject.MaintenanceIntervalValue = int.Parse(settings.GetProperty("MaintenanceIntervalValue"));
				maintenanceObject.MaintenanceIntervalUnits = int.Parse(settings.GetProperty("MaintenanceIntervalUnits"));
			}
			catch (Exception ex) {
				GFILog.LogError(ex.ToString());
			}
			return maintenanceObject;
		}

		/// <summary>
		/// NoConnection and NotAbleToGetADatabaseSettings mark the database down and discard the
		/// result. Any other return code marks it running, even when no table came back. A returned
		/// table replaces all in-memory statistics inside the lock, and a row that fails is logged
		/// and skipped.
		/// </summary>
		public void LoadStatistics() {
			DataTable statusTable = null;
			try {

				GFILog.LogInfo(">>");
				returnCodes retCode = dbManager.ExecuteSelectQuery(CreateDatabaseInformationObject(), SQL_STATUS, ref statusTable);
				if ((retCode == returnCodes.NoConnection) || (retCode == returnCodes.NotAbleToGetADatabaseSettings))
				{
					IsDatabaseServerRunning = false;
					statusTable = null;
				}
				else {
					IsDatabaseServerRunning = true;
				}
				if (statusTable != null) {
					lock (computersStatistics) {
						CheckStatisticsDay();
						allComputersStatistics = new ComputerStatisticsData(this.minDateTime, this.maxDateTime);
						allComputersStatistics.ComputerName = string.Empty;
						computersStatistics.Clear();
						foreach (DataRow row in statusTable.Rows)
						{
							try
							{
								string computerName = (string)row["COMPUTER_NAME"];
								ComputerStatisticsData computerStatistic = null;
								if (computersStatistics.ContainsKey(computerName.ToLower()))
								{
									computerStatistic = computersStatistics[computerName.ToLower()];
								}
								else {
									computerStatistic = new ComputerStatisticsData(this.minDateTime, this.maxDateTime);
									computerStatistic.ComputerName = computerName;
									computersStatistics.Add(computerName.ToLower(), computerStatistic);
								}
								UpdateComputerStatistic(allComputersStatistics, row);
								UpdateComputerStatistic(computerStatistic, row);
							}
							catch (Exception ex)
							{
								GFILog.LogError(ex.Message);
							}
						}
					}
					// Set after the lock is released. The StatisticsLoad event is raised on the UI
					// thread only when a table was returned.
					this.areStatisticsLoad = true;
					this.Invoke(new StatusChangedDelegate(this.OnStatisticsLoad));
				}
				GFILog.LogInfo("<<");
			}
			catch (Exception ex)
			{
				GFILog.LogError("Error: {0}", ex.Message);
			}
		}

		/// <summary>
		/// Replaces the all-computers totals instead of clearing them, so callers holding the old
		/// object keep their old data; the per-computer table is emptied under its lock.
		/// </summary>
		public void ClearStatistics() {
			lock (computersStatistics) {
				areStatisticsLoad = false;
				computersStatistics.Clear();
				allComputersStatistics = new ComputerStatisticsData(minDateTime, maxDateTime);
				allComputersStatistics.ComputerName = string.Empty;
			}
		}

		/// <summary>
		/// Empties the data but keeps AreStatisticsLoad as it was. It then tells subscribers
		/// directly, on the calling thread rather than through Invoke, with an AgentStatus message
		/// carrying null data.
		/// </summary>
		public void ClearStatisticsInternal() {
			try {
				bool loadedStatistics = areStatisticsLoad;
				ClearStatistics();
				areStatisticsLoad = loadedStatistics;
				if ( communicationDataReceived != null ) {
					communicationDataReceived("AgentStatus", null);
				}
			}
			catch (Exception ex) {
				GFILog.LogError("Error claning statistics: " + ex.Message);
			}
		}

		/// <summary>
		/// A new DbOperationsPlugin is created for each Rollover message, and the call runs on the
		/// communication thread.
		/// </summary>
		private void MakeDatabaseRollover()
		{
			DbOperationsPlugin dbPlugin = new DbOperationsPlugin();
			dbPlugin.RollOverEvents(true, null);
		}
	
		#endregion

	}
}
