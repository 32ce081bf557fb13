using System;
using System.Collections.Generic;
using StatusComm;
using StatusGeneral.Panels;
using StatusStatistics.Properties;

namespace StatusStatistics.Panels
{
    /// <summary>
    /// Ports Status Panel class: device accesses allowed and blocked per connectivity port.
    /// </summary>
    public class PortsStatusPanel : StatisticsChartPanel
    {
        #region Constructor
        /// <summary>
        /// Class constructor.
        /// </summary>
        public PortsStatusPanel()
        {
            this.Name = "PortsStatusPanel";
            this.Text = Resources.PortsStatus;
        }
        #endregion

        #region Private methods
        protected override IEnumerable<KeyValuePair<string, StatisticData>> GetValues(ComputerStatisticsData computerStatistics)
        {
            foreach (ConectivityPorts port in Enum.GetValues(typeof(ConectivityPorts)))
            {
                StatisticData data = computerStatistics != null ? computerStatistics.GetPortStatisticData(port) : new StatisticData();
                yield return new KeyValuePair<string, StatisticData>(
                    Resources.ResourceManager.GetString("Port" + port.ToString(), Resources.Culture), data);
            }
        }
        #endregion
    }
}
