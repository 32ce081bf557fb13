// Stand-in for DevExpress.XtraCharts: the series, points, views, labels, point options, palettes,
// legend and XY diagram that the chart panels configure. Written from the callers; not the
// vendor's code.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using DevExpress.Utils;

namespace DevExpress.XtraCharts
{
    #region Enumerations

    public enum LegendDirection
    {
        TopToBottom,
        BottomToTop,
        LeftToRight,
        RightToLeft
    }

    public enum FillMode
    {
        Empty,
        Solid,
        Gradient
    }

    public enum NumericFormat
    {
        General,
        Percent
    }

    public enum PieSeriesLabelPosition
    {
        Outside,
        Inside
    }

    public enum PointView
    {
        Argument,
        Values,
        ArgumentAndValues
    }

    public enum SeriesPointKey
    {
        Argument,
        Value_1
    }

    public enum PieExplodeMode
    {
        None,
        All,
        UsePoints
    }

    public enum PaneLayoutDirection
    {
        Vertical,
        Horizontal
    }

    public enum AxisAlignment
    {
        Near,
        Far,
        Zero
    }

    /// <summary>
    /// How a palette shorter than the points is reused (both spellings repeat the entries).
    /// </summary>
    public enum PaletteScaleMode
    {
        Repeat,
        Repetitive
    }

    #endregion

    #region Shared Option Classes

    /// <summary>
    /// Border of a chart element.
    /// </summary>
    public class ChartBorder
    {
        public ChartBorder()
        {
            Visible = true;
            Thickness = 1;
        }

        public bool Visible { get; set; }

        public int Thickness { get; set; }
    }

    /// <summary>
    /// How a chart element's area is filled.
    /// </summary>
    public class FillStyleOptions
    {
        public FillMode FillMode { get; set; }
    }

