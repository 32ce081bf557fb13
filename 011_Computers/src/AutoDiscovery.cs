using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using CommonUtils;
using ESECCrmi.Settings;

namespace Computers
{
    /// <summary>
    /// The automatic discovery and protection settings (AutoProtectSettings): discovery on or off,
    /// its area and interval, the policy that protects discovered computers, whether they are
    /// protected automatically, alerts, and the logon used to deploy to them. With WorkInMemory
    /// the dialog only changes the object it was given (the quick start wizard saves it later);
    /// otherwise OK writes the settings file.
    /// </summary>
    public class AutoDiscovery : System.Windows.Forms.Form
    {
        #region Fields

        private const string DummyPassword = "<DummyPassword>";

        private AutoProtectSettings settings;
        private DiscoveryStatusHelper currentStatus;
        private bool workInMemory;

        // policy guids in the order of the combo box
        private List<string> policyGuids = new List<string>();

        #endregion

        #region Constructor

        /// <param name="settings">The settings shown and changed.</param>
        /// <param name="currentStatus">The discovery state the page keeps from the service's events.</param>
        public AutoDiscovery(AutoProtectSettings settings, ref DiscoveryStatusHelper currentStatus)
        {
            InitializeComponent();
            this.settings = settings;
            this.currentStatus = currentStatus;
        }

        #endregion

        #region Properties

        /// <summary>
        /// True: OK changes only the settings object in memory, without the settings file.
        /// </summary>
        public bool WorkInMemory { set { workInMemory = value; } }

        #endregion

        #region Event Handlers

        private void AutoDiscovery_Load(object sender, EventArgs e)
        {
            if (!this.workInMemory)
            {
                // read-only pass: the file is read again and released
                this.settings.Begin();
                this.settings.Cancel();
            }

            this.cbAutoDiscovery.Checked = this.settings.GetProperty("AutoDiscovery") == "1";
            this.cbAutoDeploy.Checked = this.settings.GetProperty("AutoDeploy") == "1";
            this.cbSendAlert.Checked = this.settings.GetProperty("SendAlert") == "1";

            switch (this.settings.GetProperty("DiscoveryArea"))
            {
                case "1":
                    this.rbDomains.Checked = true;
                    break;
                case "2":
                    this.rbNetwork.Checked = true;
                    break;
                default:
                    this.rbCurrentDomain.Checked = true;
                    break;
            }
            this.edDomains.Text = this.settings.GetProperty("DiscoveryDomains");

            int interval;
            if (int.TryParse(this.settings.GetProperty("ScheduleInterval"), out interval) &&
                interval >= this.numInterval.Minimum && interval <= this.numInterval.Maximum)
            {
                this.numInterval.Value = interval;
            }

            this.LoadPolicies(this.settings.GetProperty("DefaultPolicy"));

            bool inherit = this.settings.GetProperty("InheritLogon") != "0";
            this.rbInherit.Checked = inherit;
            this.rbSpecified.Checked = !inherit;
            this.edUserName.Text = this.settings.GetProperty("LogonUser");
            if (this.settings.GetProperty("LogonPassword") != "")
            {
                this.edPassword.Text = DummyPassword;
            }

            ESECCrmi.Branding branding = new ESECCrmi.Branding();
            this.rbInherit.Text = this.rbInherit.Text.Replace("[PRODUCT_NAME]", branding.GetProperty("ProductNameShort"));

            bool running = this.settings.GetProperty("DiscoveryRunning") == "1" &&
                this.currentStatus.status != OpCommon.DiscoveryStatus.dstStopped &&
                this.currentStatus.status != OpCommon.DiscoveryStatus.dstAborted;
            this.lblStatus.Text = running ? "A discovery is running." : "No discovery is running.";

            this.ToggleControls(null, null);
        }

        private void LoadPolicies(string defaultPolicy)
        {
            this.cbPolicy.Items.Clear();
            this.policyGuids.Clear();
            ESECCrmi.Policies policies = new ESECCrmi.Policies();
            bool moveNext = policies.MoveFirstPolicy();
            while (moveNext)
            {
                string guid = policies.GetProperty("policyGUID");
                this.cbPolicy.Items.Add(policies.GetProperty("policyName"));
                this.policyGuids.Add(guid);
                if (String.Compare(guid, defaultPolicy, true) == 0)
                {
                    this.cbPolicy.SelectedIndex = this.cbPolicy.Items.Count - 1;
                }
                moveNext = policies.MoveNextPolicy();
            }
            if (this.cbPolicy.SelectedIndex < 0 && this.cbPolicy.Items.Count > 0)
            {
                this.cbPolicy.SelectedIndex = 0;
            }
        }

