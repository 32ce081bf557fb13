using System;
using System.Windows.Forms;
using LandetroAppFramework;
using LandetroAppFramework.UI;
using LandetroLogging;
using ESECCrmi.Settings;

namespace DeviceScan
{
    /// <summary>
    /// The device scan page (idDeviceScan): shows the current scan settings in the summary
    /// control, whose links open the scan options. Answers the requests of the Quick Start wizard
    /// and of the risk-assessment page: "select"/"Select" (the framework shows the page),
    /// "RefreshScanSettings" and "RefreshAll" (reload the summary), "ScanOptions" (edits the given
    /// Scan in the options dialog) and "StartScan" (records the scan request that the service
    /// runs; the risk-assessment page follows its state and reads the results).
    /// </summary>
    [Page]
    public class DeviceScanPage : PageControl
    {
        #region Private Members

        private PageHeader pageHeader;
        private ColumnActionsPanel columnActionsPanel;
        private Label labelScanState;

        #endregion

        #region Constructor

        public DeviceScanPage()
        {
            // The category and port names of the summary and of the options dialog are read from
            // these tables, which stay empty until they are built.
            ResourceStructures.InitializeResourceStructures();

            InitializeComponent();
        }

        #endregion

        #region Page Overrides

        public override object OnRequest(string senderId, string method, params object[] list)
        {
            LANDETROLog.LogInfo("DeviceScanPage: request {0} from {1}", method, senderId);

            switch (method)
            {
                case "select":
                case "Select":
                    // The framework brings the page to the front; nothing else is asked.
                    break;

                case "RefreshAll":
                case "RefreshScanSettings":
                    this.columnActionsPanel.ReloadActionsPreview();
                    break;

                case "ScanOptions":
                    return ShowScanOptions((Scan)list[0]);

                case "StartScan":
                    StartScan();
                    break;
            }

            return null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Opens the scan options on the caller's settings object, which keeps the changes: the
        /// caller (the Quick Start wizard) commits them itself.
        /// </summary>
        private DialogResult ShowScanOptions(Scan scanSettings)
        {
            using (ScanDetailsProperties options = new ScanDetailsProperties(scanSettings))
            {
                options.WorkInMemory = true;
                return options.ShowDialog();
            }
        }

        /// <summary>
        /// Records the scan request in the scan settings, where the service picks it up and the
        /// risk-assessment page follows its state until the scan is idle again.
        /// </summary>
        private void StartScan()
        {
            Scan scanSettings = new Scan();
            scanSettings.Begin();
            scanSettings.ScanRequest = Scan.ScanningState.scan_START;
            scanSettings.Commit();

            this.labelScanState.Text = Properties.Resources.StartScanning;
            LANDETROLog.LogInfo("DeviceScanPage: scan requested");
        }

        private void DeviceScanPage_Load(object sender, EventArgs e)
        {
            this.pageHeader.Title = this.Caption.Replace("&", "");
            this.columnActionsPanel.ReloadActionsPreview();
        }

        private void InitializeComponent()
        {
            this.pageHeader = new PageHeader();
            this.columnActionsPanel = new ColumnActionsPanel();
            this.labelScanState = new Label();
            this.panelPageContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // pageHeader
            // 
            this.pageHeader.Dock = DockStyle.Top;
            this.pageHeader.Name = "pageHeader";
            // 
            // columnActionsPanel
            // 
            this.columnActionsPanel.Dock = DockStyle.Top;
            this.columnActionsPanel.Name = "columnActionsPanel";
            // 
            // labelScanState
            // 
            this.labelScanState.Dock = DockStyle.Top;
            this.labelScanState.Name = "labelScanState";
            this.labelScanState.Height = 24;
            this.labelScanState.Padding = new Padding(8, 0, 0, 0);
            // 
            // panelPageContent: docked from the last one added
            // 
            this.panelPageContent.Controls.Add(this.labelScanState);
            this.panelPageContent.Controls.Add(this.columnActionsPanel);
            this.panelPageContent.Controls.Add(this.pageHeader);
            // 
            // DeviceScanPage
            // 
            this.ID = "idDeviceScan";
            this.Name = "DeviceScanPage";
            this.Load += new EventHandler(this.DeviceScanPage_Load);
            this.panelPageContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
