// Stand-in for Dundas.Charting.WinControl.Chart (no registry serves the library; Mono's
// System.Windows.Forms.DataVisualization throws NotImplementedException when a chart area is added):
// a Windows Forms control that draws with GDI+ what the general dashboard (020) puts in it: a pie
// with value labels, or stacked columns over a date axis, with a legend.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// A chart. The first Pie series is drawn as a pie; otherwise the Column, StackedColumn and
    /// Area series are drawn in the first chart area. PrePaint is raised before every paint.
    /// </summary>
    public class Chart : Control, ISupportInitialize
    {
        #region Fields
        /// <summary>
        /// Colours of points and series that have none of their own.
        /// </summary>
        private static readonly Color[] BuiltInPalette = new Color[]
        {
            Color.FromArgb(65, 140, 240), Color.FromArgb(252, 180, 65), Color.FromArgb(224, 64, 10),
            Color.FromArgb(5, 100, 146), Color.FromArgb(191, 191, 191), Color.FromArgb(26, 59, 105),
            Color.FromArgb(255, 227, 130), Color.FromArgb(18, 156, 221)
        };

        private readonly SeriesCollection series;
        private readonly ChartAreaCollection chartAreas;
        private readonly LegendCollection legends;
        private ChartColorPalette palette = ChartColorPalette.None;
        private Color[] paletteCustomColors;
        #endregion

        /// <summary>
        /// Raised at the start of every paint, before anything is drawn.
        /// </summary>
        public event PaintEventHandler PrePaint;

        public Chart()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
            series = new SeriesCollection(this);
            chartAreas = new ChartAreaCollection(this);
            legends = new LegendCollection(this);
        }

        #region Properties
        public SeriesCollection Series
        {
            get { return series; }
        }

        public ChartAreaCollection ChartAreas
        {
            get { return chartAreas; }
        }

        public LegendCollection Legends
        {
            get { return legends; }
        }

        /// <summary>
        /// Kept only: the built-in palette serves every value.
        /// </summary>
        public ChartColorPalette Palette
        {
            get { return palette; }
            set { palette = value; Invalidate(); }
        }

        /// <summary>
        /// Colours given to pie slices in order; the same array is returned, so its elements can be
        /// written one by one. Empty entries fall back to the built-in palette.
        /// </summary>
        public Color[] PaletteCustomColors
        {
            get { return paletteCustomColors; }
            set { paletteCustomColors = value; Invalidate(); }
        }
        #endregion

        #region ISupportInitialize
        public void BeginInit()
        {
        }

        public void EndInit()
        {
            Invalidate();
        }
        #endregion

        #region Painting
        protected override void OnPaint(PaintEventArgs e)
        {
            if (PrePaint != null)
            {
                PrePaint(this, new ChartPaintEventArgs());
            }
            Graphics graphics = e.Graphics;
            using (SolidBrush background = new SolidBrush(BackColor))
            {
                graphics.FillRectangle(background, ClientRectangle);
            }
            graphics.SmoothingMode = SmoothingMode.AntiAlias;

            Rectangle bounds = Rectangle.Inflate(ClientRectangle, -4, -4);
            Series pie = null;
            for (int i = 0; i < series.Count && pie == null; i++)
            {
                if (series[i].Type == SeriesChartType.Pie)
                    pie = series[i];
            }

            List<KeyValuePair<string, Color>> entries = new List<KeyValuePair<string, Color>>();
            if (pie != null)
            {
                for (int i = 0; i < pie.Points.Count; i++)
                    entries.Add(new KeyValuePair<string, Color>(pie.Points[i].AxisLabel, PointColor(i)));
            }
            else
            {
                for (int i = 0; i < series.Count; i++)
                    entries.Add(new KeyValuePair<string, Color>(series[i].Name, SeriesColor(series[i], i)));
            }
            if (legends.Count > 0 && entries.Count > 0)
            {
                bounds = PaintLegend(graphics, bounds, entries);
            }

            if (bounds.Width > 0 && bounds.Height > 0)
            {
                if (pie != null)
                    PaintPie(graphics, bounds, pie);
                else if (chartAreas.Count > 0)
                    PaintPlot(graphics, bounds, chartAreas[0]);
            }
            base.OnPaint(e);
        }

        private Color PointColor(int index)
        {
            if (paletteCustomColors != null && paletteCustomColors.Length > 0)
            {
                Color custom = paletteCustomColors[index % paletteCustomColors.Length];
                if (!custom.IsEmpty)
                    return custom;
            }
            return BuiltInPalette[index % BuiltInPalette.Length];
        }

        private static Color SeriesColor(Series item, int index)
        {
            return item.Color.IsEmpty ? BuiltInPalette[index % BuiltInPalette.Length] : item.Color;
        }

        private static double FirstY(DataPoint point)
        {
            return point.YValues.Length > 0 ? point.YValues[0] : 0;
        }

        /// <summary>
        /// Draws the legend at the right and returns what is left of the bounds.
        /// </summary>
        private Rectangle PaintLegend(Graphics graphics, Rectangle bounds, List<KeyValuePair<string, Color>> entries)
        {
            int rowHeight = Font.Height + 4;
            int textWidth = 0;
            foreach (KeyValuePair<string, Color> entry in entries)
                textWidth = Math.Max(textWidth, (int)Math.Ceiling(graphics.MeasureString(entry.Key, Font).Width));
            int width = Math.Min(bounds.Width / 2, 10 + 4 + textWidth + 4);
            int left = bounds.Right - width;
            int top = bounds.Top + Math.Max(0, (bounds.Height - rowHeight * entries.Count) / 2);
            using (SolidBrush textBrush = new SolidBrush(ForeColor))
            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
            {
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisCharacter;
                foreach (KeyValuePair<string, Color> entry in entries)
                {
                    Rectangle swatch = new Rectangle(left, top + (rowHeight - 10) / 2, 10, 10);
                    using (SolidBrush brush = new SolidBrush(entry.Value))
                    {
                        graphics.FillRectangle(brush, swatch);
                    }
                    graphics.DrawRectangle(Pens.Gray, swatch);
                    graphics.DrawString(entry.Key, Font, textBrush, new RectangleF(left + 14, top, width - 14, rowHeight), format);
                    top += rowHeight;
                }
            }
            return new Rectangle(bounds.Left, bounds.Top, Math.Max(0, bounds.Width - width - 4), bounds.Height);
        }

        /// <summary>
        /// One slice per point from the top clockwise; with ShowLabelAsValue each slice is
        /// labelled with its value unless its PieLabelStyle is "Disabled".
        /// </summary>
        private void PaintPie(Graphics graphics, Rectangle bounds, Series pie)
        {
            double total = 0;
            for (int i = 0; i < pie.Points.Count; i++)
                total += Math.Max(0, FirstY(pie.Points[i]));
            int diameter = Math.Min(bounds.Width, bounds.Height) - 4;
            if (total <= 0 || diameter <= 0)
                return;
            Rectangle circle = new Rectangle(bounds.Left + (bounds.Width - diameter) / 2, bounds.Top + (bounds.Height - diameter) / 2, diameter, diameter);

            float angle = -90f;
            float[] middles = new float[pie.Points.Count];
            for (int i = 0; i < pie.Points.Count; i++)
            {
                float sweep = (float)(Math.Max(0, FirstY(pie.Points[i])) / total * 360.0);
                middles[i] = angle + sweep / 2;
                if (sweep > 0)
                {
                    using (SolidBrush brush = new SolidBrush(PointColor(i)))
                    {
                        graphics.FillPie(brush, circle, angle, sweep);
                    }
                    graphics.DrawPie(Pens.White, circle, angle, sweep);
                }
                angle += sweep;
            }

            if (!pie.ShowLabelAsValue)
                return;
            Font font = pie.Font ?? Font;
            float radius = diameter * 0.33f;
            PointF centre = new PointF(circle.Left + diameter / 2f, circle.Top + diameter / 2f);
            using (SolidBrush textBrush = new SolidBrush(ForeColor))
            {
                for (int i = 0; i < pie.Points.Count; i++)
                {
                    double value = FirstY(pie.Points[i]);
                    if (value <= 0 || string.Equals(pie.Points[i]["PieLabelStyle"], "Disabled", StringComparison.OrdinalIgnoreCase))
                        continue;
                    string text = value.ToString(CultureInfo.CurrentCulture);
                    SizeF size = graphics.MeasureString(text, font);
                    double radians = middles[i] * Math.PI / 180.0;
                    float x = centre.X + (float)(Math.Cos(radians) * radius) - size.Width / 2;
                    float y = centre.Y + (float)(Math.Sin(radians) * radius) - size.Height / 2;
                    graphics.DrawString(text, font, textBrush, x, y);
                }
            }
        }

        /// <summary>
        /// Draws the Column, StackedColumn and Area series over X and Y axes. The X axis runs from
        /// its Minimum to its Maximum when set (from the data otherwise); the Y axis from 0 to the
        /// highest column stack.
        /// </summary>
        private void PaintPlot(Graphics graphics, Rectangle bounds, ChartArea area)
        {
            List<double> xs = new List<double>();
            Dictionary<double, double> stacks = new Dictionary<double, double>();
            double yMax = 0;
            int columnSeries = 0;
            bool intValues = series.Count > 0;
            for (int s = 0; s < series.Count; s++)
            {
                Series item = series[s];
                if (item.Type == SeriesChartType.Column)
                    columnSeries++;
                intValues &= item.YValueType == ChartValueTypes.Int;
                for (int i = 0; i < item.Points.Count; i++)
                {
                    double x = item.Points[i].XValue;
                    double y = FirstY(item.Points[i]);
                    if (!xs.Contains(x))
                        xs.Add(x);
                    if (item.Type == SeriesChartType.StackedColumn)
                    {
                        double stack;
                        stacks.TryGetValue(x, out stack);
                        stacks[x] = stack + Math.Max(0, y);
                        yMax = Math.Max(yMax, stacks[x]);
                    }
                    else
                    {
                        yMax = Math.Max(yMax, y);
                    }
                }
            }
            xs.Sort();

            double xMin = !double.IsNaN(area.AxisX.Minimum) ? area.AxisX.Minimum : (xs.Count > 0 ? xs[0] : 0);
            double xMax = !double.IsNaN(area.AxisX.Maximum) ? area.AxisX.Maximum : (xs.Count > 0 ? xs[xs.Count - 1] : 1);
            double step = 0;
            for (int i = 1; i < xs.Count; i++)
            {
                double gap = xs[i] - xs[i - 1];
                if (gap > 0 && (step == 0 || gap < step))
                    step = gap;
            }
            if (double.IsNaN(area.AxisX.Minimum) && double.IsNaN(area.AxisX.Maximum))
            {
                double pad = step > 0 ? step / 2 : 0.5;
                xMin -= pad;
                xMax += pad;
            }
            if (xMax <= xMin)
                xMax = xMin + 1;
            if (step <= 0)
                step = (xMax - xMin) / 2;

            double interval = NiceInterval(Math.Max(yMax, 1) / 5, intValues);
            double yTop = Math.Max(interval, Math.Ceiling(yMax / interval) * interval);

            Font xFont = area.AxisX.LabelStyle.Font ?? Font;
            Font yFont = area.AxisY.LabelStyle.Font ?? Font;
            int labelWidth = 0;
            for (double v = 0; v <= yTop + interval / 2; v += interval)
                labelWidth = Math.Max(labelWidth, (int)Math.Ceiling(graphics.MeasureString(FormatValue(v, area.AxisY.LabelStyle.Format), yFont).Width));
            int top = yFont.Height / 2 + 2;
            Rectangle plot = new Rectangle(bounds.Left + labelWidth + 6, bounds.Top + top, bounds.Width - labelWidth - 6 - 8, bounds.Height - top - xFont.Height - 6);
            if (plot.Width <= 0 || plot.Height <= 0)
                return;

            Func<double, float> toX = delegate(double x) { return (float)(plot.Left + (x - xMin) / (xMax - xMin) * plot.Width); };
            Func<double, float> toY = delegate(double y) { return (float)(plot.Bottom - y / yTop * plot.Height); };

            using (SolidBrush textBrush = new SolidBrush(ForeColor))
            using (Pen yGrid = new Pen(area.AxisY.MajorGrid.LineColor))
            using (Pen xGrid = new Pen(area.AxisX.MajorGrid.LineColor))
            using (StringFormat rightAligned = new StringFormat())
            using (StringFormat centred = new StringFormat())
            {
                rightAligned.Alignment = StringAlignment.Far;
                rightAligned.LineAlignment = StringAlignment.Center;
                centred.Alignment = StringAlignment.Center;

                // Y grid and labels.
                for (double v = 0; v <= yTop + interval / 2; v += interval)
                {
                    float y = toY(v);
                    graphics.DrawLine(yGrid, plot.Left, y, plot.Right, y);
                    graphics.DrawString(FormatValue(v, area.AxisY.LabelStyle.Format), yFont, textBrush, new RectangleF(bounds.Left, y - yFont.Height, labelWidth + 2, yFont.Height * 2), rightAligned);
                }

                // X grid and labels at the data's X values, thinned out to fit.
                List<double> ticks = xs.FindAll(delegate(double x) { return x >= xMin && x <= xMax; });
                if (ticks.Count == 0)
                {
                    ticks.Add(xMin);
                    ticks.Add(xMax);
                }
                int widest = 1;
                foreach (double x in ticks)
                    widest = Math.Max(widest, (int)Math.Ceiling(graphics.MeasureString(XLabel(x, area), xFont).Width) + 6);
                int stride = Math.Max(1, (int)Math.Ceiling(ticks.Count * (double)widest / plot.Width));
                for (int i = 0; i < ticks.Count; i += stride)
                {
                    float x = toX(ticks[i]);
                    graphics.DrawLine(xGrid, x, plot.Top, x, plot.Bottom);
                    graphics.DrawString(XLabel(ticks[i], area), xFont, textBrush, x, plot.Bottom + 3, centred);
                }
            }

            graphics.SetClip(plot);
            float columnWidth = Math.Max(2f, (float)(step / (xMax - xMin) * plot.Width * 0.7));
            Dictionary<double, double> bases = new Dictionary<double, double>();
            int columnIndex = 0;
            for (int s = 0; s < series.Count; s++)
            {
                Series item = series[s];
                Color color = SeriesColor(item, s);
                if (item.Type == SeriesChartType.Area)
                {
                    PaintArea(graphics, item, color, toX, toY);
                    continue;
                }
                for (int i = 0; i < item.Points.Count; i++)
                {
                    double x = item.Points[i].XValue;
                    double y = Math.Max(0, FirstY(item.Points[i]));
                    float left = toX(x) - columnWidth / 2;
                    float width = columnWidth;
                    double bottom = 0;
                    if (item.Type == SeriesChartType.StackedColumn)
                    {
                        bases.TryGetValue(x, out bottom);
                        bases[x] = bottom + y;
                    }
                    else
                    {
                        width = columnWidth / Math.Max(1, columnSeries);
                        left += columnIndex * width;
                    }
                    RectangleF column = RectangleF.FromLTRB(left, toY(bottom + y), left + width, toY(bottom));
                    PaintColumn(graphics, column, color, item);
                }
                if (item.Type == SeriesChartType.Column)
                    columnIndex++;
            }
            graphics.ResetClip();
            graphics.DrawLine(Pens.Gray, plot.Left, plot.Top, plot.Left, plot.Bottom);
            graphics.DrawLine(Pens.Gray, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
        }

        private static void PaintColumn(Graphics graphics, RectangleF column, Color color, Series item)
        {
            if (column.Height <= 0 || column.Width <= 0)
                return;
            if (item.BackGradientType == GradientType.TopBottom && column.Height >= 2)
            {
                using (LinearGradientBrush brush = new LinearGradientBrush(RectangleF.Inflate(column, 0, 1), color, ControlPaint.LightLight(color), LinearGradientMode.Vertical))
                {
                    graphics.FillRectangle(brush, column);
                }
            }
            else
            {
                using (SolidBrush brush = new SolidBrush(color))
                {
                    graphics.FillRectangle(brush, column);
                }
            }
            if (!item.BorderColor.IsEmpty)
            {
                using (Pen pen = new Pen(item.BorderColor))
                {
                    graphics.DrawRectangle(pen, column.X, column.Y, column.Width, column.Height);
                }
            }
        }

        private static void PaintArea(Graphics graphics, Series item, Color color, Func<double, float> toX, Func<double, float> toY)
        {
            if (item.Points.Count == 0)
                return;
            List<DataPoint> points = new List<DataPoint>();
            for (int i = 0; i < item.Points.Count; i++)
                points.Add(item.Points[i]);
            points.Sort(delegate(DataPoint a, DataPoint b) { return a.XValue.CompareTo(b.XValue); });
            List<PointF> outline = new List<PointF>();
            outline.Add(new PointF(toX(points[0].XValue), toY(0)));
            foreach (DataPoint point in points)
                outline.Add(new PointF(toX(point.XValue), toY(Math.Max(0, FirstY(point)))));
            outline.Add(new PointF(toX(points[points.Count - 1].XValue), toY(0)));
            using (SolidBrush brush = new SolidBrush(color))
            {
                graphics.FillPolygon(brush, outline.ToArray());
            }
            if (!item.BorderColor.IsEmpty)
            {
                using (Pen pen = new Pen(item.BorderColor))
                {
                    graphics.DrawPolygon(pen, outline.ToArray());
                }
            }
        }

        /// <summary>
        /// Text of an X value: the label of a point added with text, else a date (series of
        /// DateTime X values) or a number, in the axis label format.
        /// </summary>
        private string XLabel(double x, ChartArea area)
        {
            string format = area.AxisX.LabelStyle.Format;
            bool dates = false;
            for (int s = 0; s < series.Count; s++)
            {
                dates |= series[s].XValueType == ChartValueTypes.DateTime;
                for (int i = 0; i < series[s].Points.Count; i++)
                {
                    DataPoint point = series[s].Points[i];
                    if (point.XValue == x && point.AxisLabel.Length > 0)
                        return point.AxisLabel;
                }
            }
            if (dates)
                return DateTime.FromOADate(x).ToString(format, CultureInfo.CurrentCulture);
            return FormatValue(x, format);
        }

        private static string FormatValue(double value, string format)
        {
            return value.ToString(format, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// A round interval (1, 2 or 5 times a power of ten) at least the rough one; whole numbers
        /// only for integer values.
        /// </summary>
        private static double NiceInterval(double rough, bool whole)
        {
            double power = Math.Pow(10, Math.Floor(Math.Log10(rough)));
            double fraction = rough / power;
            double nice = fraction <= 1 ? 1 : fraction <= 2 ? 2 : fraction <= 5 ? 5 : 10;
            double interval = nice * power;
            return whole ? Math.Max(1, Math.Ceiling(interval)) : interval;
        }
        #endregion
    }
}
