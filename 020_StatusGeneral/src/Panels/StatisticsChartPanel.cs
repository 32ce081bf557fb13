using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using LandetroAppFramework.UI;
using LandetroAppFramework.UI.ToolStrips;
using StatusComm;
using StatusGeneral.Properties;

namespace StatusGeneral.Panels
{
    /// <summary>
    /// Statistics Chart Panel class: device accesses allowed and blocked, stacked per item (device
    /// category, connectivity port); the chart waits for ShowChart where a panel asks for that.
    /// </summary>
    public abstract class StatisticsChartPanel : DashboardPanel
    {
        #region ClearStatistics Event
        /// <summary>
        /// Clear statistics delegate method.
        /// </summary>
        private EventHandler clearStatistics;
        /// <summary>
        /// Clear statistics event handler.
        /// </summary>
        public event EventHandler ClearStatistics
        {
            add { clearStatistics += value; }
            remove { clearStatistics -= value; }
        }
        #endregion

        #region Fields
        /// <summary>
        /// Flag to indicate if the chart must be shown; cleared by a panel that waits for ShowChart.
        /// </summary>
        protected bool showChart = true;
        /// <summary>
        /// True when the last values hold at least one access.
        /// </summary>
        private bool hasValues = false;
        #endregion

        #region Constructor
        /// <summary>
        /// Class constructor.
        /// </summary>
        protected StatisticsChartPanel()
        {
            InitializeComponent();
            LoadSeries();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Shows the chart once the page has loaded.
        /// </summary>
        public void ShowChart()
        {
            this.showChart = true;
            this.UpdateStatus();
        }

        /// <summary>
        /// Sets the allowed and blocked accesses of every item; may be called from a worker thread.
        /// </summary>
        /// <param name="computerStatistics">Statistics instance to load the values.</param>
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
        /// The name and the statistics of every item, in the chart's order.
        /// </summary>
        /// <param name="computerStatistics">Statistics instance to read, null for none.</param>
        protected abstract IEnumerable<KeyValuePair<string, StatisticData>> GetValues(ComputerStatisticsData computerStatistics);

        /// <summary>
        /// One allowed and one blocked series, stacked per item.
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
            this.hasValues = false;
            foreach (KeyValuePair<string, StatisticData> item in GetValues(computerStatistics))
            {
                this.chartStatus.Series[0].Points.AddXY(item.Key, new object[] { item.Value.Allowed });
                this.chartStatus.Series[1].Points.AddXY(item.Key, new object[] { item.Value.Blocked });
                this.hasValues |= item.Value.Total != 0;
            }
            this.UpdateStatus();
        }

        /// <summary>
        /// Shows the chart when there are values, the empty-state label otherwise.
        /// </summary>
        private void UpdateStatus()
        {
            if (this.showChart)
            {
                this.chartStatus.Visible = this.hasValues;
                this.lblNoValues.Visible = !this.hasValues;
            }
        }
        #endregion

        #region Menu methods
        /// <summary>
        /// Called when the Clear All Statistics menu item is pressed.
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
        /// Delegate used to set the statistics values in the UI thread.
        /// </summary>
        private delegate void RefreshStatusDelegate(ComputerStatisticsData computerStatistics);
        #endregion

        #region Designer
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        protected Dundas.Charting.WinControl.Chart chartStatus;
        protected System.Windows.Forms.Label lblNoValues;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem clearAllStatisticsToolStripMenuItem;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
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
            // StatisticsChartPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Size = new System.Drawing.Size(400, 230);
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
