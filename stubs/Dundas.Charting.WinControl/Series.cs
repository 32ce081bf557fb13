// Stand-in for Dundas.Charting.WinControl.Series, its points and the chart's series collection (no
// registry serves the library): the members the general dashboard (020) sets and reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Dundas.Charting.WinControl
{
    #region Series
    /// <summary>
    /// A named list of points drawn in one chart type.
    /// </summary>
    public class Series
    {
        #region Fields
        private string name = "";
        private SeriesChartType type = SeriesChartType.Column;
        private string customAttributes = "";
        private Font font;
        private bool showLabelAsValue;
        private ChartValueTypes xValueType = ChartValueTypes.Auto;
        private ChartValueTypes yValueType = ChartValueTypes.Auto;
        private Color color = Color.Empty;
        private Color borderColor = Color.Empty;
        private GradientType backGradientType = GradientType.None;
        private readonly DataPointCollection points;
        internal Chart chart;
        #endregion

        public Series()
        {
            points = new DataPointCollection(this);
        }

        public Series(string name)
            : this()
        {
            this.name = name;
        }

        #region Properties
        public string Name
        {
            get { return name; }
            set { name = value; Changed(); }
        }

        /// <summary>
        /// The chart type.
        /// </summary>
        public SeriesChartType Type
        {
            get { return type; }
            set { type = value; Changed(); }
        }

        /// <summary>
        /// The chart type by name ("Pie", "Area", "StackedColumn", "Column"); the same setting as
        /// Type.
        /// </summary>
        public string ChartType
        {
            get { return type.ToString(); }
            set { Type = (SeriesChartType)Enum.Parse(typeof(SeriesChartType), value, true); }
        }

        /// <summary>
        /// Kept only ("Name=Value" pairs of drawing options).
        /// </summary>
        public string CustomAttributes
        {
            get { return customAttributes; }
            set { customAttributes = value ?? ""; }
        }

        /// <summary>
        /// Font of the point labels; the chart's font unless set.
        /// </summary>
        public Font Font
        {
            get { return font; }
            set { font = value; Changed(); }
        }

        /// <summary>
        /// Whether each pie slice is labelled with its value.
        /// </summary>
        public bool ShowLabelAsValue
        {
            get { return showLabelAsValue; }
            set { showLabelAsValue = value; Changed(); }
        }

        /// <summary>
        /// DateTime: X values are OLE Automation dates, labelled as dates.
        /// </summary>
        public ChartValueTypes XValueType
        {
            get { return xValueType; }
            set { xValueType = value; Changed(); }
        }

        public ChartValueTypes YValueType
        {
            get { return yValueType; }
            set { yValueType = value; Changed(); }
        }

        /// <summary>
        /// Fill colour of columns and areas; a palette colour when empty.
        /// </summary>
        public Color Color
        {
            get { return color; }
            set { color = value; Changed(); }
        }

        /// <summary>
        /// Outline of columns and areas; none when empty.
        /// </summary>
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; Changed(); }
        }

        public GradientType BackGradientType
        {
            get { return backGradientType; }
            set { backGradientType = value; Changed(); }
        }

        public DataPointCollection Points
        {
            get { return points; }
        }
        #endregion

        internal void Changed()
        {
            if (chart != null)
                chart.Invalidate();
        }
    }

    /// <summary>
    /// The series of a chart.
    /// </summary>
    public class SeriesCollection
    {
        private readonly Chart chart;
        private readonly List<Series> series = new List<Series>();

        internal SeriesCollection(Chart chart)
        {
            this.chart = chart;
        }

        public int Count
        {
            get { return series.Count; }
        }

        public Series this[int index]
        {
            get { return series[index]; }
        }

        public void Add(Series item)
        {
            item.chart = chart;
            series.Add(item);
            chart.Invalidate();
        }

        /// <summary>
        /// Adds a new empty series of that name and returns it.
        /// </summary>
        public Series Add(string name)
        {
            Series item = new Series(name);
            Add(item);
            return item;
        }

        public void Clear()
        {
            foreach (Series item in series)
                item.chart = null;
            series.Clear();
            chart.Invalidate();
        }
    }
    #endregion

    #region Points
    /// <summary>
    /// One point: an X value (a position for text X values, whose text becomes the label), its Y
    /// values and named attributes such as PieLabelStyle.
    /// </summary>
    public class DataPoint
    {
        private double xValue;
        private double[] yValues;
        private string axisLabel = "";
        private readonly Dictionary<string, string> attributes = new Dictionary<string, string>();

        internal DataPoint(double xValue, double[] yValues, string axisLabel)
        {
            this.xValue = xValue;
            this.yValues = yValues;
            this.axisLabel = axisLabel;
        }

        public double XValue
        {
            get { return xValue; }
        }

        public double[] YValues
        {
            get { return yValues; }
        }

        /// <summary>
        /// The text X value the point was added with, or "".
        /// </summary>
        public string AxisLabel
        {
            get { return axisLabel; }
        }

        /// <summary>
        /// A named attribute of the point, null when not set. "PieLabelStyle" = "Disabled" drops
        /// the slice's label.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string value;
                return attributes.TryGetValue(name, out value) ? value : null;
            }
            set
            {
                attributes[name] = value;
            }
        }
    }

    /// <summary>
    /// The points of a series. Every change redraws the chart.
    /// </summary>
    public class DataPointCollection
    {
        private readonly Series series;
        private readonly List<DataPoint> points = new List<DataPoint>();

        internal DataPointCollection(Series series)
        {
            this.series = series;
        }

        public int Count
        {
            get { return points.Count; }
        }

        public DataPoint this[int index]
        {
            get { return points[index]; }
        }

        public void Clear()
        {
            points.Clear();
            series.Changed();
        }

        /// <summary>
        /// Adds a point and returns its index. A text X value becomes the point's label and its X
        /// value its 1-based position; a DateTime becomes an OLE Automation date.
        /// </summary>
        public int AddXY(object xValue, params object[] yValue)
        {
            double[] y = new double[yValue == null ? 0 : yValue.Length];
            for (int i = 0; i < y.Length; i++)
                y[i] = ToDouble(yValue[i]);
            points.Add(CreatePoint(xValue, y));
            series.Changed();
            return points.Count - 1;
        }

        /// <summary>
        /// Replaces the points with one per X value; point i takes element i of every Y list.
        /// </summary>
        public void DataBindXY(IEnumerable xValue, params IEnumerable[] yValues)
        {
            points.Clear();
            List<List<double>> columns = new List<List<double>>();
            foreach (IEnumerable values in yValues)
            {
                List<double> column = new List<double>();
                foreach (object value in values)
                    column.Add(ToDouble(value));
                columns.Add(column);
            }
            int index = 0;
            foreach (object x in xValue)
            {
                double[] y = new double[columns.Count];
                for (int i = 0; i < columns.Count; i++)
                    y[i] = index < columns[i].Count ? columns[i][index] : 0;
                points.Add(CreatePoint(x, y));
                index++;
            }
            series.Changed();
        }

        private DataPoint CreatePoint(object xValue, double[] yValues)
        {
            string text = xValue as string;
            if (text != null || xValue == null)
                return new DataPoint(points.Count + 1, yValues, text ?? "");
            return new DataPoint(ToDouble(xValue), yValues, "");
        }

        private static double ToDouble(object value)
        {
            if (value is DateTime)
                return ((DateTime)value).ToOADate();
            return Convert.ToDouble(value);
        }
    }
    #endregion
}
