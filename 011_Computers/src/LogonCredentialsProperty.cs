/*
 * Property page that edits the logon credentials stored on computer records, either for every
 * computer in a group or for an explicit list of computer GUIDs. The parent sets CrmiComputers and
 * CrmiComputersLock before the page loads. On Load, LoadCredentials reads the records under that
 * lock and fills the radio buttons and text boxes. Any edit enables Apply. The base class's
 * ValidateData and SaveData events route to FormIsValid and SaveCredentials, which writes the
 * choice back inside a Begin/Commit transaction. The "<DummyPassword>" text marks a stored
 * password that is shown but has not been changed.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using CommonUtils.PropertyPage;
using CommonUtils;

namespace Computers
{
    public class LogonCredentialsProperty : PropertyPageBase
    {
		#region Constructor
        /// <summary>
        /// A null extComputers makes both the load and save loops select computers by groupGuid
        /// instead, and an empty group string then matches every computer.
        /// </summary>
        public LogonCredentialsProperty(string group, List<string> extComputers)
        {
            InitializeComponent();
			groupGuid    = group;
            computerList = extComputers;
		}
		#endregion // Constructor

		#region Properties and Fields

		// Fields that are set by the parent window.
		private ESECCrmi.PolicySettings		policySettings;
		private string							groupGuid;
        /// <summary>
        /// When non-null, these GUIDs alone choose the computers to edit and groupGuid is ignored.
        /// </summary>
        List<string>            computerList;
        /// <summary>
        /// Shared with the parent and locked around every Begin/Commit or Begin/Cancel on
        /// crmiComputers. It must be set before Load, because lock on a null reference throws.
        /// </summary>
        System.Object crmiComputersLock;
        ESECCrmi.Computers          crmiComputers;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabPage tabPageLogon;
        private CommonUtils.PropertyPage.PropertyPageHeader propertyPageHeader1;
        private System.Windows.Forms.TextBox edPassword;
        private System.Windows.Forms.Label lbPassword;
        private System.Windows.Forms.TextBox edUserName;
        private System.Windows.Forms.Label lbUserName;
        private System.Windows.Forms.RadioButton rbSpecified;
        private System.Windows.Forms.RadioButton rbInherit;

        public ESECCrmi.PolicySettings			MyPolicySettings 
		{ 
			set { policySettings = value; } 
			get { return policySettings; } 
		}
        public System.Object CrmiComputersLock { set { crmiComputersLock = value; } }
        public ESECCrmi.Computers CrmiComputers { set { crmiComputers = value; } }
		#endregion // Properties and Fields

        /// <summary>
        /// Filling the controls fires the TextChanged and CheckedChanged handlers, so IsDirty is
        /// reset only after LoadCredentials finishes.
        /// </summary>
        private void LogonCredentialsProperty_Load(object sender, EventArgs e)
        {
			LoadCredentials();
			IsDirty = false;
			ESECCrmi.Branding branding = new ESECCrmi.Branding();
			string productName = branding.GetProperty("ProductNameShort");
			rbInherit.Text = rbInherit.Text.Replace("[PRODUCT_NAME]", productName);
        }

		private void rbSpecified_CheckedChanged(object sender, EventArgs e)
		{
			ToggleEditors();
			btnApply.Enabled = true;
		}

		private void rbInherit_CheckedChanged(object sender, EventArgs e)
		{
			ToggleEditors();
			btnApply.Enabled = true;
		}

		/// <summary>
		/// The name and password fields are editable only while explicit credentials are selected.
		/// </summary>
		private void ToggleEditors()
		{
			lbUserName.Enabled = rbSpecified.Checked;
			lbPassword.Enabled = rbSpecified.Checked;
			edPassword.Enabled = rbSpecified.Checked;
			edUserName.Enabled = rbSpecified.Checked;
		}

		private bool LogonCredentialsProperty_ValidateData()
        {
			return FormIsValid();
        }

        /// <summary>
        /// Apply's enabled state acts as the change flag. Load leaves it disabled when all selected
        /// computers agree, and every edit enables it.
        /// </summary>
        private void LogonCredentialsProperty_SaveData(bool isNew, PropertyPageBase sender)
        {
			if (btnApply.Enabled)
				SaveCredentials();
		}

		bool FormIsValid()
		{
			if (rbInherit.Checked)		// no need to continue if we inherit
				return true;

			if (edUserName.Text.Equals(""))
			{
				MsgBox.Show(Properties.Resources.CredentialsUserNameRequired, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
			string invalidUserChars = "/\"[]:|<>+=;,?*";
			if (edUserName.Text.Trim() == "" || edUserName.Text.IndexOfAny(invalidUserChars.ToCharArray()) != -1)
			{
				MsgBox.Show(String.Format(Properties.Resources.CredentialsInvalidUserName, edUserName.Text), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}

			return true;
		}

		private void SaveCredentials()
		{
			// Stays empty unless a new password was typed. The placeholder text leaves the stored
			// password untouched.
			string encryptedPassword = "";
			ESECCrmi.StockEx stockEx;
			if ((edPassword.Text != "") && (edPassword.Text != "<DummyPassword>"))
			{
				stockEx = new ESECCrmi.StockEx();
				encryptedPassword = stockEx.SetData(edPassword.Text,
					"<PASSPHRASE_PLACEHOLDER>",
					"<SALT_PLACEHOLDER>", "SHA1", 5, "0123456789012345", 256);
			}

            ESECCrmi.Computer computer;
            bool computerUpdated;

            lock (crmiComputersLock)
            {
                crmiComputers.Begin("ComputersPlugIn.LogonCredentialsProperty.SaveCredentials");
                computerUpdated = false;
                if (computerList == null)
                {
                    for (int i = 0; i < crmiComputers.GetComputerCount(); i++)
                    {
                        computer = crmiComputers.GetComputerAt(i);
                        // An empty groupGuid selects every computer in the collection.
                        if ((groupGuid == "") || computer.GroupGuid == groupGuid)
                        {
                            // The name and password are written only in explicit mode, so
                            // switching to inherit keeps the stored values. A cleared password
                            // field writes an empty string.
                            computer.InheritLogonCredentials = (rbInherit.Checked ? "1" : "0");
                            if (rbSpecified.Checked)
                                computer.LoginUserName = edUserName.Text;
                            if (rbSpecified.Checked && edPassword.Text != "<DummyPassword>")
                                computer.LoginUserPassword = encryptedPassword;
                            crmiComputers.UpdateComputer(computer);
                            computerUpdated = true;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < computerList.Count; i++)
                    {
                        // GUIDs with no matching record are skipped without error.
                        computer = crmiComputers.GetComputerByGuid(computerList[i]);
                        if (computer != null)
                        {
                            computer.InheritLogonCredentials = (rbInherit.Checked ? "1" : "0");
                            if (rbSpecified.Checked)
                                computer.LoginUserName = edUserName.Text;
                            if (rbSpecified.Checked && edPassword.Text != "<DummyPassword>")
                                computer.LoginUserPassword = encryptedPassword;
                            crmiComputers.UpdateComputer(computer);
                            computerUpdated = true;
                        }
                    }
                }
                // Commits only if at least one record changed, for example not for an empty group
                // or a list of unknown GUIDs; otherwise the transaction is cancelled.
                if (computerUpdated)
                    crmiComputers.Commit();
                else
                    crmiComputers.Cancel();
            }
        }

		/// <summary>
		/// Scans the same computer set as SaveCredentials and checks whether all of them share one
		/// setting. Name and password are compared only after a non-empty value has been captured,
		/// so empty values never conflict. Inherit flags are compared from the second matching
		/// computer on. Example: A has user1 with flag "0", and B has user2, so the scan sets
		/// multiValueInherit and stops at B.
		/// </summary>
		private void LoadCredentials()
		{
			bool multiValueInherit = false;
			bool firstPass = false;
			string multiValueLoginInherit = "1";
			string multiValueLoginUserName = "";
			string multiValueLoginUserPassword = "";

            ESECCrmi.Computer computer;

            lock (crmiComputersLock)
            {
                crmiComputers.Begin("ComputersPlugIn.LogonCredentialsProperty.LoadCredentials");
                if (computerList == null)
                {
                    for (int i = 0; i < crmiComputers.GetComputerCount(); i++)
                    {
                        computer = crmiComputers.GetComputerAt(i);
                        if ((groupGuid == "") || computer.GroupGuid == groupGuid)
                        {
                            // Check if all computers in the group have the same values.
                            if (((multiValueLoginUserName != "") &&
                                (multiValueLoginUserName != computer.LoginUserName)) ||
                                ((multiValueLoginUserPassword != "") &&
                                (multiValueLoginUserPassword != computer.LoginUserPassword)) ||
                                ((firstPass) && (multiValueLoginInherit != computer.InheritLogonCredentials)))
                            {
                                multiValueInherit = true;
                                break;
                            }
                            if (multiValueLoginUserName == "")
                                multiValueLoginUserName = computer.LoginUserName;
                            if (multiValueLoginUserPassword == "")
                                multiValueLoginUserPassword = computer.LoginUserPassword;
                            multiValueLoginInherit = computer.InheritLogonCredentials;
                            firstPass = true;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < computerList.Count; i++)
                    {
                        computer = crmiComputers.GetComputerByGuid(computerList[i]);
                        if (computer != null)
                        {
                            // Check if all computers in the group have the same values.
                            if (((multiValueLoginUserName != "") &&
                                (multiValueLoginUserName != computer.LoginUserName)) ||
                                ((multiValueLoginUserPassword != "") &&
                                (multiValueLoginUserPassword != computer.LoginUserPassword)) ||
                                ((firstPass) && (multiValueLoginInherit != computer.InheritLogonCredentials)))
                            {
                                multiValueInherit = true;
                                break;
                            }
                            if (multiValueLoginUserName == "")
                                multiValueLoginUserName = computer.LoginUserName;
                            if (multiValueLoginUserPassword == "")
                                multiValueLoginUserPassword = computer.LoginUserPassword;
                            multiValueLoginInherit = computer.InheritLogonCredentials;
                            firstPass = true;
                        }
                    }
                }
                // The scan only reads, so its transaction is always cancelled.
                crmiComputers.Cancel();
            }
            
            string decryptedPassword;

			// When the selected computers differ, the page shows inherit mode and leaves Apply
			// enabled. A save then writes inherit to all of them.
			if (multiValueInherit)
			{
				rbInherit.Checked = true;
				btnApply.Enabled = true;
			}
			else
			{
				rbInherit.Checked = false;
				// Any flag other than "0" means inherit, including the initial "1" when no
				// computer matched.
				if (multiValueLoginInherit != "0")
				{
					rbInherit.Checked = true;
				}
				else
				{
					rbInherit.Checked = false;
					edUserName.Text = multiValueLoginUserName;
					decryptedPassword = multiValueLoginUserPassword;
					// The stored value is never displayed. The placeholder appears only when both
					// a name and a password exist.
					if ((decryptedPassword != "") && (edUserName.Text != ""))
						edPassword.Text = "<DummyPassword>";
				}
				// This must follow the text assignments above, because their TextChanged handlers
				// re-enable Apply.
				btnApply.Enabled = false;
			}
		}

		private void edUserName_TextChanged(object sender, EventArgs e)
		{
			btnApply.Enabled = true;
		}

		private void edPassword_TextChanged(object sender, EventArgs e)
		{
			btnApply.Enabled = true;
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. rbSpecified starts checked, and the Load, SaveData and ValidateData
        /// handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogonCredentialsProperty));
            this.tabPageLogon = new System.Windows.Forms.TabPage();
            this.edPassword = new System.Windows.Forms.TextBox();
            this.lbPassword = new System.Windows.Forms.Label();
            this.edUserName = new System.Windows.Forms.TextBox();
            this.lbUserName = new System.Windows.Forms.Label();
            this.rbSpecified = new System.Windows.Forms.RadioButton();
            this.rbInherit = new System.Windows.Forms.RadioButton();
            this.propertyPageHeader1 = new CommonUtils.PropertyPage.PropertyPageHeader();
            this.tabProperties.SuspendLayout();
            this.tabPageLogon.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabProperties
            // 
            this.tabProperties.AccessibleDescription = null;
            this.tabProperties.AccessibleName = null;
            resources.ApplyResources(this.tabProperties, "tabProperties");
            this.tabProperties.BackgroundImage = null;
            this.tabProperties.Controls.Add(this.tabPageLogon);
            this.tabProperties.Font = null;
            // 
            // btnApply
            // 
            this.btnApply.AccessibleDescription = null;
            this.btnApply.AccessibleName = null;
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.BackgroundImage = null;
            this.btnApply.Font = null;
            // 
            // btnOK
            // 
            this.btnOK.AccessibleDescription = null;
            this.btnOK.AccessibleName = null;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.BackgroundImage = null;
            this.btnOK.Font = null;
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.Font = null;
            // 
            // tabPageLogon
            // 
            this.tabPageLogon.AccessibleDescription = null;
            this.tabPageLogon.AccessibleName = null;
            resources.ApplyResources(this.tabPageLogon, "tabPageLogon");
            this.tabPageLogon.BackgroundImage = null;
            this.tabPageLogon.Controls.Add(this.edPassword);
            this.tabPageLogon.Controls.Add(this.lbPassword);
            this.tabPageLogon.Controls.Add(this.edUserName);
            this.tabPageLogon.Controls.Add(this.lbUserName);
            this.tabPageLogon.Controls.Add(this.rbSpecified);
            this.tabPageLogon.Controls.Add(this.rbInherit);
            this.tabPageLogon.Controls.Add(this.propertyPageHeader1);
            this.tabPageLogon.Font = null;
            this.tabPageLogon.Name = "tabPageLogon";
            this.tabPageLogon.UseVisualStyleBackColor = true;
            // 
            // edPassword
            // 
            this.edPassword.AccessibleDescription = null;
            this.edPassword.AccessibleName = null;
            resources.ApplyResources(this.edPassword, "edPassword");
            this.edPassword.BackgroundImage = null;
            this.edPassword.Font = null;
            this.edPassword.Name = "edPassword";
            this.edPassword.UseSystemPasswordChar = true;
            this.edPassword.TextChanged += new System.EventHandler(this.edPassword_TextChanged);
            // 
            // lbPassword
            // 
            this.lbPassword.AccessibleDescription = null;
            this.lbPassword.AccessibleName = null;
            resources.ApplyResources(this.lbPassword, "lbPassword");
            this.lbPassword.Font = null;
            this.lbPassword.Name = "lbPassword";
            // 
            // edUserName
            // 
            this.edUserName.AccessibleDescription = null;
            this.edUserName.AccessibleName = null;
            resources.ApplyResources(this.edUserName, "edUserName");
            this.edUserName.BackgroundImage = null;
            this.edUserName.Font = null;
            this.edUserName.Name = "edUserName";
            this.edUserName.TextChanged += new System.EventHandler(this.edUserName_TextChanged);
            // 
            // lbUserName
            // 
            this.lbUserName.AccessibleDescription = null;
            this.lbUserName.AccessibleName = null;
            resources.ApplyResources(this.lbUserName, "lbUserName");
            this.lbUserName.Font = null;
            this.lbUserName.Name = "lbUserName";
            // 
            // rbSpecified
            // 
            this.rbSpecified.AccessibleDescription = null;
            this.rbSpecified.AccessibleName = null;
            resources.ApplyResources(this.rbSpecified, "rbSpecified");
            this.rbSpecified.BackgroundImage = null;
            this.rbSpecified.Checked = true;
            this.rbSpecified.Font = null;
            this.rbSpecified.Name = "rbSpecified";
            this.rbSpecified.TabStop = true;
            this.rbSpecified.UseVisualStyleBackColor = true;
            this.rbSpecified.CheckedChanged += new System.EventHandler(this.rbSpecified_CheckedChanged);
            // 
            // rbInherit
            // 
            this.rbInherit.AccessibleDescription = null;
            this.rbInherit.AccessibleName = null;
            resources.ApplyResources(this.rbInherit, "rbInherit");
            this.rbInherit.BackgroundImage = null;
            this.rbInherit.Font = null;
            this.rbInherit.Name = "rbInherit";
            this.rbInherit.UseVisualStyleBackColor = true;
            this.rbInherit.CheckedChanged += new System.EventHandler(this.rbInherit_CheckedChanged);
            // 
            // propertyPageHeader1
            // 
            this.propertyPageHeader1.AccessibleDescription = null;
            this.propertyPageHeader1.AccessibleName = null;
            resources.ApplyResources(this.propertyPageHeader1, "propertyPageHeader1");
            this.propertyPageHeader1.BackgroundImage = null;
            this.propertyPageHeader1.Font = null;
            this.propertyPageHeader1.Image = Properties.Resources.people32;
            this.propertyPageHeader1.Name = "propertyPageHeader1";
            this.propertyPageHeader1.TabStop = false;
            // 
            // LogonCredentialsProperty
            // 
            this.AcceptButton = this.btnOK;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.CancelButton = this.btnCancel;
            this.Font = null;
            this.Icon = null;
            this.Name = "LogonCredentialsProperty";
            this.Load += new System.EventHandler(this.LogonCredentialsProperty_Load);
            this.SaveData += new PropertyPageBase.SaveDataDelegate(this.LogonCredentialsProperty_SaveData);
            this.ValidateData += new PropertyPageBase.ValidateDataDelegate(this.LogonCredentialsProperty_ValidateData);
            this.tabProperties.ResumeLayout(false);
            this.tabPageLogon.ResumeLayout(false);
            this.tabPageLogon.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