        private void ToggleControls(object sender, EventArgs e)
        {
            bool discovery = this.cbAutoDiscovery.Checked;
            this.gbArea.Enabled = discovery;
            this.numInterval.Enabled = discovery;
            this.cbAutoDeploy.Enabled = discovery;
            this.cbSendAlert.Enabled = discovery;
            this.edDomains.Enabled = discovery && this.rbDomains.Checked;
            this.edUserName.Enabled = this.rbSpecified.Checked;
            this.edPassword.Enabled = this.rbSpecified.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (this.rbSpecified.Checked && this.edUserName.Text.Trim() == "")
            {
                MsgBox.Show(global::Computers.Properties.Resources.CredentialsUserNameRequired, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            if (!this.workInMemory)
            {
                this.settings.Begin();
            }
            this.settings.SetProperty("AutoDiscovery", this.cbAutoDiscovery.Checked ? "1" : "0");
            this.settings.SetProperty("AutoDeploy", this.cbAutoDeploy.Checked ? "1" : "0");
            this.settings.SetProperty("SendAlert", this.cbSendAlert.Checked ? "1" : "0");
            this.settings.SetProperty("DiscoveryArea", this.rbDomains.Checked ? "1" : (this.rbNetwork.Checked ? "2" : "0"));
            this.settings.SetProperty("DiscoveryDomains", this.edDomains.Text.Trim().Replace(',', ';'));
            this.settings.SetProperty("ScheduleInterval", ((int)this.numInterval.Value).ToString(CultureInfo.InvariantCulture));
            if (this.cbPolicy.SelectedIndex >= 0)
            {
                this.settings.SetProperty("DefaultPolicy", this.policyGuids[this.cbPolicy.SelectedIndex]);
            }
            this.settings.SetProperty("InheritLogon", this.rbInherit.Checked ? "1" : "0");
            if (this.rbSpecified.Checked)
            {
                this.settings.SetProperty("LogonUser", this.edUserName.Text.Trim());
                if (this.edPassword.Text != DummyPassword)
                {
                    string encryptedPassword = "";
                    if (this.edPassword.Text != "")
                    {
                        encryptedPassword = new ESECCrmi.StockEx().SetData(this.edPassword.Text,
                            "<PASSPHRASE_PLACEHOLDER>",
                            "<SALT_PLACEHOLDER>", "SHA1", 5, "0123456789012345", 256);
                    }
                    this.settings.SetProperty("LogonPassword", encryptedPassword);
                }
            }
            if (!this.workInMemory)
            {
                this.settings.Commit();
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #endregion

        #region Windows Form Designer generated code

        private System.Windows.Forms.CheckBox cbAutoDiscovery;
        private System.Windows.Forms.GroupBox gbArea;
        private System.Windows.Forms.RadioButton rbCurrentDomain;
        private System.Windows.Forms.RadioButton rbDomains;
        private System.Windows.Forms.RadioButton rbNetwork;
        private System.Windows.Forms.TextBox edDomains;
        private System.Windows.Forms.Label lblInterval;
        private System.Windows.Forms.NumericUpDown numInterval;
        private System.Windows.Forms.Label lblPolicy;
        private System.Windows.Forms.ComboBox cbPolicy;
        private System.Windows.Forms.CheckBox cbAutoDeploy;
        private System.Windows.Forms.CheckBox cbSendAlert;
        private System.Windows.Forms.GroupBox gbLogon;
        private System.Windows.Forms.RadioButton rbInherit;
        private System.Windows.Forms.RadioButton rbSpecified;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.TextBox edUserName;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox edPassword;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        private void InitializeComponent()
        {
            this.cbAutoDiscovery = new System.Windows.Forms.CheckBox();
            this.gbArea = new System.Windows.Forms.GroupBox();
            this.rbCurrentDomain = new System.Windows.Forms.RadioButton();
            this.rbDomains = new System.Windows.Forms.RadioButton();
            this.rbNetwork = new System.Windows.Forms.RadioButton();
            this.edDomains = new System.Windows.Forms.TextBox();
            this.lblInterval = new System.Windows.Forms.Label();
            this.numInterval = new System.Windows.Forms.NumericUpDown();
            this.lblPolicy = new System.Windows.Forms.Label();
            this.cbPolicy = new System.Windows.Forms.ComboBox();
            this.cbAutoDeploy = new System.Windows.Forms.CheckBox();
            this.cbSendAlert = new System.Windows.Forms.CheckBox();
            this.gbLogon = new System.Windows.Forms.GroupBox();
            this.rbInherit = new System.Windows.Forms.RadioButton();
            this.rbSpecified = new System.Windows.Forms.RadioButton();
            this.lblUserName = new System.Windows.Forms.Label();
            this.edUserName = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.edPassword = new System.Windows.Forms.TextBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numInterval)).BeginInit();
            this.gbArea.SuspendLayout();
            this.gbLogon.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbAutoDiscovery
            // 
            this.cbAutoDiscovery.AutoSize = true;
            this.cbAutoDiscovery.Location = new System.Drawing.Point(12, 12);
            this.cbAutoDiscovery.Name = "cbAutoDiscovery";
            this.cbAutoDiscovery.TabIndex = 0;
            this.cbAutoDiscovery.Text = "Discover the computers of the network automatically";
            this.cbAutoDiscovery.CheckedChanged += new System.EventHandler(this.ToggleControls);
            // 
            // gbArea
            // 
            this.gbArea.Controls.Add(this.rbCurrentDomain);
            this.gbArea.Controls.Add(this.rbDomains);
            this.gbArea.Controls.Add(this.edDomains);
            this.gbArea.Controls.Add(this.rbNetwork);
            this.gbArea.Location = new System.Drawing.Point(12, 38);
            this.gbArea.Name = "gbArea";
            this.gbArea.Size = new System.Drawing.Size(400, 100);
            this.gbArea.TabIndex = 1;
            this.gbArea.TabStop = false;
            this.gbArea.Text = "Discovery area";
            // 
            // rbCurrentDomain
            // 
            this.rbCurrentDomain.AutoSize = true;
            this.rbCurrentDomain.Location = new System.Drawing.Point(10, 20);
            this.rbCurrentDomain.Name = "rbCurrentDomain";
            this.rbCurrentDomain.TabIndex = 0;
            this.rbCurrentDomain.Text = "The current domain";
            this.rbCurrentDomain.CheckedChanged += new System.EventHandler(this.ToggleControls);
            // 
            // rbDomains
            // 
            this.rbDomains.AutoSize = true;
            this.rbDomains.Location = new System.Drawing.Point(10, 45);
            this.rbDomains.Name = "rbDomains";
            this.rbDomains.TabIndex = 1;
            this.rbDomains.Text = "These domains:";
            this.rbDomains.CheckedChanged += new System.EventHandler(this.ToggleControls);
            // 
            // edDomains
            // 
            this.edDomains.Location = new System.Drawing.Point(130, 43);
            this.edDomains.Name = "edDomains";
            this.edDomains.Size = new System.Drawing.Size(260, 20);
            this.edDomains.TabIndex = 2;
            // 
            // rbNetwork
            // 
            this.rbNetwork.AutoSize = true;
            this.rbNetwork.Location = new System.Drawing.Point(10, 70);
            this.rbNetwork.Name = "rbNetwork";
            this.rbNetwork.TabIndex = 3;
            this.rbNetwork.Text = "The entire network";
            this.rbNetwork.CheckedChanged += new System.EventHandler(this.ToggleControls);
            // 
            // lblInterval
            // 
            this.lblInterval.AutoSize = true;
            this.lblInterval.Location = new System.Drawing.Point(12, 150);
            this.lblInterval.Name = "lblInterval";
            this.lblInterval.Text = "Discover every (hours):";
            // 
            // numInterval
            // 
            this.numInterval.Location = new System.Drawing.Point(180, 148);
            this.numInterval.Maximum = new decimal(new int[] { 720, 0, 0, 0 });
            this.numInterval.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numInterval.Name = "numInterval";
            this.numInterval.Size = new System.Drawing.Size(70, 20);
            this.numInterval.TabIndex = 2;
            this.numInterval.Value = new decimal(new int[] { 24, 0, 0, 0 });
            // 
            // lblPolicy
            // 
            this.lblPolicy.AutoSize = true;
            this.lblPolicy.Location = new System.Drawing.Point(12, 180);
            this.lblPolicy.Name = "lblPolicy";
            this.lblPolicy.Text = "Protect discovered computers with:";
            // 
            // cbPolicy
            // 
            this.cbPolicy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPolicy.Location = new System.Drawing.Point(212, 177);
            this.cbPolicy.Name = "cbPolicy";
            this.cbPolicy.Size = new System.Drawing.Size(200, 21);
            this.cbPolicy.TabIndex = 3;
            // 
            // cbAutoDeploy
            // 
            this.cbAutoDeploy.AutoSize = true;
            this.cbAutoDeploy.Location = new System.Drawing.Point(12, 207);
            this.cbAutoDeploy.Name = "cbAutoDeploy";
            this.cbAutoDeploy.TabIndex = 4;
            this.cbAutoDeploy.Text = "Deploy the agent to discovered computers automatically";
            // 
            // cbSendAlert
            // 
            this.cbSendAlert.AutoSize = true;
            this.cbSendAlert.Location = new System.Drawing.Point(12, 230);
            this.cbSendAlert.Name = "cbSendAlert";
            this.cbSendAlert.TabIndex = 5;
            this.cbSendAlert.Text = "Send an alert when a discovered computer cannot be protected";
            // 
            // gbLogon
            // 
            this.gbLogon.Controls.Add(this.rbInherit);
            this.gbLogon.Controls.Add(this.rbSpecified);
            this.gbLogon.Controls.Add(this.lblUserName);
            this.gbLogon.Controls.Add(this.edUserName);
            this.gbLogon.Controls.Add(this.lblPassword);
            this.gbLogon.Controls.Add(this.edPassword);
            this.gbLogon.Location = new System.Drawing.Point(12, 258);
            this.gbLogon.Name = "gbLogon";
            this.gbLogon.Size = new System.Drawing.Size(400, 125);
            this.gbLogon.TabIndex = 6;
            this.gbLogon.TabStop = false;
            this.gbLogon.Text = "Logon credentials";
            // 
            // rbInherit
            // 
            this.rbInherit.AutoSize = true;
            this.rbInherit.Location = new System.Drawing.Point(10, 20);
            this.rbInherit.Name = "rbInherit";
            this.rbInherit.TabIndex = 0;
            this.rbInherit.Text = "Use the logon of the [PRODUCT_NAME] service";
            this.rbInherit.CheckedChanged += new System.EventHandler(this.ToggleControls);
            // 
            // rbSpecified
            // 
            this.rbSpecified.AutoSize = true;
            this.rbSpecified.Location = new System.Drawing.Point(10, 43);
            this.rbSpecified.Name = "rbSpecified";
            this.rbSpecified.TabIndex = 1;
            this.rbSpecified.Text = "Use this logon:";
            this.rbSpecified.CheckedChanged += new System.EventHandler(this.ToggleControls);
            // 
            // lblUserName
            // 
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new System.Drawing.Point(30, 70);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Text = "User name:";
            // 
            // edUserName
            // 
            this.edUserName.Location = new System.Drawing.Point(130, 67);
            this.edUserName.Name = "edUserName";
            this.edUserName.Size = new System.Drawing.Size(260, 20);
            this.edUserName.TabIndex = 2;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(30, 97);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Text = "Password:";
            // 
            // edPassword
            // 
            this.edPassword.Location = new System.Drawing.Point(130, 94);
            this.edPassword.Name = "edPassword";
            this.edPassword.PasswordChar = '*';
            this.edPassword.Size = new System.Drawing.Size(260, 20);
            this.edPassword.TabIndex = 3;
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(12, 400);
            this.lblStatus.Name = "lblStatus";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(256, 395);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(337, 395);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            // 
            // AutoDiscovery
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(424, 430);
            this.Controls.Add(this.cbAutoDiscovery);
            this.Controls.Add(this.gbArea);
            this.Controls.Add(this.lblInterval);
            this.Controls.Add(this.numInterval);
            this.Controls.Add(this.lblPolicy);
            this.Controls.Add(this.cbPolicy);
            this.Controls.Add(this.cbAutoDeploy);
            this.Controls.Add(this.cbSendAlert);
            this.Controls.Add(this.gbLogon);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AutoDiscovery";
            this.ShowInTaskbar = false;
            this.Text = "Automatic discovery and protection";
            this.Load += new System.EventHandler(this.AutoDiscovery_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numInterval)).EndInit();
            this.gbArea.ResumeLayout(false);
            this.gbArea.PerformLayout();
            this.gbLogon.ResumeLayout(false);
            this.gbLogon.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
