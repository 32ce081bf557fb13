/*
 * Shows the current license on a user control and adapts its layout and prompts to the license
 * state. Loading calls RefreshData, which reads the key through ESECCrmi.Licensing, checks it with
 * LicenseValidator, fills the type, limits and usage labels, stores the validator in lic and then
 * calls LoadNagware. LoadNagware reads lic to size the panels, color the labels and pick the red
 * title and visible buttons. ComputersCount is compared with the allowed count, so it should be
 * set before the control loads.
 */
using System ;
using System.Diagnostics ;
using System.Drawing ;
using System.ComponentModel ;
using System.Windows.Forms ;
using System.Threading ;
using System.Globalization ;

namespace General
{
	#region Class LicensingPage

	public partial class LicensingPage : System.Windows.Forms.UserControl
	{

		#region Constructors / Destructors

		public LicensingPage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent() ;
		}
		
		#endregion

		#region Framework


		#region Operations

		/// <summary>
		/// oldLic is read before the dialog opens, so it holds the key from before the edit, and it
		/// is passed to MakeRequest only after OK. Any other dialog result refreshes nothing and
		/// raises no LicenseChanged.
		/// </summary>
		public void EditLicense()
		{
			EditLicenseKey.DEditLicenseKey dialog = new EditLicenseKey.DEditLicenseKey( ComputersCount ) ;
			ESECCrmi.Licensing crmilic = new ESECCrmi.Licensing() ;

			string oldLic = crmilic.GetLicenseKey() ;
			if ( dialog.ShowDialog() == DialogResult.OK )
			{
				Nagware.NagwareUtils.MakeRequest( 4, oldLic ) ;
				this.RefreshData() ;

				if ( LicenseChanged != null )
				{
					LicenseChanged( this, null ) ;
				}
			}
		}
			
