using System;
using System.Windows.Forms;
using DeploymentComm;
using ESECCrmi;
using LandetroAppFramework;
using LandetroAppFramework.UI;
using LandetroLogging;
using StatusComm;
using StatusGeneral.Properties;

namespace StatusGeneral
{
    /// <summary>
    /// The deployment status page (idMonitorDeployment), which the computers page selects after it
    /// starts a deployment: lists the deployment status events the service sends to the console
    /// ("DeploymentEvent", relayed by StatusMonitorComm), one row each.
    /// </summary>
    [PageAttribute()]
    public class DeploymentStatusPage : PageControl
    {
        #region Private Members
        private PageHeader pageHeader;
        private ListView listEvents;
        #endregion

        #region Constructor
        public DeploymentStatusPage()
        {
            InitializeComponent();
        }
        #endregion

        #region Page Overrides
        public override void OnClose()
        {
            StatusMonitorComm.MonitorComm.CommunicationDataReceived -= new StatusMonitorComm.CommunicationDelegate(MonitorComm_CommunicationDataReceived);
        }
        #endregion

        #region Private Methods
        private void MonitorComm_CommunicationDataReceived(string protocolName, object data)
        {
            try
            {
                if (protocolName == "DeploymentEvent" && data is DeploymentStatusArgs)
                {
                    AddEvent((DeploymentStatusArgs)data);
                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Error showing a deployment event: " + ex.Message);
            }
        }

        /// <summary>
        /// Adds a row for a deployment status event.
        /// </summary>
        private void AddEvent(DeploymentStatusArgs args)
        {
            ListViewItem item = new ListViewItem(args.Timestamp.ToString());
            item.SubItems.Add(args.ComputerName);
            item.SubItems.Add(GetTypeText(args.DeploymentType));
            item.SubItems.Add(GetStatusText(args.Status));
            // a queued deployment reports no progress (-1)
            item.SubItems.Add(args.Progress >= 0 ? args.Progress.ToString() + "%" : Resources.NA);
            item.SubItems.Add(FormatMessage(args.Message));
            listEvents.Items.Add(item);
            item.EnsureVisible();
        }

        /// <summary>
        /// Returns the text of a deployment type.
        /// </summary>
        private string GetTypeText(DeploymentHistory.DeploymentType type)
        {
            switch (type)
            {
                case DeploymentHistory.DeploymentType.Install:
                    return Resources.DeploymentInstall;
                case DeploymentHistory.DeploymentType.Uninstall:
                    return Resources.DeploymentUninstall;
                case DeploymentHistory.DeploymentType.Update:
                    return Resources.DeploymentUpdate;
                default:
                    return Resources.NA;
            }
        }

        /// <summary>
        /// Returns the text of a deployment status.
        /// </summary>
        private string GetStatusText(DeploymentStatus status)
        {
            switch (status)
            {
                case DeploymentStatus.Queued:
                    return Resources.DeploymentQueued;
                case DeploymentStatus.Running:
                    return Resources.DeploymentRunning;
                case DeploymentStatus.Failed:
                    return Resources.DeploymentFailed;
                case DeploymentStatus.Successfull:
                    return Resources.DeploymentSucceeded;
                case DeploymentStatus.Canceled:
                    return Resources.DeploymentCanceled;
                case DeploymentStatus.Scheduled:
                    return Resources.DeploymentScheduled;
                default:
                    return status.ToString();
            }
        }

        /// <summary>
        /// Returns the text of a message of the deployment plug-in: a resource key followed by
        /// '|'-separated arguments, as the agents page's debug logs dialog reads them.
        /// </summary>
        private string FormatMessage(string message)
        {
            string resultMessage = "";

            string[] parameters = message.Split("|".ToCharArray());
            if (parameters.Length == 1)
            {
                resultMessage = Resources.ResourceManager.GetString(parameters[0]);
            }
            else if (parameters.Length > 1)
            {
                object[] paramObject = new object[parameters.Length - 1];
                for (int i = 1; i < parameters.Length; i++)
                {
                    paramObject[i - 1] = parameters[i];
                }
                resultMessage = String.Format(Resources.ResourceManager.GetString(parameters[0]) ?? parameters[0], paramObject);
            }
            // an unknown key, or the empty one of a step without a message, is shown as it came
            if (resultMessage == null)
                resultMessage = message;

            return resultMessage;
        }

        private void DeploymentStatusPage_Load(object sender, EventArgs e)
        {
            this.pageHeader.Title = this.Caption.Replace("&", "");
            StatusMonitorComm.MonitorComm.CommunicationDataReceived += new StatusMonitorComm.CommunicationDelegate(MonitorComm_CommunicationDataReceived);
        }

        private void InitializeComponent()
        {
            this.pageHeader = new PageHeader();
            this.listEvents = new ListView();
            this.panelPageContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // pageHeader
            // 
            this.pageHeader.Dock = DockStyle.Top;
            this.pageHeader.Description = Resources.DeploymentDescription;
            this.pageHeader.ImageMain = Resources.monitor32;
            this.pageHeader.Name = "pageHeader";
            // 
            // listEvents
            // 
            this.listEvents.Columns.Add(Resources.DeploymentTime, 130);
            this.listEvents.Columns.Add(Resources.DeploymentComputer, 120);
            this.listEvents.Columns.Add(Resources.DeploymentType, 80);
            this.listEvents.Columns.Add(Resources.DeploymentStatus, 80);
            this.listEvents.Columns.Add(Resources.DeploymentProgress, 60);
            this.listEvents.Columns.Add(Resources.DeploymentMessage, 300);
            this.listEvents.Dock = DockStyle.Fill;
            this.listEvents.FullRowSelect = true;
            this.listEvents.Name = "listEvents";
            this.listEvents.View = View.Details;
            // 
            // panelPageContent: docked from the last one added
            // 
            this.panelPageContent.Controls.Add(this.listEvents);
            this.panelPageContent.Controls.Add(this.pageHeader);
            // 
            // DeploymentStatusPage
            // 
            this.Name = "DeploymentStatusPage";
            this.Load += new EventHandler(this.DeploymentStatusPage_Load);
            this.panelPageContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
