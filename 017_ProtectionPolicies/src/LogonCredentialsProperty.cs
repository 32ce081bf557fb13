/*
 * A property page for the LogonCredentials node of a PolicySettings object, which must be assigned
 * before Load. Load fills the controls and clears IsDirty. Edits mark the page dirty. The base
 * class then calls ValidateData, which runs FormIsValid, and SaveData, which runs SaveCredentials
 * and Save.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using CommonUtils.PropertyPage;
using Gizmo = ESECCrmi;
using ProtectionPolicies.Properties;
using CommonUtils;

namespace ProtectionPolicies
{
	public class LogonCredentialsProperty : PropertyPageBase
	{
		/// <summary>
		/// LoadCredentials and SaveCredentials use this without a null check, so it must be set
		/// through MyPolicySettings before the page loads.
		/// </summary>
		private ESECCrmi.PolicySettings policySettings;

		public ESECCrmi.PolicySettings MyPolicySettings
		{
			get { return policySettings; }
			set { policySettings = value; }
		}

		#region WinForm Designer Declarations
		private System.Windows.Forms.TabPage tabPageLogon;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private CommonUtils.PropertyPage.PropertyPageHeader propertyPageHeader1;
		private System.Windows.Forms.TextBox edPassword;
		private System.Windows.Forms.Label lbPassword;
		private System.Windows.Forms.TextBox edUserName;
		private System.Windows.Forms.Label lbUserName;
		private System.Windows.Forms.RadioButton rbSpecified;
		private System.Windows.Forms.RadioButton rbInherit;

		#endregion

		#region Construction/Destruction
		public LogonCredentialsProperty()
		{
			InitializeComponent();
		}
		#endregion

		#region Helpers
		private void LoadCredentials()
		{
			// If the node cannot be selected, the controls keep their designer defaults:
			// rbSpecified is checked and both fields are empty.
			if (policySettings.SelectNode("LogonCredentials")) {
				if (policySettings.GetNodeProperty("inherit") == "1") {
					rbInherit.Checked = true;
				}
				else  {
					rbInherit.Checked = false;
					edUserName.Text = policySettings.GetNodeProperty("userName");
					string pass = policySettings.GetNodeProperty("password");
										
					// The stored password is never shown. The marker text is filled in only when
					// both a password and a user name exist, so SaveCredentials can tell an
					// untouched box from a newly typed password.
					if (pass != "" && edUserName.Text != "") {
						edPassword.Text = "<DummyPassword>";
					}
				}
			}
		}

		private void SaveCredentials()
		{
			if (policySettings.SelectNode("LogonCredentials")) {
				if (rbInherit.Checked) {
					policySettings.SetNodeProperty("inherit", "1");
				}
				else {
					policySettings.SetNodeProperty("inherit", "0");
					policySettings.SetNodeProperty("userName", edUserName.Text);
					// Empty text or the unchanged marker leaves the stored password as it is. Only
					// newly typed text goes through StockEx.SetData, and the returned string is
					// stored.
					if (edPassword.Text != "" && edPassword.Text != "<DummyPassword>") {
						ESECCrmi.StockEx stock = new ESECCrmi.StockEx();
						string enc = stock.SetData(edPassword.Text, "<PASS_PHRASE>",
																			 "<SALT_VALUE>",
																			 "SHA1", 5, "0123456789012345", 256);
						policySettings.SetNodeProperty("password", enc);
					}
				}
			}
			// Save runs even when the node could not be selected.
			policySettings.Save();
		}

		private void ToggleEditors()
		{
			lbUserName.Enabled = rbSpecified.Checked;
			lbPassword.Enabled = rbSpecified.Checked;
			edPassword.Enabled = rbSpecified.Checked;
			edUserName.Enabled = rbSpecified.Checked;
		}
		#endregion

		private void LogonCredentialsProperty_Load(object sender, System.EventArgs e)
		{
			LoadCredentials();
			// Setting Checked and Text in LoadCredentials fires the change handlers, which set
			// IsDirty; resetting it here keeps a freshly loaded page clean.
			IsDirty = false;

	    ESECCrmi.Branding bd = new ESECCrmi.Branding();
			string strProduct = bd.GetProperty("ProductNameShort");

      rbInherit.Text = rbInherit.Text.Replace("[PRODUCT_NAME]", strProduct);
		}

		/// <summary>
		/// Switching options fires CheckedChanged on both radio buttons, so ToggleEditors runs
		/// twice; either handler alone keeps the editors in step.
		/// </summary>
		private void rbSpecified_CheckedChanged(object sender, System.EventArgs e)
		{
			ToggleEditors();
			IsDirty = true;
		}

		private void rbInherit_CheckedChanged(object sender, System.EventArgs e)
		{
			ToggleEditors();
			IsDirty = true;
		}

		private bool LogonCredentialsProperty_ValidateData()
		{
			return FormIsValid();
		}

		private void LogonCredentialsProperty_SaveData(bool isNew, PropertyPageBase sender)
		{
			SaveCredentials();
		}

		#region Misc Helpers
		/// <summary>
		/// Inherit mode needs no user name. With rbSpecified checked, an empty user name shows a
		/// message and returns false to ValidateData.
		/// </summary>
		private bool FormIsValid()
		{
			if (rbInherit.Checked)	return true;
			if (edUserName.Text.Equals(""))	{
				MsgBox.Show(ProtectionPolicies.Properties.Resources.CredentialsUserNameRequired,	MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return false;
			}
			return true;
		}
		#endregion

		private void edUserName_TextChanged(object sender, System.EventArgs e)
		{
			IsDirty = true;
		}

		private void edPassword_TextChanged(object sender, System.EventArgs e)
		{
			IsDirty = true;		
		}

		#region Required by WinForm Designer
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( LogonCredentialsProperty ) );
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
			resources.ApplyResources( this.tabProperties, "tabProperties" );
			this.tabProperties.BackgroundImage = null;
			this.tabProperties.Controls.Add( this.tabPageLogon );
			this.tabProperties.Font = null;
			// 
			// btnApply
			// 
			this.btnApply.AccessibleDescription = null;
			this.btnApply.AccessibleName = null;
			resources.ApplyResources( this.btnApply, "btnApply" );
			this.btnApply.BackgroundImage = null;
			this.btnApply.Font = null;
			// 
			// btnOK
			// 
			this.btnOK.AccessibleDescription = null;
			this.btnOK.AccessibleName = null;
			resources.ApplyResources( this.btnOK, "btnOK" );
			this.btnOK.BackgroundImage = null;
			this.btnOK.Font = null;
			// 
			// btnCancel
			// 
			this.btnCancel.AccessibleDescription = null;
			this.btnCancel.AccessibleName = null;
			resources.ApplyResources( this.btnCancel, "btnCancel" );
			this.btnCancel.BackgroundImage = null;
			this.btnCancel.Font = null;
			// 
			// tabPageLogon
			// 
			this.tabPageLogon.AccessibleDescription = null;
			this.tabPageLogon.AccessibleName = null;
			resources.ApplyResources( this.tabPageLogon, "tabPageLogon" );
			this.tabPageLogon.BackgroundImage = null;
			this.tabPageLogon.Controls.Add( this.edPassword );
			this.tabPageLogon.Controls.Add( this.lbPassword );
			this.tabPageLogon.Controls.Add( this.edUserName );
			this.tabPageLogon.Controls.Add( this.lbUserName );
			this.tabPageLogon.Controls.Add( this.rbSpecified );
			this.tabPageLogon.Controls.Add( this.rbInherit );
			this.tabPageLogon.Controls.Add( this.propertyPageHeader1 );
			this.tabPageLogon.Font = null;
			this.tabPageLogon.Name = "tabPageLogon";
			this.tabPageLogon.UseVisualStyleBackColor = true;
			// 
			// edPassword
			// 
			this.edPassword.AccessibleDescription = null;
			this.edPassword.AccessibleName = null;
			resources.ApplyResources( this.edPassword, "edPassword" );
			this.edPassword.BackgroundImage = null;
			this.edPassword.Font = null;
			this.edPassword.Name = "edPassword";
			this.edPassword.UseSystemPasswordChar = true;
			this.edPassword.TextChanged += new System.EventHandler( this.edPassword_TextChanged );
			// 
			// lbPassword
			// 
			this.lbPassword.AccessibleDescription = null;
			this.lbPassword.AccessibleName = null;
			resources.ApplyResources( this.lbPassword, "lbPassword" );
			this.lbPassword.Font = null;
			this.lbPassword.Name = "lbPassword";
			// 
			// edUserName
			// 
			this.edUserName.AccessibleDescription = null;
			this.edUserName.AccessibleName = null;
			resources.ApplyResources( this.edUserName, "edUserName" );
			this.edUserName.BackgroundImage = null;
			this.edUserName.Font = null;
			this.edUserName.Name = "edUserName";
			this.edUserName.TextChanged += new System.EventHandler( this.edUserName_TextChanged );
			// 
			// lbUserName
			// 
			this.lbUserName.AccessibleDescription = null;
			this.lbUserName.AccessibleName = null;
			resources.ApplyResources( this.lbUserName, "lbUserName" );
			this.lbUserName.Font = null;
			this.lbUserName.Name = "lbUserName";
			// 
			// rbSpecified
			// 
			this.rbSpecified.AccessibleDescription = null;
			this.rbSpecified.AccessibleName = null;
			resources.ApplyResources( this.rbSpecified, "rbSpecified" );
			this.rbSpecified.BackgroundImage = null;
			this.rbSpecified.Checked = true;
			this.rbSpecified.Font = null;
			this.rbSpecified.Name = "rbSpecified";
			this.rbSpecified.TabStop = true;
			this.rbSpecified.UseVisualStyleBackColor = true;
			this.rbSpecified.CheckedChanged += new System.EventHandler( this.rbSpecified_CheckedChanged );
			// 
			// rbInherit
			// 
			this.rbInherit.AccessibleDescription = null;
			this.rbInherit.AccessibleName = null;
			resources.ApplyResources( this.rbInherit, "rbInherit" );
			this.rbInherit.BackgroundImage = null;
			this.rbInherit.Font = null;
			this.rbInherit.Name = "rbInherit";
			this.rbInherit.UseVisualStyleBackColor = true;
			this.rbInherit.CheckedChanged += new System.EventHandler( this.rbInherit_CheckedChanged );
			// 
			// propertyPageHeader1
			// 
			this.propertyPageHeader1.AccessibleDescription = null;
			this.propertyPageHeader1.AccessibleName = null;
			resources.ApplyResources( this.propertyPageHeader1, "propertyPageHeader1" );
			this.propertyPageHeader1.BackgroundImage = null;
			this.propertyPageHeader1.Font = null;
			this.propertyPageHeader1.Image = global::ProtectionPolicies.Properties.Resources.people32;
			this.propertyPageHeader1.Name = "propertyPageHeader1";
			this.propertyPageHeader1.TabStop = false;
			// 
			// LogonCredentialsProperty
			// 
			this.AcceptButton = this.btnOK;
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources( this, "$this" );
			this.BackgroundImage = null;
			this.CancelButton = this.btnCancel;
			this.Font = null;
			this.Icon = null;
			this.Name = "LogonCredentialsProperty";
			this.Load += new System.EventHandler( this.LogonCredentialsProperty_Load );
			this.SaveData += new CommonUtils.PropertyPage.PropertyPageBase.SaveDataDelegate( this.LogonCredentialsProperty_SaveData );
			this.ValidateData += new CommonUtils.PropertyPage.PropertyPageBase.ValidateDataDelegate( this.LogonCredentialsProperty_ValidateData );
			this.tabProperties.ResumeLayout( false );
			this.tabPageLogon.ResumeLayout( false );
			this.tabPageLogon.PerformLayout();
			this.ResumeLayout( false );

		}
		#endregion
		#endregion
	}
}