		internal void RefreshData()
		{
			// get the license from the ini file
			ESECCrmi.Licensing crmilic = new ESECCrmi.Licensing() ;

			licenseKey.Text = crmilic.GetLicenseKey();

			LicenseValidator lv = new LicenseValidator( this.licenseKey.Text );

            // This evaluation text, formatted with EvaluationDays, is only a starting value: the
            // evaluation branches append an expiry date to it, while the normal-license and
            // invalid branches replace it.
            this.licenseType.Text = String.Format(Nagware.NagwareUtils.GetString("LicTypeEval"), lv.EvaluationDays);
			// A limited license with fewer seats than counted computers gets a red border, e.g. 10
			// allowed and 12 counted; the expired and invalid branches below set red regardless.
			if ( !lv.IsUnlimited && lv.ComputersAllowed < ComputersCount )
				this.borderedPanel.Border = LandetroAppFramework.UI.BorderType.RedBorder ;
			else
				this.borderedPanel.Border = LandetroAppFramework.UI.BorderType.LightBorder ;

            
			string productName = "";
            ESECCrmi.Branding branding = new ESECCrmi.Branding();
			productName = branding.GetProperty( "ProductNameShort" );

			if ( lv.IsValid )
			{
				// if the license is not unlimited
				// license info is displayed in this format
				// Computers comtrolled: x / y
				// where x is the nr of computers and y is the computers allowed
				if ( lv.IsEvaluation )
				{
					DateTime expirationDate = DateTime.Now ;
					// The expiry date is today plus the remaining days. EvaluationDays 30 and
					// DaysPassed 12 give 18, so the date is 18 days from now. If DaysPassed is 35
					// instead, the result is -5 and the date lands five days in the past.
					int remainingDays = lv.EvaluationDays - lv.DaysPassed ;

					expirationDate = expirationDate.AddDays( remainingDays ) ;    
		
					if ( lv.IsExpired )
					{
                        // red border
                        this.borderedPanel.Border = LandetroAppFramework.UI.BorderType.RedBorder;
                        this.redSubtitle.Text = Nagware.NagwareUtils.GetString("SubtitleExpired").Replace("[PRODUCT_NAME]", productName);
                        this.licenseType.Text += " " + String.Format(Nagware.NagwareUtils.GetString("ExpiredText"), expirationDate.ToShortDateString());
						this.licenseLimits.Text = Nagware.NagwareUtils.GetString("FreewareModeLimitation");
					}
					else // not expired
					{
                        this.redSubtitle.Text = String.Format(Nagware.NagwareUtils.GetString("SubtitleAboutToExpire").Replace("[PRODUCT_NAME]", productName), expirationDate.ToShortDateString());
						// add expiration date
						this.licenseType.Text += " " + String.Format( Nagware.NagwareUtils.GetString( "ExpiresText" ), expirationDate.ToShortDateString() ) ;
						// A ComputersAllowed of -1 is shown as no computer limit.
						if ( lv.ComputersAllowed != -1 )
						{
							// computers limited
							this.licenseLimits.Text = String.Format( Nagware.NagwareUtils.GetString( "ComputersLimited" ), lv.ComputersAllowed ) ;
						}
						else
						{
							// unlimited computers
							this.licenseLimits.Text = Nagware.NagwareUtils.GetString( "NoLimit" ) ;						
						}
					}
				}
				else // normal license
				{
					this.licenseType.Text = General.Properties.Resources.VersionLicensed;
					if ( lv.ComputersAllowed != -1 )
					{
						// computers limited
						this.licenseLimits.Text = String.Format( Nagware.NagwareUtils.GetString( "ComputersLimited" ), lv.ComputersAllowed ) ;
					}
					else
					{
						// unlimited computers
						this.licenseLimits.Text = Nagware.NagwareUtils.GetString( "NoLimit" );						
					}
					// Both buttons are hidden here only for a valid non-evaluation license;
					// LoadNagware sets them again for every evaluation and invalid case.
					this.btnExtendEval.Visible = false ;
					this.btnBuyNow.Visible = false ;
				}
				
				this.licenseUsage.ForeColor = Color.Black;

				string str;

				// The singular resource is used only for exactly one computer, and FormatNumber
				// adds group separators to larger counts.
				if ( this.ComputersCount == 1 )
					str = General.Properties.Resources.ComputerControlled;
				else
					str = General.Properties.Resources.ComputersControlled;

				this.licenseUsage.Text = String.Format( str, FormatNumber( ComputersCount ) );
				
				// A count of -1 (the count could not be read) shows N/A instead of a usage.
				if ( this.ComputersCount == -1 )
					this.licenseUsage.Text = General.Properties.Resources.NA;

				if ( !lv.IsUnlimited && this.ComputersCount > lv.ComputersAllowed )
					this.licenseUsage.ForeColor = Color.Red;
			}
			else
			{
                // red border
                this.borderedPanel.Border = LandetroAppFramework.UI.BorderType.RedBorder;
                this.redSubtitle.Text = Nagware.NagwareUtils.GetString("SubtitleExpired").Replace("[PRODUCT_NAME]", productName);
                this.licenseType.Text = Nagware.NagwareUtils.GetString("TitleInvalidLic");
				this.licenseLimits.Text = String.Format( Nagware.NagwareUtils.GetString( "FreewareModeLimitation" ) ) ;
				this.licenseUsage.Text = General.Properties.Resources.NA;
				this.licenseUsage.ForeColor = Color.Black;
			}

			// lic has to be assigned before LoadNagware runs, because LoadNagware reads it without
			// a null check.
			this.lic = lv;

			// add nag-ware to this page
			this.LoadNagware() ;
		}

