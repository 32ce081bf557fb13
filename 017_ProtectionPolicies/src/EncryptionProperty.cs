/*
 * Hosts a property page that edits two encryption switches of a policy settings object: a
 * "bitLocker" flag stored as "1" or "0" on the EncryptionSupport node, and a volume encryption
 * settings object whose enabled flag follows the file-based check box. Load copies both into the
 * check boxes and clears IsDirty. SaveData creates the node if it is absent, writes both values
 * back and calls Save. Turning the file-based box on with no recovery key opens the volume dialog
 * first, and ContentWasChanged tells the invoker that something was written.
 */
using System;

namespace ProtectionPolicies
{
	using CommonUtils.PropertyPage;

	/// <summary>
	/// Encryption Property. This acts as the host for the encryption pages.
	/// </summary>
	public class EncryptionProperty : PropertyPageBase
	{
		ESECCrmi.PolicySettings policySettings;
		/// <summary>
		/// Read in Load and written back in SaveData; the same reference is handed to
		/// EncryptionVolumeProperty, and its RecoveryKey is checked after that dialog closes.
		/// </summary>
		ESECCrmi.PolicySettingsVolumeEncryptionSettings pSettings;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabPage pageGeneral;
		private System.Windows.Forms.Button volumeEncButton;
		private System.Windows.Forms.CheckBox fileBasedCheckBox;
		private System.Windows.Forms.Button bitLockerButton;
		private System.Windows.Forms.CheckBox bitLockerCheckBox;
		private PropertyPageHeader propertyPageHeader1;
		private System.Windows.Forms.Label bitLockerLabel;
		private System.Windows.Forms.Label label2;
		public System.Windows.Forms.Label lblSeparator;
		private System.Windows.Forms.Label label3;
		public System.Windows.Forms.Label label4;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.LinkLabel openPassRecovery;
		private System.Windows.Forms.Label label1;

		#region Constructor chain
		/// <summary>
		/// Constructor chain of the EncryptionProperty
		/// </summary>
		/// <param name="policySettings">User Settings for editing</param>
		public EncryptionProperty( ESECCrmi.PolicySettings policySettings ) 
		{
			InitializeComponent();
			
			// Starts false; SaveData and the two sub-dialog handlers are the only places shown
			// that set it to true.
			contentWasChanged = false;

			//save reference to the policy settings object
			this.policySettings = policySettings;
		}
		#endregion

		// this is to make invoker of this dialog set ContectWasChanged property to true 
		//if any property setting has updated
		#region ContentWasChanged
		private bool contentWasChanged;
		public bool ContentWasChanged
		{
			get
			{
				return contentWasChanged;
			}
			set
			{
				contentWasChanged = value;
			}
		}
		#endregion // ContentWasChanged

		#region Form load
		/// <summary>
		/// Form load. Apply the product name and load the encryption settings.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void EncryptionProperty_Load( object sender, EventArgs e )
		{
			//use the short product name instead of a hard-coded string, so a CRM name change isn't needed
			string shortProdName = ( new ESECCrmi.Branding() ).GetProperty( "ProductNameShort" );

			//set bitlocker label
			this.bitLockerLabel.Text = this.bitLockerLabel.Text.Replace( "[PRODUCT_NAME]", shortProdName );
			// Read in the encryption settings
			pSettings = policySettings.GetVolumeEncryptionSettings( true );
			// GetVolumeEncryptionSettings can return null, and a fresh object keeps pSettings
			// non-null for the handlers and SaveData, which dereference it without checks.
			if( pSettings == null )
			{
				pSettings = new ESECCrmi.PolicySettingsVolumeEncryptionSettings();
			}
			// The check boxes are loaded only when the EncryptionSupport node exists; otherwise
			// they keep their designer defaults.
			if( policySettings.SelectNode( "EncryptionSupport" ) )
			{
				// Any value other than exactly "1", including a missing property, leaves BitLocker
				// unchecked.
				bitLockerCheckBox.Checked = ( policySettings.GetNodeProperty( "bitLocker" ) == "1" );
				fileBasedCheckBox.Checked = pSettings.IsVolumeEncryptionEnabled;
				// Setting Checked above fires the CheckedChanged handlers, which set IsDirty to
				// true and may open the volume dialog, so IsDirty is cleared afterwards so that
				// loaded values count as unchanged.
				IsDirty = false;
			}
		}
		#endregion

