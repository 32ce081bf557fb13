using System;
using System.Windows.Forms;
using GfiLogging;

namespace EditLicenseKey
{
	#region Class DEditLicenseKey

	/// <summary>
	/// Dialog that shows the licence key in use and stores the key the user enters. The key is
	/// stored as entered; the pages judge it afterwards with General.LicenseValidator.
	/// </summary>
	public partial class DEditLicenseKey : Form
	{
		#region Constructors / Destructors

		/// <summary>
		/// ComputersCount is the number of computers with a policy assigned, shown so that the user
		/// can compare it with the computers the new key allows; -1 when it could not be read.
		/// </summary>
		public DEditLicenseKey( int computersCount )
		{
			InitializeComponent() ;

			if ( computersCount >= 0 )
				this.lblComputers.Text = String.Format( this.lblComputers.Text, General.LicensingPage.FormatNumber( computersCount ) ) ;
			else
				this.lblComputers.Text = "" ;

			this.txtLicenseKey.Text = new ESECCrmi.Licensing().GetLicenseKey() ;
		}

		#endregion

		#region Implementation

		private void txtLicenseKey_TextChanged( object sender, EventArgs e )
		{
			// An empty key cannot be stored.
			this.btnOK.Enabled = this.txtLicenseKey.Text.Trim().Length > 0 ;
		}

		private void btnOK_Click( object sender, EventArgs e )
		{
			string key = this.txtLicenseKey.Text.Trim() ;
			try
			{
				new ESECCrmi.Licensing().SetLicenseKey( key ) ;
				GFILog.LogInfo( "The licence key was changed." ) ;
				this.DialogResult = DialogResult.OK ;
				this.Close() ;
			}
			catch ( Exception error )
			{
				GFILog.LogError( "Cannot store the licence key: {0}", error.Message ) ;
				CommonUtils.MsgBox.Show( this, String.Format( "The licence key could not be stored: {0}", error.Message ),
					MessageBoxButtons.OK, MessageBoxIcon.Error ) ;
			}
		}

		#endregion
	}

	#endregion
}