		/// <summary>
		/// The layout depends only on IsLicensed. When unlicensed, the bordered panel grows to 290
		/// and shows the red eval panel, and the info panel moves down to 99 below it. When
		/// licensed, the panel shrinks to 150 and the info panel moves back to 25.
		/// </summary>
		internal void LoadNagware()
		{
			if ( !lic.IsLicensed )
			{
				this.borderedPanel.Height = 290;
				this.panelEvalKey.Visible = true;
				this.licenseInfoPanel.Top = 99;

				// if evaluating => red colors
				// licenseKey ,	licenseType ,	licenseLimits , licenseUsage
				this.licenseKey.ForeColor = Color.FromArgb( 202, 0, 0 );
				this.licenseType.ForeColor = Color.FromArgb( 202, 0, 0 );
				this.licenseLimits.ForeColor = Color.FromArgb( 202, 0, 0 );
				this.licenseUsage.ForeColor = Color.FromArgb( 202, 0, 0 );
			}
			else
			{
				this.borderedPanel.Height = 150;
				this.panelEvalKey.Visible = false;
				this.licenseInfoPanel.Top = 25;

				// if not evaluating => default (black) colors
				this.licenseKey.ForeColor = System.Drawing.SystemColors.ControlText;
				this.licenseType.ForeColor = System.Drawing.SystemColors.ControlText;
				this.licenseLimits.ForeColor = System.Drawing.SystemColors.ControlText;
				this.licenseUsage.ForeColor = System.Drawing.SystemColors.ControlText;
			}

			// This uses the same difference as the expiry date in RefreshData. Exactly 1 takes the
			// singular word and any other value the plural, so 18 gives "18 " followed by
			// DaysText.
			int diff = lic.EvaluationDays - lic.DaysPassed ;
			string daysLeft = diff.ToString() + " ";
			if ( diff == 1 )
			{
				daysLeft += Nagware.NagwareUtils.GetString( "DayText" );
			}
			else
			{
				daysLeft += Nagware.NagwareUtils.GetString( "DaysText" );
			}


			// Both are reset on every call because the extended-eval and invalid branches move
			// btnBuyNow onto btnExtendEval's position and the reseller branches fill
			// contactReseller; without the reset, a later refresh would keep them.
			this.contactReseller.Text = "";
			this.btnBuyNow.Left =  22 ;

			// The branches follow the order of LicenseValidator.OperationType, so each state lands
			// in the matching case; a licensed key matches none and leaves the buttons as
			// RefreshData set them.
			if ( lic.IsShortEval )
			{
				// short eval and not expired
				this.redTitle.Text = String.Format( Nagware.NagwareUtils.GetString( "TitleShortLicAboutToExpire" ), daysLeft );
				this.btnBuyNow.Visible = true;
				// show 2 buttons
				this.btnExtendEval.Visible = true;
			}
			else if ( lic.IsShortEvalExp )
			{
				// short eval and expired
				this.redTitle.Text = Nagware.NagwareUtils.GetString( "TitleShortLicExpired" );
				this.btnBuyNow.Visible = true;
				// 2 buttons
				this.btnExtendEval.Visible = true;
			}
			else if ( lic.IsExtEval )
			{
				// ext eval and not expired
				this.redTitle.Text = String.Format( Nagware.NagwareUtils.GetString( "TitleExtendedLicAboutToExpire" ), daysLeft );
				// move the buy now button to the left
				// only one visible
				this.btnBuyNow.Left =  this.btnExtendEval.Left ;
				this.btnBuyNow.Visible = true;
				this.btnExtendEval.Visible = false;
			}
			else if ( lic.IsExtEvalExp )
			{
				// ext eval and expired
				this.redTitle.Text = Nagware.NagwareUtils.GetString( "TitleExtendedLicExpired" );
				// move the buy now button to the left
				// only one visible
				this.btnBuyNow.Left =  this.btnExtendEval.Left ;
				this.btnBuyNow.Visible = true;
				this.btnExtendEval.Visible = false;

			}
			else if ( lic.IsResellEval )
			{
				// reseller eval and not expired
				this.redTitle.Text = String.Format( Nagware.NagwareUtils.GetString( "TitleResellerLicAboutToExpire" ), daysLeft );
				// show a message with the number of the reseller
				this.contactReseller.Text = Nagware.NagwareUtils.GetString( "ContactResellerAboutToExpire" );
				// hide both buttons
				this.btnBuyNow.Visible = false;
				this.btnExtendEval.Visible = false ;
			}
			else if ( lic.IsResellEvalExp )
			{
				// reseller eval and expired
				this.redTitle.Text = Nagware.NagwareUtils.GetString( "TitleResellerLicExpired" );
				this.contactReseller.Text = Nagware.NagwareUtils.GetString( "ContactResellerExpired" );
				// hide both buttons
				this.btnBuyNow.Visible = false;
				this.btnExtendEval.Visible = false;
			}
			else if ( !lic.IsValid )
			{
				this.redTitle.Text = Nagware.NagwareUtils.GetString( "TitleInvalidLic" );
				licenseType.Text = Nagware.NagwareUtils.GetString( "TitleInvalidLic" ) ;
				this.btnBuyNow.Left = this.btnExtendEval.Left ;
				this.btnBuyNow.Visible = true;
				this.btnExtendEval.Visible = false;
			}


		}
						
