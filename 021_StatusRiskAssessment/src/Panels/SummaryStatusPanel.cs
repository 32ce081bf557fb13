/*
 * Fills a grid of labels with the figures from one scan result and links to the device usage
 * statistics page. LoadPanelData writes each figure as text. When no result is given, it writes
 * the NA resource string into every label instead. Errors are logged by message only. The link
 * does something only after the host has set Framework and ParentPageId.
 */
using LandetroAppFramework;
using LandetroAppFramework.UI;
using StatusRiskAssessment.Models;
using System.Windows.Forms;
using StatusRiskAssessment.Properties;

namespace StatusRiskAssessment.Panels
{
    /// <summary>
    /// Dashboard panel displaying summary status information
    /// </summary>
    public partial class SummaryStatusPanel : DashboardPanel
    {
        /// <summary>
        /// Set by the host; while it is null, clicking the statistics link does nothing.
        /// </summary>
        public IFramework Framework { get; set; }

        public string ParentPageId { get; set; }

        public SummaryStatusPanel()
        {
            InitializeComponent();
        }

        public void LoadPanelData(ScanResult scanResult)
        {
            try
            {
                if (scanResult != null)
                {
                    lblTime.Text = scanResult.Time.ToString();
                    lblTarget.Text = scanResult.Target;
                    lblScannedEndpoints.Text = scanResult.ScannedCount.ToString();
                    lblSuccessfulScans.Text = scanResult.SuccessCount.ToString();
                    lblProtectedEndpoints.Text = scanResult.ProtectedCount.ToString();
                    // Derived rather than read: successful scans minus protected ones, so 8
                    // successes with 5 protected shows 3.
                    lblUnprotectedEndpoints.Text = (scanResult.SuccessCount - scanResult.ProtectedCount).ToString(); 
                    lblDevicesDiscovered.Text = scanResult.DevicesCount.ToString();

                    // The tooltip repeats the full target text on the target label.
                    ttTarget.SetToolTip(lblTarget, scanResult.Target);
                }
                else
                {
                    lblTime.Text = Resources.NA;
                    lblTarget.Text = Resources.NA;
                    lblScannedEndpoints.Text = Resources.NA;
                    lblSuccessfulScans.Text = Resources.NA;
                    lblProtectedEndpoints.Text = Resources.NA;
                    lblUnprotectedEndpoints.Text = Resources.NA;
                    lblDevicesDiscovered.Text = Resources.NA;
                }
            }
            catch (System.Exception ex)
            {
                LandetroLogging.LANDETROLog.LogError("Error loading panel data: {0}", ex.Message);
            }
        }

        private void llViewDeviceUsageStatistics_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (Framework != null)
            {
                // Sends a Select request for idMonitorStatistics under ParentPageId; what follows
                // depends on the framework.
                Framework.SendRequest(ParentPageId, "idMonitorStatistics", "Select", true);
            }
        }
    }
}
