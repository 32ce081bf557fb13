// Stand-in for Dundas.Charting.WinControl.ChartArea, its axes and Legend (no registry serves the
// library): the members the general dashboard (020) sets and reads.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Dundas.Charting.WinControl
{
    #region ChartArea
    /// <summary>
    /// The plotting area of a chart with its four axes.
    /// </summary>
    public class ChartArea
    {
        private string name = "";
        private readonly Axis[] axes;
        internal Chart chart;

        public ChartArea()
        {
            axes = new Axis[] { new Axis(this), new Axis(this), new Axis(this), new Axis(this) };
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// X, Y, secondary X and secondary Y axis, in this order.
        /// </summary>
        public Axis[] Axes
        {
            get { return axes; }
        }

        public Axis AxisX
        {
            get { return axes[0]; }
        }

        public Axis AxisY
        {
            get { return axes[1]; }
        }

        /// <summary>
        /// Not drawn.
        /// </summary>
        public Axis AxisX2
        {
            get { return axes[2]; }
        }

        /// <summary>
        /// Not drawn.
        /// </summary>
        public Axis AxisY2
        {
            get { return axes[3]; }
        }

        internal void Changed()
        {
            if (chart != null)
                chart.Invalidate();
        }
    }

    /// <summary>
    /// The chart areas of a chart. The first one is drawn.
    /// </summary>
    public class ChartAreaCollection
    {
        private readonly Chart chart;
        private readonly List<ChartArea> areas = new List<ChartArea>();

        internal ChartAreaCollection(Chart chart)
        {
            this.chart = chart;
        }

        public int Count
        {
            get { return areas.Count; }
        }

        public ChartArea this[int index]
        {
            get { return areas[index]; }
        }

        public void Add(ChartArea area)
        {
            area.chart = chart;
            areas.Add(area);
            chart.Invalidate();
        }
    }
    #endregion

    #region Axis
    /// <summary>
    /// One axis of a chart area. Minimum and Maximum are NaN (taken from the data) unless set.
    /// </summary>
    public class Axis
    {
        private readonly ChartArea area;
        private double minimum = double.NaN;
        private double maximum = double.NaN;
        private bool labelsAutoFit = true;
        private readonly AxisLabelStyle labelStyle;
        private readonly AxisGrid majorGrid;
        private readonly AxisGrid minorGrid;
        private readonly AxisTickMark majorTickMark = new AxisTickMark();

        internal Axis(ChartArea area)
        {
            this.area = area;
            labelStyle = new AxisLabelStyle(area);
            majorGrid = new AxisGrid(area, Color.Silver);
            minorGrid = new AxisGrid(area, Color.Silver);
        }

        public double Minimum
        {
            get { return minimum; }
            set { minimum = value; area.Changed(); }
        }

        public double Maximum
        {
            get { return maximum; }
            set { maximum = value; area.Changed(); }
        }

        /// <summary>
        /// Set by designer code only; labels are never resized.
        /// </summary>
        public bool LabelsAutoFit
        {
            get { return labelsAutoFit; }
            set { labelsAutoFit = value; }
        }

        public AxisLabelStyle LabelStyle
        {
            get { return labelStyle; }
        }

        /// <summary>
        /// Lines across the plot at the labelled values.
        /// </summary>
        public AxisGrid MajorGrid
        {
            get { return majorGrid; }
        }

        /// <summary>
        /// Not drawn.
        /// </summary>
        public AxisGrid MinorGrid
        {
            get { return minorGrid; }
        }

        /// <summary>
        /// Not drawn.
        /// </summary>
        public AxisTickMark MajorTickMark
        {
            get { return majorTickMark; }
        }
    }

    /// <summary>
    /// Labels of an axis. Format is a .NET format string (for DateTime X values, of the date).
    /// </summary>
    public class AxisLabelStyle
    {
        private readonly ChartArea area;
        private string format = "";
        private Font font;

        internal AxisLabelStyle(ChartArea area)
        {
            this.area = area;
        }

        public string Format
        {
            get { return format; }
            set { format = value ?? ""; area.Changed(); }
        }

        /// <summary>
        /// Label font; the chart's font unless set.
        /// </summary>
        public Font Font
        {
            get { return font; }
            set { font = value; area.Changed(); }
        }

        /// <summary>
        /// Set by designer code only (0: automatic, which is what the stand-in always does).
        /// </summary>
        public double Interval { get; set; }

        public double IntervalOffset { get; set; }

        public DateTimeIntervalType IntervalType { get; set; }

        public DateTimeIntervalType IntervalOffsetType { get; set; }
    }

    /// <summary>
    /// Grid lines of an axis.
    /// </summary>
    public class AxisGrid
    {
        private readonly ChartArea area;
        private Color lineColor;

        internal AxisGrid(ChartArea area, Color lineColor)
        {
            this.area = area;
            this.lineColor = lineColor;
        }

        public Color LineColor
        {
            get { return lineColor; }
            set { lineColor = value; area.Changed(); }
        }

        /// <summary>
        /// Set by designer code only (0: automatic).
        /// </summary>
        public double Interval { get; set; }

        public double IntervalOffset { get; set; }

        public DateTimeIntervalType IntervalType { get; set; }

        public DateTimeIntervalType IntervalOffsetType { get; set; }
    }

    /// <summary>
    /// Tick marks of an axis; set by designer code only.
    /// </summary>
    public class AxisTickMark
    {
        public double Interval { get; set; }

        public double IntervalOffset { get; set; }

        public DateTimeIntervalType IntervalType { get; set; }

        public DateTimeIntervalType IntervalOffsetType { get; set; }
    }
    #endregion

    #region Legend
    /// <summary>
    /// A legend. While a chart has one, it lists the slices of a pie or the series of other
    /// charts at the right of the chart.
    /// </summary>
    public class Legend
    {
        private string name = "";

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
    }

    /// <summary>
    /// The legends of a chart.
    /// </summary>
    public class LegendCollection
    {
        private readonly Chart chart;
        private readonly List<Legend> legends = new List<Legend>();

        internal LegendCollection(Chart chart)
        {
            this.chart = chart;
        }

        public int Count
        {
            get { return legends.Count; }
        }

        public void Add(Legend legend)
        {
            legends.Add(legend);
            chart.Invalidate();
        }
    }
    #endregion
}
