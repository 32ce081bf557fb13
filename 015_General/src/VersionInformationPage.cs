using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using LandetroAppFramework.Services;
using GfiLogging;

namespace General
{
    /// <summary>
    /// Content page of the "Version information" node: product, version and builds of this
    /// installation, and the check for a newer build. The check asks the update server named in
    /// the UpdateTool section of the miscellaneous settings for the latest build of the product
    /// ("builds" with the autocheck id and the installed build); the answer is the number of the
    /// latest build as plain text.
    /// </summary>
    public partial class VersionInformationPage : UserControl
    {
        #region Fields
        private ESECCrmi.Branding crmiBranding;
        private ESECCrmi.CRMIIni crmiIni;
        private CheckForUpdatesService updatesCheckingService;
        #endregion

        public VersionInformationPage()
        {
            InitializeComponent();
        }

        #region Properties
        public ESECCrmi.Branding CrmiBranding
        {
            get { return crmiBranding; }
            set { crmiBranding = value; }
        }

        public ESECCrmi.CRMIIni CrmiIni
        {
            get { return crmiIni; }
            set { crmiIni = value; }
        }

        /// <summary>
        /// The host's check-for-updates service, handed over by the General page.
        /// </summary>
        public CheckForUpdatesService UpdatesCheckingService
        {
            get { return updatesCheckingService; }
            set { updatesCheckingService = value; }
        }
        #endregion

        #region Operations
        /// <summary>
        /// Asks the update server for the latest build and shows whether it is newer than the
        /// installed one, with the download location; a failed check is shown and logged.
        /// </summary>
        public void CheckForNewerVersions()
        {
            GFILog.LogInfo(">>");
            this.Cursor = Cursors.WaitCursor;
            try
            {
                ESECCrmi.Settings.Miscellaneous misc = new ESECCrmi.Settings.Miscellaneous();
                misc.SetModule("UpdateTool");
                string url = misc.GetProperty("UpdateServer").TrimEnd('/') + "/builds?pid=" +
                    Uri.EscapeDataString(GetAutocheckId()) + "&build=" + GetBuild();

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Timeout = 15000;
                string answer;
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    answer = reader.ReadToEnd().Trim();
                }

                int latestBuild = int.Parse(answer);
                if (latestBuild > GetBuild())
                {
                    string location = misc.GetProperty("DownloadLocation");
                    lblNewerBuild.Text = String.Format("Build {0} is available. Download it from {1}.", latestBuild,
                        location.Length > 0 ? location : misc.GetProperty("UpdateServer"));
                }
                else
                {
                    lblNewerBuild.Text = "You are running the latest build.";
                }
            }
            catch (Exception error)
            {
                GFILog.LogError(error.Message);
                lblNewerBuild.Text = String.Format("Could not check for newer builds: {0}", error.Message);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
            GFILog.LogInfo("<<");
        }
        #endregion

        #region Implementation
        /// <summary>
        /// Fills the labels from the branding and the installation file.
        /// </summary>
        private void RefreshData()
        {
            ESECCrmi.Branding branding = crmiBranding ?? new ESECCrmi.Branding();
            ESECCrmi.CRMIIni ini = crmiIni ?? new ESECCrmi.CRMIIni();

            lblProduct.Text = branding.GetProperty("ProductNameLong");
            lblVersion.Text = branding.GetProperty("ProductMajorVer") + "." + branding.GetProperty("ProductMinorVer");
            lblBuild.Text = ini.GetProperty("Build");
            lblAgentBuild.Text = ini.GetProperty("AgentBuild");
        }

        /// <summary>
        /// The product's short name followed by its major version, as the update server knows it.
        /// </summary>
        private string GetAutocheckId()
        {
            ESECCrmi.Branding branding = crmiBranding ?? new ESECCrmi.Branding();
            return branding.GetProperty("ProductNameExtraShort") + branding.GetProperty("ProductMajorVer");
        }

        /// <summary>
        /// The installed build; 0 when the installation file does not give one.
        /// </summary>
        private int GetBuild()
        {
            int build;
            int.TryParse((crmiIni ?? new ESECCrmi.CRMIIni()).GetProperty("Build"), out build);
            return build;
        }

        private void VersionInformationPage_Load(object sender, EventArgs e)
        {
            RefreshData();
        }

        private void linkCheckNewerBuilds_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            CheckForNewerVersions();
        }
        #endregion
    }
}
