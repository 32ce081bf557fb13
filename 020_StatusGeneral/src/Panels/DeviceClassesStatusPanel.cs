using System;
using System.Collections.Generic;
using System.Windows.Forms;
using StatusComm;
using StatusGeneral.Properties;

namespace StatusGeneral.Panels
{
    /// <summary>
    /// Device Classes Status Panel class: device accesses allowed and blocked per device category;
    /// the chart waits for ShowChart.
    /// </summary>
    public class DeviceClassesStatusPanel : StatisticsChartPanel
    {
        #region ViewStatistics Event
        /// <summary>
        /// Link clicked delegate method.
        /// </summary>
        private EventHandler viewStatistics;
        /// <summary>
        /// Link clicked event handler.
        /// </summary>
        public event EventHandler ViewStatistics
        {
            add { viewStatistics += value; }
            remove { viewStatistics -= value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Class constructor.
        /// </summary>
        public DeviceClassesStatusPanel()
        {
            InitializeComponent();
            this.showChart = false;
            this.lblNoValues.Visible = false;
        }
        #endregion

        #region Private methods
        protected override IEnumerable<KeyValuePair<string, StatisticData>> GetValues(ComputerStatisticsData computerStatistics)
        {
            foreach (DeviceCategories category in Enum.GetValues(typeof(DeviceCategories)))
            {
                StatisticData data = computerStatistics != null ? computerStatistics.GetCategoryStatisticData(category) : new StatisticData();
                yield return new KeyValuePair<string, StatisticData>(
                    Resources.ResourceManager.GetString("DeviceCategory" + category.ToString(), Resources.Culture), data);
            }
        }
        #endregion

        #region link buttons methods
        /// <summary>
        /// Method that handles the LinkClicked event of the linkViewStatistics control.
        /// </summary>
        private void linkViewStatistics_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (viewStatistics != null)
            {
                viewStatistics(this, null);
            }
        }
        #endregion

        #region Designer
        private System.Windows.Forms.LinkLabel linkViewStatistics;

        private void InitializeComponent()
        {
            this.linkViewStatistics = new System.Windows.Forms.LinkLabel();
            this.pnlClient.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlClient
            // 
            this.pnlClient.Controls.Add(this.linkViewStatistics);
            // 
            // chartStatus
            // 
            this.chartStatus.Size = new System.Drawing.Size(386, 170);
            // 
            // linkViewStatistics
            // 
            this.linkViewStatistics.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.linkViewStatistics.AutoSize = true;
            this.linkViewStatistics.LinkColor = System.Drawing.Color.RoyalBlue;
            this.linkViewStatistics.Location = new System.Drawing.Point(9, 182);
            this.linkViewStatistics.Name = "linkViewStatistics";
            this.linkViewStatistics.TabStop = true;
            this.linkViewStatistics.Text = Resources.ViewStatistics;
            this.linkViewStatistics.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkViewStatistics_LinkClicked);
            // 
            // DeviceClassesStatusPanel
            // 
            this.Name = "DeviceClassesStatusPanel";
            this.Text = Resources.DeviceClassesStatus;
            this.pnlClient.ResumeLayout(false);
            this.pnlClient.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
