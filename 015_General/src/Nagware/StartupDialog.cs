using System;
using System.Diagnostics;
using System.Windows.Forms;
using ESECCrmi;
using General;
using GfiLogging;
using LandetroAppFramework;

namespace Nagware
{
    #region Class StartupDialog

    /// <summary>
    /// Dialog shown at the start of the console while it runs without a valid licence: the state
    /// of the evaluation or key, and the ways out of it (enter a key, buy, extend the evaluation).
    /// The texts are the nag texts of NagwareUtils.
    /// </summary>
    public partial class StartupDialog : Form
    {
        #region Fields
        private IFramework framework;
        #endregion

        public StartupDialog()
        {
            InitializeComponent();
        }

        #region Properties
        /// <summary>
        /// The host; the key is entered on its General page.
        /// </summary>
        public IFramework Framework
        {
            get { return framework; }
            set { framework = value; }
        }
        #endregion

        #region Implementation
        /// <summary>
        /// Fills the texts and buttons from the state of the stored key.
        /// </summary>
        private void LoadNagware()
        {
            LicenseValidator lic = new LicenseValidator(new Licensing().GetLicenseKey());
            string productName = new Branding().GetProperty("ProductNameShort");
            this.Text = productName;

            int diff = lic.EvaluationDays - lic.DaysPassed;
            string daysLeft = diff.ToString() + " " + NagwareUtils.GetString(diff == 1 ? "DayText" : "DaysText");

            string title;
            bool aboutToExpire = false;
            // The same operation types as the bottom note of the General page.
            switch (lic.OperationType)
            {
                case 1:
                    title = String.Format(NagwareUtils.GetString("TitleShortLicAboutToExpire"), daysLeft);
                    aboutToExpire = true;
                    break;
                case 2:
                    title = NagwareUtils.GetString("TitleShortLicExpired");
                    break;
                case 3:
                    title = String.Format(NagwareUtils.GetString("TitleExtendedLicAboutToExpire"), daysLeft);
                    aboutToExpire = true;
                    break;
                case 4:
                    title = NagwareUtils.GetString("TitleExtendedLicExpired");
                    break;
                case 5:
                    title = String.Format(NagwareUtils.GetString("TitleResellerLicAboutToExpire"), daysLeft);
                    aboutToExpire = true;
                    break;
                case 6:
                    title = NagwareUtils.GetString("TitleResellerLicExpired");
                    break;
                default:
                    title = NagwareUtils.GetString("TitleInvalidLic");
                    break;
            }
            lblTitle.Text = title;

            if (aboutToExpire)
            {
                lblSubtitle.Text = String.Format(NagwareUtils.GetString("SubtitleAboutToExpire").Replace("[PRODUCT_NAME]", productName),
                    DateTime.Now.AddDays(diff).ToShortDateString());
                lblText.Text = "";
            }
            else
            {
                lblSubtitle.Text = NagwareUtils.GetString("SubtitleExpired").Replace("[PRODUCT_NAME]", productName);
                lblText.Text = NagwareUtils.GetString("FreewareModeLimitation");
            }

            // A reseller's evaluation is bought from the reseller; only a short evaluation can be
            // extended.
            if (lic.OperationType == 5 || lic.OperationType == 6)
            {
                lblText.Text = NagwareUtils.GetString(lic.OperationType == 5 ? "ContactResellerAboutToExpire" : "ContactResellerExpired");
                btnBuyNow.Visible = false;
            }
            btnExtend.Visible = (lic.OperationType == 1 || lic.OperationType == 2);
            btnBuyNow.Text = NagwareUtils.GetString("BuyNowMenuItem");
            btnExtend.Text = NagwareUtils.GetString("ExtendEvaluationMenuItem");
        }

        /// <summary>
        /// Opens a page of the vendor's site in the web browser; where no browser can be started
        /// the link is shown instead.
        /// </summary>
        private void OpenLink(string url)
        {
            try
            {
                Process.Start(url);
            }
            catch (Exception error)
            {
                GFILog.LogError("Cannot open {0}: {1}", url, error.Message);
                CommonUtils.MsgBox.Show(this, String.Format("Open {0} in a web browser.", url),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void StartupDialog_Load(object sender, EventArgs e)
        {
            LoadNagware();
        }

        private void btnEnterKey_Click(object sender, EventArgs e)
        {
            // The General page shows the licence and opens the key dialog over this one.
            if (framework != null)
                framework.SendRequest("initializer", "idGeneral", "select", true, "updateLic");
            this.Close();
        }

        private void btnBuyNow_Click(object sender, EventArgs e)
        {
            // The request is made before the purchase page is opened.
            NagwareUtils.MakeRequest(5, "");
            OpenLink(NagwareUtils.GetBuyPageUrl(false));
        }

        private void btnExtend_Click(object sender, EventArgs e)
        {
            OpenLink(NagwareUtils.GetBuyPageUrl(true));
        }
        #endregion
    }

    #endregion
}
