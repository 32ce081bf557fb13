using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LandetroAppFramework.UI;
using StatusComm;
using StatusGeneral.Properties;

namespace StatusGeneral.Panels
{
    /// <summary>
    /// General Status Panel class: the counters of the dashboard (agents installed, agents not up
    /// to date, scheduled deployments, device accesses allowed and blocked).
    /// </summary>
    public class GeneralStatusPanel : DashboardPanel
    {
        #region Fields
        /// <summary>
        /// Counter values by name, set from any thread and shown by RefreshData.
        /// </summary>
        private Dictionary<string, int> properties = new Dictionary<string, int>();
        /// <summary>
        /// Device accesses allowed in the statistics.
        /// </summary>
        private int accessesAllowed;
        /// <summary>
        /// Device accesses blocked in the statistics.
        /// </summary>
        private int accessesBlocked;
        #endregion

        #region Constructor
        /// <summary>
        /// Class constructor.
        /// </summary>
        public GeneralStatusPanel()
        {
            InitializeComponent();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Stores a counter ("AgentsInstalled", "AgentsNotUpdated", "Scheduled"); it is shown by
        /// the next RefreshData.
        /// </summary>
        /// <param name="name">Counter name.</param>
        /// <param name="value">Counter value.</param>
        public void SetProperty(string name, int value)
        {
            lock (properties)
            {
                properties[name] = value;
            }
        }

        /// <summary>
        /// Shows the stored counters.
        /// </summary>
        public void RefreshData()
        {
            lblAgentsInstalled.Text = GetProperty("AgentsInstalled");
            lblAgentsNotUpdated.Text = GetProperty("AgentsNotUpdated");
            lblScheduled.Text = GetProperty("Scheduled");
        }

        /// <summary>
        /// Shows the device accesses allowed and blocked in the statistics, summed over the
        /// device categories.
        /// </summary>
        /// <param name="computerStatistics">Statistics instance to load the values.</param>
        public void SetStatisticsValues(ComputerStatisticsData computerStatistics)
        {
            int allowed = 0;
            int blocked = 0;
            if (computerStatistics != null)
            {
                foreach (StatisticData data in computerStatistics.DeviceCategoriesStatistics.Values)
                {
                    allowed += data.Allowed;
                    blocked += data.Blocked;
                }
            }
            accessesAllowed = allowed;
            accessesBlocked = blocked;
            lblAllowed.Text = StatusMonitorComm.FormatNumber(accessesAllowed);
            lblBlocked.Text = StatusMonitorComm.FormatNumber(accessesBlocked);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// A stored counter as text, NA when it was never set.
        /// </summary>
        private string GetProperty(string name)
        {
            lock (properties)
            {
                int value;
                return properties.TryGetValue(name, out value) ? StatusMonitorComm.FormatNumber(value) : Resources.NA;
            }
        }
        #endregion

        #region Designer
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayout;
        private System.Windows.Forms.Label lblAgentsInstalled;
        private System.Windows.Forms.Label lblAgentsNotUpdated;
        private System.Windows.Forms.Label lblScheduled;
        private System.Windows.Forms.Label lblAllowed;
        private System.Windows.Forms.Label lblBlocked;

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

        /// <summary>
        /// Builds the panel: one row per counter, its caption and its value.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.lblAgentsInstalled = new System.Windows.Forms.Label();
            this.lblAgentsNotUpdated = new System.Windows.Forms.Label();
            this.lblScheduled = new System.Windows.Forms.Label();
            this.lblAllowed = new System.Windows.Forms.Label();
            this.lblBlocked = new System.Windows.Forms.Label();
            this.pnlClient.SuspendLayout();
            this.tableLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayout
            // 
            this.tableLayout.ColumnCount = 2;
            this.tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 70F));
            this.tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayout.Padding = new System.Windows.Forms.Padding(9, 6, 9, 6);
            this.tableLayout.Name = "tableLayout";
            AddRow(Resources.AgentsInstalled, this.lblAgentsInstalled, "lblAgentsInstalled");
            AddRow(Resources.AgentsNotUpdated, this.lblAgentsNotUpdated, "lblAgentsNotUpdated");
            AddRow(Resources.ScheduledDeployments, this.lblScheduled, "lblScheduled");
            AddRow(Resources.AccessesAllowed, this.lblAllowed, "lblAllowed");
            AddRow(Resources.AccessesBlocked, this.lblBlocked, "lblBlocked");
            // 
            // pnlClient
            // 
            this.pnlClient.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(254)))));
            this.pnlClient.Controls.Add(this.tableLayout);
            // 
            // GeneralStatusPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "GeneralStatusPanel";
            this.Size = new System.Drawing.Size(400, 150);
            this.Text = Resources.GeneralStatus;
            this.tableLayout.ResumeLayout(false);
            this.pnlClient.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Adds a counter row: its caption and its value label.
        /// </summary>
        private void AddRow(string caption, Label value, string name)
        {
            Label text = new Label();
            text.AutoSize = true;
            text.Margin = new Padding(3, 4, 3, 4);
            text.Text = caption;
            value.AutoSize = true;
            value.Margin = new Padding(3, 4, 3, 4);
            value.Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold);
            value.Name = name;
            value.Text = Resources.NA;
            int row = this.tableLayout.RowCount;
            this.tableLayout.RowCount = row + 1;
            this.tableLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.tableLayout.Controls.Add(text, 0, row);
            this.tableLayout.Controls.Add(value, 1, row);
        }
        #endregion
    }
}
