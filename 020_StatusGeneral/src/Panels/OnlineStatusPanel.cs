using System;
using System.Drawing;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using LandetroAppFramework.UI;
using StatusGeneral.Properties;

namespace StatusGeneral.Panels
{
    /// <summary>
    /// Online Status Panel class: a pie of the computers whose agent is online, offline, or that
    /// have no agent.
    /// </summary>
    public class OnlineStatusPanel : DashboardPanel
    {
        #region ViewAgentsStatus Event
        /// <summary>
        /// Link clicked delegate method.
        /// </summary>
        private EventHandler viewAgentsStatus;
        /// <summary>
        /// Link clicked event handler.
        /// </summary>
        public event EventHandler ViewAgentsStatus
        {
            add { viewAgentsStatus += value; }
            remove { viewAgentsStatus -= value; }
        }
        #endregion

        #region Fields
        /// <summary>
        /// Lock of the counts, which a worker thread sets.
        /// </summary>
        private object countsLock = new object();
        private int countOnline;
        private int countOffline;
        private int countNoAgent;
        /// <summary>
        /// Flag to indicate if the chart must be shown.
        /// </summary>
        private bool showChart = false;
        #endregion

        #region Constructor
        /// <summary>
        /// Class constructor.
        /// </summary>
        public OnlineStatusPanel()
        {
            InitializeComponent();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Stores the counts of a new online status calculation and shows them on the UI thread;
        /// may be called from a worker thread.
        /// </summary>
        /// <param name="online">Computers whose agent beeped lately.</param>
        /// <param name="offline">Computers whose agent did not.</param>
        /// <param name="noAgent">Computers without an agent.</param>
        public void AddStatus(int online, int offline, int noAgent)
        {
            lock (countsLock)
            {
                countOnline = online;
                countOffline = offline;
                countNoAgent = noAgent;
            }
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(this.RefreshData));
            }
        }

        /// <summary>
        /// Shows the chart once the page has loaded.
        /// </summary>
        public void ShowChart()
        {
            this.showChart = true;
            this.RefreshData();
        }

        /// <summary>
        /// Brings the chart, the link and the empty-state label up to date with the last counts.
        /// </summary>
        public void UpdateEnableStatus()
        {
            this.RefreshData();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Fills the pie with the last counts; with no computer at all the chart and the link are
        /// hidden and the empty-state label is shown.
        /// </summary>
        private void RefreshData()
        {
            int online, offline, noAgent;
            lock (countsLock)
            {
                online = countOnline;
                offline = countOffline;
                noAgent = countNoAgent;
            }

            this.chartStatus.Series[0].Points.Clear();
            this.chartStatus.Series[0].Points.AddXY(Resources.StatusOnline, new object[] { online });
            this.chartStatus.Series[0].Points.AddXY(Resources.StatusOffline, new object[] { offline });
            this.chartStatus.Series[0].Points.AddXY(Resources.StatusNoAgent, new object[] { noAgent });

            bool empty = online == 0 && offline == 0 && noAgent == 0;
            this.chartStatus.Visible = this.showChart && !empty;
            this.linkViewAgents.Visible = !empty;
            this.lblNoValues.Visible = empty;
        }
        #endregion

        #region link buttons methods
        /// <summary>
        /// Method that handles the LinkClicked event of the linkViewAgents control.
        /// </summary>
        private void linkViewAgents_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (viewAgentsStatus != null)
            {
                viewAgentsStatus(this, null);
            }
        }
        #endregion

        #region Designer
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Dundas.Charting.WinControl.Chart chartStatus;
        private System.Windows.Forms.LinkLabel linkViewAgents;
        private System.Windows.Forms.Label lblNoValues;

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
            Dundas.Charting.WinControl.ChartArea chartArea1 = new Dundas.Charting.WinControl.ChartArea();
            Dundas.Charting.WinControl.Legend legend1 = new Dundas.Charting.WinControl.Legend();
            Dundas.Charting.WinControl.Series series1 = new Dundas.Charting.WinControl.Series();
            this.chartStatus = new Dundas.Charting.WinControl.Chart();
            this.linkViewAgents = new System.Windows.Forms.LinkLabel();
            this.lblNoValues = new System.Windows.Forms.Label();
            this.pnlClient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartStatus)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlClient
            // 
            this.pnlClient.Controls.Add(this.lblNoValues);
            this.pnlClient.Controls.Add(this.linkViewAgents);
            this.pnlClient.Controls.Add(this.chartStatus);
            // 
            // chartStatus
            // 
            this.chartStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.chartStatus.Location = new System.Drawing.Point(6, 6);
            this.chartStatus.Size = new System.Drawing.Size(386, 150);
            chartArea1.Name = "Default";
            this.chartStatus.ChartAreas.Add(chartArea1);
            legend1.Name = "Default";
            this.chartStatus.Legends.Add(legend1);
            this.chartStatus.Name = "chartStatus";
            this.chartStatus.PaletteCustomColors = new System.Drawing.Color[] {
                System.Drawing.Color.Green,
                System.Drawing.Color.FromArgb(192, 55, 9),
                System.Drawing.Color.Silver};
            series1.ChartType = "Pie";
            series1.Name = "Default";
            series1.ShowLabelAsValue = true;
            this.chartStatus.Series.Add(series1);
            this.chartStatus.Visible = false;
            // 
            // linkViewAgents
            // 
            this.linkViewAgents.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.linkViewAgents.AutoSize = true;
            this.linkViewAgents.LinkColor = System.Drawing.Color.RoyalBlue;
            this.linkViewAgents.Location = new System.Drawing.Point(9, 162);
            this.linkViewAgents.Name = "linkViewAgents";
            this.linkViewAgents.TabStop = true;
            this.linkViewAgents.Text = Resources.ViewAgentsStatus;
            this.linkViewAgents.Visible = false;
            this.linkViewAgents.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkViewAgents_LinkClicked);
            // 
            // lblNoValues
            // 
            this.lblNoValues.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNoValues.AutoEllipsis = true;
            this.lblNoValues.Location = new System.Drawing.Point(9, 12);
            this.lblNoValues.Name = "lblNoValues";
            this.lblNoValues.Size = new System.Drawing.Size(380, 15);
            this.lblNoValues.Text = Resources.NoComputersConfigured;
            // 
            // OnlineStatusPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "OnlineStatusPanel";
            this.Size = new System.Drawing.Size(400, 210);
            this.Text = Resources.OnlineStatus;
            this.pnlClient.ResumeLayout(false);
            this.pnlClient.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartStatus)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
