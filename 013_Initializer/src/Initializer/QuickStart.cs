/*
 * Runs a first-run setup wizard that gathers scan, auto-discovery, power-user, user-group and
 * database choices and saves them in one background pass. LoadOptions fills in-memory settings
 * objects and the page labels when the form loads, and the link handlers hand those same objects
 * to plug-in dialogs through the framework's SendRequest. Each edit sets a ContentChanged flag,
 * and the save step for that page runs only when its flag is set. When the finish page is shown,
 * SaveOptions starts saveOptionsWorker, which saves in a fixed order starting with the database.
 * The database step can download and install a local SQL Server Express instance. Progress goes
 * back to the UI as ReportProgress codes, and the commits that touch settings or the framework are
 * marshalled to the UI thread with Invoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using LandetroAppFramework;
using CommonUtils;
using CommonUtils.Wizard;
using ESECCrmi;
using ESECCrmi.Settings;
using GfiLogging;
using ControlModelingEntities;
using General;
using CreateGroups;

namespace Initializer
{
    /// <summary>
    /// Wizard form whose pages share the in-memory settings fields below. Framework must be
    /// assigned before any link handler or save step runs, because they all call into it. The form
    /// should be closed through the finish page, so that the save worker has run.
    /// </summary>
    public class QuickStart : Form
    {
        #region Unmanaged code interopt

        /// <summary>
        /// Managed mirror of the native service configuration record that QueryServiceConfig writes
        /// into an unmanaged buffer. Marshal.PtrToStructure maps fields by position under
        /// sequential layout, so the field order and types must match the native layout exactly.
        /// The LPWStr fields are read from pointers inside that same buffer and copied into managed
        /// strings. It is declared as a class so PtrToStructure can fill an instance that already
        /// exists.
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
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpBinaryPathName;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpLoadOrderGroup;
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 dwTagID;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpDependencies;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpServiceStartName;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpDisplayName;
        }

        /// <summary>
        /// Name formats for GetUserNameEx, passed as int. The values must match the native
        /// enumeration, which is why there are gaps between them. Only NameSamCompatible is used,
        /// in LoadScanSettings.
        /// </summary>
        private enum EXTENDED_NAME_FORMAT
        {
            NameUnknown = 0,
            NameFullyQualifiedDN = 1,
            NameSamCompatible = 2,
            NameDisplay = 3,
            NameUniqueId = 6,
            NameCanonical = 7,
            NameUserPrincipal = 8,
            NameCanonicalEx = 9,
            NameServicePrincipal = 10,
            NameDnsDomain = 12
        }

        // PInvoke to retrieve service configuration.
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool QueryServiceConfig(IntPtr hService, IntPtr intPtrQueryConfig, uint cbBufSize, out uint pcbBytesNeeded);

        // PInvoke to get a handle to the SCM.
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr OpenSCManager(string lpMachineName, string lpDatabaseName, uint dwDesiredAccess);

        // PInvoke to open the service with a particular name.
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr OpenService(IntPtr hSCManager, string lpServiceName, uint dwDesiredAccess);

        // PInvoke to get the actual user name.
        [DllImport("secur32.dll", CharSet = CharSet.Auto)]
        public static extern int GetUserNameEx(int nameFormat, StringBuilder userName, ref uint userNameSize);

        #endregion

        #region Service control manager constants

        /// <summary>
        /// Access mask passed to OpenSCManager in GetEsecServiceLogonUser.
        /// </summary>
        private const int SC_MANAGER_ALL_ACCESS = 0xF003F;
        /// <summary>
        /// The only right requested on the opened service, which is enough for QueryServiceConfig.
        /// </summary>
        private const int SERVICE_QUERY_CONFIG = 0x0001;

        #endregion

        #region Public properties

        /// <summary>
        /// Host used for every SendRequest and BroadcastRequest in this form; it stays null until
        /// assigned.
        /// </summary>
        public IFramework Framework
        {
            get { return framework; }
            set { framework = value; }
        }

        /// <summary>
        /// Read only in QuickStart_FormClosing. When it is true, closing without OK still writes
        /// AutoDiscovery as "1" to the stored settings.
        /// </summary>
        public bool FirstTimeRun
        {
            get { return firstTimeRun; }
            set { firstTimeRun = value; }
        }
        #endregion

        #region Private properties

        /// <summary>
        /// Backed by the label text rather than a field, so what the user sees is the value that
        /// gets saved. The setter sets databaseBackendDialogContentChanged only when the text
        /// really changes, so assigning the same value twice does not make ConfigureDatabase do its
        /// work.
        /// </summary>
        private string SqlInstance
        {
            get { return lblSqlInstanceName.Text; }
            set
            {
                if (value != lblSqlInstanceName.Text)
                {
                    lblSqlInstanceName.Text = value;
                    databaseBackendDialogContentChanged = true;
                }
            }
        }

        /// <summary>
        /// Same pattern as SqlInstance: the label is the storage, and only a real change marks the
        /// database page as edited.
        /// </summary>
        private string SqlDatabase
        {
            get { return lblDatabaseName.Text; }
            set
            {
                if (value != lblDatabaseName.Text)
                {
                    lblDatabaseName.Text = value;
                    databaseBackendDialogContentChanged = true;
                }
            }
        }

        #endregion

        #region Fields

        private IFramework framework;
        private bool firstTimeRun = false;
        /// <summary>
        /// Set in SaveOptions just before the worker starts. QuickStart_FormClosing refuses an OK
        /// close until this is true, so the save pass can't be skipped.
        /// </summary>
        private bool passedThroughProgressPage = false;
        /// <summary>
        /// Built in LoadPowerUsersPageSettings and rebuilt after the power-users dialog closes. It
        /// is used only to produce the text of lblPowerUsers.
        /// </summary>
        private List<UserGroupData> powerUsers = null;
        /// <summary>
        /// Created once in LoadOptions and shared by the link handler and
        /// SaveUsersGroupsPageSettings, so choices made in the dialog carry over to group
        /// generation.
        /// </summary>
        private GroupsGeneration dlgGroupsGeneration = null;
        /// <summary>
        /// Set once the groups dialog has been shown. When it is true, SaveUsersGroupsPageSettings
        /// skips LoadUserGroups so the dialog's selections are not reloaded.
        /// </summary>
        private bool groupsDialogOpened = false;
        /// <summary>
        /// Scan settings edited by the ScanOptions dialog. CommitScanSettings copies them into a
        /// fresh Scan when saving.
        /// </summary>
        private Scan memScanSettings = null;
        /// <summary>
        /// Copied from cbStartRiskScan on the worker thread before CommitScanSettings runs, which
        /// reads it to decide whether to send StartScan.
        /// </summary>
        private bool startRiskScan = false;
        /// <summary>
        /// Opened with Begin in LoadOptions and ended there with Cancel, but still read and written
        /// afterwards as a scratch copy. CommitAutoProtectSettings copies its properties into a new
        /// AutoProtectSettings.
        /// </summary>
        private AutoProtectSettings memAutoProtectSettings = null;
        /// <summary>
        /// Policy settings for the default policy GUID. Power-user edits land here, and
        /// SavePowerUsersPageSettings saves it.
        /// </summary>
        private PolicySettings memPolicySettings = null;
        /// <summary>
        /// Holds the Server and Database values exchanged with the database dialog and plug-in.
        /// ConfigureDatabase saves it on success.
        /// </summary>
        private DatabaseSettings memDatabaseSettings = null;
        /// <summary>
        /// Each of these four flags gates its page's save step. They are set by page handlers and
        /// by the load code when it adds defaults.
        /// </summary>
        private bool scanSettingsDialogContentChanged = false;
        private bool autoProtectSettingsDialogContentChanged = false;
        private bool powerUsersDialogContentChanged = false;
        private bool databaseBackendDialogContentChanged = false;
        private ModuleStrings moduleStrings = null;
        /// <summary>
        /// Makes the auto-deploy warning appear at most once for each form instance.
        /// </summary>
        private bool autoDeployWarningDisplayed = false;

        /// <summary>
        /// Name of the policy whose GUID is in the DefaultPolicy property. An empty name disables
        /// power-user saving and user-group generation.
        /// </summary>
        private string defaultPolicyName;
        private string defaultPolicyGuid;

        private string helpFile;
        private string topicIdQuiCkStart;

        /// <summary>
        /// UI culture captured on the UI thread. saveOptionsWorker_DoWork applies it to the pool
        /// thread so resource strings in progress messages use the same language.
        /// </summary>
        CultureInfo mainCultureInfo;

        /// <summary>
        /// File name the SQL Server installer is downloaded to, in the temp folder.
        /// </summary>
        private readonly string SQLFileName = "SQLEXPR.EXE";
        /// <summary>
        /// Registry name of a default SQL Server instance. An instance with this name is addressed
        /// by the machine name alone.
        /// </summary>
        private readonly string SqlServerDefaltInstanceName = "MSSQLSERVER";
        /// <summary>
        /// Database name used when the stored settings and the label give none.
        /// </summary>
        private readonly string DefaultDatabaseName = "EndPointSecurity2013";
        /// <summary>
        /// The download URL and the two temp locations are filled in LoadOptions.
        /// </summary>
        private string sqlDownloadLink = string.Empty;
        private string sqlDownloadPath = string.Empty;
        private string sqlSetupFilesExtractionPath = string.Empty;
        /// <summary>
        /// Snapshot of DiscoveryStart taken at load. CommitAutoProtectSettings writes
        /// DiscoveryStart only when the current value differs from this snapshot.
        /// </summary>
        private string discoveryStartValue = "";

        #endregion

        #region Controls

        private System.ComponentModel.IContainer components = null;
        private CommonUtils.Wizard.Wizard wizard1;
        private CommonUtils.Wizard.WizardPage wpFinish;
        private CommonUtils.Wizard.WizardPage wpAutoDiscovery;
        private CommonUtils.Wizard.WizardPage wpPowerUsers;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.CheckBox cbSetEndPointSecurityPowerUsers;
        private System.Windows.Forms.Label label16;
        private CommonUtils.Wizard.WizardPage wpDatabase;
        private System.Windows.Forms.Label label20;
        private CommonUtils.Wizard.WizardPage wpUsersGroups;
        private System.Windows.Forms.LinkLabel llSelectUserGroups;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.CheckBox cbConfigureUserGroups;
        private System.Windows.Forms.Panel pnlProgress;
        private System.Windows.Forms.ProgressBar pbOperationProgress;
        private System.Windows.Forms.Panel pnlFinish;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox tbMessages;
        public System.Windows.Forms.CheckBox cbEnableAutoDiscovery;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblDiscoveryArea;
        private System.Windows.Forms.Label lblDefaultProtectionPolicy2;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lblDefaultProtectionPolicy3;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.LinkLabel tellMeMore1;
        private System.Windows.Forms.LinkLabel tellMeMore3;
        private System.Windows.Forms.LinkLabel tellMeMore2;
        private System.Windows.Forms.LinkLabel tellMeMore4;
        private System.Windows.Forms.Label lblDefaultProtectionPolicy1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lblLogonUser;
        private System.Windows.Forms.Label label21;
        public System.Windows.Forms.CheckBox cbProtectDiscoveredComputers;
        private System.Windows.Forms.Label lblPowerUsers;
        private System.Windows.Forms.LinkLabel llPowerUsers;
        private System.Windows.Forms.LinkLabel llAutoDiscoverySettings;
        private CommonUtils.Wizard.WizardPage wpStart;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.RadioButton rbSqlServerInstalled;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rbSqlServerNotInstalled;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.RadioButton rbDoNotConfigureDatabase;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label lblDatabaseName;
        private System.Windows.Forms.Label lblSqlInstanceName;
        private System.Windows.Forms.LinkLabel llConfigureDatabase;
        private System.ComponentModel.BackgroundWorker saveOptionsWorker;
        private CommonUtils.Wizard.WizardPage wpRiskScan;
        private System.Windows.Forms.LinkLabel llScanOptions;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label lblCredentials;
        private System.Windows.Forms.Label label26;
        public System.Windows.Forms.CheckBox cbStartRiskScan;
        private System.Windows.Forms.Label lblScanArea;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label lblScanDevices;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label lblScanPorts;
        private System.Windows.Forms.Label label28;

        #endregion

        #region Constructor

        /// <summary>
        /// InitializeComponent must run first, because every later step touches designer controls
        /// or fields they depend on. The culture is captured here because the constructor runs on
        /// the UI thread. The module strings supply the auto-deploy warning text.
        /// </summary>
        public QuickStart()
        {
            InitializeComponent();

            mainCultureInfo = Thread.CurrentThread.CurrentUICulture;
            LoadHelpTopics();

            moduleStrings = new ModuleStrings();
            moduleStrings.SetModule("AutoProtect");
        }

        #endregion

        #region Private functions

        #region Event handlers

        /// <summary>
        /// Opens the groups dialog preselected with the default policy. It does nothing when no
        /// default policy name was found. Any exception is only logged, so the wizard stays usable.
        /// </summary>
        private void llSelectUserGroups_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                GfiLogging.GFILog.LogInfo("QuickStartWizard: Selecting Users Groups. >>");
                if (!String.IsNullOrEmpty(defaultPolicyName))
                {
                    dlgGroupsGeneration.DefaultPolicies = new string[] { defaultPolicyName };
                    dlgGroupsGeneration.Policies = new Policies();
                    dlgGroupsGeneration.StartedFromQuickStartWizard = true;
                    dlgGroupsGeneration.ShowDialog(this);
                    // Recorded so the save step keeps what the user chose in the dialog instead of
                    // loading groups again.
                    groupsDialogOpened = true;
                }

                GfiLogging.GFILog.LogInfo("QuickStartWizard: Selected Users Groups. <<");
            }
            catch (Exception ex)
            {
                GFILog.LogError("QuickStartWizard: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Options load before the license check, so the license can still disable pages after
        /// their contents are filled.
        /// </summary>
        private void QuickStart_Load(object sender, EventArgs e)
        {
            LoadOptions();
            SetPageEnabledStatus();
        }

        /// <summary>
        /// Any close without an OK result counts as a cancel and asks for confirmation. Answering
        /// No keeps the form open. Answering Yes requests cancellation of the save worker, which is
        /// checked only between the SQL download and the install. An OK close before the save pass
        /// has run is redirected to the finish page.
        /// </summary>
        private void QuickStart_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
            {
                if (MsgBox.Show(Initializer.Properties.Resources.ConfirmCancel,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question)
                    == DialogResult.No)
                {
                    e.Cancel = true;
                }
                else
                    saveOptionsWorker.CancelAsync();

                // Uses a local AutoProtectSettings separate from the field and commits
                // AutoDiscovery as "1" straight to the stored settings. The in-memory copy is not
                // involved.
                if (FirstTimeRun)
                {
                    AutoProtectSettings memAutoProtectSettings = new AutoProtectSettings();
                    memAutoProtectSettings.Begin();
                    memAutoProtectSettings.SetProperty("AutoDiscovery", "1");
                    memAutoProtectSettings.Commit();
                }
            }
            else if (!passedThroughProgressPage)
            {
                // Keeps the form open and moves to wpFinish, whose ShowFromBack and ShowFromNext
                // handlers start SaveOptions.
                wizard1.BackTo(wpFinish);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// An invalid license disables every configurable page except risk scan. A valid but
        /// expired evaluation disables only power users and user groups. For example, IsValid true,
        /// IsEvaluation true and IsExpired true give isEvaluationLicenseExpired true and
        /// isPaidLicenseExpired false, so two pages are disabled. The navigation panel is then
        /// refreshed so its titles reflect the new state.
        /// </summary>
        private void SetPageEnabledStatus()
        {
            LicenseValidator lv = new LicenseValidator((new Licensing()).GetLicenseKey());
            bool isEvaluationLicenseExpired = lv.IsValid && lv.IsEvaluation && lv.IsExpired;
            bool isPaidLicenseExpired = !lv.IsValid;

            if (isPaidLicenseExpired)
            {
                wpAutoDiscovery.Enabled = false;
                wpPowerUsers.Enabled = false;
                wpDatabase.Enabled = false;
                wpUsersGroups.Enabled = false;
            }
            if (isEvaluationLicenseExpired)
            {
                wpPowerUsers.Enabled = false;
                wpUsersGroups.Enabled = false;
            }

            wizard1.NavigationPanel.RefreshPages();
            wizard1.NavigationPanel.SelectTitle(wizard1.Page);
        }


        /// <summary>
        /// Arriving from Back passes false, so the worker's completion closes the form with OK.
        /// </summary>
        private void wpFinish_ShowFromBack(object sender, EventArgs e)
        {
            SaveOptions(false);
        }

        /// <summary>
        /// Arriving from Next passes true, so after saving the wizard stays on the finish page with
        /// only Finish enabled.
        /// </summary>
        private void wpFinish_ShowFromNext(object sender, EventArgs e)
        {
            SaveOptions(true);
        }

        /// <summary>
        /// Runs on a pool thread. Page saves that need the UI thread marshal themselves with
        /// Invoke. The result carries the fromNext flag that SaveOptions passed in, plus whether
        /// the database step failed.
        /// </summary>
        private void saveOptionsWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            // Without this, resource strings looked up here would follow the pool thread's default
            // culture rather than the wizard's.
            Thread.CurrentThread.CurrentUICulture = this.mainCultureInfo;
            bool installationFailed = false;

            // The database step runs first, and its failure is only recorded. The remaining pages
            // are still saved.
            installationFailed = !SaveDatabasePageSettings(bw);
            SaveRiskAssessmentPageSettings(bw);
            SaveAutoDiscoveryPageSettings(bw);
            SavePowerUsersPageSettings(bw);
            SaveUsersGroupsPageSettings(bw);

            e.Result = new bool[] { (bool)e.Argument, installationFailed };
        }

        /// <summary>
        /// Decodes the progress protocol used by the save steps. A value of -2 carries a
        /// ProgressBarStyle to apply, -1 carries a message for the log box, and any other value is
        /// a percentage written to the bar. The percentage must lie within the bar's Minimum and
        /// Maximum.
        /// </summary>
        private void saveOptionsWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == -2)
            {
                if (e.UserState != null)
                {
                    ProgressBarStyle pbs = (ProgressBarStyle)e.UserState;
                    pbOperationProgress.Style = pbs;
                }
            }
            else if (e.ProgressPercentage == -1)
            {
                if (e.UserState != null)
                    AddMessage(e.UserState.ToString());
            }
            else
                pbOperationProgress.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// For a Next arrival, the wizard stays on the finish page with Finish as the only enabled
        /// button. The progress panel stays visible only when the database step failed, so its
        /// messages can still be read. For a Back arrival, the form closes with OK;
        /// passedThroughProgressPage is already true, so FormClosing lets it close.
        /// </summary>
        private void saveOptionsWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            bool[] resultsArray = (bool[])e.Result;
            if (resultsArray[0])
            {
                wizard1.BackEnabled = false;
                wizard1.NextEnabled = false;
                wizard1.FinishEnabled = true;
                wizard1.CancelEnabled = false;
                pnlProgress.Visible = resultsArray[1];
            }
            else
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// The settings object is passed to the plug-in dialog, and the page labels are read from
        /// it again afterwards. The page is marked as changed whatever the dialog returns. A
        /// failure is logged and the old labels stay.
        /// </summary>
        private void llAutoDiscoverySettings_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                GfiLogging.GFILog.LogInfo("QuickStartWizard: Opening Auto Protect dialog. >>");
                framework.SendRequest(
                    "initializer",
                    "idComputers",
                    "AutoDiscovery",
                    false,          // to bring to front
                    true,           // loadPlugin
                    new object[] { memAutoProtectSettings }
                    );
                LoadAutoDiscoveryPageSettings();
                autoProtectSettingsDialogContentChanged = true;

                GfiLogging.GFILog.LogInfo("QuickStartWizard: Saved Auto Protect Settings to xml. <<");
            }
            catch (Exception ex)
            {
                GFILog.LogError("Quick Start Wizard: Could not save Auto Protect Settings to xml: {0}",
                    ex.Message);
            }
        }

        /// <summary>
        /// The dialog's bool result is OR-ed into the flag so a change recorded earlier is not lost
        /// when this dialog reports no change. While the flag is set, the list and label are
        /// rebuilt from memPolicySettings after every visit.
        /// </summary>
        private void llPowerUsers_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                GfiLogging.GFILog.LogInfo("QuickStartWizard: Opening Power Users dialog. >>");
                powerUsersDialogContentChanged |= (bool)framework.SendRequest(
                    "initializer",
                    "idPolicies",
                    "PowerUsers",
                    false,          // to bring to front
                    true,           // loadPlugin
                    new object[] { memPolicySettings, defaultPolicyGuid }
                    );

                if (powerUsersDialogContentChanged
                    && memPolicySettings.SelectNode("PowerUsers"))
                {
                    // The list is cleared before it is refilled from the PowerUsers/User
                    // sub-nodes, so removed users disappear from the label too.
                    powerUsers.Clear();

                    bool moveFirst = memPolicySettings.MoveFirstSubNode("User");
                    UserGroupData user = null;
                    while (moveFirst)
                    {
                        user = new UserGroupData();
                        user.IsGroup = memPolicySettings.GetSubNodeProperty("isGroup") == "1";
                        user.Sid = memPolicySettings.GetSubNodeProperty("sid");
                        user.UserDescription = memPolicySettings.GetSubNodeProperty("description");
                        user.UserName = memPolicySettings.GetSubNodeProperty("name");

                        powerUsers.Add(user);

                        moveFirst = memPolicySettings.MoveNextSubNode("User");
                    }

                    // Names are joined with "; " and no trailing separator. For example, users A
                    // and B give "A; B". An empty list shows the NotAvailable text instead.
                    StringBuilder allPowerUsers = new StringBuilder();
                    for (int i = 0; i < powerUsers.Count; i++)
                    {
                        allPowerUsers.Append(powerUsers[i].UserName);
                        if (i < powerUsers.Count - 1)
                            allPowerUsers.Append("; ");
                    }
                    if (allPowerUsers.Length > 0)
                        lblPowerUsers.Text = allPowerUsers.ToString();
                    else
                        lblPowerUsers.Text = Initializer.Properties.Resources.NotAvailable;
                }

                GfiLogging.GFILog.LogInfo("QuickStartWizard: Saved Power Users Settings to xml. <<");
            }
            catch (Exception ex)
            {
                GFILog.LogError("Quick Start Wizard: Could not save Power Users Settings to xml: {0}",
                    ex.Message);
            }
        }

        /// <summary>
        /// CheckedChanged fires when the button is both checked and unchecked, so work happens only
        /// on the check. A stored Server value wins. Otherwise the first local instance from the
        /// registry is used.
        /// </summary>
        private void rbSqlServerInstalled_CheckedChanged(object sender, EventArgs e)
        {
            if (rbSqlServerInstalled.Checked)
            {
                string sqlInstance = (new ESECCrmi.DatabaseSettings()).GetProperty("Server");

                if (string.IsNullOrEmpty(sqlInstance))
                {
                    List<string> sqlInstances = GetLocalSqlServerInstances();
                    if (sqlInstances.Count != 0)
                    {
                        // A default instance is reached by the machine name alone, and a named one
                        // as MACHINE\NAME. For example, instances ["SQLEXPRESS"] on PC1 give
                        // "PC1\SQLEXPRESS".
                        if (SqlServerDefaltInstanceName == sqlInstances[0])
                            sqlInstance = Environment.MachineName;
                        else
                            sqlInstance = Environment.MachineName + @"\" + sqlInstances[0];
                    }
                    else
                        sqlInstance = Initializer.Properties.Resources.NotAvailable;
                }

                this.SqlInstance = sqlInstance;

                if (string.IsNullOrEmpty(this.SqlDatabase))
                    this.SqlDatabase = DefaultDatabaseName;

                // Nothing usable was found, so the database dialog opens with the current values.
                // Its Server and Database are copied back through the setters, which mark the page
                // as changed only if they differ.
                if (this.SqlInstance.Equals(Initializer.Properties.Resources.NotAvailable))
                {
                    memDatabaseSettings.SetProperty("Server", this.SqlInstance);
                    memDatabaseSettings.SetProperty("Database", this.SqlDatabase);

                    DialogResult dr = (DialogResult)framework.SendRequest(
                        "initializer",
                        "idConfigDatabase",
                        "DatabaseBackendDialog",
                        false,          // to bring to front
                        true,           // loadPlugin
                        new object[] { memDatabaseSettings, rbSqlServerNotInstalled.Checked });

                    this.SqlInstance = memDatabaseSettings.GetProperty("Server");
                    this.SqlDatabase = memDatabaseSettings.GetProperty("Database");

                    // Cancelling the dialog switches to the not-installed option, whose handler
                    // then proposes a new instance name.
                    if (DialogResult.Cancel == dr)
                        rbSqlServerNotInstalled.Checked = true;
                }
            }
        }

        /// <summary>
        /// Proposes an instance name that does not yet exist locally, for the SQL Server install
        /// the save step will run.
        /// </summary>
        private void rbSqlServerNotInstalled_CheckedChanged(object sender, EventArgs e)
        {
            if (rbSqlServerNotInstalled.Checked)
            {
                this.SqlInstance = GetNewSqlInstanceName();

                if (string.IsNullOrEmpty(this.SqlDatabase))
                    this.SqlDatabase = DefaultDatabaseName;
            }
        }

        /// <summary>
        /// Blocks leaving the database page while the choice can't be saved. Each failed check
        /// shows a message and cancels the page change. Nothing is checked when the database is not
        /// being configured.
        /// </summary>
        private void wpDatabase_ValidatingContent(object sender, CancelEventArgs e)
        {
            if (rbDoNotConfigureDatabase.Checked)
                return;

            if (string.IsNullOrEmpty(this.SqlInstance) || this.SqlInstance == Initializer.Properties.Resources.NotAvailable)
            {
                CommonUtils.MsgBox.Show(
                    Initializer.Properties.Resources.SqlServerFieldEmpty,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
                e.Cancel = true;
                return;
            }

            // Compares against the bare instance names in the registry. The installed branch
            // stores MACHINE\NAME forms, so this mainly catches a bare name entered for a new
            // install. For example, with SQLEXPRESS registered, the proposed SQLEXPRESS1 passes.
            List<string> sqlInstances = GetLocalSqlServerInstances();
            if (sqlInstances.Count != 0 && sqlInstances.Contains(this.SqlInstance))
            {
                CommonUtils.MsgBox.Show(
                    Initializer.Properties.Resources.SqlServerInstanceConflict,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
                e.Cancel = true;
                return;
            }

            if (string.IsNullOrEmpty(this.SqlDatabase) || this.SqlDatabase == Initializer.Properties.Resources.NotAvailable)
            {
                CommonUtils.MsgBox.Show(
                    Initializer.Properties.Resources.DatabaseFieldEmpty,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Every toggle is written straight into the in-memory auto-protect settings, so
        /// memAutoProtectSettings must exist before any code changes this box. Turning discovery
        /// off also disables the protect option.
        /// </summary>
        private void cbEnableAutoDiscovery_CheckedChanged(object sender, EventArgs e)
        {
            memAutoProtectSettings.SetProperty(
                "AutoDiscovery",
                (cbEnableAutoDiscovery.Checked ? "1" : "0"));
            autoProtectSettingsDialogContentChanged = true;

            cbProtectDiscoveredComputers.Enabled = cbEnableAutoDiscovery.Checked;
        }

        /// <summary>
        /// Checking the box, while it is enabled, shows a deployment warning once per form. Setting
        /// Checked from code also raises this event, so loading marks the page as changed whenever
        /// the stored AutoDeploy value differs from the designer's default.
        /// </summary>
        private void cbProtectDiscoveredComputers_CheckedChanged(object sender, EventArgs e)
        {
            if (cbProtectDiscoveredComputers.Checked && cbProtectDiscoveredComputers.Enabled && !this.autoDeployWarningDisplayed)
            {
                this.autoDeployWarningDisplayed = true;

                string productName = (new Branding()).GetProperty("ProductNameShort");
                DialogResult dr = MessageBox.Show(moduleStrings.GetString("IDS_DeploymentWarningText")
                    .Replace("[PRODUCT_NAME]", productName),
                    moduleStrings.GetString("IDS_DeploymentWarningHeader"),
                    MessageBoxButtons.YesNo);

                // Unchecking the box here raises this handler again with Checked false. That
                // nested call writes "0" and marks the page as changed before this branch returns.
                if (dr == DialogResult.No)
                {
                    cbProtectDiscoveredComputers.Checked = false;
                    memAutoProtectSettings.SetProperty("AutoDeploy", "0");
                    return;
                }
            }
            memAutoProtectSettings.SetProperty("AutoDeploy", cbProtectDiscoveredComputers.Checked ? "1" : "0");
            autoProtectSettingsDialogContentChanged = true;
        }

        /// <summary>
        /// Pushes the shown instance and database into memDatabaseSettings, opens the dialog, and
        /// reads both back. The dialog's return value is ignored; the setters alone decide whether
        /// the page counts as changed.
        /// </summary>
        private void llConfigureDatabase_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            memDatabaseSettings.SetProperty("Server", this.SqlInstance);
            memDatabaseSettings.SetProperty("Database", this.SqlDatabase);

            framework.SendRequest(
                "initializer",
                "idConfigDatabase",
                "DatabaseBackendDialog",
                false,          // to bring to front
                true,           // loadPlugin
                new object[] { memDatabaseSettings, rbSqlServerNotInstalled.Checked });

            this.SqlInstance = memDatabaseSettings.GetProperty("Server");
            this.SqlDatabase = memDatabaseSettings.GetProperty("Database");
        }

        private void rbDoNotConfigureDatabase_CheckedChanged(object sender, EventArgs e)
        {
            llConfigureDatabase.Enabled = !rbDoNotConfigureDatabase.Checked;
        }

        #endregion

        #region Management options

        #region Settings pages

        #region Auto Protect

        /// <summary>
        /// With an invalid license, both boxes are cleared and the method returns before any label
        /// is filled. Otherwise it fills the area, policy and logon labels from
        /// memAutoProtectSettings.
        /// </summary>
        private void LoadAutoDiscoveryPageSettings()
        {
            GfiLogging.GFILog.LogInfo("QuickStartWizard: Load Auto Discovery page settings >>");
            LicenseValidator lv = new LicenseValidator((new Licensing()).GetLicenseKey());
            bool isPaidLicenseExpired = !lv.IsValid;

            if (isPaidLicenseExpired)
            {
                cbEnableAutoDiscovery.Checked = false;
                cbProtectDiscoveredComputers.Checked = false;
                return;
            }

            // Setting Checked here raises cbProtectDiscoveredComputers_CheckedChanged. That
            // handler can show the warning and writes AutoDeploy back.
            cbProtectDiscoveredComputers.Checked = memAutoProtectSettings.GetProperty("AutoDeploy") == "1";

            int discoveryArea = Convert.ToInt32(
                memAutoProtectSettings.GetProperty("DiscoveryArea"));

            string discoveryDomains = memAutoProtectSettings.GetProperty(
                "DiscoveryDomains");

            // Stored domain lists use ';', while the label shows ','. For example, "a;b" is shown
            // as "a,b".
            discoveryDomains = discoveryDomains.Replace(';', ',');

            bool inheritLogon = memAutoProtectSettings.GetProperty("InheritLogon")
                == "1";
            string logonUser = memAutoProtectSettings.GetProperty("LogonUser");

            // DiscoveryArea 0 means the current domain, 1 lists the domains as they are, and 2
            // formats them into the NetworkArea text. Any other value is logged and leaves the
            // label unchanged.
            switch (discoveryArea)
            {
                case 0:
                    lblDiscoveryArea.Text = Initializer.Properties.Resources.CurrentDomainArea;
                    break;
                case 1:
                    lblDiscoveryArea.Text = discoveryDomains;
                    break;
                case 2:
                    lblDiscoveryArea.Text = String.Format(Initializer.Properties.Resources.NetworkArea,
                        discoveryDomains);
                    break;
                default:
                    GFILog.LogError("Invalid discovery area {0}", discoveryArea);
                    break;
            }

            if (defaultPolicyName.Length > 0)
                lblDefaultProtectionPolicy1.Text = defaultPolicyName;

            // When the logon is not inherited, the configured user is shown. Otherwise the
            // service's own logon account is shown.
            if (!inheritLogon)
            {
                lblLogonUser.Text = logonUser;
            }
            else
            {
                string esecServiceLu = GetEsecServiceLogonUser();
                if (!String.IsNullOrEmpty(esecServiceLu))
                {
                    // A leading "." names the local machine and is replaced with the machine name.
                    // For example, ".\svc" on PC1 becomes "PC1\svc". The length check leaves a
                    // lone "." as it is.
                    if (esecServiceLu.StartsWith(".") && esecServiceLu.Length > 1)
                        esecServiceLu = Environment.MachineName + esecServiceLu.Substring(1);

                    lblLogonUser.Text = esecServiceLu;
                }
            }

            GfiLogging.GFILog.LogInfo("QuickStartWizard: Loaded Auto Discovery page settings <<");
        }

        /// <summary>
        /// Runs on the worker thread and does nothing unless the auto-protect page was changed. The
        /// checkbox states are written again before the commit, so the commit uses the final
        /// choices.
        /// </summary>
        private void SaveAutoDiscoveryPageSettings(BackgroundWorker worker)
        {
            if (!autoProtectSettingsDialogContentChanged)
                return;

            GFILog.LogInfo("QuickStartWizard: Saving AutoProtect settings ...");
            worker.ReportProgress(-1, Initializer.Properties.Resources.EnablingAutomaticProtection);

            // Invoke runs the commit on the UI thread and blocks this worker until it returns, so
            // "Done" is reported only after the commit.
            memAutoProtectSettings.SetProperty(
                "AutoDiscovery",
                (cbEnableAutoDiscovery.Checked ? "1" : "0")
                );
            memAutoProtectSettings.SetProperty(
                "AutoDeploy",
                (cbProtectDiscoveredComputers.Checked ? "1" : "0")
                );

            // commit the auto protect settings
            this.Invoke(new CommitAutoProtectSettinsDelegate(CommitAutoProtectSettings));

            worker.ReportProgress(-1, Initializer.Properties.Resources.Done);
            GFILog.LogInfo("QuickStartWizard: Done.");
        }

        #endregion

        #region Power Users

        /// <summary>
        /// Fills the power-users page. With an invalid or expired-evaluation license it only clears
        /// the checkbox. When the policy has no power users, it adds the local Administrators group
        /// to the in-memory policy and marks the page changed, so the save step writes it.
        /// </summary>
        private void LoadPowerUsersPageSettings()
        {
            GfiLogging.GFILog.LogInfo("QuickStartWizard: Load Power Users page settings. >>");
            LicenseValidator lv = new LicenseValidator((new Licensing()).GetLicenseKey());
            bool isEvaluationLicenseExpired = lv.IsValid && lv.IsEvaluation && lv.IsExpired;
            bool isPaidLicenseExpired = !lv.IsValid;

            if (isPaidLicenseExpired || isEvaluationLicenseExpired)
            {
                cbSetEndPointSecurityPowerUsers.Checked = false;
                return;
            }

            if (defaultPolicyName.Length > 0)
            {
                cbSetEndPointSecurityPowerUsers.Checked = true;
                lblDefaultProtectionPolicy2.Text = defaultPolicyName;
            }

            // Reads from a separate PolicySettings that is reloaded for the DefaultPolicy GUID, so
            // this sees the stored list rather than any unsaved edits in memPolicySettings.
            string defaultPolicyGUID = memAutoProtectSettings.GetProperty("DefaultPolicy");
            PolicySettings memPowerUsersPolicySettings = new PolicySettings(defaultPolicyGUID);
            memPowerUsersPolicySettings.Reload();

            if (memPowerUsersPolicySettings.SelectNode("PowerUsers"))
            {
                bool moveFirst = memPowerUsersPolicySettings.MoveFirstSubNode("User");
                UserGroupData pickerUser = null;
                while (moveFirst)
                {
                    pickerUser = new UserGroupData();
                    pickerUser.IsGroup = memPowerUsersPolicySettings.GetSubNodeProperty("isGroup") ==
                      "1";
                    pickerUser.Sid = memPowerUsersPolicySettings.GetSubNodeProperty("sid");
                    pickerUser.UserDescription = memPowerUsersPolicySettings.GetSubNodeProperty("description");
                    pickerUser.UserName = memPowerUsersPolicySettings.GetSubNodeProperty("name");

                    powerUsers.Add(pickerUser);

                    moveFirst = memPowerUsersPolicySettings.MoveNextSubNode("User");
                }
            }

            // With no stored power users, the Administrators group name is resolved from its
            // well-known SID, so the lookup works in any system language.
            if (powerUsers.Count == 0)
            {
                SecurityIdentifier adminsSid = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
                NTAccount account = (NTAccount)adminsSid.Translate(typeof(NTAccount));
                String adminName = account.ToString();
                // The translated name carries a "BUILTIN\" style prefix, which is cut so it can be
                // compared with the bare names in the policy. For example,
                // "BUILTIN\Administrators" becomes "Administrators".
                int index = adminName.IndexOf('\\');
                if (index != -1)
                    adminName = adminName.Substring(index + 1);

                bool found = false;
                bool moveFirstUser = memPowerUsersPolicySettings.MoveFirstUser();
                while (moveFirstUser)
                {
                    if (memPowerUsersPolicySettings.GetUserProperty("name") == adminName)
                    {
                        found = true;
                        break;
                    }

                    moveFirstUser = memPowerUsersPolicySettings.MoveNextUser();
                }

                // The group is added as a group entry with an empty SID, both to the list shown in
                // the label and to memPolicySettings. Nothing is written to memPolicySettings if
                // it has no PowerUsers node.
                if (!found)
                {
                    UserGroupData user = new UserGroupData();
                    user.IsGroup = true;
                    user.Sid = String.Empty;
                    user.UserDescription = adminName;
                    user.UserName = adminName;

                    powerUsers.Add(user);

                    if (memPolicySettings.SelectNode("PowerUsers"))
                    {
                        memPolicySettings.AddSubNode("PowerUsers", "User");
                        memPolicySettings.SetSubNodeProperty(
                            "isGroup",
                            user.IsGroup ? "1" : "0");
                        memPolicySettings.SetSubNodeProperty("sid", user.Sid);
                        memPolicySettings.SetSubNodeProperty("description", user.UserDescription);
                        memPolicySettings.SetSubNodeProperty("name", user.UserName);

                        this.powerUsersDialogContentChanged = true;
                    }
                }
                else
                {
                    // The Administrators group is already a policy user, so nothing is added and
                    // the option is turned off.
                    cbSetEndPointSecurityPowerUsers.Checked = false;
                }

            }

            StringBuilder allPowerUsers = new StringBuilder();
            for (int i = 0; i < powerUsers.Count; i++)
            {
                allPowerUsers.Append(powerUsers[i].UserName);
                if (i < powerUsers.Count - 1)
                    allPowerUsers.Append("; ");
            }
            // When the list is empty, the label keeps its designer text.
            if (powerUsers.Count > 0)
                lblPowerUsers.Text = allPowerUsers.ToString();

            GfiLogging.GFILog.LogInfo("QuickStartWizard: Loaded Power Users page settings. <<");
        }

        /// <summary>
        /// Saves memPolicySettings only when the page was changed, the option is checked and a
        /// default policy exists. Otherwise nothing is written.
        /// </summary>
        private void SavePowerUsersPageSettings(BackgroundWorker worker)
        {
            if (!powerUsersDialogContentChanged)
                return;

            if (this.cbSetEndPointSecurityPowerUsers.Checked && !String.IsNullOrEmpty(defaultPolicyName))
            {
                GFILog.LogInfo("QuickStartWizard: Saving Power Users ...");
                worker.ReportProgress(-1, Initializer.Properties.Resources.SettingPowerUsers);

                memPolicySettings.Save();

                worker.ReportProgress(-1, Initializer.Properties.Resources.Done);
                GFILog.LogInfo("QuickStartWizard: Done.");
            }
        }

        #endregion

        #region Users Groups

        /// <summary>
        /// Preselects user-group creation when a default policy exists and shows the policy's name.
        /// An invalid license, or an expired evaluation, clears the option and returns.
        /// </summary>
        private void LoadUsersGroupsPageSettings()
        {
            GfiLogging.GFILog.LogInfo("QuickStartWizard: Load Users Groups page settings. >>");
            LicenseValidator lv = new LicenseValidator((new Licensing()).GetLicenseKey());
            bool isEvaluationLicenseExpired = lv.IsValid && lv.IsEvaluation && lv.IsExpired;
            bool isPaidLicenseExpired = !lv.IsValid;

            if (isEvaluationLicenseExpired || isPaidLicenseExpired)
            {
                cbConfigureUserGroups.Checked = false;
                return;
            }

            if (defaultPolicyName.Length > 0)
            {
                lblDefaultProtectionPolicy3.Text = defaultPolicyName;
                cbConfigureUserGroups.Checked = true;
            }
            GfiLogging.GFILog.LogInfo("QuickStartWizard: Loaded Users Groups page settings. <<");
        }

        /// <summary>
        /// No ContentChanged flag gates this step: it runs whenever the option is checked and a
        /// default policy exists. The dialog gets the default policy and a fresh Policies before
        /// generating groups.
        /// </summary>
        private void SaveUsersGroupsPageSettings(BackgroundWorker worker)
        {
            if (cbConfigureUserGroups.Checked && !String.IsNullOrEmpty(defaultPolicyName))
            {
                GFILog.LogInfo("QuickStartWizard: Creating users groups ...");
                worker.ReportProgress(-1, Initializer.Properties.Resources.ConfiguringUserGroups);

                dlgGroupsGeneration.DefaultPolicies = new string[] { defaultPolicyName };
                dlgGroupsGeneration.Policies = new Policies();

                // If the dialog was never opened, its groups are loaded here first, so
                // GenerateGroups has something to work on.
                if (!groupsDialogOpened)
                    dlgGroupsGeneration.LoadUserGroups();
                dlgGroupsGeneration.GenerateGroups();

                worker.ReportProgress(-1, Initializer.Properties.Resources.Done);
                GFILog.LogInfo("QuickStartWizard: Done.");
            }
        }

        #endregion

        #region Database

        /// <summary>
        /// With an invalid license, the database page is set to "do not configure". Otherwise the
        /// installed or not-installed option is chosen, and its CheckedChanged handler fills the
        /// instance label.
        /// </summary>
        private void LoadDatabasePageSettings()
        {
            GfiLogging.GFILog.LogInfo("QuickStartWizard: Loading Database page settings. >>");
            LicenseValidator lv = new LicenseValidator((new Licensing()).GetLicenseKey());
            bool isPaidLicenseExpired = !lv.IsValid;

            if (isPaidLicenseExpired)
            {
                rbDoNotConfigureDatabase.Checked = true;
                return;
            }

            ESECCrmi.DatabaseSettings dbSettings = new ESECCrmi.DatabaseSettings();

            string sqlInstance = dbSettings.GetProperty("Server");
            string sqlDatabase = dbSettings.GetProperty("Database");

            // A stored server or any local instance picks the installed option. Only a machine
            // with neither gets the new-install option.
            if (!String.IsNullOrEmpty(sqlInstance) || GetLocalSqlServerInstances().Count != 0)
                rbSqlServerInstalled.Checked = true;
            else
                rbSqlServerNotInstalled.Checked = true;

            this.SqlDatabase = String.IsNullOrEmpty(sqlDatabase) ? DefaultDatabaseName : sqlDatabase;

            // Cleared last, so values filled by the radio handlers and the setters above don't
            // count as user edits.
            this.databaseBackendDialogContentChanged = false;
            GfiLogging.GFILog.LogInfo("QuickStartWizard: Loaded Database page settings. <<");
        }

        #endregion

        #region Save action methods

        /// <summary>
        /// Streams the response to filePath in 2048-byte chunks and reports a percentage after each
        /// read. It returns false after logging and reporting any exception, and the finally block
        /// releases whatever was opened.
        /// </summary>
        private bool DownloadFile(Uri downloadUri, string filePath, BackgroundWorker worker)
        {
            bool ok = true;
            HttpWebResponse httpResponse = null;
            Stream responseStream = null;
            FileStream fileStream = null;

            try
            {
                GFILog.LogInfo("QuickStartWizard: Downloading file. >>");
                HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(downloadUri);
                // The timeout is in milliseconds, so the request waits 60 seconds for a response.
                httpRequest.Timeout = 60000;
                httpRequest.AllowWriteStreamBuffering = false;

                // Retrieves the response header and enables you to read
                // the response's data stream.
                httpResponse = (HttpWebResponse)httpRequest.GetResponse();
                responseStream = httpResponse.GetResponseStream();

                // Creates a file on the client to store the binary
                // data.
                fileStream = new FileStream(filePath, FileMode.Create);

                // The first chunk is read before the loop. Each pass writes the chunk it holds and
                // then reads the next, so bytesRead runs one chunk ahead of what has been written.
                byte[] buffer = new byte[2048];
                // Reads the file into the buffer.
                int count = responseStream.Read(buffer, 0, buffer.Length);
                long bytesRead = count;
                // Retrieves the length of the file.
                long length = int.Parse(httpResponse.GetResponseHeader("Content-Length"));

                while (count > 0)
                {
                    fileStream.Write(buffer, 0, count);
                    count = responseStream.Read(buffer, 0, buffer.Length);
                    bytesRead += count;
                    // The percentage is bytesRead times 100 divided by Content-Length. For
                    // example, 1,000,000 of 4,000,000 bytes gives 25. The last read returns 0 and
                    // repeats the final percentage.
                    worker.ReportProgress((int)(bytesRead * 100 / length));
                }

                fileStream.Close();
                responseStream.Close();
                httpResponse.Close();

                worker.ReportProgress(-1, Initializer.Properties.Resources.Done);
                GFILog.LogInfo("QuickStartWizard: Downloaded file. <<");
            }
            catch (TimeoutException te)
            {
                GFILog.LogError("Quick Start Wizard: Timeout occurred while downloading file: {0}",
                    te.Message);
                worker.ReportProgress(-1,
                    String.Format(Initializer.Properties.Resources.ErrorDownloadingFile, te.Message));
                ok = false;
            }
            catch (Exception e)
            {
                GFILog.LogError("Quick Start Wizard: Error downloading file: {0}",
                    e.Message);
                worker.ReportProgress(-1,
                    String.Format(Initializer.Properties.Resources.ErrorDownloadingFile, e.Message));
                ok = false;
            }
            finally
            {
                if (fileStream != null)
                    fileStream.Dispose();
                if (responseStream != null)
                    responseStream.Dispose();
                if (httpResponse != null)
                    httpResponse.Close();
            }

            return ok;
        }

        /// <summary>
        /// Runs two processes in turn: the downloaded package extracts itself quietly into
        /// sqlSetupFilesExtractionPath, then that folder's Setup.exe installs the instance. It
        /// returns Setup's exit code, -1 when the package is missing or a process can't be started,
        /// and 0 only on success.
        /// </summary>
        private int InstallSqlServer(BackgroundWorker worker)
        {
            GFILog.LogInfo("QuickStartWizard: Installing SQL Server Express Edition ...");
            worker.ReportProgress(-1,
                Initializer.Properties.Resources.InstallingSQLServer);
            int returnCode = 0;
            if (File.Exists(sqlDownloadPath))
            {
                // Quotes are removed because the name is placed inside quotes in the setup
                // arguments.
                string sqlServerInstance = this.SqlInstance.Replace("\"", string.Empty);

                // No percentage is available while the external processes run, so the bar switches
                // to marquee style.
                worker.ReportProgress(-2, ProgressBarStyle.Marquee);

                Process extractSqlSetupFiles = new Process();
                extractSqlSetupFiles.StartInfo.Arguments = string.Format(@"/q /x:""{0}""",
                    sqlSetupFilesExtractionPath);
                extractSqlSetupFiles.StartInfo.FileName = sqlDownloadPath;
                try
                {
                    extractSqlSetupFiles.Start();
                    extractSqlSetupFiles.WaitForExit();
                    // The extractor's exit code is kept only until Setup's replaces it, so only
                    // Setup's code reaches the caller.
                    returnCode = extractSqlSetupFiles.ExitCode;

                    Process installable = new Process();
                    installable.StartInfo.Arguments = @"/qs /ACTION=Install /FEATURES=SQL "
                        + @"/SECURITYMODE=SQL /SAPWD=SA_PASSWORD_PLACEHOLDER /INSTANCENAME=""" + sqlServerInstance + @""" "
                        + @"/SQLSVCACCOUNT=""NT AUTHORITY\SYSTEM"" /ADDCURRENTUSERASSQLADMIN "
                        + @"/AGTSVCACCOUNT=""NT AUTHORITY\Network Service"" /IACCEPTSQLSERVERLICENSETERMS";
                    // Setup.exe must sit at the top of the extraction folder that the /x argument
                    // named.
                    installable.StartInfo.FileName = Path.Combine(sqlSetupFilesExtractionPath, @"Setup.exe");
                    installable.Start();
                    installable.WaitForExit();
                    returnCode = installable.ExitCode;
                    worker.ReportProgress(-1, Initializer.Properties.Resources.Done);
                }
                catch (Exception e)
                {
                    GFILog.LogError("Quick Start Wizard: {0}", e.Message);
                    worker.ReportProgress(-1,
                        String.Format(Initializer.Properties.Resources.ErrorInstallingSQLServer, e.Message));
                    returnCode = -1;
                }
            }
            else
            {
                GFILog.LogError("Quick Start Wizard: {0}", Initializer.Properties.Resources.MissingDownloadedFile);
                worker.ReportProgress(-1,
                    Initializer.Properties.Resources.MissingDownloadedFile);
                returnCode = -1;
            }

            return returnCode;
        }

        /// <summary>
        /// Delegate type needed to pass SendRequest to Control.Invoke from the worker thread. Its
        /// signature must match SendRequest exactly.
        /// </summary>
        private delegate object SendRequestDelegate(
            string senderId,
            string recipientId,
            string method,
            bool bringToFront,
            bool loadPlugin,
            params object[] list);

        /// <summary>
        /// Passes straight through to framework.SendRequest, with log lines before and after.
        /// ConfigureDatabase calls it through Invoke, so the request runs on the UI thread.
        /// </summary>
        private object SendRequest(
            string senderId,
            string recipientId,
            string method,
            bool bringToFront,
            bool loadPlugin,
            params object[] list)
        {
            object returnValue = false;

            GfiLogging.GFILog.LogInfo("QuickStartWizard: Sending request...>>");
            returnValue = framework.SendRequest(senderId, recipientId, method, bringToFront, loadPlugin, list);
            GfiLogging.GFILog.LogInfo("QuickStartWizard: Request sent.<<");

            return returnValue;

        }
        #endregion

        #region Worker

        /// <summary>
        /// Runs on the UI thread through Invoke. It copies the scan fields into a new Scan between
        /// Begin and Commit, tells the scan module to refresh, and starts a scan only when
        /// startRiskScan was set. The log lines around the start are written either way.
        /// </summary>
        private void CommitScanSettings()
        {
            GfiLogging.GFILog.LogInfo("QuickStartWizard: Save Risk Scan settings...");
            Scan scan = new Scan();
            scan.Begin();
            scan.UseOtherCredentials = memScanSettings.UseOtherCredentials;
            scan.Username = memScanSettings.Username;
            scan.Password = memScanSettings.Password;
            // A new list is made so the committed Scan does not share the ScanArea list object
            // with memScanSettings.
            scan.ScanArea = new List<Scan.AreaDefinition>(memScanSettings.ScanArea);
            scan.SelectedDeviceScategories = memScanSettings.SelectedDeviceScategories;
            scan.SelectedPorts = memScanSettings.SelectedPorts;
            scan.Commit();

            framework.SendRequest(
                "initializer",
                "idDeviceScan",
                "RefreshScanSettings",
                false,          // to bring to front
                true,           // loadPlugin
                null);

            GfiLogging.GFILog.LogInfo("QuickStartWizard: Start a Risk Scan... >>");

            if (startRiskScan)
                framework.SendRequest(
                    "initializer",
                    "idDeviceScan",
                    "StartScan",
                    false,          // to bring to front
                    true,           // loadPlugin
                    null);

            GfiLogging.GFILog.LogInfo("QuickStartWizard: Risk Scan started <<");
        }

        /// <summary>
        /// Parameterless delegate used to Invoke both commit methods.
        /// </summary>
        private delegate void CommitAutoProtectSettinsDelegate();

        /// <summary>
        /// Copies a fixed set of auto-protect properties from the in-memory copy into a new
        /// AutoProtectSettings and commits them. DiscoveryStart is written only when it changed
        /// since load. A change to an empty value is not written either, because an empty
        /// setDiscovery is treated as "no change".
        /// </summary>
        private void CommitAutoProtectSettings()
        {
            string setDiscovery = "";
            if (memAutoProtectSettings.GetProperty("DiscoveryStart")
                !=
                this.discoveryStartValue)
            {
                setDiscovery = memAutoProtectSettings.GetProperty("DiscoveryStart");
            }

            AutoProtectSettings autoProtectSettings = new AutoProtectSettings();
            autoProtectSettings.Begin();
            if (setDiscovery != "")
                autoProtectSettings.SetProperty("DiscoveryStart", setDiscovery);
            autoProtectSettings.SetProperty(
                "AutoDiscovery", memAutoProtectSettings.GetProperty("AutoDiscovery"));
            autoProtectSettings.SetProperty(
                "ScheduleInterval", memAutoProtectSettings.GetProperty("ScheduleInterval"));
            autoProtectSettings.SetProperty(
                "DiscoveryParam1", memAutoProtectSettings.GetProperty("DiscoveryParam1"));
            autoProtectSettings.SetProperty(
                "DiscoveryParam2", memAutoProtectSettings.GetProperty("DiscoveryParam2"));
            autoProtectSettings.SetProperty(
                "DiscoveryParam3", memAutoProtectSettings.GetProperty("DiscoveryParam3"));
            autoProtectSettings.SetProperty(
                "DiscoveryParam4", memAutoProtectSettings.GetProperty("DiscoveryParam4"));
            autoProtectSettings.SetProperty(
                "DefaultPolicy", memAutoProtectSettings.GetProperty("DefaultPolicy"));
            autoProtectSettings.SetProperty(
                "AutoDeploy", memAutoProtectSettings.GetProperty("AutoDeploy"));
            autoProtectSettings.SetProperty(
                "SendAlert", memAutoProtectSettings.GetProperty("SendAlert"));
            autoProtectSettings.SetProperty(
                "InheritLogon", memAutoProtectSettings.GetProperty("InheritLogon"));
            autoProtectSettings.SetProperty(
                "LogonUser", memAutoProtectSettings.GetProperty("LogonUser"));
            autoProtectSettings.SetProperty(
                "LogonPassword", memAutoProtectSettings.GetProperty("LogonPassword"));
            autoProtectSettings.SetProperty(
                "DiscoveryArea", memAutoProtectSettings.GetProperty("DiscoveryArea"));
            autoProtectSettings.SetProperty(
                "DiscoveryDomains", memAutoProtectSettings.GetProperty("DiscoveryDomains"));
            autoProtectSettings.Commit();
        }

        /// <summary>
        /// Carries out the database choice: a new install, an existing server, or nothing. It
        /// returns false as soon as any step fails, and true when the database is configured or the
        /// page was set to skip it.
        /// </summary>
        private bool SaveDatabasePageSettings(BackgroundWorker worker)
        {
            if (rbSqlServerNotInstalled.Checked)
            {
                // The chosen name already exists locally, so only the database is configured and
                // no download is made.
                if (GetLocalSqlServerInstances().Contains(this.SqlInstance))
                {
                    GFILog.LogInfo("QuickStartWizard: Configuring database ... >>");
                    if (!ConfigureDatabase(worker))
                        return false;
                    GFILog.LogInfo("QuickStartWizard: Configured database. <<");
                }
                else
                {
                    worker.ReportProgress(-1,
                        Initializer.Properties.Resources.DownloadingSQLServer);
                    // The download reports real percentages, so the bar returns to blocks style.
                    worker.ReportProgress(-2, ProgressBarStyle.Blocks);
                    bool downloadOK = DownloadFile(
                        new Uri(sqlDownloadLink, UriKind.Absolute),
                        sqlDownloadPath, worker);
                    if (!downloadOK)
                        return false;

                    // The only point where a cancel from the close dialog is observed: after the
                    // download and before the install begins.
                    if (worker.CancellationPending)
                        return false;

                    int installSqlServerResult = InstallSqlServer(worker);

                    worker.ReportProgress(-1, Initializer.Properties.Resources.DeletingTemporaryFiles);
                    try
                    {
                        // Delete errors are swallowed here. The existence check below turns them
                        // into a message instead.
                        File.Delete(sqlDownloadPath);
                        Directory.Delete(sqlSetupFilesExtractionPath, true);
                    }
                    catch
                    {
                        // ignored exception
                    }

                    if (File.Exists(sqlDownloadPath) || Directory.Exists(sqlSetupFilesExtractionPath))
                        worker.ReportProgress(-1, Initializer.Properties.Resources.TemporaryFilesNotDeleted);
                    else
                        worker.ReportProgress(-1, Initializer.Properties.Resources.Done);

                    // Only a zero exit code from Setup counts as success. The database is then
                    // configured and fixed maintenance settings are saved.
                    if (installSqlServerResult == 0)
                    {
                        GFILog.LogInfo("QuickStartWizard: Configuring database ... >>");
                        if (!ConfigureDatabase(worker))
                            return false;
                        GFILog.LogInfo("QuickStartWizard: Configured database. <<");

                        ESECCrmi.DatabaseSettings dbsettings = new ESECCrmi.DatabaseSettings();
                        dbsettings.SetProperty("MaintenanceType", "3");
                        dbsettings.SetProperty("RollOverIntervalValue", "4");
                        dbsettings.SetProperty("RollOverIntervalUnits", "1");
                        dbsettings.Save();
                    }
                    else
                    {
                        GFILog.LogError("Quick Start Wizard: Error installing SQL Server: Process returned error code {0}",
                            installSqlServerResult);
                        worker.ReportProgress(-1,
                            String.Format(Initializer.Properties.Resources.ErrorInstallingSqlServerErrorCode,
                            installSqlServerResult));
                        return false;
                    }
                }
                return true;
            }

            if (rbSqlServerInstalled.Checked)
            {
                GFILog.LogInfo("QuickStartWizard: Configuring database ... >>");
                if (!ConfigureDatabase(worker))
                    return false;
                GFILog.LogInfo("QuickStartWizard: Configured database. <<");
            }

            return true;
        }

        /// <summary>
        /// Looks up the DefaultPolicy GUID among the stored policies and returns that policy's
        /// name. The GUID is compared case-insensitively. An empty GUID, or no match, returns an
        /// empty name; the GUID is still returned through the out parameter. The Policies session
        /// is closed with Cancel because it is only read.
        /// </summary>
        private string GetDefaultPolicyName(out string defaultPolicyGUID)
        {
            string defaultPolicy = String.Empty;
            Policies policies = new Policies();
            defaultPolicyGUID = memAutoProtectSettings.GetProperty("DefaultPolicy");

            if (String.IsNullOrEmpty(defaultPolicyGUID))
                return defaultPolicy;

            policies.Begin();

            bool movefirst = policies.MoveFirstPolicy();
            while (movefirst)
            {
                if (String.Compare(
                    policies.GetProperty("policyGUID"),
                    defaultPolicyGUID,
                    true
                    ) == 0)
                {
                    defaultPolicy = policies.GetProperty("policyName");
                    break;
                }

                movefirst = policies.MoveNextPolicy();
            }
            policies.Cancel();

            return defaultPolicy;
        }

        /// <summary>
        /// Returns "SQLEXPRESS" if no local instance has that name. Otherwise it appends the
        /// smallest number that is still free. For example, with SQLEXPRESS and SQLEXPRESS1
        /// installed, it returns SQLEXPRESS2.
        /// </summary>
        private string GetNewSqlInstanceName()
        {
            string sqlInstance = "SQLEXPRESS";

            List<string> sqlInstances = GetLocalSqlServerInstances();
            if (sqlInstances.Count == 0)
                return sqlInstance;

            if (!sqlInstances.Contains(sqlInstance))
            {
                return sqlInstance;
            }
            else
            {
                int index = 0;
                string instance;

                do
                {
                    index++;
                    instance = sqlInstance + index;
                } while (sqlInstances.Contains(instance));

                return instance;
            }
        }
        /// <summary>
        /// Called from saveOptionsWorker_ProgressChanged, so it runs on the UI thread. Each message
        /// ends with a new line.
        /// </summary>
        private void AddMessage(string msg)
        {
            lock (tbMessages)
            {
                tbMessages.Text += msg;
                tbMessages.Text += Environment.NewLine;
            }
        }

        /// <summary>
        /// Sends the server and database to the database plug-in and saves them on success. It
        /// skips all work, and returns true, when nothing was edited, a server is already set and
        /// no new install is under way.
        /// </summary>
        private bool ConfigureDatabase(BackgroundWorker worker)
        {
            if (!databaseBackendDialogContentChanged && !String.IsNullOrEmpty(memDatabaseSettings.GetProperty("Server"))
                && !rbSqlServerNotInstalled.Checked)
                return true;

            worker.ReportProgress(-1,
                Initializer.Properties.Resources.ConfiguringDatabase.Replace("[PRODUCT_NAME]", (new Branding()).GetProperty("ProductNameShort")));

            string server = string.Empty;
            // An existing server is taken exactly as shown. A newly installed instance is turned
            // into an address: the default instance name maps to the machine name, and any other
            // to MACHINE\INSTANCE. For example, PC1 with SQLEXPRESS1 gives "PC1\SQLEXPRESS1".
            if (rbSqlServerInstalled.Checked)
            {
                server = this.SqlInstance;
            }
            else
            {
                if (SqlInstance == SqlServerDefaltInstanceName)
                    server = Environment.MachineName;
                else
                    server = Environment.MachineName + @"\" + this.SqlInstance;
            }

            try
            {
                GFILog.LogInfo("Quick Start Wizard: Check database {0} on server {1}.", this.SqlDatabase, server);
                memDatabaseSettings.SetProperty("Server", server);
                memDatabaseSettings.SetProperty("Database", this.SqlDatabase);

                // The request is marshalled to the UI thread. The inner array becomes
                // SendRequest's params list and carries the settings, the new-install flag and
                // this form. The result is cast to bool.
                bool ok = (bool)(this.Invoke(new SendRequestDelegate(
                        SendRequest),
                        new object[]
                        {
                            "initializer",
                            "idConfigDatabase",
                            "ConfigureDatabaseFromQuickStart",
                            false,          // to bring to front
                            true,           // loadPlugin
                            new object[] { memDatabaseSettings, rbSqlServerNotInstalled.Checked, this }
                        }));

                // On success the settings are saved first, then two broadcasts ask other modules
                // to refresh their connection and settings.
                if (ok)
                {
                    memDatabaseSettings.Save();
                    framework.BroadcastRequest("initializer", "refreshConnection");
                    framework.BroadcastRequest("initializer", "DatabaseSettingsChanged");
                    worker.ReportProgress(-1, Initializer.Properties.Resources.Done);
                }
                else
                {
                    worker.ReportProgress(-1, Initializer.Properties.Resources.CouldNotCofigureTheDatabase);
                    return false;
                }
            }
            catch (Exception ex)
            {
                GFILog.LogError("Quick Start Wizard: Error configuring the database: {0}", ex.Message);
                worker.ReportProgress(-1,
                    Initializer.Properties.Resources.CouldNotCofigureTheDatabase);
                return false;
            }

            worker.ReportProgress(-1, Initializer.Properties.Resources.Done);
            return true;
        }
        #endregion

        #region Helper methods

        #region Load/save options

        /// <summary>
        /// Prepares every page before the form is shown. Order matters: each settings object must
        /// exist before the load method that reads it. The default policy lookup needs
        /// memAutoProtectSettings, and memPolicySettings needs the GUID that lookup returns.
        /// </summary>
        private void LoadOptions()
        {
            string productName = (new Branding()).GetProperty("ProductNameShort");

            // Designer texts contain a [PRODUCT_NAME] placeholder that is replaced with the
            // branded short name.
            this.wizard1.Description = this.wizard1.Description.Replace("[PRODUCT_NAME]", productName);
            label16.Text = label16.Text.Replace("[PRODUCT_NAME]", productName);
            label17.Text = label17.Text.Replace("[PRODUCT_NAME]", productName);
            cbSetEndPointSecurityPowerUsers.Text = cbSetEndPointSecurityPowerUsers.Text.Replace("[PRODUCT_NAME]", productName);
            label20.Text = label20.Text.Replace("[PRODUCT_NAME]", productName);
            label1.Text = label1.Text.Replace("[PRODUCT_NAME]", productName);
            label11.Text = label11.Text.Replace("[PRODUCT_NAME]", productName);
            label26.Text = label26.Text.Replace("[PRODUCT_NAME]", productName);

            ResourceStructures.InitializeResourceStructures();

            dlgGroupsGeneration = new GroupsGeneration();
            dlgGroupsGeneration.StartedFromQuickStartWizard = true;

            // memScanSettings must exist before LoadRiskAssessmentPageSettings. Afterwards, Start
            // risk scan is forced on.
            memScanSettings = new Scan();
            LoadRiskAssessmentPageSettings();
            cbStartRiskScan.Checked = true;

            memAutoProtectSettings = new AutoProtectSettings();
            memAutoProtectSettings.Begin();
            // The snapshot is taken right after Begin, so CommitAutoProtectSettings can tell
            // whether DiscoveryStart changed during the wizard.
            this.discoveryStartValue = memAutoProtectSettings.GetProperty("DiscoveryStart");
            defaultPolicyName = GetDefaultPolicyName(out defaultPolicyGuid);
            memPolicySettings = new PolicySettings(defaultPolicyGuid);

            memDatabaseSettings = new DatabaseSettings();

            // Must exist before LoadPowerUsersPageSettings adds entries to it.
            powerUsers = new List<UserGroupData>();

            Miscellaneous miscSql = new Miscellaneous();
            miscSql.SetModule("SQL");
            // The 64-bit or 32-bit installer link is read from the SQL module's settings,
            // depending on the OS.
            if (Environment.Is64BitOperatingSystem)
                sqlDownloadLink = miscSql.GetProperty("DownloadLink64");
            else
                sqlDownloadLink = miscSql.GetProperty("DownloadLink");

            // The drive root of the system directory is used, for example "C:\" from
            // "C:\Windows\system32". The temp path is the fallback when the system directory is
            // empty.
            string systemDrive = Path.GetPathRoot(Environment.SystemDirectory.Length > 0 ? Environment.SystemDirectory : Path.GetTempPath());
            sqlDownloadPath = Path.Combine(Path.GetTempPath(), SQLFileName);
            // A new GUID-named folder at the drive root gives each run its own extraction folder.
            // SaveDatabasePageSettings deletes it recursively afterwards.
            sqlSetupFilesExtractionPath = Path.Combine(systemDrive, Guid.NewGuid().ToString());

            // The page labels are filled from the stored values before AutoDiscovery is
            // overridden.
            LoadAutoDiscoveryPageSettings();
            // make sure auto discovery is on, according to the network discovery step in the quick start page
            memAutoProtectSettings.SetProperty(
                "AutoDiscovery",
                "1");

            LoadPowerUsersPageSettings();

            LoadUsersGroupsPageSettings();

            LoadDatabasePageSettings();

            // Ends the session opened by Begin without writing. The object is still used
            // afterwards as an in-memory copy.
            memAutoProtectSettings.Cancel();
        }

        /// <summary>
        /// Freezes the wizard while the worker saves. Cancel is left enabled so the close dialog
        /// can request cancellation. The progress flag is set before the worker starts, so a close
        /// with OK is allowed once saving is under way.
        /// </summary>
        private void SaveOptions(bool fromNext)
        {
            wizard1.BackEnabled = false;
            wizard1.NextEnabled = false;
            wizard1.FinishEnabled = false;
            wizard1.CancelEnabled = true;

            wpAutoDiscovery.Enabled = false;
            wpPowerUsers.Enabled = false;
            wpDatabase.Enabled = false;
            wpUsersGroups.Enabled = false;
            wpPowerUsers.Enabled = false;
            wpUsersGroups.Enabled = false;
            wpRiskScan.Enabled = false;
            wpStart.Enabled = false;
            wizard1.NavigationPanel.RefreshPages();

            passedThroughProgressPage = true;
            saveOptionsWorker.RunWorkerAsync(fromNext);
        }

        #endregion

        #region Sql Server, Esec service helper methods

        /// <summary>
        /// Opens the service control manager, opens the named service with query rights, and reads
        /// its configuration into a 4096-byte unmanaged buffer. lpServiceStartName holds the
        /// account the service logs on as. Failures along the way are logged. An exception gives an
        /// empty string, and a failed query leaves the name null; the caller checks for both.
        /// </summary>
        private string GetEsecServiceLogonUser()
        {
            string returnValue = string.Empty;

            try
            {
                GfiLogging.GFILog.LogInfo("QuickStartWizard: Get Esec Service's logon user name. >>");
                IntPtr intPtrSCM = OpenSCManager(null, null, SC_MANAGER_ALL_ACCESS);
                if (intPtrSCM == IntPtr.Zero)
                    GFILog.LogError("Error OpenSCManager");
                IntPtr intPtrService = OpenService(intPtrSCM, "EsecSvc", SERVICE_QUERY_CONFIG);
                if (intPtrService == IntPtr.Zero)
                    GFILog.LogError("Error OpenService");

                UInt32 bytesNeeded = 0;
                // needs 4k
                IntPtr intPtrQueryConfig = Marshal.AllocHGlobal(4096);
                QUERY_SERVICE_CONFIG objConfig = new QUERY_SERVICE_CONFIG();
                // A failed query writes nothing to the buffer, so no name is read from it
                if (QueryServiceConfig(intPtrService, intPtrQueryConfig, 4096, out bytesNeeded))
                    Marshal.PtrToStructure(intPtrQueryConfig, objConfig);
                // PtrToStructure has already copied the LPWStr fields into managed strings, so the
                // buffer can be freed before the name is read.
                Marshal.FreeHGlobal(intPtrQueryConfig);

                returnValue = objConfig.lpServiceStartName;
                GfiLogging.GFILog.LogInfo("QuickStartWizard: Got Esec Service's logon user name. <<");
            }
            catch (Exception ex)
            {
                GFILog.LogError("QuickStartWizard: Error obtaining Esec service's logon user name {0}", ex.Message);
                return string.Empty;
            }

            return returnValue;
        }

        /// <summary>
        /// Lists instance names from the InstalledInstances value in both the 64-bit and 32-bit
        /// registry views. The same name can therefore appear twice. Callers use only Contains,
        /// Count and the first entry.
        /// </summary>
        private List<string> GetLocalSqlServerInstances()
        {
            List<string> installedInstances = new List<string>();

            // A value of the wrong type makes the cast fail; that failure is logged and treated as
            // no instances. A missing value arrives as null, and the cast passes it through.
            Func<object, string[]> toStringArray = delegate(object registryValue)
              {
                  try
                  {
                      return (string[])registryValue;
                  }
                  catch (Exception ex)
                  {
                      GFILog.LogError("Error converting registry value: {0}", ex.Message);
                      return new string[] { };
                  }
              };

            // x64 instances
            string[] instances64 = GetRegistryValue<string[]>(
                @"SOFTWARE\Microsoft\Microsoft SQL Server",
                "InstalledInstances",
                toStringArray,
                Microsoft.Win32.RegistryView.Registry64);

            // x86 instances
            string[] instances32 = GetRegistryValue<string[]>(
                @"SOFTWARE\Microsoft\Microsoft SQL Server",
                "InstalledInstances",
                toStringArray,
                Microsoft.Win32.RegistryView.Registry32);

            // A view without the key gives null, and null is skipped.
            if (instances64 != null)
                installedInstances.AddRange(instances64);
            if (instances32 != null)
                installedInstances.AddRange(instances32);

            return installedInstances;
        }

        /// <summary>
        /// Opens HKEY_LOCAL_MACHINE in the requested view, then the subkey, and converts the raw
        /// value. It returns default(T) when the subkey is missing or any step throws; the
        /// exception is logged.
        /// </summary>
        private T GetRegistryValue<T>(string key, string value, Func<object, T> conversion, Microsoft.Win32.RegistryView registryView = Microsoft.Win32.RegistryView.Default)
        {
            try
            {
                using (var hive = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, registryView))
                {
                    if (hive != null)
                    {
                        using (Microsoft.Win32.RegistryKey rk = hive.OpenSubKey(key))
                        {
                            if (rk != null)
                            {
                                return conversion(rk.GetValue(value));
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                GfiLogging.GFILog.LogError("Error retrieving registry value: {0}", e.Message);
            }
            return default(T);
        }

        #endregion

        #region Other methods

        /// <summary>
        /// Returns the file's MD5 as lowercase hex, two characters per byte, so 16 bytes give 32
        /// characters. It returns an empty string on any error.
        /// </summary>
        private string GetMD5HashFromFile(string fileName)
        {
            string md5Hash = string.Empty;

            try
            {
                GfiLogging.GFILog.LogInfo(
                    "QuickStartWizard: Computing MD5 hash for file {0}.", fileName);
                FileStream file = new FileStream(fileName, FileMode.Open);
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] hashBytes = md5.ComputeHash(file);
                file.Close();

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hashBytes.Length; i++)
                {
                    sb.Append(hashBytes[i].ToString("x2"));
                }

                md5Hash = sb.ToString();
                GfiLogging.GFILog.LogInfo(
                    "QuickStartWizard: Computed MD5 hash for file {0}.", fileName);
            }
            catch (Exception ex)
            {
                GfiLogging.GFILog.LogError("QuickStartWizard: Error computing MD hash: {0}", ex.Message);
            }
            return md5Hash;
        }

        /// <summary>
        /// The GSGHelpFile text is appended to the program folder without Path.Combine, so it must
        /// start with its own separator.
        /// </summary>
        private void LoadHelpTopics()
        {
            string productDirPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            HelpTopics helpTopics = new HelpTopics();
            helpFile = productDirPath + helpTopics.GetText("GSGHelpFile");
            topicIdQuiCkStart = helpTopics.GetText("QSTopicId");
        }

        /// <summary>
        /// A topic that parses as an integer opens by topic id. Any other text is passed to the
        /// keyword form of ShowHelp.
        /// </summary>
        private void LaunchHelp(string topicId)
        {
            bool isID = true;
            try
            {
                Convert.ToInt32(topicId);
            }
            catch
            {
                isID = false;
            }
            if (isID)
                Help.ShowHelp(this, helpFile, HelpNavigator.TopicId, topicId);
            else
                Help.ShowHelp(this, helpFile, topicId);
        }

        /// <summary>
        /// All four tellMeMore links are wired to this handler, so each opens the same quick-start
        /// topic.
        /// </summary>
        private void tellMeMore1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
           LaunchHelp(topicIdQuiCkStart);
        }

        #endregion

        #endregion

        #region Risk Assessement

        /// <summary>
        /// Passes memScanSettings to the scan-options dialog and refreshes the page labels from it
        /// afterwards. The page is marked changed whatever the dialog returns, and a failure is
        /// only logged.
        /// </summary>
        private void llScanOptions_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                GfiLogging.GFILog.LogInfo("QuickStartWizard: Opening Scan Options dialog. >>");
                framework.SendRequest(
                    "initializer",
                    "idDeviceScan",
                    "ScanOptions",
                    false,          // to bring to front
                    true,           // loadPlugin
                    new object[] { memScanSettings }
                    );

                LoadRiskAssessmentPageSettings();
                scanSettingsDialogContentChanged = true;

                GfiLogging.GFILog.LogInfo("QuickStartWizard: Saved Scan settings to xml. <<");
            }
            catch (Exception ex)
            {
                GFILog.LogError("Quick Start Wizard: Could not save Scan settings to xml: {0}",
                    ex.Message);
            }
        }

        private void LoadRiskAssessmentPageSettings()
        {
            GfiLogging.GFILog.LogInfo("QuickStartWizard: Load Risk Scan page settings >>");

            LoadScanSettings();

            GfiLogging.GFILog.LogInfo("QuickStartWizard: Loaded Risk Scan page settings <<");
        }

        /// <summary>
        /// Fills the risk-scan page from memScanSettings. It may also add a default scan area,
        /// which then gets committed with the rest of the settings.
        /// </summary>
        public void LoadScanSettings()
        {

            // credentials

            if (this.memScanSettings.UseOtherCredentials && this.memScanSettings.Username != "")
            {
                lblCredentials.Text = memScanSettings.Username;
            }
            else
            {
                StringBuilder userName = new StringBuilder(1024);
                uint userNameSize = (uint)userName.Capacity;
                try
                {
                    if (GetUserNameEx(((int)EXTENDED_NAME_FORMAT.NameSamCompatible), userName, ref userNameSize) != 0)
                    {
                        lblCredentials.Text = userName.ToString();
                    }
                }
                catch (DllNotFoundException)
                {
                    // secur32 exists only on Windows: the label keeps its text, as on a failed call.
                }
            }

            // devices

            String label = "";

            bool allSelected = true;

            // The flags are looked up by index cast to the category enum, so the list order must
            // match the enum. For example, [true, false, true] with names A, B and C gives "A, C".
            // An empty list leaves allSelected true and shows AllDevices; no selected flags give
            // an empty label.
            for (int i = 0; i < memScanSettings.SelectedDeviceScategories.Count; i++)
            {
                if (memScanSettings.SelectedDeviceScategories[i])
                    label += ResourceStructures.deviceCategoryNames[(ResourceStructures.DeviceCategories)i] + ", ";
                else
                    allSelected = false;
            }
            if (allSelected)
                label = Initializer.Properties.Resources.AllDevices;

            else if (label.Length > 2)
                label = label.Substring(0, label.Length - 2);

            lblScanDevices.Text = label;

            // ports

            label = "";

            allSelected = true;
            // Ports follow the same rules as devices, with the index cast to the port enum.
            for (int i = 0; i < memScanSettings.SelectedPorts.Count; i++)
            {
                if (memScanSettings.SelectedPorts[i])
                    label += ResourceStructures.portsNames[(ResourceStructures.DevicePorts)i] + ", ";
                else
                    allSelected = false;
            }
            if (allSelected)
                label = Initializer.Properties.Resources.AllPorts;

            else if (label.Length > 2)
                label = label.Substring(0, label.Length - 2);

            lblScanPorts.Text = label;

            // areas

            if (this.memScanSettings.ScanArea == null)
                this.memScanSettings.ScanArea = new List<Scan.AreaDefinition>();

            // An empty scan area gets a single entry that selects the current Active Directory
            // domain, with an empty parameter. The entry is added to memScanSettings itself.
            if (memScanSettings.ScanArea.Count == 0)
            {
                Scan.AreaDefinition scanCurrentDomain = new Scan.AreaDefinition();
                scanCurrentDomain.type = Scan.AreaType.ActiveDirectory;
                scanCurrentDomain.action = Scan.AreaAction.Select;
                scanCurrentDomain.param = "";
                memScanSettings.ScanArea.Add(scanCurrentDomain);
            }

            lblScanArea.Text = GetShortAreaName(this.memScanSettings.ScanArea);
        }

        /// <summary>
        /// Runs when the scan options were edited or a scan should start. startRiskScan is copied
        /// first, so CommitScanSettings, running on the UI thread, sees the final choice.
        /// </summary>
        private void SaveRiskAssessmentPageSettings(BackgroundWorker worker)
        {
            if (!scanSettingsDialogContentChanged && !cbStartRiskScan.Checked)
                return;

            GFILog.LogInfo("QuickStartWizard: Saving Risk Scan settings ...");
            worker.ReportProgress(-1, Initializer.Properties.Resources.SavingScanSettings);

            startRiskScan = cbStartRiskScan.Checked;

            // commit the scan settings
            this.Invoke(new CommitAutoProtectSettinsDelegate(CommitScanSettings));

            worker.ReportProgress(-1, Initializer.Properties.Resources.Done);
            GFILog.LogInfo("QuickStartWizard: Done.");
        }

        /// <summary>
        /// Joins area descriptions with ", ". The first Remove entry inserts the Except text once
        /// and takes the place of the comma. For example, select current domain, remove domain X,
        /// remove domain Y gives "&lt;CurrentDomain&gt; &lt;Except&gt; &lt;Domain&gt; X,
        /// &lt;Domain&gt; Y". The length check comes after each append, so the result can run a
        /// little past 1000 characters.
        /// </summary>
        private string GetShortAreaName(List<Scan.AreaDefinition> scanArea)
        {
            String label = "";
            // separators (commas) have to be inserted before tags as they appear
            // in base type
            bool addedSeparator = true;
            // commas before "except" have to be changed to " and "
            bool colonsReplaced = false;

            foreach (Scan.AreaDefinition definition in scanArea)
            {
                if (definition.action == Scan.AreaAction.Remove
                    && !colonsReplaced)
                {
                    label += " " + Initializer.Properties.Resources.Except + " ";
                    colonsReplaced = true;
                    addedSeparator = true;
                }
                if (addedSeparator)
                    addedSeparator = false;
                else
                    label += ", ";
                label += GetAreaDefinitionAsText(definition);

                // 1000 chars is well beyond what the label can show,
                // so stop building the text
                if (label.Length > 1000)
                    break;
            }

            return label;
        }

        /// <summary>
        /// Turns one area entry into display text. A computers list shows at most three names and
        /// adds " ..." when there are more; for example, "a,b,c,d" gives "&lt;ComputersList&gt; a,
        /// b, c ...". Empty entries are dropped when splitting. Area types without a case give an
        /// empty string.
        /// </summary>
        private string GetAreaDefinitionAsText(Scan.AreaDefinition def)
        {
            string areaText = "";
            string[] parts;
            switch (def.type)
            {
                case Scan.AreaType.Ads:
                    areaText = Initializer.Properties.Resources.EntireNetwork;
                    break;
                case Scan.AreaType.ActiveDirectory:
                    areaText = Initializer.Properties.Resources.CurrentDomain;
                    break;
                case Scan.AreaType.Network:
                    areaText = Initializer.Properties.Resources.Domain + " " + def.param;
                    break;
                case Scan.AreaType.IPRange:
                    areaText = Initializer.Properties.Resources.IPRange + " " + def.param;
                    break;
                case Scan.AreaType.ComputersList:
                    parts = def.param.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length > 0)
                    {
                        areaText = Initializer.Properties.Resources.ComputersList + " " + parts[0];
                        if (parts.Length > 1)
                            areaText += ", " + parts[1];
                        if (parts.Length > 2)
                            areaText += ", " + parts[2];
                        if (parts.Length > 3)
                            areaText += " ...";
                    }
                    break;
            }
            return areaText;
        }

        #endregion

        #endregion

        #endregion

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the designer's component container along with the form.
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
        /// Designer-generated layout. The Pages.AddRange order sets the wizard's page order: start,
        /// risk scan, auto discovery, power users, user groups, database and finish. The save
        /// worker is set up to report progress and accept cancellation, and all four help links
        /// share one handler.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuickStart));
            this.saveOptionsWorker = new System.ComponentModel.BackgroundWorker();
            this.wizard1 = new CommonUtils.Wizard.Wizard();
            this.wpStart = new CommonUtils.Wizard.WizardPage();
            this.label22 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.wpDatabase = new CommonUtils.Wizard.WizardPage();
            this.llConfigureDatabase = new System.Windows.Forms.LinkLabel();
            this.lblDatabaseName = new System.Windows.Forms.Label();
            this.lblSqlInstanceName = new System.Windows.Forms.Label();
            this.rbDoNotConfigureDatabase = new System.Windows.Forms.RadioButton();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.rbSqlServerNotInstalled = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.rbSqlServerInstalled = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.tellMeMore4 = new System.Windows.Forms.LinkLabel();
            this.label20 = new System.Windows.Forms.Label();
            this.wpFinish = new CommonUtils.Wizard.WizardPage();
            this.pnlProgress = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tbMessages = new System.Windows.Forms.TextBox();
            this.pbOperationProgress = new System.Windows.Forms.ProgressBar();
            this.pnlFinish = new System.Windows.Forms.Panel();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.wpUsersGroups = new CommonUtils.Wizard.WizardPage();
            this.tellMeMore3 = new System.Windows.Forms.LinkLabel();
            this.lblDefaultProtectionPolicy3 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.llSelectUserGroups = new System.Windows.Forms.LinkLabel();
            this.label18 = new System.Windows.Forms.Label();
            this.cbConfigureUserGroups = new System.Windows.Forms.CheckBox();
            this.wpPowerUsers = new CommonUtils.Wizard.WizardPage();
            this.label19 = new System.Windows.Forms.Label();
            this.lblPowerUsers = new System.Windows.Forms.Label();
            this.llPowerUsers = new System.Windows.Forms.LinkLabel();
            this.tellMeMore2 = new System.Windows.Forms.LinkLabel();
            this.lblDefaultProtectionPolicy2 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.cbSetEndPointSecurityPowerUsers = new System.Windows.Forms.CheckBox();
            this.wpAutoDiscovery = new CommonUtils.Wizard.WizardPage();
            this.llAutoDiscoverySettings = new System.Windows.Forms.LinkLabel();
            this.lblDefaultProtectionPolicy1 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lblLogonUser = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.cbProtectDiscoveredComputers = new System.Windows.Forms.CheckBox();
            this.tellMeMore1 = new System.Windows.Forms.LinkLabel();
            this.label3 = new System.Windows.Forms.Label();
            this.lblDiscoveryArea = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.cbEnableAutoDiscovery = new System.Windows.Forms.CheckBox();
            this.wpRiskScan = new CommonUtils.Wizard.WizardPage();
            this.lblScanDevices = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.lblScanPorts = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.lblScanArea = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.llScanOptions = new System.Windows.Forms.LinkLabel();
            this.label24 = new System.Windows.Forms.Label();
            this.lblCredentials = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.cbStartRiskScan = new System.Windows.Forms.CheckBox();
            this.wizard1.SuspendLayout();
            this.wpStart.SuspendLayout();
            this.wpDatabase.SuspendLayout();
            this.wpFinish.SuspendLayout();
            this.pnlProgress.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlFinish.SuspendLayout();
            this.wpUsersGroups.SuspendLayout();
            this.wpPowerUsers.SuspendLayout();
            this.wpAutoDiscovery.SuspendLayout();
            this.wpRiskScan.SuspendLayout();
            this.SuspendLayout();
            // 
            // saveOptionsWorker
            // 
            this.saveOptionsWorker.WorkerReportsProgress = true;
            this.saveOptionsWorker.WorkerSupportsCancellation = true;
            this.saveOptionsWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.saveOptionsWorker_DoWork);
            this.saveOptionsWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.saveOptionsWorker_ProgressChanged);
            this.saveOptionsWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.saveOptionsWorker_RunWorkerCompleted);
            // 
            // wizard1
            // 
            this.wizard1.Controls.Add(this.wpFinish);
            this.wizard1.Controls.Add(this.wpDatabase);
            this.wizard1.Controls.Add(this.wpUsersGroups);
            this.wizard1.Controls.Add(this.wpPowerUsers);
            this.wizard1.Controls.Add(this.wpAutoDiscovery);
            this.wizard1.Controls.Add(this.wpRiskScan);
            this.wizard1.Controls.Add(this.wpStart);
            resources.ApplyResources(this.wizard1, "wizard1");
            this.wizard1.Image = Initializer.Properties.Resources.esec;
            this.wizard1.IsExtendedMode = true;
            this.wizard1.Name = "wizard1";
            this.wizard1.NavigationPanelWidth = 170;
            this.wizard1.Pages.AddRange(new CommonUtils.Wizard.WizardPage[] {
            this.wpStart,
            this.wpRiskScan,
            this.wpAutoDiscovery,
            this.wpPowerUsers,
            this.wpUsersGroups,
            this.wpDatabase,
            this.wpFinish});
            this.wizard1.SelectedTitleColor = System.Drawing.Color.RoyalBlue;
            // 
            // wpStart
            // 
            this.wpStart.Controls.Add(this.label22);
            this.wpStart.Controls.Add(this.label23);
            resources.ApplyResources(this.wpStart, "wpStart");
            this.wpStart.IsFinishPage = false;
            this.wpStart.Name = "wpStart";
            this.wpStart.Wizard = null;
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // wpDatabase
            // 
            this.wpDatabase.Controls.Add(this.llConfigureDatabase);
            this.wpDatabase.Controls.Add(this.lblDatabaseName);
            this.wpDatabase.Controls.Add(this.lblSqlInstanceName);
            this.wpDatabase.Controls.Add(this.rbDoNotConfigureDatabase);
            this.wpDatabase.Controls.Add(this.label5);
            this.wpDatabase.Controls.Add(this.label4);
            this.wpDatabase.Controls.Add(this.rbSqlServerNotInstalled);
            this.wpDatabase.Controls.Add(this.label2);
            this.wpDatabase.Controls.Add(this.rbSqlServerInstalled);
            this.wpDatabase.Controls.Add(this.label1);
            this.wpDatabase.Controls.Add(this.tellMeMore4);
            this.wpDatabase.Controls.Add(this.label20);
            resources.ApplyResources(this.wpDatabase, "wpDatabase");
            this.wpDatabase.IsFinishPage = false;
            this.wpDatabase.Name = "wpDatabase";
            this.wpDatabase.Wizard = null;
            this.wpDatabase.ValidatingContent += new System.ComponentModel.CancelEventHandler(this.wpDatabase_ValidatingContent);
            // 
            // llConfigureDatabase
            // 
            resources.ApplyResources(this.llConfigureDatabase, "llConfigureDatabase");
            this.llConfigureDatabase.LinkColor = System.Drawing.Color.RoyalBlue;
            this.llConfigureDatabase.Name = "llConfigureDatabase";
            this.llConfigureDatabase.TabStop = true;
            this.llConfigureDatabase.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llConfigureDatabase_LinkClicked);
            // 
            // lblDatabaseName
            // 
            resources.ApplyResources(this.lblDatabaseName, "lblDatabaseName");
            this.lblDatabaseName.Name = "lblDatabaseName";
            // 
            // lblSqlInstanceName
            // 
            resources.ApplyResources(this.lblSqlInstanceName, "lblSqlInstanceName");
            this.lblSqlInstanceName.Name = "lblSqlInstanceName";
            // 
            // rbDoNotConfigureDatabase
            // 
            resources.ApplyResources(this.rbDoNotConfigureDatabase, "rbDoNotConfigureDatabase");
            this.rbDoNotConfigureDatabase.Name = "rbDoNotConfigureDatabase";
            this.rbDoNotConfigureDatabase.TabStop = true;
            this.rbDoNotConfigureDatabase.UseVisualStyleBackColor = true;
            this.rbDoNotConfigureDatabase.CheckedChanged += new System.EventHandler(this.rbDoNotConfigureDatabase_CheckedChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // rbSqlServerNotInstalled
            // 
            resources.ApplyResources(this.rbSqlServerNotInstalled, "rbSqlServerNotInstalled");
            this.rbSqlServerNotInstalled.Name = "rbSqlServerNotInstalled";
            this.rbSqlServerNotInstalled.TabStop = true;
            this.rbSqlServerNotInstalled.UseVisualStyleBackColor = true;
            this.rbSqlServerNotInstalled.CheckedChanged += new System.EventHandler(this.rbSqlServerNotInstalled_CheckedChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // rbSqlServerInstalled
            // 
            resources.ApplyResources(this.rbSqlServerInstalled, "rbSqlServerInstalled");
            this.rbSqlServerInstalled.Name = "rbSqlServerInstalled";
            this.rbSqlServerInstalled.TabStop = true;
            this.rbSqlServerInstalled.UseVisualStyleBackColor = true;
            this.rbSqlServerInstalled.CheckedChanged += new System.EventHandler(this.rbSqlServerInstalled_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tellMeMore4
            // 
            resources.ApplyResources(this.tellMeMore4, "tellMeMore4");
            this.tellMeMore4.LinkColor = System.Drawing.Color.RoyalBlue;
            this.tellMeMore4.Name = "tellMeMore4";
            this.tellMeMore4.TabStop = true;
            this.tellMeMore4.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.tellMeMore1_LinkClicked);
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // wpFinish
            // 
            this.wpFinish.CanClickTitle = false;
            this.wpFinish.Controls.Add(this.pnlProgress);
            this.wpFinish.Controls.Add(this.pnlFinish);
            resources.ApplyResources(this.wpFinish, "wpFinish");
            this.wpFinish.IsFinishPage = false;
            this.wpFinish.Name = "wpFinish";
            this.wpFinish.Wizard = null;
            this.wpFinish.ShowFromBack += new System.EventHandler(this.wpFinish_ShowFromBack);
            this.wpFinish.ShowFromNext += new System.EventHandler(this.wpFinish_ShowFromNext);
            // 
            // pnlProgress
            // 
            this.pnlProgress.Controls.Add(this.panel1);
            this.pnlProgress.Controls.Add(this.pbOperationProgress);
            resources.ApplyResources(this.pnlProgress, "pnlProgress");
            this.pnlProgress.Name = "pnlProgress";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.tbMessages);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // tbMessages
            // 
            this.tbMessages.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.tbMessages, "tbMessages");
            this.tbMessages.Name = "tbMessages";
            this.tbMessages.ReadOnly = true;
            this.tbMessages.TabStop = false;
            // 
            // pbOperationProgress
            // 
            resources.ApplyResources(this.pbOperationProgress, "pbOperationProgress");
            this.pbOperationProgress.Name = "pbOperationProgress";
            // 
            // pnlFinish
            // 
            this.pnlFinish.Controls.Add(this.label15);
            this.pnlFinish.Controls.Add(this.label14);
            this.pnlFinish.Controls.Add(this.label13);
            this.pnlFinish.Controls.Add(this.label12);
            this.pnlFinish.Controls.Add(this.label11);
            this.pnlFinish.Controls.Add(this.label10);
            this.pnlFinish.Controls.Add(this.label9);
            resources.ApplyResources(this.pnlFinish, "pnlFinish");
            this.pnlFinish.Name = "pnlFinish";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // wpUsersGroups
            // 
            this.wpUsersGroups.Controls.Add(this.tellMeMore3);
            this.wpUsersGroups.Controls.Add(this.lblDefaultProtectionPolicy3);
            this.wpUsersGroups.Controls.Add(this.label8);
            this.wpUsersGroups.Controls.Add(this.llSelectUserGroups);
            this.wpUsersGroups.Controls.Add(this.label18);
            this.wpUsersGroups.Controls.Add(this.cbConfigureUserGroups);
            resources.ApplyResources(this.wpUsersGroups, "wpUsersGroups");
            this.wpUsersGroups.IsFinishPage = false;
            this.wpUsersGroups.Name = "wpUsersGroups";
            this.wpUsersGroups.Wizard = null;
            // 
            // tellMeMore3
            // 
            resources.ApplyResources(this.tellMeMore3, "tellMeMore3");
            this.tellMeMore3.LinkColor = System.Drawing.Color.RoyalBlue;
            this.tellMeMore3.Name = "tellMeMore3";
            this.tellMeMore3.TabStop = true;
            this.tellMeMore3.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.tellMeMore1_LinkClicked);
            // 
            // lblDefaultProtectionPolicy3
            // 
            resources.ApplyResources(this.lblDefaultProtectionPolicy3, "lblDefaultProtectionPolicy3");
            this.lblDefaultProtectionPolicy3.Name = "lblDefaultProtectionPolicy3";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // llSelectUserGroups
            // 
            resources.ApplyResources(this.llSelectUserGroups, "llSelectUserGroups");
            this.llSelectUserGroups.LinkColor = System.Drawing.Color.RoyalBlue;
            this.llSelectUserGroups.Name = "llSelectUserGroups";
            this.llSelectUserGroups.TabStop = true;
            this.llSelectUserGroups.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llSelectUserGroups_LinkClicked);
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // cbConfigureUserGroups
            // 
            resources.ApplyResources(this.cbConfigureUserGroups, "cbConfigureUserGroups");
            this.cbConfigureUserGroups.Name = "cbConfigureUserGroups";
            this.cbConfigureUserGroups.UseVisualStyleBackColor = true;
            // 
            // wpPowerUsers
            // 
            this.wpPowerUsers.Controls.Add(this.label19);
            this.wpPowerUsers.Controls.Add(this.lblPowerUsers);
            this.wpPowerUsers.Controls.Add(this.llPowerUsers);
            this.wpPowerUsers.Controls.Add(this.tellMeMore2);
            this.wpPowerUsers.Controls.Add(this.lblDefaultProtectionPolicy2);
            this.wpPowerUsers.Controls.Add(this.label6);
            this.wpPowerUsers.Controls.Add(this.label17);
            this.wpPowerUsers.Controls.Add(this.cbSetEndPointSecurityPowerUsers);
            resources.ApplyResources(this.wpPowerUsers, "wpPowerUsers");
            this.wpPowerUsers.IsFinishPage = false;
            this.wpPowerUsers.Name = "wpPowerUsers";
            this.wpPowerUsers.Wizard = null;
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // lblPowerUsers
            // 
            this.lblPowerUsers.AutoEllipsis = true;
            resources.ApplyResources(this.lblPowerUsers, "lblPowerUsers");
            this.lblPowerUsers.Name = "lblPowerUsers";
            // 
            // llPowerUsers
            // 
            resources.ApplyResources(this.llPowerUsers, "llPowerUsers");
            this.llPowerUsers.LinkColor = System.Drawing.Color.RoyalBlue;
            this.llPowerUsers.Name = "llPowerUsers";
            this.llPowerUsers.TabStop = true;
            this.llPowerUsers.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llPowerUsers_LinkClicked);
            // 
            // tellMeMore2
            // 
            resources.ApplyResources(this.tellMeMore2, "tellMeMore2");
            this.tellMeMore2.LinkColor = System.Drawing.Color.RoyalBlue;
            this.tellMeMore2.Name = "tellMeMore2";
            this.tellMeMore2.TabStop = true;
            this.tellMeMore2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.tellMeMore1_LinkClicked);
            // 
            // lblDefaultProtectionPolicy2
            // 
            resources.ApplyResources(this.lblDefaultProtectionPolicy2, "lblDefaultProtectionPolicy2");
            this.lblDefaultProtectionPolicy2.Name = "lblDefaultProtectionPolicy2";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // cbSetEndPointSecurityPowerUsers
            // 
            resources.ApplyResources(this.cbSetEndPointSecurityPowerUsers, "cbSetEndPointSecurityPowerUsers");
            this.cbSetEndPointSecurityPowerUsers.Name = "cbSetEndPointSecurityPowerUsers";
            this.cbSetEndPointSecurityPowerUsers.UseVisualStyleBackColor = true;
            // 
            // wpAutoDiscovery
            // 
            this.wpAutoDiscovery.Controls.Add(this.llAutoDiscoverySettings);
            this.wpAutoDiscovery.Controls.Add(this.lblDefaultProtectionPolicy1);
            this.wpAutoDiscovery.Controls.Add(this.label7);
            this.wpAutoDiscovery.Controls.Add(this.lblLogonUser);
            this.wpAutoDiscovery.Controls.Add(this.label21);
            this.wpAutoDiscovery.Controls.Add(this.cbProtectDiscoveredComputers);
            this.wpAutoDiscovery.Controls.Add(this.tellMeMore1);
            this.wpAutoDiscovery.Controls.Add(this.label3);
            this.wpAutoDiscovery.Controls.Add(this.lblDiscoveryArea);
            this.wpAutoDiscovery.Controls.Add(this.label16);
            this.wpAutoDiscovery.Controls.Add(this.cbEnableAutoDiscovery);
            resources.ApplyResources(this.wpAutoDiscovery, "wpAutoDiscovery");
            this.wpAutoDiscovery.IsFinishPage = false;
            this.wpAutoDiscovery.Name = "wpAutoDiscovery";
            this.wpAutoDiscovery.Wizard = null;
            // 
            // llAutoDiscoverySettings
            // 
            resources.ApplyResources(this.llAutoDiscoverySettings, "llAutoDiscoverySettings");
            this.llAutoDiscoverySettings.LinkColor = System.Drawing.Color.RoyalBlue;
            this.llAutoDiscoverySettings.Name = "llAutoDiscoverySettings";
            this.llAutoDiscoverySettings.TabStop = true;
            this.llAutoDiscoverySettings.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llAutoDiscoverySettings_LinkClicked);
            // 
            // lblDefaultProtectionPolicy1
            // 
            resources.ApplyResources(this.lblDefaultProtectionPolicy1, "lblDefaultProtectionPolicy1");
            this.lblDefaultProtectionPolicy1.Name = "lblDefaultProtectionPolicy1";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // lblLogonUser
            // 
            resources.ApplyResources(this.lblLogonUser, "lblLogonUser");
            this.lblLogonUser.Name = "lblLogonUser";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // cbProtectDiscoveredComputers
            // 
            resources.ApplyResources(this.cbProtectDiscoveredComputers, "cbProtectDiscoveredComputers");
            this.cbProtectDiscoveredComputers.Checked = true;
            this.cbProtectDiscoveredComputers.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbProtectDiscoveredComputers.Name = "cbProtectDiscoveredComputers";
            this.cbProtectDiscoveredComputers.UseVisualStyleBackColor = true;
            this.cbProtectDiscoveredComputers.CheckedChanged += new System.EventHandler(this.cbProtectDiscoveredComputers_CheckedChanged);
            // 
            // tellMeMore1
            // 
            resources.ApplyResources(this.tellMeMore1, "tellMeMore1");
            this.tellMeMore1.LinkColor = System.Drawing.Color.RoyalBlue;
            this.tellMeMore1.Name = "tellMeMore1";
            this.tellMeMore1.TabStop = true;
            this.tellMeMore1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.tellMeMore1_LinkClicked);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // lblDiscoveryArea
            // 
            resources.ApplyResources(this.lblDiscoveryArea, "lblDiscoveryArea");
            this.lblDiscoveryArea.Name = "lblDiscoveryArea";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // cbEnableAutoDiscovery
            // 
            resources.ApplyResources(this.cbEnableAutoDiscovery, "cbEnableAutoDiscovery");
            this.cbEnableAutoDiscovery.Checked = true;
            this.cbEnableAutoDiscovery.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbEnableAutoDiscovery.Name = "cbEnableAutoDiscovery";
            this.cbEnableAutoDiscovery.UseVisualStyleBackColor = true;
            this.cbEnableAutoDiscovery.CheckedChanged += new System.EventHandler(this.cbEnableAutoDiscovery_CheckedChanged);
            // 
            // wpRiskScan
            // 
            this.wpRiskScan.Controls.Add(this.lblScanDevices);
            this.wpRiskScan.Controls.Add(this.label29);
            this.wpRiskScan.Controls.Add(this.lblScanPorts);
            this.wpRiskScan.Controls.Add(this.label28);
            this.wpRiskScan.Controls.Add(this.lblScanArea);
            this.wpRiskScan.Controls.Add(this.label25);
            this.wpRiskScan.Controls.Add(this.llScanOptions);
            this.wpRiskScan.Controls.Add(this.label24);
            this.wpRiskScan.Controls.Add(this.lblCredentials);
            this.wpRiskScan.Controls.Add(this.label26);
            this.wpRiskScan.Controls.Add(this.cbStartRiskScan);
            resources.ApplyResources(this.wpRiskScan, "wpRiskScan");
            this.wpRiskScan.IsFinishPage = false;
            this.wpRiskScan.Name = "wpRiskScan";
            this.wpRiskScan.Wizard = null;
            // 
            // lblScanDevices
            // 
            this.lblScanDevices.AutoEllipsis = true;
            resources.ApplyResources(this.lblScanDevices, "lblScanDevices");
            this.lblScanDevices.Name = "lblScanDevices";
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.Name = "label29";
            // 
            // lblScanPorts
            // 
            this.lblScanPorts.AutoEllipsis = true;
            resources.ApplyResources(this.lblScanPorts, "lblScanPorts");
            this.lblScanPorts.Name = "lblScanPorts";
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            // 
            // lblScanArea
            // 
            this.lblScanArea.AutoEllipsis = true;
            resources.ApplyResources(this.lblScanArea, "lblScanArea");
            this.lblScanArea.Name = "lblScanArea";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // llScanOptions
            // 
            resources.ApplyResources(this.llScanOptions, "llScanOptions");
            this.llScanOptions.LinkColor = System.Drawing.Color.RoyalBlue;
            this.llScanOptions.Name = "llScanOptions";
            this.llScanOptions.TabStop = true;
            this.llScanOptions.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llScanOptions_LinkClicked);
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // lblCredentials
            // 
            resources.ApplyResources(this.lblCredentials, "lblCredentials");
            this.lblCredentials.Name = "lblCredentials";
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            // 
            // cbStartRiskScan
            // 
            resources.ApplyResources(this.cbStartRiskScan, "cbStartRiskScan");
            this.cbStartRiskScan.Checked = true;
            this.cbStartRiskScan.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbStartRiskScan.Name = "cbStartRiskScan";
            this.cbStartRiskScan.UseVisualStyleBackColor = true;
            // 
            // QuickStart
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.wizard1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QuickStart";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.QuickStart_FormClosing);
            this.Load += new System.EventHandler(this.QuickStart_Load);
            this.wizard1.ResumeLayout(false);
            this.wpStart.ResumeLayout(false);
            this.wpDatabase.ResumeLayout(false);
            this.wpDatabase.PerformLayout();
            this.wpFinish.ResumeLayout(false);
            this.pnlProgress.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.pnlFinish.ResumeLayout(false);
            this.wpUsersGroups.ResumeLayout(false);
            this.wpUsersGroups.PerformLayout();
            this.wpPowerUsers.ResumeLayout(false);
            this.wpPowerUsers.PerformLayout();
            this.wpAutoDiscovery.ResumeLayout(false);
            this.wpAutoDiscovery.PerformLayout();
            this.wpRiskScan.ResumeLayout(false);
            this.wpRiskScan.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
