/*
 * Shows how a ScanResult's devices split across threat levels as a pie chart of fractions. On the
 * first load it captures the designer-built series, then clears the chart each call and re-adds
 * that series only when there is something to show. Results are tallied by ThreatLevel, and each
 * level's share of the total becomes a key/value pair bound as the chart's data source. Failures
 * are logged and not rethrown.
 */
using LandetroAppFramework.UI;
using LandetroLogging;
using StatusRiskAssessment.Models;
using StatusRiskAssessment.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using OpCommon.Extensions;
using DevExpress.Utils;
using DevExpress.XtraCharts;

namespace StatusRiskAssessment.Panels
{
    public class DeviceThreatStatusPanel : DashboardPanel
    {
        private Series chartSeries;
        private IContainer components = null;
        private ChartControl ccDeviceThreat;

        public DeviceThreatStatusPanel()
        {
            InitializeComponent();
        }

        public void LoadPanelData(ScanResult scanResult)
        {
            try
            {
                // The series is captured before the Clear below, because every later call relies
                // on this cached instance once the chart has no series left.
                if (chartSeries == null)
                {
                    chartSeries = ccDeviceThreat.Series[0];
                }
                ccDeviceThreat.Series.Clear();

                if (scanResult != null)
                {
                    var high = scanResult.Results.NullGuard().Sum(r => r.Devices.Where(d => d.ThreatLevel == 1).Count());
                    var medium = scanResult.Results.NullGuard().Sum(r => r.Devices.Where(d => d.ThreatLevel == 2).Count());
                    var low = scanResult.Results.NullGuard().Sum(r => r.Devices.Where(d => d.ThreatLevel == 3).Count());
                    // Devices at any other level are left out entirely. For example, 2 high, 1
                    // medium and 1 low give 0.5, 0.25 and 0.25.
                    var sum = high + medium + low;

                    // With no counted devices the series stays removed. This avoids NaN fractions
                    // from dividing by zero.
                    if (sum > 0)
                    {
                        List<KeyValuePair<string, double>> data = new List<KeyValuePair<string, double>>()
                        {
                            new KeyValuePair<string, double>(Resources.Low, (double)low / sum),
                            new KeyValuePair<string, double>(Resources.Medium, (double)medium / sum),
                            new KeyValuePair<string, double>(Resources.High, (double)high / sum)
                        };

                        // After the reverse the list order is High, Medium, Low.
                        data.Reverse();
                        ccDeviceThreat.Series.Add(chartSeries);
                        ccDeviceThreat.DataSource = data;
                        // "Key" and "Value" name the KeyValuePair properties, so the chart reads
                        // the level name as argument and the fraction as value.
                        ccDeviceThreat.Series[0].ArgumentDataMember = "Key";
                        ccDeviceThreat.Series[0].ValueDataMembers.Clear();
                        ccDeviceThreat.Series[0].ValueDataMembers.AddRange(new string[] { "Value" });
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged, and the chart may be left without its series.
                LANDETROLog.LogError("Error loading panel data: {0}", ex.Message);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the pie chart with its palette, percent-formatted legend entries and placeholder
        /// points.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DeviceThreatStatusPanel));
            Series series1 = new Series();
            PieSeriesLabel pieSeriesLabel1 = new PieSeriesLabel();
            PiePointOptions piePointOptions1 = new PiePointOptions();
            PiePointOptions piePointOptions2 = new PiePointOptions();
            SeriesPoint seriesPoint1 = new SeriesPoint("high", new object[] { 0.3D }, 0);
            SeriesPoint seriesPoint2 = new SeriesPoint("medium", new object[] { 0.6D }, 1);
            SeriesPoint seriesPoint3 = new SeriesPoint("low", new object[] { 0.1D }, 3);
            PieSeriesView pieSeriesView1 = new PieSeriesView();
            PieSeriesLabel pieSeriesLabel2 = new PieSeriesLabel();
            PieSeriesView pieSeriesView2 = new PieSeriesView();
            this.ccDeviceThreat = new ChartControl();
            this.pnlClient.SuspendLayout();
            ((ISupportInitialize)(this.ccDeviceThreat)).BeginInit();
            ((ISupportInitialize)(series1)).BeginInit();
            ((ISupportInitialize)(pieSeriesLabel1)).BeginInit();
            ((ISupportInitialize)(pieSeriesView1)).BeginInit();
            ((ISupportInitialize)(pieSeriesLabel2)).BeginInit();
            ((ISupportInitialize)(pieSeriesView2)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlClient
            // 
            resources.ApplyResources(this.pnlClient, "pnlClient");
            this.pnlClient.Controls.Add(this.ccDeviceThreat);
            // 
            // ccDeviceThreat
            // 
            resources.ApplyResources(this.ccDeviceThreat, "ccDeviceThreat");
            this.ccDeviceThreat.AppearanceNameSerializable = "Pastel Kit";
            this.ccDeviceThreat.BorderOptions.Visible = false;
            this.ccDeviceThreat.EmptyChartText.Antialiasing = false;
            this.ccDeviceThreat.EmptyChartText.Font = (Font)resources.GetObject("ccDeviceThreat.EmptyChartText.Font");
            this.ccDeviceThreat.EmptyChartText.Text = resources.GetString("ccDeviceThreat.EmptyChartText.Text");
            this.ccDeviceThreat.Legend.BackColor = Color.White;
            this.ccDeviceThreat.Legend.Border.Visible = false;
            this.ccDeviceThreat.Legend.Direction = LegendDirection.BottomToTop;
            this.ccDeviceThreat.Legend.EquallySpacedItems = false;
            this.ccDeviceThreat.Legend.FillStyle.FillMode = FillMode.Solid;
            this.ccDeviceThreat.Legend.Margins.Bottom = 0;
            this.ccDeviceThreat.Legend.Margins.Left = 0;
            this.ccDeviceThreat.Legend.Margins.Right = 0;
            this.ccDeviceThreat.Legend.Margins.Top = 0;
            this.ccDeviceThreat.MinimumSize = new Size(250, 150);
            this.ccDeviceThreat.Name = "ccDeviceThreat";
            this.ccDeviceThreat.Padding.Bottom = 0;
            this.ccDeviceThreat.Padding.Left = 0;
            this.ccDeviceThreat.Padding.Right = 0;
            this.ccDeviceThreat.Padding.Top = 0;
            this.ccDeviceThreat.PaletteName = "Esec1";
            this.ccDeviceThreat.PaletteRepository.Add("Esec1", new Palette("Esec1", PaletteScaleMode.Repeat, new PaletteEntry[] {
                new PaletteEntry(Color.FromArgb(220, 99, 78), Color.FromArgb(239, 130, 111)),
                new PaletteEntry(Color.FromArgb(238, 189, 58), Color.FromArgb(243, 217, 105)),
                new PaletteEntry(Color.FromArgb(133, 206, 89), Color.FromArgb(162, 228, 121)),
                new PaletteEntry(Color.FromArgb(143, 204, 244), Color.FromArgb(200, 234, 255)),
                new PaletteEntry(Color.FromArgb(234, 132, 65), Color.FromArgb(251, 163, 104)),
                new PaletteEntry(Color.FromArgb(145, 113, 184), Color.FromArgb(170, 140, 209)),
                new PaletteEntry(Color.FromArgb(172, 172, 172), Color.FromArgb(227, 227, 227)),
                new PaletteEntry(Color.FromArgb(85, 189, 219), Color.FromArgb(112, 221, 238)),
                new PaletteEntry(Color.FromArgb(47, 215, 161), Color.FromArgb(65, 238, 160)),
                new PaletteEntry(Color.FromArgb(198, 170, 126), Color.FromArgb(228, 196, 145)),
                new PaletteEntry(Color.FromArgb(205, 131, 198), Color.FromArgb(219, 172, 224))}));
            pieSeriesLabel1.Border.Visible = false;
            pieSeriesLabel1.FillStyle.FillMode = FillMode.Empty;
            pieSeriesLabel1.LineLength = 0;
            pieSeriesLabel1.LineVisible = true;
            piePointOptions1.PercentOptions.ValueAsPercent = false;
            piePointOptions1.ValueNumericOptions.Format = NumericFormat.Percent;
            pieSeriesLabel1.PointOptions = piePointOptions1;
            pieSeriesLabel1.Position = PieSeriesLabelPosition.Inside;
            pieSeriesLabel1.TextColor = Color.Black;
            series1.Label = pieSeriesLabel1;
            series1.LabelsVisibility = DefaultBoolean.False;
            piePointOptions2.Pattern = "{A} ({V})";
            piePointOptions2.PercentOptions.ValueAsPercent = false;
            piePointOptions2.PointView = PointView.ArgumentAndValues;
            piePointOptions2.ValueNumericOptions.Format = NumericFormat.Percent;
            series1.LegendPointOptions = piePointOptions2;
            resources.ApplyResources(series1, "series1");
            series1.Points.AddRange(new SeriesPoint[] {
                seriesPoint1,
                seriesPoint2,
                seriesPoint3});
            series1.SeriesPointsSortingKey = SeriesPointKey.Value_1;
            series1.SynchronizePointOptions = false;
            pieSeriesView1.Border.Thickness = 2;
            pieSeriesView1.Border.Visible = false;
            pieSeriesView1.Rotation = 90;
            pieSeriesView1.RuntimeExploding = false;
            series1.View = pieSeriesView1;
            this.ccDeviceThreat.SeriesSerializable = new Series[] { series1 };
            pieSeriesLabel2.LineVisible = true;
            this.ccDeviceThreat.SeriesTemplate.Label = pieSeriesLabel2;
            pieSeriesView2.RuntimeExploding = false;
            this.ccDeviceThreat.SeriesTemplate.View = pieSeriesView2;
            this.ccDeviceThreat.SmallChartText.Antialiasing = false;
            this.ccDeviceThreat.SmallChartText.Font = (Font)resources.GetObject("ccDeviceThreat.SmallChartText.Font");
            this.ccDeviceThreat.TabStop = false;
            // 
            // DeviceThreatStatusPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "DeviceThreatStatusPanel";
            this.pnlClient.ResumeLayout(false);
            ((ISupportInitialize)(pieSeriesLabel1)).EndInit();
            ((ISupportInitialize)(pieSeriesView1)).EndInit();
            ((ISupportInitialize)(series1)).EndInit();
            ((ISupportInitialize)(pieSeriesLabel2)).EndInit();
            ((ISupportInitialize)(pieSeriesView2)).EndInit();
            ((ISupportInitialize)(this.ccDeviceThreat)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
