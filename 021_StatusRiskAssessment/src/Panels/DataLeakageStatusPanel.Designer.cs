using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGauges.Core.Base;
using DevExpress.XtraGauges.Core.Drawing;
using DevExpress.XtraGauges.Win;
using DevExpress.XtraGauges.Win.Base;
using System.Resources;
using DevExpress.XtraGauges.Base;
using DevExpress.XtraGauges.Core.Model;
using StatusRiskAssessment.Models;
using DevExpress.XtraGauges.Win.Gauges.Linear;
using StatusRiskAssessment.Properties;
using DevExpress.XtraGauges.Win.Gauges.Circular;

namespace StatusRiskAssessment.Panels
{
    public partial class DataLeakageStatusPanel
    {
        /// <summary>
        /// Component designer.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Init the internal logic of the panel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataLeakageStatusPanel));
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState1 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState2 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleLabel scaleLabel1 = new DevExpress.XtraGauges.Core.Model.ScaleLabel();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState3 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState4 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState5 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState6 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState7 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState8 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState9 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState10 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState11 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState12 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState13 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState14 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState15 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState16 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState17 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState18 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState19 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState20 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState21 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState22 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState23 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState24 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState25 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState26 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState27 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState28 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState29 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState30 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState31 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState32 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState33 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState34 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState35 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState36 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState37 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState38 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState39 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState40 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState41 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState42 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState43 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState44 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState45 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState46 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState47 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState48 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState49 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ScaleIndicatorState indicatorState50 = new DevExpress.XtraGauges.Core.Model.ScaleIndicatorState();
            DevExpress.XtraGauges.Core.Model.ArcScaleRange arcScaleRange1 = new DevExpress.XtraGauges.Core.Model.ArcScaleRange();
            DevExpress.XtraGauges.Core.Model.ArcScaleRange arcScaleRange2 = new DevExpress.XtraGauges.Core.Model.ArcScaleRange();
            DevExpress.XtraGauges.Core.Model.ArcScaleRange arcScaleRange3 = new DevExpress.XtraGauges.Core.Model.ArcScaleRange();
            this.llProtectComputers = new LinkLabel();
            this.lblLastAssessmentPrompt = new Label();
            this.llReassessRiskLevel = new LinkLabel();
            this.linearScaleStateIndicatorComponent25 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent();
            this.linearScaleComponent1 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleComponent();
            this.linearScaleStateIndicatorComponent24 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent();
            this.linearScaleStateIndicatorComponent23 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent();
            this.linearScaleStateIndicatorComponent22 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent();
            this.linearScaleStateIndicatorComponent21 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent();
            this.linearScaleStateIndicatorComponent20 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent();
            this.linearScaleStateIndicatorComponent19 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent();
            this.linearScaleStateIndicatorComponent18 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent();
            this.linearScaleStateIndicatorComponent17 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent();
            this.linearScaleStateIndicatorComponent16 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent();
            this.linearScaleStateIndicatorComponent15 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent();
            this.linearScaleStateIndicatorComponent14 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent();
            this.linearScaleStateIndicatorComponent13 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent();
            this.linearScaleStateIndicatorComponent12 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent();
            this.linearScaleStateIndicatorComponent11 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent();
            this.linearScaleStateIndicatorComponent10 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent();
            this.linearScaleStateIndicatorComponent9 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent();
            this.linearScaleStateIndicatorComponent8 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent();
            this.linearScaleStateIndicatorComponent7 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent();
            this.linearScaleStateIndicatorComponent6 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent();
            this.linearScaleStateIndicatorComponent5 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent();
            this.linearScaleStateIndicatorComponent4 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent();
            this.linearScaleStateIndicatorComponent3 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent();
            this.linearScaleStateIndicatorComponent2 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent();
            this.linearScaleStateIndicatorComponent1 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent();
            this.gcRiskLevel = new DevExpress.XtraGauges.Win.GaugeControl();
            this.circularGauge = new DevExpress.XtraGauges.Win.Gauges.Circular.CircularGauge();
            this.arcScaleBackgroundLayerComponent1 = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleBackgroundLayerComponent();
            this.arcScaleComponent1 = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleComponent();
            this.lblRiskLevelLow = new DevExpress.XtraGauges.Win.Base.LabelComponent();
            this.lblRiskLevelMedium = new DevExpress.XtraGauges.Win.Base.LabelComponent();
            this.lblRiskLevelHigh = new DevExpress.XtraGauges.Win.Base.LabelComponent();
            this.lblRiskLevelNA = new DevExpress.XtraGauges.Win.Base.LabelComponent();
            this.arcScaleNeedleComponent = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleNeedleComponent();
            this.arcScaleRangeBarComponent1 = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleRangeBarComponent();
            this.arcScaleComponent3 = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleComponent();
            this.arcScaleRangeBarComponent2 = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleRangeBarComponent();
            this.arcScaleComponent2 = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleComponent();
            this.arcScaleSpindleCapComponent1 = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleSpindleCapComponent();
            this.tlpRiskLevel = new TableLayoutPanel();
            this.lblLastUpdate = new Label();
            this.llShowScanDetails = new LinkLabel();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.pnlClient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent25)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent24)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent23)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent22)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent21)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent20)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent19)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent18)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent17)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.circularGauge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleBackgroundLayerComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblRiskLevelLow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblRiskLevelMedium)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblRiskLevelHigh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblRiskLevelNA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleNeedleComponent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleRangeBarComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleComponent3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleRangeBarComponent2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleComponent2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleSpindleCapComponent1)).BeginInit();
            this.tlpRiskLevel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlClient
            // 
            resources.ApplyResources(this.pnlClient, "pnlClient");
            this.pnlClient.Controls.Add(this.tlpRiskLevel);
            this.pnlClient.Controls.Add(this.tableLayoutPanel1);
            // 
            // llProtectComputers
            // 
            resources.ApplyResources(this.llProtectComputers, "llProtectComputers");
            this.llProtectComputers.LinkColor = System.Drawing.Color.RoyalBlue;
            this.llProtectComputers.Name = "llProtectComputers";
            this.llProtectComputers.TabStop = true;
            this.llProtectComputers.LinkClicked += llProtectComputers_LinkClicked;
            // 
            // lblLastAssessmentPrompt
            // 
            resources.ApplyResources(this.lblLastAssessmentPrompt, "lblLastAssessmentPrompt");
            this.lblLastAssessmentPrompt.Name = "lblLastAssessmentPrompt";
            // 
            // llReassessRiskLevel
            // 
            resources.ApplyResources(this.llReassessRiskLevel, "llReassessRiskLevel");
            this.llReassessRiskLevel.LinkColor = Color.RoyalBlue;
            this.llReassessRiskLevel.Name = "llReassessRiskLevel";
            this.llReassessRiskLevel.TabStop = true;
            this.llReassessRiskLevel.LinkClicked += llReassessRiskLevel_LinkClicked;
            // 
            // linearScaleStateIndicatorComponent25
            // 
            this.linearScaleStateIndicatorComponent25.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(108.5F, 25F);
            this.linearScaleStateIndicatorComponent25.IndicatorScale = this.linearScaleComponent1;
            this.linearScaleStateIndicatorComponent25.Name = "Indicator24";
            this.linearScaleStateIndicatorComponent25.Size = new System.Drawing.SizeF(7.999997F, 5.865103F);
            indicatorState1.IntervalLength = 4.000002F;
            indicatorState1.Name = "Colored";
            indicatorState1.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem4;
            indicatorState1.StartValue = 96F;
            indicatorState2.IntervalLength = 96F;
            indicatorState2.Name = "Empty";
            indicatorState2.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem0;
            this.linearScaleStateIndicatorComponent25.States.AddRange(new DevExpress.XtraGauges.Core.Model.IIndicatorState[] {
            indicatorState1,
            indicatorState2});
            this.linearScaleStateIndicatorComponent25.ZOrder = 76;
            // 
            // linearScaleComponent1
            // 
            this.linearScaleComponent1.AppearanceTickmarkText.TextBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:Black");
            this.linearScaleComponent1.EndPoint = new DevExpress.XtraGauges.Core.Base.PointF2D(62.5F, 225F);
            scaleLabel1.AppearanceText.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            resources.ApplyResources(scaleLabel1, "scaleLabel1");
            scaleLabel1.Name = "Label0";
            scaleLabel1.Position = new DevExpress.XtraGauges.Core.Base.PointF2D(25F, 60F);
            scaleLabel1.Size = new System.Drawing.SizeF(150F, 30F);
            scaleLabel1.TextOrientation = DevExpress.XtraGauges.Core.Model.LabelOrientation.BottomToTop;
            this.linearScaleComponent1.Labels.AddRange(new DevExpress.XtraGauges.Core.Model.ILabel[] {
            scaleLabel1});
            this.linearScaleComponent1.MajorTickCount = 2;
            this.linearScaleComponent1.MajorTickmark.FormatString = ((string)(resources.GetObject("linearScaleComponent1.MajorTickmark.FormatString")));
            this.linearScaleComponent1.MajorTickmark.ShapeOffset = -20F;
            this.linearScaleComponent1.MajorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Line11;
            this.linearScaleComponent1.MajorTickmark.ShowText = false;
            this.linearScaleComponent1.MajorTickmark.ShowTick = false;
            this.linearScaleComponent1.MajorTickmark.TextOffset = -32F;
            this.linearScaleComponent1.MaxValue = 100F;
            this.linearScaleComponent1.MinorTickCount = 0;
            this.linearScaleComponent1.MinorTickmark.ShapeOffset = -14F;
            this.linearScaleComponent1.MinorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Line10;
            this.linearScaleComponent1.MinorTickmark.ShowTick = false;
            this.linearScaleComponent1.Name = "scale1";
            this.linearScaleComponent1.StartPoint = new DevExpress.XtraGauges.Core.Base.PointF2D(62.5F, 25F);
            this.linearScaleComponent1.Value = 95F;
            // 
            // linearScaleStateIndicatorComponent24
            // 
            this.linearScaleStateIndicatorComponent24.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(106.5381F, 33.33334F);
            this.linearScaleStateIndicatorComponent24.IndicatorScale = this.linearScaleComponent1;
            this.linearScaleStateIndicatorComponent24.Name = "Indicator23";
            this.linearScaleStateIndicatorComponent24.Size = new System.Drawing.SizeF(10.23363F, 5.865103F);
            indicatorState3.IntervalLength = 7.999998F;
            indicatorState3.Name = "Colored";
            indicatorState3.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem4;
            indicatorState3.StartValue = 92F;
            indicatorState4.IntervalLength = 92F;
            indicatorState4.Name = "Empty";
            indicatorState4.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem0;
            this.linearScaleStateIndicatorComponent24.States.AddRange(new DevExpress.XtraGauges.Core.Model.IIndicatorState[] {
            indicatorState3,
            indicatorState4});
            this.linearScaleStateIndicatorComponent24.ZOrder = 77;
            // 
            // linearScaleStateIndicatorComponent23
            // 
            this.linearScaleStateIndicatorComponent23.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(103.5326F, 41.66667F);
            this.linearScaleStateIndicatorComponent23.IndicatorScale = this.linearScaleComponent1;
            this.linearScaleStateIndicatorComponent23.Name = "Indicator22";
            this.linearScaleStateIndicatorComponent23.Size = new System.Drawing.SizeF(13.67336F, 5.865103F);
            indicatorState5.IntervalLength = 12F;
            indicatorState5.Name = "Colored";
            indicatorState5.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem4;
            indicatorState5.StartValue = 88F;
            indicatorState6.IntervalLength = 88F;
            indicatorState6.Name = "Empty";
            indicatorState6.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem0;
            this.linearScaleStateIndicatorComponent23.States.AddRange(new DevExpress.XtraGauges.Core.Model.IIndicatorState[] {
            indicatorState5,
            indicatorState6});
            this.linearScaleStateIndicatorComponent23.ZOrder = 78;
            // 
            // linearScaleStateIndicatorComponent22
            // 
            this.linearScaleStateIndicatorComponent22.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(99.69641F, 50F);
            this.linearScaleStateIndicatorComponent22.IndicatorScale = this.linearScaleComponent1;
            this.linearScaleStateIndicatorComponent22.Name = "Indicator21";
            this.linearScaleStateIndicatorComponent22.Size = new System.Drawing.SizeF(18.07019F, 5.865103F);
            indicatorState7.IntervalLength = 16F;
            indicatorState7.Name = "Colored";
            indicatorState7.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem4;
            indicatorState7.StartValue = 84F;
            indicatorState8.IntervalLength = 84F;
            indicatorState8.Name = "Empty";
            indicatorState8.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem0;
            this.linearScaleStateIndicatorComponent22.States.AddRange(new DevExpress.XtraGauges.Core.Model.IIndicatorState[] {
            indicatorState7,
            indicatorState8});
            this.linearScaleStateIndicatorComponent22.ZOrder = 79;
            // 
            // linearScaleStateIndicatorComponent21
            // 
            this.linearScaleStateIndicatorComponent21.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(95.24248F, 58.33334F);
            this.linearScaleStateIndicatorComponent21.IndicatorScale = this.linearScaleComponent1;
            this.linearScaleStateIndicatorComponent21.Name = "Indicator20";
            this.linearScaleStateIndicatorComponent21.Size = new System.Drawing.SizeF(23.17519F, 5.865103F);
            indicatorState9.IntervalLength = 20F;
            indicatorState9.Name = "Colored";
            indicatorState9.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem4;
            indicatorState9.StartValue = 80F;
            indicatorState10.IntervalLength = 80F;
            indicatorState10.Name = "Empty";
            indicatorState10.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem0;
            this.linearScaleStateIndicatorComponent21.States.AddRange(new DevExpress.XtraGauges.Core.Model.IIndicatorState[] {
            indicatorState9,
            indicatorState10});
            this.linearScaleStateIndicatorComponent21.ZOrder = 80;
            // 
            // linearScaleStateIndicatorComponent20
            // 
            this.linearScaleStateIndicatorComponent20.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(90.38376F, 66.66666F);
            this.linearScaleStateIndicatorComponent20.IndicatorScale = this.linearScaleComponent1;
            this.linearScaleStateIndicatorComponent20.Name = "Indicator19";
            this.linearScaleStateIndicatorComponent20.Size = new System.Drawing.SizeF(28.73941F, 5.865103F);
            indicatorState11.IntervalLength = 24F;
            indicatorState11.Name = "Colored";
            indicatorState11.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem4;
            indicatorState11.StartValue = 76F;
            indicatorState12.IntervalLength = 76F;
            indicatorState12.Name = "Empty";
            indicatorState12.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem0;
            this.linearScaleStateIndicatorComponent20.States.AddRange(new DevExpress.XtraGauges.Core.Model.IIndicatorState[] {
            indicatorState11,
            indicatorState12});
            this.linearScaleStateIndicatorComponent20.ZOrder = 81;
            // 
            // linearScaleStateIndicatorComponent19
            // 
            this.linearScaleStateIndicatorComponent19.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(85.33323F, 75F);
            this.linearScaleStateIndicatorComponent19.IndicatorScale = this.linearScaleComponent1;
            this.linearScaleStateIndicatorComponent19.Name = "Indicator18";
            this.linearScaleStateIndicatorComponent19.Size = new System.Drawing.SizeF(34.51389F, 5.865103F);
            indicatorState13.IntervalLength = 28F;
            indicatorState13.Name = "Colored";
            indicatorState13.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem4;
            indicatorState13.StartValue = 72F;
            indicatorState14.IntervalLength = 72F;
            indicatorState14.Name = "Empty";
            indicatorState14.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem0;
            this.linearScaleStateIndicatorComponent19.States.AddRange(new DevExpress.XtraGauges.Core.Model.IIndicatorState[] {
            indicatorState13,
            indicatorState14});
            this.linearScaleStateIndicatorComponent19.ZOrder = 82;
            // 
            // linearScaleStateIndicatorComponent18
            // 
            this.linearScaleStateIndicatorComponent18.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(80.30384F, 83.33333F);
            this.linearScaleStateIndicatorComponent18.IndicatorScale = this.linearScaleComponent1;
            this.linearScaleStateIndicatorComponent18.Name = "Indicator17";
            this.linearScaleStateIndicatorComponent18.Size = new System.Drawing.SizeF(40.24965F, 5.865103F);
            indicatorState15.IntervalLength = 32F;
            indicatorState15.Name = "Colored";
            indicatorState15.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem4;
            indicatorState15.StartValue = 68F;
            indicatorState16.IntervalLength = 68F;
            indicatorState16.Name = "Empty";
            indicatorState16.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem0;
            this.linearScaleStateIndicatorComponent18.States.AddRange(new DevExpress.XtraGauges.Core.Model.IIndicatorState[] {
            indicatorState15,
            indicatorState16});
            this.linearScaleStateIndicatorComponent18.ZOrder = 83;
            // 
            // linearScaleStateIndicatorComponent17
            // 
            this.linearScaleStateIndicatorComponent17.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(75.50856F, 91.66667F);
            this.linearScaleStateIndicatorComponent17.IndicatorScale = this.linearScaleComponent1;
            this.linearScaleStateIndicatorComponent17.Name = "Indicator16";
            this.linearScaleStateIndicatorComponent17.Size = new System.Drawing.SizeF(45.69779F, 5.865103F);
            indicatorState17.IntervalLength = 36F;
            indicatorState17.Name = "Colored";
            indicatorState17.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem4;
            indicatorState17.StartValue = 64F;
            indicatorState18.IntervalLength = 64F;
            indicatorState18.Name = "Empty";
            indicatorState18.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem0;
            this.linearScaleStateIndicatorComponent17.States.AddRange(new DevExpress.XtraGauges.Core.Model.IIndicatorState[] {
            indicatorState17,
            indicatorState18});
            this.linearScaleStateIndicatorComponent17.ZOrder = 84;
            // 
            // linearScaleStateIndicatorComponent16
            // 
            this.linearScaleStateIndicatorComponent16.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(71.16035F, 100F);
            this.linearScaleStateIndicatorComponent16.IndicatorScale = this.linearScaleComponent1;
            this.linearScaleStateIndicatorComponent16.Name = "Indicator15";
            this.linearScaleStateIndicatorComponent16.Size = new System.Drawing.SizeF(50.60934F, 5.865103F);
            indicatorState19.IntervalLength = 40F;
            indicatorState19.Name = "Colored";
            indicatorState19.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem4;
            indicatorState19.StartValue = 60F;
            indicatorState20.IntervalLength = 60F;
            indicatorState20.Name = "Empty";
            indicatorState20.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem0;
            this.linearScaleStateIndicatorComponent16.States.AddRange(new DevExpress.XtraGauges.Core.Model.IIndicatorState[] {
            indicatorState19,
            indicatorState20});
            this.linearScaleStateIndicatorComponent16.ZOrder = 85;
            // 
            // linearScaleStateIndicatorComponent15
            // 
            this.linearScaleStateIndicatorComponent15.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(67.47216F, 108.3333F);
            this.linearScaleStateIndicatorComponent15.IndicatorScale = this.linearScaleComponent1;
            this.linearScaleStateIndicatorComponent15.Name = "Indicator14";
            this.linearScaleStateIndicatorComponent15.Size = new System.Drawing.SizeF(54.73531F, 5.865103F);
            indicatorState21.IntervalLength = 44F;
            indicatorState21.Name = "Colored";
            indicatorState21.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem4;
            indicatorState21.StartValue = 56F;
            indicatorState22.IntervalLength = 56F;
            indicatorState22.Name = "Empty";
            indicatorState22.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem0;
            this.linearScaleStateIndicatorComponent15.States.AddRange(new DevExpress.XtraGauges.Core.Model.IIndicatorState[] {
            indicatorState21,
            indicatorState22});
            this.linearScaleStateIndicatorComponent15.ZOrder = 86;
            // 
            // linearScaleStateIndicatorComponent14
            // 
            this.linearScaleStateIndicatorComponent14.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(64.65696F, 116.6667F);
            this.linearScaleStateIndicatorComponent14.IndicatorScale = this.linearScaleComponent1;
            this.linearScaleStateIndicatorComponent14.Name = "Indicator13";
            this.linearScaleStateIndicatorComponent14.Size = new System.Drawing.SizeF(57.82679F, 5.865103F);
            indicatorState23.IntervalLength = 48F;
            indicatorState23.Name = "Colored";
            indicatorState23.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem3;
            indicatorState23.StartValue = 52F;
            indicatorState24.IntervalLength = 52F;
            indicatorState24.Name = "Empty";
            indicatorState24.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem0;
            this.linearScaleStateIndicatorComponent14.States.AddRange(new DevExpress.XtraGauges.Core.Model.IIndicatorState[] {
            indicatorState23,
            indicatorState24});
            this.linearScaleStateIndicatorComponent14.ZOrder = 87;
            // 
            // linearScaleStateIndicatorComponent13
            // 
            this.linearScaleStateIndicatorComponent13.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(62.9277F, 125F);
            this.linearScaleStateIndicatorComponent13.IndicatorScale = this.linearScaleComponent1;
            this.linearScaleStateIndicatorComponent13.Name = "Indicator12";
            this.linearScaleStateIndicatorComponent13.Size = new System.Drawing.SizeF(59.63482F, 5.865103F);
            indicatorState25.IntervalLength = 52F;
            indicatorState25.Name = "Colored";
            indicatorState25.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem3;
            indicatorState25.StartValue = 48F;
            indicatorState26.IntervalLength = 48F;
            indicatorState26.Name = "Empty";
            indicatorState26.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem0;
            this.linearScaleStateIndicatorComponent13.States.AddRange(new DevExpress.XtraGauges.Core.Model.IIndicatorState[] {
            indicatorState25,
            indicatorState26});
            this.linearScaleStateIndicatorComponent13.ZOrder = 88;
            // 
            // linearScaleStateIndicatorComponent12
            // 
            this.linearScaleStateIndicatorComponent12.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(62.49131F, 133.3333F);
            this.linearScaleStateIndicatorComponent12.IndicatorScale = this.linearScaleComponent1;
            this.linearScaleStateIndicatorComponent12.Name = "Indicator11";
            this.linearScaleStateIndicatorComponent12.Size = new System.Drawing.SizeF(59.89725F, 5.865103F);
            indicatorState27.IntervalLength = 56F;
            indicatorState27.Name = "Colored";
            indicatorState27.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem3;
            indicatorState27.StartValue = 44F;
            indicatorState28.IntervalLength = 44F;
            indicatorState28.Name = "Empty";
            indicatorState28.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem0;
            this.linearScaleStateIndicatorComponent12.States.AddRange(new DevExpress.XtraGauges.Core.Model.IIndicatorState[] {
            indicatorState27,
            indicatorState28});
            this.linearScaleStateIndicatorComponent12.ZOrder = 89;
            // 
            // linearScaleStateIndicatorComponent11
            // 
            this.linearScaleStateIndicatorComponent11.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(63.46249F, 141.6667F);
            this.linearScaleStateIndicatorComponent11.IndicatorScale = this.linearScaleComponent1;
            this.linearScaleStateIndicatorComponent11.Name = "Indicator10";
            this.linearScaleStateIndicatorComponent11.Size = new System.Drawing.SizeF(58.38594F, 5.865103F);
            indicatorState29.IntervalLength = 60F;
            indicatorState29.Name = "Colored";
            indicatorState29.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem3;
            indicatorState29.StartValue = 40F;
            indicatorState30.IntervalLength = 40F;
            indicatorState30.Name = "Empty";
            indicatorState30.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem0;
            this.linearScaleStateIndicatorComponent11.States.AddRange(new DevExpress.XtraGauges.Core.Model.IIndicatorState[] {
            indicatorState29,
            indicatorState30});
            this.linearScaleStateIndicatorComponent11.ZOrder = 90;
            // 
            // linearScaleStateIndicatorComponent10
            // 
            this.linearScaleStateIndicatorComponent10.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(65.65045F, 150F);
            this.linearScaleStateIndicatorComponent10.IndicatorScale = this.linearScaleComponent1;
            this.linearScaleStateIndicatorComponent10.Name = "Indicator9";
            this.linearScaleStateIndicatorComponent10.Size = new System.Drawing.SizeF(55.34014F, 5.865103F);
            indicatorState31.IntervalLength = 64F;
            indicatorState31.Name = "Colored";
            indicatorState31.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem3;
            indicatorState31.StartValue = 36F;
            indicatorState32.IntervalLength = 36F;
            indicatorState32.Name = "Empty";
            indicatorState32.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem0;
            this.linearScaleStateIndicatorComponent10.States.AddRange(new DevExpress.XtraGauges.Core.Model.IIndicatorState[] {
            indicatorState31,
            indicatorState32});
            this.linearScaleStateIndicatorComponent10.ZOrder = 91;
            // 
            // linearScaleStateIndicatorComponent9
            // 
            this.linearScaleStateIndicatorComponent9.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(68.80309F, 158.3333F);
            this.linearScaleStateIndicatorComponent9.IndicatorScale = this.linearScaleComponent1;
            this.linearScaleStateIndicatorComponent9.Name = "Indicator8";
            this.linearScaleStateIndicatorComponent9.Size = new System.Drawing.SizeF(51.08183F, 5.865103F);
            indicatorState33.IntervalLength = 68F;
            indicatorState33.Name = "Colored";
            indicatorState33.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem3;
            indicatorState33.StartValue = 32F;
            indicatorState34.IntervalLength = 32F;
            indicatorState34.Name = "Empty";
            indicatorState34.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem0;
            this.linearScaleStateIndicatorComponent9.States.AddRange(new DevExpress.XtraGauges.Core.Model.IIndicatorState[] {
            indicatorState33,
            indicatorState34});
            this.linearScaleStateIndicatorComponent9.ZOrder = 92;
            // 
            // linearScaleStateIndicatorComponent8
            // 
            this.linearScaleStateIndicatorComponent8.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(72.66829F, 166.6667F);
            this.linearScaleStateIndicatorComponent8.IndicatorScale = this.linearScaleComponent1;
            this.linearScaleStateIndicatorComponent8.Name = "Indicator7";
            this.linearScaleStateIndicatorComponent8.Size = new System.Drawing.SizeF(45.93295F, 5.865103F);
            indicatorState35.IntervalLength = 72F;
            indicatorState35.Name = "Colored";
            indicatorState35.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem3;
            indicatorState35.StartValue = 28F;
            indicatorState36.IntervalLength = 28F;
            indicatorState36.Name = "Empty";
            indicatorState36.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem0;
            this.linearScaleStateIndicatorComponent8.States.AddRange(new DevExpress.XtraGauges.Core.Model.IIndicatorState[] {
            indicatorState35,
            indicatorState36});
            this.linearScaleStateIndicatorComponent8.ZOrder = 93;
            // 
            // linearScaleStateIndicatorComponent7
            // 
            this.linearScaleStateIndicatorComponent7.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(76.99394F, 175F);
            this.linearScaleStateIndicatorComponent7.IndicatorScale = this.linearScaleComponent1;
            this.linearScaleStateIndicatorComponent7.Name = "Indicator6";
            this.linearScaleStateIndicatorComponent7.Size = new System.Drawing.SizeF(40.21549F, 5.865103F);
            indicatorState37.IntervalLength = 76F;
            indicatorState37.Name = "Colored";
            indicatorState37.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem2;
            indicatorState37.StartValue = 24F;
            indicatorState38.IntervalLength = 24F;
            indicatorState38.Name = "Empty";
            indicatorState38.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem0;
            this.linearScaleStateIndicatorComponent7.States.AddRange(new DevExpress.XtraGauges.Core.Model.IIndicatorState[] {
            indicatorState37,
            indicatorState38});
            this.linearScaleStateIndicatorComponent7.ZOrder = 94;
            // 
            // linearScaleStateIndicatorComponent6
            // 
            this.linearScaleStateIndicatorComponent6.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(81.52798F, 183.3333F);
            this.linearScaleStateIndicatorComponent6.IndicatorScale = this.linearScaleComponent1;
            this.linearScaleStateIndicatorComponent6.Name = "Indicator5";
            this.linearScaleStateIndicatorComponent6.Size = new System.Drawing.SizeF(34.25138F, 5.865103F);
            indicatorState39.IntervalLength = 80F;
            indicatorState39.Name = "Colored";
            indicatorState39.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem2;
            indicatorState39.StartValue = 20F;
            indicatorState40.IntervalLength = 20F;
            indicatorState40.Name = "Empty";
            indicatorState40.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem0;
            this.linearScaleStateIndicatorComponent6.States.AddRange(new DevExpress.XtraGauges.Core.Model.IIndicatorState[] {
            indicatorState39,
            indicatorState40});
            this.linearScaleStateIndicatorComponent6.ZOrder = 95;
            // 
            // linearScaleStateIndicatorComponent5
            // 
            this.linearScaleStateIndicatorComponent5.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(86.01827F, 191.6667F);
            this.linearScaleStateIndicatorComponent5.IndicatorScale = this.linearScaleComponent1;
            this.linearScaleStateIndicatorComponent5.Name = "Indicator4";
            this.linearScaleStateIndicatorComponent5.Size = new System.Drawing.SizeF(28.36261F, 5.865103F);
            indicatorState41.IntervalLength = 84F;
            indicatorState41.Name = "Colored";
            indicatorState41.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem2;
            indicatorState41.StartValue = 16F;
            indicatorState42.IntervalLength = 16F;
            indicatorState42.Name = "Empty";
            indicatorState42.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem0;
            this.linearScaleStateIndicatorComponent5.States.AddRange(new DevExpress.XtraGauges.Core.Model.IIndicatorState[] {
            indicatorState41,
            indicatorState42});
            this.linearScaleStateIndicatorComponent5.ZOrder = 96;
            // 
            // linearScaleStateIndicatorComponent4
            // 
            this.linearScaleStateIndicatorComponent4.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(90.21272F, 200F);
            this.linearScaleStateIndicatorComponent4.IndicatorScale = this.linearScaleComponent1;
            this.linearScaleStateIndicatorComponent4.Name = "Indicator3";
            this.linearScaleStateIndicatorComponent4.Size = new System.Drawing.SizeF(22.87111F, 5.865103F);
            indicatorState43.IntervalLength = 88F;
            indicatorState43.Name = "Colored";
            indicatorState43.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem2;
            indicatorState43.StartValue = 12F;
            indicatorState44.IntervalLength = 12F;
            indicatorState44.Name = "Empty";
            indicatorState44.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem0;
            this.linearScaleStateIndicatorComponent4.States.AddRange(new DevExpress.XtraGauges.Core.Model.IIndicatorState[] {
            indicatorState43,
            indicatorState44});
            this.linearScaleStateIndicatorComponent4.ZOrder = 97;
            // 
            // linearScaleStateIndicatorComponent3
            // 
            this.linearScaleStateIndicatorComponent3.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(93.85922F, 208.3333F);
            this.linearScaleStateIndicatorComponent3.IndicatorScale = this.linearScaleComponent1;
            this.linearScaleStateIndicatorComponent3.Name = "Indicator2";
            this.linearScaleStateIndicatorComponent3.Size = new System.Drawing.SizeF(18.09888F, 5.865103F);
            indicatorState45.IntervalLength = 92F;
            indicatorState45.Name = "Colored";
            indicatorState45.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem2;
            indicatorState45.StartValue = 8F;
            indicatorState46.IntervalLength = 8F;
            indicatorState46.Name = "Empty";
            indicatorState46.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem0;
            this.linearScaleStateIndicatorComponent3.States.AddRange(new DevExpress.XtraGauges.Core.Model.IIndicatorState[] {
            indicatorState45,
            indicatorState46});
            this.linearScaleStateIndicatorComponent3.ZOrder = 98;
            // 
            // linearScaleStateIndicatorComponent2
            // 
            this.linearScaleStateIndicatorComponent2.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(96.70569F, 216.6667F);
            this.linearScaleStateIndicatorComponent2.IndicatorScale = this.linearScaleComponent1;
            this.linearScaleStateIndicatorComponent2.Name = "Indicator1";
            this.linearScaleStateIndicatorComponent2.Size = new System.Drawing.SizeF(14.36786F, 5.865103F);
            indicatorState47.IntervalLength = 96F;
            indicatorState47.Name = "Colored";
            indicatorState47.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem2;
            indicatorState47.StartValue = 4F;
            indicatorState48.IntervalLength = 4F;
            indicatorState48.Name = "Empty";
            indicatorState48.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem0;
            this.linearScaleStateIndicatorComponent2.States.AddRange(new DevExpress.XtraGauges.Core.Model.IIndicatorState[] {
            indicatorState47,
            indicatorState48});
            this.linearScaleStateIndicatorComponent2.ZOrder = 99;
            // 
            // linearScaleStateIndicatorComponent1
            // 
            this.linearScaleStateIndicatorComponent1.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(98.5F, 225F);
            this.linearScaleStateIndicatorComponent1.IndicatorScale = this.linearScaleComponent1;
            this.linearScaleStateIndicatorComponent1.Name = "Indicator0";
            this.linearScaleStateIndicatorComponent1.Size = new System.Drawing.SizeF(12F, 5.865103F);
            indicatorState49.IntervalLength = 100F;
            indicatorState49.Name = "Colored";
            indicatorState49.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem2;
            indicatorState49.StartValue = 0.01F;
            indicatorState50.IntervalLength = 0F;
            indicatorState50.Name = "Empty";
            indicatorState50.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ProgressItem0;
            this.linearScaleStateIndicatorComponent1.States.AddRange(new DevExpress.XtraGauges.Core.Model.IIndicatorState[] {
            indicatorState49,
            indicatorState50});
            this.linearScaleStateIndicatorComponent1.ZOrder = 100;
            // 
            // gcRiskLevel
            // 
            resources.ApplyResources(this.gcRiskLevel, "gcRiskLevel");
            this.gcRiskLevel.AutoLayout = false;
            this.gcRiskLevel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.tlpRiskLevel.SetColumnSpan(this.gcRiskLevel, 5);
            this.gcRiskLevel.Gauges.AddRange(new DevExpress.XtraGauges.Base.IGauge[] {
            this.circularGauge});
            this.gcRiskLevel.Name = "gcRiskLevel";
            this.gcRiskLevel.TabStop = false;
            this.gcRiskLevel.Resize += gcRiskLevel_Resize;
            // 
            // circularGauge
            // 
            this.circularGauge.BackgroundLayers.AddRange(new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleBackgroundLayerComponent[] {
            this.arcScaleBackgroundLayerComponent1});
            this.circularGauge.Bounds = new System.Drawing.Rectangle(-15, -1, 292, 97);
            this.circularGauge.Labels.AddRange(new DevExpress.XtraGauges.Win.Base.LabelComponent[] {
            this.lblRiskLevelLow,
            this.lblRiskLevelMedium,
            this.lblRiskLevelHigh,
            this.lblRiskLevelNA});
            this.circularGauge.Name = "circularGauge";
            this.circularGauge.Needles.AddRange(new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleNeedleComponent[] {
            this.arcScaleNeedleComponent});
            this.circularGauge.RangeBars.AddRange(new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleRangeBarComponent[] {
            this.arcScaleRangeBarComponent1,
            this.arcScaleRangeBarComponent2});
            this.circularGauge.Scales.AddRange(new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleComponent[] {
            this.arcScaleComponent1,
            this.arcScaleComponent2,
            this.arcScaleComponent3});
            this.circularGauge.SpindleCaps.AddRange(new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleSpindleCapComponent[] {
            this.arcScaleSpindleCapComponent1});
            // 
            // arcScaleBackgroundLayerComponent1
            // 
            this.arcScaleBackgroundLayerComponent1.ArcScale = this.arcScaleComponent1;
            this.arcScaleBackgroundLayerComponent1.Name = "bg";
            this.arcScaleBackgroundLayerComponent1.ScaleCenterPos = new DevExpress.XtraGauges.Core.Base.PointF2D(0.5F, 0.865F);
            this.arcScaleBackgroundLayerComponent1.ShapeType = DevExpress.XtraGauges.Core.Model.BackgroundLayerShapeType.RoundedRectangle;
            this.arcScaleBackgroundLayerComponent1.Size = new System.Drawing.SizeF(470F, 199F);
            this.arcScaleBackgroundLayerComponent1.ZOrder = 1000;
            // 
            // arcScaleComponent1
            // 
            this.arcScaleComponent1.AppearanceTickmarkText.Font = new System.Drawing.Font("Tahoma", 14F);
            this.arcScaleComponent1.AppearanceTickmarkText.Format = new DevExpress.XtraGauges.Core.Drawing.StringFormatObject(System.Drawing.StringAlignment.Center, System.Drawing.StringAlignment.Center, System.Drawing.StringTrimming.Character, System.Drawing.StringFormatFlags.DirectionRightToLeft);
            this.arcScaleComponent1.AppearanceTickmarkText.TextBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:Black");
            this.arcScaleComponent1.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(125F, 165F);
            this.arcScaleComponent1.EndAngle = 0F;
            this.arcScaleComponent1.MajorTickmark.AllowTickOverlap = true;
            this.arcScaleComponent1.MajorTickmark.FormatString = ((string)(resources.GetObject("arcScaleComponent1.MajorTickmark.FormatString")));
            this.arcScaleComponent1.MajorTickmark.ShapeOffset = -8F;
            this.arcScaleComponent1.MajorTickmark.ShapeScale = new DevExpress.XtraGauges.Core.Base.FactorF2D(1F, 2F);
            this.arcScaleComponent1.MajorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Image1;
            this.arcScaleComponent1.MajorTickmark.TextOffset = 20F;
            this.arcScaleComponent1.MajorTickmark.TextOrientation = DevExpress.XtraGauges.Core.Model.LabelOrientation.TopToBottom;
            this.arcScaleComponent1.MaxValue = 10F;
            this.arcScaleComponent1.MinorTickCount = 0;
            this.arcScaleComponent1.MinorTickmark.ShapeOffset = -8F;
            this.arcScaleComponent1.MinorTickmark.ShapeScale = new DevExpress.XtraGauges.Core.Base.FactorF2D(1F, 2F);
            this.arcScaleComponent1.MinorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Line2;
            this.arcScaleComponent1.Name = "scale1";
            this.arcScaleComponent1.RadiusX = 185F;
            this.arcScaleComponent1.RadiusY = 135F;
            arcScaleRange1.Name = "Range0";
            this.arcScaleComponent1.Ranges.AddRange(new DevExpress.XtraGauges.Core.Model.IRange[] {
            arcScaleRange1});
            this.arcScaleComponent1.StartAngle = -180F;
            this.arcScaleComponent1.Value = 5;
            this.arcScaleComponent1.ZOrder = -10000;
            // 
            // lblRiskLevelLow
            // 
            this.lblRiskLevelLow.AppearanceText.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Bold);
            this.lblRiskLevelLow.AppearanceText.Format = new DevExpress.XtraGauges.Core.Drawing.StringFormatObject(System.Drawing.StringAlignment.Near, System.Drawing.StringAlignment.Center, System.Drawing.StringTrimming.Character, System.Drawing.StringFormatFlags.NoClip);
            this.lblRiskLevelLow.AppearanceText.TextBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:Black");
            resources.ApplyResources(this.lblRiskLevelLow, "lblRiskLevelLow");
            this.lblRiskLevelLow.Name = "circularGauge1_Label1";
            this.lblRiskLevelLow.Position = new DevExpress.XtraGauges.Core.Base.PointF2D(60F, 122F);
            this.lblRiskLevelLow.Size = new System.Drawing.SizeF(165F, 35F);
            this.lblRiskLevelLow.ZOrder = -1001;
            // 
            // lblRiskLevelMedium
            // 
            this.lblRiskLevelMedium.AppearanceText.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Bold);
            this.lblRiskLevelMedium.AppearanceText.TextBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:Black");
            resources.ApplyResources(this.lblRiskLevelMedium, "lblRiskLevelMedium");
            this.lblRiskLevelMedium.Name = "circularGauge1_Label2";
            this.lblRiskLevelMedium.Position = new DevExpress.XtraGauges.Core.Base.PointF2D(125F, 65F);
            this.lblRiskLevelMedium.Size = new System.Drawing.SizeF(165F, 35F);
            this.lblRiskLevelMedium.ZOrder = -1001;
            // 
            // lblRiskLevelHigh
            // 
            this.lblRiskLevelHigh.AppearanceText.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Bold);
            this.lblRiskLevelHigh.AppearanceText.TextBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:Black");
            resources.ApplyResources(this.lblRiskLevelHigh, "lblRiskLevelHigh");
            this.lblRiskLevelHigh.Name = "labelComponent1Copy0";
            this.lblRiskLevelHigh.Position = new DevExpress.XtraGauges.Core.Base.PointF2D(255F, 160F);
            this.lblRiskLevelHigh.Size = new System.Drawing.SizeF(165F, 35F);
            this.lblRiskLevelHigh.ZOrder = -1001;
            // 
            // lblRiskLevelNA
            // 
            this.lblRiskLevelNA.AppearanceText.Font = new System.Drawing.Font("Tahoma", 16F);
            this.lblRiskLevelNA.AppearanceText.TextBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:Black");
            resources.ApplyResources(this.lblRiskLevelNA, "lblRiskLevelNA");
            this.lblRiskLevelNA.Name = "labelComponent1Copy1";
            this.lblRiskLevelNA.Position = new DevExpress.XtraGauges.Core.Base.PointF2D(-10F, 160F);
            this.lblRiskLevelNA.Size = new System.Drawing.SizeF(165F, 35F);
            // 
            // arcScaleNeedleComponent
            // 
            this.arcScaleNeedleComponent.ArcScale = this.arcScaleComponent1;
            this.arcScaleNeedleComponent.EndOffset = 10F;
            this.arcScaleNeedleComponent.Name = "needle";
            this.arcScaleNeedleComponent.Shader = new DevExpress.XtraGauges.Core.Drawing.StyleShader("Colors[Style1:Black;Style2:Red]");
            this.arcScaleNeedleComponent.ShapeType = DevExpress.XtraGauges.Core.Model.NeedleShapeType.CompassNeedle8;
            this.arcScaleNeedleComponent.StartOffset = -17F;
            this.arcScaleNeedleComponent.Value = 0F;
            this.arcScaleNeedleComponent.ZOrder = -10;
            // 
            // arcScaleRangeBarComponent1
            // 
            this.arcScaleRangeBarComponent1.AnchorValue = 1F;
            this.arcScaleRangeBarComponent1.AppearanceRangeBar.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.LinearGradientBrushObject("Geometry[Start:-1, 0;End:7, 0] GradientStops[0/Green;0.2/#00C000;0.3/#80FF80;0.4/Y" +
                    "ellow;0.5/#FFFF80;0.6/#FFC080;0.7/#FF8000;0.8/OrangeRed;0.9/Red;1/#C00000]");
            this.arcScaleRangeBarComponent1.ArcScale = this.arcScaleComponent3;
            this.arcScaleRangeBarComponent1.EndOffset = -10F;
            this.arcScaleRangeBarComponent1.Name = "circularGauge1_RangeBar1";
            this.arcScaleRangeBarComponent1.StartOffset = 160F;
            this.arcScaleRangeBarComponent1.ZOrder = -1000;
            // 
            // arcScaleComponent3
            // 
            this.arcScaleComponent3.AppearanceTickmarkText.Font = new System.Drawing.Font("Tahoma", 14F);
            this.arcScaleComponent3.AppearanceTickmarkText.TextBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:Black");
            this.arcScaleComponent3.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(125F, 165F);
            this.arcScaleComponent3.EndAngle = 0F;
            this.arcScaleComponent3.MajorTickCount = 2;
            this.arcScaleComponent3.MajorTickmark.FormatString = ((string)(resources.GetObject("arcScaleComponent3.MajorTickmark.FormatString")));
            this.arcScaleComponent3.MajorTickmark.ShapeOffset = -8F;
            this.arcScaleComponent3.MajorTickmark.ShapeScale = new DevExpress.XtraGauges.Core.Base.FactorF2D(1F, 2F);
            this.arcScaleComponent3.MajorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Image1;
            this.arcScaleComponent3.MajorTickmark.TextOffset = 20F;
            this.arcScaleComponent3.MajorTickmark.TextOrientation = DevExpress.XtraGauges.Core.Model.LabelOrientation.TopToBottom;
            this.arcScaleComponent3.MaxValue = 10F;
            this.arcScaleComponent3.MinorTickCount = 0;
            this.arcScaleComponent3.MinorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Line2;
            this.arcScaleComponent3.MinValue = 1F;
            this.arcScaleComponent3.Name = "arcScaleComponent1Copy1";
            this.arcScaleComponent3.RadiusX = 185F;
            this.arcScaleComponent3.RadiusY = 135F;
            arcScaleRange2.Name = "Range0";
            this.arcScaleComponent3.Ranges.AddRange(new DevExpress.XtraGauges.Core.Model.IRange[] {
            arcScaleRange2});
            this.arcScaleComponent3.StartAngle = -163F;
            this.arcScaleComponent3.Value = 10F;
            // 
            // arcScaleRangeBarComponent2
            // 
            this.arcScaleRangeBarComponent2.AppearanceRangeBar.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:DarkGray");
            this.arcScaleRangeBarComponent2.ArcScale = this.arcScaleComponent2;
            this.arcScaleRangeBarComponent2.EndOffset = -10F;
            this.arcScaleRangeBarComponent2.Name = "arcScaleRangeBarComponent1Copy0";
            this.arcScaleRangeBarComponent2.StartOffset = 160F;
            this.arcScaleRangeBarComponent2.ZOrder = -1000;
            // 
            // arcScaleComponent2
            // 
            this.arcScaleComponent2.AppearanceTickmarkText.Font = new System.Drawing.Font("Tahoma", 14F);
            this.arcScaleComponent2.AppearanceTickmarkText.TextBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:Black");
            this.arcScaleComponent2.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(125F, 165F);
            this.arcScaleComponent2.EndAngle = -162F;
            this.arcScaleComponent2.MajorTickCount = 1;
            this.arcScaleComponent2.MajorTickmark.FormatString = ((string)(resources.GetObject("arcScaleComponent2.MajorTickmark.FormatString")));
            this.arcScaleComponent2.MajorTickmark.ShapeOffset = -8F;
            this.arcScaleComponent2.MajorTickmark.ShapeScale = new DevExpress.XtraGauges.Core.Base.FactorF2D(1F, 2F);
            this.arcScaleComponent2.MajorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Image1;
            this.arcScaleComponent2.MajorTickmark.TextOffset = 20F;
            this.arcScaleComponent2.MajorTickmark.TextOrientation = DevExpress.XtraGauges.Core.Model.LabelOrientation.TopToBottom;
            this.arcScaleComponent2.MinorTickCount = 0;
            this.arcScaleComponent2.MinorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Line2;
            this.arcScaleComponent2.Name = "arcScaleComponent1Copy0";
            this.arcScaleComponent2.RadiusX = 185F;
            this.arcScaleComponent2.RadiusY = 135F;
            arcScaleRange3.Name = "Range0";
            this.arcScaleComponent2.Ranges.AddRange(new DevExpress.XtraGauges.Core.Model.IRange[] {
            arcScaleRange3});
            this.arcScaleComponent2.StartAngle = -180F;
            this.arcScaleComponent2.Value = 1F;
            this.arcScaleComponent2.ZOrder = -1;
            // 
            // arcScaleSpindleCapComponent1
            // 
            this.arcScaleSpindleCapComponent1.ArcScale = this.arcScaleComponent1;
            this.arcScaleSpindleCapComponent1.Name = "circularGauge1_SpindleCap1";
            this.arcScaleSpindleCapComponent1.Shader = new DevExpress.XtraGauges.Core.Drawing.StyleShader("Colors[Style1:Red;Style2:Silver]");
            this.arcScaleSpindleCapComponent1.ShapeType = DevExpress.XtraGauges.Core.Model.SpindleCapShapeType.CircularGloss;
            this.arcScaleSpindleCapComponent1.ZOrder = -10100;
            // 
            // tlpRiskLevel
            // 
            resources.ApplyResources(this.tlpRiskLevel, "tlpRiskLevel");
            this.tlpRiskLevel.Controls.Add(this.gcRiskLevel, 1, 0);
            this.tlpRiskLevel.Controls.Add(this.lblLastAssessmentPrompt, 2, 1);
            this.tlpRiskLevel.Controls.Add(this.lblLastUpdate, 4, 1);
            this.tlpRiskLevel.Name = "tlpRiskLevel";
            // 
            // lblLastUpdate
            // 
            resources.ApplyResources(this.lblLastUpdate, "lblLastUpdate");
            this.lblLastUpdate.Name = "lblLastUpdate";
            // 
            // llShowScanDetails
            // 
            resources.ApplyResources(this.llShowScanDetails, "llShowScanDetails");
            this.llShowScanDetails.LinkColor = System.Drawing.Color.RoyalBlue;
            this.llShowScanDetails.Name = "llShowScanDetails";
            this.llShowScanDetails.TabStop = true;
            this.llShowScanDetails.LinkClicked += llShowScanDetails_LinkClicked;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.llReassessRiskLevel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.llShowScanDetails, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.llProtectComputers, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DataLeakageStatusPanel";
            this.pnlClient.ResumeLayout(false);
            this.pnlClient.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent25)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent24)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent23)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent22)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent21)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent20)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent19)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent18)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent17)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleStateIndicatorComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.circularGauge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleBackgroundLayerComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblRiskLevelLow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblRiskLevelMedium)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblRiskLevelHigh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblRiskLevelNA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleNeedleComponent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleRangeBarComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleComponent3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleRangeBarComponent2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleComponent2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleSpindleCapComponent1)).EndInit();
            this.tlpRiskLevel.ResumeLayout(false);
            this.tlpRiskLevel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private LinkLabel llReassessRiskLevel;
        private Label lblLastAssessmentPrompt;
        private LinkLabel llProtectComputers;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent linearScaleStateIndicatorComponent25;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleComponent linearScaleComponent1;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent linearScaleStateIndicatorComponent24;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent linearScaleStateIndicatorComponent23;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent linearScaleStateIndicatorComponent22;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent linearScaleStateIndicatorComponent21;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent linearScaleStateIndicatorComponent20;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent linearScaleStateIndicatorComponent19;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent linearScaleStateIndicatorComponent18;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent linearScaleStateIndicatorComponent17;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent linearScaleStateIndicatorComponent16;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent linearScaleStateIndicatorComponent15;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent linearScaleStateIndicatorComponent14;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent linearScaleStateIndicatorComponent13;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent linearScaleStateIndicatorComponent12;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent linearScaleStateIndicatorComponent11;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent linearScaleStateIndicatorComponent10;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent linearScaleStateIndicatorComponent9;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent linearScaleStateIndicatorComponent8;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent linearScaleStateIndicatorComponent7;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent linearScaleStateIndicatorComponent6;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent linearScaleStateIndicatorComponent5;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent linearScaleStateIndicatorComponent4;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent linearScaleStateIndicatorComponent3;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent linearScaleStateIndicatorComponent2;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleStateIndicatorComponent linearScaleStateIndicatorComponent1;
        private DevExpress.XtraGauges.Win.GaugeControl gcRiskLevel;
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleBackgroundLayerComponent arcScaleBackgroundLayerComponent1;
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleComponent arcScaleComponent1;
        private DevExpress.XtraGauges.Win.Base.LabelComponent lblRiskLevelLow;
        private DevExpress.XtraGauges.Win.Base.LabelComponent lblRiskLevelMedium;
        private DevExpress.XtraGauges.Win.Base.LabelComponent lblRiskLevelHigh;
        private DevExpress.XtraGauges.Win.Base.LabelComponent lblRiskLevelNA;
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleNeedleComponent arcScaleNeedleComponent;
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleRangeBarComponent arcScaleRangeBarComponent1;
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleComponent arcScaleComponent3;
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleRangeBarComponent arcScaleRangeBarComponent2;
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleComponent arcScaleComponent2;
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleSpindleCapComponent arcScaleSpindleCapComponent1;
        private TableLayoutPanel tlpRiskLevel;
        public DevExpress.XtraGauges.Win.Gauges.Circular.CircularGauge circularGauge;
        private LinkLabel llShowScanDetails;
        private Label lblLastUpdate;
        private TableLayoutPanel tableLayoutPanel1;
    }
}