		#region Save data
		/// <summary>
		/// This is called back from the master tabbed property sheet when we should
		/// persist our changes.
		/// </summary>
		/// <param name="isNew">Is this policy setting a new record, or writing over an existing record?</param>
		private void EncryptionProperty_SaveData( bool isNew, PropertyPageBase sender )
		{
			// The node is selected again after AddSubNode so that SetNodeProperty writes to the
			// newly created node.
			if( !policySettings.SelectNode( "EncryptionSupport" ) )
			{
				policySettings.AddSubNode( "", "EncryptionSupport" );
			}
			// Write the encryption settings
			if( policySettings.SelectNode( "EncryptionSupport" ) )
			{
				policySettings.SetNodeProperty( "bitLocker", bitLockerCheckBox.Checked ? "1" : "0" );
			}
			pSettings.IsVolumeEncryptionEnabled = fileBasedCheckBox.Checked;
			// The enabled flag is copied into pSettings before the whole object is stored and the
			// settings saved.
			policySettings.SetVolumeEncryptionSettings( pSettings );
			policySettings.Save();

			// Lets the invoker know that policySettings were saved.
			contentWasChanged = true;
		}
		#endregion

		#region bitLocker checkBox changed
		/// <summary>
		/// Called when the state of the bitLockerCheckBox changes.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void bitLockerCheckBox_CheckedChanged( object sender, EventArgs e )
		{
			IsDirty = true;
			// The edit button is usable only while its feature is checked; the volume button
			// follows the same rule.
			bitLockerButton.Enabled = bitLockerCheckBox.Checked;
		}
		#endregion

		#region fileBased checkBox changed
		/// <summary>
		/// Called when the state of the fileBasedCheckBox changes.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void fileBasedCheckBox_CheckedChanged( object sender, EventArgs e )
		{
			this.volumeEncButton.Enabled = fileBasedCheckBox.Checked;
			this.IsDirty = true;
			// The dialog opens only when the box is being turned on and no recovery key is stored
			// yet; unchecking, or a stored key, skips it.
			if( fileBasedCheckBox.Checked && string.IsNullOrEmpty( this.pSettings.RecoveryKey ) )
			{
				// A fresh settings object (password security off, minimum length 0) gets a
				// 5-character minimum with password security on before the dialog shows it.
				if( !this.pSettings.IsPasswordSecurityEnabled && this.pSettings.MinimumPasswordLength == 0 )
				{
					this.pSettings.MinimumPasswordLength = 5;
					this.pSettings.IsPasswordSecurityEnabled = true;
				}
				EncryptionVolumeProperty dlg = new EncryptionVolumeProperty( this.policySettings, pSettings );
				dlg.ShowDialog( this );
				// If the dialog left no key, the box is unchecked again; that re-enters this
				// handler with Checked false, which disables the button and opens no dialog.
				if( string.IsNullOrEmpty( pSettings.RecoveryKey ) )
				{
					fileBasedCheckBox.Checked = false;
				}
				else
				{
					this.contentWasChanged = true;
				}
			}
		}
		#endregion

		#region bitLocker Button click
		/// <summary>
		/// Called when the user clicks the button to edit the bitLocker settings.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void bitLockerButton_Click( object sender, EventArgs e )
		{
			EncryptionBitLockerProperty dlg = new EncryptionBitLockerProperty( policySettings );
			dlg.ShowDialog( this );
			// The page's own flag is only raised, never cleared, by the dialog's result.
			if( dlg.ContentWasChanged )
			{
				contentWasChanged = true;
			}
		}
		#endregion

