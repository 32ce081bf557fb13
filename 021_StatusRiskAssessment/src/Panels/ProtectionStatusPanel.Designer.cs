using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraCharts;
using StatusRiskAssessment.Properties;

namespace StatusRiskAssessment.Panels
{
    partial class ProtectionStatusPanel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProtectionStatusPanel));
            this.ccProtectionStatus = new DevExpress.XtraCharts.ChartControl();
            DevExpress.XtraCharts.Series series1 = new DevExpress.XtraCharts.Series();
            DevExpress.XtraCharts.PieSeriesView pieSeriesView2 = new DevExpress.XtraCharts.PieSeriesView(new int[0]);
            DevExpress.XtraCharts.PieSeriesLabel pieSeriesLabel1 = new DevExpress.XtraCharts.PieSeriesLabel();
            DevExpress.XtraCharts.PiePointOptions piePointOptions1 = new DevExpress.XtraCharts.PiePointOptions();
            DevExpress.XtraCharts.PiePointOptions piePointOptions2 = new DevExpress.XtraCharts.PiePointOptions();
            DevExpress.XtraCharts.SeriesPoint seriesPoint1 = new DevExpress.XtraCharts.SeriesPoint("N/A", new object[] {
            ((object)(0.7D))}, 0);
            DevExpress.XtraCharts.SeriesPoint seriesPoint2 = new DevExpress.XtraCharts.SeriesPoint("protected", new object[] {
            ((object)(0.23D))}, 1);
            DevExpress.XtraCharts.SeriesPoint seriesPoint3 = new DevExpress.XtraCharts.SeriesPoint("unprotected", new object[] {
            ((object)(0.7D))}, 3);
            DevExpress.XtraCharts.PieSeriesLabel pieSeriesLabel2 = new DevExpress.XtraCharts.PieSeriesLabel();
            DevExpress.XtraCharts.PieSeriesView pieSeriesView3 = new DevExpress.XtraCharts.PieSeriesView();
            this.pnlClient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ccProtectionStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(series1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pieSeriesLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pieSeriesView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pieSeriesLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pieSeriesView3)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlClient
            // 
            resources.ApplyResources(this.pnlClient, "pnlClient");
            this.pnlClient.Controls.Add(this.ccProtectionStatus);
            // 
            // ccProtectionStatus
            // 
            resources.ApplyResources(this.ccProtectionStatus, "ccProtectionStatus");
            this.ccProtectionStatus.BorderOptions.Visible = false;
            this.ccProtectionStatus.EmptyChartText.Antialiasing = false;
            this.ccProtectionStatus.EmptyChartText.Font = ((System.Drawing.Font)(resources.GetObject("ccProtectionStatus.EmptyChartText.Font")));
            this.ccProtectionStatus.EmptyChartText.Text = resources.GetString("ccProtectionStatus.EmptyChartText.Text");
            this.ccProtectionStatus.Legend.Border.Visible = false;
            this.ccProtectionStatus.Legend.Direction = DevExpress.XtraCharts.LegendDirection.BottomToTop;
            this.ccProtectionStatus.Legend.Margins.Bottom = 0;
            this.ccProtectionStatus.Legend.Margins.Left = 0;
            this.ccProtectionStatus.Legend.Margins.Right = 0;
            this.ccProtectionStatus.Legend.Margins.Top = 0;
            this.ccProtectionStatus.MinimumSize = new System.Drawing.Size(250, 150);
            this.ccProtectionStatus.Name = "ccProtectionStatus";
            this.ccProtectionStatus.Padding.Bottom = 0;
            this.ccProtectionStatus.Padding.Left = 0;
            this.ccProtectionStatus.Padding.Right = 0;
            this.ccProtectionStatus.Padding.Top = 0;
            this.ccProtectionStatus.PaletteName = "Esec2";
            this.ccProtectionStatus.PaletteRepository.Add("Esec2", new DevExpress.XtraCharts.Palette("Esec2", DevExpress.XtraCharts.PaletteScaleMode.Repetitive, new DevExpress.XtraCharts.PaletteEntry[] {
            new DevExpress.XtraCharts.PaletteEntry(System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(99)))), ((int)(((byte)(78))))), System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(130)))), ((int)(((byte)(111)))))),
            new DevExpress.XtraCharts.PaletteEntry(System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(132)))), ((int)(((byte)(190))))), System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(160)))), ((int)(((byte)(220)))))),
            new DevExpress.XtraCharts.PaletteEntry(System.Drawing.Color.FromArgb(((int)(((byte)(172)))), ((int)(((byte)(172)))), ((int)(((byte)(172))))), System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(227)))), ((int)(((byte)(227)))))),
            new DevExpress.XtraCharts.PaletteEntry(System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(189)))), ((int)(((byte)(219))))), System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(221)))), ((int)(((byte)(238)))))),
            new DevExpress.XtraCharts.PaletteEntry(System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(215)))), ((int)(((byte)(161))))), System.Drawing.Color.FromArgb(((int)(((byte)(65)))), ((int)(((byte)(238)))), ((int)(((byte)(160)))))),
            new DevExpress.XtraCharts.PaletteEntry(System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(170)))), ((int)(((byte)(126))))), System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(196)))), ((int)(((byte)(145)))))),
            new DevExpress.XtraCharts.PaletteEntry(System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(131)))), ((int)(((byte)(198))))), System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(172)))), ((int)(((byte)(224))))))}));
            pieSeriesLabel1.Border.Visible = false;
            pieSeriesLabel1.FillStyle.FillMode = DevExpress.XtraCharts.FillMode.Empty;
            pieSeriesLabel1.LineLength = 0;
            pieSeriesLabel1.LineVisible = true;
            piePointOptions1.PercentOptions.ValueAsPercent = false;
            piePointOptions1.ValueNumericOptions.Format = DevExpress.XtraCharts.NumericFormat.Percent;
            pieSeriesLabel1.PointOptions = piePointOptions1;
            pieSeriesLabel1.Position = DevExpress.XtraCharts.PieSeriesLabelPosition.Inside;
            pieSeriesLabel1.TextColor = System.Drawing.Color.Black;
            series1.Label = pieSeriesLabel1;
            series1.LabelsVisibility = DevExpress.Utils.DefaultBoolean.False;
            piePointOptions2.Pattern = "{A} ({V})";
            piePointOptions2.PercentOptions.ValueAsPercent = false;
            piePointOptions2.PointView = DevExpress.XtraCharts.PointView.ArgumentAndValues;
            piePointOptions2.ValueNumericOptions.Format = DevExpress.XtraCharts.NumericFormat.Percent;
            series1.LegendPointOptions = piePointOptions2;
            resources.ApplyResources(series1, "series1");
            series1.Points.AddRange(new DevExpress.XtraCharts.SeriesPoint[] {
            seriesPoint1,
            seriesPoint2,
            seriesPoint3});
            series1.SeriesPointsSortingKey = DevExpress.XtraCharts.SeriesPointKey.Value_1;
            series1.SynchronizePointOptions = false;
            pieSeriesView2.ExplodeMode = DevExpress.XtraCharts.PieExplodeMode.UsePoints;
            pieSeriesView2.Rotation = 90;
            pieSeriesView2.RuntimeExploding = false;
            series1.View = pieSeriesView2;
            this.ccProtectionStatus.SeriesSerializable = new DevExpress.XtraCharts.Series[] {
        series1};
            pieSeriesLabel2.LineVisible = true;
            this.ccProtectionStatus.SeriesTemplate.Label = pieSeriesLabel2;
            pieSeriesView3.RuntimeExploding = false;
            this.ccProtectionStatus.SeriesTemplate.View = pieSeriesView3;
            this.ccProtectionStatus.SmallChartText.Antialiasing = false;
            this.ccProtectionStatus.SmallChartText.Font = ((System.Drawing.Font)(resources.GetObject("ccProtectionStatus.SmallChartText.Font")));
            this.ccProtectionStatus.TabStop = false;
            // 
            // ProtectionStatusPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ProtectionStatusPanel";
            this.pnlClient.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(pieSeriesLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pieSeriesView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(series1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pieSeriesLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pieSeriesView3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ccProtectionStatus)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraCharts.ChartControl ccProtectionStatus;
    }
}
