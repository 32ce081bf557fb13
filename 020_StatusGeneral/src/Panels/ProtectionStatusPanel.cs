using System;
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
    /// Protection Status Panel class
    /// </summary>
    public class ProtectionStatusPanel : DashboardPanel
    {
        #region ViewLogsBrowser Event
        /// <summary>
        /// Link clicked delegate method
        /// </summary>
        private EventHandler viewLogsBrowser;
        /// <summary>
        /// Link clicked event handler
        /// </summary>
        public event EventHandler ViewLogsBrowser
        {
            // Handlers are kept in a private delegate so the link click can raise the event only
            // when at least one subscriber is attached.
            add { viewLogsBrowser += value; }
            remove { viewLogsBrowser -= value; }
        }
        #endregion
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
            // Same pattern as ViewLogsBrowser: the context menu item raises this only while a
            // subscriber is attached.
            add { clearStatistics += value; }
            remove { clearStatistics -= value; }
        }
        #endregion

        #region Fields
        /// <summary>
        /// Flag to indicate if the chart must be shown
        /// </summary>
        private bool showChart = false;
        #endregion

        #region Constructor
        /// <summary>
        /// Class constructor
        /// </summary>
        public ProtectionStatusPanel()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
        #endregion

        #region ProtectionStatusPanel Events
        /// <summary>
        /// Method that handles the Load event of the ProtectionStatusPanel control
        /// </summary>
        /// <param name="sender">Source object</param>
        /// <param name="e">Event parameters</param>
        private void ProtectionStatusPanel_Load(object sender, EventArgs e)
        {
            // Series and axes are built before subscribing to monitor events, so an event that
            // calls UpdateStatus or SetValues finds both series already present.
            this.LoadSeries();

            // Apply the flat tool strip render to the context menu
            contextMenuStrip.Renderer = new ContextMenuStripRenderer();

            // These subscriptions are never removed in Dispose, so the static MonitorComm keeps a
            // reference to this panel for as long as the event source lives.
            StatusMonitorComm.MonitorComm.DatabaseStatusChanged +=
                new StatusMonitorComm.StatusChangedDelegate(
                this.MonitorComm_DatabaseStatusChanged);
            // Each statistics load reruns UpdateStatus, so the message label is replaced by the
            // chart once loading finishes.
            StatusMonitorComm.MonitorComm.StatisticsLoad +=
                new StatusMonitorComm.StatusChangedDelegate(
                this.MonitorComm_StatisticsLoad);
        }
        #endregion

        #region StatusChart Methods
        /// <summary>
        /// Method that loads the statistic chart series
        /// </summary>
        private void LoadSeries()
        {
            // X axis label format hour
            this.chartStatus.ChartAreas[0].Axes[0].LabelStyle.Format = "t";
            // Axis grid lines color
            this.chartStatus.ChartAreas[0].Axes[0].MajorGrid.LineColor = Color.LightGray;
            // Axes[0] is the X axis and Axes[1] is the Y axis of the single designer chart area.
            this.chartStatus.ChartAreas[0].Axes[1].MajorGrid.LineColor = Color.LightGray;

            // Clear series collection
            this.chartStatus.Series.Clear();

            // Add allowing and blocking Y values columns series
            this.chartStatus.Series.Add(Resources.SerieAllow);
            // The designer's "Default" series was cleared above, so from here on index 0 is always
            // the allow series and index 1 is the blocked series; SetValuesMain relies on this
            // order.
            this.chartStatus.Series.Add(Resources.SerieBlocked);
            // Both series are stacked columns on the same time points, so each column's height is
            // allowed plus blocked, for example 30 allowed and 5 blocked stack to 35.
            this.chartStatus.Series[0].Type = SeriesChartType.StackedColumn;
            this.chartStatus.Series[0].XValueType = ChartValueTypes.DateTime;
            this.chartStatus.Series[0].YValueType = ChartValueTypes.Int;
            this.chartStatus.Series[0].Color = Color.FromArgb(255, 0, 100, 0);
            this.chartStatus.Series[0].BorderColor = Color.FromArgb(64, 64, 64);
            this.chartStatus.Series[0].BackGradientType = GradientType.TopBottom;
            // Blocked series takes the same types as the allow series so the two stack on
            // identical DateTime X values.
            this.chartStatus.Series[1].Type = SeriesChartType.StackedColumn;
            this.chartStatus.Series[1].XValueType = ChartValueTypes.DateTime;
            this.chartStatus.Series[1].YValueType = ChartValueTypes.Int;
            this.chartStatus.Series[1].Color = Color.FromArgb(255, 250, 0, 0);
            this.chartStatus.Series[1].BorderColor = Color.FromArgb(64, 64, 64);
            this.chartStatus.Series[1].BackGradientType = GradientType.TopBottom;

            // Adjust axes minimums and maximums
            this.AdjustAxes(StatusMonitorComm.MonitorComm.MinDateTime, StatusMonitorComm.MonitorComm.MaxDateTime);
        }

        /// <summary>
        /// Adjust the chart axes
        /// </summary>
        /// <param name="min">minimum X axis value</param>
        /// <param name="max">maximum X axis value</param>
        private void AdjustAxes(DateTime min, DateTime max)
        {
            // The chart stores DateTime X values as OLE Automation doubles, so the limits must be
            // converted the same way to line up with the bound points.
            this.chartStatus.ChartAreas[0].AxisX.Minimum = min.ToOADate();
            this.chartStatus.ChartAreas[0].AxisX.Maximum = max.ToOADate();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Show the chart and adjust the controls costume to the user
        /// </summary>
        public void ShowChart()
        {
            // Until this flag is set, UpdateStatus does nothing, so the chart and the message
            // label keep their designer visibility.
            this.showChart = true;

            this.UpdateStatus();
        }
        #endregion

        #region MonitorComm Events
        /// <summary>
        /// Method that handles the StatisticsLoad event of the MonitorComm class
        /// </summary>
        private void MonitorComm_StatisticsLoad()
        {
            this.UpdateStatus();
        }

        /// <summary>
        /// Method that handles the DatabaseStatusChanged event of the MonitorComm class
        /// </summary>
        private void MonitorComm_DatabaseStatusChanged()
        {
            this.UpdateStatus();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Method that updates the control status
        /// </summary>
        public void UpdateStatus()
        {
            // Status events can arrive before ShowChart is called; they are ignored until then.
            if (this.showChart)
            {
                // Check if the database is running
                bool reachDatabase = false;

                // Check if the database server is configured and running
                if (StatusMonitorComm.MonitorComm.IsDatabaseServerConfigured)
                {
                    // A configured server that is not running, and a running server whose
                    // statistics are not loaded yet, both hide the chart and only change the
                    // message text.
                    if (!StatusMonitorComm.MonitorComm.IsDatabaseServerRunning)
                    {
                        // The name reads inversely: true means the database cannot be used and a
                        // message is shown instead of the chart.
                        reachDatabase = true;

                        // Show a message indicating that the database is not reachable
                        this.lblNoValues.Text = Resources.DatabaseNotReachable;
                    }
                    else if (!StatusMonitorComm.MonitorComm.AreStatisticsLoad)
                    {
                        reachDatabase = true;

                        // Show a message indicating that the statistics are loading
                        this.lblNoValues.Text = Resources.Loading;
                    }
                }
                else // If the database server is not configured
                {
                    // An unconfigured server is reported before any running or loading check is
                    // made.
                    reachDatabase = true;

                    // Show a message indicating that the database server is not configured
                    this.lblNoValues.Text = Resources.DatabaseNotConfigured;
                }

                // Show a message instead of the chart, if there is a problem reaching the database
                this.lblNoValues.Visible = reachDatabase;

                // Show link to database browser only if the database is correctly set and the statistics are loaded
                this.linkViewLogsBrowser.Visible = !reachDatabase;

                // Show statistics chart only if the database is correctly set and the statistics are loaded
                this.chartStatus.Visible = !reachDatabase;
            }
        }

        /// <summary>
        /// Set the scanning values in the grid
        /// </summary>
        /// <param name="computerStatistics">Statistics instance to load the values</param>
        public void SetValues(ComputerStatisticsData computerStatistics)
        {
            // Invoke runs SetValuesMain on the control's UI thread and blocks the caller until it
            // finishes, so SetValues can be called from a worker thread. The control's handle must
            // already exist: a panel the layout leaves out has none, and nothing to show.
            if (!this.IsHandleCreated)
                return;
            this.Invoke(new RefreshStatusDelegate(this.SetValuesMain), new object[] { computerStatistics });
        }

        /// <summary>
        /// Set the scanning values in the grid
        /// </summary>
        /// <param name="computerStatistics">Statistics instance to load the values</param>
        private void SetValuesMain(ComputerStatisticsData computerStatistics)
        {
            // Get data lists from statistics
            DateTime[] timeIntervalSeries;
            // The three arrays are taken as parallel: element i of each series is plotted at
            // timeIntervalSeries[i].
            int[] allowSeries, blockSeries;
            computerStatistics.GetTimeStatisticsIntervals(out timeIntervalSeries, out allowSeries, out blockSeries);

            // Clear all the series points
            this.chartStatus.Series[0].Points.Clear();
            // Both series are emptied before rebinding so a new statistics set replaces the old
            // points rather than adding to them.
            this.chartStatus.Series[1].Points.Clear();

            // Binding both series to the same X array keeps the allow and blocked columns stacked
            // at matching times.
            this.chartStatus.Series[0].Points.DataBindXY(timeIntervalSeries, allowSeries);
            this.chartStatus.Series[1].Points.DataBindXY(timeIntervalSeries, blockSeries);

            // The statistics move on to the next day after midnight, and the axis with them
            this.AdjustAxes(StatusMonitorComm.MonitorComm.MinDateTime, StatusMonitorComm.MonitorComm.MaxDateTime);
        }
        #endregion

        #region link buttons methods
        /// <summary>
        /// Method that handles the LinkClicked event of the linkViewLogsBrowser control
        /// </summary>
        /// <param name="sender">Source object</param>
        /// <param name="e">Event parameters</param>
        private void linkViewLogsBrowser_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (viewLogsBrowser != null)
            {
                // Subscribers receive null rather than EventArgs.Empty.
                viewLogsBrowser(this, null);
            }
        }

        /// <summary>
        /// Called when the Clear All Statistics link is pressed
        /// </summary>
        /// <param name="sender">Source object</param>
        /// <param name="e">Event parameters</param>
        private void clearAllStatisticsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (clearStatistics != null)
            {
                // Subscribers receive null rather than EventArgs.Empty.
                clearStatistics(this, null);
            }
        }
        #endregion

        #region Delegates
        /// <summary>
        /// Delegate used to set the statistics values in the UI thread
        /// </summary>
        /// <param name="computerStatistics">Statistics instance to load the values</param>
        private delegate void RefreshStatusDelegate(ComputerStatisticsData computerStatistics);
        #endregion

        #region Designer
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Dundas.Charting.WinControl.Chart chartStatus;
        private System.Windows.Forms.LinkLabel linkViewLogsBrowser;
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProtectionStatusPanel));
            Dundas.Charting.WinControl.ChartArea chartArea1 = new Dundas.Charting.WinControl.ChartArea();
            Dundas.Charting.WinControl.Legend legend1 = new Dundas.Charting.WinControl.Legend();
            Dundas.Charting.WinControl.Series series1 = new Dundas.Charting.WinControl.Series();
            this.chartStatus = new Dundas.Charting.WinControl.Chart();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.clearAllStatisticsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.linkViewLogsBrowser = new System.Windows.Forms.LinkLabel();
            this.lblNoValues = new System.Windows.Forms.Label();
            this.pnlClient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartStatus)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlClient
            // 
            this.pnlClient.AccessibleDescription = null;
            this.pnlClient.AccessibleName = null;
            resources.ApplyResources(this.pnlClient, "pnlClient");
            this.pnlClient.BackgroundImage = null;
            this.pnlClient.Controls.Add(this.lblNoValues);
            this.pnlClient.Controls.Add(this.linkViewLogsBrowser);
            this.pnlClient.Controls.Add(this.chartStatus);
            this.pnlClient.Font = null;
            // 
            // chartStatus
            // 
            this.chartStatus.AccessibleDescription = null;
            this.chartStatus.AccessibleName = null;
            resources.ApplyResources(this.chartStatus, "chartStatus");
            chartArea1.AxisX.LabelsAutoFit = false;
            chartArea1.AxisX.LabelStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chartArea1.AxisX.LabelStyle.Interval = 0;
            chartArea1.AxisX.LabelStyle.IntervalOffset = 0;
            chartArea1.AxisX.LabelStyle.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
            chartArea1.AxisX.LabelStyle.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
            chartArea1.AxisX.MajorGrid.Interval = 0;
            chartArea1.AxisX.MajorGrid.IntervalOffset = 0;
            chartArea1.AxisX.MajorGrid.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
            chartArea1.AxisX.MajorGrid.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
            chartArea1.AxisX.MajorGrid.LineColor = System.Drawing.Color.Silver;
            chartArea1.AxisX.MajorTickMark.Interval = 0;
            chartArea1.AxisX.MajorTickMark.IntervalOffset = 0;
            chartArea1.AxisX.MajorTickMark.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
            chartArea1.AxisX.MajorTickMark.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
            chartArea1.AxisX.MinorGrid.LineColor = System.Drawing.Color.Silver;
            chartArea1.AxisX2.LabelStyle.Interval = 0;
            chartArea1.AxisX2.LabelStyle.IntervalOffset = 0;
            chartArea1.AxisX2.LabelStyle.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
            chartArea1.AxisX2.LabelStyle.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
            chartArea1.AxisX2.MajorGrid.Interval = 0;
            chartArea1.AxisX2.MajorGrid.IntervalOffset = 0;
            chartArea1.AxisX2.MajorGrid.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
            chartArea1.AxisX2.MajorGrid.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
            chartArea1.AxisX2.MajorTickMark.Interval = 0;
            chartArea1.AxisX2.MajorTickMark.IntervalOffset = 0;
            chartArea1.AxisX2.MajorTickMark.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
            chartArea1.AxisX2.MajorTickMark.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
            chartArea1.AxisY.LabelsAutoFit = false;
            chartArea1.AxisY.LabelStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            chartArea1.AxisY.LabelStyle.Interval = 0;
            chartArea1.AxisY.LabelStyle.IntervalOffset = 0;
            chartArea1.AxisY.LabelStyle.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
            chartArea1.AxisY.LabelStyle.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
            chartArea1.AxisY.MajorGrid.Interval = 0;
            chartArea1.AxisY.MajorGrid.IntervalOffset = 0;
            chartArea1.AxisY.MajorGrid.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
            chartArea1.AxisY.MajorGrid.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
            chartArea1.AxisY.MajorGrid.LineColor = System.Drawing.Color.Silver;
            chartArea1.AxisY.MajorTickMark.Interval = 0;
            chartArea1.AxisY.MajorTickMark.IntervalOffset = 0;
            chartArea1.AxisY.MajorTickMark.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
            chartArea1.AxisY.MajorTickMark.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
            chartArea1.AxisY2.LabelStyle.Interval = 0;
            chartArea1.AxisY2.LabelStyle.IntervalOffset = 0;
            chartArea1.AxisY2.LabelStyle.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
            chartArea1.AxisY2.LabelStyle.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
            chartArea1.AxisY2.MajorGrid.Interval = 0;
            chartArea1.AxisY2.MajorGrid.IntervalOffset = 0;
            chartArea1.AxisY2.MajorGrid.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
            chartArea1.AxisY2.MajorGrid.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
            chartArea1.AxisY2.MajorTickMark.Interval = 0;
            chartArea1.AxisY2.MajorTickMark.IntervalOffset = 0;
            chartArea1.AxisY2.MajorTickMark.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
            chartArea1.AxisY2.MajorTickMark.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
            chartArea1.Name = "Default";
            this.chartStatus.ChartAreas.Add(chartArea1);
            legend1.Name = "Default";
            this.chartStatus.Legends.Add(legend1);
            this.chartStatus.Name = "chartStatus";
            this.chartStatus.ContextMenuStrip = this.contextMenuStrip;
            series1.ChartType = "Area";
            series1.Name = "Default";
            this.chartStatus.Series.Add(series1);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.AccessibleDescription = null;
            this.contextMenuStrip.AccessibleName = null;
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            this.contextMenuStrip.BackgroundImage = null;
            this.contextMenuStrip.Font = null;
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearAllStatisticsToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            // 
            // clearAllStatisticsToolStripMenuItem
            // 
            this.clearAllStatisticsToolStripMenuItem.AccessibleDescription = null;
            this.clearAllStatisticsToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.clearAllStatisticsToolStripMenuItem, "clearAllStatisticsToolStripMenuItem");
            this.clearAllStatisticsToolStripMenuItem.BackgroundImage = null;
            this.clearAllStatisticsToolStripMenuItem.Name = "clearAllStatisticsToolStripMenuItem";
            this.clearAllStatisticsToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.clearAllStatisticsToolStripMenuItem.Click += new System.EventHandler(this.clearAllStatisticsToolStripMenuItem_Click);
            // 
            // linkViewLogsBrowser
            // 
            this.linkViewLogsBrowser.AccessibleDescription = null;
            this.linkViewLogsBrowser.AccessibleName = null;
            resources.ApplyResources(this.linkViewLogsBrowser, "linkViewLogsBrowser");
            this.linkViewLogsBrowser.Font = null;
            this.linkViewLogsBrowser.LinkColor = System.Drawing.Color.RoyalBlue;
            this.linkViewLogsBrowser.Name = "linkViewLogsBrowser";
            this.linkViewLogsBrowser.TabStop = true;
            this.linkViewLogsBrowser.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkViewLogsBrowser_LinkClicked);
            // 
            // lblNoValues
            // 
            this.lblNoValues.AccessibleDescription = null;
            this.lblNoValues.AccessibleName = null;
            resources.ApplyResources(this.lblNoValues, "lblNoValues");
            this.lblNoValues.AutoEllipsis = true;
            this.lblNoValues.Font = null;
            this.lblNoValues.Name = "lblNoValues";
            // 
            // ProtectionStatusPanel
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Font = null;
            this.Name = "ProtectionStatusPanel";
            this.Load += new System.EventHandler(this.ProtectionStatusPanel_Load);
            this.Controls.SetChildIndex(this.pnlClient, 0);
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
