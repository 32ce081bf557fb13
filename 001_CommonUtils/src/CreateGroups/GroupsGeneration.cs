using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Windows.Forms;

using ESECCrmi;
using LandetroLogging;

namespace CreateGroups
{
    /// <summary>
    /// Windows user groups for protection policies: for each policy, a group whose members get full
    /// access and one whose members get read-only access to the policy's controlled device
    /// categories. The dialog lists the groups to create; GenerateGroups creates the local groups
    /// and adds them to the policies' permissions. Started from the quick start wizard, OK only
    /// keeps the choice and the wizard generates the groups when it finishes.
    /// </summary>
    public class GroupsGeneration : Form
    {
        #region Unmanaged code interop

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct LOCALGROUP_INFO_1
        {
            public string lgrpi1_name;
            public string lgrpi1_comment;
        }

        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int NetLocalGroupAdd(string servername, int level, ref LOCALGROUP_INFO_1 buf, out int parm_err);

        private const int NERR_Success = 0;
        private const int NERR_GroupExists = 2223;
        private const int ERROR_ALIAS_EXISTS = 1379;

        #endregion

        #region Constants

        private const string FullAccessSuffix = " - Full Access";
        private const string ReadOnlySuffix = " - Read Only";
        private const string GroupsNotCreated = "The user groups could not be created: {0}";
        private const string NotAvailable = "creating Windows groups is not available on this computer ({0})";

        #endregion

        #region Nested types

        /// <summary>
        /// One group to create: its name, its policy and the access it grants.
        /// </summary>
        private class GroupEntry
        {
            public string Name;
            public string PolicyName;
            public string PolicyGuid;
            public bool WriteAccess;
            public bool Selected = true;

            public override string ToString()
            {
                return Name;
            }
        }

        #endregion

        #region Fields

        private string[] defaultPolicies = new string[0];
        private Policies policies;
        private bool startedFromQuickStartWizard = false;
        private readonly List<GroupEntry> groups = new List<GroupEntry>();
        private string lastError = String.Empty;

        private Label lblDescription;
        private CheckedListBox clbGroups;
        private Button btnOK;
        private Button btnCancel;

        #endregion

        #region Constructor