		/// <summary>
		/// Raises the same LicenseChanged notification as EditLicense, with null event data, for
		/// code outside the page; nothing happens when no handler is attached.
		/// </summary>
		public void FireLicensingChangedEvent()
		{
			if ( LicenseChanged != null )
			{
				LicenseChanged( this, null ) ;
			}
		}

		#endregion
		#endregion
		#region Properties


		public ESECCrmi.Branding CrmiBranding
		{
			get{ return crmiBranding ; }
			set{ crmiBranding = value ; }
		}


		public ESECCrmi.CRMIIni CrmiIni
		{
			get{ return crmiIni ; }
			set{ crmiIni = value ; }
		}

		/// <summary>
		/// Compared with ComputersAllowed and passed to the edit dialog; a value of -1 makes the
		/// usage label show N/A.
		/// </summary>
		public int ComputersCount
		{
			set{ this.computersCount = value ; }
			get{ return( this.computersCount ) ; }
		}

		public int DeployedAgentsCount
		{
			get{return deployedAgentsCount;}
			set{deployedAgentsCount = value;}
		}
		#endregion

		#region Events

		public event System.EventHandler LicenseChanged;

		#endregion


		#region Framework Operations

		/// <summary>
		/// On first use this caches a NumberFormatInfo for the current culture, ignoring user
		/// overrides and set to zero decimal places, so "N" gives grouped whole numbers, e.g. 1234
		/// shows as 1,234 under en-US. The cache is static, so the culture seen on the first call
		/// is reused by every instance afterwards.
		/// </summary>
		public static string FormatNumber( int number )
		{
			if ( LicensingPage.numberFormatInfo == null )
			{
				LicensingPage.numberFormatInfo = new CultureInfo( CultureInfo.CurrentCulture.LCID, false ).NumberFormat ;
				LicensingPage.numberFormatInfo.NumberDecimalDigits = 0 ;
			}

			string str = number.ToString( "N", numberFormatInfo ) ;

			return ( str ) ;
		}
		#endregion

		#region Framework Fields

		private ESECCrmi.Branding crmiBranding;
		private ESECCrmi.CRMIIni crmiIni;
		private int computersCount;
		private int deployedAgentsCount;
		#endregion
		
		#region Implementation

		private LicenseValidator lic;
		private CultureInfo mainCultureInfo = Thread.CurrentThread.CurrentUICulture;

		#endregion


        private void LicensingPage_Load(object sender, EventArgs e)
        {
            // Loading is the first point at which the labels are filled and lic is set.
            this.RefreshData() ;
        }

        static NumberFormatInfo numberFormatInfo ;

        private void linkEditLicenseKey_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.EditLicense() ;
        }

        private void btnExtendEval_Click(object sender, EventArgs e)
        {
            // The extend button opens the URL GetBuyPageUrl returns for true, while the buy button
            // asks for false.
            Process.Start(Nagware.NagwareUtils.GetBuyPageUrl(true)) ;

        }

        private void btnBuyNow_Click(object sender, EventArgs e)
        {
            // MakeRequest is called with an empty key before the page opens, unlike the call in
            // EditLicense, which passes the previous key.
            Nagware.NagwareUtils.MakeRequest( 5, "" ) ;
            Process.Start(Nagware.NagwareUtils.GetBuyPageUrl(false)) ;
        }

        private void editKey_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            EditLicense();
        }

        private void borderedPanel_Paint(object sender, PaintEventArgs e)
        {
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

            // The link target is the TellMeMoreLink property, read after SetModule selects "Main",
            // and Process.Start opens it.
            ESECCrmi.Settings.Miscellaneous misc = new ESECCrmi.Settings.Miscellaneous();
            misc.SetModule("Main");
            System.Diagnostics.Process.Start(misc.GetProperty("TellMeMoreLink"));

        }

	}

	#endregion

}
