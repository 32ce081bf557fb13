/*
 * Runs the computers page: a tree of computer groups, a virtual list of the computers in the
 * selected group, and a list of activity messages. A background thread copies every computer from
 * the shared ESECCrmi.Computers object while holding the shared lock, builds ComputerRow lists and
 * parallel sort-key lists, and hands them to the UI thread, which caches them per group GUID. The
 * list view asks for each cell through GetComputerByIndex, which maps a display row to a data row.
 * User actions and requests from other plug-ins change computers between Begin and Commit or
 * Cancel inside that lock, then broadcast a refresh and reload the list. One mutex keeps the
 * reload thread and the delete thread from running their work at the same time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using CommonUtils;
using ProtectionPolicies;
using ESECCrmi;
using LandetroAppFramework;
using LandetroAppFramework.Exceptions;
using LandetroAppFramework.UI;
using GfiLogging;
using OpCommon;

namespace Computers
{
    /// <summary>
    /// Represents a Computers plug-in.
    /// </summary>
    /// <remarks>
    /// To specify the type of this plug-in or add additional properties
    /// use the <see cref="LandetroAppFramework.PageAttribute">PageAttribute</see>.
    /// </remarks>
    /// 
    [Page()]
    public class ComputersPlugIn : PageControl
    {
        private LandetroAppFramework.UI.TreeNavigationPanel navPnComputers;
        private LandetroAppFramework.UI.ActionsNavigationPanel actionsNavigationPanel1;
        private System.Windows.Forms.Panel panelBand;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label labelBand;
        private CommonUtils.OverlappedControl overlappedControl1;
        private System.Windows.Forms.Panel panelComputers;
        private System.Windows.Forms.Panel pnComputers;
        private System.Windows.Forms.ImageList globalImages;
        private LandetroAppFramework.UI.ActionLinkLabel actionLinkDeploySelected;
        private LandetroAppFramework.UI.ActionLinkLabel actionLinkScheduleDeployment;
        private LandetroAppFramework.UI.ActionLinkLabel actionLinkRemoveSelected;
        private LandetroAppFramework.UI.ActionLinkLabel actionLinkAssignPolicy;
        private LandetroAppFramework.UI.ActionLinkLabel actionLinkMoveToGroup;
        private LandetroAppFramework.UI_Controls.ActionsNavigationPanelEx helpNavigationPanel;
        private LandetroAppFramework.UI.ActionLinkLabel actionLinkHelp;
        private LandetroAppFramework.UI.PageHeader pageHeader1;
        private System.Windows.Forms.Panel panel2;
        /// <summary>
        /// Runs in virtual mode, so it holds no items of its own: each cell's text, image and
        /// colour come from the QueryItem handlers below, and VirtualListSize alone sets the row
        /// count.
        /// </summary>
        private VirtualListView lvComputers;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.Label lblNoComputers;
        private System.Windows.Forms.Timer timerComputers;
        private System.Windows.Forms.ContextMenuStrip computersMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem addNewComputerToolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem deploymentToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem deploySelectedAgentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sheduleToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem moveToAnotherPolicyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteComputersMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteComputersWithoutUninstallMenuItem;
        private System.Windows.Forms.ImageList computersIcon;
        private System.Windows.Forms.ContextMenuStrip deploymentMenu;
        private System.Windows.Forms.ToolStripMenuItem deployAgentsToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem scheduleDeploymentToolStripMenuItem;
        private LandetroAppFramework.UI.ActionsNavigationPanel commonTasksNavigationPanel;
        private LandetroAppFramework.UI.ActionLinkLabel actionLinkNewGroup;
        private LandetroAppFramework.UI.ActionLinkLabel actionLinkAddComputer;
        private LandetroAppFramework.UI.ActionLinkLabel actionLinkDeployAll;
        private LandetroAppFramework.UI.ActionLinkLabel actionLinkSettings;
        private ContextMenuStrip groupsMenuStrip;
        private ToolStripMenuItem createGroupToolStripMenuItem;
        private ToolStripMenuItem renameGroupToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem logonCredentialsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem moveToAnotherGroupTtoolStripMenuItem;
        private ToolStripMenuItem SetLogonCredentialsToolStripMenuItem;
        private LandetroAppFramework.UI.ActionLinkLabel actionLinkSetDescription;
        private ToolStripMenuItem setDescriptionMenuItem;
        /// <summary>
        /// Parameterless delegate passed to Invoke, so that completion methods started from worker
        /// threads (reload, delete, banner check, queued requests) run on the thread that owns the
        /// controls.
        /// </summary>
        public delegate void DelegateFromThread();
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem addComputersToolStripMenuItem;
        private ToolStripMenuItem deploymentToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private LandetroAppFramework.UI.ActionLinkLabel actionLinkSetLogonCredentials;
        private ToolStripMenuItem deployAgentsToolStripMenuItem;
        private ToolStripMenuItem scheduleDeploymentForAgentsToolStripMenuItem;
        private SplitContainer splitContainer1;
        private VirtualListView lvMessages;
        private ColumnHeader columnDateTime;
        private ColumnHeader columnMessages;
        private System.Windows.Forms.ContextMenuStrip computersMessagesMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem clearAllMessagesToolStripMenuItem;
        private System.ComponentModel.BackgroundWorker backgroundWorkerComputerMessages;
        private ToolTip toolTipHelp;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Access masks for OpenSCManager and OpenService in DetermineServiceLogonUser; the second
        /// is the one the service handle needs before QueryServiceConfig can read its
        /// configuration.
        /// </summary>
        private const int SC_MANAGER_ALL_ACCESS = 0xF003F;
        private const int SERVICE_QUERY_CONFIG = 1;


        /// <summary>
        /// Win32 call that writes a QUERY_SERVICE_CONFIG, followed by the strings its pointer
        /// fields refer to, into the caller's buffer; it returns false if the buffer is too small,
        /// and pcbBytesNeeded then holds the required size.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("advapi32.dll", EntryPoint = "QueryServiceConfig", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool QueryServiceConfig(
                                        IntPtr hService,
                                        IntPtr intPtrQueryConfig,
                                        uint cbBufSize,
                            out uint pcbBytesNeeded);

        /// <summary>
        /// A null machine name opens the service control manager of the local computer; IntPtr.Zero
        /// is returned on failure, with the error code available because SetLastError is true.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("advapi32.dll", EntryPoint = "OpenSCManager", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr OpenSCManager(string lpMachineName, string lpDatabaseName, uint dwDesiredAccess);
        /// <summary>
        /// Opens a single service by name on an already open manager handle; IntPtr.Zero means
        /// failure.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("advapi32.dll", EntryPoint = "OpenService", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr OpenService(IntPtr hSCManager, string lpServiceName, uint dwDesiredAccess);





        /// <summary>
        /// Managed mirror of the native structure, field for field and in the same order, which is
        /// what LayoutKind.Sequential keeps. It is a class, so Marshal.PtrToStructure can fill an
        /// instance that already exists, and the LPWStr fields are copied out of the native buffer
        /// into managed strings at that point.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class QUERY_SERVICE_CONFIG
        {
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 dwServiceType;
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 dwStartType;
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 dwErrorControl;
            [MarshalAs(UnmanagedType.LPWStr )]
            public string lpBinaryPathName;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpLoadOrderGroup;
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 dwTagID;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpDependencies;
            /// <summary>
            /// Account the service runs under: the only field DetermineServiceLogonUser reads after
            /// the copy.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpServiceStartName;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpDisplayName;
        }


        private enum ComputersTaskPadActions
        {
            AddComputers,
            DeployAgents,
            LogonCredentials,
            ADDeployment,
        }

        /// <summary>
        /// Rows of the group now shown; every index held in CurrentSortedComputersList points into
        /// this list.
        /// </summary>
        private TSafeList<ComputerRow> CurrentComputersList
        {
            get { return this.currentComputersList; }
        }

        /// <summary>
        /// Sort keys for the rows now shown, each paired with the index of its row in
        /// CurrentComputersList; GetComputerByIndex reads the pairs forwards or backwards to show
        /// ascending or descending order.
        /// </summary>
        private TSafeMySortedList CurrentSortedComputersList
        {
            get { return this.currentSortedComputersList; }
        }
        /// <summary>
        /// Environment.TickCount at the end of the last reload pass, used by the reload thread to
        /// keep unforced passes at least one second apart.
        /// </summary>
        private int reloadTime;
        /// <summary>
        /// Account shown in the login column for computers whose InheritLogonCredentials is "1";
        /// Load fills it and leaves it empty when the service configuration cannot be read.
        /// </summary>
        private string serviceLogonUser;

        // AutoDiscovery status
        private DiscoveryStatusHelper currentStatus;

        // Computers by group
        private TSafeDictionary<String, TSafeList<ComputerRow>> computersDictionary;

        // Computers sorted criteria by group
        private System.Collections.Generic.Dictionary<string, TSafeMySortedList> computersSortedDictionary;

        // List of group guids and names
        private System.Collections.Generic.Dictionary<string, string> groupsList;

        // Current computers
        private TSafeList<ComputerRow> currentComputersList;

        // Current sorted criteria
        private TSafeMySortedList currentSortedComputersList;

        // Background thread to reload computers
        private System.Threading.Thread reloadComputersThread;
        /// <summary>
        /// Set by StopComputersWorker; the reload thread checks it after each row it builds and
        /// stops early once it sees it.
        /// </summary>
        private bool computersCancelThreadUpdate;
        /// <summary>
        /// While true, the reload thread skips its one-second wait and ends after the current pass
        /// instead of watching for further changes.
        /// </summary>
        private bool forceComputersReload;

        // Background thread to delete computers
        private System.Threading.Thread deleteComputersThread;

        // Mutex for computers handling functions 
        private System.Threading.Mutex computersHandlingMutex;

        // Sort order for computers
        private bool computersSortedAscending = true;

        // Current column used for sorting
        private ComputersColumn selectedComputersColumn;

        // Groups options
        private bool groupsInitialized;

        // Sync lock objects
        private object lockFlags = new object();
        private object refreshComputersNeededLock = new object();
        /// <summary>
        /// Created once per page in Load, unlike the computers lock, which is shared between
        /// plug-ins through the framework.
        /// </summary>
        private object crmiPoliciesLock;
        /// <summary>
        /// Holds the policy names the reload thread shows in the Policy column, and the policy
        /// lookups made while deleting.
        /// </summary>
        private ESECCrmi.Policies crmiPolicies;
        private object crmiComputersLock;
        private ESECCrmi.Computers crmiComputers;
        /// <summary>
        /// Source of the localized activity message templates; the constructor binds it to the
        /// "AutoProtect" module before any message is formatted.
        /// </summary>
        private ESECCrmi.ModuleStrings moduleStrings;


        /// <summary>
        /// Gets the computers object that every plug-in of the framework shares, creating and
        /// publishing it on first use. Lookup and creation both happen inside the lock, so callers
        /// that pass the lock from GetCrmiComputersLock end up with one common instance rather than
        /// one each.
        /// </summary>
        private ESECCrmi.Computers GetCrmiComputers(object crmiComputersLock)
        {
            ESECCrmi.Computers computers;

            // The check and the SetSharedObject call have to stay inside the lock; if they were
            // split, two callers could each see null and publish different objects.
            lock (crmiComputersLock)
            {
                computers = (ESECCrmi.Computers)this.Framework.GetSharedObject("CrmiComputers");
                if (computers == null)
                {
                    computers = new ESECCrmi.Computers("Computers.ComputersPlugin.GetCrmiComputers");
                    this.Framework.SetSharedObject("CrmiComputers", computers);
                }
            }
            return computers;
        }

        /// <summary>
        /// Returns the object stored under "CrmiComputersLock" in the framework's shared objects,
        /// creating it when absent, so that every page locking on the result locks the same object
        /// before touching the shared computers data.
        /// </summary>
        private object GetCrmiComputersLock()
        {
            object lockObj;
            lockObj = this.Framework.GetSharedObject ("CrmiComputersLock");
            if (lockObj == null)
            {
                lockObj = new object();
                this.Framework.SetSharedObject ("CrmiComputersLock", lockObj);
            }
            return lockObj;
        }

        // OnRequest thread-safe get/set
        public bool RefreshComputersNeeded
        {
            // Read by the reload thread at the top of each loop pass; ReloadComputers sets it from
            // the UI thread, so a request made while a pass is running sends the running thread
            // through one more pass.
            get
            {
                Boolean val;
                lock (this.refreshComputersNeededLock)
                {
                    val = this.refreshComputersNeeded;
                } 
                return val;
            }
            // Each access takes the lock, so a write from the UI thread and a read or clear on the
            // reload thread never overlap.
            set
            {
                lock (this.refreshComputersNeededLock)
                {
                    this.refreshComputersNeeded = value;
                }
            }
        }

        /// <summary>
        /// Backs RefreshComputersNeeded; use only through the property, so that access always goes
        /// through refreshComputersNeededLock.
        /// </summary>
        private bool refreshComputersNeeded;
        /// <summary>
        /// Stays false until the page first gets focus (ComputersPlugIn_Enter); until then
        /// CheckDeploymentBannerIsRequired does nothing, so no banner thread starts while the page
        /// is still being built.
        /// </summary>
        private bool pluginFullyInitialized;

        // Used to quitly close the thread when the plugin is closed
        private bool pluginIsClosing = false;

        // Used to know when to refresh the computers
        private bool pluginIsActive = true;

        // Policies logging class
        private PoliciesLogging policiesLogging;

        // Current group filter when updating computers
        private string currentGroupGuid;

        // Keeps information when the group is changed
        private bool groupChanged;

        // Keeps information when the computers list is changed
        private bool computersListChanged;

        // This datetime is used for each entry in the log file 
        private DateTime lastRefreshTime = System.DateTime.Now;

        // Computer activity history stuff
        private ESECCrmi.ComputerActivityHistory crmiActivities;

        // Help file
        string helpFile;
        /// <summary>
        /// A numeric value is opened as a help topic ID and anything else as a keyword; LaunchHelp
        /// makes that choice.
        /// </summary>
        string topicIdComputers;

        // Used by the thread to search by site
        private TSafeList<ComputerRow> localComputersList;

        // Used by the thread to search by site
        private TSafeMySortedList localSortedComputersList;

        // Used to keep selected computer indices
        private System.Collections.Generic.Dictionary<string, int> selectedComputerGuids;

        // Used to ignore selection changes while the selection is restored
        private bool updateSelectedComputerIndices = true;

        // Used to know when to enable/disable the "update advised" bar
        private bool showUpdateBar;
        // used by the thread
        private string showDeploymentBanner = "";

        // Control the modeless form for deployment selection
        private SelectComputersDeployment computersSelection;

        // Control the cursor refresh
        private bool deleteCompThreadIsRunning;

        // Don't uninstall agents for computers scheduled for deletion
        private bool deleteWithoutUninstall;

        // Control the selected computers count
        private int selectedComputersCount;

        // Used to keep current culture info
        private System.Globalization.CultureInfo mainCultureInfo = System.Threading.Thread.CurrentThread.CurrentUICulture;

        // Deleting computers from list
        private List<Int32> deletingIndexes;

        // Computer with protection
        private AddComputers addComputerWithProtection;

        // When renaming a group, used to keep the sender id
        private string beforeEditComputerGroup;

        // used to keep track of Computer Activities
        private List<ESECCrmi.ComputerActivityEntry> computerActivities;

        /// <summary>
        /// Initializes a new instance of the <see cref="ComputersPlugIn"/> class.
        /// </summary>
        /// 
        public ComputersPlugIn() : base()
        {
           // Start time for the elapsed-time entry written to the log at the end of the
           // constructor.
           DateTime dt = DateTime.Now ;
           this.currentStatus = new DiscoveryStatusHelper ();
            // Must run before any of the control properties set below, because it is what creates
            // those controls.
            this.InitializeComponent();

            // A count no real selection can have, so the first SelectedIndexChanged never takes
            // the "same count" branch: with nothing selected it goes to the branch that disables
            // every selection action, and with rows selected to the full re-evaluation.
            selectedComputersCount = -1;

            this.commonTasksNavigationPanel.Title = global::Computers.Properties.Resources.CommonTasksName;
            this.actionLinkNewGroup.Text = global::Computers.Properties.Resources.ActionNewGroup;
            this.actionLinkAddComputer.Text = global::Computers.Properties.Resources.ActionAddComputers;
            this.actionLinkDeployAll.Text = global::Computers.Properties.Resources.ActionDeployAllComputers;
            this.actionLinkSettings.Text = global::Computers.Properties.Resources.ActionsSettings;
            this.actionLinkNewGroup.Text = global::Computers.Properties.Resources.ActionNewGroup;
            this.actionLinkAddComputer.Text = global::Computers.Properties.Resources.ActionAddComputers;
            this.actionLinkDeployAll.Text = global::Computers.Properties.Resources.ActionDeployAllComputers;

            this.actionsNavigationPanel1.Title = global::Computers.Properties.Resources.ActionsName + ":";
            this.actionLinkDeploySelected.Text = global::Computers.Properties.Resources.ActionsDeploySelected;
            this.actionLinkScheduleDeployment.Text = global::Computers.Properties.Resources.ActionsScheduleDeployment;
            this.actionLinkRemoveSelected.Text = global::Computers.Properties.Resources.ActionsRemoveComputer;
            this.actionLinkAssignPolicy.Text = global::Computers.Properties.Resources.ActionsAssignPolicy;
            this.actionLinkMoveToGroup.Text = global::Computers.Properties.Resources.ActionsMoveToGroup;
            this.actionLinkSetDescription.Text = global::Computers.Properties.Resources.ActionsSetDescription;
            this.actionLinkSettings.Text = global::Computers.Properties.Resources.ActionsSettings;
            this.helpNavigationPanel.Title = global::Computers.Properties.Resources.HelpName + ":";
            this.actionLinkHelp.Text = global::Computers.Properties.Resources.ActionsHelp;


            this.policiesLogging = new PoliciesLogging();
            this.deletingIndexes = new List<Int32>();
            this.groupsList = new System.Collections.Generic.Dictionary<string, string>();
            this.currentGroupGuid = "";

            // Both caches are keyed by group GUID, with "" standing for the all-computers root
            // node; an entry in one is always added to the other at the same moment.
            this.computersDictionary = new TSafeDictionary<String, TSafeList<ComputerRow>>();
            this.computersSortedDictionary = new System.Collections.Generic.Dictionary<string, TSafeMySortedList>();

            // Rows start out sorted by the last-update column, ascending, which the field
            // initializer above already sets.
            this.selectedComputersColumn = ComputersColumn.LastUpdate;

            this.groupsInitialized = false;
            this.computerActivities = new List<ESECCrmi.ComputerActivityEntry>();
            this.crmiActivities = new ESECCrmi.ComputerActivityHistory();
            this.moduleStrings = new ESECCrmi.ModuleStrings();
            // The module name chooses which table the "IDS_..." message keys in
            // FormatComputerMessageString are looked up in.
            this.moduleStrings.SetModule("AutoProtect");
            computersMenuStrip.Renderer = new LandetroAppFramework.UI.ToolStrips.ContextMenuStripRenderer();

            LoadHelpTopics();

            // Unnamed, so it is local to this process; both the reload thread and the delete
            // thread must own it before reading or writing rows.
            this.computersHandlingMutex = new System.Threading.Mutex();

            // Neither thread is started here. Having objects in place lets the IsAlive checks, and
            // the lock on reloadComputersThread, work before the first reload or delete;
            // ReloadComputers and DeleteSelectedComputers create fresh Thread objects whenever
            // they start one.
            this.reloadComputersThread = new System.Threading.Thread(new System.Threading.ThreadStart(ReloadComputersInThread));
            this.reloadComputersThread.IsBackground = true;

            this.deleteComputersThread = new System.Threading.Thread(new System.Threading.ThreadStart(DeleteSelectedComputersInThread));
            this.deleteComputersThread.IsBackground = true;


            GFILog.LogInfo ("contructor total elapsed time {0}", (DateTime.Now-dt) .ToString ()) ;
        }

        /// <summary>
        /// Builds the help file path from the directory of this assembly and the stored file name.
        /// GetDirectoryName returns the directory without a trailing separator, so the stored name
        /// is appended exactly as it is.
        /// </summary>
        private void LoadHelpTopics()
        {
            string execPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            ESECCrmi.HelpTopics ht = new ESECCrmi.HelpTopics();
            // Plain concatenation: for the path to be valid, the text stored under "HelpFile" has
            // to begin with its own separator.
            helpFile = execPath + ht.GetText("HelpFile");
            topicIdComputers = ht.GetText("ComputersTopicId");
        }

        /// <summary>
        /// Picks the ShowHelp overload from the form of the topic: for example "1200" opens topic
        /// ID 1200, while "computers.htm" makes Convert.ToInt32 throw a FormatException and is
        /// passed as a keyword instead.
        /// </summary>
        private void LaunchHelp(string topicId)
        {
            bool isNumericTopicId = true;
            try
            {
                // Parsed only to test the format; the value is thrown away. A null topic converts
                // to 0 without throwing, so it takes the topic-ID path.
                Int32 intTopicId = Convert.ToInt32(topicId);
            }
            catch
            {
                isNumericTopicId = false;
            }

            if (isNumericTopicId)
            {
                Help.ShowHelp(this, helpFile, HelpNavigator.TopicId, topicId);
            }
            else
            {
                Help.ShowHelp(this, helpFile, topicId);
            }
        }


        /// <summary>
        /// Called to notify plug-in that it is about to close.
        /// </summary>
        public override void OnClose()
        {
            // Background threads check this flag before calling Invoke, so no completion method is
            // marshalled onto a page that is closing.
            this.pluginIsClosing = true;
        }

        private void ComputersPlugIn_Leave(object sender, System.EventArgs e)
        {
            // While false, OnReloadComputersFinished leaves the framework status bar alone, so
            // another page's status text is not overwritten when this page is not the one in
            // front.
            this.pluginIsActive = false;
        }

        /// <summary>
        /// Called to notify plug-in that it is the currently selected plug-in.
        /// This is where you do any page startup or initialization processing.
        /// </summary>
        public override void OnSelect()
        {
            
            // The license is checked again on every selection, so a key entered while the page is
            // hidden takes effect the next time it is shown.
            ESECCrmi.Licensing lic = new ESECCrmi.Licensing();
            General.LicenseValidator validator = new General.LicenseValidator(lic.GetLicenseKey());
            bool lockFeatures = !validator.IsValid;
            GFILog.LogInfo("The plugin was selected");
            DateTime dt = DateTime.Now;
            // Groups are read once, or again after ResetEverything clears the flag. Selecting the
            // root node raises AfterSelect, and that is what loads the first list of computers.
            if (!this.groupsInitialized)
            {
                this.LoadGroups(true);
                if (this.navPnComputers.Nodes.Count > 0)
                {
                    this.navPnComputers.SelectedNode = this.navPnComputers.Nodes[0];
                }
            }
            this.navPnComputers.Title = global::Computers.Properties.Resources.ComputerGroupsName + ":";
            ListViewUtils listViewUtils = new ListViewUtils();

            GFILog.LogInfo("Exiting from OnSelect");

            // An invalid license hides the deploy, settings, assign-policy and add links and moves
            // the remaining links up by 50 pixels: for example, MoveToGroup goes from y=55 to y=5,
            // so no gap is left where the hidden links were.
            if (lockFeatures)
            {
                actionLinkDeployAll.Visible = false;
                actionLinkSettings.Visible = false;
                actionLinkDeploySelected.Visible = false;
                actionLinkScheduleDeployment.Visible = false;
                actionLinkAssignPolicy.Visible = false;
                actionLinkAddComputer.Visible = false;

                // These four positions and the ones in the else branch differ by exactly 50
                // pixels; if links are added or moved, both sets need to change together.
                actionLinkMoveToGroup.Location = new System.Drawing.Point(10, 5);
                actionLinkSetLogonCredentials.Location = new System.Drawing.Point(10, 20);
                actionLinkSetDescription.Location = new System.Drawing.Point(10, 35);
                actionLinkRemoveSelected.Location = new System.Drawing.Point(10, 55);

                addNewComputerToolStripMenuItem1.Enabled = false;
                deploymentMenu.Enabled = false;
                deploymentToolStripMenuItem.Enabled = false;
                addComputersToolStripMenuItem.Enabled = false;

            }
            else
            {
                actionLinkDeployAll.Visible = true;
                actionLinkSettings.Visible = true;
                actionLinkDeploySelected.Visible = true;
                actionLinkScheduleDeployment.Visible = true;
                actionLinkAssignPolicy.Visible = true;
                actionLinkAddComputer.Visible = true;


                actionLinkMoveToGroup.Location = new System.Drawing.Point(10, 55);
                actionLinkSetLogonCredentials.Location = new System.Drawing.Point(10, 70);
                actionLinkSetDescription.Location = new System.Drawing.Point(10, 85);
                actionLinkRemoveSelected.Location = new System.Drawing.Point(10, 105);

                addNewComputerToolStripMenuItem1.Enabled = true;
                deploymentMenu.Enabled = true;
                deploymentToolStripMenuItem.Enabled = true;
                addComputersToolStripMenuItem.Enabled = true;

            }

        }



        /// <summary>
        /// Reads all computer groups into groupsList (GUID to name) and, when refreshTree is true,
        /// rebuilds the tree under a root node whose Tag is "". Callers pass false when only the
        /// names are needed, for example after a rename, so that the tree and its selection are
        /// left as they are.
        /// </summary>
        private void LoadGroups(bool refreshTree)
        {
            // Tag "" is what marks the all-computers node: RefreshComputers treats that GUID as
            // "no filter", and the menu and key handlers refuse to rename or delete it.
            TreeNode groupsNode = new TreeNode(global::Computers.Properties.Resources.AllComputersNodeName);
            groupsNode.Tag = "";

            // Clearing the nodes removes the old selection; the caller then has to select a node
            // for a list of computers to load.
            if (refreshTree)
            {
                this.navPnComputers.Nodes.Clear();
                this.navPnComputers.Nodes.Add(groupsNode);
            }

            ESECCrmi.ComputerGroups crmiGroups = new ESECCrmi.ComputerGroups();
            crmiGroups.Begin();

            this.groupsList.Clear();
            // Groups are walked with a cursor: MoveFirstGroup and MoveNextGroup return false once
            // there are no more groups.
            bool moveNext = crmiGroups.MoveFirstGroup();
            while (moveNext)
            {
                string name = crmiGroups.GetProperty("groupName");
                string guid = crmiGroups.GetProperty("groupGUID");

                // A group with an empty GUID or an empty name ends the walk, and the groups after
                // it are never read.
                if (guid == "" || name == "")
                {
                    break;
                }

                // Dictionary.Add throws if the same GUID comes up twice, which would stop the walk
                // at that point.
                this.groupsList.Add(guid, name);
                if (refreshTree)
                {
                    TreeNode thisGroup = new TreeNode(name);
                    thisGroup.Tag = guid;
                    groupsNode.Nodes.Add(thisGroup);
                }
                moveNext = crmiGroups.MoveNextGroup();
            }

            // Cancel ends the read without writing anything back.
            crmiGroups.Cancel();
            if (refreshTree)
            {
                groupsNode.ExpandAll();
            }
            this.groupsInitialized = true;
        }

        /// <summary>
        /// Whatever the state of the computers, this only ever sets the result to false.
        /// </summary>
        private void CurrentPolicyRequiresUpdate(ref bool sheduleAvailable)
        {
            sheduleAvailable = false;
        }

        /// <summary>
        /// Handles the AfterSelect event of the navPnComputers control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.TreeViewEventArgs"/> instance containing the event data.</param>
        private void navPnComputers_AfterSelect(Object sender, TreeViewEventArgs e)
        {
            // Panel index 1 is panelComputers, the second entry of overlappedControl1.Panels and
            // the panel that holds the list; only while it is shown is a running reload stopped
            // before the group changes.
            if (this.overlappedControl1.PanelIndex == 1)
            {
                StopComputersWorker();
            }

            // Report status for new computers list
            this.Framework.SetStatusBar("", -1, false);
            LoadComputers(e.Node.Tag.ToString());
        }

        /// <summary>
        /// Loads the computers.
        /// </summary>
        /// <param name="groupGuid">The group filter.</param>
        private void LoadComputers(string groupGuid)
        {
            
            // Clearing the selection and shrinking the view to zero rows first keeps the view from
            // asking for rows of the old group while the lists are being swapped.
            this.lvComputers.SelectedIndices.Clear();
            this.lvComputers.VirtualListSize = 0;
            this.RefreshComputers(groupGuid);
            // Called directly, with null arguments, so the action links and menu items match the
            // now-empty selection without waiting for an event.
            this.lvComputers_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Refreshes the computers.
        /// </summary>
        /// <param name="groupGuid">The group GUID.</param>
        private void RefreshComputers(string groupGuid)
        {
            // Remembers that the group changed, so that ReloadComputers forces the next reload
            // pass.
            if (this.currentGroupGuid != groupGuid)
            {
                this.groupChanged = true;
            }
            this.currentGroupGuid = groupGuid;

            // Check if computers for selected site are already in memory
            if (!this.computersDictionary.ContainsKey(groupGuid))
            {
                // New group, no computers for it
                this.currentComputersList = new TSafeList<ComputerRow>();
                // A group seen for the first time gets empty lists straight away, so
                // GetComputerByIndex and the view have lists to read while the thread is still
                // filling the real ones.
                this.computersDictionary.Add(groupGuid, this.CurrentComputersList);

                this.currentSortedComputersList = new TSafeMySortedList();
                this.computersSortedDictionary.Add(groupGuid, this.CurrentSortedComputersList);
                this.ReloadComputers(true);
                return;
            }

            // This group is in the dictionary. Read computers info for it
            this.currentComputersList = this.computersDictionary[groupGuid];
            // A cached group is shown from its previous rows at once; the forced reload below then
            // replaces them with fresh data.
            this.currentSortedComputersList = this.computersSortedDictionary[groupGuid];
            this.ReloadComputers(true);
        }

        /// <summary>
        /// Reloads the computers.
        /// </summary>
        /// <param name="forceReload">if set to <c>true</c> [force reload].</param>
        private void ReloadComputers(bool forceReload)
        {
            // Asks for a reload and starts the worker thread only if none is running; a thread
            // that is already running sees RefreshComputersNeeded and makes one more pass.
            // forceReload, or a pending group change, makes that pass skip the one-second wait and
            // stop after one pass.
            try
            {
                GFILog.LogInfo (">>");
                // Locking on the current thread object keeps two UI-side callers from both finding
                // no thread alive and each starting one.
                lock (this.reloadComputersThread)
                {
                    // A group change forces the reload even when the caller passed false, because
                    // the cached rows belong to another filter.
                    if (this.groupChanged || forceReload)
                    {
                        this.forceComputersReload = true;
                    }

                    // Set before the IsAlive check, so a thread that is about to finish still sees
                    // it, or else a new thread is started to serve it.
                    this.RefreshComputersNeeded = true;

                    // A Thread object cannot be started twice, so each reload creates a new one;
                    // groupChanged is cleared only here, when the new thread will pick up the
                    // current group.
                    if (!this.reloadComputersThread.IsAlive)
                    {
                        this.groupChanged = false;

                        // Create and start a thread for computers 
                        GFILog.LogInfo("Starting thread...");
                        this.lblNoComputers.Text = global::Computers.Properties.Resources.ProtectionPolicyComputersBusy;
                        // Clears any earlier cancel request; otherwise the new thread would stop
                        // after its first row.
                        this.computersCancelThreadUpdate = false;

                        // Background thread, so a reload still running does not keep the process
                        // alive after the main window closes.
                        this.reloadComputersThread = new System.Threading.Thread(new System.Threading.ThreadStart(ReloadComputersInThread));
                        this.reloadComputersThread.IsBackground = true;
                        this.reloadComputersThread.Start();
                    }
                }
                GFILog.LogInfo ("<<");
            }
            catch (System.Exception ex)
            {
                // Any failure to start the reload is logged and swallowed, and the list keeps its
                // previous rows.
                GFILog.LogError ("Error: {0}", ex.Message);
             
            }
        }

        /// <summary>
        /// Reloads the computers in thread.
        /// </summary>
        private void ReloadComputersInThread()
        {
            GFILog.LogInfo (">>");
            // Thread culture is not inherited here, so it is copied from the UI thread's culture;
            // the resource strings built into the rows are then in the same language as the rest
            // of the page.
            System.Threading.Thread.CurrentThread.CurrentUICulture = (System.Globalization.CultureInfo)this.mainCultureInfo.Clone();
            DateTime dtm = DateTime.Now;
            // Obtain the mutex
            if (!this.computersHandlingMutex.WaitOne(10000, false))
            {
                GFILog.LogWarning ("Mutex not available after 10 seconds...");
                return;
            }

            // Start of the whole run, compared with reloadTime at the end of each pass to decide
            // whether the thread may stop.
            int startTime = System.Environment.TickCount;

            // Returns early, with the flag still set, if the mutex cannot be had within 10 seconds
            // (for example while a delete holds it); the next ReloadComputers call then starts a
            // new thread.
            while (this.RefreshComputersNeeded)
            {
                // The flag is cleared before the pass starts, so a request that arrives during the
                // pass is not lost. Unforced passes then wait until one second has passed since
                // the last pass, checking every 10 ms: with reloadTime 5000 and TickCount 5400,
                // about 600 ms more.
                this.RefreshComputersNeeded = false;

                // Don't reload the computers in the one second timeframe from last reload
                while (!this.forceComputersReload && (System.Environment.TickCount - this.reloadTime) < 1000)
                {
                    // Sleep 10 miliseconds and try again
                    System.Threading.Thread.Sleep(10);
                }

                // Create new lists
                this.localComputersList = new TSafeList<ComputerRow>();
                // New lists every pass: the lists the view is reading are left alone until
                // OnReloadComputersFinished swaps these in on the UI thread.
                this.localSortedComputersList = new TSafeMySortedList();

                GFILog.LogInfo("Reading computers...");
                // Shared index: it walks the shared computers here and is then reused for the
                // cloned list below.
                Int32 index = 0;
                System.Collections.Generic.List<ESECCrmi.Computer> crmiComputersList = new List<Computer> ();
                // The shared object is only held long enough to clone every computer;
                // GetComputerAt returns null past the last one, and that ends the copy. Rows are
                // then built from the clones outside this lock.
                lock (this.crmiComputersLock)
                {
                    this.crmiComputers.Begin("ComputersPlugIn.ReloadComputersThread");
                    GFILog.LogInfo("Computers begin");
                    int startIndex = this.crmiComputers.GetComputerCount();
                    startIndex.ToString ();
                    Computer computer = this.crmiComputers.GetComputerAt(index);
                    while (computer !=null)
                    {
                        crmiComputersList.Add ((Computer) computer.Clone());
                        computer = crmiComputers.GetComputerAt(++index);
                    }
                    // Cancel because nothing is written; the clones carry everything the rows
                    // need.
                    this.crmiComputers.Cancel();
                    GFILog.LogInfo("Computers cancel");
                }
                // Row building, including the PolicyIdExists lookups that turn policy GUIDs into
                // names, happens while holding the policies lock.
                lock (this.crmiPoliciesLock)
                {
                    GFILog.LogInfo("Reading policies ...");
                    this.crmiPolicies.Begin();
                    crmiPolicies.Cancel();

                    index = 0;
                    // Walks the clones in the order the shared object returned them; that order
                    // becomes the data order that the sort indexes point into.
                    for (; index < crmiComputersList.Count; ++index)
                    {
                        Computer computer = crmiComputersList[index];
                        // An empty group GUID takes every computer. Otherwise String.Compare must
                        // return 0, a case-sensitive comparison made with the current culture.
                        if (this.currentGroupGuid == "" || String.Compare (computer.GroupGuid,this.currentGroupGuid) == 0   )
                        {
                            // ComputerRow is a flat view of one clone for the list; changing the
                            // row never changes the stored computer.
                            ComputerRow thisComputer = new ComputerRow();
                            thisComputer.ComputerName = computer.ComputerName;
                            thisComputer.Guid = computer.ComputerGuid;
                            thisComputer.SheduledFor = "";


                            // Without a pending deployment the row is up to date, but a computer
                            // with no policy says so in its status text, for example "No (no
                            // policy)" in the current language.
                            if (!computer.PendingDeployment)
                            {
                                thisComputer.UpToDate = global::Computers.Properties.Resources.ComputerStatusYes;
                                thisComputer.State = ComputerState.UpToDate;
                                if (computer.PolicyGuid == "")
                                {
                                    thisComputer.UpToDate = String.Format ("{0} ({1})",global::Computers.Properties.Resources.ComputerStatusNo, global::Computers.Properties.Resources.ComputerStatusNoPolicyAssigned);
                                }
                            }
                            else
                            {
                                // A pending deployment is shown by its type: install and update
                                // each have their own state, while a pending uninstall shares
                                // UpdatePending and differs only by its text and by Deleted.
                                if (computer.DeploymentType == (int)ESECCrmi.DeploymentType.dtInstall)
                                {
                                    if (computer.PolicyGuid == "")
                                    {
                                        thisComputer.UpToDate = String.Format ("{0} ({1})",global::Computers.Properties.Resources.ComputerStatusNo, global::Computers.Properties.Resources.ComputerStatusNoPolicyAssigned);
                                    }
                                    else
                                    {
                                        thisComputer.UpToDate = String.Format("{0} ({1})", global::Computers.Properties.Resources.ComputerStatusNo, global::Computers.Properties.Resources.ComputerStatusInstalationPending);
                                    }
                                    
                                    thisComputer.State = ComputerState.InstallPending;
                                }
                                else if (computer.DeploymentType == (int)ESECCrmi.DeploymentType.dtUpdate)
                                {
                                    thisComputer.UpToDate = String.Format ("{0} ({1})",global::Computers.Properties.Resources.ComputerStatusNo , global::Computers.Properties.Resources.ComputerStatusUpdatePending);
                                    thisComputer.State = ComputerState.UpdatePending;
                                }
                                else if (computer.DeploymentType == (int)ESECCrmi.DeploymentType.dtUninstall)
                                {
                                    thisComputer.UpToDate = String.Format ("{0} ({1})",global::Computers.Properties.Resources.ComputerStatusNo , global::Computers.Properties.Resources.ComputerStatusUninstalationPending);
                                    thisComputer.State = ComputerState.UpdatePending;
                                }

                                // Deleted is true only for a pending uninstall; it greys the row,
                                // changes its icon and hides remove and assign while the row is
                                // selected.
                                thisComputer.Deleted = (computer.DeploymentType == (int)DeploymentType.dtUninstall);

                                // A nonzero ScheduleDeployment is an OLE Automation date, whose
                                // whole part counts days and whose fraction is the time of day
                                // (x.5 is noon). It overrides the state with Sheduled and fills
                                // both the text and the DateTime used for sorting.
                                if (computer.ScheduleDeployment != 0L)
                                {
                                    thisComputer.State = ComputerState.Sheduled;
                                    thisComputer.SheduledFor = DateTime.FromOADate(computer.ScheduleDeployment).ToString();
                                    thisComputer.SheduledForNumeric = DateTime.FromOADate(computer.ScheduleDeployment);
                                }
                            }
                            // Numeric last-deployment value: QueryItemColor treats 0 or less as
                            // never deployed, and the LastUpdate column sorts it as a double.
                            thisComputer.LastUpdate = computer.LastDeployment;
                            if (computer.Alias == null) computer.Alias = "";
                            thisComputer.Description = computer.Alias;

                            // TryGetValue sets groupName to null when the GUID is not in
                            // groupsList, for example before LoadGroups has run, so Group can be
                            // null as well as empty.
                            string groupName = "";
                            if (     computer.GroupGuid != null && 
                                     computer.GroupGuid != "" 
                                     )
                            {
                                   // groupsList is read here on the reload thread; LoadGroups
                                   // fills it on the UI thread.
                                   this.groupsList.TryGetValue ( computer.GroupGuid, out groupName);                           
                            }
                            thisComputer.Group = groupName;
                            if (computer.LoginUserName == null) computer.LoginUserName = "";
                            // "1" means the computer uses the service's own account, so the row
                            // shows the account DetermineServiceLogonUser found.
                            if (computer.InheritLogonCredentials == "1")
                            {
                                thisComputer.LoginUser = serviceLogonUser;    
                            }
                            else
                            {
                                thisComputer.LoginUser = computer.LoginUserName;
                            }
                           
                            String policyName = "";
                            // Whatever PolicyIdExists returns for the GUID is shown as the policy
                            // name; the rest of the page treats an empty Policy as "no policy
                            // assigned".
                            if (computer.PolicyGuid != "")
                            {
                                policyName = crmiPolicies.PolicyIdExists(computer.PolicyGuid);
                                
                            }
                            thisComputer.Policy = policyName;

                            // The count taken before Add is the index the new row receives, and
                            // that index is stored beside its sort key.
                            int size = this.localComputersList.Count;
                            this.localComputersList.Add(thisComputer);

                            // Keys are always added as text here; OnReloadComputersFinished
                            // rebuilds them with the column's proper type once the rows are on the
                            // UI thread.
                            this.localSortedComputersList.Add(thisComputer.GetColumnOrderCriteria(this.selectedComputersColumn).ToString(), size);

                            // If mustCancel signaled, return;
                            if (this.computersCancelThreadUpdate)
                            {
                                // A cancelled run still hands over the rows built so far,
                                // unsorted, through OnReloadComputersFinished, unless the page is
                                // closing.
                                if (!this.pluginIsClosing)
                                {
                                    ComputersPlugIn.DelegateFromThread dcloser = new DelegateFromThread (OnReloadComputersFinished);
                                    this.Invoke(dcloser);
                                }
                                GFILog.LogInfo ("Policies canceled 1");
                                // The early return bypasses the release at the end of the method,
                                // so the mutex is released here.
                                this.computersHandlingMutex.ReleaseMutex();
                                return;
                            }

                        }
                    }
                    GFILog.LogInfo("Policies canceled 2");
                }

                // Marks the end of this pass for the one-second wait at the top of the next one.
                this.reloadTime = System.Environment.TickCount;

                //  If called with forceRefresh, exit at this point
                //  we don't want to wait for the computers to change
                //  A request raised during this pass (a group switch) still gets its pass: no
                //  new thread is started for it while this one runs.
                if (!this.RefreshComputersNeeded && (this.forceComputersReload || (this.reloadTime - startTime) > 1000))
                {
                    // A forced pass, or a run longer than one second, ends here when nothing new
                    // was asked for, clearing the force flag. If RefreshComputersNeeded is set
                    // again, the loop makes another pass with the force flag unchanged.
                    this.forceComputersReload = false;
                    break;
                }
            }

            // Sort the list
            this.localSortedComputersList.Sort(new Comparison<ObjectWithIndex>(this.SortList));
            GFILog.LogInfo ("elapsed time {0}", (DateTime.Now-dtm).ToString ());
            // Keys were just sorted ascending; a descending view is produced when rows are read,
            // by GetComputerByIndex. Invoke blocks until the UI thread has taken over the local
            // lists, and the mutex stays held until then, so no other run can replace them first.
            if (!this.pluginIsClosing)
            {
                ComputersPlugIn.DelegateFromThread dcomputers1 = new DelegateFromThread (OnReloadComputersFinished);                
                this.Invoke(dcomputers1);
            }

           // Release the mutex
            this.computersHandlingMutex.ReleaseMutex();
            // The mutex is released only after the UI thread has taken over this run's lists.
            GFILog.LogInfo ("<<");
        }

        /// <summary>
        /// Runs on the UI thread through Invoke, once per reload run. It stores the thread's lists
        /// as the rows of currentGroupGuid, resizes the view, rebuilds the sort keys for the
        /// current column, sets the header arrow, restores the saved selection and updates the
        /// label, the banner and the deploy commands.
        /// </summary>
        public void OnReloadComputersFinished()
        {
            GFILog.LogInfo(">>");
 
            // Adds the cache entries when the group has none yet and otherwise replaces them, so
            // both dictionaries always hold the same set of groups.
            if (!computersDictionary.ContainsKey (this.currentGroupGuid ))
            {
                this.computersDictionary.Add(this.currentGroupGuid, this.localComputersList );
                this.computersSortedDictionary.Add(this.currentGroupGuid , this.localSortedComputersList );

            }
            else
            {
                this.computersDictionary[this.currentGroupGuid ] = this.localComputersList;
                this.computersSortedDictionary[this.currentGroupGuid ] = this.localSortedComputersList;


            }
            // Read back from the dictionaries, so that the current lists and the cached lists are
            // the same objects.
            this.currentComputersList = this.computersDictionary[this.currentGroupGuid ];
            this.currentSortedComputersList = this.computersSortedDictionary[this.currentGroupGuid ];

            // report status for new computers list
            if (this.pluginIsActive)
            {
                // Only the page in front writes the status bar; ComputersPlugIn_Enter writes the
                // count when the page comes back.
                this.Framework.SetStatusBar(String.Format(global::Computers.Properties.Resources.TotalComputers, this.currentComputersList.Count), -1, false);
            }

            this.lvComputers.SuspendLayout();
            // The new row count must be set before any row is drawn, or the view would ask for
            // indexes the new lists do not have.
            this.lvComputers.VirtualListSize = this.currentComputersList.Count;
            this.lvComputers.Refresh();
            this.lvComputers.Cursor = Cursors.Default;

            // Read sort mode for current group
            bool ascending = this.computersSortedAscending;
            // The new rows are sorted by their text: flagged as changed, the method re-sorts them
            // with the column's key type and leaves the ascending flag as it is
            this.computersListChanged = true;
            ReorderComputersForColumn ((int) this.selectedComputersColumn);
            this.computersSortedAscending = ascending;

            // Column indexes are ComputersColumn values cast to int, so this bounds check keeps
            // the arrow from being put on a column that does not exist.
            if (this.selectedComputersColumn >= 0 && (int)this.selectedComputersColumn < this.lvComputers.Columns.Count)
            {
                if (this.computersSortedAscending)
                {
                    ListViewUtils.SetHeaderImage(this.lvComputers.Columns[(int)this.selectedComputersColumn], (int)Computers.IconIndexes.SortAscending);
                }
                else
                {
                    ListViewUtils.SetHeaderImage(this.lvComputers.Columns[(int)this.selectedComputersColumn], (int)Computers.IconIndexes.SortDescending);
                }
            }
            // Everything is ready, refresh computers list
            this.lvComputers.Refresh();
            this.lvComputers.ResumeLayout();

            // Items ordering changed, restore selected items
            RestoreComputersListSelectedIndices(false);

            // Replaces the "busy" text set by ReloadComputers; the label shows only when the group
            // has no rows.
            this.lblNoComputers.Text = global::Computers.Properties.Resources.ProtectionPolicyNoComputers;
            this.lblNoComputers.Visible = (this.currentComputersList.Count == 0);

            this.lastRefreshTime = System.DateTime.Now;

            // Asks a worker thread whether any computer still needs a deployment, which decides
            // whether the banner shows.
            CheckDeploymentBannerIsRequired();
            GFILog.LogInfo("<<");
            // Deploy-all commands are enabled only when the group shown has at least one row.
            this.actionLinkDeployAll.Enabled = this.currentComputersList.Count > 0;
            deploymentToolStripMenuItem.Enabled = this.currentComputersList.Count > 0;
            deploymentToolStripMenuItem2.Enabled = this.currentComputersList.Count > 0;
        }

        /// <summary>
        /// Lists the sort function (comparer)
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns></returns>
        int SortList(ObjectWithIndex x, ObjectWithIndex y)
        {
            // Compares only the keys. Each fill of a sorted list converts every key in the same
            // way, so one list holds a single key type: DateTime, double or string.
            return x.value.CompareTo(y.value);
        }

        /// <summary>
        /// Lists the sort with ascending.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns></returns>
        int SortListWithAscending(ObjectWithIndex x, ObjectWithIndex y)
        {
            // Check orientation
            if (!this.computersSortedAscending)
            {
                return y.value.CompareTo(x.value);
            }
            return x.value.CompareTo(y.value);
        }



        /// <summary>
        /// Gets the computer at given sorted index.
        /// </summary>
        /// <param name="sortedIndex">The index.</param>
        /// <returns></returns>
        private ComputerRow GetComputerByIndex(int sortedIndex)
        {
            // Maps a display row to a data row: ascending reads the sorted pair at the same
            // position, descending reads from the other end. With 5 rows, display row 0 reads pair
            // 4 when descending. An index at or past the end returns null, which the query
            // handlers treat as an empty cell.
            if (this.CurrentSortedComputersList.Count <= sortedIndex)
            {
                return null;
            }
            Int32 index = 0;
            // The keys stay sorted ascending at all times; only this choice of end makes the order
            // descending.
            if (this.computersSortedAscending)
            {
                index = CurrentSortedComputersList[sortedIndex].index;
            }
            else
            {
                index = this.CurrentSortedComputersList[this.CurrentSortedComputersList.Count - sortedIndex - 1].index;
            }
            // The row itself comes from the data list, by the index stored in the pair.
            return this.CurrentComputersList[index];
        }


        /// <summary>
        /// Reorders the computers for column.
        /// </summary>
        /// <param name="reorderedColumn">The reordered column.</param>
        private void ReorderComputersForColumn(int reorderedColumn)
        {
            // Returns at once while a delete is running, because that thread reads rows by the
            // display indexes saved at click time; sorting again would point those indexes at
            // other rows.
            if (this.deleteComputersThread.IsAlive)
            {
                return;
            }
            // Clicking the column that is already sorted, with no new rows since, only flips the
            // direction, because GetComputerByIndex can read the same keys backwards.
            if (this.selectedComputersColumn == (ComputersColumn)reorderedColumn && !this.computersListChanged)
            {
                // User selected the same column previously ordered.
                // Toggle orientation flag
                this.computersSortedAscending = !this.computersSortedAscending;
                if (this.computersSortedAscending)
                {
                    ListViewUtils.SetHeaderImage(this.lvComputers.Columns[(int)this.selectedComputersColumn], (int)Computers.IconIndexes.SortAscending);
                }
                else
                {
                    ListViewUtils.SetHeaderImage(this.lvComputers.Columns[(int)this.selectedComputersColumn], (int)Computers.IconIndexes.SortDescending);
                }
            }
            else
            {
                // Remove sort images from previous columns and set new image
                ListViewUtils.ClearHeaderImages(this.lvComputers);
                // Any other column starts with the ascending arrow, and its keys are rebuilt in
                // the type that sorts that column correctly.
                ListViewUtils.SetHeaderImage(this.lvComputers.Columns[reorderedColumn], (int)Computers.IconIndexes.SortAscending);
                // Scheduled time is sorted by DateTime rather than by its text, so dates compare
                // chronologically and not by how they happen to be formatted.
                if (reorderedColumn == (int)ComputersColumn.SheduledFor)
                {
                    // DATE
                    this.CurrentSortedComputersList.Clear();
                    for (int i = 0; i < this.CurrentComputersList.Count; ++i)
                    {
                        this.CurrentSortedComputersList.Add((DateTime)this.CurrentComputersList[i].GetColumnOrderCriteria((ComputersColumn)reorderedColumn), i);
                    }
                    this.CurrentSortedComputersList.Sort(new Comparison<ObjectWithIndex>(this.SortList));
                }
                else if (reorderedColumn == (int)ComputersColumn.LastUpdate)
                {
                    // DOUBLE
                    this.CurrentSortedComputersList.Clear();
                    for (int i = 0; i < this.CurrentComputersList.Count; ++i)
                    {
                        // Last update is sorted as a double: as numbers 9 comes before 10, while
                        // as text "10" comes before "9".
                        this.CurrentSortedComputersList.Add((double)this.CurrentComputersList[i].GetColumnOrderCriteria((ComputersColumn)reorderedColumn), i);
                    }
                    this.CurrentSortedComputersList.Sort(new Comparison<ObjectWithIndex>(this.SortList));
                }
                else
                {
                    // STRING
                    this.CurrentSortedComputersList.Clear();
                    for (int i = 0; i < this.CurrentComputersList.Count; ++i)
                    {
                        // All other columns are sorted by their text, compared with the string's
                        // own CompareTo.
                        this.CurrentSortedComputersList.Add(this.CurrentComputersList[i].GetColumnOrderCriteria((ComputersColumn)reorderedColumn).ToString(), i);
                    }
                    this.CurrentSortedComputersList.Sort(new Comparison<ObjectWithIndex>(this.SortList));
                }
                // Clearing the flag means the next click on this column only toggles the
                // direction.
                this.computersListChanged = false;
                this.selectedComputersColumn = (ComputersColumn)reorderedColumn;
            }
        }

        #region Selected computers methods

        /// <summary>
        /// Saves the list selected items.
        /// </summary>
        private void SaveComputersListSelectedItems()
        {
            // Skipped while RestoreComputersListSelectedIndices is selecting rows itself, so the
            // set being restored is not overwritten while it is being read.
            if (!updateSelectedComputerIndices)
            {
                return;
            }

            try
            {
                // Save item(s) index of selected item(s)
                if (lvComputers.SelectedIndices.Count == 0)
                {
                    // Null, and not an empty set, means nothing was selected; Restore then leaves
                    // the new list unselected.
                    this.selectedComputerGuids = null;
                }
                else
                {
                    // Selection is saved by GUID rather than by index, because a reload or a new
                    // sort puts the same computer at a different index.
                    this.selectedComputerGuids = new Dictionary<string,int>();
                    
                    foreach (int index in this.lvComputers.SelectedIndices)
                    {
                        string selectedGuid = GetComputerByIndex( index).Guid;
                        // Only the keys matter; the value 0 is a placeholder, and the indexer
                        // means a GUID that is already present causes no error.
                        this.selectedComputerGuids [selectedGuid] =0;
                    }
                }
            }
            catch (Exception e)
            {
                // Failures, such as a null row when the index is past the end of the list, are
                // logged, and the previous saved set stays in place.
                GFILog.LogError ("Failed to save the selected computer indices: {0}",e.Message); 
            }
        }


        /// <summary>
        /// Restores the selected items.
        /// </summary>
        /// <param name="ensureVisible">if set to <c>true</c> scroll to selected item.</param>
        private void RestoreComputersListSelectedIndices(bool ensureVisible)
        {
            // Nothing was saved, so nothing is restored and the list stays as it is.
            if (this.selectedComputerGuids == null)
                return;

            // When every row is already selected, restoring cannot change anything, so the scan is
            // skipped.
            if (this.lvComputers.SelectedIndices.Count  == this.CurrentComputersList.Count)
                return; // All items are already selected, don't waste time

            try
            {
                // Each time we change selection, we must ignore the event
                // to avoid bad actions in the UI and infinite loops.
                updateSelectedComputerIndices = false;

                // Clear current selection
                lvComputers.SelectedIndices.Clear();

                // Each row is found by one dictionary lookup on its GUID, so the whole scan is
                // linear in the row count.
                int lastSelected = -1;
                // Search previously selected guid
                for (int i = 0; i < this.CurrentComputersList.Count; ++i)
                {
                    string guid = GetComputerByIndex( i).Guid;
                    if (this.selectedComputerGuids.ContainsKey ( guid))
                    {
                        // Each saved GUID is selected at its new display index; lastSelected keeps
                        // the last one so the view can scroll to it.
                        this.lvComputers.SelectItem(i, true, true);
                        lastSelected = i;
                    }
                }
                // lastSelected stays -1 when none of the saved GUIDs are among the current rows,
                // and there is then no row to scroll to.
                if (ensureVisible && lastSelected >= 0)
                {
                    this.lvComputers.EnsureVisible(lastSelected);
                }

                // Only set back after the loop, so no selection event raised by the calls above
                // saves a partial set.
                updateSelectedComputerIndices = true;
            }
            catch (Exception e)
            {
                // A failure is logged and the list keeps whatever part of the selection was
                // restored.
                GFILog.LogError ("Failed to restore the selected computer indices: {0}",e.Message); 
            }
        }

        #endregion

        /// <summary>
        /// Stops the computers worker.
        /// </summary>
        private void StopComputersWorker()
        {
            // Acts only while the list shows the wait cursor, which DeleteSelectedComputers sets
            // and OnReloadComputersFinished clears.
            if (this.lvComputers.Cursor == Cursors.WaitCursor)
            {
                // The reload thread checks this flag after each row and then ends its run.
                this.computersCancelThreadUpdate = true;

                // wait for running threads to stop
                bool threadRunning = this.reloadComputersThread.IsAlive;
                // Messages are processed while waiting, because the ending thread finishes with
                // Invoke, which needs the UI thread; a blocking wait here would leave both threads
                // waiting on each other.
                while (this.reloadComputersThread.IsAlive)
                {
                    // Application.DoEvents lets that Invoke run; the 25 ms sleep keeps the loop
                    // from spinning.
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(25);
                }
                if (threadRunning)
                {
                    GFILog.LogInfo ("computers thread stopped"); 
                }
            }
        }


        /// <summary>
        /// Handles the QueryItemText event of the lvComputers control.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="subItem">The sub item.</param>
        /// <param name="text">The text.</param>
        private void lvComputers_QueryItemText(int item, int subItem, out string text)
        {
            // Text for one cell: the row comes through GetComputerByIndex, so the view shows the
            // current sort order.
            ComputerRow thisComputer = GetComputerByIndex( item);
            text = "";
            if (thisComputer == null)
            {
                return;
            }

            // An empty last-update text is shown as the "unknown" string from the resources.
            if ((ComputersColumn)subItem == ComputersColumn.LastUpdate && thisComputer.GetColumnText((ComputersColumn)subItem) == "")
            {
                text = global::Computers.Properties.Resources.ComputerLastUpdateUnknown;
            }
            else
            {
                text = thisComputer.GetColumnText((ComputersColumn)subItem);
            }
        }

        /// <summary>
        /// Handles the QueryItemImage event of the lvComputers control.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="subItem">The sub item.</param>
        /// <param name="imageIndex">Index of the image.</param>
        private void lvComputers_QueryItemImage(int item, int subItem, out int imageIndex)
        {
            // -1 means no image; only the state column gets one.
            imageIndex = -1;
            ComputerRow thisComputer = GetComputerByIndex ( item);
            if (thisComputer == null)
            {
                return;
            }

            // The ComputerState value is used directly as the image index, so the image list order
            // has to follow that enum.
            if (subItem == (int)ComputersColumn.State)
            {
                // No policy overrides the state icon, and Deleted overrides both, because it is
                // checked last.
                imageIndex = (int)thisComputer.State;
                if (thisComputer.Policy == "")
                {
                    imageIndex = (int)Computers.IconIndexes.ComputerNoPolicy;
                }
                // A pending uninstall shows the delete icon whatever its other state.
                if (thisComputer.Deleted)
                {
                    imageIndex = (int)Computers.IconIndexes.ComputerDeployDelete;
                }
            }
        }


        /// <summary>
        /// Handles the SelectedIndexChanged event of the lvComputers control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void lvComputers_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Ignored while a delete is running, since rows and indexes may change under the
            // handler.
            if (this.DeleteCompThreadIsRunning ) return;
            // The selection is saved by GUID first, so it can be restored after the next reload or
            // sort.
            SaveComputersListSelectedItems();


            // Compared with the count from the previous call to choose how much of the menu and
            // action state to update.
            int currentComputersCount = this.lvComputers.SelectedIndices.Count;

            // The same count can still be a different set of rows, so the deploy and delete state
            // is worked out again from the selected rows.
            if (currentComputersCount == this.selectedComputersCount)
            {
                // Number of selected items remain the same
                // Must cycle through all of them to find out if there are differences 
                if (currentComputersCount != 0)
                {
                    // Deploy commands turn on if any selected row is not up to date; remove and
                    // assign turn off if any selected row has a pending uninstall.
                    bool enableDeployment = false;
                    bool hideDeployment = false;
                    int index = lvComputers.GetNextSelectedItem(-1);
                    while (index != -1)
                    {
                        ComputerRow thisComputer = this.GetComputerByIndex(index);
                        if (thisComputer != null)
                        {
                            if (thisComputer.State != ComputerState.UpToDate)
                            {
                                enableDeployment = true;
                            }
                            if (thisComputer.Deleted)
                            {
                                hideDeployment = true;
                            }
                            // Once both flags are true no other row can change the result, so the
                            // loop stops early.
                            if (hideDeployment && enableDeployment) break;
                        }

                        index = lvComputers.GetNextSelectedItem(index);
                    }
                    this.deploymentToolStripMenuItem2.Enabled = enableDeployment ;
                    this.actionLinkDeploySelected.Enabled = enableDeployment;
                    this.actionLinkScheduleDeployment.Enabled = enableDeployment;

                    // Example: UpToDate, InstallPending and a pending uninstall selected together
                    // give deploy enabled, and remove, assign and policy change disabled.
                    this.actionLinkRemoveSelected.Enabled = !hideDeployment;
                    this.actionLinkAssignPolicy.Enabled = !hideDeployment;
                    this.moveToAnotherPolicyToolStripMenuItem.Enabled = !hideDeployment;
                    this.deleteComputersMenuItem.Enabled = !hideDeployment;


                }
            }
            else if (currentComputersCount == 0)
            {
                // No selected computers, deactivate all functions
                this.timerComputers.Enabled = true;
                // With nothing selected every per-selection item is disabled and hidden, so the
                // context menu shows only the commands that need no selection.
                this.deleteComputersMenuItem.Enabled = false;
                this.deleteComputersMenuItem.Visible = false;
                this.deleteComputersWithoutUninstallMenuItem.Enabled = false;
                this.deleteComputersWithoutUninstallMenuItem.Visible = false;
                this.moveToAnotherPolicyToolStripMenuItem.Enabled = false;
                this.moveToAnotherPolicyToolStripMenuItem.Visible = false;
                this.toolStripSeparator2.Visible = false;
                this.setDescriptionMenuItem.Enabled = false;
                this.setDescriptionMenuItem.Visible = false;

                this.actionLinkRemoveSelected.Enabled = false;
                this.actionLinkDeploySelected.Enabled = false;
                this.actionLinkScheduleDeployment.Enabled = false;
                this.actionLinkAssignPolicy.Enabled = false;
                this.actionLinkMoveToGroup.Enabled = false;
                this.actionLinkSetLogonCredentials.Enabled = false;
                this.actionLinkSetDescription.Enabled = false;
                this.toolStripSeparator7.Visible = false;
                this.deploymentToolStripMenuItem2.Visible = false;
                this.moveToAnotherGroupTtoolStripMenuItem.Visible = false;
                this.SetLogonCredentialsToolStripMenuItem.Visible = false;
                this.toolStripSeparator5.Visible = false;

            }
            else
            {
                // Selected computers changed from last selection
                if (selectedComputersCount == 0)
                {
                    // Coming from an empty selection, the items hidden by the branch above are
                    // shown and enabled again before the checks below narrow them.
                    this.deleteComputersMenuItem.Enabled = true;
                    this.deleteComputersMenuItem.Visible = true;
                    this.deleteComputersWithoutUninstallMenuItem.Enabled = true;
                    this.deleteComputersWithoutUninstallMenuItem.Visible = true;
                    this.moveToAnotherPolicyToolStripMenuItem.Enabled = true;
                    this.moveToAnotherPolicyToolStripMenuItem.Visible = true;
                    this.toolStripSeparator2.Visible = true;
                    this.actionLinkRemoveSelected.Enabled = true;
                    this.actionLinkDeploySelected.Enabled = true;
                    this.actionLinkScheduleDeployment.Enabled = true;
                    this.actionLinkAssignPolicy.Enabled = true;
                    this.actionLinkMoveToGroup.Enabled = true;
                    this.actionLinkSetLogonCredentials.Enabled = true;
                    this.toolStripSeparator7.Visible = true;
                    this.deploymentToolStripMenuItem2.Visible = true;
                    this.moveToAnotherGroupTtoolStripMenuItem.Visible = true;
                    this.SetLogonCredentialsToolStripMenuItem.Visible = true;
                    this.toolStripSeparator5.Visible = true;

                }
                // The description commands work on exactly one computer, so they are only touched
                // when the count crosses 1: going from 1 to 2 disables them, from 2 to 1 enables
                // them, and 3 to 2 leaves them as they were.
                if (currentComputersCount == 1 || this.selectedComputersCount == 1)
                {
                    this.setDescriptionMenuItem.Enabled = currentComputersCount == 1;
                    this.setDescriptionMenuItem.Visible = currentComputersCount == 1;
                    this.actionLinkSetDescription.Enabled = currentComputersCount == 1;
                }


                // The same scan as in the same-count branch: enabled when any row is not up to
                // date, and remove and assign disabled when any row has a pending uninstall.
                bool enableDeployment = false;
                bool hideDeployment = false;
                int index = lvComputers.GetNextSelectedItem(-1);
                while (index != -1)
                {
                    ComputerRow thisComputer = this.GetComputerByIndex(index);
                    if (thisComputer != null)
                    {
                        if (thisComputer.State != ComputerState.UpToDate)
                        {
                            enableDeployment = true;
                        }
                        if (thisComputer.Deleted)
                        {
                            hideDeployment = true;
                        }
                        if (hideDeployment && enableDeployment) break;
                    }

                    index = lvComputers.GetNextSelectedItem(index);
                }
                this.deploymentToolStripMenuItem2.Enabled = enableDeployment;
                this.actionLinkDeploySelected.Enabled = enableDeployment;
                this.actionLinkScheduleDeployment.Enabled = enableDeployment;

                this.actionLinkRemoveSelected.Enabled = !hideDeployment;
                this.actionLinkAssignPolicy.Enabled = !hideDeployment;
                this.moveToAnotherPolicyToolStripMenuItem.Enabled = !hideDeployment;
                this.deleteComputersMenuItem.Enabled = !hideDeployment;
            }

            // Update selected count
            selectedComputersCount = currentComputersCount;
        }

        /// <summary>
        /// Handles the Load event of the ComputersPlugIn control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ComputersPlugIn_Load(object sender, EventArgs e)
        {
            // The lock and the computers object are shared with other plug-ins through the
            // framework, and must be taken in this order: the lock is passed to GetCrmiComputers.
            this.crmiComputersLock = GetCrmiComputersLock ();
            this.crmiComputers = GetCrmiComputers (crmiComputersLock);
            // A policies object and lock of this page's own, used by the reload thread, the delete
            // thread and the assign-policy dialog.
            this.crmiPoliciesLock = new object ();
            this.crmiPolicies = new ESECCrmi.Policies();

            // Try to get the name of the local user account used by the service
            try
            {
                this.serviceLogonUser = this.DetermineServiceLogonUser();
            }
            catch (TypeLoadException ex) // advapi32 is absent off Windows: no service user shown
            {
                GFILog.LogError("Cannot read the service logon user: {0}", ex.Message);
                this.serviceLogonUser = "";
            }
            // Activate double buffering to avoid flickering
            this.lvMessages.DoubleBuffered = true;
            // Activity messages are loaded off the UI thread; LoadComputerMessages refreshes the
            // list through Invoke when done.
            this.backgroundWorkerComputerMessages.RunWorkerAsync();
            toolTipHelp.SetToolTip(this.actionLinkHelp, this.actionLinkHelp.Text);
        }


        /// <summary>
        /// Handles the ColumnClick event of the lvComputers control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.ColumnClickEventArgs"/> instance containing the event data.</param>
        private void lvComputers_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            // Sorts by the clicked column, or flips the direction for the current one, then
            // selects the same computers again and scrolls to the last of them.
            ReorderComputersForColumn(e.Column);

            RestoreComputersListSelectedIndices(true);
            lvComputers.Refresh();
        }


        /// <summary>
        /// Handles the QueryItemColor event of the lvComputers control.
        /// </summary>
        /// <param name="idx">The idx.</param>
        /// <param name="subItem">The sub item.</param>
        /// <param name="textColor">Color of the text.</param>
        /// <param name="textBackground">Color of the text background.</param>
        void lvComputers_QueryItemColor(int idx, int subItem, out Color textColor, out Color textBackground)
        {
            // Colours a whole row: black by default, red or orange for rows that still need a
            // deployment, and grey for rows with a pending uninstall, which wins over the others.
            ComputerRow thisComputer = GetComputerByIndex(idx);
            textColor = SystemColors.WindowText;
            textBackground = SystemColors.Window;
            if (thisComputer == null)
            {
                return;
            }
            // Red covers a pending install, no policy, and update or schedule on a computer never
            // deployed (LastUpdate 0 or less); orange is an update pending for a computer deployed
            // before.
            if (!thisComputer.Deleted)
            {
                if (thisComputer.State == ComputerState.InstallPending ||
                    (thisComputer.State == ComputerState.UpdatePending && thisComputer.LastUpdate <= 0) ||
                    (thisComputer.State == ComputerState.Sheduled && thisComputer.LastUpdate <= 0) ||
                    thisComputer.Policy == "")
                {
                    textColor = Color.Red;
                }
                else if (thisComputer.State == ComputerState.UpdatePending && thisComputer.LastUpdate > 0)
                {
                    // For example, an UpdatePending row with LastUpdate 0 is red, while the same
                    // state with a positive LastUpdate is orange.
                    textColor = Color.Orange;
                }
            }

            // Checked after the other rules, so a pending uninstall is always grey.
            if (thisComputer.Deleted)
            {
                textColor = SystemColors.ControlDark;
            }
        }


        /// <summary>
        /// Handles the MouseEnter event of the labelBand control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void labelBand_MouseEnter(object sender, System.EventArgs e)
        {
            // Hover effect: the band, its label and its icon switch to the highlight colours
            // together, so the banner looks like one button.
            this.panelBand.BackColor = SystemColors.Highlight;
            this.labelBand.ForeColor = SystemColors.ControlLightLight;
            this.labelBand.BackColor = SystemColors.Highlight;
            this.pictureBox1.BackColor = SystemColors.Highlight;
        }


        /// <summary>
        /// Handles the MouseLeave event of the labelBand control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void labelBand_MouseLeave(object sender, System.EventArgs e)
        {
            // Restores the Info colours the band starts with.
            this.panelBand.BackColor = SystemColors.Info;
            this.labelBand.ForeColor = SystemColors.ControlText;
            this.labelBand.BackColor = SystemColors.Info;
            this.pictureBox1.BackColor = SystemColors.Info;
        }


        /// <summary>
        /// Handles the MouseUp event of the labelBand control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void labelBand_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Do nothing if the thread is computer active
            if (this.reloadComputersThread.IsAlive)
            {
                // The deployment menu is not shown while a reload is running.
                return;
            }

            // Opens the deploy-now and schedule menu at the mouse position inside the label.
            deploymentMenu.Show(labelBand, e.X, e.Y);
        }


        /// <summary>
        /// Checks the deployment banner is required.
        /// </summary>
        private void CheckDeploymentBannerIsRequired()
        {
            // Checking if deployment is required in the background thread
            if (!this.pluginFullyInitialized) return;
            // A new background thread for every check; it reports back through Invoke, so the
            // banner is only changed on the UI thread.
            Thread checkReq = new Thread(new ThreadStart(this.CheckDeploymentIsRequiredInThread));
            checkReq.IsBackground = true;
            checkReq.Start();
        }



        /// <summary>
        /// Result of the latest banner check as "true" or "false"; the check thread writes it and
        /// OnCheckDeploymentIsRequiredFinished reads it on the UI thread.
        /// </summary>
        public string ShowDeploymentBanner
        {
            get
            {
                string val = "";
                // Reads and writes go through a lock so the thread and the UI side do not touch
                // the field at the same moment.
                lock (this.showDeploymentBanner)
                {
                  val = this.showDeploymentBanner;
                }
                return val;
            }
            set
            {
                lock (this.showDeploymentBanner)
                {
                    this.showDeploymentBanner = value;
                }
            }
        }
        
        /// <summary>
        /// Checks the deployment selection required.
        /// </summary>
        private void CheckDeploymentIsRequiredInThread()
        {
            // Copies the UI thread's culture, as the reload thread does, before any resource text
            // is used.
            System.Threading.Thread.CurrentThread.CurrentUICulture = (System.Globalization.CultureInfo)mainCultureInfo.Clone();
            bool show = false;
            Int32 index = 0;
            // Looks at every computer in the shared object, whatever the group shown, inside the
            // shared lock.
            lock (this.crmiComputersLock)
            {
                this.crmiComputers.Begin("ComputersPlugIn.CheckDeploymentIsRequiredInThread");
                Computer computer = this.crmiComputers.GetComputerAt(index);

                // GetComputerAt returns null past the last computer, which ends the scan.
                while (computer !=null)
                {
                    if (computer.PendingDeployment )
                    {
                        // A computer needs the banner when it is pending, has a policy or a
                        // pending uninstall, and is not scheduled; the first one found ends the
                        // scan.
                        if (computer.PolicyGuid != "" || computer.DeploymentType == (int)ESECCrmi.DeploymentType.dtUninstall)
                        {
                            if ( computer.ScheduleDeployment == 0L)
                            {
                                show = true;
                                break;
                            }
                        }
                    }
                    computer = crmiComputers.GetComputerAt(++index);
                }

               // Cancel because the scan only reads.
               crmiComputers.Cancel();
            }


            // Set the global variable used by the flag
            this.ShowDeploymentBanner = "false";
            if (show)
            {
                this.ShowDeploymentBanner = "true";
            }

            // Invoke blocks until the banner has been updated; called on the UI thread itself, as
            // PolicyIsUpdateRequired does, it runs right away.
            DelegateFromThread dcheck = new DelegateFromThread(OnCheckDeploymentIsRequiredFinished);
            this.Invoke(dcheck);
        }

        public void OnCheckDeploymentIsRequiredFinished ()
        {
            // Turns the string handed over by the thread back into a bool.
            ToggleUpdateRequired(this.ShowDeploymentBanner  == "true");
        }

        /// <summary>
        /// Sets the update required bar visibility.
        /// </summary>
        /// <param name="showUpdate">if set to <c>true</c> show update banner.</param>
        private void ToggleUpdateRequired(bool showUpdate)
        {
            // showUpdateBar keeps the last decision for PolicyIsUpdateRequired; the panel shows or
            // hides the band, and its label's Visible follows.
            this.showUpdateBar = showUpdate;
            this.panelBand.Visible = showUpdate;
        }

        /// <summary>
        /// Handles the Click event of the deployAgentsToolStripMenuItem1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void deployAgentsToolStripMenuItem1_Click(object sender, System.EventArgs e)
        {
            // With an invalid license only a warning is shown and nothing is deployed.
            ESECCrmi.Licensing lic = new ESECCrmi.Licensing();
            
            General.LicenseValidator validator = new General.LicenseValidator(lic.GetLicenseKey());
            if (!validator.IsValid)
            {
                CommonUtils.MsgBox.Show(global::Computers.Properties.Resources.DenyComputerDeploy,
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Warning);
                return;
            }

            // The selection dialog is created once and kept, so later calls reuse the same form.
            if (this.computersSelection == null)
            {
                this.computersSelection = new SelectComputersDeployment();
            }
            // The dialog gets the shared lock and computers object so that it reads the same data
            // this page changes.
            this.computersSelection.CrmiComputersLock = this.crmiComputersLock;
            this.computersSelection.CrmiComputers = this.crmiComputers;
            // False means deploy now; scheduleDeploymentToolStripMenuItem_Click sets it to true on
            // the same form.
            this.computersSelection.SheduleOperation = false;
            this.computersSelection.SelectedPolicy = "";
            // OK returns the chosen GUIDs; Abort means the dialog found computers without a policy
            // and is answered with a warning below.
            DialogResult ok = computersSelection.ShowDialog();
            if (ok == DialogResult.OK)
            {
                List<string> selectedGuids = computersSelection.SelectedComputerGuids;

                {
                    // Setting ScheduleDeployment to the present time queues each chosen computer
                    // for immediate deployment; GUIDs no longer in the shared object are logged
                    // and skipped.
                    lock (this.crmiComputersLock)
                    {
                        this.crmiComputers.Begin("ComputersPlugIn.deployAgentsToolStripMenuItem1_Click");

                        for (Int32 i = 0; i < selectedGuids.Count; ++i)
                        {
                            Computer selectedComputer = this.crmiComputers.GetComputerByGuid(selectedGuids[i]);
                            if (selectedComputer != null)
                            {
                                selectedComputer.ScheduleDeployment = System.DateTime.Now.ToOADate();
                            }
                            else
                            {
                                GFILog.LogWarning("Computer Guid not found in CrmiComputers:{0} ", selectedGuids[i]);
                            }
                        }
                        // Commit writes every time change made in the loop at once.
                        this.crmiComputers.Commit();
                    }
                }


                // Inform page that computers state has changed 
                this.computersListChanged = true;


                // Inform Plugin that deployment is requested (sheduled only for computers with assigned policies)
                GFILog.LogInfo("executing: Framework.SendRequest(ID, \"idMonitorDeployment\", \"Select\", true); ");
                // make plugin refresh its deployment list
                this.Framework.SendRequest(this.ID, "idMonitorDeployment", "Select", true, new object[] { });


                // Inform plugins that policy has changed 
                GFILog.LogInfo("executing: Framework.BroadcastRequest(ID, \"MonitorComputersRefresh\"); ");
                this.Framework.BroadcastRequest(this.ID, "MonitorComputersRefresh");


                // Reloads the list straight away so the rows show their new scheduled state.
                this.ReloadComputers(true);

                this.CheckDeploymentBannerIsRequired();
            }
            else if (ok == DialogResult.Abort)
            {
                    // Warns that computers without a policy cannot be deployed.
                    MsgBox.Show(Properties.Resources.NoPolicyDeploymentWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// Handles the Click event of the scheduleDeploymentToolStripMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void scheduleDeploymentToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Same license check as deploy-now: an invalid key ends the action with a warning.
            ESECCrmi.Licensing lic = new ESECCrmi.Licensing();
            General.LicenseValidator validator = new General.LicenseValidator(lic.GetLicenseKey());
            if (!validator.IsValid)
            {
                CommonUtils.MsgBox.Show(global::Computers.Properties.Resources.DenyComputerDeploy,
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Warning);
                return;
            }

            if (this.computersSelection == null)
            {
                this.computersSelection = new SelectComputersDeployment();
            }
            this.computersSelection.CrmiComputersLock = this.crmiComputersLock;
            this.computersSelection.CrmiComputers = this.crmiComputers;
            // The dialog in schedule mode; after it comes a second dialog for the date.
            this.computersSelection.SheduleOperation = true;
            this.computersSelection.SelectedPolicy = "";
            if (this.computersSelection.ShowDialog(this) == DialogResult.OK)
            {
                List<string> selectedGuids = this.computersSelection.SelectedComputerGuids;

                // Create a dialog for date selection
                ScheduleDeployment schedule = new ScheduleDeployment();
                // Cancelling the date dialog leaves every computer unchanged.
                if (schedule.ShowDialog(this) == DialogResult.OK)
                {
                    bool noPolicyWarning = false;
                    {
                        lock (this.crmiComputersLock)
                        {
                            this.crmiComputers.Begin("ComputersPlugIn.scheduleDeploymentToolStripMenuItem_Click");
                            for (Int32 i = 0; i < selectedGuids.Count; ++i)
                            {
                                Computer selectedComputer = this.crmiComputers.GetComputerByGuid(selectedGuids[i]);
                                if (selectedComputer != null)
                                {
                                    // Computers without a policy are left unscheduled and cause
                                    // one warning once the loop has ended.
                                    if (selectedComputer.PolicyGuid == null || selectedComputer.PolicyGuid == "")
                                    {
                                        noPolicyWarning = true;
                                    }
                                    else
                                    {
                                        // ScheduleData is the chosen moment as the same OLE
                                        // Automation date number the reload thread turns back into
                                        // a DateTime.
                                        selectedComputer.ScheduleDeployment = schedule.ScheduleData;
                                    }
                                }
                                else
                                {
                                    GFILog.LogWarning("Computer Guid not found in CrmiComputers:{0} ", selectedGuids[i]);
                                }
                            }
                            this.crmiComputers.Commit();
                        }
                    }


                    // Inform page that computers state has changed 
                    this.computersListChanged = true;

                    // Must do outside lock to avoid dead lock
                    if (noPolicyWarning)
                    {
                        CommonUtils.MsgBox.Show(global::Computers.Properties.Resources.NoPolicyDeploymentWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    this.ReloadComputers(true);
                }

                // Inform plugins that computers have changed 
                this.Framework.BroadcastRequest(this.ID, "MonitorComputersRefresh");

                // Runs once the selection dialog has returned OK, whether or not a date was
                // chosen.
                this.CheckDeploymentBannerIsRequired();
            }
        }


        /// <summary>
        /// Handles the Click event of the addNewComputerToolStripMenuItem1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void addNewComputerToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Context-menu entry that runs the same path as the add-computers link.
            this.actionLinkAddComputer_LinkClicked (null,null );
        }

        /// <summary>
        /// Handles the LinkClicked event of the actionLinkAddComputer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.LinkLabelLinkClickedEventArgs"/> instance containing the event data.</param>
        private void actionLinkAddComputer_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // Check license
            ESECCrmi.Licensing lic = new ESECCrmi.Licensing();
            // Adding needs a valid license; otherwise a warning is shown and no dialog opens.
            General.LicenseValidator validator = new General.LicenseValidator(lic.GetLicenseKey());

            if (!validator.IsValid)
            {
                CommonUtils.MsgBox.Show(global::Computers.Properties.Resources.InvalidLicenseKey + "\n\n" + global::Computers.Properties.Resources.DenyComputerAdd, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Get number of computers the current license allows
            int computersCount = 0;
            // Counts computers that have a policy, inside the shared lock; Cancel because nothing
            // is written.
            lock (this.crmiComputersLock)
            {
                this.crmiComputers.Begin("Computers.ComputersPlugin.actionLinkAddComputer_LinkClicked");
                computersCount = this.crmiComputers.GetComputerCountWithAssignedPolicies();
                this.crmiComputers.Cancel();
            }

            // The limit is reached when the allowed number is at or below that count: with 25
            // allowed, 25 such computers refuse the dialog and 24 let it open.
            if (!validator.IsUnlimited && validator.ComputersAllowed <= computersCount)
            {
                CommonUtils.MsgBox.Show(String.Format(global::Computers.Properties.Resources.AddComputersLicenseExceeded, validator.ComputersAllowed), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            AddComputers addComputers = new AddComputers();
            addComputers.PoliciesLogging = this.policiesLogging;
            addComputers.CrmiComputersLock = this.crmiComputersLock;
            addComputers.CrmiComputers = this.crmiComputers;

            // New computers get the default policy and the selected group
            ESECCrmi.Settings.AutoProtectSettings settings = new ESECCrmi.Settings.AutoProtectSettings();
            // The default policy is read from the settings; Cancel because the settings are only
            // read.
            settings.Begin();
            string defaultPolicy = settings.GetProperty("DefaultPolicy");
            settings.Cancel();
            addComputers.PolicyGuid = defaultPolicy;
            // New computers go into the group selected in the tree; the root's "" leaves them
            // without a group.
            addComputers.GroupGuid = this.navPnComputers.SelectedNode.Tag.ToString();

            // Nothing is refreshed unless the dialog says it changed the shared computers.
            if (addComputers.ShowDialog(this) == DialogResult.OK && addComputers.ComputersCrmiChanged)
            {
                // Plugins that have computers must refresh
                this.Framework.BroadcastRequest(this.ID, "MonitorComputersRefresh");
                this.ReloadComputers(true);
                this.CheckDeploymentBannerIsRequired();

                // One activity message per saved computer, both in the page's list and in the
                // stored history.
                if (addComputers.SavedComputers.Count > 0)
                {
                    this.crmiActivities.Begin();
                    string messageText = "";
                    foreach (string computerName in addComputers.SavedComputers)
                    {
                        messageText = this.FormatComputerMessageString(ComputerActivityMessageType.NewComputerAdded, computerName);
                        // Added without a refresh, so the messages list is refreshed once after
                        // the loop instead of once per computer.
                        this.AddComputerMessageAndRefresh(ComputerActivityMessageType.NewComputerAdded, computerName, false);
                        // The same text goes into the stored history with the current time, so it
                        // is still there when the page loads its messages again.
                        this.crmiActivities.InsertEntry(new ESECCrmi.ComputerActivityEntry(messageText, System.DateTime.Now.ToOADate()));
                    }
                    this.crmiActivities.Commit();
                    // One refresh of the messages list after every entry has been committed.
                    this.Invoke(new RefreshComputersMessagesDelegate(this.RefreshComputerActivityMessages));
                }
            }
        }

        /// <summary>
        /// Handles the LinkClicked event of the actionLinkDeploySelected control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.LinkLabelLinkClickedEventArgs"/> instance containing the event data.</param>
        private void actionLinkDeploySelected_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // The link runs the same code as the deploy-selected menu item.
            this.deploySelectedAgentsToolStripMenuItem_Click(null, null);
        }

        /// <summary>
        /// Deploys the agents on the selected computers.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void deploySelectedAgentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Deploys only to the selected rows; the license is checked first.
            ESECCrmi.Licensing lic = new ESECCrmi.Licensing();

            General.LicenseValidator validator = new General.LicenseValidator(lic.GetLicenseKey());
            if (!validator.IsValid)
            {
                CommonUtils.MsgBox.Show(global::Computers.Properties.Resources.DenyComputerDeploy,
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Warning);
                return;
            }

            List<string> selectedGuids = new List<string>();

            // Set when a selected row can be neither deployed nor uninstalled, so
            // DeployOnComputers shows the warning after its lock is released.
            bool noPolicyFound = false;
            int index = lvComputers.GetNextSelectedItem(-1);
            while (index != -1)
            {
                ComputerRow thisComputer = GetComputerByIndex(index);
                // A row is queued when it has a policy, or when its state is UpdatePending without
                // one (the state also used for a pending uninstall); the rest set the warning
                // flag.
                if (thisComputer.Policy != "")
                {
                    // Item has policy, just deploy
                    selectedGuids.Add(thisComputer.Guid);
                }
                else if (thisComputer.State == ComputerState.UpdatePending)
                {
                    // Pending uninstall does not need a policy
                    selectedGuids.Add(thisComputer.Guid);
                }
                else
                {
                    // Item has no policy, show warning
                    noPolicyFound = true;
                }
                index = lvComputers.GetNextSelectedItem(index);
            }
            // false: only the GUIDs collected here are deployed, not every computer.
            DeployOnComputers(selectedGuids, false, noPolicyFound);
        }


        /// <summary>
        /// Control request to add computers
        /// </summary>
        /// <returns>True if computers added</returns>
        private bool AddComputersWithProtectionSelection(List<String> computers)
        {
            // Check license
            ESECCrmi.Licensing lic = new ESECCrmi.Licensing();
            // The license and limit checks repeat those of the add link, but the result is
            // returned to the request handler instead of only ending the method.
            General.LicenseValidator validator = new General.LicenseValidator(lic.GetLicenseKey());

            if (!validator.IsValid)
            {
                CommonUtils.MsgBox.Show(global::Computers.Properties.Resources.InvalidLicenseKey + "\n\n" + global::Computers.Properties.Resources.DenyComputerAdd, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }


            // Get number of computers the current license allows
            int computersCount = 0;
            // Same count as in the add link: computers with a policy assigned.
            lock (this.crmiComputersLock)
            {
                this.crmiComputers.Begin("ComputersPlugin.AddComputersWithProtectionSelection");
                computersCount = this.crmiComputers.GetComputerCountWithAssignedPolicies();
                this.crmiComputers.Cancel();
            }

            if (!validator.IsUnlimited && validator.ComputersAllowed <= computersCount)
            {
                CommonUtils.MsgBox.Show(String.Format(global::Computers.Properties.Resources.AddComputersLicenseExceeded, validator.ComputersAllowed), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // This dialog is created and set up only on the first call; later calls reuse it with
            // the lock, object and logging it was given then.
            if (this.addComputerWithProtection == null)
            {
                this.addComputerWithProtection = new AddComputers();
                this.addComputerWithProtection.PoliciesLogging = this.policiesLogging;
                this.addComputerWithProtection.CrmiComputersLock = this.crmiComputersLock;
                this.addComputerWithProtection.CrmiComputers = this.crmiComputers;
                this.addComputerWithProtection.NoPolicySelection = false;
            }
            // The names or GUIDs sent by the requesting plug-in decide which computers the dialog
            // offers.
            this.addComputerWithProtection.SelectedComputers = computers;
            bool ok = this.addComputerWithProtection.ShowDialog() == DialogResult.OK;
            // Other plug-ins are told only when the dialog returned OK and the request carried at
            // least one computer.
            if (ok && computers.Count > 0)
            {
                // Plugins that have computers must refresh
                this.Framework.BroadcastRequest(this.ID, "MonitorComputersRefresh");
            }
            // The dialog result alone; the caller also checks the list count before doing anything
            // else.
            return ok;
        }
        /// <summary>
        /// Calls from internal thread - called from main thread on Invoke
        /// </summary>
        public void OnRequestInvoked()
        {

            // each item must be removed from list after it has been processed
            string senderId = "";
            // Handles one queued request per call, oldest first; OnRequest queues exactly one
            // request before each Invoke of this method, so the two stay in step.
            string method = "";
            object[] list;


            try
            {

                // The request is taken from the queue and its arguments copied while locked, then
                // handled outside the lock, so OnRequest can queue more meanwhile.
                lock (this.requestLock)
                {
                    if (this.requestRows.Count  == 0)
                        return;

                    // Removed before handling, so a request that throws is dropped and not handled
                    // again.
                    object[] request = this.requestRows[0];
                    this.requestRows.RemoveAt(0);

                    senderId = (string)request[0];
                    method = (string)request[1];


                    // The argument array was already copied when queued; this copies it again into
                    // list.
                    object[] requestArgs = (object[])request[2];
                    list = new Object[requestArgs.Length];
                    for (Int32 k = 0; k < requestArgs.Length; ++k)
                    {
                        list[k] = requestArgs[k];
                    }                
                
                }


                // Adds the computers through the dialog, then queues each one for immediate
                // deployment.
                if (method == "addComputer")
                {
                    bool computersAdded = AddComputersWithProtectionSelection((List<String>)list[0]);
                    List<string> guids = (List<string>)list[0];
                    if (computersAdded && guids.Count > 0)
                    {
                        // Not forced, so this reload can wait for the one-second gap since the
                        // last pass.
                        this.ReloadComputers(false);
                        this.ToggleUpdateRequired(true);

                        lock (this.crmiComputersLock)
                        {
                            this.crmiComputers.Begin("ComputersPlugIn.OnRequestInvoked");
                            bool computersDirty = false;
                            for (Int32 i = 0; i < guids.Count; ++i)
                            {
                                // Looked up by name, although the warning text speaks of a GUID;
                                // Commit only when at least one computer was changed, and Cancel
                                // otherwise.
                                ESECCrmi.Computer computer = this.crmiComputers.GetComputerByName(guids[i]);
                                if (computer != null)
                                {
                                    computer.ScheduleDeployment = System.DateTime.Now.ToOADate();
                                    computersDirty = true;
                                }
                                else
                                {
                                    GFILog.LogWarning("Computer Guid not found in CrmiComputers:{0} ", guids[i]);
                                }
                            }
                            // do not do a useless commit
                            if (computersDirty)
                            {
                                // Only Commit when something changed; otherwise the read is ended
                                // with Cancel.
                                this.crmiComputers.Commit();
                            }
                            else
                            {
                                this.crmiComputers.Cancel();
                            }
                        }


                        // Inform page that computers state has changed 
                        this.computersListChanged = true;


                        // Inform Plugin that deployment is requested (sheduled only for computers with assigned policies)
                        this.Framework.SendRequest(this.ID, "idMonitorDeployment", "Select", true, new object[] { });

                        // Inform plugins that policy has changed 
                        this.Framework.BroadcastRequest(this.ID, "MonitorComputersRefresh");
                        CheckDeploymentBannerIsRequired();

                   }
                }
                else if (method == "AddComputersWithoutDeployment" )
                {
                    // The same as "addComputer" without scheduling any deployment.
                    bool computersAdded = AddComputersWithProtectionSelection((List<String>)list[0]);
                    List<string> guids = (List<string>)list[0];
                    if (computersAdded && guids.Count > 0)
                    {
                        ReloadComputers(false);
                        ToggleUpdateRequired(true);
                        // Inform page that computers state has changed 
                        this.computersListChanged = true;

                        // Inform plugins that policy has changed 
                        this.Framework.BroadcastRequest(this.ID, "MonitorComputersRefresh");
                        CheckDeploymentBannerIsRequired();
                    }
                }
                else if (method == "AddComputerWithoutDeployment")
                {
                    // request from itself when plugin wasnt initialized first time protect network
                    if (crmiComputersLock == null )
                    {
                        // This request can arrive before Load has run, so the shared lock and
                        // object are fetched here if still missing.
                        crmiComputersLock = GetCrmiComputersLock();
                    }

                    if (crmiComputers == null )
                    {
                        crmiComputers = GetCrmiComputers(crmiComputersLock);
                    }
                    bool computersAdded = AddComputersWithProtectionSelection((List<String>)list[0]);
                    List<string> guids = (List<string>)list[0];
                    if (computersAdded && guids.Count > 0)
                    {
                        ReloadComputers(false);
                        ToggleUpdateRequired(true);
                        // Inform page that computers state has changed 
                        this.computersListChanged = true;

                        // Inform plugins that policy has changed 
                        this.Framework.BroadcastRequest(this.ID, "MonitorComputersRefresh");
                        CheckDeploymentBannerIsRequired();
                    }
                    // The risk assessment plug-in is always told whether computers were added,
                    // even when nothing was.
                    this.Framework.SendRequest(this.ID, "idMonitorRiskAssessment", "RefreshComputerData", false, false, new object[] { computersAdded });
                }
                else if (method == "DeployNow")
                {
                    // Runs the interactive deploy-now flow, which shows the selection dialog.
                    deployAgentsToolStripMenuItem1_Click(null, null);
                    this.Framework.BroadcastRequest(this.ID, "MonitorComputersRefresh");
                }
                else if (method == "DeployNowComputers")
                {
                    // GUIDs from the requester are queued for immediate deployment without a
                    // dialog and without a policy check.
                    List<String> computers = (List<String>)list[0];
                    lock (this.crmiComputersLock)
                    {
                        this.crmiComputers.Begin("ComputersPlugIn.OnRequestInvoked - 2");
                        bool computersDirty = false;
                        for (Int32 i = 0; i < computers.Count; ++i)
                        {
                            // Each GUID found gets the present time; unknown GUIDs are logged, and
                            // Commit only runs if one was found.
                            ESECCrmi.Computer computer = this.crmiComputers.GetComputerByGuid (computers [i]);
                            if (computer != null)
                            {
                                computer.ScheduleDeployment = System.DateTime.Now.ToOADate();
                                computersDirty = true;
                            }
                            else
                            {
                                GFILog.LogWarning("Computer Guid not found in CrmiComputers:{0} ", computers [i]);
                            }
                        }
                        // do not do a useless commit
                        if (computersDirty)
                        {
                            this.crmiComputers.Commit();
                        }
                        else
                        {
                            this.crmiComputers.Cancel();
                        }
                    }

                    this.computersListChanged = true;
                    CheckDeploymentBannerIsRequired();
                    this.Framework.SendRequest(this.ID, "idMonitorDeployment", "Select", true, new object[] { });
                    this.Framework.BroadcastRequest(this.ID, "MonitorComputersRefresh");
                }
                else if (method == "ScheduleDeployForComputers")
                {
                    // Asks for a date first; cancelling it drops the request.
                    ScheduleDeployment schedule = new ScheduleDeployment();
                    if (schedule.ShowDialog() == DialogResult.OK)
                    {
                        List<String> computers = (List<String>)list[0];
                        lock (this.crmiComputersLock)
                        {
                            this.crmiComputers.Begin("ComputersPlugIn.OnRequestInvoked - 3");
                            bool computersDirty = false;
                            for (Int32 i = 0; i < computers.Count; ++i)
                            {
                                ESECCrmi.Computer computer = this.crmiComputers.GetComputerByGuid(computers[i]);
                                if (computer != null)
                                {
                                    // Every found computer gets the chosen time, with no check for
                                    // a policy.
                                    computer.ScheduleDeployment = schedule.ScheduleData;
                                    computersDirty = true;
                                }
                                else
                                {
                                    GFILog.LogWarning("Computer Guid not found in CrmiComputers:{0} ", computers[i]);
                                }
                            }
                            // do not do a useless commit
                            if (computersDirty)
                            {
                                this.crmiComputers.Commit();
                            }
                            else
                            {
                                this.crmiComputers.Cancel();
                            }
                        }

                        this.computersListChanged = true;
                        this.Framework.BroadcastRequest(this.ID, "MonitorComputersRefresh");
                        CheckDeploymentBannerIsRequired();
                    }
                }
                else if (method == "RefreshComputers")
                {
                    GFILog.LogInfo ("Refresh computers was requested");
                    // Not forced, so the reload can wait for the one-second gap since the last
                    // pass.
                    this.ReloadComputers(false);
                }
                if (method == "RefreshAll")
                {
                    // Clears the caches and the groups flag, then OnSelect reads the groups again
                    // and selects the root, which reloads its computers.
                    ResetEverything();
                    OnSelect();
                    CheckDeploymentBannerIsRequired();
                }

                GFILog.LogInfo("Exiting , for method {0}", method);
            }
            catch (System.Exception ex)
            {
                // A failing request is logged and dropped; it was already taken off the queue.
                GFILog.LogError("Error in OnRequestInvoked: {0}", ex.Message);
            }
        }


        /// <summary>
        /// Resets variables to ensure new settings / site / working path / etc
        /// </summary>
        private void ResetEverything()
        {
            // Clears the group caches, so every group is read again on its next selection; the
            // list shown keeps its old rows until that reload.
            this.groupsInitialized = false;
            this.computersDictionary.Clear();
            this.computersSortedDictionary.Clear();
        }



        /// <summary>
        /// Guards requestRows, which OnRequest can fill from any thread while OnRequestInvoked
        /// empties it on the UI thread.
        /// </summary>
        object requestLock = new object();
        /// <summary>
        /// Each entry is {senderId, method, copied arguments}, handled first in, first out.
        /// </summary>
        private List<object[]> requestRows = new List<object[]>();
        /// <summary>
        /// Used with Invoke to refresh the messages list from threads that do not own the control.
        /// </summary>
        private delegate void RefreshComputersMessagesDelegate();

        /// <summary>
        /// Handles the OnRequest event of the ComputersPlugIn control.
        /// </summary>
        /// <param name="senderId">The sender id.</param>
        /// <param name="method">The method.</param>
        /// <param name="list">The list.</param>
        /// <returns></returns>
        public override object OnRequest(string senderId, string method, params object[] list)
        {

            // Requests from other plug-ins. The methods listed in the switch are answered directly
            // and return from it; DeploymentSuccessEvent and every method not listed fall through
            // to the queue, which OnRequestInvoked works through on the UI thread.
            GFILog.LogInfo("Request received from {0}, method {1}", senderId, method);
            
            // Tab pages
            switch (method)
            {
                case "PolicyChanged":
                    // Returns whether some computer on this policy can be deployed at once, so the
                    // caller can offer to do it.
                    return this.PolicyChanged((string)list[0]);

                case "IsUpdateRequired":
                    // Answers from a synchronous check on the calling thread.
                    return this.PolicyIsUpdateRequired();

                case "Deploy":
                    // True deploys now and false schedules, both through their interactive
                    // dialogs.
                    this.PolicyDeployComputers((bool)list[0]);
                    return null;

                case "IsPolicyAssigned":
                    // Returns true when at least one computer uses the given policy.
                    return IsPolicyAssigned ((string)list[0]);

                case "PolicyRenamed":
                    // Reloads the group shown so that its rows carry the new policy name.
                    this.RefreshComputers (this.navPnComputers.SelectedNode.Tag.ToString());
                    return null;


                case "AutoDiscovery":
                    // The dialog works on the caller's settings and on this page's discovery
                    // status, passed by reference so that the dialog can change it.
                    AutoDiscovery discovery = new AutoDiscovery ((ESECCrmi.Settings.AutoProtectSettings)list[0], ref this.currentStatus);
                    discovery.StartPosition = FormStartPosition.CenterParent;
                    // WorkInMemory is set for this path, and left unset for the Settings link.
                    discovery.WorkInMemory = true;
                    discovery.ShowDialog (this);
                    return null;

                case "NewComputerFromBeep":
                    {
                    // Logs that a new computer answered and refreshes the messages list at once.
                    ESECCrmi.Computer computer = (ESECCrmi.Computer)list[0];
                    AddComputerMessageAndRefresh (ComputerActivityMessageType.NewComputerFoundByBeeping, computer.ComputerName,true);
                    return null;
                    }


                case "DiscoveryStatusEvent":
                    {
                        DiscoveryEntry discoveryEntry = (DiscoveryEntry)list[0];

                        GFILog.LogInfo("Discovery change notification received, status: " + discoveryEntry.discoveryStatus.ToString());

                        // Performed and FoundEvent are events rather than states, so they leave
                        // the stored discovery status as it is.
                        if (discoveryEntry.discoveryStatus != OpCommon.DiscoveryStatus.dstPerformed &&
                            discoveryEntry.discoveryStatus != OpCommon.DiscoveryStatus.dstFoundEvent )
                        {
                            // Stored for the discovery dialog, which reads the same status object.
                            this.currentStatus.status = discoveryEntry.discoveryStatus;
                        }
                        switch (discoveryEntry.discoveryStatus)
                        {
                            case OpCommon.DiscoveryStatus.dstStopped :
                               
                                AddComputerMessageAndRefresh (ComputerActivityMessageType.AutoDiscoveryFinished,"",true);
                                break;
                            case OpCommon.DiscoveryStatus.dstPerformed :
                                // Unfortunately the GetAll seems to be broken , if the engine is restarted ( it loses all data after restart)
                                // as a workaround we need reload the computers even if we didnt get data from discovery
                                List<ESECCrmi.Computer> discoveredComputers = (List<ESECCrmi.Computer>)discoveryEntry.data;

                                // One message per discovered computer; the data of this event is
                                // the list of computers found.
                                foreach (ESECCrmi.Computer comp in discoveredComputers)
                                {
                                    AddComputerMessageAndRefresh(ComputerActivityMessageType.NewComputerDiscovered, comp.ComputerName, true);
                                }

                                // Other plug-ins are told and the list reloads, not forced,
                                // whether or not the list had any computers in it.
                                this.Framework.BroadcastRequest(this.ID, "MonitorComputersRefresh");
                                this.ReloadComputers(false);

                    
                                break;

                            case OpCommon.DiscoveryStatus.dstFoundEvent:
                                // Discovery messages with no computer name use templates that take
                                // no name.
                                AddComputerMessageAndRefresh(ComputerActivityMessageType.AlertSentFromDiscovery,"",true);

                                break;

                            case OpCommon.DiscoveryStatus.dstPerformEvent:
                                AddComputerMessageAndRefresh(ComputerActivityMessageType.AutoDiscoveryStarted,null,true);
                                
                                break;
                            case OpCommon.DiscoveryStatus.dstAborted:
                                AddComputerMessageAndRefresh(ComputerActivityMessageType.AutoDiscoveryFinished,null,true);

                                break;
                        }
                    }
                    return null;
                case "DeploymentSuccessEvent":
                    {
                        // The event data is the computer that was deployed to; its result type
                        // chooses the message.
                        DeploymentResult dr = (DeploymentResult)list[0];

                        GFILog.LogInfo ("Deployment success notification received, type: {0}", dr.type.ToString ());
                        ESECCrmi.Computer computer = (ESECCrmi.Computer)dr.data;
                        switch (dr.type)
                        {
                            case DeploymentResultType.success:
                                AddComputerMessageAndRefresh(ComputerActivityMessageType.AgentInstalled, computer.ComputerName,true);
                                break;

                            case DeploymentResultType.uninstall:
                                {
                                    AddComputerMessageAndRefresh(ComputerActivityMessageType.AgentUninstalled, computer.ComputerName,true);


                                    // Check if we have to delete this computer from the database
                                    // if the computer is gone or has no policy, it was deleted by the admin
                                    bool agentLogged = false;
                                    // After an uninstall, the computer is looked up again: if it
                                    // is gone or no longer has a policy, it was being removed, and
                                    // a deleted message is added as well.
                                    lock (this.crmiComputersLock )
                                    {

                                        this.crmiComputers.Begin ("ComputersPlugIn.OnRequest");
                                        ESECCrmi.Computer thisComputer = this.crmiComputers.GetComputerByGuid(computer.ComputerGuid);
                                        // The lookup is only read, so it ends with Cancel.
                                        if (thisComputer == null  ||  thisComputer.PolicyGuid == null || thisComputer.PolicyGuid == "")
                                        {
                                            agentLogged = true;
                                        }
                                        this.crmiComputers.Cancel();
                                    }

                                    // The message is added outside the lock, after the check is
                                    // done.
                                    if (agentLogged)
                                    {

                                        AddComputerMessageAndRefresh(ComputerActivityMessageType.ComputerDeleted, computer.ComputerName,true);

                                    }

                                }
                                break;

                            case DeploymentResultType.update:
                                AddComputerMessageAndRefresh(ComputerActivityMessageType.AgentUpdated, computer.ComputerName,true);


                                break;
                        }
                    }
                    // Leaves the switch, so this event is also queued like the methods not listed.
                    break;
            }  //switch


            // Add request for the UI thread
            lock (this.requestLock)
            {
                // Copies the arguments under the lock; a null list is stored as an empty array.
                Int32 sz = 0;
                if (list != null) sz = list.Length;
                Object[] i = new Object[sz];
                if (list != null)
                {
                    for (Int32 k = 0; k < list.Length; ++k)
                    {
                        i[k] = list[k];
                    }
                }
                // Appended at the end; OnRequestInvoked takes from the front.
                this.requestRows.Add(new Object[] { senderId, method, i });
            }

            try
            {
                // Invoke runs the handler on the UI thread; if it throws, for example when the
                // control has no window handle yet, the request is handled on the caller's thread
                // instead.
                DelegateFromThread dcloser = new DelegateFromThread(OnRequestInvoked);
                this.Invoke(dcloser);
            }
            catch (System.Exception)
            {
                // If invoking fails, process the request synchronously
                this.OnRequestInvoked();
            }

            GFILog.LogInfo("Request processed from {0} for method {1}", senderId, method);
            // Queued requests always return null to the caller, even though they were handled by
            // the time this returns.
            return null;
        }


        /// <summary>
        /// Checks whether a policy is assigned to any computer
        /// </summary>
        /// <param name="policyGuid">guid of the checked policy</param>
        /// <returns>returns true if the policy is assigned</returns>
        private object IsPolicyAssigned(string policyGuid)
        {
     
            // Iterate through the computers, and check if they are using this policy.
            lock (this.crmiComputersLock)
            {
                // Read only, inside the shared lock; Cancel runs before the lock is released.
                this.crmiComputers.Begin("ComputersPlugin.IsPolicyAssigned");

                // GetFirstComputer returns the first computer using that policy, or null when none
                // does.
                bool result =( this.crmiComputers.GetFirstComputer (policyGuid) != null);

                // Returned as a boxed bool because OnRequest returns object.
                this.crmiComputers.Cancel();
                return result;
            }
        }

        /// <summary>
        /// Deal with a policy change by another plugin
        /// </summary>
        /// <param name="policyGuid"></param>
        /// <returns></returns>
        private bool PolicyChanged(string policyGuid)
        {
            // Marks every computer that uses the changed policy as pending a deployment and
            // reports whether any of them could be deployed at once.
            bool sheduleAvailable = false;

            // Iterate through the computers, and set the update to required for those
            // that are using this policy.
            lock (this.crmiComputersLock)
            {
                // Walks every computer in the shared object, not only the group shown.
                this.crmiComputers.Begin("ComputersPlugIn.PolicyChanged");
                Int32 index = 0;
                Computer computer = this.crmiComputers.GetComputerAt(index);
                while (computer !=null)
                {
                    // String.Compare returns 0 when the GUIDs are equal.
                    if (String.Compare(computer.PolicyGuid, policyGuid) == 0)
                    {
                        // A computer deployed before, and not being uninstalled, now needs an
                        // update; one never deployed keeps its current type, such as install.
                        if (computer.LastDeployment > 0 && computer.DeploymentType != (int)DeploymentType.dtUninstall)
                        {
                            // was installed, now reinstall/update
                            computer.DeploymentType = (int)DeploymentType.dtUpdate;
                        }
                        // Every matching computer becomes pending, including one with a pending
                        // uninstall.
                        computer.PendingDeployment = true;
                        // True if at least one matching computer is pending, not uninstalling and
                        // not scheduled: with two such computers, one scheduled and one not, the
                        // answer is true because of the second.
                        if ( computer.DeploymentType != (int)ESECCrmi.DeploymentType.dtUninstall && computer.PendingDeployment && computer.ScheduleDeployment == 0L)
                        {
                            sheduleAvailable = true;
                        }
                    }
                    computer = this.crmiComputers.GetComputerAt(++index);
                }
                // Commit writes every change from the loop at once.
                this.crmiComputers.Commit();

               

            }

            // Inform page that computers state has changed
            this.computersListChanged = true;

            // Inform plugins that policy has changed
            this.Framework.BroadcastRequest(this.ID, "MonitorComputersRefresh");

            // The banner check runs before the reload, which is not forced here.
            this.CheckDeploymentBannerIsRequired();
            this.ReloadComputers(false);
            this.lvComputers.Refresh ();
            return sheduleAvailable;
        }

        /// <summary>
        /// Asks the plugin if the update is required.
        /// </summary>
        /// <returns></returns>
        private bool PolicyIsUpdateRequired()
        {
            // Unlike the banner check, this one waits for the answer, because the caller needs it.
            // It runs on the caller's (UI) thread: a thread joined here could not finish its Invoke.
            this.CheckDeploymentIsRequiredInThread();
            // Valid on return, since the synchronous check has already set showUpdateBar through
            // its Invoke.
            return this.showUpdateBar;
        }

        /// <summary>
        /// Performs the action requested by the policy save dialog
        /// </summary>
        /// <param name="now">Specifies whether to perform the action now or schedule it</param>
        private void PolicyDeployComputers(bool now)
        {
            // Chooses which interactive flow the policy dialog's answer leads to.
            if (now)
            {
                deployAgentsToolStripMenuItem1_Click(null, null);
            }
            else
            {
                scheduleDeploymentToolStripMenuItem_Click(null, null);
            }
        }


        /// <summary>
        /// Handles the Click event of the actionLinkMoveToGroup control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.LinkLabelLinkClickedEventArgs"/> instance containing the event data.</param>
        private void actionLinkMoveToGroup_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // Collects the selected rows and works out their common group name: for example A, A,
            // B gives "" with multiple set; a row with an empty group followed by A gives A, since
            // an empty name never counts as different.
            List<ComputerRow> movingComputers = new List<ComputerRow>();

            string currentGroup = "";

            bool currentGroupMultiple = false;
            foreach (int index in this.lvComputers.SelectedIndices)
            {
                ComputerRow thisComputer = this.GetComputerByIndex(index);
                movingComputers.Add(thisComputer);
                // Once two different names have been seen, later rows are not compared.
                if (!currentGroupMultiple && currentGroup != thisComputer.Group)
                {
                    if (currentGroup == "")
                    {
                        currentGroup = thisComputer.Group;
                    }
                    else
                    {
                        currentGroup = "";
                        currentGroupMultiple = true;
                    }
                }
            }

            
            // The dialog gets the rows and the shared lock and object, and writes the moves
            // itself.
            MoveToGroup moveToGroup = new MoveToGroup();
            moveToGroup.MovingComputers = movingComputers;
            moveToGroup.CrmiComputersLock = this.crmiComputersLock;
            moveToGroup.CrmiComputers = this.crmiComputers;
            // Several groups leave the dialog's current group empty.
            if (!currentGroupMultiple)
            {
                moveToGroup.CurrentGroupName = currentGroup;
            }
            else
            {
                moveToGroup.CurrentGroupName = "";
            }


            // Only an OK result tells other plug-ins and reloads.
            if (moveToGroup.ShowDialog(this) == DialogResult.OK)
            {
                // Inform plugins that policy has changed 
                this.Framework.BroadcastRequest(this.ID, "MonitorComputersRefresh");

                // Forced, so the moved rows leave or join the list shown without waiting.
                this.ReloadComputers(true);

                // Refreshing the list background prevents UI blocking
                this.lvComputers.Refresh();
            }

            // Refresh selection (adjust count) & deactivate (no need to fire event)
            this.lvComputers_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Handles the BeforeLabelEdit event of the navPnComputers control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.NodeLabelEditEventArgs"/> instance containing the event data.</param>
        private void navPnComputers_BeforeLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
        {
            // The root cannot be renamed, because it has no stored group behind it.
            if (this.navPnComputers.SelectedNode.Parent == null)
            {
                // Editing of ALL policy not allowed
                e.CancelEdit = true;
            }
            else
            {
                // The old name is kept because the rename finds the stored group by that name.
                this.beforeEditComputerGroup = this.navPnComputers.SelectedNode.Text;
            }
        }

        /// <summary>
        /// Handles the AfterLabelEdit event of the navPnComputers control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.NodeLabelEditEventArgs"/> instance containing the event data.</param>
        private void navPnComputers_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
        {
            // A null label means the edit ended without a change, for example with Escape.
            if (e.Label == null)
            {
                e.CancelEdit = true;
                return;
            }

            // Trimmed before every check, so surrounding spaces do not make a name count as new or
            // different.
            string newName = e.Label.Trim();

            // Same name as before: nothing to save.
            if (this.beforeEditComputerGroup == newName)
            {
                return;
            }

            // Group names must be unique; the edit is rejected with an error and starts again.
            if (this.groupsList.ContainsValue(newName))
            {
                e.CancelEdit = true;
                MsgBox.Show(global::Computers.Properties.Resources.GroupExists, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.navPnComputers.SelectedNode.BeginEdit();
                return;
            }
            // An empty name cannot be saved; the edit starts again.
            if (newName.Trim() == "")
            {
                e.CancelEdit = true;
                this.navPnComputers.SelectedNode.BeginEdit();
                return;
            }

            // User entered name of group to save
            string policyGuid = "";
            // Names are limited to 35 characters: a 40-character name keeps its first 35. The edit
            // is cancelled and the node text set directly, because accepting the edit would keep
            // the longer label.
            if (newName.Length > 35)
            {
                newName = newName.Substring(0, 35);
                // CancelEdit stops the tree from putting the full typed label back over the
                // shortened text.
                e.CancelEdit = true;
                e.Node.Text = newName;
            }
            ESECCrmi.ComputerGroups crmiGroups = new ESECCrmi.ComputerGroups();

            // The stored group is found by the old name and renamed; its GUID is read back so its
            // computers can be reloaded.
            crmiGroups.Begin();
            // Save group
            if (crmiGroups.MoveToGroup(this.beforeEditComputerGroup))
            {
                // If the old name is not found, nothing is renamed and the GUID stays "", so the
                // computers of every group are loaded.
                crmiGroups.SetProperty("groupName", newName);
                policyGuid = crmiGroups.GetProperty("groupGUID");
            }

            crmiGroups.Commit();

            // false: group names are read again without rebuilding the tree, so the edited node
            // and the selection stay in place.
            this.LoadGroups(false);
            // Loads the renamed group's computers so their group column shows the new name.
            this.LoadComputers(policyGuid);
        }

        private void scheduleDeploymentForSelectedAgentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Runs the same schedule flow as the context-menu item for selected computers.
            this.sheduleToolStripMenuItem_Click(null, null);
        }

        private void renameGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The tree needs focus before BeginEdit can open the editor.
            this.navPnComputers.Focus();
            this.navPnComputers.SelectedNode.BeginEdit();

        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Can't delete groups with computers
            if (this.lvComputers.VirtualListSize > 0)
            {
                // Only an empty group can be deleted; the check uses the row count of the list
                // shown, which belongs to the selected group.
                CommonUtils.MsgBox.Show(global::Computers.Properties.Resources.DeleteNonEmptyGroup,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);
                return;
            }

            // Deletion asks for confirmation and removes the stored group by its name.
            if (CommonUtils.MsgBox.Show(global::Computers.Properties.Resources.DeleteGroupConfirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                ESECCrmi.ComputerGroups crmiGroups = new ESECCrmi.ComputerGroups();
                crmiGroups.Begin();
                // Commit makes the removal permanent before the node leaves the tree.
                crmiGroups.RemoveGroup(this.navPnComputers.SelectedNode.Text);
                crmiGroups.Commit();

                // Selection moves to the previous sibling, or to the root when there is none; that
                // selection reloads the list.
                TreeNode leftNode = this.navPnComputers.SelectedNode.PrevNode;
                if (leftNode == null)
                {
                    leftNode = this.navPnComputers.Nodes[0];
                }
                this.navPnComputers.Nodes.Remove(this.navPnComputers.SelectedNode);
                this.navPnComputers.SelectedNode = leftNode;
            }
        }

        private void createGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.actionLinkNewGroup_LinkClicked(null, null);
        }

        private void navPnComputers_Resize(object sender, EventArgs e)
        {
            // Resizes the tree between 200 pixels and the room left under the other three panels
            // less 50 pixels, capped at 800: with 900 pixels and panels of 150, 200 and 80, the
            // limit is 420.
            this.navPnComputers.AutoResize(this.GetTreeMinSize(), this.GetTreeMaxSize());
        }

        /// <summary>
        /// Gets the tree max size.
        /// </summary>
        /// <returns></returns>
        private int GetTreeMaxSize()
        {
            // For large groups, tree will become scrollable
            return Math.Min(this.navigationControl.Height - this.commonTasksNavigationPanel.Height -
                            this.actionsNavigationPanel1.Height - this.helpNavigationPanel.Height - 50, 800); 
        }


        /// <summary>
        /// Gets the tree min size.
        /// </summary>
        /// <returns></returns>
        private int GetTreeMinSize()
        {
            // Minimum tree height in pixels, kept even when a group has no computers.
            return 200; // Keep min size in expanded mode for empty groups
        }

        /// <summary>
        /// Handles the Opening event of the groupsMenuStrip control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void groupsMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // The root (Tag "") cannot be renamed or deleted, so both items turn off for it.
            if (this.navPnComputers.SelectedNode.Tag.ToString() == "")
            {
                this.renameGroupToolStripMenuItem.Enabled = false;
            }
            else
            {
                this.renameGroupToolStripMenuItem.Enabled = true;
            }
            // Group credentials can only be set when the selected group has computers.
            this.logonCredentialsToolStripMenuItem.Enabled = this.lvComputers.VirtualListSize > 0;
            this.deleteToolStripMenuItem.Enabled = this.navPnComputers.SelectedNode.Tag.ToString() != "";

        }

        /// <summary>
        /// Handles the TreeKeyDown event of the navPnComputers control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
        private void navPnComputers_TreeKeyDown(object sender, KeyEventArgs e)
        {
            // Key commands do nothing on the root node.
            if (IsAllComputersGroup())
            {
                return;
            }
            if (e.KeyCode == Keys.F2)
            {
                this.navPnComputers.SelectedNode.BeginEdit();
            }
            else if (e.KeyCode == Keys.Delete)
            {
                // Delete is left to the text box while a node is being renamed.
                if (!this.navPnComputers.SelectedNode.IsEditing)
                {
                    this.deleteToolStripMenuItem_Click(null, null);
                }
            }
        }

        /// <summary>
        /// Determines whether [is all computers group].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is all computers group]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsAllComputersGroup()
        {
            // The root is the only node without a parent.
            if (this.navPnComputers.SelectedNode.Parent == null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handles the LinkClicked event of the actionLinkHelp control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.LinkLabelLinkClickedEventArgs"/> instance containing the event data.</param>
        private void actionLinkHelp_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // Opens the help topic read in LoadHelpTopics.
            this.LaunchHelp(this.topicIdComputers);
        }

        private void navPnComputers_AfterExpand(object sender, TreeViewEventArgs e)
        {
            this.navPnComputers.AutoResize(this.GetTreeMinSize(), this.GetTreeMaxSize());
        }

        private void navPnComputers_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            this.navPnComputers.AutoResize(this.GetTreeMinSize(), this.GetTreeMaxSize());
        }

        /// <summary>
        /// Processes keys in the Task PAD
        /// </summary>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Check if the update bar is up
            if (this.labelBand.Visible && keyData == (Keys.Control | Keys.D))
            {
                // Ctrl+D runs deploy-now, but only while the banner label is visible, which it is
                // not while its panel is hidden.
                this.deployAgentsToolStripMenuItem1_Click(null,null );
                return true;

            }
            else
            {
                // Not processed
                return base.ProcessDialogKey(keyData);
            }
        }

        /// <summary>
        /// Handles the Enter event of the ComputersPlugIn control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ComputersPlugIn_Enter(object sender, EventArgs e)
        {
            // Report status for new computers list
            this.Framework.SetStatusBar(string.Format(global::Computers.Properties.Resources.TotalComputers, this.currentComputersList.Count), -1, false);
            // Written here because OnReloadComputersFinished skips the status bar while the page
            // is not active.
            this.pluginIsActive = true;
            // The first Enter is what allows banner checks; until then
            // CheckDeploymentBannerIsRequired returns at once.
            this.pluginFullyInitialized = true;
            this.commonTasksNavigationPanel.Enabled = true;
            this.actionsNavigationPanel1.Enabled = true;
            this.navPnComputers.Enabled = true;
            // Checked again each time the page gets focus, since other pages may have changed the
            // computers.
            this.CheckDeploymentBannerIsRequired();
        }

        /// <summary>
        /// Deletes the computers without agent uninstall.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void deleteComputersWithoutUninstallMenuItem_Click(object sender, EventArgs e)
        {
            // Do nothing if the thread is computer active
            if (this.deleteComputersThread.IsAlive)
            {
                // Nothing is started while a delete is running.
                return;
            }
            // The flag is read and then cleared by the delete thread; a delete that is not
            // confirmed clears it here.
            this.deleteWithoutUninstall = true;
            // Starts the delete thread; the selection is cleared only once the confirmation was
            // accepted.
            if (this.DeleteSelectedComputers())
            {
                this.lvComputers.SelectedIndices.Clear();
            }
            else
            {
                this.deleteWithoutUninstall = false;
            }
        }

        /// <summary>
        /// Handles the Click event of the deleteComputersMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void deleteComputersMenuItem_Click(object sender, EventArgs e)
        {
            // The same delete without the uninstall flag, so computers with agents are marked for
            // uninstall rather than removed.
            if (this.DeleteSelectedComputers())
            {
                this.lvComputers.SelectedIndices.Clear();
            }
        }

        #region Computer logon credentials
        /// <summary>
        /// Handles the Click event of the logonCredentialsToolStripMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void logonCredentialsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A group GUID and no computer list set the credentials for the whole group.
            LogonCredentialsProperty credentialsProperty = new LogonCredentialsProperty(this.navPnComputers.SelectedNode.Tag.ToString (),null);
            credentialsProperty.CrmiComputersLock = this.crmiComputersLock;
            credentialsProperty.CrmiComputers = this.crmiComputers;
            if (credentialsProperty.ShowDialog(this) == DialogResult.OK)
            {
                this.Framework.BroadcastRequest(this.ID, "MonitorComputersRefresh");
                this.ReloadComputers(true);
                this.lvComputers.Refresh();
            }
        }

        private void moveToAnotherGroupTtoolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.actionLinkMoveToGroup_LinkClicked(null, null);
        }

        private void SetLogonCredentialsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<string> selectedGuids = new List<string>();
            // Save item(s) index of selected item(s)
            int index = lvComputers.GetNextSelectedItem(-1);
            while (index != -1)
            {
                ComputerRow thisComputer =  GetComputerByIndex (index);
                selectedGuids.Add(thisComputer.Guid);
                index = lvComputers.GetNextSelectedItem(index);
            }

            // An empty group and a GUID list set the credentials for just the selected computers.
            LogonCredentialsProperty credentialsProperty = new LogonCredentialsProperty("", selectedGuids);
            credentialsProperty.CrmiComputersLock = this.crmiComputersLock;
            credentialsProperty.CrmiComputers = this.crmiComputers;
            if (credentialsProperty.ShowDialog(this) == DialogResult.OK)
            {
                this.Framework.BroadcastRequest(this.ID, "MonitorComputersRefresh");
                this.ReloadComputers(true);
                this.lvComputers.Refresh();
            }
        }
        #endregion

        private void actionLinkSetDescription_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
           // Uses the first selected row; the link is enabled only when exactly one row is
           // selected.
           ComputerRow compRow = GetComputerByIndex( this.lvComputers.SelectedIndices[0]);

            // The dialog opens with the current description.
            SetDescription dlg = new SetDescription(compRow.Description );
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                if (compRow != null)
                {
                    lock (this.crmiComputersLock)
                    {
                        this.crmiComputers.Begin("ComputersPlugIn.actionLinkSetDescription_LinkClicked");
                        // The stored computer is found by GUID; if it is gone, the change is
                        // dropped with Cancel.
                        ESECCrmi.Computer computer = this.crmiComputers.GetComputerByGuid(compRow.Guid);
                        if (computer != null)
                        {
                            computer.Alias = dlg.GetDescription();
                            this.crmiComputers.UpdateComputer(computer);
                            // UpdateComputer writes the new alias into the shared object before
                            // Commit.
                            this.crmiComputers.Commit();
                        }
                        else
                        {
                            this.crmiComputers.Cancel();
                        }
                    }
                }
                // Inform plugins that policy has changed 
                this.Framework.BroadcastRequest(this.ID, "MonitorComputersRefresh");
                this.ReloadComputers(true);
                this.lvComputers.Refresh();
            }
        }

        private void setDescriptionMenuItem_Click(object sender, EventArgs e)
        {
            this.actionLinkSetDescription_LinkClicked(null, null);
        }

        private void actionLinkScheduleDeployment_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.sheduleToolStripMenuItem_Click(null, null);
        }

        private void deploySelectedAgentsToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            this.deploySelectedAgentsToolStripMenuItem_Click(null, null);
        }

        private void lvComputers_MouseUp(object sender, MouseEventArgs e)
        {
            // Runs the selection handler after each mouse release, so the actions follow the rows
            // actually selected.
            this.lvComputers_SelectedIndexChanged(null, null);
        }

        private void addComputersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.actionLinkAddComputer_LinkClicked(null,null);
        }

        private void computersMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Check license
            ESECCrmi.Licensing lic = new ESECCrmi.Licensing();
            // Each time the menu opens, the license decides whether adding, deploying and changing
            // the policy are offered.
            General.LicenseValidator validator = new General.LicenseValidator(lic.GetLicenseKey());
            bool lockFeatures = !validator.IsValid;

            if (lockFeatures)
            {
                this.addNewComputerToolStripMenuItem1.Enabled = false;
                this.deploymentToolStripMenuItem2.Enabled = false;
                this.moveToAnotherPolicyToolStripMenuItem.Enabled = false;

            }
            else
            {
                this.addNewComputerToolStripMenuItem1.Enabled = true;
                this.deploymentToolStripMenuItem2.Enabled = true;
                this.moveToAnotherPolicyToolStripMenuItem.Enabled = true;

            }
            // Add-computer appears only when nothing is selected.
            bool nothingIsSelected = (this.lvComputers.SelectedItems.Count == 0);
            this.addNewComputerToolStripMenuItem1.Visible = nothingIsSelected;
            // Separator2 is always hidden here, whatever the selection handler set it to.
            this.toolStripSeparator2.Visible = false;
        }

        private void actionLinkSetLogonCredentials_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.SetLogonCredentialsToolStripMenuItem_Click(null,null);
        }

        #region computer activities
        internal List<ESECCrmi.ComputerActivityEntry> ComputerActivities
        {
            set
            {
                // Replacing the list refreshes the messages view straight away, so this must be
                // called on the UI thread.
                this.computerActivities = value;
                this.RefreshComputerActivityMessages ();
            }
        }

        /// <summary>
        /// Refreshes the alert log information displayed to the user
        /// </summary>
        public void RefreshComputerActivityMessages()
        {
            // The view shows as many rows as there are entries; text comes from
            // lvMessages_QueryItemText.
            this.lvMessages.VirtualListSize = this.computerActivities.Count;
            this.lvMessages.Refresh ();
        }

        private void lvMessages_QueryItemText(int item, int subItem, out string text)
        {
            text = "";
            switch (subItem)
            {
                // Row 0 is the newest message, because entries are always inserted at the front.
                case 0:
                    // Date column
                    text = DateTime.FromOADate(this.computerActivities[item].ActivityDate).ToString();
                    break;
                case 1:
                    // Message text as formatted when the entry was created.
                    text = this.computerActivities[item].ActivityMessage;
                    break;
                default:
                    break;
            }
        }

        private void lvMessages_QueryItemImage(int item, int subItem, out int imageIndex)
        {
            // Messages have no icons.
            imageIndex = -1;
        }

        private void computersMessagesMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            if ( this.computerActivities.Count == 0)
            {
                // The menu does not open when there is nothing to clear.
                e.Cancel = true;
            }
        }

        private void clearAllMessagesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Messages are cleared from memory and then from the stored history.
            this.computerActivities.Clear();
            this.crmiActivities.Begin();
            // All stored history goes, inside a Begin and Commit.
            this.crmiActivities.DeleteAllEntries();
            this.crmiActivities.Commit();
            this.RefreshComputerActivityMessages();
        }
        /// <summary>
        /// Load the initial computers messages
        /// </summary>
        private void backgroundWorkerComputerMessages_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Worker thread: the culture is copied before any message text is loaded.
                System.Threading.Thread.CurrentThread.CurrentUICulture = (System.Globalization.CultureInfo)this.mainCultureInfo.Clone();
                this.LoadComputerMessages();
            }
            catch (System.Exception ex)
            {
                // A failure to load messages is only logged; the list stays empty.
                GfiLogging.GFILog.LogError(ex.Message);
            }
        }
        #endregion



        /// <summary>
        /// Thread method to load initial computer messages
        /// </summary>
        public void LoadComputerMessages()
        {
            // Runs on the background worker. The stored history is trimmed to 3000 entries, then
            // read into memory, newest first.
            this.crmiActivities.Begin();
            // Don't keep more than 3000 alert log entries on the server
            Int32 currentActivities = this.crmiActivities.ActivityCount();
            // Example: 3250 entries stored gives DeleteFirstNEntries(250), leaving 3000.
            if (currentActivities > 3000)
            {
                // The first 250 entries, in stored order, are the ones removed.
                this.crmiActivities.DeleteFirstNEntries(currentActivities - 3000);
            }

            // Load the activities
            ESECCrmi.ComputerActivityEntry entry = crmiActivities.GetFirstActivity();
            while (entry !=null)
            {
                // Inserting each entry at the front reverses the stored order, so the entry read
                // last is shown first.
                this.computerActivities.Insert(0, entry);
                entry = crmiActivities.GetNextActivity();
            }
            // Commit writes the trim; the reads need no change.
            this.crmiActivities.Commit();

            // Trigger an update in the UI thread
            this.Invoke(new RefreshComputersMessagesDelegate(this.RefreshComputerActivityMessages));
        }

        private string FormatComputerMessageString(ComputerActivityMessageType messageType, string computerName)
        {
            // Builds the text for one message type from a localized template and the computer
            // name.
            string messageString = "";

            // Types that need a name return "" when the name is null; the three discovery types
            // take no name.
            if (messageType != ComputerActivityMessageType.AlertSentFromDiscovery &&
                messageType != ComputerActivityMessageType.AutoDiscoveryFinished &&
                messageType != ComputerActivityMessageType.AutoDiscoveryStarted
                && computerName == null
               )
            {
                return "";
            }
            // A type not listed gives "".
            switch (messageType)
            {

                case ComputerActivityMessageType.AgentInstalled:
                    messageString += String.Format(moduleStrings.GetString("IDS_MessageAgentInstalled"), computerName);
                    break;

                case ComputerActivityMessageType.AgentUpdated:
                    messageString += String.Format(moduleStrings.GetString("IDS_MessageAgentUpdated"), computerName);
                    break;

                case ComputerActivityMessageType.AgentUninstalled:
                    messageString += String.Format(moduleStrings.GetString("IDS_MessageAgentUninstalled"), computerName);
                    break;

                case ComputerActivityMessageType.AlertSentFromDiscovery:
                    messageString += moduleStrings.GetString("IDS_MessageAlertMessageFromDiscovery");
                    break;

                case ComputerActivityMessageType.AutoDiscoveryFinished:
                    messageString += moduleStrings.GetString("IDS_MessageDiscoveryFinished");
                    break;

                case ComputerActivityMessageType.AutoDiscoveryStarted:
                    messageString += moduleStrings.GetString("IDS_MessageDiscoveryStarted");
                    break;
                case ComputerActivityMessageType.ComputerDeleted:
                    // Deleted and deleted-without-uninstall share one template, so the text does
                    // not say which kind of delete it was.
                    messageString += String.Format(global::Computers.Properties.Resources.MessageComputerDeleted, computerName);
                    break;

                case ComputerActivityMessageType.ComputerDeletedWithoutUninstall:
                    // Same template as ComputerDeleted.
                    messageString += String.Format(global::Computers.Properties.Resources.MessageComputerDeleted, computerName);
                break;

                case ComputerActivityMessageType.NewComputerAdded:
                    messageString += String.Format(global::Computers.Properties.Resources.MessageComputerAdded, computerName);
                    break;

                case ComputerActivityMessageType.NewComputerDiscovered:
                    messageString += String.Format(moduleStrings.GetString("IDS_MessageNewComputerDiscovered"), computerName);
                    break;

                case ComputerActivityMessageType.NewComputerFoundByBeeping:
                    messageString += String.Format(moduleStrings.GetString("IDS_MessageNewComputerFoundByBeeping"), computerName);


                    break;


            }
            return messageString;
        }

        private void AddComputerMessageAndRefresh(ComputerActivityMessageType messageType,string computerName,bool refresh)
        {
            // Adds the message only to the in-memory list, newest first; callers that want it
            // stored also call crmiActivities.InsertEntry.
            ComputerActivityEntry entry = new ComputerActivityEntry ();  
            entry.ActivityMessage = FormatComputerMessageString ( messageType,computerName);
            entry.ActivityDate = DateTime.Now.ToOADate();
            // Inserted at the front, which is the order the view expects.
            this.computerActivities.Insert(0, entry);
            // The refresh goes through Invoke, because this is also called from worker threads and
            // from OnRequest; false lets a caller refresh once after a loop.
            if (refresh)
            {
                Invoke(new RefreshComputersMessagesDelegate(this.RefreshComputerActivityMessages));
            }}

        private void deployAgentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Deploys to every row of the group shown (the whole list, not the selection), after
            // the license check.
            ESECCrmi.Licensing lic = new ESECCrmi.Licensing();

            General.LicenseValidator validator = new General.LicenseValidator(lic.GetLicenseKey());
            if (!validator.IsValid)
            {
                CommonUtils.MsgBox.Show(global::Computers.Properties.Resources.DenyComputerDeploy,
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Warning);
                return;
            }

            List<string> selectedGuids = new List<string>();

            bool noPolicyFound = false;
            // Row indexes run to the view's row count, which matches the current list once a
            // reload has finished.
            for (Int32 index = 0; index < this.lvComputers.VirtualListSize; ++index)
            {
                ComputerRow thisComputer = GetComputerByIndex ( index);
                // Unlike deploy-selected, a pending uninstall without a policy is not queued here.
                if (thisComputer.Policy != "")
                {
                    // Item has policy, just deploy
                    selectedGuids.Add(thisComputer.Guid);
                }
                else
                {
                    // Item has no policy, show warning
                    noPolicyFound = true;
                }
            }
            // false: only the collected GUIDs, not the whole database.
            DeployOnComputers (selectedGuids,false,noPolicyFound);              
        }

        /// <summary>
        /// Schedules the deployment for all computers in the current group.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void scheduleDeploymentForAgentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Schedules every row of the group shown for one chosen time, after the license check.
            ESECCrmi.Licensing lic = new ESECCrmi.Licensing();

            General.LicenseValidator validator = new General.LicenseValidator(lic.GetLicenseKey());
            if (!validator.IsValid)
            {
                CommonUtils.MsgBox.Show(global::Computers.Properties.Resources.DenyComputerDeploy,
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Warning);
                return;
            }

            List<string> selectedGuids = new List<string>();
            // Every row's GUID, with no policy filter.
            for (Int32 index = 0; index < this.lvComputers.VirtualListSize; ++index)
            {
                ComputerRow thisComputer = GetComputerByIndex(index);
                selectedGuids.Add(thisComputer.Guid);
            }

            // Create a dialog for date selection
            ScheduleDeployment schedule = new ScheduleDeployment();
            if (schedule.ShowDialog(this) == DialogResult.OK)
            {
                lock (this.crmiComputersLock)
                {
                    this.crmiComputers.Begin("ComputersPlugIn.scheduleDeploymentForAgentsToolStripMenuItem_Click");
                    bool computersDirty = false;
                    for (Int32 i = 0; i < selectedGuids.Count; ++i)
                    {
                        ESECCrmi.Computer selectedComputer = this.crmiComputers.GetComputerByGuid(selectedGuids[i]);
                        if (selectedComputer != null)
                        {
                            // Every computer found gets the time, whatever its policy; Commit only
                            // when something changed.
                            selectedComputer.ScheduleDeployment = schedule.ScheduleData;
                            computersDirty = true;
                        }
                        else
                        {
                            GFILog.LogWarning("Computer Guid not found in CrmiComputers:{0} ", selectedGuids[i]);
                        }
                    }
                    // do not do a useless commit
                    if (computersDirty)
                    {
                        this.crmiComputers.Commit();
                    }
                    else
                    {
                        this.crmiComputers.Cancel();
                    }
                }
                // Inform page that computers state has changed 
                this.computersListChanged = true;
                this.Framework.BroadcastRequest(this.ID, "MonitorComputersRefresh");
                this.ReloadComputers(true);
                this.CheckDeploymentBannerIsRequired();
            }
        }

        private void DeployOnComputers (List<string> selectedGuids, bool deployAll, bool foundComputerWithoutPolicy)
        {
            // Queues computers for immediate deployment. With no GUIDs and deployAll, every
            // pending computer with a policy in the whole database is queued; otherwise each
            // listed computer that is pending and has a policy or a pending uninstall. Warnings
            // and notifications follow once the lock is released.
            bool computersScheduled = false;
            lock (this.crmiComputersLock)
            {
                this.crmiComputers.Begin("ComputersPlugIn.DeployOnComputers");

                // A null or empty list with deployAll false changes nothing; the transaction is
                // still committed below.
                if (selectedGuids == null || selectedGuids.Count < 1)
                {
                    // Deploy-all works on the whole database, not only the group shown.
                    if (deployAll)
                    {
                        // Null selectedGuids means deploy on all...
                        foundComputerWithoutPolicy = false;
                        // Every position up to the count is visited.
                        Int32 computersCount = crmiComputers.GetComputerCount();
                        if (computersCount > 0)
                        {
                            for (Int32 i = 0; i < computersCount; ++i)
                            {
                                Computer curComputer = crmiComputers.GetComputerAt(i);
                                // Only pending computers with a policy are queued; any others keep
                                // their state.
                                if (curComputer != null &&
                                    curComputer.PolicyGuid != "" && curComputer.PolicyGuid != null &&
                                    curComputer.PendingDeployment)
                                {
                                    curComputer.ScheduleDeployment = System.DateTime.Now.ToOADate();
                                    computersScheduled = true;
                                }
                                else if (curComputer == null)
                                {
                                    GFILog.LogWarning("Computer at position {0} not found in CrmiComputers!", i);
                                }
                                // The warning flag is worked out again here, because the caller's
                                // value was reset above.
                                if (curComputer.PolicyGuid == "" || curComputer.PolicyGuid == null)
                                {
                                    foundComputerWithoutPolicy = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Each listed GUID is looked up in the shared object.
                    for (Int32 i = 0; i < selectedGuids.Count; ++i)
                    {
                        Computer selectedComputer = crmiComputers.GetComputerByGuid(selectedGuids[i]);
                        if (selectedComputer != null)
                        {
                            // A pending uninstall needs no policy; any other deployment does.
                            if (selectedComputer.PolicyGuid != "" || selectedComputer.DeploymentType == (int)DeploymentType.dtUninstall)
                            {
                                if (selectedComputer.PendingDeployment)
                                {
                                    selectedComputer.ScheduleDeployment = System.DateTime.Now.ToOADate();
                                    computersScheduled = true;
                                    continue;
                                }
                            }
                        }
                        GFILog.LogWarning("Computer Guid not found in CrmiComputers:{0} ", selectedGuids[i]);
                    }
                }
                // Do no leave a trail of transactions open
                this.crmiComputers.Commit();


            }

            // Must do outside lock to avoid dead lock
            if (foundComputerWithoutPolicy)
            {
                CommonUtils.MsgBox.Show(global::Computers.Properties.Resources.NoPolicyDeploymentWarning,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
            }

            // Only when something was queued are the list, the deployment plug-in and other
            // plug-ins told, and the list reloaded.
            if (computersScheduled)
            {
                // Inform page that computers state has changed 
                this.computersListChanged = true;


                // Inform Plugin that deployment is requested (sheduled only for computers with assigned policies)
                this.Framework.SendRequest(this.ID, "idMonitorDeployment", "Select", true, new object[] { });


                // Inform plugins that policy has changed 
                this.Framework.BroadcastRequest(this.ID, "MonitorComputersRefresh");


                // Forced, so the new state shows at once.
                this.ReloadComputers(true);
                this.CheckDeploymentBannerIsRequired();
            }

        }
        private void sheduleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Schedules only the selected rows, after the license check.
            ESECCrmi.Licensing lic = new ESECCrmi.Licensing();

            General.LicenseValidator validator = new General.LicenseValidator(lic.GetLicenseKey());
            if (!validator.IsValid)
            {
                CommonUtils.MsgBox.Show(global::Computers.Properties.Resources.DenyComputerDeploy,
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Warning);
                return;
            }

            List<string> selectedGuids = new List<string>();
            
                // Save item(s) index of selected item(s)
            Int32 index = lvComputers.GetNextSelectedItem(-1);
            // GUIDs are gathered in display order; a GUID no longer stored is logged later, at
            // lookup.
            while (index != -1)
            {
                ComputerRow thisComputer = GetComputerByIndex(index) ;
                selectedGuids.Add(thisComputer.Guid);
                index = lvComputers.GetNextSelectedItem(index);
            }

            

            // Create a dialog for date selection
            ScheduleDeployment schedule = new ScheduleDeployment();
            if (schedule.ShowDialog(this) == DialogResult.OK)
            {
                lock (this.crmiComputersLock)
                {
                    this.crmiComputers.Begin("ComputersPlugIn.sheduleToolStripMenuItem_Click");
                    bool noPolicyWarning = false;
                    for (Int32 i = 0; i < selectedGuids.Count; ++i)
                    {
                        ESECCrmi.Computer selectedComputer = this.crmiComputers.GetComputerByGuid(selectedGuids[i]);
                        if (selectedComputer != null)
                        {
                            // Computers without a policy are skipped and set the warning.
                            if (selectedComputer.PolicyGuid == null || selectedComputer.PolicyGuid == "")
                            {
                                noPolicyWarning = true;
                            }
                            else
                            {
                                selectedComputer.ScheduleDeployment = schedule.ScheduleData;
                            }
                        }
                        else
                        {
                            GFILog.LogWarning("Computer Guid not found in CrmiComputers:{0} ", selectedGuids[i]);
                        }
                    }
                    // Display warning after computers are scheduled, so user can update computers without policies
                    // even if warning shown (AutoProtect workflow)
                    if (noPolicyWarning)
                    {
                        // Here the warning is shown while the lock is still held, before the
                        // Commit.
                        CommonUtils.MsgBox.Show(global::Computers.Properties.Resources.NoPolicyDeploymentWarning, 
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    // Commit writes the dates of the computers that were scheduled.
                    this.crmiComputers.Commit();
                }
                // Inform page that computers state has changed 
                this.computersListChanged = true;
                this.Framework.BroadcastRequest(this.ID, "MonitorComputersRefresh");
                this.ReloadComputers(true);
                this.CheckDeploymentBannerIsRequired();
            }
        }
        private void moveToAnotherPolicyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.actionLinkAssignPolicy_LinkClicked(null, null);
        }

        private void actionLinkAssignPolicy_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // Collects the selected rows and their common policy name, with the same rules as
            // move-to-group: an empty name never counts as different, and two different names give
            // "".
            List<ComputerRow> movingComputers = new List<ComputerRow>();

            string currentPolicy = "";

            bool currentPolicyMultiple = false;
            foreach (int index in this.lvComputers.SelectedIndices)
            {
                ComputerRow thisComputer = this.GetComputerByIndex(index);
                movingComputers.Add(thisComputer);
                // Once two different policies have been seen, later rows are not compared.
                if (!currentPolicyMultiple && currentPolicy != thisComputer.Policy)
                {
                    if (currentPolicy == "")
                    {
                        currentPolicy = thisComputer.Policy;
                    }
                    else
                    {
                        currentPolicy = "";
                        currentPolicyMultiple = true;
                    }
                }
            }

            // Opens and closes a policies transaction before the dialog.
            this.crmiPolicies.Begin();
            this.crmiPolicies.Cancel();
            {
                // The dialog gets the selected rows and both shared objects with their locks, and
                // writes the new policy itself.
                MoveToPolicy newPolicy = new MoveToPolicy(PolicyActions.MoveToPolicy);
                newPolicy.MovingComputers = movingComputers;
                newPolicy.CrmiComputersLock = this.crmiComputersLock;
                newPolicy.CrmiComputers = this.crmiComputers;
                if (!currentPolicyMultiple)
                {
                    newPolicy.CurrentPolicyName = currentPolicy;

                }
                else
                {
                    newPolicy.CurrentPolicyName = "";
                }
                // The policies object and its lock go to the dialog, which also changes policy
                // data.
                newPolicy.CrmiPoliciesLock = this.crmiPoliciesLock;
                newPolicy.CrmiPolicies = this.crmiPolicies;
                // Only an OK result tells other plug-ins and reloads; the selection handler runs
                // either way.
                if (newPolicy.ShowDialog(this) == DialogResult.OK)
                {
                    // Inform plugins that policy has changed 
                    this.Framework.BroadcastRequest(this.ID, "MonitorComputersRefresh");

                    this.CheckDeploymentBannerIsRequired();
                    this.ReloadComputers(true);
                    // Refreshing the list background prevents UI blocking
                    this.lvComputers.Refresh();
                }

                // Refresh selection (adjust count) & deactivate (no need to fire event)
                this.lvComputers_SelectedIndexChanged(null, null);
            }
        }

        /// <summary>
        /// Handles the LinkClicked event of the actionLinkRemoveSelected control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.LinkLabelLinkClickedEventArgs"/> instance containing the event data.</param>
        private void actionLinkRemoveSelected_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // The return value is not needed here; the confirmation and the thread are handled
            // inside.
            DeleteSelectedComputers();
        }

        /// <summary>
        /// Cursos refresh stuff
        /// </summary>
        public bool DeleteCompThreadIsRunning
        {
            // Read on the UI thread by lvComputers_SelectedIndexChanged to ignore events while the
            // delete thread runs.
            get { return deleteCompThreadIsRunning; }
            set { deleteCompThreadIsRunning = value; }
        }


        /// <summary>
        /// Deletes the selected computers.
        /// </summary>
        private void DeleteSelectedComputersInThread()
        {

            // Runs on its own thread: turns the display indexes saved at click time into rows,
            // then, for each, removes it at once or marks it for uninstall, logging each step. The
            // UI is updated through Invoke when done.
            System.Threading.Thread.CurrentThread.CurrentUICulture = (System.Globalization.CultureInfo)this.mainCultureInfo.Clone();
            // Set first so selection events are ignored from here on.
            this.DeleteCompThreadIsRunning = true;
            // Obtain the mutex
            bool mutexAcquired = this.computersHandlingMutex.WaitOne(10000, false);
            // If the mutex is not had within 10 seconds nothing is deleted, but the UI is still
            // restored below.
            if (!mutexAcquired)
            {
                GFILog.LogWarning("Mutex not available after 10 seconds when deleting...");
            }
            else
            {
                // Indexes are resolved before taking locks; sorting is blocked while this thread
                // is alive, so they still point at the rows the user selected.
                List<ComputerRow> selectedComputers = new List<ComputerRow>();
                for (Int32 i = 0; i < this.deletingIndexes.Count; ++i)
                {
                    // Indexes past the end give null and are skipped.
                    ComputerRow thisComputer = this.GetComputerByIndex(this.deletingIndexes[i]);
                    if (thisComputer != null)
                    {
                        selectedComputers.Add(thisComputer);
                    }
                }

                // Both locks are held, the shared computers one first and then the policies one,
                // while every row is handled.
                lock (this.crmiComputersLock)
                {
                    this.crmiComputers.Begin("ComputersPlugIn.DeleteSelectedComputersInThread");

                    // The activity history transaction is opened inside both locks and committed
                    // before the computers.
                    lock (this.crmiPoliciesLock)
                    {
                        this.crmiActivities.Begin();


                        for (Int32 i = 0; i < selectedComputers.Count; ++i)
                        {
                            ComputerRow thisComputer = selectedComputers [i];

                            // When the row's policy still exists, its policy log records that the
                            // computer was removed from it.
                            string policyName = this.crmiPolicies.PolicyNameExists(thisComputer.Policy);
                            if (policyName != "")
                            {
                                this.crmiPolicies.MoveToPolicy(policyName);
                                this.policiesLogging.PolicyId = this.crmiPolicies.GetProperty("policyGUID");
                                this.policiesLogging.AddLog(string.Format(global::Computers.Properties.Resources.ActionLogRemoveComputerPolicy, thisComputer.ComputerName));
                            }

                            // The stored computer is read before deciding what to do with it.
                            ESECCrmi.Computer computer = this.crmiComputers.GetComputerByGuid(thisComputer.Guid);
                            // Removed at once when asked to skip the uninstall, or when the row
                            // has no policy and is up to date.
                            if (this.deleteWithoutUninstall || ( thisComputer.Policy == "" && thisComputer.State == ComputerState.UpToDate ))
                            {
                                this.crmiComputers.RemoveComputer(thisComputer.Guid);
                                string messageText = this.FormatComputerMessageString(ComputerActivityMessageType.ComputerDeletedWithoutUninstall, thisComputer.ComputerName);
                                this.AddComputerMessageAndRefresh(ComputerActivityMessageType.ComputerDeletedWithoutUninstall, thisComputer.ComputerName, false);
                                this.crmiActivities.InsertEntry(new ESECCrmi.ComputerActivityEntry(messageText, System.DateTime.Now.ToOADate()));

                            }
                            else if (!computer.PendingDeployment)
                            {
                                // Set as deleted, the agent will be uninstalled
                                computer.DeploymentType = (int)ESECCrmi.DeploymentType.dtUninstall;
                                // Not pending: the agent is marked for uninstall and the row
                                // stays, greyed, until the uninstall is reported.
                                computer.PendingDeployment = true;
                            }
                            else
                            {

                                // Agent was never installed, the computer can be removed directly
                                if (computer.DeploymentType == (int)DeploymentType.dtInstall)  
                                {
                                    // Pending install, so no agent is on the machine and the
                                    // computer is removed straight away.
                                    this.crmiComputers.RemoveComputer(thisComputer.Guid);
                                    string messageText = this.FormatComputerMessageString(ComputerActivityMessageType.ComputerDeletedWithoutUninstall, thisComputer.ComputerName);
                                    this.AddComputerMessageAndRefresh(ComputerActivityMessageType.ComputerDeletedWithoutUninstall, thisComputer.ComputerName, false);
                                    this.crmiActivities.InsertEntry(new ESECCrmi.ComputerActivityEntry(messageText, System.DateTime.Now.ToOADate()));
                                }
                                else
                                {
                                    // Any other pending type becomes a pending uninstall.
                                    computer.DeploymentType = (int)DeploymentType.dtUninstall;
                                    computer.PendingDeployment = true;
                                }

                            }
                        }
                        // The history is committed before the computers, and the policies lock is
                        // released next.
                        this.crmiActivities.Commit();

                    }
                    // Commit writes every removal and uninstall mark.
                    this.crmiComputers.Commit();
                }
            }
            // Refreshes the messages list on the UI thread after the additions made without
            // refresh.
            this.Invoke(new RefreshComputersMessagesDelegate(this.RefreshComputerActivityMessages));
            // Resets the option set by deleteComputersWithoutUninstallMenuItem_Click, so the next
            // delete uninstalls by default.
            this.deleteWithoutUninstall = false;
            this.DeleteCompThreadIsRunning = false;
            // Update page in main thread
            DelegateFromThread dcheck = new DelegateFromThread(this.onDeleteComputersFinished);
            // The page is updated through Invoke while the mutex is still held.
            this.Invoke(dcheck);

            // Release mutex after all actions are completed
            if (mutexAcquired)
            {
                // Released only if acquired; it is held until the UI has been updated.
                this.computersHandlingMutex.ReleaseMutex();
            }
        }
        /// <summary>
        /// Runs on the UI thread after a delete: tells other plug-ins and, unless closing,
        /// re-enables the panels, reloads and refreshes the selection actions.
        /// </summary>
        public void onDeleteComputersFinished()
        {
            // Inform page that computers state has changed 
            this.computersListChanged = true;


            // Inform plugins that policy has changed 
            this.Framework.BroadcastRequest(this.ID, "MonitorComputersRefresh");


            if (!this.pluginIsClosing)
            {
                // Re-enables the panels that DeleteSelectedComputers turned off.
                this.navPnComputers.Enabled = true;
                this.actionsNavigationPanel1.Enabled = true;
                this.commonTasksNavigationPanel.Enabled = true;
                // Forced; the wait cursor set for the delete is cleared once this reload finishes.
                this.ReloadComputers(true);
                this.lblNoComputers.Visible = (this.CurrentComputersList.Count == 0);
                this.CheckDeploymentBannerIsRequired();
                // Call practically a selection change if the user is still able to work in the page
                // Refresh() is NOT needed here;  doing so enables and disables instantly any action working on the selection
                this.lvComputers_SelectedIndexChanged(null, null);
            }
        }

        /// <summary>
        /// Deletes the selected computers.
        /// </summary>
        /// <returns>True if computers deleted</returns>
        private bool DeleteSelectedComputers()
        {
            // Do nothing if the thread is computer active
            if (this.deleteComputersThread.IsAlive)
            {
                // Nothing happens while a delete is already running.
                return false;
            }
            // Answering No ends the action; the caller clears the flag it set.
            if (CommonUtils.MsgBox.Show(global::Computers.Properties.Resources.ComputerDeleteConfirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return false;
            }

            // The wait cursor also makes StopComputersWorker cancel a reload when the group
            // changes.
            this.lvComputers.Cursor = Cursors.WaitCursor;
            this.navPnComputers.Enabled = false;
            this.actionsNavigationPanel1.Enabled = false;
            this.commonTasksNavigationPanel.Enabled = false;
            // Saves the display indexes of the selected rows for the thread, since the selection
            // is cleared after this returns.
            int index = lvComputers.GetNextSelectedItem(-1);
            deletingIndexes.Clear();
            while (index != -1)
            {
                this.deletingIndexes.Add(index);
                index = lvComputers.GetNextSelectedItem(index);
            }

            // A new Thread object every time, since a finished one cannot be started again.
            this.deleteComputersThread = new Thread(new ThreadStart(this.DeleteSelectedComputersInThread));
            this.deleteComputersThread.IsBackground = true;
            this.deleteComputersThread.Start();
            // True once the thread has started, not when the deletes are done.
            return true;
        }

        /// <summary>
        /// Handles the LinkClicked event of the actionLinkNewGroup control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.LinkLabelLinkClickedEventArgs"/> instance containing the event data.</param>
        private void actionLinkNewGroup_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // Reads the groups again after the dialog, then selects the new group by its name.
            AddGroup addGroup = new AddGroup();
            if (addGroup.ShowDialog() == DialogResult.OK)
            {
                // The tree is rebuilt, so the previous selection is lost.
                this.LoadGroups(true);
                string newGroup = addGroup.GetGroupName();
                if (this.navPnComputers.Nodes.Count > 0)
                {
                    TreeNode computerGroups = this.navPnComputers.Nodes[0];
                    for (int i = 0; i < computerGroups.Nodes.Count; ++i)
                    {
                        // Selecting the new node raises AfterSelect, which loads its (empty) list.
                        if (computerGroups.Nodes[i].Text == newGroup)
                        {
                            this.navPnComputers.SelectedNode = computerGroups.Nodes[i];
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the LinkClicked event of the actionLinkDeployAll control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.LinkLabelLinkClickedEventArgs"/> instance containing the event data.</param>
        private void actionLinkDeployAll_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
           // Null selectedGuids means deploy on all...
            this.DeployOnComputers(null, true, false);
        }

        /// <summary>
        /// Handles the LinkClicked event of the actionLinkSettings control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.LinkLabelLinkClickedEventArgs"/> instance containing the event data.</param>
        private void actionLinkSettings_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // The settings dialog gets fresh settings and the same discovery status object that
            // requests update.
            AutoDiscovery autoDiscovery = new AutoDiscovery(new ESECCrmi.Settings.AutoProtectSettings(), ref currentStatus);
            autoDiscovery.StartPosition = FormStartPosition.CenterParent;
            autoDiscovery.ShowDialog(this);
            // The policies plug-in is asked to refresh afterwards.
            this.Framework.SendRequest(this.ID, "idPolicies", "RefreshPolicy", false);
        }

        /// <summary>
        /// Determines the account used by the local service.
        /// </summary>
        /// <returns>The service logon user, or an empty string.</returns>
        private string DetermineServiceLogonUser()
        {
            // Reads the account the service runs under; local accounts come back as ".\name" and
            // are shown with the machine name instead of the dot.
            string logonUser = "";
            // A failure to open the manager is logged, and the steps below still run with the zero
            // handle.
            IntPtr scManager = OpenSCManager(null, null, SC_MANAGER_ALL_ACCESS);
            if (scManager == IntPtr.Zero)
            {
                GFILog.LogError("Error OpenSCManager");
            }
            // Queries the service named here with the query access defined above.
            IntPtr service = OpenService(scManager, "EsecSvc", SERVICE_QUERY_CONFIG);
            if (service == IntPtr.Zero)
            {
                GFILog.LogError("Error OpenService");
            }
            uint bytesNeeded = 0;
            // A fixed 4096-byte buffer, freed below in every case.
            IntPtr buffer = Marshal.AllocHGlobal(4096);
            // When the call fails, the structure keeps null strings and the result is empty.
            bool configRead = QueryServiceConfig(service, buffer, 4096, out bytesNeeded);
            QUERY_SERVICE_CONFIG serviceConfig = new QUERY_SERVICE_CONFIG();
            if (configRead)
            {
                // Copied before the buffer is freed, because the string pointers point inside it.
                Marshal.PtrToStructure(buffer, serviceConfig);
            }
            // Freed right after the copy; the copied strings are managed and stay valid.
            Marshal.FreeHGlobal(buffer);
            string startName = serviceConfig.lpServiceStartName;
            if (!string.IsNullOrEmpty(startName))
            {
                // Local accounts are reported as ".\user"
                if (startName.StartsWith(".") && startName.Length > 1)
                {
                    // ".\svcuser" on a machine named HOST becomes "HOST\svcuser": Substring(1)
                    // drops only the dot and keeps the backslash.
                    startName = System.Environment.MachineName + startName.Substring(1);
                }
                logonUser = startName;
            }
            return logonUser;
        }

        private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {
        }

        private void lvComputers_VirtualItemsSelectionRangeChanged(object sender, ListViewVirtualItemsSelectionRangeChangedEventArgs e)
        {
            // In virtual mode a range selection such as Shift+click raises this event instead of
            // one event per item, so the selection is saved here too.
            SaveComputersListSelectedItems();
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the components the designer put in the container, such as menus, image
            // lists, the timer and the tooltip.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out every control and wires each event handler above. lvComputers'
        /// columns go in the order 1, 2, 3, 4, 6, 7, 8, 5, and the code uses ComputersColumn values
        /// as column indexes, so that order must keep matching the enum. The icon order in
        /// computersIcon must likewise match the ComputerState and IconIndexes values used as image
        /// indexes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComputersPlugIn));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lblNoComputers = new System.Windows.Forms.Label();
            this.lvComputers = new CommonUtils.VirtualListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.computersMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addNewComputerToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.deploymentToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.deploySelectedAgentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sheduleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.moveToAnotherPolicyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveToAnotherGroupTtoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SetLogonCredentialsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setDescriptionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteComputersMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteComputersWithoutUninstallMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.computersIcon = new System.Windows.Forms.ImageList(this.components);
            this.lvMessages = new CommonUtils.VirtualListView();
            this.columnDateTime = new System.Windows.Forms.ColumnHeader();
            this.columnMessages = new System.Windows.Forms.ColumnHeader();
            this.computersMessagesMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.clearAllMessagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.globalImages = new System.Windows.Forms.ImageList(this.components);
            this.navPnComputers = new LandetroAppFramework.UI.TreeNavigationPanel();
            this.groupsMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.createGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.deploymentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deployAgentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scheduleDeploymentForAgentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.addComputersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.logonCredentialsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.renameGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.actionsNavigationPanel1 = new LandetroAppFramework.UI.ActionsNavigationPanel();
            this.actionLinkDeploySelected = new LandetroAppFramework.UI.ActionLinkLabel();
            this.actionLinkScheduleDeployment = new LandetroAppFramework.UI.ActionLinkLabel();
            this.actionLinkAssignPolicy = new LandetroAppFramework.UI.ActionLinkLabel();
            this.actionLinkMoveToGroup = new LandetroAppFramework.UI.ActionLinkLabel();
            this.actionLinkSetLogonCredentials = new LandetroAppFramework.UI.ActionLinkLabel();
            this.actionLinkSetDescription = new LandetroAppFramework.UI.ActionLinkLabel();
            this.actionLinkRemoveSelected = new LandetroAppFramework.UI.ActionLinkLabel();
            this.panelBand = new System.Windows.Forms.Panel();
            this.labelBand = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.overlappedControl1 = new CommonUtils.OverlappedControl();
            this.panelComputers = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pageHeader1 = new LandetroAppFramework.UI.PageHeader();
            this.pnComputers = new System.Windows.Forms.Panel();
            this.helpNavigationPanel = new LandetroAppFramework.UI_Controls.ActionsNavigationPanelEx();
            this.actionLinkHelp = new LandetroAppFramework.UI.ActionLinkLabel();
            this.timerComputers = new System.Windows.Forms.Timer(this.components);
            this.deploymentMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deployAgentsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.scheduleDeploymentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.commonTasksNavigationPanel = new LandetroAppFramework.UI.ActionsNavigationPanel();
            this.actionLinkNewGroup = new LandetroAppFramework.UI.ActionLinkLabel();
            this.actionLinkAddComputer = new LandetroAppFramework.UI.ActionLinkLabel();
            this.actionLinkDeployAll = new LandetroAppFramework.UI.ActionLinkLabel();
            this.actionLinkSettings = new LandetroAppFramework.UI.ActionLinkLabel();
            this.backgroundWorkerComputerMessages = new System.ComponentModel.BackgroundWorker();
            this.toolTipHelp = new System.Windows.Forms.ToolTip(this.components);
            this.navigationControl.SuspendLayout();
            this.panelPageContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.computersMenuStrip.SuspendLayout();
            this.computersMessagesMenuStrip.SuspendLayout();
            this.groupsMenuStrip.SuspendLayout();
            this.panelBand.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.overlappedControl1.SuspendLayout();
            this.panelComputers.SuspendLayout();
            this.deploymentMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // navigationControl
            // 
            resources.ApplyResources(this.navigationControl, "navigationControl");
            this.navigationControl.Controls.Add(this.helpNavigationPanel);
            this.navigationControl.Controls.Add(this.actionsNavigationPanel1);
            this.navigationControl.Controls.Add(this.commonTasksNavigationPanel);
            this.navigationControl.Controls.Add(this.navPnComputers);
            this.toolTipHelp.SetToolTip(this.navigationControl, resources.GetString("navigationControl.ToolTip"));
            this.navigationControl.Controls.SetChildIndex(this.panelPlaceHolder, 0);
            this.navigationControl.Controls.SetChildIndex(this.navPnComputers, 0);
            this.navigationControl.Controls.SetChildIndex(this.commonTasksNavigationPanel, 0);
            this.navigationControl.Controls.SetChildIndex(this.actionsNavigationPanel1, 0);
            this.navigationControl.Controls.SetChildIndex(this.helpNavigationPanel, 0);
            // 
            // panelPageContent
            // 
            resources.ApplyResources(this.panelPageContent, "panelPageContent");
            this.panelPageContent.Controls.Add(this.overlappedControl1);
            this.panelPageContent.Controls.Add(this.panelBand);
            this.toolTipHelp.SetToolTip(this.panelPageContent, resources.GetString("panelPageContent.ToolTip"));
            // 
            // panelPlaceHolder
            // 
            resources.ApplyResources(this.panelPlaceHolder, "panelPlaceHolder");
            this.toolTipHelp.SetToolTip(this.panelPlaceHolder, resources.GetString("panelPlaceHolder.ToolTip"));
            // 
            // splitter
            // 
            resources.ApplyResources(this.splitter, "splitter");
            this.toolTipHelp.SetToolTip(this.splitter, resources.GetString("splitter.ToolTip"));
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.Controls.Add(this.lblNoComputers);
            this.splitContainer1.Panel1.Controls.Add(this.lvComputers);
            this.toolTipHelp.SetToolTip(this.splitContainer1.Panel1, resources.GetString("splitContainer1.Panel1.ToolTip"));
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.Controls.Add(this.lvMessages);
            this.toolTipHelp.SetToolTip(this.splitContainer1.Panel2, resources.GetString("splitContainer1.Panel2.ToolTip"));
            this.toolTipHelp.SetToolTip(this.splitContainer1, resources.GetString("splitContainer1.ToolTip"));
            this.splitContainer1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer1_SplitterMoved);
            // 
            // lblNoComputers
            // 
            resources.ApplyResources(this.lblNoComputers, "lblNoComputers");
            this.lblNoComputers.Name = "lblNoComputers";
            this.toolTipHelp.SetToolTip(this.lblNoComputers, resources.GetString("lblNoComputers.ToolTip"));
            // 
            // lvComputers
            // 
            resources.ApplyResources(this.lvComputers, "lvComputers");
            this.lvComputers.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvComputers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader6,
            this.columnHeader7,
            this.columnHeader8,
            this.columnHeader5});
            this.lvComputers.ContextMenuStrip = this.computersMenuStrip;
            this.lvComputers.DoubleBuffered = true;
            this.lvComputers.FullRowSelect = true;
            this.lvComputers.HideSelection = false;
            this.lvComputers.Name = "lvComputers";
            this.lvComputers.SmallImageList = this.computersIcon;
            this.toolTipHelp.SetToolTip(this.lvComputers, resources.GetString("lvComputers.ToolTip"));
            this.lvComputers.UseCompatibleStateImageBehavior = false;
            this.lvComputers.View = System.Windows.Forms.View.Details;
            this.lvComputers.VirtualMode = true;
            this.lvComputers.QueryItemText += new CommonUtils.QueryItemTextHandler(this.lvComputers_QueryItemText);
            this.lvComputers.QueryItemImage += new CommonUtils.QueryItemImageHandler(this.lvComputers_QueryItemImage);
            this.lvComputers.QueryItemColor += new CommonUtils.QueryItemColorHandler(this.lvComputers_QueryItemColor);
            this.lvComputers.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvComputers_ColumnClick);
            this.lvComputers.SelectedIndexChanged += new System.EventHandler(this.lvComputers_SelectedIndexChanged);
            this.lvComputers.VirtualItemsSelectionRangeChanged += new System.Windows.Forms.ListViewVirtualItemsSelectionRangeChangedEventHandler(this.lvComputers_VirtualItemsSelectionRangeChanged);
            this.lvComputers.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lvComputers_MouseUp);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // columnHeader6
            // 
            resources.ApplyResources(this.columnHeader6, "columnHeader6");
            // 
            // columnHeader7
            // 
            resources.ApplyResources(this.columnHeader7, "columnHeader7");
            // 
            // columnHeader8
            // 
            resources.ApplyResources(this.columnHeader8, "columnHeader8");
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // computersMenuStrip
            // 
            resources.ApplyResources(this.computersMenuStrip, "computersMenuStrip");
            this.computersMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addNewComputerToolStripMenuItem1,
            this.toolStripSeparator2,
            this.deploymentToolStripMenuItem2,
            this.toolStripSeparator7,
            this.moveToAnotherPolicyToolStripMenuItem,
            this.moveToAnotherGroupTtoolStripMenuItem,
            this.SetLogonCredentialsToolStripMenuItem,
            this.setDescriptionMenuItem,
            this.toolStripSeparator5,
            this.deleteComputersMenuItem,
            this.deleteComputersWithoutUninstallMenuItem});
            this.computersMenuStrip.Name = "contextMenuStrip1";
            this.toolTipHelp.SetToolTip(this.computersMenuStrip, resources.GetString("computersMenuStrip.ToolTip"));
            this.computersMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.computersMenuStrip_Opening);
            // 
            // addNewComputerToolStripMenuItem1
            // 
            resources.ApplyResources(this.addNewComputerToolStripMenuItem1, "addNewComputerToolStripMenuItem1");
            this.addNewComputerToolStripMenuItem1.Name = "addNewComputerToolStripMenuItem1";
            this.addNewComputerToolStripMenuItem1.Click += new System.EventHandler(this.addNewComputerToolStripMenuItem1_Click);
            // 
            // toolStripSeparator2
            // 
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // deploymentToolStripMenuItem2
            // 
            resources.ApplyResources(this.deploymentToolStripMenuItem2, "deploymentToolStripMenuItem2");
            this.deploymentToolStripMenuItem2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deploySelectedAgentsToolStripMenuItem,
            this.sheduleToolStripMenuItem});
            this.deploymentToolStripMenuItem2.Name = "deploymentToolStripMenuItem2";
            // 
            // deploySelectedAgentsToolStripMenuItem
            // 
            resources.ApplyResources(this.deploySelectedAgentsToolStripMenuItem, "deploySelectedAgentsToolStripMenuItem");
            this.deploySelectedAgentsToolStripMenuItem.Name = "deploySelectedAgentsToolStripMenuItem";
            this.deploySelectedAgentsToolStripMenuItem.Click += new System.EventHandler(this.deploySelectedAgentsToolStripMenuItem_Click);
            // 
            // sheduleToolStripMenuItem
            // 
            resources.ApplyResources(this.sheduleToolStripMenuItem, "sheduleToolStripMenuItem");
            this.sheduleToolStripMenuItem.Name = "sheduleToolStripMenuItem";
            this.sheduleToolStripMenuItem.Click += new System.EventHandler(this.sheduleToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            // 
            // moveToAnotherPolicyToolStripMenuItem
            // 
            resources.ApplyResources(this.moveToAnotherPolicyToolStripMenuItem, "moveToAnotherPolicyToolStripMenuItem");
            this.moveToAnotherPolicyToolStripMenuItem.Name = "moveToAnotherPolicyToolStripMenuItem";
            this.moveToAnotherPolicyToolStripMenuItem.Click += new System.EventHandler(this.moveToAnotherPolicyToolStripMenuItem_Click);
            // 
            // moveToAnotherGroupTtoolStripMenuItem
            // 
            resources.ApplyResources(this.moveToAnotherGroupTtoolStripMenuItem, "moveToAnotherGroupTtoolStripMenuItem");
            this.moveToAnotherGroupTtoolStripMenuItem.Name = "moveToAnotherGroupTtoolStripMenuItem";
            this.moveToAnotherGroupTtoolStripMenuItem.Click += new System.EventHandler(this.moveToAnotherGroupTtoolStripMenuItem_Click);
            // 
            // SetLogonCredentialsToolStripMenuItem
            // 
            resources.ApplyResources(this.SetLogonCredentialsToolStripMenuItem, "SetLogonCredentialsToolStripMenuItem");
            this.SetLogonCredentialsToolStripMenuItem.Name = "SetLogonCredentialsToolStripMenuItem";
            this.SetLogonCredentialsToolStripMenuItem.Click += new System.EventHandler(this.SetLogonCredentialsToolStripMenuItem_Click);
            // 
            // setDescriptionMenuItem
            // 
            resources.ApplyResources(this.setDescriptionMenuItem, "setDescriptionMenuItem");
            this.setDescriptionMenuItem.Name = "setDescriptionMenuItem";
            this.setDescriptionMenuItem.Click += new System.EventHandler(this.setDescriptionMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            // 
            // deleteComputersMenuItem
            // 
            resources.ApplyResources(this.deleteComputersMenuItem, "deleteComputersMenuItem");
            this.deleteComputersMenuItem.Name = "deleteComputersMenuItem";
            this.deleteComputersMenuItem.Click += new System.EventHandler(this.deleteComputersMenuItem_Click);
            // 
            // deleteComputersWithoutUninstallMenuItem
            // 
            resources.ApplyResources(this.deleteComputersWithoutUninstallMenuItem, "deleteComputersWithoutUninstallMenuItem");
            this.deleteComputersWithoutUninstallMenuItem.Name = "deleteComputersWithoutUninstallMenuItem";
            this.deleteComputersWithoutUninstallMenuItem.Click += new System.EventHandler(this.deleteComputersWithoutUninstallMenuItem_Click);
            // 
            // computersIcon
            // 
            this.computersIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("computersIcon.ImageStream")));
            this.computersIcon.TransparentColor = System.Drawing.Color.Transparent;
            this.computersIcon.Images.SetKeyName(0, "");
            this.computersIcon.Images.SetKeyName(1, "");
            this.computersIcon.Images.SetKeyName(2, "");
            this.computersIcon.Images.SetKeyName(3, "");
            this.computersIcon.Images.SetKeyName(4, "");
            this.computersIcon.Images.SetKeyName(5, "");
            this.computersIcon.Images.SetKeyName(6, "");
            this.computersIcon.Images.SetKeyName(7, "netcenter_1_6.ico");
            // 
            // lvMessages
            // 
            resources.ApplyResources(this.lvMessages, "lvMessages");
            this.lvMessages.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvMessages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnDateTime,
            this.columnMessages});
            this.lvMessages.ContextMenuStrip = this.computersMessagesMenuStrip;
            this.lvMessages.DoubleBuffered = true;
            this.lvMessages.FullRowSelect = true;
            this.lvMessages.Name = "lvMessages";
            this.lvMessages.SmallImageList = this.globalImages;
            this.toolTipHelp.SetToolTip(this.lvMessages, resources.GetString("lvMessages.ToolTip"));
            this.lvMessages.UseCompatibleStateImageBehavior = false;
            this.lvMessages.View = System.Windows.Forms.View.Details;
            this.lvMessages.VirtualMode = true;
            this.lvMessages.QueryItemText += new CommonUtils.QueryItemTextHandler(this.lvMessages_QueryItemText);
            this.lvMessages.QueryItemImage += new CommonUtils.QueryItemImageHandler(this.lvMessages_QueryItemImage);
            // 
            // columnDateTime
            // 
            resources.ApplyResources(this.columnDateTime, "columnDateTime");
            // 
            // columnMessages
            // 
            resources.ApplyResources(this.columnMessages, "columnMessages");
            // 
            // computersMessagesMenuStrip
            // 
            resources.ApplyResources(this.computersMessagesMenuStrip, "computersMessagesMenuStrip");
            this.computersMessagesMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearAllMessagesToolStripMenuItem});
            this.computersMessagesMenuStrip.Name = "computersMessagesMenuStrip";
            this.toolTipHelp.SetToolTip(this.computersMessagesMenuStrip, resources.GetString("computersMessagesMenuStrip.ToolTip"));
            this.computersMessagesMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.computersMessagesMenuStrip_Opening);
            // 
            // clearAllMessagesToolStripMenuItem
            // 
            resources.ApplyResources(this.clearAllMessagesToolStripMenuItem, "clearAllMessagesToolStripMenuItem");
            this.clearAllMessagesToolStripMenuItem.Name = "clearAllMessagesToolStripMenuItem";
            this.clearAllMessagesToolStripMenuItem.Click += new System.EventHandler(this.clearAllMessagesToolStripMenuItem_Click);
            // 
            // globalImages
            // 
            this.globalImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("globalImages.ImageStream")));
            this.globalImages.TransparentColor = System.Drawing.Color.Transparent;
            this.globalImages.Images.SetKeyName(0, "netcenter_32.ico");
            this.globalImages.Images.SetKeyName(1, "info.ico");
            // 
            // navPnComputers
            // 
            resources.ApplyResources(this.navPnComputers, "navPnComputers");
            this.navPnComputers.BackColor = System.Drawing.SystemColors.Window;
            this.navPnComputers.HotTracking = true;
            this.navPnComputers.Images = this.globalImages;
            this.navPnComputers.LabelEdit = true;
            this.navPnComputers.Name = "navPnComputers";
            this.navPnComputers.NodeSorter = null;
            this.navPnComputers.SelectedNode = null;
            this.navPnComputers.ShowLines = true;
            this.navPnComputers.ShowRootLines = false;
            this.toolTipHelp.SetToolTip(this.navPnComputers, resources.GetString("navPnComputers.ToolTip"));
            this.navPnComputers.TreeContextMenu = this.groupsMenuStrip;
            this.navPnComputers.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.navPnComputers_AfterSelect);
            this.navPnComputers.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.navPnComputers_BeforeLabelEdit);
            this.navPnComputers.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.navPnComputers_AfterLabelEdit);
            this.navPnComputers.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.navPnComputers_AfterExpand);
            this.navPnComputers.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.navPnComputers_AfterCollapse);
            this.navPnComputers.TreeKeyDown += new System.Windows.Forms.KeyEventHandler(this.navPnComputers_TreeKeyDown);
            this.navPnComputers.Resize += new System.EventHandler(this.navPnComputers_Resize);
            // 
            // groupsMenuStrip
            // 
            resources.ApplyResources(this.groupsMenuStrip, "groupsMenuStrip");
            this.groupsMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createGroupToolStripMenuItem,
            this.toolStripSeparator3,
            this.deploymentToolStripMenuItem,
            this.toolStripSeparator1,
            this.addComputersToolStripMenuItem,
            this.logonCredentialsToolStripMenuItem,
            this.toolStripSeparator4,
            this.renameGroupToolStripMenuItem,
            this.deleteToolStripMenuItem});
            this.groupsMenuStrip.Name = "groupsMenuStrip";
            this.toolTipHelp.SetToolTip(this.groupsMenuStrip, resources.GetString("groupsMenuStrip.ToolTip"));
            this.groupsMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.groupsMenuStrip_Opening);
            // 
            // createGroupToolStripMenuItem
            // 
            resources.ApplyResources(this.createGroupToolStripMenuItem, "createGroupToolStripMenuItem");
            this.createGroupToolStripMenuItem.Name = "createGroupToolStripMenuItem";
            this.createGroupToolStripMenuItem.Click += new System.EventHandler(this.createGroupToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // deploymentToolStripMenuItem
            // 
            resources.ApplyResources(this.deploymentToolStripMenuItem, "deploymentToolStripMenuItem");
            this.deploymentToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deployAgentsToolStripMenuItem,
            this.scheduleDeploymentForAgentsToolStripMenuItem});
            this.deploymentToolStripMenuItem.Name = "deploymentToolStripMenuItem";
            // 
            // deployAgentsToolStripMenuItem
            // 
            resources.ApplyResources(this.deployAgentsToolStripMenuItem, "deployAgentsToolStripMenuItem");
            this.deployAgentsToolStripMenuItem.Name = "deployAgentsToolStripMenuItem";
            this.deployAgentsToolStripMenuItem.Click += new System.EventHandler(this.deployAgentsToolStripMenuItem_Click);
            // 
            // scheduleDeploymentForAgentsToolStripMenuItem
            // 
            resources.ApplyResources(this.scheduleDeploymentForAgentsToolStripMenuItem, "scheduleDeploymentForAgentsToolStripMenuItem");
            this.scheduleDeploymentForAgentsToolStripMenuItem.Name = "scheduleDeploymentForAgentsToolStripMenuItem";
            this.scheduleDeploymentForAgentsToolStripMenuItem.Click += new System.EventHandler(this.scheduleDeploymentForAgentsToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // addComputersToolStripMenuItem
            // 
            resources.ApplyResources(this.addComputersToolStripMenuItem, "addComputersToolStripMenuItem");
            this.addComputersToolStripMenuItem.Name = "addComputersToolStripMenuItem";
            this.addComputersToolStripMenuItem.Click += new System.EventHandler(this.addComputersToolStripMenuItem_Click);
            // 
            // logonCredentialsToolStripMenuItem
            // 
            resources.ApplyResources(this.logonCredentialsToolStripMenuItem, "logonCredentialsToolStripMenuItem");
            this.logonCredentialsToolStripMenuItem.Name = "logonCredentialsToolStripMenuItem";
            this.logonCredentialsToolStripMenuItem.Click += new System.EventHandler(this.logonCredentialsToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // renameGroupToolStripMenuItem
            // 
            resources.ApplyResources(this.renameGroupToolStripMenuItem, "renameGroupToolStripMenuItem");
            this.renameGroupToolStripMenuItem.Name = "renameGroupToolStripMenuItem";
            this.renameGroupToolStripMenuItem.Click += new System.EventHandler(this.renameGroupToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // actionsNavigationPanel1
            // 
            resources.ApplyResources(this.actionsNavigationPanel1, "actionsNavigationPanel1");
            this.actionsNavigationPanel1.ActionsList.Add(this.actionLinkDeploySelected);
            this.actionsNavigationPanel1.ActionsList.Add(this.actionLinkScheduleDeployment);
            this.actionsNavigationPanel1.ActionsList.Add(this.actionLinkAssignPolicy);
            this.actionsNavigationPanel1.ActionsList.Add(this.actionLinkMoveToGroup);
            this.actionsNavigationPanel1.ActionsList.Add(this.actionLinkSetLogonCredentials);
            this.actionsNavigationPanel1.ActionsList.Add(this.actionLinkSetDescription);
            this.actionsNavigationPanel1.ActionsList.Add(this.actionLinkRemoveSelected);
            this.actionsNavigationPanel1.BackColor = System.Drawing.SystemColors.Window;
            this.actionsNavigationPanel1.Name = "actionsNavigationPanel1";
            this.toolTipHelp.SetToolTip(this.actionsNavigationPanel1, resources.GetString("actionsNavigationPanel1.ToolTip"));
            // 
            // actionLinkDeploySelected
            // 
            resources.ApplyResources(this.actionLinkDeploySelected, "actionLinkDeploySelected");
            this.actionLinkDeploySelected.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.actionLinkDeploySelected.LinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkDeploySelected.Name = "actionLinkDeploySelected";
            this.actionLinkDeploySelected.StartsGroup = false;
            this.actionLinkDeploySelected.TabStop = true;
            this.toolTipHelp.SetToolTip(this.actionLinkDeploySelected, resources.GetString("actionLinkDeploySelected.ToolTip"));
            this.actionLinkDeploySelected.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkDeploySelected.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.actionLinkDeploySelected_LinkClicked);
            // 
            // actionLinkScheduleDeployment
            // 
            resources.ApplyResources(this.actionLinkScheduleDeployment, "actionLinkScheduleDeployment");
            this.actionLinkScheduleDeployment.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.actionLinkScheduleDeployment.LinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkScheduleDeployment.Name = "actionLinkScheduleDeployment";
            this.actionLinkScheduleDeployment.StartsGroup = false;
            this.actionLinkScheduleDeployment.TabStop = true;
            this.toolTipHelp.SetToolTip(this.actionLinkScheduleDeployment, resources.GetString("actionLinkScheduleDeployment.ToolTip"));
            this.actionLinkScheduleDeployment.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkScheduleDeployment.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.actionLinkScheduleDeployment_LinkClicked);
            // 
            // actionLinkAssignPolicy
            // 
            resources.ApplyResources(this.actionLinkAssignPolicy, "actionLinkAssignPolicy");
            this.actionLinkAssignPolicy.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.actionLinkAssignPolicy.LinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkAssignPolicy.Name = "actionLinkAssignPolicy";
            this.actionLinkAssignPolicy.StartsGroup = true;
            this.actionLinkAssignPolicy.TabStop = true;
            this.toolTipHelp.SetToolTip(this.actionLinkAssignPolicy, resources.GetString("actionLinkAssignPolicy.ToolTip"));
            this.actionLinkAssignPolicy.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkAssignPolicy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.actionLinkAssignPolicy_LinkClicked);
            // 
            // actionLinkMoveToGroup
            // 
            resources.ApplyResources(this.actionLinkMoveToGroup, "actionLinkMoveToGroup");
            this.actionLinkMoveToGroup.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.actionLinkMoveToGroup.LinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkMoveToGroup.Name = "actionLinkMoveToGroup";
            this.actionLinkMoveToGroup.StartsGroup = false;
            this.actionLinkMoveToGroup.TabStop = true;
            this.toolTipHelp.SetToolTip(this.actionLinkMoveToGroup, resources.GetString("actionLinkMoveToGroup.ToolTip"));
            this.actionLinkMoveToGroup.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkMoveToGroup.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.actionLinkMoveToGroup_LinkClicked);
            // 
            // actionLinkSetLogonCredentials
            // 
            resources.ApplyResources(this.actionLinkSetLogonCredentials, "actionLinkSetLogonCredentials");
            this.actionLinkSetLogonCredentials.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.actionLinkSetLogonCredentials.LinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkSetLogonCredentials.Name = "actionLinkSetLogonCredentials";
            this.actionLinkSetLogonCredentials.StartsGroup = false;
            this.actionLinkSetLogonCredentials.TabStop = true;
            this.toolTipHelp.SetToolTip(this.actionLinkSetLogonCredentials, resources.GetString("actionLinkSetLogonCredentials.ToolTip"));
            this.actionLinkSetLogonCredentials.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkSetLogonCredentials.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.actionLinkSetLogonCredentials_LinkClicked);
            // 
            // actionLinkSetDescription
            // 
            resources.ApplyResources(this.actionLinkSetDescription, "actionLinkSetDescription");
            this.actionLinkSetDescription.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.actionLinkSetDescription.LinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkSetDescription.Name = "actionLinkSetDescription";
            this.actionLinkSetDescription.StartsGroup = false;
            this.actionLinkSetDescription.TabStop = true;
            this.toolTipHelp.SetToolTip(this.actionLinkSetDescription, resources.GetString("actionLinkSetDescription.ToolTip"));
            this.actionLinkSetDescription.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkSetDescription.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.actionLinkSetDescription_LinkClicked);
            // 
            // actionLinkRemoveSelected
            // 
            resources.ApplyResources(this.actionLinkRemoveSelected, "actionLinkRemoveSelected");
            this.actionLinkRemoveSelected.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.actionLinkRemoveSelected.LinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkRemoveSelected.Name = "actionLinkRemoveSelected";
            this.actionLinkRemoveSelected.StartsGroup = true;
            this.actionLinkRemoveSelected.TabStop = true;
            this.toolTipHelp.SetToolTip(this.actionLinkRemoveSelected, resources.GetString("actionLinkRemoveSelected.ToolTip"));
            this.actionLinkRemoveSelected.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkRemoveSelected.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.actionLinkRemoveSelected_LinkClicked);
            // 
            // panelBand
            // 
            resources.ApplyResources(this.panelBand, "panelBand");
            this.panelBand.Controls.Add(this.labelBand);
            this.panelBand.Controls.Add(this.pictureBox1);
            this.panelBand.Name = "panelBand";
            this.toolTipHelp.SetToolTip(this.panelBand, resources.GetString("panelBand.ToolTip"));
            // 
            // labelBand
            // 
            resources.ApplyResources(this.labelBand, "labelBand");
            this.labelBand.BackColor = System.Drawing.SystemColors.Info;
            this.labelBand.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelBand.Name = "labelBand";
            this.toolTipHelp.SetToolTip(this.labelBand, resources.GetString("labelBand.ToolTip"));
            this.labelBand.MouseEnter += new System.EventHandler(this.labelBand_MouseEnter);
            this.labelBand.MouseLeave += new System.EventHandler(this.labelBand_MouseLeave);
            this.labelBand.MouseUp += new System.Windows.Forms.MouseEventHandler(this.labelBand_MouseUp);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackColor = System.Drawing.SystemColors.Info;
            this.pictureBox1.Image = global::Computers.Properties.Resources.comres_2865;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.toolTipHelp.SetToolTip(this.pictureBox1, resources.GetString("pictureBox1.ToolTip"));
            // 
            // overlappedControl1
            // 
            resources.ApplyResources(this.overlappedControl1, "overlappedControl1");
            this.overlappedControl1.Controls.Add(this.panelComputers);
            this.overlappedControl1.Name = "overlappedControl1";
            this.overlappedControl1.PanelIndex = -1;
            this.overlappedControl1.Panels.AddRange(new System.Windows.Forms.Panel[] {
            this.pnComputers,
            this.panelComputers});
            this.toolTipHelp.SetToolTip(this.overlappedControl1, resources.GetString("overlappedControl1.ToolTip"));
            // 
            // panelComputers
            // 
            resources.ApplyResources(this.panelComputers, "panelComputers");
            this.panelComputers.Controls.Add(this.splitContainer1);
            this.panelComputers.Controls.Add(this.panel2);
            this.panelComputers.Controls.Add(this.pageHeader1);
            this.panelComputers.Name = "panelComputers";
            this.toolTipHelp.SetToolTip(this.panelComputers, resources.GetString("panelComputers.ToolTip"));
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            this.toolTipHelp.SetToolTip(this.panel2, resources.GetString("panel2.ToolTip"));
            // 
            // pageHeader1
            // 
            resources.ApplyResources(this.pageHeader1, "pageHeader1");
            this.pageHeader1.BackColor = System.Drawing.Color.White;
            this.pageHeader1.DescriptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.pageHeader1.ImageMain = global::Computers.Properties.Resources.netcenter_32;
            this.pageHeader1.Name = "pageHeader1";
            this.pageHeader1.TabStop = false;
            this.pageHeader1.TitleColor = System.Drawing.SystemColors.ControlText;
            this.pageHeader1.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.toolTipHelp.SetToolTip(this.pageHeader1, resources.GetString("pageHeader1.ToolTip"));
            // 
            // pnComputers
            // 
            resources.ApplyResources(this.pnComputers, "pnComputers");
            this.pnComputers.Name = "pnComputers";
            this.toolTipHelp.SetToolTip(this.pnComputers, resources.GetString("pnComputers.ToolTip"));
            // 
            // helpNavigationPanel
            // 
            resources.ApplyResources(this.helpNavigationPanel, "helpNavigationPanel");
            this.helpNavigationPanel.ActionsList.Add(this.actionLinkHelp);
            this.helpNavigationPanel.BackColor = System.Drawing.SystemColors.Window;
            this.helpNavigationPanel.Image = ((System.Drawing.Image)(resources.GetObject("helpNavigationPanel.Image")));
            this.helpNavigationPanel.Name = "helpNavigationPanel";
            this.toolTipHelp.SetToolTip(this.helpNavigationPanel, resources.GetString("helpNavigationPanel.ToolTip"));
            // 
            // actionLinkHelp
            // 
            resources.ApplyResources(this.actionLinkHelp, "actionLinkHelp");
            this.actionLinkHelp.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.actionLinkHelp.LinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkHelp.Name = "actionLinkHelp";
            this.actionLinkHelp.StartsGroup = false;
            this.actionLinkHelp.TabStop = true;
            this.toolTipHelp.SetToolTip(this.actionLinkHelp, resources.GetString("actionLinkHelp.ToolTip"));
            this.actionLinkHelp.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.actionLinkHelp_LinkClicked);
            // 
            // deploymentMenu
            // 
            resources.ApplyResources(this.deploymentMenu, "deploymentMenu");
            this.deploymentMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deployAgentsToolStripMenuItem1,
            this.scheduleDeploymentToolStripMenuItem});
            this.deploymentMenu.Name = "deploymentMenu";
            this.toolTipHelp.SetToolTip(this.deploymentMenu, resources.GetString("deploymentMenu.ToolTip"));
            // 
            // deployAgentsToolStripMenuItem1
            // 
            resources.ApplyResources(this.deployAgentsToolStripMenuItem1, "deployAgentsToolStripMenuItem1");
            this.deployAgentsToolStripMenuItem1.Name = "deployAgentsToolStripMenuItem1";
            this.deployAgentsToolStripMenuItem1.Click += new System.EventHandler(this.deployAgentsToolStripMenuItem1_Click);
            // 
            // scheduleDeploymentToolStripMenuItem
            // 
            resources.ApplyResources(this.scheduleDeploymentToolStripMenuItem, "scheduleDeploymentToolStripMenuItem");
            this.scheduleDeploymentToolStripMenuItem.Name = "scheduleDeploymentToolStripMenuItem";
            this.scheduleDeploymentToolStripMenuItem.Click += new System.EventHandler(this.scheduleDeploymentToolStripMenuItem_Click);
            // 
            // commonTasksNavigationPanel
            // 
            resources.ApplyResources(this.commonTasksNavigationPanel, "commonTasksNavigationPanel");
            this.commonTasksNavigationPanel.ActionsList.Add(this.actionLinkNewGroup);
            this.commonTasksNavigationPanel.ActionsList.Add(this.actionLinkAddComputer);
            this.commonTasksNavigationPanel.ActionsList.Add(this.actionLinkDeployAll);
            this.commonTasksNavigationPanel.ActionsList.Add(this.actionLinkSettings);
            this.commonTasksNavigationPanel.BackColor = System.Drawing.SystemColors.Window;
            this.commonTasksNavigationPanel.Name = "commonTasksNavigationPanel";
            this.toolTipHelp.SetToolTip(this.commonTasksNavigationPanel, resources.GetString("commonTasksNavigationPanel.ToolTip"));
            // 
            // actionLinkNewGroup
            // 
            resources.ApplyResources(this.actionLinkNewGroup, "actionLinkNewGroup");
            this.actionLinkNewGroup.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.actionLinkNewGroup.LinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkNewGroup.Name = "actionLinkNewGroup";
            this.actionLinkNewGroup.StartsGroup = false;
            this.actionLinkNewGroup.TabStop = true;
            this.toolTipHelp.SetToolTip(this.actionLinkNewGroup, resources.GetString("actionLinkNewGroup.ToolTip"));
            this.actionLinkNewGroup.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkNewGroup.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.actionLinkNewGroup_LinkClicked);
            // 
            // actionLinkAddComputer
            // 
            resources.ApplyResources(this.actionLinkAddComputer, "actionLinkAddComputer");
            this.actionLinkAddComputer.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.actionLinkAddComputer.LinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkAddComputer.Name = "actionLinkAddComputer";
            this.actionLinkAddComputer.StartsGroup = false;
            this.actionLinkAddComputer.TabStop = true;
            this.toolTipHelp.SetToolTip(this.actionLinkAddComputer, resources.GetString("actionLinkAddComputer.ToolTip"));
            this.actionLinkAddComputer.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkAddComputer.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.actionLinkAddComputer_LinkClicked);
            // 
            // actionLinkDeployAll
            // 
            resources.ApplyResources(this.actionLinkDeployAll, "actionLinkDeployAll");
            this.actionLinkDeployAll.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.actionLinkDeployAll.LinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkDeployAll.Name = "actionLinkDeployAll";
            this.actionLinkDeployAll.StartsGroup = true;
            this.actionLinkDeployAll.TabStop = true;
            this.toolTipHelp.SetToolTip(this.actionLinkDeployAll, resources.GetString("actionLinkDeployAll.ToolTip"));
            this.actionLinkDeployAll.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkDeployAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.actionLinkDeployAll_LinkClicked);
            // 
            // actionLinkSettings
            // 
            resources.ApplyResources(this.actionLinkSettings, "actionLinkSettings");
            this.actionLinkSettings.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.actionLinkSettings.LinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkSettings.Name = "actionLinkSettings";
            this.actionLinkSettings.StartsGroup = true;
            this.actionLinkSettings.TabStop = true;
            this.toolTipHelp.SetToolTip(this.actionLinkSettings, resources.GetString("actionLinkSettings.ToolTip"));
            this.actionLinkSettings.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkSettings.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.actionLinkSettings_LinkClicked);
            // 
            // backgroundWorkerComputerMessages
            // 
            this.backgroundWorkerComputerMessages.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerComputerMessages_DoWork);
            // 
            // ComputersPlugIn
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ComputersPlugIn";
            this.toolTipHelp.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.ComputersPlugIn_Load);
            this.Enter += new System.EventHandler(this.ComputersPlugIn_Enter);
            this.Leave += new System.EventHandler(this.ComputersPlugIn_Leave);
            this.Controls.SetChildIndex(this.navigationControl, 0);
            this.Controls.SetChildIndex(this.splitter, 0);
            this.Controls.SetChildIndex(this.panelPageContent, 0);
            this.navigationControl.ResumeLayout(false);
            this.panelPageContent.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.computersMenuStrip.ResumeLayout(false);
            this.computersMessagesMenuStrip.ResumeLayout(false);
            this.groupsMenuStrip.ResumeLayout(false);
            this.panelBand.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.overlappedControl1.ResumeLayout(false);
            this.panelComputers.ResumeLayout(false);
            this.deploymentMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