        public GroupsGeneration()
        {
            InitializeComponent();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Names of the policies the groups are made for.
        /// </summary>
        public string[] DefaultPolicies
        {
            get { return defaultPolicies; }
            set { defaultPolicies = value ?? new string[0]; }
        }

        /// <summary>
        /// The policy list the policies' GUIDs are looked up in.
        /// </summary>
        public Policies Policies
        {
            get { return policies; }
            set { policies = value; }
        }

        public bool StartedFromQuickStartWizard
        {
            get { return startedFromQuickStartWizard; }
            set { startedFromQuickStartWizard = value; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Builds the list of groups of the default policies, all selected.
        /// </summary>
        public void LoadUserGroups()
        {
            groups.Clear();
            if (policies == null)
                policies = new Policies();

            foreach (string policyName in defaultPolicies)
            {
                if (String.IsNullOrEmpty(policyName) || !policies.MoveToPolicy(policyName))
                {
                    LANDETROLog.LogWarning("GroupsGeneration: policy {0} not found", policyName);
                    continue;
                }
                string policyGuid = policies.GetProperty("policyGUID");
                string baseName = GroupName(policyName);

                groups.Add(new GroupEntry { Name = baseName + FullAccessSuffix, PolicyName = policyName, PolicyGuid = policyGuid, WriteAccess = true });
                groups.Add(new GroupEntry { Name = baseName + ReadOnlySuffix, PolicyName = policyName, PolicyGuid = policyGuid, WriteAccess = false });
            }

            clbGroups.Items.Clear();
            foreach (GroupEntry group in groups)
                clbGroups.Items.Add(group, group.Selected);
        }

        /// <summary>
        /// Creates the selected groups as local Windows groups and adds each created group to its
        /// policy's permissions.
        /// </summary>
        /// <returns>False when a group could not be created or added.</returns>
        public bool GenerateGroups()
        {
            bool ok = true;
            lastError = String.Empty;

            foreach (GroupEntry group in groups)
            {
                if (!group.Selected)
                    continue;
                try
                {
                    string account = CreateLocalGroup(group);
                    string sid = new NTAccount(account).Translate(typeof(SecurityIdentifier)).Value;
                    AddToPolicy(group, account, sid);
                    LANDETROLog.LogInfo("GroupsGeneration: group {0} created for policy {1}", account, group.PolicyName);
                }
                catch (Exception ex)
                {
                    ok = false;
                    lastError = ex is DllNotFoundException || ex is EntryPointNotFoundException
                        ? String.Format(NotAvailable, ex.Message)
                        : ex.Message;
                    LANDETROLog.LogError("GroupsGeneration: group {0} not created: {1}", group.Name, lastError);
                }
            }

            return ok;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The policy name without the characters Windows group names cannot hold.
        /// </summary>
        private static string GroupName(string policyName)
        {
            foreach (char c in "\"/\\[]:|<>+=;,?*@")
                policyName = policyName.Replace(c, '_');
            return policyName;
        }

        /// <returns>The account name (computer\group) of the created or existing group.</returns>
        private static string CreateLocalGroup(GroupEntry group)
        {
            LOCALGROUP_INFO_1 info = new LOCALGROUP_INFO_1();
            info.lgrpi1_name = group.Name;
            info.lgrpi1_comment = group.PolicyName + (group.WriteAccess ? FullAccessSuffix : ReadOnlySuffix);
            int parmErr;
            int result = NetLocalGroupAdd(null, 1, ref info, out parmErr);
            if (result != NERR_Success && result != NERR_GroupExists && result != ERROR_ALIAS_EXISTS)
                throw new System.ComponentModel.Win32Exception(result);
            return Environment.MachineName + "\\" + group.Name;
        }

        /// <summary>
        /// Grants the group read (and write) access to every controlled device category of its policy.
        /// </summary>
        private static void AddToPolicy(GroupEntry group, string account, string sid)
        {
            PolicySettings policySettings = new PolicySettings(group.PolicyGuid);
            policySettings.Begin();
            try
            {
                if (!policySettings.AddNewUser(account))
                {
                    policySettings.Cancel();
                    return;
                }
                policySettings.SetUserProperty("isGroup", "1");
                policySettings.SetUserProperty("sid", sid);
                policySettings.SetUserProperty("description", group.Name);

                string controlledDeviceCategories = String.Empty;
                if (policySettings.SelectNode("ControlledDeviceCategories"))
                    controlledDeviceCategories = policySettings.GetNodeProperty("deviceCategory") ?? String.Empty;

                for (int i = 0; i < controlledDeviceCategories.Length; i++)
                {
                    policySettings.AddNewUserDeviceCategory(i.ToString());
                    policySettings.SetUserDeviceCategoryProperty("priority", i.ToString());
                    policySettings.SetUserDeviceCategoryProperty("readAccess", "1");
                    policySettings.SetUserDeviceCategoryProperty("writeAccess", group.WriteAccess ? "1" : "0");
                }
                policySettings.Commit();
            }
            catch
            {
                policySettings.Cancel();
                throw;
            }
        }

        private void GroupsGeneration_Load(object sender, EventArgs e)
        {
            LoadUserGroups();
        }

        private void clbGroups_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            ((GroupEntry)clbGroups.Items[e.Index]).Selected = e.NewValue == CheckState.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!startedFromQuickStartWizard && !GenerateGroups())
            {
                CommonUtils.MsgBox.Show(this, String.Format(GroupsNotCreated, lastError), MessageBoxButtons.OK, MessageBoxIcon.Error);
                DialogResult = DialogResult.Cancel;
                return;
            }
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.lblDescription = new Label();
            this.clbGroups = new CheckedListBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.lblDescription.Location = new Point(12, 9);
            this.lblDescription.Size = new Size(360, 30);
            this.lblDescription.Text = "Select the user groups to create. Members of a group get its access to the devices the protection policy controls.";

            this.clbGroups.Location = new Point(12, 45);
            this.clbGroups.Size = new Size(360, 154);
            this.clbGroups.CheckOnClick = true;
            this.clbGroups.Name = "clbGroups";
            this.clbGroups.ItemCheck += new ItemCheckEventHandler(this.clbGroups_ItemCheck);

            this.btnOK.Location = new Point(216, 210);
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.btnCancel.Location = new Point(297, 210);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(384, 245);
            this.Controls.AddRange(new Control[] { this.lblDescription, this.clbGroups, this.btnOK, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "User groups";
            this.Load += new EventHandler(this.GroupsGeneration_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