    /// <summary>
    /// Space around a chart element, in pixels.
    /// </summary>
    public class ChartMargins
    {
        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }
    }

    /// <summary>
    /// A text the chart shows instead of its series (EmptyChartText: no points to draw).
    /// </summary>
    public class ChartText
    {
        public bool Antialiasing { get; set; }

        public Font Font { get; set; }

        public string Text { get; set; }
    }

    /// <summary>
    /// The chart's legend: one entry per point of a pie, one per series otherwise.
    /// </summary>
    public class Legend
    {
        private readonly ChartBorder border = new ChartBorder();
        private readonly FillStyleOptions fillStyle = new FillStyleOptions();
        private readonly ChartMargins margins = new ChartMargins();

        public Legend()
        {
            Visible = true;
        }

        public Color BackColor { get; set; }

        public ChartBorder Border
        {
            get { return border; }
        }

        /// <summary>
        /// BottomToTop puts the first entry at the bottom.
        /// </summary>
        public LegendDirection Direction { get; set; }

        public bool EquallySpacedItems { get; set; }

        public FillStyleOptions FillStyle
        {
            get { return fillStyle; }
        }

        public ChartMargins Margins
        {
            get { return margins; }
        }

        public bool Visible { get; set; }
    }

    #endregion

    #region Palettes

    /// <summary>
    /// A colour pair: Color, and Color2 where a gradient ends.
    /// </summary>
    public class PaletteEntry
    {
        public PaletteEntry(Color color, Color color2)
        {
            Color = color;
            Color2 = color2;
        }

        public Color Color { get; set; }

        public Color Color2 { get; set; }
    }

    /// <summary>
    /// Named list of colours; entry i colours point i of a pie (series i of a bar chart).
    /// </summary>
    public class Palette
    {
        private readonly List<PaletteEntry> entries;

        public Palette(string name, PaletteScaleMode scaleMode, PaletteEntry[] entries)
        {
            Name = name;
            ScaleMode = scaleMode;
            this.entries = new List<PaletteEntry>(entries ?? new PaletteEntry[0]);
        }

        public string Name { get; private set; }

        public PaletteScaleMode ScaleMode { get; private set; }

        public int Count
        {
            get { return entries.Count; }
        }

        /// <summary>
        /// Entry for the index, the entries repeating past the end.
        /// </summary>
        public PaletteEntry this[int index]
        {
            get { return entries[((index % entries.Count) + entries.Count) % entries.Count]; }
        }
    }

    /// <summary>
    /// The palettes a chart can name in PaletteName.
    /// </summary>
    public class PaletteRepository
    {
        private readonly Dictionary<string, Palette> palettes = new Dictionary<string, Palette>();

        public void Add(string name, Palette palette)
        {
            palettes[name] = palette;
        }

        /// <summary>
        /// The palette of that name, or null when none was added.
        /// </summary>
        public Palette this[string name]
        {
            get
            {
                Palette palette;
                return name != null && palettes.TryGetValue(name, out palette) ? palette : null;
            }
        }
    }

    #endregion

    #region Point Options

    /// <summary>
    /// Number format of values.
    /// </summary>
    public class NumericOptions
    {
        /// <summary>
        /// Percent shows 0.25 as 25%.
        /// </summary>
        public NumericFormat Format { get; set; }
    }

    /// <summary>
    /// Whether pie values are shown as their share of the total.
    /// </summary>
    public class PercentOptions
    {
        public PercentOptions()
        {
            ValueAsPercent = true;
        }

        public bool ValueAsPercent { get; set; }
    }

    /// <summary>
    /// Text of a point in a label or legend: Pattern with {A} (argument) and {V} (value), or the
    /// parts PointView names.
    /// </summary>
    public class PointOptions
    {
        private readonly NumericOptions valueNumericOptions = new NumericOptions();

        public PointOptions()
        {
            PointView = PointView.Values;
        }

        public string Pattern { get; set; }

        public PointView PointView { get; set; }

        public NumericOptions ValueNumericOptions
        {
            get { return valueNumericOptions; }
        }

        /// <summary>
        /// Text for a point with the given argument and value; total is the sum of the series.
        /// </summary>
        internal string GetText(string argument, double value, double total)
        {
            string valueText = FormatValue(value, total);
            if (!string.IsNullOrEmpty(Pattern))
            {
                return Pattern.Replace("{A}", argument).Replace("{V}", valueText);
            }
            switch (PointView)
            {
                case PointView.Argument:
                    return argument;
                case PointView.ArgumentAndValues:
                    return argument + ": " + valueText;
                default:
                    return valueText;
            }
        }

        protected virtual string FormatValue(double value, double total)
        {
            return ValueNumericOptions.Format == NumericFormat.Percent
                ? value.ToString("P0", CultureInfo.CurrentCulture)
                : value.ToString("G", CultureInfo.CurrentCulture);
        }
    }

    /// <summary>
    /// Point options of a pie: with ValueAsPercent the value shown is the point's share of the
    /// total.
    /// </summary>
    public class PiePointOptions : PointOptions
    {
        private readonly PercentOptions percentOptions = new PercentOptions();

        public PercentOptions PercentOptions
        {
            get { return percentOptions; }
        }

        protected override string FormatValue(double value, double total)
        {
            if (PercentOptions.ValueAsPercent)
            {
                return (total == 0 ? 0 : value / total).ToString("P0", CultureInfo.CurrentCulture);
            }
            return base.FormatValue(value, total);
        }
    }

    #endregion

    #region Labels and Views

    /// <summary>
    /// Labels drawn at the points of a series.
    /// </summary>
    public abstract class SeriesLabelBase : ISupportInitialize
    {
        private readonly ChartBorder border = new ChartBorder();
        private readonly FillStyleOptions fillStyle = new FillStyleOptions();

        protected SeriesLabelBase()
        {
            LineVisible = true;
            LineLength = 10;
            TextColor = Color.Black;
            PointOptions = new PointOptions();
        }

        public ChartBorder Border
        {
            get { return border; }
        }

        public FillStyleOptions FillStyle
        {
            get { return fillStyle; }
        }

        public int LineLength { get; set; }

        public bool LineVisible { get; set; }

        /// <summary>
        /// Text of each label.
        /// </summary>
        public PointOptions PointOptions { get; set; }

        public Color TextColor { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// Labels of pie slices.
    /// </summary>
    public class PieSeriesLabel : SeriesLabelBase
    {
        public PieSeriesLabel()
        {
            PointOptions = new PiePointOptions();
        }

        /// <summary>
        /// Inside draws the label on its slice, Outside beyond the rim.
        /// </summary>
        public PieSeriesLabelPosition Position { get; set; }
    }

    /// <summary>
    /// Labels of bars, drawn past the bar's end.
    /// </summary>
    public class SideBySideBarSeriesLabel : SeriesLabelBase
    {
    }

    /// <summary>
    /// How a series is drawn.
    /// </summary>
    public abstract class SeriesViewBase : ISupportInitialize
    {
        private readonly ChartBorder border = new ChartBorder();

        public ChartBorder Border
        {
            get { return border; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// A pie: one slice per point, the first slice starting at Rotation degrees
    /// counter-clockwise from the right.
    /// </summary>
    public class PieSeriesView : SeriesViewBase
    {
        public PieSeriesView()
            : this(new int[0])
        {
        }

        /// <param name="explodedPointIds">Ids of the points drawn pulled out of the pie.</param>
        public PieSeriesView(int[] explodedPointIds)
        {
            ExplodedPointIds = explodedPointIds ?? new int[0];
        }

        public int[] ExplodedPointIds { get; private set; }

        public PieExplodeMode ExplodeMode { get; set; }

        public int Rotation { get; set; }

        public bool RuntimeExploding { get; set; }
    }

    /// <summary>
    /// Bars, side by side per argument; horizontal when the diagram is Rotated.
    /// </summary>
    public class SideBySideBarSeriesView : SeriesViewBase
    {
        private readonly FillStyleOptions fillStyle = new FillStyleOptions();

        public SideBySideBarSeriesView()
        {
            fillStyle.FillMode = FillMode.Solid;
        }

        /// <summary>
        /// Gradient fills each bar from the palette entry's Color to its Color2.
        /// </summary>
        public FillStyleOptions FillStyle
        {
            get { return fillStyle; }
        }
    }

    #endregion

    #region Series and Points

    /// <summary>
    /// One point: an argument and its value(s).
    /// </summary>
    public class SeriesPoint
    {
        public SeriesPoint(object argument, object[] values)
            : this(argument, values, -1)
        {
        }

        public SeriesPoint(object argument, object[] values, int id)
        {
            Argument = argument;
            Values = Array.ConvertAll(values ?? new object[0], v => Convert.ToDouble(v, CultureInfo.InvariantCulture));
            Id = id;
        }

        public object Argument { get; private set; }

        public double[] Values { get; private set; }

        public int Id { get; private set; }
    }

    /// <summary>
    /// The points a series holds itself (used while it is not bound to the chart's DataSource).
    /// </summary>
    public class SeriesPointCollection : List<SeriesPoint>
    {
    }

    /// <summary>
    /// Names of the data-source properties holding a series' values; the first one is used.
    /// </summary>
    public class ValueDataMemberCollection : List<string>
    {
    }

    /// <summary>
    /// Label and view settings, shared by a series and the chart's series template.
    /// </summary>
    public class SeriesBase
    {
        public SeriesLabelBase Label { get; set; }

        public SeriesViewBase View { get; set; }
    }

    /// <summary>
    /// A series of a chart: its own Points, or, when ArgumentDataMember and ValueDataMembers name
    /// properties, one point per item of the chart's DataSource.
    /// </summary>
    public class Series : SeriesBase, ISupportInitialize
    {
        private readonly SeriesPointCollection points = new SeriesPointCollection();
        private readonly ValueDataMemberCollection valueDataMembers = new ValueDataMemberCollection();

        public Series()
        {
            LegendPointOptions = new PointOptions { PointView = PointView.Argument };
        }

        public string Name { get; set; }

        /// <summary>
        /// Data-source property holding each point's argument.
        /// </summary>
        public string ArgumentDataMember { get; set; }

        public ValueDataMemberCollection ValueDataMembers
        {
            get { return valueDataMembers; }
        }

        public SeriesPointCollection Points
        {
            get { return points; }
        }

        /// <summary>
        /// False hides the point labels.
        /// </summary>
        public DefaultBoolean LabelsVisibility { get; set; }

        /// <summary>
        /// Text of each point's legend entry (pies).
        /// </summary>
        public PointOptions LegendPointOptions { get; set; }

        public SeriesPointKey SeriesPointsSortingKey { get; set; }

        public bool SynchronizePointOptions { get; set; }

        public DefaultBoolean CrosshairEnabled { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// The points to draw: read from the data source when bound, else Points.
        /// </summary>
        internal List<SeriesPoint> GetDrawnPoints(object dataSource)
        {
            IEnumerable items = dataSource as IEnumerable;
            if (items == null || string.IsNullOrEmpty(ArgumentDataMember) || valueDataMembers.Count == 0)
            {
                return new List<SeriesPoint>(points);
            }

            // The callers add the same member on every load, so only the first entry counts.
            string valueMember = valueDataMembers[0];
            List<SeriesPoint> result = new List<SeriesPoint>();
            foreach (object item in items)
            {
                PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(item);
                PropertyDescriptor argumentProperty = properties[ArgumentDataMember];
                PropertyDescriptor valueProperty = properties[valueMember];
                if (argumentProperty == null || valueProperty == null)
                {
                    continue;
                }
                result.Add(new SeriesPoint(argumentProperty.GetValue(item), new object[] { valueProperty.GetValue(item) }));
            }
            return result;
        }
    }

    /// <summary>
    /// The series of a chart; any change redraws the chart.
    /// </summary>
    public class SeriesCollection : Collection<Series>
    {
        private readonly ChartControl chart;

        internal SeriesCollection(ChartControl chart)
        {
            this.chart = chart;
        }

        public void AddRange(Series[] series)
        {
            foreach (Series item in series)
            {
                Add(item);
            }
        }

        protected override void InsertItem(int index, Series item)
        {
            base.InsertItem(index, item);
            chart.Invalidate();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            chart.Invalidate();
        }

        protected override void SetItem(int index, Series item)
        {
            base.SetItem(index, item);
            chart.Invalidate();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            chart.Invalidate();
        }
    }

    #endregion

    #region XY Diagram

    /// <summary>
    /// Overlap handling of axis labels.
    /// </summary>
    public class ResolveOverlappingOptions
    {
        public bool AllowHide { get; set; }

        public bool AllowRotate { get; set; }

        public bool AllowStagger { get; set; }
    }

    /// <summary>
    /// The labels along an axis.
    /// </summary>
    public class AxisLabel
    {
        private readonly ResolveOverlappingOptions resolveOverlappingOptions = new ResolveOverlappingOptions();

        public AxisLabel()
        {
            Visible = true;
        }

        public bool Visible { get; set; }

        public ResolveOverlappingOptions ResolveOverlappingOptions
        {
            get { return resolveOverlappingOptions; }
        }
    }

    /// <summary>
    /// Scrolling range of an axis.
    /// </summary>
    public class ScrollingRange
    {
        public bool SideMarginsEnabled { get; set; }
    }

    /// <summary>
    /// Value range of an axis.
    /// </summary>
    public class AxisRange
    {
        private readonly ScrollingRange scrollingRange = new ScrollingRange();

        public bool SideMarginsEnabled { get; set; }

        public ScrollingRange ScrollingRange
        {
            get { return scrollingRange; }
        }
    }

    public class AxisTickmarks
    {
        public AxisTickmarks()
        {
            MinorVisible = true;
        }

        public bool MinorVisible { get; set; }
    }

    public class AxisGridLines
    {
        public AxisGridLines()
        {
            Visible = true;
        }

        public bool Visible { get; set; }
    }

    /// <summary>
    /// An axis of an XY diagram: AxisX carries the arguments, AxisY the values.
    /// </summary>
    public class ChartAxis
    {
        private readonly AxisLabel label = new AxisLabel();
        private readonly AxisRange range = new AxisRange();
        private readonly AxisTickmarks tickmarks = new AxisTickmarks();
        private readonly AxisGridLines gridLines = new AxisGridLines();

        internal ChartAxis(bool gridLinesVisible)
        {
            Visible = true;
            gridLines.Visible = gridLinesVisible;
        }

        public AxisAlignment Alignment { get; set; }

        public AxisLabel Label
        {
            get { return label; }
        }

        public AxisRange Range
        {
            get { return range; }
        }

        public AxisTickmarks Tickmarks
        {
            get { return tickmarks; }
        }

        public AxisGridLines GridLines
        {
            get { return gridLines; }
        }

        public bool Visible { get; set; }

        public string VisibleInPanesSerializable { get; set; }
    }

    /// <summary>
    /// The pane of an XY diagram.
    /// </summary>
    public class XYDiagramPane
    {
        public XYDiagramPane()
        {
            BorderVisible = true;
        }

        public bool BorderVisible { get; set; }
    }

    /// <summary>
    /// Diagram of bar series: arguments along AxisX, values along AxisY; Rotated swaps them
    /// (arguments down the left side, first argument at the bottom).
    /// </summary>
    public class XYDiagram : ISupportInitialize
    {
        private readonly ChartAxis axisX = new ChartAxis(false);
        private readonly ChartAxis axisY = new ChartAxis(true);
        private readonly XYDiagramPane defaultPane = new XYDiagramPane();
        private readonly ChartMargins margins = new ChartMargins();

        public ChartAxis AxisX
        {
            get { return axisX; }
        }

        public ChartAxis AxisY
        {
            get { return axisY; }
        }

        public XYDiagramPane DefaultPane
        {
            get { return defaultPane; }
        }

        public ChartMargins Margins
        {
            get { return margins; }
        }

        public PaneLayoutDirection PaneLayoutDirection { get; set; }

        public bool Rotated { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    #endregion
}
