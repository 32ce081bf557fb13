/*
 * Shows what share of a ScanResult's devices falls in each device category, as a rotated bar chart
 * of fractions. The series handling matches the threat panel: the designer series is cached on
 * first load, the chart is cleared each call, and the series is re-added with a fresh list only
 * when devices were counted. Slots 0–9 hold counts for Category values 1–10. Only slots defined in
 * DeviceCategories become bars, each labelled from a resource string.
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
    public class DeviceUsageStatusPanel : DashboardPanel
    {
        private Series chartSeries;
        private IContainer components = null;
        private ChartControl ccDeviceUsage;

        public DeviceUsageStatusPanel()
        {
            InitializeComponent();
        }

        public void LoadPanelData(ScanResult scanResult)
        {
            try
            {
                if (chartSeries == null)
                {
                    chartSeries = ccDeviceUsage.Series[0];
                }
                ccDeviceUsage.Series.Clear();

                if (scanResult != null)
                {
                    var categories = Enumerable.Range(0, 10);
                    // A device with Category c+1 is counted in slot c. Three devices of Category 1
                    // and one of Category 4 give [3,0,0,1,0,…] with a total of 4. Categories
                    // outside 1–10 are not counted at all.
                    int[] categoriesCount = categories.Select(c => scanResult.Results.NullGuard().Sum(r => r.Devices.Count(d => d.Category == c + 1))).ToArray();
                    int totalSum = categoriesCount.Sum();

                    if (totalSum > 0)
                    {
                        List<KeyValuePair<string, double>> data = new List<KeyValuePair<string, double>>();

                        Enumerable.Range(0, 10).ForEach(i =>
                        {
                            // Skipped slots still count toward totalSum, so the shown fractions
                            // can sum to less than 1.
                            if (Enum.IsDefined(typeof(DeviceCategories), i))
                            {
                                // The resource key is "DeviceCategory" joined to the enum member's
                                // name for that index.
                                var categoryName = Resources.ResourceManager.GetString("DeviceCategory" + Enum.GetName(typeof(DeviceCategories), i));
                                // Continuing the example, slot 0 gives 3/4 = 0.75.
                                var value = (double)categoriesCount[i] / totalSum;
                                data.Add(new KeyValuePair<string, double>(categoryName, value));
                            }
                        });

                        data.Reverse();
                        ccDeviceUsage.Series.Add(chartSeries);
                        ccDeviceUsage.DataSource = data;
                        ccDeviceUsage.Series[0].ArgumentDataMember = "Key";
                        ccDeviceUsage.Series[0].ValueDataMembers.Clear();
                        ccDeviceUsage.Series[0].ValueDataMembers.AddRange(new string[] { "Value" });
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
        /// Builds the rotated bar chart with hidden value axis, percent labels and ten placeholder
        /// points.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DeviceUsageStatusPanel));
            XYDiagram xyDiagram1 = new XYDiagram();
            Series series1 = new Series();
            SideBySideBarSeriesLabel sideBySideBarSeriesLabel1 = new SideBySideBarSeriesLabel();
            PointOptions pointOptions1 = new PointOptions();
            SeriesPoint seriesPoint1 = new SeriesPoint("Floppy Disks", new object[] { 0.1D });
            SeriesPoint seriesPoint2 = new SeriesPoint("CD / DVD", new object[] { 0.2D });
            SeriesPoint seriesPoint3 = new SeriesPoint("Storage Devices", new object[] { 0.3D });
            SeriesPoint seriesPoint4 = new SeriesPoint("Printers", new object[] { 0.4D });
            SeriesPoint seriesPoint5 = new SeriesPoint("PDAs", new object[] { 0.5D });
            SeriesPoint seriesPoint6 = new SeriesPoint("Network Adapters", new object[] { 0.6D });
            SeriesPoint seriesPoint7 = new SeriesPoint("Modems", new object[] { 0.7D });
            SeriesPoint seriesPoint8 = new SeriesPoint("Imaging Devices", new object[] { 0.8D });
            SeriesPoint seriesPoint9 = new SeriesPoint("Human Interface Devices", new object[] { 0.9D });
            SeriesPoint seriesPoint10 = new SeriesPoint("Other Devices", new object[] { 1D });
            SideBySideBarSeriesView sideBySideBarSeriesView1 = new SideBySideBarSeriesView();
            SideBySideBarSeriesLabel sideBySideBarSeriesLabel2 = new SideBySideBarSeriesLabel();
            this.ccDeviceUsage = new ChartControl();
            this.pnlClient.SuspendLayout();
            ((ISupportInitialize)(this.ccDeviceUsage)).BeginInit();
            ((ISupportInitialize)(xyDiagram1)).BeginInit();
            ((ISupportInitialize)(series1)).BeginInit();
            ((ISupportInitialize)(sideBySideBarSeriesLabel1)).BeginInit();
            ((ISupportInitialize)(sideBySideBarSeriesView1)).BeginInit();
            ((ISupportInitialize)(sideBySideBarSeriesLabel2)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlClient
            // 
            resources.ApplyResources(this.pnlClient, "pnlClient");
            this.pnlClient.Controls.Add(this.ccDeviceUsage);
            // 
            // ccDeviceUsage
            // 
            resources.ApplyResources(this.ccDeviceUsage, "ccDeviceUsage");
            this.ccDeviceUsage.AppearanceNameSerializable = "Light";
            this.ccDeviceUsage.BorderOptions.Visible = false;
            xyDiagram1.AxisX.Alignment = (AxisAlignment)resources.GetObject("resource.Alignment");
            xyDiagram1.AxisX.Label.ResolveOverlappingOptions.AllowHide = (bool)resources.GetObject("resource.AllowHide");
            xyDiagram1.AxisX.Label.ResolveOverlappingOptions.AllowRotate = (bool)resources.GetObject("resource.AllowRotate");
            xyDiagram1.AxisX.Label.ResolveOverlappingOptions.AllowStagger = (bool)resources.GetObject("resource.AllowStagger");
            xyDiagram1.AxisX.Range.ScrollingRange.SideMarginsEnabled = true;
            xyDiagram1.AxisX.Range.SideMarginsEnabled = true;
            xyDiagram1.AxisX.Tickmarks.MinorVisible = false;
            xyDiagram1.AxisX.VisibleInPanesSerializable = "-1";
            xyDiagram1.AxisY.GridLines.Visible = false;
            xyDiagram1.AxisY.Label.Visible = false;
            xyDiagram1.AxisY.Range.ScrollingRange.SideMarginsEnabled = true;
            xyDiagram1.AxisY.Range.SideMarginsEnabled = true;
            xyDiagram1.AxisY.Visible = false;
            xyDiagram1.AxisY.VisibleInPanesSerializable = "-1";
            xyDiagram1.DefaultPane.BorderVisible = false;
            xyDiagram1.Margins.Bottom = 0;
            xyDiagram1.Margins.Left = 0;
            xyDiagram1.Margins.Right = 0;
            xyDiagram1.Margins.Top = 0;
            xyDiagram1.PaneLayoutDirection = PaneLayoutDirection.Horizontal;
            xyDiagram1.Rotated = true;
            this.ccDeviceUsage.Diagram = xyDiagram1;
            this.ccDeviceUsage.EmptyChartText.Antialiasing = false;
            this.ccDeviceUsage.EmptyChartText.Font = (Font)resources.GetObject("ccDeviceUsage.EmptyChartText.Font");
            this.ccDeviceUsage.EmptyChartText.Text = resources.GetString("ccDeviceUsage.EmptyChartText.Text");
            this.ccDeviceUsage.Legend.Visible = false;
            this.ccDeviceUsage.MinimumSize = new Size(250, 150);
            this.ccDeviceUsage.Name = "ccDeviceUsage";
            this.ccDeviceUsage.PaletteBaseColorNumber = 2;
            this.ccDeviceUsage.PaletteName = "Pastel Kit";
            this.ccDeviceUsage.PaletteRepository.Add("Esec Device Usage", new Palette("Esec Device Usage", PaletteScaleMode.Repeat, new PaletteEntry[] {
                new PaletteEntry(Color.FromArgb(255, 170, 130), Color.FromArgb(255, 170, 130))}));
            series1.CrosshairEnabled = DefaultBoolean.False;
            sideBySideBarSeriesLabel1.Border.Visible = false;
            sideBySideBarSeriesLabel1.FillStyle.FillMode = FillMode.Empty;
            sideBySideBarSeriesLabel1.LineVisible = true;
            pointOptions1.ValueNumericOptions.Format = NumericFormat.Percent;
            sideBySideBarSeriesLabel1.PointOptions = pointOptions1;
            sideBySideBarSeriesLabel1.TextColor = Color.Black;
            series1.Label = sideBySideBarSeriesLabel1;
            series1.LabelsVisibility = DefaultBoolean.True;
            resources.ApplyResources(series1, "series1");
            series1.Points.AddRange(new SeriesPoint[] {
                seriesPoint1,
                seriesPoint2,
                seriesPoint3,
                seriesPoint4,
                seriesPoint5,
                seriesPoint6,
                seriesPoint7,
                seriesPoint8,
                seriesPoint9,
                seriesPoint10});
            sideBySideBarSeriesView1.Border.Thickness = 2;
            sideBySideBarSeriesView1.FillStyle.FillMode = FillMode.Gradient;
            series1.View = sideBySideBarSeriesView1;
            this.ccDeviceUsage.SeriesSerializable = new Series[] { series1 };
            sideBySideBarSeriesLabel2.LineVisible = true;
            this.ccDeviceUsage.SeriesTemplate.Label = sideBySideBarSeriesLabel2;
            this.ccDeviceUsage.SmallChartText.Antialiasing = false;
            this.ccDeviceUsage.SmallChartText.Font = (Font)resources.GetObject("ccDeviceUsage.SmallChartText.Font");
            this.ccDeviceUsage.TabStop = false;
            // 
            // DeviceUsageStatusPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "DeviceUsageStatusPanel";
            this.pnlClient.ResumeLayout(false);
            ((ISupportInitialize)(xyDiagram1)).EndInit();
            ((ISupportInitialize)(sideBySideBarSeriesLabel1)).EndInit();
            ((ISupportInitialize)(sideBySideBarSeriesView1)).EndInit();
            ((ISupportInitialize)(series1)).EndInit();
            ((ISupportInitialize)(sideBySideBarSeriesLabel2)).EndInit();
            ((ISupportInitialize)(this.ccDeviceUsage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
