/*
 * Shows one scan result on this panel: the gauge needle's risk level, the time of the last scan,
 * and which action links appear. LoadPanelData keeps the result in a field. The link handler for
 * unprotected computers later reads that field to build its list of names. Each link handler sends
 * a request to the parent page through Framework, and does nothing while Framework is null.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGauges.Core.Base;
using DevExpress.XtraGauges.Core.Model;
using DevExpress.XtraGauges.Base;
using LandetroAppFramework.UI;
using LandetroAppFramework;
using StatusRiskAssessment.Models;
using StatusRiskAssessment.Properties;
 

namespace StatusRiskAssessment.Panels
{
    /// <summary>
    /// Panel displaying information related to data leakage risk
    /// </summary>
    public partial class DataLeakageStatusPanel : DashboardPanel
    {
        #region Fields

        /// <summary>
        /// Current scan result information
        /// </summary>
        private ScanResult scanResult;

        #endregion

        #region Properties

        /// <summary>
        /// AU framework
        /// </summary>
        public IFramework Framework { get; set; }

        /// <summary>
        /// Parent page ID
        /// </summary>
        public string ParentPageId { get; set; }

        #endregion

        #region Constructors and destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DataLeakageStatusPanel" /> class.
        /// </summary>
        public DataLeakageStatusPanel()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Init panel.
        /// </summary>
        /// <param name="scanResult"> The scan result object. </param>
        public void LoadPanelData(ScanResult scanResult)
        {
            // The field is stored before the try, so the click handlers see this result even if
            // filling the controls fails below.
            this.scanResult = scanResult;

            try
            {
            if (scanResult != null)
            {
                // The needle sits on the designer's arc scale, whose MaxValue is 10.
                arcScaleNeedleComponent.Value = (float)scanResult.RiskLevel;
                // Long date, then short time, both in the current culture, joined by ", ".
                lblLastUpdate.Text = string.Format("{0}, {1}", scanResult.Time.ToLongDateString(), scanResult.Time.ToShortTimeString());

                // Show the link to deploy the agent if at least one agent needs to be deployed
                var showProtectLink = scanResult.Results.Any(r => r.Computer.IsScanned && (!r.Computer.IsProtected || !r.Computer.IsLastVersionAgent));
                // This test must match the filter in llProtectComputers_LinkClicked, so the link
                // appears only when a click would send at least one name.
                llProtectComputers.Visible = showProtectLink;
                llShowScanDetails.Visible = true;
                llReassessRiskLevel.Text = Resources.ReassessRiskLevel;
            }
            else
            {
                // With no result, the needle goes back to 0, the detail and protect links are
                // hidden, and the reassess link reads as a first assessment.
                arcScaleNeedleComponent.Value = 0;
                lblLastUpdate.Text = Resources.NA;
                llProtectComputers.Visible = false;
                llShowScanDetails.Visible = false;
                llReassessRiskLevel.Text = Resources.AssessRiskLevel;
            }
            }
            catch (Exception ex)
            {
                // Only the message is logged and the exception is swallowed. Controls set before
                // the failure keep their new values; the rest keep their old ones.
                LandetroLogging.LANDETROLog.LogError("Error loading panel data: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Deploy all unprotected computers
        /// </summary>
        private void llProtectComputers_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (this.Framework != null && this.scanResult != null)
            {
                // A computer counts when it was scanned and either lacks protection or lacks the
                // latest agent.
                var computerNames = this.scanResult.Results.Where(r => r.Computer.IsScanned && (!r.Computer.IsProtected || !r.Computer.IsLastVersionAgent))
                    .Select(c => c.Computer.Name).ToList();

                this.Framework.SendRequest(this.ParentPageId, "idComputers", "AddComputersWithoutDeployment", true, true, computerNames);
            }
        }

        /// <summary>
        /// Restart risk assessment
        /// </summary>
        private void llReassessRiskLevel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (this.Framework != null)
            {
                // The null argument means no payload goes with the scan request.
                this.Framework.SendRequest(ParentPageId, "idDeviceScan", "StartScan", false, true, null);
            }
        }

        /// <summary>
        /// Go to the device scan panel
        /// </summary>
        private void llShowScanDetails_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (this.Framework != null)
            {
                this.Framework.SendRequest(ParentPageId, "idDeviceScan", "Select", true);
            }
        }

        private void gcRiskLevel_Resize(object sender, EventArgs e)
        {
            var gaugeBounds = this.circularGauge.Bounds;

            // Centers the gauge horizontally with integer division: a control 400 wide and a gauge
            // 292 wide give a left of 54. A control narrower than the gauge gives a negative left.
            // Y and size stay unchanged.
            var left = (this.gcRiskLevel.Width - gaugeBounds.Width) / 2;

            this.circularGauge.Bounds = new System.Drawing.Rectangle(new System.Drawing.Point(left, gaugeBounds.Y), gaugeBounds.Size);
        }

        #endregion
    }
}
