using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ESECCrmi.Settings;
using LandetroLogging;
using StatusGeneral.Properties;

namespace StatusGeneral
{
    /// <summary>
    /// The alerting options: the mail server the service sends its mails through (server, port,
    /// sender, logon) and the mail addresses of the administrators it sends them to (the members of
    /// the esec_administrators group, or the built-in administrator when the group has none).
    /// </summary>
    public class AlertingOptionsDialog : Form
    {
        #region Constants
        /// <summary>
        /// The group whose members get the administrators' mails.
        /// </summary>
        private const string AdministratorsGroup = "esec_administrators";
        /// <summary>
        /// The administrator that gets them when the group has no member.
        /// </summary>
        private const string Administrator = "endpointsecurityadministrator";
        /// <summary>
        /// The SMTP port used when none is set.
        /// </summary>
        private const int DefaultPort = 25;
        #endregion

        #region Constructor
        /// <summary>
        /// Class constructor.
        /// </summary>
        public AlertingOptionsDialog()
        {
            InitializeComponent();
            LoadSettings();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Reads the first mail server and the administrators' addresses.
        /// </summary>
        private void LoadSettings()
        {
            Alerting alerting = new Alerting();
            if (alerting.MoveFirstMailServer() != -1)
            {
                txtServerName.Text = alerting.GetMailServerProperty("ServerName");
                int port;
                numPort.Value = int.TryParse(alerting.GetMailServerProperty("Port"), out port) && port >= numPort.Minimum && port <= numPort.Maximum ? port : DefaultPort;
                txtSenderEmail.Text = alerting.GetMailServerProperty("SenderEmail");
                txtSenderName.Text = alerting.GetMailServerProperty("SenderDisplayName");
                chkLogonRequired.Checked = alerting.GetMailServerProperty("LogonRequired") == "1";
                txtUserName.Text = alerting.GetMailServerProperty("Username");
                txtPassword.Text = alerting.GetMailServerProperty("Password");
            }
            UpdateLogonFields();

            Users users = new Users();
            List<string> administrators = new List<string>();
            Groups groups = new Groups();
            string groupName = groups.GroupExists(AdministratorsGroup, true);
            if (groupName != String.Empty)
            {
                groups.MoveToGroup(groupName, false);
                for (bool next = groups.MoveFirstUser(); next; next = groups.MoveNextUser())
                {
                    if (users.MoveToUser(groups.GetUserId(), false))
                    {
                        administrators.Add(users.GetUserProperty("General", "id"));
                    }
                }
            }
            if (administrators.Count == 0)
            {
                string userName = users.UserExists(Administrator, true);
                if (userName != String.Empty && users.MoveToUser(userName, false))
                {
                    administrators.Add(users.GetUserProperty("General", "id"));
                }
            }
            foreach (string id in administrators)
            {
                users.MoveToUser(id, false);
                int row = gridAdministrators.Rows.Add(users.GetUserProperty("General", "name"), users.GetUserProperty("General", "mail"));
                gridAdministrators.Rows[row].Tag = id;
            }
        }

        /// <summary>
        /// Writes the mail server (none when the server name is empty) and the administrators'
        /// addresses.
        /// </summary>
        private void SaveSettings()
        {
            gridAdministrators.EndEdit();

            AlertingSettings alerting = new AlertingSettings();
            alerting.Begin();
            if (txtServerName.Text.Trim().Length == 0)
            {
                alerting.RemoveMailServers();
            }
            else
            {
                alerting.SetMailServerProperty("ServerName", txtServerName.Text.Trim());
                alerting.SetMailServerProperty("Port", ((int)numPort.Value).ToString());
                alerting.SetMailServerProperty("SenderEmail", txtSenderEmail.Text.Trim());
                alerting.SetMailServerProperty("SenderDisplayName", txtSenderName.Text.Trim());
                alerting.SetMailServerProperty("LogonRequired", chkLogonRequired.Checked ? "1" : "0");
                alerting.SetMailServerProperty("Username", chkLogonRequired.Checked ? txtUserName.Text.Trim() : String.Empty);
                alerting.SetMailServerProperty("Password", chkLogonRequired.Checked ? txtPassword.Text : String.Empty);
            }
            alerting.Commit();

            AlertingUsers users = new AlertingUsers();
            users.Begin();
            foreach (DataGridViewRow row in gridAdministrators.Rows)
            {
                object mail = row.Cells[1].Value;
                users.SetUserMail((string)row.Tag, mail == null ? String.Empty : mail.ToString().Trim());
            }
            users.Commit();
        }

        private void UpdateLogonFields()
        {
            txtUserName.Enabled = chkLogonRequired.Checked;
            txtPassword.Enabled = chkLogonRequired.Checked;
        }
        #endregion

        #region Control events
        private void chkLogonRequired_CheckedChanged(object sender, EventArgs e)
        {
            UpdateLogonFields();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                SaveSettings();
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Error saving the alerting options: " + ex.Message);
                MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Designer
        private System.Windows.Forms.Label lblServerName;
        private System.Windows.Forms.TextBox txtServerName;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.NumericUpDown numPort;
        private System.Windows.Forms.Label lblSenderEmail;
        private System.Windows.Forms.TextBox txtSenderEmail;
        private System.Windows.Forms.Label lblSenderName;
        private System.Windows.Forms.TextBox txtSenderName;
        private System.Windows.Forms.CheckBox chkLogonRequired;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblAdministrators;
        private System.Windows.Forms.DataGridView gridAdministrators;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        private void InitializeComponent()
        {
            this.lblServerName = new System.Windows.Forms.Label();
            this.txtServerName = new System.Windows.Forms.TextBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.numPort = new System.Windows.Forms.NumericUpDown();
            this.lblSenderEmail = new System.Windows.Forms.Label();
            this.txtSenderEmail = new System.Windows.Forms.TextBox();
            this.lblSenderName = new System.Windows.Forms.Label();
            this.txtSenderName = new System.Windows.Forms.TextBox();
            this.chkLogonRequired = new System.Windows.Forms.CheckBox();
            this.lblUserName = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblAdministrators = new System.Windows.Forms.Label();
            this.gridAdministrators = new System.Windows.Forms.DataGridView();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridAdministrators)).BeginInit();
            this.SuspendLayout();
            // 
            // the mail server
            // 
            this.lblServerName.AutoSize = true;
            this.lblServerName.Location = new System.Drawing.Point(12, 15);
            this.lblServerName.Name = "lblServerName";
            this.lblServerName.Text = Resources.AlertingServerName;
            this.txtServerName.Location = new System.Drawing.Point(150, 12);
            this.txtServerName.Name = "txtServerName";
            this.txtServerName.Size = new System.Drawing.Size(220, 20);
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(12, 41);
            this.lblPort.Name = "lblPort";
            this.lblPort.Text = Resources.AlertingPort;
            this.numPort.Location = new System.Drawing.Point(150, 38);
            this.numPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numPort.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numPort.Name = "numPort";
            this.numPort.Size = new System.Drawing.Size(80, 20);
            this.numPort.Value = new decimal(new int[] { DefaultPort, 0, 0, 0 });
            this.lblSenderEmail.AutoSize = true;
            this.lblSenderEmail.Location = new System.Drawing.Point(12, 67);
            this.lblSenderEmail.Name = "lblSenderEmail";
            this.lblSenderEmail.Text = Resources.AlertingSenderEmail;
            this.txtSenderEmail.Location = new System.Drawing.Point(150, 64);
            this.txtSenderEmail.Name = "txtSenderEmail";
            this.txtSenderEmail.Size = new System.Drawing.Size(220, 20);
            this.lblSenderName.AutoSize = true;
            this.lblSenderName.Location = new System.Drawing.Point(12, 93);
            this.lblSenderName.Name = "lblSenderName";
            this.lblSenderName.Text = Resources.AlertingSenderName;
            this.txtSenderName.Location = new System.Drawing.Point(150, 90);
            this.txtSenderName.Name = "txtSenderName";
            this.txtSenderName.Size = new System.Drawing.Size(220, 20);
            // 
            // the logon
            // 
            this.chkLogonRequired.AutoSize = true;
            this.chkLogonRequired.Location = new System.Drawing.Point(15, 118);
            this.chkLogonRequired.Name = "chkLogonRequired";
            this.chkLogonRequired.Text = Resources.AlertingLogonRequired;
            this.chkLogonRequired.CheckedChanged += new System.EventHandler(this.chkLogonRequired_CheckedChanged);
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new System.Drawing.Point(30, 145);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Text = Resources.AlertingUserName;
            this.txtUserName.Location = new System.Drawing.Point(150, 142);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(220, 20);
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(30, 171);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Text = Resources.AlertingPassword;
            this.txtPassword.Location = new System.Drawing.Point(150, 168);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(220, 20);
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // the administrators
            // 
            this.lblAdministrators.AutoSize = true;
            this.lblAdministrators.Location = new System.Drawing.Point(12, 200);
            this.lblAdministrators.Name = "lblAdministrators";
            this.lblAdministrators.Text = Resources.AlertingAdministrators;
            this.gridAdministrators.AllowUserToAddRows = false;
            this.gridAdministrators.AllowUserToDeleteRows = false;
            this.gridAdministrators.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridAdministrators.Columns.Add("colName", Resources.AlertingAdministrator);
            this.gridAdministrators.Columns.Add("colMail", Resources.AlertingMailAddresses);
            this.gridAdministrators.Columns[0].ReadOnly = true;
            this.gridAdministrators.Location = new System.Drawing.Point(15, 218);
            this.gridAdministrators.Name = "gridAdministrators";
            this.gridAdministrators.RowHeadersVisible = false;
            this.gridAdministrators.Size = new System.Drawing.Size(355, 100);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(214, 330);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.Text = Resources.OK;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(295, 330);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = Resources.Cancel;
            // 
            // AlertingOptionsDialog
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 365);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.lblServerName, this.txtServerName, this.lblPort, this.numPort,
                this.lblSenderEmail, this.txtSenderEmail, this.lblSenderName, this.txtSenderName,
                this.chkLogonRequired, this.lblUserName, this.txtUserName, this.lblPassword, this.txtPassword,
                this.lblAdministrators, this.gridAdministrators, this.btnOK, this.btnCancel});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AlertingOptionsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = Resources.AlertingOptions;
            ((System.ComponentModel.ISupportInitialize)(this.numPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridAdministrators)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
