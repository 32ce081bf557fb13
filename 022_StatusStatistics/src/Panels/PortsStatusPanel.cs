using System;
using System.Drawing;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using LandetroAppFramework.UI;
using LandetroAppFramework.UI.ToolStrips;
using StatusComm;
using StatusStatistics.Properties;

namespace StatusStatistics.Panels
{
    /// <summary>
    /// Ports Status Panel class: device accesses allowed and blocked per connectivity port
    /// </summary>
    public class PortsStatusPanel : DashboardPanel
    {
        #region ClearStatistics Event
        /// <summary>
        /// Clear statistics delegate method
        /// </summary>
        private EventHandler clearStatistics;
        /// <summary>
        /// Clear statistics event handler
        /// </summary>
        public event EventHandler ClearStatistics
        {
            add { clearStatistics += value; }
            remove { clearStatistics -= value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Class constructor
        /// </summary>
        public PortsStatusPanel()
        {
            InitializeComponent();
            LoadSeries();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Sets the allowed and blocked accesses of every connectivity port; may be called from a
        /// worker thread
        /// </summary>
        /// <param name="computerStatistics">Statistics instance to load the values</param>
        public void SetValues(ComputerStatisticsData computerStatistics)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new RefreshStatusDelegate(this.SetValuesMain), new object[] { computerStatistics });
            }
            else
            {
                this.SetValuesMain(computerStatistics);
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// One allowed and one blocked series, stacked per port
        /// </summary>
        private void LoadSeries()
        {
            this.chartStatus.Series.Clear();
            this.chartStatus.Series.Add(Resources.SerieAllow);
            this.chartStatus.Series.Add(Resources.SerieBlocked);
            this.chartStatus.Series[0].Type = SeriesChartType.StackedColumn;
            this.chartStatus.Series[0].YValueType = ChartValueTypes.Int;
            this.chartStatus.Series[0].Color = Color.FromArgb(255, 0, 100, 0);
            this.chartStatus.Series[0].BorderColor = Color.FromArgb(64, 64, 64);
            this.chartStatus.Series[1].Type = SeriesChartType.StackedColumn;
            this.chartStatus.Series[1].YValueType = ChartValueTypes.Int;
            this.chartStatus.Series[1].Color = Color.FromArgb(255, 250, 0, 0);
            this.chartStatus.Series[1].BorderColor = Color.FromArgb(64, 64, 64);
            this.chartStatus.ChartAreas[0].Axes[1].MajorGrid.LineColor = Color.LightGray;
        }

        private void SetValuesMain(ComputerStatisticsData computerStatistics)
        {
            this.chartStatus.Series[0].Points.Clear();
            this.chartStatus.Series[1].Points.Clear();
            bool hasValues = false;
            foreach (ConectivityPorts port in Enum.GetValues(typeof(ConectivityPorts)))
            {
                StatisticData data = computerStatistics != null ? computerStatistics.GetPortStatisticData(port) : new StatisticData();
                string name = Resources.ResourceManager.GetString("Port" + port.ToString(), Resources.Culture);
                this.chartStatus.Series[0].Points.AddXY(name, new object[] { data.Allowed });
                this.chartStatus.Series[1].Points.AddXY(name, new object[] { data.Blocked });
                hasValues |= data.Total != 0;
            }
            this.chartStatus.Visible = hasValues;
            this.lblNoValues.Visible = !hasValues;
        }
        #endregion

        #region Menu methods
        /// <summary>
        /// Called when the Clear All Statistics menu item is pressed
        /// </summary>
        private void clearAllStatisticsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (clearStatistics != null)
            {
                clearStatistics(this, null);
            }
        }
        #endregion

        #region Delegates
        /// <summary>
        /// Delegate used to set the statistics values in the UI thread
        /// </summary>
        private delegate void RefreshStatusDelegate(ComputerStatisticsData computerStatistics);
        #endregion

        #region Designer
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Dundas.Charting.WinControl.Chart chartStatus;
        private System.Windows.Forms.Label lblNoValues;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem clearAllStatisticsToolStripMenuItem;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Dundas.Charting.WinControl.ChartArea chartArea1 = new Dundas.Charting.WinControl.ChartArea();
            Dundas.Charting.WinControl.Legend legend1 = new Dundas.Charting.WinControl.Legend();
            this.chartStatus = new Dundas.Charting.WinControl.Chart();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.clearAllStatisticsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lblNoValues = new System.Windows.Forms.Label();
            this.pnlClient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartStatus)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlClient
            // 
            this.pnlClient.Controls.Add(this.lblNoValues);
            this.pnlClient.Controls.Add(this.chartStatus);
            this.pnlClient.ContextMenuStrip = this.contextMenuStrip;
            // 
            // chartStatus
            // 
            this.chartStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.chartStatus.Location = new System.Drawing.Point(6, 6);
            this.chartStatus.Size = new System.Drawing.Size(386, 188);
            chartArea1.AxisX.LabelStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F);
            chartArea1.AxisY.LabelStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            chartArea1.Name = "Default";
            this.chartStatus.ChartAreas.Add(chartArea1);
            legend1.Name = "Default";
            this.chartStatus.Legends.Add(legend1);
            this.chartStatus.Name = "chartStatus";
            this.chartStatus.ContextMenuStrip = this.contextMenuStrip;
            this.chartStatus.Visible = false;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearAllStatisticsToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Renderer = new ContextMenuStripRenderer();
            // 
            // clearAllStatisticsToolStripMenuItem
            // 
            this.clearAllStatisticsToolStripMenuItem.Name = "clearAllStatisticsToolStripMenuItem";
            this.clearAllStatisticsToolStripMenuItem.Text = Resources.ClearAllStatistics;
            this.clearAllStatisticsToolStripMenuItem.Click += new System.EventHandler(this.clearAllStatisticsToolStripMenuItem_Click);
            // 
            // lblNoValues
            // 
            this.lblNoValues.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNoValues.AutoEllipsis = true;
            this.lblNoValues.Location = new System.Drawing.Point(9, 12);
            this.lblNoValues.Name = "lblNoValues";
            this.lblNoValues.Size = new System.Drawing.Size(380, 15);
            this.lblNoValues.Text = Resources.NoStatistics;
            // 
            // PortsStatusPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "PortsStatusPanel";
            this.Size = new System.Drawing.Size(400, 230);
            this.Text = Resources.PortsStatus;
            this.pnlClient.ResumeLayout(false);
            this.pnlClient.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartStatus)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
