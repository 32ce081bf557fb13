// Stand-in for DevExpress.XtraCharts.ChartControl: a control that draws its series with GDI+ (a pie
// with a legend, or side-by-side bars), or its empty-chart text when there is nothing to draw.
// Written from the callers; not the vendor's code.

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraCharts
{
    /// <summary>
    /// Chart control.
    /// </summary>
    public class ChartControl : Control, ISupportInitialize
    {
        #region Private Members

        /// <summary>
        /// Colours used when PaletteName names no palette of the repository.
        /// </summary>
        private static readonly Palette DefaultPalette = new Palette("Default", PaletteScaleMode.Repeat, new[]
        {
            new PaletteEntry(Color.FromArgb(255, 170, 130), Color.FromArgb(255, 200, 170)),
            new PaletteEntry(Color.FromArgb(120, 170, 220), Color.FromArgb(170, 205, 240)),
            new PaletteEntry(Color.FromArgb(150, 200, 120), Color.FromArgb(190, 225, 165)),
            new PaletteEntry(Color.FromArgb(240, 210, 110), Color.FromArgb(250, 230, 160)),
            new PaletteEntry(Color.FromArgb(190, 150, 210), Color.FromArgb(215, 190, 230)),
            new PaletteEntry(Color.FromArgb(170, 170, 170), Color.FromArgb(210, 210, 210))
        });

        private const int Gap = 6;
        private const int Swatch = 10;

        private readonly SeriesCollection series;
        private readonly PaletteRepository paletteRepository = new PaletteRepository();
        private readonly Legend legend = new Legend();
        private readonly ChartText emptyChartText = new ChartText();
        private readonly ChartText smallChartText = new ChartText();
        private readonly ChartBorder borderOptions = new ChartBorder();
        private readonly ChartMargins padding = new ChartMargins();
        private readonly SeriesBase seriesTemplate = new SeriesBase();
        private object dataSource;

        #endregion

        #region Constructors

        public ChartControl()
        {
            series = new SeriesCollection(this);
            BackColor = Color.White;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        #endregion

        #region Properties

        public SeriesCollection Series
        {
            get { return series; }
        }

        /// <summary>
        /// Designer form of Series: setting it replaces all series.
        /// </summary>
        public Series[] SeriesSerializable
        {
            get
            {
                Series[] result = new Series[series.Count];
                series.CopyTo(result, 0);
                return result;
            }
            set
            {
                series.Clear();
                if (value != null)
                {
                    series.AddRange(value);
                }
            }
        }

        /// <summary>
        /// Items the bound series read their points from.
        /// </summary>
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Diagram of bar series (none for pies).
        /// </summary>
        public XYDiagram Diagram { get; set; }

        /// <summary>
        /// Palette of the repository whose entries colour the points.
        /// </summary>
        public string PaletteName { get; set; }

        public PaletteRepository PaletteRepository
        {
            get { return paletteRepository; }
        }

        /// <summary>
        /// 1-based palette entry that colours the first series of a bar chart (0: the first).
        /// </summary>
        public int PaletteBaseColorNumber { get; set; }

        public string AppearanceNameSerializable { get; set; }

        public Legend Legend
        {
            get { return legend; }
        }

        /// <summary>
        /// Text shown when no series has a point to draw.
        /// </summary>
        public ChartText EmptyChartText
        {
            get { return emptyChartText; }
        }

        public ChartText SmallChartText
        {
            get { return smallChartText; }
        }

        public ChartBorder BorderOptions
        {
            get { return borderOptions; }
        }

        /// <summary>
        /// Space between the control's edge and the chart.
        /// </summary>
        public new ChartMargins Padding
        {
            get { return padding; }
        }

        /// <summary>
        /// Label and view given to series created at run time.
        /// </summary>
        public SeriesBase SeriesTemplate
        {
            get { return seriesTemplate; }
        }

        #endregion

        #region Public Methods

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            Invalidate();
        }

        #endregion

        #region Protected Methods

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle area = new Rectangle(
                padding.Left, padding.Top,
                ClientSize.Width - padding.Left - padding.Right,
                ClientSize.Height - padding.Top - padding.Bottom);
            if (borderOptions.Visible)
            {
                using (Pen pen = new Pen(Color.FromArgb(180, 180, 180)))
                {
                    g.DrawRectangle(pen, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
                }
                area.Inflate(-1, -1);
            }
            if (area.Width <= 0 || area.Height <= 0)
            {
                return;
            }

            List<Series> drawn = new List<Series>();
            List<List<SeriesPoint>> points = new List<List<SeriesPoint>>();
            foreach (Series item in series)
            {
                List<SeriesPoint> itemPoints = item.GetDrawnPoints(dataSource);
                if (itemPoints.Count > 0)
                {
                    drawn.Add(item);
                    points.Add(itemPoints);
                }
            }

            bool done;
            if (drawn.Count == 0)
            {
                done = false;
            }
            else if ((drawn[0].View ?? seriesTemplate.View) is PieSeriesView)
            {
                done = DrawPie(g, area, drawn[0], points[0]);
            }
            else
            {
                done = DrawBars(g, area, drawn, points);
            }
            if (!done)
            {
                DrawEmptyText(g, area);
            }
        }

        #endregion

        #region Private Methods

        private Palette CurrentPalette
        {
            get
            {
                Palette palette = paletteRepository[PaletteName];
                return palette != null && palette.Count > 0 ? palette : DefaultPalette;
            }
        }

        private void DrawEmptyText(Graphics g, Rectangle area)
        {
            if (string.IsNullOrEmpty(emptyChartText.Text))
            {
                return;
            }
            using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            using (Brush brush = new SolidBrush(Color.Gray))
            {
                g.DrawString(emptyChartText.Text, emptyChartText.Font ?? Font, brush, area, format);
            }
        }

        private static double Value(SeriesPoint point)
        {
            return point.Values.Length > 0 && !double.IsNaN(point.Values[0]) ? point.Values[0] : 0;
        }

        private static string Argument(SeriesPoint point)
        {
            return Convert.ToString(point.Argument, CultureInfo.CurrentCulture);
        }

        private static bool LabelsShown(Series item)
        {
            return item.LabelsVisibility != DefaultBoolean.False;
        }

        /// <summary>
        /// One slice per point, coloured by palette entry i, with a legend entry per point.
        /// </summary>
        private bool DrawPie(Graphics g, Rectangle area, Series item, List<SeriesPoint> points)
        {
            double total = 0;
            foreach (SeriesPoint point in points)
            {
                total += Math.Max(0, Value(point));
            }
            if (total <= 0)
            {
                return false;
            }

            Palette palette = CurrentPalette;
            List<KeyValuePair<Color, string>> entries = new List<KeyValuePair<Color, string>>();
            PointOptions legendOptions = item.LegendPointOptions ?? new PointOptions { PointView = PointView.Argument };
            for (int i = 0; i < points.Count; i++)
            {
                entries.Add(new KeyValuePair<Color, string>(palette[i].Color, legendOptions.GetText(Argument(points[i]), Value(points[i]), total)));
            }
            Rectangle plot = DrawLegend(g, area, entries);

            int diameter = Math.Min(plot.Width, plot.Height) - 2 * Gap;
            if (diameter <= 0)
            {
                return true;
            }
            Rectangle pie = new Rectangle(plot.Left + (plot.Width - diameter) / 2, plot.Top + (plot.Height - diameter) / 2, diameter, diameter);
            PieSeriesView view = (PieSeriesView)(item.View ?? seriesTemplate.View);
            PieSeriesLabel label = (item.Label ?? seriesTemplate.Label) as PieSeriesLabel;

            // Rotation is counter-clockwise from the right; GDI+ angles run clockwise.
            float start = -view.Rotation;
            for (int i = 0; i < points.Count; i++)
            {
                float sweep = (float)(Math.Max(0, Value(points[i])) / total * 360.0);
                if (sweep <= 0)
                {
                    continue;
                }
                using (Brush brush = new SolidBrush(palette[i].Color))
                {
                    g.FillPie(brush, pie, start, sweep);
                }
                if (view.Border.Visible)
                {
                    using (Pen pen = new Pen(Color.White, Math.Max(1, view.Border.Thickness)))
                    {
                        g.DrawPie(pen, pie, start, sweep);
                    }
                }
                if (label != null && LabelsShown(item))
                {
                    double middle = (start + sweep / 2) * Math.PI / 180;
                    double radius = diameter / 2.0 * (label.Position == PieSeriesLabelPosition.Inside ? 0.6 : 1.15);
                    PointF centre = new PointF(
                        (float)(pie.Left + diameter / 2.0 + radius * Math.Cos(middle)),
                        (float)(pie.Top + diameter / 2.0 + radius * Math.Sin(middle)));
                    DrawCentredText(g, label.PointOptions.GetText(Argument(points[i]), Value(points[i]), total), label.TextColor, centre);
                }
                start += sweep;
            }
            return true;
        }

        /// <summary>
        /// Bars side by side per argument; point 0 at the left, or at the bottom when the diagram
        /// is rotated; one palette entry per series.
        /// </summary>
        private bool DrawBars(Graphics g, Rectangle area, List<Series> drawn, List<List<SeriesPoint>> points)
        {
            XYDiagram diagram = Diagram ?? new XYDiagram();
            Palette palette = CurrentPalette;
            int baseColor = Math.Max(0, PaletteBaseColorNumber - 1);

            List<KeyValuePair<Color, string>> entries = new List<KeyValuePair<Color, string>>();
            for (int s = 0; s < drawn.Count; s++)
            {
                entries.Add(new KeyValuePair<Color, string>(palette[baseColor + s].Color, drawn[s].Name));
            }
            Rectangle plot = DrawLegend(g, area, entries);
            plot.Inflate(-Gap, -Gap);

            // Arguments in order of first appearance; each has one slot on the argument axis.
            List<string> arguments = new List<string>();
            double max = 0;
            double min = 0;
            foreach (List<SeriesPoint> seriesPoints in points)
            {
                foreach (SeriesPoint point in seriesPoints)
                {
                    if (!arguments.Contains(Argument(point)))
                    {
                        arguments.Add(Argument(point));
                    }
                    max = Math.Max(max, Value(point));
                    min = Math.Min(min, Value(point));
                }
            }
            if (max == min)
            {
                max = min + 1;
            }

            bool rotated = diagram.Rotated;
            bool argumentLabels = diagram.AxisX.Visible && diagram.AxisX.Label.Visible;
            bool valueLabels = diagram.AxisY.Visible && diagram.AxisY.Label.Visible;

            // Room for the argument labels (left or below), the value axis labels and the bar labels.
            SizeF argumentSize = SizeF.Empty;
            if (argumentLabels)
            {
                foreach (string argument in arguments)
                {
                    SizeF size = g.MeasureString(argument, Font);
                    argumentSize = new SizeF(Math.Max(argumentSize.Width, size.Width), Math.Max(argumentSize.Height, size.Height));
                }
            }
            float barLabelRoom = 0;
            for (int s = 0; s < drawn.Count; s++)
            {
                SeriesLabelBase label = drawn[s].Label ?? seriesTemplate.Label;
                if (label == null || !LabelsShown(drawn[s]))
                {
                    continue;
                }
                foreach (SeriesPoint point in points[s])
                {
                    SizeF size = g.MeasureString(label.PointOptions.GetText(Argument(point), Value(point), 0), Font);
                    barLabelRoom = Math.Max(barLabelRoom, (rotated ? size.Width : size.Height) + 2);
                }
            }
            int valueAxisRoom = valueLabels ? Font.Height + 2 : 0;
            if (rotated)
            {
                plot = Rectangle.FromLTRB(plot.Left + (int)Math.Ceiling(argumentSize.Width) + 2, plot.Top, plot.Right - (int)barLabelRoom, plot.Bottom - valueAxisRoom);
            }
            else
            {
                plot = Rectangle.FromLTRB(plot.Left + (valueLabels ? (int)g.MeasureString(max.ToString("G3", CultureInfo.CurrentCulture), Font).Width + 2 : 0), plot.Top + (int)barLabelRoom, plot.Right, plot.Bottom - (int)Math.Ceiling(argumentSize.Height) - 2);
            }
            if (plot.Width <= 0 || plot.Height <= 0 || arguments.Count == 0)
            {
                return true;
            }

            float valueLength = rotated ? plot.Width : plot.Height;
            float slot = (rotated ? plot.Height : plot.Width) / (float)arguments.Count;
            Func<double, float> toPixels = v => (float)((v - min) / (max - min) * valueLength);

            DrawValueAxis(g, diagram.AxisY, plot, rotated, min, max, toPixels);

            using (Brush textBrush = new SolidBrush(ForeColor))
            using (StringFormat format = new StringFormat { LineAlignment = StringAlignment.Center, Alignment = rotated ? StringAlignment.Far : StringAlignment.Center })
            {
                for (int a = 0; a < arguments.Count && argumentLabels; a++)
                {
                    RectangleF cell = rotated
                        ? new RectangleF(area.Left, plot.Bottom - (a + 1) * slot, plot.Left - area.Left - 2, slot)
                        : new RectangleF(plot.Left + a * slot, plot.Bottom + 2, slot, argumentSize.Height);
                    g.DrawString(arguments[a], Font, textBrush, cell, format);
                }
            }

            float thickness = slot * 0.7f / drawn.Count;
            for (int s = 0; s < drawn.Count; s++)
            {
                SideBySideBarSeriesView view = (drawn[s].View ?? seriesTemplate.View) as SideBySideBarSeriesView ?? new SideBySideBarSeriesView();
                SeriesLabelBase label = drawn[s].Label ?? seriesTemplate.Label;
                PaletteEntry colors = palette[baseColor + s];
                foreach (SeriesPoint point in points[s])
                {
                    int a = arguments.IndexOf(Argument(point));
                    float offset = a * slot + slot * 0.15f + s * thickness;
                    float from = toPixels(Math.Min(0, Value(point)));
                    float to = toPixels(Math.Max(0, Value(point)));
                    RectangleF bar = rotated
                        ? new RectangleF(plot.Left + from, plot.Bottom - offset - thickness, to - from, thickness)
                        : new RectangleF(plot.Left + offset, plot.Bottom - to, thickness, to - from);
                    FillBar(g, bar, view, colors, rotated);
                    if (label != null && LabelsShown(drawn[s]))
                    {
                        string text = label.PointOptions.GetText(Argument(point), Value(point), 0);
                        SizeF size = g.MeasureString(text, Font);
                        PointF centre = rotated
                            ? new PointF(bar.Right + 2 + size.Width / 2, bar.Top + bar.Height / 2)
                            : new PointF(bar.Left + bar.Width / 2, bar.Top - 2 - size.Height / 2);
                        DrawCentredText(g, text, label.TextColor, centre);
                    }
                }
            }
            return true;
        }

        private static void FillBar(Graphics g, RectangleF bar, SideBySideBarSeriesView view, PaletteEntry colors, bool rotated)
        {
            if (bar.Width <= 0 || bar.Height <= 0)
            {
                return;
            }
            Brush brush = view.FillStyle.FillMode == FillMode.Gradient
                ? (Brush)new LinearGradientBrush(bar, colors.Color, colors.Color2, rotated ? LinearGradientMode.Vertical : LinearGradientMode.Horizontal)
                : new SolidBrush(colors.Color);
            using (brush)
            {
                g.FillRectangle(brush, bar);
            }
            if (view.Border.Visible && view.Border.Thickness > 0)
            {
                using (Pen pen = new Pen(ControlPaint.Dark(colors.Color, 0.1f), view.Border.Thickness))
                {
                    pen.Alignment = PenAlignment.Inset;
                    g.DrawRectangle(pen, bar.X, bar.Y, bar.Width, bar.Height);
                }
            }
        }

        /// <summary>
        /// Value axis line, its labels and grid lines, as far as the axis shows them.
        /// </summary>
        private void DrawValueAxis(Graphics g, ChartAxis axis, Rectangle plot, bool rotated, double min, double max, Func<double, float> toPixels)
        {
            if (!axis.Visible && !axis.GridLines.Visible)
            {
                return;
            }
            using (Pen gridPen = new Pen(Color.Gainsboro))
            using (Pen axisPen = new Pen(Color.DarkGray))
            using (Brush textBrush = new SolidBrush(ForeColor))
            {
                const int steps = 4;
                for (int i = 0; i <= steps; i++)
                {
                    double v = min + (max - min) * i / steps;
                    float p = toPixels(v);
                    PointF a = rotated ? new PointF(plot.Left + p, plot.Top) : new PointF(plot.Left, plot.Bottom - p);
                    PointF b = rotated ? new PointF(plot.Left + p, plot.Bottom) : new PointF(plot.Right, plot.Bottom - p);
                    if (axis.GridLines.Visible)
                    {
                        g.DrawLine(gridPen, a, b);
                    }
                    if (axis.Visible && axis.Label.Visible)
                    {
                        string text = v.ToString("G3", CultureInfo.CurrentCulture);
                        SizeF size = g.MeasureString(text, Font);
                        PointF at = rotated ? new PointF(b.X - size.Width / 2, plot.Bottom + 1) : new PointF(plot.Left - size.Width - 1, a.Y - size.Height / 2);
                        g.DrawString(text, Font, textBrush, at);
                    }
                }
                if (axis.Visible)
                {
                    if (rotated)
                    {
                        g.DrawLine(axisPen, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
                    }
                    else
                    {
                        g.DrawLine(axisPen, plot.Left, plot.Top, plot.Left, plot.Bottom);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the legend at the right of the area (when visible) and returns the rest.
        /// </summary>
        private Rectangle DrawLegend(Graphics g, Rectangle area, List<KeyValuePair<Color, string>> entries)
        {
            entries = entries.FindAll(entry => !string.IsNullOrEmpty(entry.Value));
            if (!legend.Visible || entries.Count == 0)
            {
                return area;
            }
            if (legend.Direction == LegendDirection.BottomToTop || legend.Direction == LegendDirection.RightToLeft)
            {
                entries.Reverse();
            }

            float textWidth = 0;
            foreach (KeyValuePair<Color, string> entry in entries)
            {
                textWidth = Math.Max(textWidth, g.MeasureString(entry.Value, Font).Width);
            }
            int lineHeight = Math.Max(Font.Height, Swatch) + 2;
            int width = Math.Min(area.Width / 2, Swatch + 4 + (int)Math.Ceiling(textWidth) + 2 * Gap);
            int height = entries.Count * lineHeight + 2 * Gap;
            Rectangle box = new Rectangle(area.Right - width - legend.Margins.Right, area.Top + Math.Max(0, (area.Height - height) / 2), width, Math.Min(height, area.Height));

            if (legend.BackColor != Color.Empty && legend.FillStyle.FillMode != FillMode.Empty)
            {
                using (Brush back = new SolidBrush(legend.BackColor))
                {
                    g.FillRectangle(back, box);
                }
            }
            if (legend.Border.Visible)
            {
                using (Pen pen = new Pen(Color.Silver))
                {
                    g.DrawRectangle(pen, box);
                }
            }
            using (Brush textBrush = new SolidBrush(ForeColor))
            using (StringFormat format = new StringFormat { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap })
            {
                for (int i = 0; i < entries.Count; i++)
                {
                    int top = box.Top + Gap + i * lineHeight;
                    using (Brush swatch = new SolidBrush(entries[i].Key))
                    {
                        g.FillRectangle(swatch, box.Left + Gap, top + (lineHeight - Swatch) / 2, Swatch, Swatch);
                    }
                    RectangleF text = new RectangleF(box.Left + Gap + Swatch + 4, top, box.Right - (box.Left + Gap + Swatch + 4), lineHeight);
                    g.DrawString(entries[i].Value, Font, textBrush, text, format);
                }
            }
            return Rectangle.FromLTRB(area.Left, area.Top, box.Left - legend.Margins.Left, area.Bottom);
        }

        private void DrawCentredText(Graphics g, string text, Color color, PointF centre)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            SizeF size = g.MeasureString(text, Font);
            using (Brush brush = new SolidBrush(color))
            {
                g.DrawString(text, Font, brush, centre.X - size.Width / 2, centre.Y - size.Height / 2);
            }
        }

        #endregion
    }
}
