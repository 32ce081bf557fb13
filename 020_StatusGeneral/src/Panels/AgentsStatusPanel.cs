using System;
using System.Windows.Forms;
using Dundas.Charting.WinControl;

namespace StatusGeneral.Panels
{
    /// <summary>
    /// Dashboard panel that shows the status of the agents as a pie chart.
    /// </summary>
    public partial class AgentsStatusPanel : LandetroAppFramework.UI.DashboardPanel
    {
        private int countUpToDate;

        /// <summary>
        /// Gets or sets the CountNoPolicyAssigned.
        /// </summary>
        /// <value>The CountNoPolicyAssigned.</value>
        public int CountNoPolicyAssigned
        {
            get { return this.countNoPolicyAssigned; }
            set { this.countNoPolicyAssigned = value; }
        }

        private int countUpdatePending;

        /// <summary>
        /// Gets or sets the CountUpdatePending.
        /// </summary>
        /// <value>The CountUpdatePending.</value>
        public int CountUpdatePending
        {
            get { return this.countUpdatePending; }
            set { this.countUpdatePending = value; }
        }

        private int countInstallPending;

        /// <summary>
        /// Gets or sets the CountInstallPending.
        /// </summary>
        /// <value>The CountInstallPending.</value>
        public int CountInstallPending
        {
            get { return this.countInstallPending; }
            set { this.countInstallPending = value; }
        }

        private int countUninstallPending;

        /// <summary>
        /// Gets or sets the CountUninstallPending.
        /// </summary>
        /// <value>The CountUninstallPending.</value>
        public int CountUninstallPending
        {
            get { return this.countUninstallPending; }
            set { this.countUninstallPending = value; }
        }

        private int countNoPolicyAssigned;

        /// <summary>
        /// Gets or sets the countUpToDate.
        /// </summary>
        /// <value>The countUpToDate.</value>
        public int CountUpToDate
        {
            get { return this.countUpToDate; }
            set { this.countUpToDate = value; }
        }

        private bool isStarted;

        /// <summary>
        /// Initializes a new instance of the <see cref="AgentsStatusPanel"/> class.
        /// </summary>
        public AgentsStatusPanel()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Handles the Load event of the AgentsStatusPanel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void AgentsStatusPanel_Load(object sender, EventArgs e)
        {
            this.LoadSeries();
        }

        /// <summary>
        /// Loads series.
        /// </summary>
        private void LoadSeries()
        {
            // There are five custom colors, one for each point RefreshData adds, in the same
            // order. Keep the count and order here in step with those points.
            this.chartStatus.PaletteCustomColors = new System.Drawing.Color[5];
            this.chartStatus.PaletteCustomColors[0] = System.Drawing.Color.Green;
            this.chartStatus.PaletteCustomColors[1] = System.Drawing.Color.DodgerBlue;
            this.chartStatus.PaletteCustomColors[2] = System.Drawing.Color.FromArgb(192, 55, 9);
            this.chartStatus.PaletteCustomColors[3] = System.Drawing.Color.Silver;
            this.chartStatus.PaletteCustomColors[4] = System.Drawing.Color.FromArgb(255, 66, 0);
        }

        /// <summary>
        /// Shows the chart.
        /// </summary>
        public void ShowChart()
        {
            // Once this is set, later RefreshData calls may show the chart. This method only
            // toggles visibility from the current counts. It neither rebuilds the points nor
            // changes the link or the empty-state label.
            this.isStarted = true;

            if (this.countUpToDate != 0
                || this.countUpdatePending != 0
                || this.countInstallPending != 0
                || this.countUninstallPending != 0
                || this.countNoPolicyAssigned != 0)
            {
                this.chartStatus.Visible = true;
            }
            else
            {
                this.chartStatus.Visible = false;
            }
        }