		#region fileBased Button click
		/// <summary>
		/// Called when the user clicks the button to edit the volume encryption settings.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void fileBasedButton_Click( object sender, EventArgs e )
		{
			EncryptionVolumeProperty dlg = new EncryptionVolumeProperty( policySettings, pSettings );
			dlg.ShowDialog( this );
			if( dlg.ContentWasChanged )
			{
				contentWasChanged = true;
			}
		}
		#endregion

		private void btnApply_Click( object sender, EventArgs e )
		{
		}

		/// <summary>
		/// Starts passrecovery.exe through the shell from the folder of the running executable;
		/// ErrorDialog makes a start failure show an error dialog owned by this page.
		/// </summary>
		private void openPassRecovery_LinkClicked( object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e )
		{
			System.Diagnostics.Process p = new System.Diagnostics.Process();
			p.StartInfo.UseShellExecute = true;
			p.StartInfo.WorkingDirectory = System.IO.Path.GetDirectoryName( System.Windows.Forms.Application.ExecutablePath );
			p.StartInfo.FileName = "passrecovery.exe";
			p.StartInfo.ErrorDialog = true;
			p.StartInfo.ErrorDialogParentHandle = this.Handle;

			p.Start();
		}

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region InitializeComponent
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( EncryptionProperty ) );
			this.propertyPageHeader1 = new PropertyPageHeader();
			this.bitLockerCheckBox = new System.Windows.Forms.CheckBox();
			this.bitLockerButton = new System.Windows.Forms.Button();
			this.fileBasedCheckBox = new System.Windows.Forms.CheckBox();
			this.volumeEncButton = new System.Windows.Forms.Button();
			this.pageGeneral = new System.Windows.Forms.TabPage();
			this.label1 = new System.Windows.Forms.Label();
			this.openPassRecovery = new System.Windows.Forms.LinkLabel();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.lblSeparator = new System.Windows.Forms.Label();
			this.bitLockerLabel = new System.Windows.Forms.Label();
			this.tabProperties.SuspendLayout();
			this.pageGeneral.SuspendLayout();
			( ( System.ComponentModel.ISupportInitialize )( this.pictureBox2 ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize )( this.pictureBox1 ) ).BeginInit();
			this.SuspendLayout();
			// 
			// tabProperties
			// 
			this.tabProperties.Controls.Add( this.pageGeneral );
			// 
			// btnApply
			// 
			this.btnApply.Click += new System.EventHandler( this.btnApply_Click );
			// 
			// propertyPageHeader1
			// 
			resources.ApplyResources( this.propertyPageHeader1, "propertyPageHeader1" );
			this.propertyPageHeader1.Image = Properties.Resources.ieframe_10399;
			this.propertyPageHeader1.Name = "propertyPageHeader1";
			this.propertyPageHeader1.TabStop = false;
			// 
			// bitLockerCheckBox
			// 
			resources.ApplyResources( this.bitLockerCheckBox, "bitLockerCheckBox" );
			this.bitLockerCheckBox.Name = "bitLockerCheckBox";
			this.bitLockerCheckBox.UseVisualStyleBackColor = true;
			this.bitLockerCheckBox.CheckedChanged += new System.EventHandler( this.bitLockerCheckBox_CheckedChanged );
			// 
			// bitLockerButton
			// 
			this.bitLockerButton.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources( this.bitLockerButton, "bitLockerButton" );
			this.bitLockerButton.Name = "bitLockerButton";
			this.bitLockerButton.UseVisualStyleBackColor = true;
			this.bitLockerButton.Click += new System.EventHandler( this.bitLockerButton_Click );
			// 
			// fileBasedCheckBox
			// 
			resources.ApplyResources( this.fileBasedCheckBox, "fileBasedCheckBox" );
			this.fileBasedCheckBox.Name = "fileBasedCheckBox";
			this.fileBasedCheckBox.UseVisualStyleBackColor = true;
			this.fileBasedCheckBox.CheckedChanged += new System.EventHandler( this.fileBasedCheckBox_CheckedChanged );
			// 
			// volumeEncButton
			// 
			this.volumeEncButton.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources( this.volumeEncButton, "volumeEncButton" );
			this.volumeEncButton.Name = "volumeEncButton";
			this.volumeEncButton.UseVisualStyleBackColor = true;
			this.volumeEncButton.Click += new System.EventHandler( this.fileBasedButton_Click );
			// 
			// pageGeneral
			// 
			this.pageGeneral.Controls.Add( this.label1 );
			this.pageGeneral.Controls.Add( this.openPassRecovery );
			this.pageGeneral.Controls.Add( this.pictureBox2 );
			this.pageGeneral.Controls.Add( this.pictureBox1 );
			this.pageGeneral.Controls.Add( this.label3 );
			this.pageGeneral.Controls.Add( this.label4 );
			this.pageGeneral.Controls.Add( this.label2 );
			this.pageGeneral.Controls.Add( this.lblSeparator );
			this.pageGeneral.Controls.Add( this.bitLockerLabel );
			this.pageGeneral.Controls.Add( this.volumeEncButton );
			this.pageGeneral.Controls.Add( this.fileBasedCheckBox );
			this.pageGeneral.Controls.Add( this.bitLockerButton );
			this.pageGeneral.Controls.Add( this.bitLockerCheckBox );
			this.pageGeneral.Controls.Add( this.propertyPageHeader1 );
			resources.ApplyResources( this.pageGeneral, "pageGeneral" );
			this.pageGeneral.Name = "pageGeneral";
			this.pageGeneral.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			resources.ApplyResources( this.label1, "label1" );
			this.label1.Name = "label1";
			// 
			// openPassRecovery
			// 
			resources.ApplyResources( this.openPassRecovery, "openPassRecovery" );
			this.openPassRecovery.LinkColor = System.Drawing.Color.RoyalBlue;
			this.openPassRecovery.Name = "openPassRecovery";
			this.openPassRecovery.TabStop = true;
			this.openPassRecovery.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler( this.openPassRecovery_LinkClicked );
			// 
			// pictureBox2
			// 
			this.pictureBox2.Image = Properties.Resources.gfiencr;
			resources.ApplyResources( this.pictureBox2, "pictureBox2" );
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.TabStop = false;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = Properties.Resources.imageres_1036;
			resources.ApplyResources( this.pictureBox1, "pictureBox1" );
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// label3
			// 
			resources.ApplyResources( this.label3, "label3" );
			this.label3.Name = "label3";
			// 
			// label4
			// 
			resources.ApplyResources( this.label4, "label4" );
			this.label4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label4.Name = "label4";
			// 
			// label2
			// 
			resources.ApplyResources( this.label2, "label2" );
			this.label2.Name = "label2";
			// 
			// lblSeparator
			// 
			resources.ApplyResources( this.lblSeparator, "lblSeparator" );
			this.lblSeparator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblSeparator.Name = "lblSeparator";
			// 
			// bitLockerLabel
			// 
			resources.ApplyResources( this.bitLockerLabel, "bitLockerLabel" );
			this.bitLockerLabel.Name = "bitLockerLabel";
			// 
			// EncryptionProperty
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Name = "EncryptionProperty";
			this.SaveData += new PropertyPageBase.SaveDataDelegate( this.EncryptionProperty_SaveData );
			this.Load += new System.EventHandler( this.EncryptionProperty_Load );
			this.tabProperties.ResumeLayout( false );
			this.pageGeneral.ResumeLayout( false );
			this.pageGeneral.PerformLayout();
			( ( System.ComponentModel.ISupportInitialize )( this.pictureBox2 ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize )( this.pictureBox1 ) ).EndInit();
			this.ResumeLayout( false );
		}
		#endregion
	} // EncryptionProperty
}
