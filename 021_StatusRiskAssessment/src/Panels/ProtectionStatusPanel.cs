/*
 * Shows how the computers in one scan split into unscanned, protected and unprotected, as shares
 * of a pie chart. LoadPanelData takes the single series built in the designer and removes it from
 * the chart. It then counts the three groups and adds the series back, bound to a list of name and
 * fraction pairs, but only when there is at least one result. Otherwise the chart is left with no
 * series. Errors are logged by message and not rethrown.
 */
using DevExpress.XtraCharts;
using LandetroAppFramework.UI;
using GfiLogging;
using OpCommon.Extensions;
using StatusRiskAssessment.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using StatusRiskAssessment.Properties;

namespace StatusRiskAssessment.Panels
{
    /// <summary>
    /// Dashboard panel displaying protection status in a pie chart
    /// </summary>
    public partial class ProtectionStatusPanel : DashboardPanel
    {
        /// <summary>
        /// Keeps the designer-built series between calls, because the chart's series list is
        /// cleared on every load and this reference is the only way to add the series back.
        /// </summary>
        private Series chartSeries;

        public ProtectionStatusPanel()
        {
            InitializeComponent();
        }

        public void LoadPanelData(ScanResult scanResult)
        {
            try
            {
                // Captured only on the first call, while the designer series is still in the
                // chart; a later call that follows an empty load would find nothing at index 0.
                if (chartSeries == null)
                {
                    chartSeries = ccProtectionStatus.Series[0];
                }

                ccProtectionStatus.Series.Clear();
                if (scanResult != null)
                {
                    // The three predicates split results first by IsScanned, then by IsProtected
                    // together with IsLastVersionAgent, so each result lands in exactly one group.
                    var unscanned = scanResult.Results.NullGuard().Where(p => !p.Computer.IsScanned).Count();
                    var protectedPc = scanResult.Results.NullGuard().Where(p => p.Computer.IsScanned && p.Computer.IsProtected && p.Computer.IsLastVersionAgent).Count();
                    var unprotected = scanResult.Results.NullGuard().Where(p => p.Computer.IsScanned && (!p.Computer.IsProtected || !p.Computer.IsLastVersionAgent)).Count();
                    var total = unscanned + protectedPc + unprotected;

                    // With no results there is nothing to divide by, and the chart stays without a
                    // series. For example, 2 unscanned, 5 protected and 3 unprotected give 0.2,
                    // 0.5 and 0.3; the cast to double keeps these from truncating to 0.
                    if (total > 0)
                    {
                        var dataSource = new List<KeyValuePair<string, double>>()
                        {
                            new KeyValuePair<string, double>(Resources.NA, unscanned / (double)total),
                            new KeyValuePair<string, double>(Resources.Protected, protectedPc / (double)total),
                            new KeyValuePair<string, double>(Resources.Unprotected, unprotected / (double)total)
                        };
                        // Reverses the order to unprotected, protected, N/A before binding.
                        dataSource.Reverse();
                        ccProtectionStatus.Series.Add(chartSeries);
                        ccProtectionStatus.DataSource = dataSource;
                        // Each point takes its argument from the pair's Key and its value from the
                        // pair's Value.
                        ccProtectionStatus.Series[0].ArgumentDataMember = "Key";
                        ccProtectionStatus.Series[0].ValueDataMembers.Clear();
                        ccProtectionStatus.Series[0].ValueDataMembers.AddRange(new[] { "Value" });
                    }
                }
            }
            catch (Exception ex)
            {
                GFILog.LogError("Error loading panel data: {0}", ex.Message);
            }
        }
    }
}