        /// <summary>
        /// Refreshes the data.
        /// </summary>
        public void RefreshData()
        {
            GfiLogging.GFILog.LogInfo("Uptodate {0} UpdatePending {1} InstallPending {2} UnistallPending {3} NoPolicyAssigned {4}", this.countUpToDate, this.countUpdatePending, this.countInstallPending, this.countUninstallPending, this.countNoPolicyAssigned);
            this.chartStatus.SuspendLayout();
            // Clearing first makes each refresh replace the five points instead of appending
            // another five.
            this.chartStatus.Series[0].Points.Clear();
            this.chartStatus.Series[0].Points.AddXY(Properties.Resources.UpToDate, new object[] {this.countUpToDate});
            this.chartStatus.Series[0].Points.AddXY(Properties.Resources.UpdatePending, new object[] {this.countUpdatePending});
            this.chartStatus.Series[0].Points.AddXY(Properties.Resources.InstallPending, new object[] {this.countInstallPending});
            this.chartStatus.Series[0].Points.AddXY(Properties.Resources.UninstallPending, new object[] {this.countUninstallPending});
            this.chartStatus.Series[0].Points.AddXY(Properties.Resources.NoPolicyAssigned, new object[] {this.countNoPolicyAssigned});
            this.chartStatus.ResumeLayout();

            // With every count at zero there is nothing to chart, so the chart and link are hidden
            // and the empty-state label is shown instead.
            if (this.countUpToDate == 0
                && this.countUpdatePending == 0
                && this.countInstallPending == 0
                && this.countUninstallPending == 0
                && this.countNoPolicyAssigned == 0)
            {
                this.chartStatus.Visible = false;
                this.linkAgents.Visible = false;
                this.lblNoValues.Visible = true;
            }
            else
            {
                // The chart appears only after ShowChart has set isStarted. Until then, a refresh
                // with data fills the points but leaves the chart hidden.
                this.chartStatus.Visible = this.isStarted;
                // The deploy link is offered only when an update, install or uninstall is pending.
                // Up-to-date and no-policy counts alone do not show it.
                if (this.countUpdatePending != 0 || this.countInstallPending != 0 || this.countUninstallPending != 0)
                {
                    this.linkAgents.Visible = true;
                }
                else
                {
                    this.linkAgents.Visible = false;
                }
                this.lblNoValues.Visible = false;
            }

            // The text is set on every refresh, whether or not the label is visible.
            this.lblNoValues.Text = Properties.Resources.NoComputersConfigured;
        }

        /// <summary>
        /// Occurs when [deploy agents].
        /// </summary>
        public event EventHandler DeployAgents;
        
        /// <summary>
        /// Handles the LinkClicked event of the linkAgents control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.LinkLabelLinkClickedEventArgs"/> instance containing the event data.</param>
        private void linkAgents_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (this.DeployAgents != null)
            {
                // Handlers receive null as the event data, so they must not read it.
                this.DeployAgents(this, null);
            }
        }

        /// <summary>
        /// Pres the paint.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Dundas.Charting.WinControl.ChartPaintEventArgs"/> instance containing the event data.</param>
        private void chartStatus_PrePaint(object sender, ChartPaintEventArgs e)
        {
            try
            {
                // The Y values of every point are summed so each slice can be compared with the
                // whole. This runs on every paint and reads whatever points the series holds at
                // that moment.
                double total = 0;
                for (int i = 0; i < this.chartStatus.Series[0].Points.Count; i++)
                {
                    total += this.chartStatus.Series[0].Points[i].YValues[0];
                }

                for (int i = 0; i < this.chartStatus.Series[0].Points.Count; i++)
                {
                    int percent = (int)((this.chartStatus.Series[0].Points[i].YValues[0] * 100) / total);
                    // The percentage is truncated to an int before the check, so a slice of 9.9%
                    // counts as 9 and loses its label. Example: counts 45, 3, 2, 0, 0 give a total
                    // of 50 and percents 90, 6, 4, 0, 0, so only the first slice keeps its label.
                    if (percent < 10)
                    {
                        this.chartStatus.Series[0].Points[i]["PieLabelStyle"] = "Disabled";
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Errors are logged and swallowed so a failure here does not stop the chart from
                // painting.
                GfiLogging.GFILog.LogError("Exception: {0}", ex.Message);
            }
        }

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
    }
}
