/*
 * Shows protection policies as nodes in a navigation tree and switches the right-hand overlapped
 * panel between a policy page and a security page when a node is selected. The constructor creates
 * empty per-policy caches keyed by string, and the current* fields point at one policy's entries
 * in them. OnSelect builds the tree once by walking the Policies cursor with MoveFirstPolicy and
 * MoveNextPolicy, and adds the task pad links once. It then re-applies license-based enabling on
 * every selection. Selecting a node stops whichever grid worker matches the active view, loads the
 * policy or security page, and then sets link visibility. The node's image index serves as its
 * type: 0 or 7 marks a policy and 3 marks a security node.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Windows.Forms;
using Divelements.SandGrid;
using Divelements.SandGrid.Rendering;
using LandetroAppFramework;
using ProtectionPolicies.Properties;
using System.Threading;
using General;
using ESECCrmi.DeviceData;
using LandetroAppFramework.UI;
using GfiLogging;
using LandetroAppFramework.UI.ToolStrips;
using ESECCrmi;
using ESECCrmi.Settings;
using LandetroAppFramework.UI_Controls;
using CommonUtils;

namespace ProtectionPolicies

{
    [Page()]

    
    public partial class ProtectionPoliciesPlugin : PageControl
    {
        /// <summary>
        /// Grid column indexes used for the read and write access columns; they must match the
        /// column order the designer gives the grids if columns are added or moved.
        /// </summary>
        private const int AccessReadColumnPosition = 2;
        private const int AccessWriteColumnPosition = 3;

        /// <summary>
        /// Built from resource strings in a field initializer, so it runs before the constructor
        /// body and uses the localized names.
        /// </summary>
        private string[] preconfiguredPolicies = { Properties.Resources.DefaultPolicyWorkstations, Properties.Resources.DefaultPolicyServers, Properties.Resources.DefaultPolicyLaptops };

        #region Variables
        /// <summary>
        /// Dictionary where we hold the real computers lists for each policy
        /// All system computers are loaded both in protection and encryption dictionary with different lists
        /// </summary>
        private TSafeDictionary<string, TSafeList<ComputerRow>> computersDictionary;
        /// <summary>
        /// Dictionary where we hold sorted lookup dictionaries among real and listview indexes dor computers
        /// sortedListView = sdtComputers[realIndex]
        /// realIndex = sdtComputers.IndexOf(sortedListView)
        /// </summary>
        private Dictionary<string, TSafeMySortedList> computersSortedDictionary;
        /// <summary>
        /// Reference to current policy's computers (in a true list, not a dictionary)
        /// </summary>
        private TSafeList<ComputerRow> currentComputersList;
        /// <summary>
        /// Returns the stored reference itself, so callers share the same list the field points at.
        /// </summary>
        private TSafeList<ComputerRow> CurrentComputersList {
            get {
                return currentComputersList;
            }
        }
        /// <summary>
        /// Reference to current policy's sorted lookup dictionary
        /// sortedListView = sdtComputers[realIndex]
        /// realIndex = sdtComputers.IndexOf(sortedListView)
        /// </summary>
        private TSafeMySortedList currentSortedComputersList;
        /// <summary>
        /// Same as above: the property hands out the current sorted lookup without wrapping it.
        /// </summary>
        private TSafeMySortedList CurrentSortedComputersList {
            get {
                return currentSortedComputersList;
            }
        }


        /// <summary>
        /// Dictionary where we hold the devices table for each policy
        /// </summary>
        private TSafeDictionary<int, UserData> currentUsersData;
        /// <summary>
        /// The current* fields below each point at one policy's entry in the matching per-policy
        /// dictionary further down; some are set to null in the constructor until a policy is
        /// loaded.
        /// </summary>
        private TSafeMySortedList currentSortedUsersList;
        private TSafeList<LightweightGridData> currentLightweightGridData;
        List<string> currentExpandedusers;
        List<string> currentExpandeddevices;
        private TSafeDictionary<int, DeviceData> currentDevicesData;
        private SerialsDictionary<int> currentDevicesLookup;
        private TSafeMySortedList currentSortedDevicesList;

        /// <summary>
        /// Per-policy user data; the keys are strings, matching the string keys of the other
        /// per-policy dictionaries declared alongside it.
        /// </summary>
        private Dictionary<string, TSafeDictionary<int, UserData>> usersDictionary;
        /// <summary>
        /// Dictionary where we hold the number of non poweruser users in the dictionary in order to skip non usable rows while building the list of permissions
        /// </summary>
        private Dictionary<string, int> usersTotalNonPowerusersDictionary;
        /// <summary>
        /// Per-policy lists of expanded rows, kept apart for the users view and the devices view.
        /// </summary>
        private Dictionary<string, List<string>> usersExpandedDictionary;
        private Dictionary<string, List<string>> devicesExpandedDictionary;
        private Dictionary<string, TSafeMySortedList> usersSortedDictionary;
        private Dictionary<string, TSafeList<LightweightGridData>> usersLightweightGridDataDictionary;
        private Dictionary<string, TSafeDictionary<int, DeviceData>> devicesDictionary;
        private Dictionary<string, SerialsDictionary<int>> devicesLookupDictionary;
        private Dictionary<string, TSafeMySortedList> devicesSortedDictionary;
        private Dictionary<string, TSafeList<LightweightGridData>> devicesLightweightGridDataDictionary;

        /// <summary>
        /// Lock object declared next to the worker cancel and running flags that follow it.
        /// </summary>
        private object lockFlags = new object();
        /// <summary>
        /// Cancel and running flags for the users-grid worker and the devices-grid worker; the
        /// devices pair mirrors the users pair.
        /// </summary>
        private bool userGridCancelThreadUpdate;
        private bool userGridThreadIsRunning;
        private bool devicesGridCancelThreadUpdate;
        private bool devicesGridThreadIsRunning;
        /// <summary>
        /// Set when the field initializes, which is the moment the control is constructed.
        /// </summary>
        private DateTime lastRefreshTime = DateTime.Now;

        /// <summary>
        /// Sort direction and sort column per view; the constructor starts both directions as
        /// ascending.
        /// </summary>
        bool usersSortedAscending;
        bool devicesSortedAscending;
        private int userDevicesSortColumn;
        private int devicesUserSortColumn;

        /// <summary>
        /// One-shot guards checked by OnSelect so the task pad links and the policy tree are built
        /// only on the first selection.
        /// </summary>
        bool taskPadInitialized;
        bool policiesInitialized;
        private Policies policies;
        private PolicySettings policySettings;
        /// <summary>
        /// Static, so one instance is shared by every plugin instance and is created lazily by the
        /// Devices and PoliciesDevicesList properties.
        /// </summary>
        static private Devices devices;
        static private DevicesList policiesDevicesList;

        /// <summary>
        /// When true, the users view is active; OnClose and tree selection use this to pick which
        /// grid worker to stop.
        /// </summary>
        private bool usersDevicesViewEnabled;
        private bool userViewsNeedsRefreshing;
        private bool deviceViewsNeedsRefreshing;
        /// <summary>
        /// Starts as an empty string and changes only after MoveToPolicy succeeds in LoadPolicies.
        /// </summary>
        private string currentPolicyName;
        private PoliciesLogging policiesLogging;
        private FileTypeFilterProperty fileTypeDialog;
        private bool pluginFullyInitialized;
        private bool userTreeListChanged;
        private bool devicesTreeListChanged;
        private bool defaultPolicyChanged;
        private string beforeEditProtectionPolicy;
        private WhiteListProperty whiteListDialog;
        private BlackListProperty blackListDialog;
        private NewPermission newPermissionDialogWithSelections;
        private DevicesProperty devicesProperty;

        /// <summary>
        /// Indexes of rows being deleted, plus pending request rows whose access is meant to go
        /// through requestLock.
        /// </summary>
        private List<int> deletingIndexes = new List<int>();
        private object requestLock = new object();
        private List<object[]> requestRows = new List<object[]>();

        /// <summary>
        /// Captures the UI culture of the thread that constructs the control, at field
        /// initialization time.
        /// </summary>
        System.Globalization.CultureInfo mainCultureInfo = System.Threading.Thread.CurrentThread.CurrentUICulture;

        #endregion

        #region Controls
        /// <summary>
        /// Container for the designer-created components.
        /// </summary>
        private IContainer components;
        private TreeNavigationPanel navPnProtectionPolicies;
        private ActionsNavigationPanel commonTasksNavigationPanel;
        private ActionLinkLabel policyCreateNewPolicy;
        private ActionsNavigationPanelEx helpNavigationPanel;
        private ImageList globalImages;
        private OverlappedControl overlappedControl1;
        private Panel pnSecurity;
        private Panel pnPolicies;
        private Divelements.SandGrid.SandGrid usersGrid;
        private Divelements.SandGrid.GridColumn usersGridUser;
        private Divelements.SandGrid.GridColumn usersGridStatus;
        private ImageList usersIcon;
        private ImageList devicesIcons;
        private ImageList checksIcons;
        private ActionLinkLabel securityAddNewPermission;
        private ActionLinkLabel securityLinkLabel2;
        private ActionLinkLabel securityControlledDevices;
        private ActionLinkLabel securityControlledPorts;
        private ActionLinkLabel securitySwitchViews;
        private ImageList portsIcons;
        private Divelements.SandGrid.GridColumn usersGridRead;
        private Divelements.SandGrid.GridColumn usersGridWrite;
        private ContextMenuStrip securityMenuGrid;
        private ToolStripMenuItem increasePriorityToolStripMenuItem;
        private ToolStripMenuItem decreasePriorityToolStripMenuItem;
        private ContextMenuStrip policiesTreeMenuStrip;
        private ToolStripMenuItem renameToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ActionsNavigationPanel actionsNavigationPanel;
        private PageHeader pageHeader2;
        private TaskPadItemEx securityTaskPad;
        private TaskPadItemEx fileControlTaskPad;
        private TaskPadItemEx loggingTaskPad;
        private TaskPadItemEx temporaryTaskPad;
        private TaskPadHeader policyHeader;
        private ToolStripMenuItem createNewToolStripMenuItem;
        private ActionLinkLabel actionSecurityIncreasePriority;
        private ActionLinkLabel actionSecurityDecreasePriority;
        private ToolStripMenuItem deleteSelectedPermissionsToolStripMenuItem;
        private ContextMenuStrip securityTreeMenu;
        private ToolStripMenuItem addNewPermissionToolStripMenuItem;
        private ToolStripMenuItem addNewPermissionToolStripMenuItem1;
        private Divelements.SandGrid.SandGrid devicesGrid;
        private Divelements.SandGrid.GridColumn gridColumn4;
        private Divelements.SandGrid.GridColumn gridColumn6;
        private Divelements.SandGrid.GridColumn gridColumn7;
        private Divelements.SandGrid.GridColumn gridColumn8;
        private Panel panel1;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator PrioritySeparator;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem fullAccessToolStripMenuItem;
        private ToolStripMenuItem noAccessToolStripMenuItem;
        private ToolStripMenuItem readToolStripMenuItem;
        private ToolStripMenuItem securityToolStripMenuItem;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem loggingAndAlertingToolStripMenuItem;
        private ToolStripMenuItem temporaryToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem setPermissionsToolStripMenuItem;
        private ToolStripMenuItem devicesBlacklistToolStripMenuItem;
        private ToolStripMenuItem devicesWhitelistToolStripMenuItem;
        private ToolStripMenuItem powerUsersToolStripMenuItem;
        private ToolStripMenuItem fileTypeToolStripMenuItem;
        private ToolStripMenuItem setLoggingOptionsToolStripMenuItem;
        private ToolStripMenuItem alertingSettingsToolStripMenuItem;
        private ToolStripMenuItem grantTemporaryAccessToolStripMenuItem;
        private ContextMenuStrip securityFirstLevelMenu;
        private ToolStripMenuItem addNewPermissionsToolStripMenuItem;
        private ToolStripMenuItem deletePermissionsToolStripMenuItem;
        private ContextMenuStrip securityPowerUserMenu;
        private ToolStripMenuItem toolStripMenuItem2;
        private Panel panelBand;
        private Label labelBand;
        private PictureBox pictureBox1;
        private Label labelLine;
        private Label lblNoPermissions;
        private ToolStripMenuItem propertiesToolStripMenuItem;
        private ToolStripMenuItem propertiesToolStripMenuItem1;
        private ActionLinkLabel actionHelp;
        private Divelements.SandGrid.GridColumn usersGridPriority;
        private ActionLinkLabel actionSecurityUnifiedDelete;
        private ActionLinkLabel actionSecurityProperty;
        private ToolStripMenuItem ExpandAllMenuItem;
        private ToolStripMenuItem ColapseAllMenuItem;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem ExpandAllMenuItem2;
        private ToolStripMenuItem ColapseAllMenuItem2;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripMenuItem expandAllToolStripMenuItem;
        private ToolStripMenuItem colapseAllToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripMenuItem encryptionToolStripMenuItem;
        private ActionLinkLabel securityAddUsersGroups;
        private ActionLinkLabel policySetDefaultPolicy;
        private ToolStripMenuItem setAsDefaultPolicyToolStripMenuItem;
        private ContextMenuStrip deploymentMenu;
        private ToolStripMenuItem deployAgentsToolStripMenuItem1;
        private ToolStripMenuItem scheduleDeploymentToolStripMenuItem;
        private TaskPadItemEx deploymentTaskPad;
        private ToolTip toolTipHelp;
        private ToolStripMenuItem contentAwarenessToolStripMenuItem;
        private ToolStripMenuItem fileOptionsToolStripMenuItem;
        #endregion

        #region General

        /// <summary>
        /// Public colour for disabled devices, defaulting to the system gray-text colour.
        /// </summary>
        public System.Drawing.Color DisabledDeviceColor = SystemColors.GrayText;
        /// <summary>
        /// Created on the first read and reused afterwards, so every caller gets the same static
        /// Devices object.
        /// </summary>
        public static Devices Devices
        {
            get
            {
                if (devices == null)
                {
                    devices = new Devices();
                }

                return devices;
            }
        }

        /// <summary>
        /// Lazy like Devices, but the constructor also assigns a new DevicesList, so each new
        /// plugin instance replaces the list returned by earlier reads.
        /// </summary>
        public static DevicesList PoliciesDevicesList
        {
            get
            {
                if (policiesDevicesList == null)
                {
                    policiesDevicesList = new DevicesList();
                }

                return policiesDevicesList;
            }
        }

        /// <summary>
        /// InitializeComponent must run first, because the rest of the constructor sets renderers,
        /// heights and header texts on controls it creates.
        /// </summary>
        public ProtectionPoliciesPlugin()
        {
            // Start time for the elapsed-time log line; InitializeSandGridColumns runs after that
            // log line, so its cost is not included in the measured time.
            DateTime currenttime = DateTime.Now;
            InitializeComponent();

            currentPolicyName = "";

            // Init structure
            ResourceStructures.InitializeResourceStructures();


            // Every per-policy cache starts empty; entries are added per policy elsewhere.
            computersDictionary = new TSafeDictionary<string, TSafeList<ComputerRow>>();  
            computersSortedDictionary = new Dictionary<string, TSafeMySortedList>();

            usersDictionary = new Dictionary<string, TSafeDictionary<int, UserData>>(); 
            usersTotalNonPowerusersDictionary = new Dictionary<string, int>();
            usersExpandedDictionary = new Dictionary<string, List<string>>();
            usersSortedDictionary = new Dictionary<string, TSafeMySortedList>();
            usersLightweightGridDataDictionary = new Dictionary<string, TSafeList<LightweightGridData>>();

            devicesDictionary = new Dictionary<string, TSafeDictionary<int, DeviceData>>();
            devicesLookupDictionary = new Dictionary<string, SerialsDictionary<int>>();
            devicesSortedDictionary = new Dictionary<string, TSafeMySortedList>();
            devicesLightweightGridDataDictionary = new Dictionary<string, TSafeList<LightweightGridData>>();

            devicesExpandedDictionary = new Dictionary<string, List<string>>();

            // Replaces the shared static list (see PoliciesDevicesList) every time a plugin is
            // constructed.
            policiesDevicesList = new DevicesList();
            policiesLogging = new PoliciesLogging();

            // No policy is loaded yet, so these current pointers are cleared until a security view
            // fills them.
            currentUsersData = null;
            currentDevicesLookup = null;
            currentSortedUsersList = null;

            usersSortedAscending = true;
            devicesSortedAscending = true;

            // Static flags on UserData and DeviceData, so this resets ascending sorting for every
            // user of those types, not only this instance.
            UserData.AscendingSort = true;
            DeviceData.AscendingSort = true;

            // Both guards are false, so the first OnSelect loads the tree and task pads; both
            // grids are marked as needing a refresh.
            taskPadInitialized = false;
            policiesInitialized = false;
            usersDevicesViewEnabled = true;
            userViewsNeedsRefreshing = true;
            deviceViewsNeedsRefreshing = true;

            fileTypeDialog = null;

            // Context menus
            securityMenuGrid.Renderer = new ContextMenuStripRenderer();
            // Each context menu gets its own renderer instance.
            policiesTreeMenuStrip.Renderer = new ContextMenuStripRenderer();
            securityTreeMenu.Renderer = new ContextMenuStripRenderer();
            securityFirstLevelMenu.Renderer = new ContextMenuStripRenderer();
            securityPowerUserMenu.Renderer = new ContextMenuStripRenderer();
            deploymentMenu.Renderer = new ContextMenuStripRenderer();
            // Fixed height of 118 pixels for the actions panel; LoadHelpTopics then reads the help
            // paths once for later LaunchHelp calls.
            actionsNavigationPanel.Height = 118;
            LoadHelpTopics();

            GFILog.LogInfo("contructor total elapsed time {0}", (DateTime.Now - currenttime).ToString());

            InitializeSandGridColumns();
        }

        /// <summary>
        /// Replaces the designer header texts with resource strings; gridColumn4 to gridColumn8 (no
        /// 5) are the devices grid's ports, read, write and status columns.
        /// </summary>
        private void InitializeSandGridColumns()
        {
            usersGridUser.HeaderText = ProtectionPolicies.Properties.Resources.ProtectionPoliciesPluginUsersGridUser;
            usersGridPriority.HeaderText = ProtectionPolicies.Properties.Resources.ProtectionPoliciesPluginUsersGridPriority;
            usersGridRead.HeaderText = ProtectionPolicies.Properties.Resources.ProtectionPoliciesPluginUsersGridRead;
            usersGridWrite.HeaderText = ProtectionPolicies.Properties.Resources.ProtectionPoliciesPluginUsersGridWrite;
            usersGridStatus.HeaderText = ProtectionPolicies.Properties.Resources.ProtectionPoliciesPluginUsersGridStatus;
            gridColumn4.HeaderText = ProtectionPolicies.Properties.Resources.ProtectionPoliciesPluginDevicesGridDevPorts;
            gridColumn6.HeaderText = ProtectionPolicies.Properties.Resources.ProtectionPoliciesPluginDevicesGridDevRead;
            gridColumn7.HeaderText = ProtectionPolicies.Properties.Resources.ProtectionPoliciesPluginDevicesGridDevWrite;
            gridColumn8.HeaderText =ProtectionPolicies.Properties.Resources.ProtectionPoliciesPluginDevicesGridDevStatus;
        }

        /// <summary>
        /// Filled by LoadHelpTopics and read by LaunchHelp.
        /// </summary>
        string helpFile;
        string topicIdProtectionPolicies;

        /// <summary>
        /// The help path is built by plain concatenation of the assembly folder and the "HelpFile"
        /// text, without Path.Combine, so that text must start with a directory separator to give a
        /// valid path.
        /// </summary>
        private void LoadHelpTopics()
        {
            string pluginPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            HelpTopics helpTopics = new HelpTopics();
            helpFile = pluginPath + helpTopics.GetText("HelpFile");
            topicIdProtectionPolicies = helpTopics.GetText("ProtectionPoliciesTopicId");
        }

        /// <summary>
        /// Picks how to open help from the topic text: a value Convert.ToInt32 accepts, e.g.
        /// "1200", opens by topic ID. Text such as "intro" throws FormatException, and "9999999999"
        /// throws OverflowException; in both cases it is passed as a keyword. A null string
        /// converts to 0 without throwing, so it takes the topic-ID branch.
        /// </summary>
        private void LaunchHelp(string topicId)
        {
            bool intTopic = true;
            try
            {
                Convert.ToInt32(topicId);
            }
            catch
            {
                intTopic = false;
            }

            if (intTopic)
            {
                Help.ShowHelp(this, helpFile, HelpNavigator.TopicId, topicId);
            }
            else
            {
                Help.ShowHelp(this, helpFile, topicId);
            }
        }

        /// <summary>
        /// Only the worker for the view currently shown is stopped, chosen by
        /// usersDevicesViewEnabled.
        /// </summary>
        public override void OnClose()
        {
            if (usersDevicesViewEnabled)
            {
                StopUsersGridWorker();
            }
            else
            {
                StopDevicesGridWorker();
            }
        }

        /// <summary>
        /// Runs each time the page is selected. License state is read fresh every time rather than
        /// cached, so a license change shows on the next selection.
        /// </summary>
        public override void OnSelect()
        {
            GFILog.LogInfo("The plugin was selected");

            LicenseValidator licenseValidator = new LicenseValidator(new Licensing().GetLicenseKey());

            bool licenseNotValid = (!licenseValidator.IsValid);

            // The deployment context menu works only with a valid license.
            deploymentMenu.Enabled = !licenseNotValid;

            // The tree is built only on the first selection; later selections keep the existing
            // nodes until policiesInitialized is reset.
            if (!policiesInitialized)
            {
                // Init if we need to
                if (policies == null)
                {
                    policies = new Policies();
                }

                loadProtectionPolicies();
                // Opens the page on the first policy node when at least one policy exists; with an
                // empty tree nothing is selected.
                if (navPnProtectionPolicies.Nodes.Count > 0)
                {
                    navPnProtectionPolicies.SelectedNode = navPnProtectionPolicies.Nodes[0];
                }
            }

            // Links are keyed by the enum names, and UpdateFreewareModeTaskPadActions enables them
            // by those same keys, so the links must be added before that call.
            if (!taskPadInitialized)
            {
                securityTaskPad.AddLink(SecurityTaskPadActions.SetPermissions.ToString(), Properties.Resources.SecurityPadSetPermissions);
                securityTaskPad.AddLink(SecurityTaskPadActions.DevicesBlacklist.ToString(), Properties.Resources.SecurityPadBlackList);
                securityTaskPad.AddLink(SecurityTaskPadActions.DevicesWhitelist.ToString(), Properties.Resources.SecurityPadWhiteList);
                securityTaskPad.AddLink(SecurityTaskPadActions.PowerUsers.ToString(), Properties.Resources.SecurityPadPowerUsers);
                securityTaskPad.AddLink(SecurityTaskPadActions.Encryption.ToString(), Properties.Resources.SecurityEncryption);
                fileControlTaskPad.AddLink(FileControlTaskPadActions.FileFilter.ToString(), Properties.Resources.FilePadFileTypeFilter);
                fileControlTaskPad.AddLink(FileControlTaskPadActions.ContentAwareness.ToString(), Properties.Resources.FilePadContentAwareness);
                fileControlTaskPad.AddLink(FileControlTaskPadActions.FileOptions.ToString(), Properties.Resources.FilePadFileOptions);
                loggingTaskPad.AddLink(LoggingTaskPadActions.LoggingOptions.ToString(), Properties.Resources.LoggingPadLoggingOptions);
                loggingTaskPad.AddLink(LoggingTaskPadActions.AlertingSettings.ToString(), Properties.Resources.LoggingPadAlerting);
                temporaryTaskPad.AddLink(TemporaryAccessTaskPadActions.GrantAccess.ToString(), Properties.Resources.TemporaryPadAccess);
                deploymentTaskPad.AddLink(DeploymentTaskPadActions.DeployThroughAD.ToString(), Properties.Resources.DeploymentThroughAD);
                taskPadInitialized = true;
            }

            // Runs on every selection because link enabling depends on the current license state,
            // unlike the one-time link creation above.
            UpdateFreewareModeTaskPadActions();

            ListViewUtils clsLvItems = new ListViewUtils();
            GFILog.LogInfo("Exiting from OnSelect");
        }

        /// <summary>
        /// Rebuilds the tree from scratch by walking the policy cursor. Each policy gets a node
        /// with image 0, or image 7 in green if it is the default. A security child with image 3 is
        /// added only if the license is valid and is not an expired evaluation.
        /// </summary>
        private void loadProtectionPolicies()
        {
            navPnProtectionPolicies.Nodes.Clear();

            // False when there are no policies, which leaves the tree empty while still marking
            // the policies as initialized.
            bool bRes = policies.MoveFirstPolicy();
            LicenseValidator licenseValidator = new LicenseValidator(new Licensing().GetLicenseKey());
            // True only for a valid evaluation license that has expired; an invalid license is
            // tracked separately in licenseNotValid.
            bool licenseEvaluationFone = (licenseValidator.IsValid && licenseValidator.IsEvaluation && licenseValidator.IsExpired);
            bool licenseNotValid = (!licenseValidator.IsValid);

            while (bRes)
            {
                TreeNode policyNode = new TreeNode(policies.GetProperty("policyName"));
                policyNode.ImageIndex = 0;
                policyNode.SelectedImageIndex = 0;

                // IsDefaultPolicy reads the GUID at the cursor's current position, so it must run
                // before MoveNextPolicy advances the cursor.
                if (IsDefaultPolicy())
                {
                    ShowAsDefaultNode(policyNode);
                }

                navPnProtectionPolicies.Nodes.Add(policyNode);
                TreeNode securityNode = new TreeNode(Properties.Resources.SecurityNodeName);
                // Image index 3 is what navPnProtectionPolicies_AfterSelect and
                // updateAllNavigationActions use to recognize a security node.
                securityNode.ImageIndex = 3;
                securityNode.SelectedImageIndex = 3;
                securityNode.Tag = 2;
                if (!licenseEvaluationFone && !licenseNotValid)
                {
                    policyNode.Nodes.Add(securityNode);
                }
                
                // Expands each policy node so its security child, when present, is visible.
                policyNode.ExpandAll();
                bRes = policies.MoveNextPolicy();
            }

            policiesInitialized = true;
        }

        /// <summary>
        /// Opens the auto-protect settings, reads DefaultPolicy and calls Cancel, so nothing is
        /// written. It compares the value with the cursor's current policyGUID by exact,
        /// case-sensitive string equality, and the loop repeats this for each policy.
        /// </summary>
        private bool IsDefaultPolicy()
        {
            AutoProtectSettings policy = new AutoProtectSettings();
            policy.Begin();
            string defaultPolicy = policy.GetProperty("DefaultPolicy");
            policy.Cancel();
            return policies.GetProperty("policyGUID") == defaultPolicy;
        }

        /// <summary>
        /// Resets every existing policy node to the normal colour and image 0 before marking the
        /// given node, so at most one node looks like the default. During tree building the node is
        /// not yet in the tree, so only earlier nodes are reset.
        /// </summary>
        private void ShowAsDefaultNode(TreeNode node)
        {
            foreach (TreeNode policyNode in navPnProtectionPolicies.Nodes)
            {
                policyNode.ForeColor = navPnProtectionPolicies.ForeColor;
                policyNode.ImageIndex = 0;
                policyNode.SelectedImageIndex = 0;
            }

            node.ForeColor = Color.Green;
            node.ImageIndex = 7;
            node.SelectedImageIndex = 7;
        }

        /// <summary>
        /// The active worker is stopped before anything else, so no background update is running
        /// while the displayed policy changes.
        /// </summary>
        private void navPnProtectionPolicies_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (usersDevicesViewEnabled)
            {
                StopUsersGridWorker();
            }
            else
            {
                StopDevicesGridWorker();
            }

            Framework.SetStatusBar("", -1, false);

            // Image 0 or 7 is a policy node, loaded by its own text. Image 3 is a security node,
            // loaded with its parent policy's text. Any other image loads nothing, but link
            // visibility is still updated below.
            if ((e.Node.ImageIndex == 0)||(e.Node.ImageIndex == 7))
            {
                navPnProtectionPolicies.TreeContextMenu = policiesTreeMenuStrip;
                LoadPolicies(e.Node.Text);
                
            } else if(e.Node.ImageIndex == 3)
            {
                navPnProtectionPolicies.TreeContextMenu = securityTreeMenu;
                LoadSecurity(e.Node.Parent.Text);
            }

            updateAllNavigationActions(e.Node.ImageIndex);
        }

        /// <summary>
        /// nodeType is the selected node's image index. For policy nodes, the set-default link is
        /// shown only if the cursor's policy is not the default, which relies on LoadPolicies
        /// having moved the cursor just before. Other types change no visibility but still refresh
        /// and relayout the panels.
        /// </summary>
        private void updateAllNavigationActions(int nodeType)
        {
            LicenseValidator licenseValidator = new LicenseValidator(new Licensing().GetLicenseKey());
            bool licenseNotValid = (!licenseValidator.IsValid);

            commonTasksNavigationPanel.SuspendLayout();
            // On policy nodes, creating a policy requires a valid license, and every security link
            // plus the actions panel is hidden.
            if (nodeType == 0 || nodeType == 7)
            {
                policyCreateNewPolicy.Visible = !licenseNotValid;
                AutoProtectSettings policy = new AutoProtectSettings();
                policy.Begin();
                policySetDefaultPolicy.Visible = policy.GetProperty("DefaultPolicy") != policies.GetProperty("policyGUID");
                policy.Cancel();
                securityAddNewPermission.Visible = false;
                securityLinkLabel2.Visible = false;
                securityControlledDevices.Visible = false;
                securityControlledPorts.Visible = false;
                securitySwitchViews.Visible = false;
                securityAddUsersGroups.Visible = false;
                actionsNavigationPanel.Visible = false;
            }

            // On security nodes, the policy links are hidden and all security links, the actions
            // panel and its four actions are shown.
            if (nodeType == 3)
            {
                policyCreateNewPolicy.Visible = false;
                policySetDefaultPolicy.Visible = false;
                securityAddNewPermission.Visible = true;
                securityLinkLabel2.Visible = true;
                securityControlledDevices.Visible = true;
                securityControlledPorts.Visible = true;
                securitySwitchViews.Visible = true;
                securityAddUsersGroups.Visible = true;
                actionsNavigationPanel.Visible = true;
                actionSecurityUnifiedDelete.Visible = true;
                actionSecurityProperty.Visible = true;
                actionSecurityIncreasePriority.Visible = true;
                actionSecurityDecreasePriority.Visible=true;
            }

            commonTasksNavigationPanel.RefreshList();
            commonTasksNavigationPanel.ResumeLayout();

            actionsNavigationPanel.RefreshList();
            actionsNavigationPanel.ResumeLayout();

            // Called with null arguments to re-run the resize layout after the link visibility
            // changes.
            ProtectionPolicies_Resize(null, null);
        }

        /// <summary>
        /// Borders are removed while PanelIndex changes and put back afterwards by
        /// ShowBlackBorders.
        /// </summary>
        private void HideBlackBorders()
        {
            usersGrid.BorderStyle = BorderStyle.None;
            devicesGrid.BorderStyle = BorderStyle.None;
        }

        private void ShowBlackBorders()
        {
            usersGrid.BorderStyle = BorderStyle.FixedSingle;
            devicesGrid.BorderStyle = BorderStyle.FixedSingle;
        }

        /// <summary>
        /// Sets the header even if the policy is not found. In that case it resumes layout and
        /// returns early, leaving currentPolicyName and policySettings as they were.
        /// </summary>
        private void LoadPolicies(String policyName)
        {
            panelPageContent.SuspendLayout();
            policyHeader.Title = String.Format(Properties.Resources.ProtectionPolicyHeaderDescription, policyName);

            HideBlackBorders();
            overlappedControl1.PanelIndex = 0;
            ShowBlackBorders();
            if (!policies.MoveToPolicy(policyName))
            {
                panelPageContent.ResumeLayout();
                return;
            }
            currentPolicyName = policyName;

            String policyID = policies.GetProperty("policyGUID");

            policySettings = new PolicySettings(policyID);

            // The GUID text is parsed and reformatted as "N", 32 hex digits without hyphens; e.g.
            // "3f2504e0-4f89-11d3-9a0c-0305e82c3301" becomes "3f2504e04f8911d39a0c0305e82c3301".
            // Text that is not a GUID makes the Guid constructor throw.
            Guid realPolicyID = new Guid(policyID);

            policiesLogging.PolicyId = realPolicyID.ToString("N");

            UpdateFreewareModeTaskPadActions();
            panelPageContent.ResumeLayout();
        }

        /// <summary>
        /// Most links need a valid license that is not an expired evaluation. The two logging links
        /// and the deployment link need only a valid license, so with an expired evaluation those
        /// three stay enabled and the rest are disabled.
        /// </summary>
        private void UpdateFreewareModeTaskPadActions()
        {
            LicenseValidator licenseValidator = new LicenseValidator(new Licensing().GetLicenseKey());
            bool licenseEvaluationFone = (licenseValidator.IsValid && licenseValidator.IsEvaluation && licenseValidator.IsExpired);
            bool licenseNotValid = (!licenseValidator.IsValid);

            securityTaskPad.EnableLink(SecurityTaskPadActions.SetPermissions.ToString(), !(licenseEvaluationFone) && !(licenseNotValid));
            securityTaskPad.EnableLink(SecurityTaskPadActions.DevicesBlacklist.ToString(), !(licenseEvaluationFone) && !(licenseNotValid));
            securityTaskPad.EnableLink(SecurityTaskPadActions.DevicesWhitelist.ToString(), !(licenseEvaluationFone) && !(licenseNotValid));
            securityTaskPad.EnableLink(SecurityTaskPadActions.PowerUsers.ToString(), !(licenseEvaluationFone) && !(licenseNotValid));
            securityTaskPad.EnableLink(SecurityTaskPadActions.Encryption.ToString(), !(licenseEvaluationFone) && !(licenseNotValid));
            fileControlTaskPad.EnableLink(FileControlTaskPadActions.FileFilter.ToString(), !(licenseEvaluationFone) && !(licenseNotValid));
            fileControlTaskPad.EnableLink(FileControlTaskPadActions.ContentAwareness.ToString(), !(licenseEvaluationFone) && !(licenseNotValid));
            fileControlTaskPad.EnableLink(FileControlTaskPadActions.FileOptions.ToString(), !(licenseEvaluationFone) && !(licenseNotValid));
            loggingTaskPad.EnableLink(LoggingTaskPadActions.AlertingSettings.ToString(), !(licenseNotValid));
            loggingTaskPad.EnableLink(LoggingTaskPadActions.LoggingOptions.ToString(), !(licenseNotValid));
            temporaryTaskPad.EnableLink(TemporaryAccessTaskPadActions.GrantAccess.ToString(), !(licenseEvaluationFone) && !(licenseNotValid));
            deploymentTaskPad.EnableLink(DeploymentTaskPadActions.DeployThroughAD.ToString(), !(licenseNotValid));
        }
        #endregion

        #region Security
        /// <summary>
        /// Shows panel 1 of the overlapped control, then hands the policy name to
        /// SwitchBetweenViews.
        /// </summary>
        private void LoadSecurity(String policyName)
        {
            HideBlackBorders();
            overlappedControl1.PanelIndex = 1;
            ShowBlackBorders();
            SwitchBetweenViews(policyName);
        }  

        /// <summary>
        /// Comparison delegate that orders ObjectWithIndex items ascending by their value field,
        /// suitable for List.Sort.
        /// </summary>
        private int SortList(ObjectWithIndex x, ObjectWithIndex y)
        {
            return (x.value.CompareTo(y.value));
        }
        #endregion
    }
}
