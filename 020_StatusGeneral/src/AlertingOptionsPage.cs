using System;
using System.Windows.Forms;
using ESECCrmi.Settings;
using LandetroAppFramework;
using LandetroAppFramework.UI;
using LandetroLogging;
using StatusGeneral.Properties;

namespace StatusGeneral
{
    /// <summary>
    /// The alerting options page (idConfigAlerts): shows the mail server the service sends its
    /// mails through, with a link to the alerting options. Answers "select" with "properties"
    /// (from the status pages' "configure alerting" links) by opening the options; the status
    /// pages reload their alerting status when the request returns, and "refreshAlerting" is
    /// broadcast when the options change here; "RefreshAll" (after a wizard or an import) reloads
    /// the summary.
    /// </summary>
    [PageAttribute()]
    public class AlertingOptionsPage : PageControl
    {
        #region Private Members
        private PageHeader pageHeader;
        private Label lblSummary;
        private LinkLabel linkConfigure;
        #endregion

        #region Constructor
        public AlertingOptionsPage()
        {
            InitializeComponent();
        }
        #endregion

        #region Page Overrides
        public override object OnRequest(string senderId, string method, params object[] list)
        {
            try
            {
                LANDETROLog.LogInfo("Method {0}", method);
                if ((method == "select" || method == "Select") && list != null && list.Length > 0 && (list[0] as string) == "properties")
                {
                    return ShowProperties();
                }
                if (method == "RefreshAll")
                {
                    LoadSummary();
                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Error in OnRequest: " + ex.Message);
            }
            return null;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Opens the alerting options; when they are saved the summary is reloaded and the pages
        /// that show the alerting status are told.
        /// </summary>
        private DialogResult ShowProperties()
        {
            DialogResult result;
            using (AlertingOptionsDialog dialog = new AlertingOptionsDialog())
            {
                result = dialog.ShowDialog(this.FindForm());
            }
            if (result == DialogResult.OK)
            {
                LoadSummary();
                Framework.BroadcastRequest(ID, "refreshAlerting");
            }
            return result;
        }

        /// <summary>
        /// Shows the first mail server and its sender, or that alerting is not configured.
        /// </summary>
        private void LoadSummary()
        {
            Alerting alerting = new Alerting();
            if (alerting.MoveFirstMailServer() == -1)
            {
                lblSummary.Text = Resources.AlertingNotConfigured;
            }
            else
            {
                lblSummary.Text = string.Format(Resources.AlertingSummary,
                    alerting.GetMailServerProperty("ServerName"),
                    alerting.GetMailServerProperty("Port"),
                    alerting.GetMailServerProperty("SenderEmail"));
            }
        }

        private void linkConfigure_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ShowProperties();
        }

        private void AlertingOptionsPage_Load(object sender, EventArgs e)
        {
            this.pageHeader.Title = this.Caption.Replace("&", "");
            LoadSummary();
        }

        private void InitializeComponent()
        {
            this.pageHeader = new PageHeader();
            this.lblSummary = new Label();
            this.linkConfigure = new LinkLabel();
            this.panelPageContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // pageHeader
            // 
            this.pageHeader.Dock = DockStyle.Top;
            this.pageHeader.Description = Resources.AlertingOptionsDescription;
            this.pageHeader.ImageMain = Resources.monitor32;
            this.pageHeader.Name = "pageHeader";
            // 
            // lblSummary
            // 
            this.lblSummary.Dock = DockStyle.Top;
            this.lblSummary.Height = 48;
            this.lblSummary.Name = "lblSummary";
            this.lblSummary.Padding = new Padding(8, 8, 0, 0);
            // 
            // linkConfigure
            // 
            this.linkConfigure.Dock = DockStyle.Top;
            this.linkConfigure.Height = 24;
            this.linkConfigure.LinkColor = System.Drawing.Color.RoyalBlue;
            this.linkConfigure.Name = "linkConfigure";
            this.linkConfigure.Text = Resources.ConfigureAlerting;
            this.linkConfigure.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkConfigure_LinkClicked);
            // 
            // panelPageContent: docked from the last one added
            // 
            this.panelPageContent.Controls.Add(this.linkConfigure);
            this.panelPageContent.Controls.Add(this.lblSummary);
            this.panelPageContent.Controls.Add(this.pageHeader);
            // 
            // AlertingOptionsPage
            // 
            this.Name = "AlertingOptionsPage";
            this.Load += new EventHandler(this.AlertingOptionsPage_Load);
            this.panelPageContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
