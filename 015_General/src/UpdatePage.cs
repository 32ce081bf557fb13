using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using ESECCrmi;
using GfiLogging;

namespace General
{
    /// <summary>
    /// Content page of the "Updates" node: the update settings and flags of toolcfg_updates.xml,
    /// and the start of the update tool (update.exe beside the console), which checks for,
    /// downloads and installs the updates.
    /// </summary>
    public partial class UpdatePage : UserControl
    {
        public UpdatePage()
        {
            InitializeComponent();
        }

        #region Operations
        /// <summary>
        /// Starts the update tool with its window; the tool itself checks for updates and
        /// installs them.
        /// </summary>
        public void CheckForUpdates()
        {
            GFILog.LogInfo(">> Start the updater.");
            try
            {
                // The full path is given: a relative name with a working folder is not found on
                // every platform.
                Process updateProcess = new Process();
                updateProcess.StartInfo.UseShellExecute = false;
                updateProcess.StartInfo.WorkingDirectory = CRMIIni.HomePath;
                updateProcess.StartInfo.FileName = Path.Combine(CRMIIni.HomePath, "update.exe");
                updateProcess.Start();
                lblCheckStatus.Text = "The update tool has been started.";
            }
            catch (Exception error)
            {
                GFILog.LogError(error.Message);
                lblCheckStatus.Text = String.Format("The update tool could not be started: {0}", error.Message);
            }
            GFILog.LogInfo("<<");
        }
        #endregion

        #region Implementation
        /// <summary>
        /// Shows the update settings and whether updates are waiting or were installed.
        /// </summary>
        private void RefreshData()
        {
            Updates updates = new Updates();

            lblAutoCheck.Text = (updates.GetProperty("CheckUpdatesAutomatically") == "1") ? "On" : "Off";
            lblAutoInstall.Text = (updates.GetProperty("InstallUpdatesAutomatically") == "1") ? "On" : "Off";

            // The schedule is shown only when the updates are checked at an interval.
            if (updates.GetProperty("UpdateAtInterval") == "1")
                lblSchedule.Text = String.Format("{0}, at {1}:00", updates.GetProperty("UpdateInterval"),
                    updates.GetProperty("UpdateTime"));
            else
                lblSchedule.Text = "Not scheduled";

            string lastCheck = updates.GetProperty("LastCheck");
            lblLastCheck.Text = (lastCheck.Length > 0) ? lastCheck : "Never";

            if (updates.GetProperty("NewUpdates") == "1")
                lblUpdatesState.Text = Properties.Resources.NewUpdatesDetected;
            else if (updates.GetProperty("NewlyInstalledUpdates") == "1")
                lblUpdatesState.Text = Properties.Resources.NewUpdatesInstalled;
            else
                lblUpdatesState.Text = "";
        }

        private void UpdatePage_VisibleChanged(object sender, EventArgs e)
        {
            // The page is refreshed each time the General page shows it.
            if (this.Visible)
                RefreshData();
        }

        private void linkCheckForUpdates_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            CheckForUpdates();
        }
        #endregion
    }
}
