// Stand-in for DevExpress.XtraGauges.Win.Gauges.Circular: the circular gauge and its arc scale,
// needle, range bar, background layer and spindle cap, drawn with GDI+ in model units scaled into
// the gauge's Bounds. Written from the callers; not the vendor's code.

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using DevExpress.XtraGauges.Base;
using DevExpress.XtraGauges.Core.Base;
using DevExpress.XtraGauges.Core.Drawing;
using DevExpress.XtraGauges.Core.Model;
using DevExpress.XtraGauges.Win.Base;

namespace DevExpress.XtraGauges.Win.Gauges.Circular
{
    /// <summary>
    /// A round gauge: its parts are laid out in model units and the whole is scaled, keeping its
    /// proportions, into Bounds (pixels of the GaugeControl).
    /// </summary>
    public class CircularGauge : IGauge, ISupportInitialize
    {
        #region Private Members

        private readonly ElementCollection<ArcScaleBackgroundLayerComponent> backgroundLayers;
        private readonly ElementCollection<LabelComponent> labels;
        private readonly ElementCollection<ArcScaleNeedleComponent> needles;
        private readonly ElementCollection<ArcScaleRangeBarComponent> rangeBars;
        private readonly ElementCollection<ArcScaleComponent> scales;
        private readonly ElementCollection<ArcScaleSpindleCapComponent> spindleCaps;
        private Rectangle bounds;

        #endregion

        #region Constructors

        public CircularGauge()
        {
            backgroundLayers = new ElementCollection<ArcScaleBackgroundLayerComponent>(Attach);
            labels = new ElementCollection<LabelComponent>(Attach);
            needles = new ElementCollection<ArcScaleNeedleComponent>(Attach);
            rangeBars = new ElementCollection<ArcScaleRangeBarComponent>(Attach);
            scales = new ElementCollection<ArcScaleComponent>(Attach);
            spindleCaps = new ElementCollection<ArcScaleSpindleCapComponent>(Attach);
        }

        #endregion

        #region Properties

        public string Name { get; set; }

        /// <summary>
        /// Pixel rectangle of the gauge inside its control; may lie partly outside it.
        /// </summary>
        public Rectangle Bounds
        {
            get { return bounds; }
            set
            {
                bounds = value;
                OnChanged();
            }
        }

        public ElementCollection<ArcScaleBackgroundLayerComponent> BackgroundLayers
        {
            get { return backgroundLayers; }
        }

        public ElementCollection<LabelComponent> Labels
        {
            get { return labels; }
        }

        public ElementCollection<ArcScaleNeedleComponent> Needles
        {
            get { return needles; }
        }

        public ElementCollection<ArcScaleRangeBarComponent> RangeBars
        {
            get { return rangeBars; }
        }

        public ElementCollection<ArcScaleComponent> Scales
        {
            get { return scales; }
        }

        public ElementCollection<ArcScaleSpindleCapComponent> SpindleCaps
        {
            get { return spindleCaps; }
        }

        /// <summary>
        /// Repaints the control showing the gauge.
        /// </summary>
        internal Action Changed { get; set; }

        #endregion

        #region Public Methods

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            OnChanged();
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Draws every part, back (highest ZOrder) to front, scaled into Bounds.
        /// </summary>
        internal void Draw(Graphics g, Font defaultFont)
        {
            RectangleF model = ModelBounds();
            if (bounds.Width <= 0 || bounds.Height <= 0 || model.Width <= 0 || model.Height <= 0)
            {
                return;
            }

            GraphicsState state = g.Save();
            try
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.SetClip(bounds, CombineMode.Intersect);
                float k = Math.Min(bounds.Width / model.Width, bounds.Height / model.Height);
                g.TranslateTransform(bounds.Left + bounds.Width / 2F, bounds.Top + bounds.Height / 2F);
                g.ScaleTransform(k, k);
                g.TranslateTransform(-(model.Left + model.Width / 2F), -(model.Top + model.Height / 2F));

                List<GaugeElement> parts = new List<GaugeElement>();
                parts.AddRange(backgroundLayers);
                parts.AddRange(scales);
                parts.AddRange(rangeBars);
                parts.AddRange(needles);
                parts.AddRange(labels);
                parts.AddRange(spindleCaps);
                List<GaugeElement> ordered = new List<GaugeElement>(parts);
                ordered.Sort((a, b) => a.ZOrder != b.ZOrder ? b.ZOrder.CompareTo(a.ZOrder) : parts.IndexOf(a).CompareTo(parts.IndexOf(b)));

                foreach (GaugeElement part in ordered)
                {
                    if (part is ArcScaleBackgroundLayerComponent)
                    {
                        ((ArcScaleBackgroundLayerComponent)part).Draw(g);
                    }
                    else if (part is ArcScaleComponent)
                    {
                        ((ArcScaleComponent)part).Draw(g, defaultFont);
                    }
                    else if (part is ArcScaleRangeBarComponent)
                    {
                        ((ArcScaleRangeBarComponent)part).Draw(g);
                    }
                    else if (part is ArcScaleNeedleComponent)
                    {
                        ((ArcScaleNeedleComponent)part).Draw(g);
                    }
                    else if (part is ArcScaleSpindleCapComponent)
                    {
                        ((ArcScaleSpindleCapComponent)part).Draw(g);
                    }
                    else if (part is LabelComponent)
                    {
                        DrawLabel(g, (LabelComponent)part, defaultFont);
                    }
                }
            }
            finally
            {
                g.Restore(state);
            }
        }

        #endregion

        #region Private Methods

        private void Attach(GaugeElement part)
        {
            part.Changed = OnChanged;
            OnChanged();
        }

        private void OnChanged()
        {
            if (Changed != null)
            {
                Changed();
            }
        }

        /// <summary>
        /// Model rectangle shown in Bounds: the background layers, else the scales' ellipses.
        /// </summary>
        private RectangleF ModelBounds()
        {
            RectangleF result = RectangleF.Empty;
            foreach (ArcScaleBackgroundLayerComponent layer in backgroundLayers)
            {
                result = Union(result, layer.Rectangle);
            }
            if (result.IsEmpty)
            {
                foreach (ArcScaleComponent scale in scales)
                {
                    result = Union(result, new RectangleF(scale.Center.X - scale.RadiusX, scale.Center.Y - scale.RadiusY, 2 * scale.RadiusX, 2 * scale.RadiusY));
                }
            }
            return result;
        }

        private static RectangleF Union(RectangleF a, RectangleF b)
        {
            return a.IsEmpty ? b : RectangleF.Union(a, b);
        }

        private static void DrawLabel(Graphics g, LabelComponent label, Font defaultFont)
        {
            if (string.IsNullOrEmpty(label.Text))
            {
                return;
            }
            RectangleF box = new RectangleF(label.Position.X - label.Size.Width / 2, label.Position.Y - label.Size.Height / 2, label.Size.Width, label.Size.Height);
            DrawText(g, label.Text, label.AppearanceText, defaultFont, box);
        }

        /// <summary>
        /// Draws a text in the box with the appearance's font, brush and format (default: centred).
        /// </summary>
        internal static void DrawText(Graphics g, string text, TextAppearance appearance, Font defaultFont, RectangleF box)
        {
            StringFormat format = appearance.Format != null
                ? appearance.Format.CreateFormat()
                : new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            format.FormatFlags &= ~StringFormatFlags.DirectionRightToLeft;
            using (format)
            using (Brush brush = appearance.TextBrush != null ? appearance.TextBrush.CreateBrush(box) : new SolidBrush(Color.Black))
            {
                g.DrawString(text, appearance.Font ?? defaultFont, brush, box, format);
            }
        }

        #endregion
    }

    /// <summary>
    /// An arc scale: values MinValue..MaxValue spread over StartAngle..EndAngle (degrees,
    /// clockwise, 0 to the right, -90 up) on an ellipse of RadiusX, RadiusY around Center.
    /// </summary>
    public class ArcScaleComponent : GaugeElement
    {
        #region Private Members

        private readonly TextAppearance appearanceTickmarkText = new TextAppearance();
        private readonly ScaleTickmark majorTickmark = new ScaleTickmark();
        private readonly ScaleTickmark minorTickmark = new ScaleTickmark();
        private readonly ElementCollection<IRange> ranges = new ElementCollection<IRange>();
        private float value;

        #endregion

        #region Constructors

        public ArcScaleComponent()
        {
            // The designer leaves MaxValue at this default only on the 0..1 "not assessed" scale.
            MaxValue = 1F;
            MajorTickCount = 11;
            MinorTickCount = 1;
            StartAngle = -180F;
            EndAngle = 0F;
            RadiusX = 125F;
            RadiusY = 125F;
            Center = new PointF2D(125F, 125F);
        }

        #endregion

        #region Properties

        public TextAppearance AppearanceTickmarkText
        {
            get { return appearanceTickmarkText; }
        }

        public PointF2D Center { get; set; }

        public float StartAngle { get; set; }

        public float EndAngle { get; set; }

        public float MinValue { get; set; }

        public float MaxValue { get; set; }

        public float Value
        {
            get { return value; }
            set
            {
                this.value = value;
                OnChanged();
            }
        }

        public float RadiusX { get; set; }

        public float RadiusY { get; set; }

        /// <summary>
        /// Number of major ticks, the first at MinValue and the last at MaxValue.
        /// </summary>
        public int MajorTickCount { get; set; }

        /// <summary>
        /// Number of minor ticks between two major ones.
        /// </summary>
        public int MinorTickCount { get; set; }

        public ScaleTickmark MajorTickmark
        {
            get { return majorTickmark; }
        }

        public ScaleTickmark MinorTickmark
        {
            get { return minorTickmark; }
        }

        public ElementCollection<IRange> Ranges
        {
            get { return ranges; }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// The value limited to MinValue..MaxValue.
        /// </summary>
        internal float Clamp(float v)
        {
            float low = Math.Min(MinValue, MaxValue);
            float high = Math.Max(MinValue, MaxValue);
            return float.IsNaN(v) ? low : Math.Max(low, Math.Min(high, v));
        }

        /// <summary>
        /// Angle (degrees) of a value, clamped to the scale.
        /// </summary>
        internal float AngleOf(float v)
        {
            if (MaxValue == MinValue)
            {
                return StartAngle;
            }
            return StartAngle + (Clamp(v) - MinValue) / (MaxValue - MinValue) * (EndAngle - StartAngle);
        }

        /// <summary>
        /// Point at the angle and at a distance from the centre given in RadiusX units (the
        /// ellipse squeezes it vertically by RadiusY / RadiusX).
        /// </summary>
        internal PointF PointAt(float angle, float distance)
        {
            double radians = angle * Math.PI / 180;
            float squeeze = RadiusX == 0 ? 1 : RadiusY / RadiusX;
            return new PointF(
                (float)(Center.X + distance * Math.Cos(radians)),
                (float)(Center.Y + distance * squeeze * Math.Sin(radians)));
        }

        /// <summary>
        /// Bounding rectangle of the ellipse at a distance (RadiusX units) from the centre.
        /// </summary>
        internal RectangleF EllipseAt(float distance)
        {
            float squeeze = RadiusX == 0 ? 1 : RadiusY / RadiusX;
            return new RectangleF(Center.X - distance, Center.Y - distance * squeeze, 2 * distance, 2 * distance * squeeze);
        }

        /// <summary>
        /// The ticks and the texts of the major ticks.
        /// </summary>
        internal void Draw(Graphics g, Font defaultFont)
        {
            int majors = Math.Max(0, MajorTickCount);
            for (int i = 0; i < majors; i++)
            {
                float v = majors == 1 ? MinValue : MinValue + (MaxValue - MinValue) * i / (majors - 1);
                DrawTick(g, majorTickmark, v, 8F);
                if (majorTickmark.ShowText)
                {
                    string text = majorTickmark.FormatValue(v);
                    if (text.Length > 0)
                    {
                        PointF at = PointAt(AngleOf(v), RadiusX + majorTickmark.TextOffset);
                        Font font = appearanceTickmarkText.Font ?? defaultFont;
                        SizeF size = g.MeasureString(text, font);
                        CircularGauge.DrawText(g, text, appearanceTickmarkText, defaultFont, new RectangleF(at.X - size.Width, at.Y - size.Height, 2 * size.Width, 2 * size.Height));
                    }
                }
                for (int m = 1; i < majors - 1 && m <= MinorTickCount; m++)
                {
                    float step = (MaxValue - MinValue) / (majors - 1);
                    DrawTick(g, minorTickmark, v + step * m / (MinorTickCount + 1), 4F);
                }
            }
        }

        #endregion

        #region Private Methods

        private void DrawTick(Graphics g, ScaleTickmark tickmark, float v, float length)
        {
            if (!tickmark.ShowTick)
            {
                return;
            }
            float angle = AngleOf(v);
            float outer = RadiusX + tickmark.ShapeOffset;
            float inner = outer - length * tickmark.ShapeScale.YFactor;
            using (Pen pen = new Pen(Color.FromArgb(64, 64, 64), Math.Max(0.5F, 1.5F * tickmark.ShapeScale.XFactor)))
            {
                g.DrawLine(pen, PointAt(angle, inner), PointAt(angle, outer));
            }
        }

        #endregion
    }

    /// <summary>
    /// The needle, pointing at Value on its ArcScale (clamped to the scale); it starts StartOffset
    /// from the centre (negative: behind it) and ends EndOffset past the scale's radius.
    /// </summary>
    public class ArcScaleNeedleComponent : GaugeElement
    {
        private float value;

        public ArcScaleNeedleComponent()
        {
            Shader = new StyleShader("Colors[Style1:Black;Style2:Red]");
        }

        public ArcScaleComponent ArcScale { get; set; }

        public float Value
        {
            get { return value; }
            set
            {
                this.value = value;
                OnChanged();
            }
        }

        public float StartOffset { get; set; }

        public float EndOffset { get; set; }

        public StyleShader Shader { get; set; }

        public NeedleShapeType ShapeType { get; set; }

        internal void Draw(Graphics g)
        {
            if (ArcScale == null)
            {
                return;
            }
            float angle = ArcScale.AngleOf(value);
            PointF tail = ArcScale.PointAt(angle, StartOffset);
            PointF tip = ArcScale.PointAt(angle, ArcScale.RadiusX + EndOffset);
            PointF centre = new PointF(ArcScale.Center.X, ArcScale.Center.Y);
            double across = (angle + 90) * Math.PI / 180;
            float halfWidth = Math.Max(3F, ArcScale.RadiusX / 25F);
            PointF left = new PointF(centre.X + (float)(halfWidth * Math.Cos(across)), centre.Y + (float)(halfWidth * Math.Sin(across)));
            PointF right = new PointF(centre.X - (float)(halfWidth * Math.Cos(across)), centre.Y - (float)(halfWidth * Math.Sin(across)));

            // A compass needle: the pointing half in Style1, the tail half in Style2.
            using (Brush front = new SolidBrush(Shader.Style1))
            using (Brush back = new SolidBrush(Shader.Style2))
            {
                g.FillPolygon(front, new[] { left, tip, right });
                g.FillPolygon(back, new[] { left, tail, right });
            }
        }
    }

    /// <summary>
    /// A band over its ArcScale from AnchorValue to the scale's Value, StartOffset from the
    /// centre out to EndOffset past the scale's radius.
    /// </summary>
    public class ArcScaleRangeBarComponent : GaugeElement
    {
        private readonly RangeBarAppearance appearanceRangeBar = new RangeBarAppearance();

        public ArcScaleComponent ArcScale { get; set; }

        public float AnchorValue { get; set; }

        public float StartOffset { get; set; }

        public float EndOffset { get; set; }

        public RangeBarAppearance AppearanceRangeBar
        {
            get { return appearanceRangeBar; }
        }

        internal void Draw(Graphics g)
        {
            if (ArcScale == null)
            {
                return;
            }
            float from = ArcScale.AngleOf(AnchorValue);
            float to = ArcScale.AngleOf(ArcScale.Value);
            float sweep = to - from;
            float inner = StartOffset;
            float outer = ArcScale.RadiusX + EndOffset;
            if (sweep == 0 || outer <= inner || outer <= 0)
            {
                return;
            }
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddArc(ArcScale.EllipseAt(outer), from, sweep);
                if (inner > 0)
                {
                    path.AddArc(ArcScale.EllipseAt(inner), to, -sweep);
                }
                else
                {
                    path.AddLine(ArcScale.PointAt(to, outer), new PointF(ArcScale.Center.X, ArcScale.Center.Y));
                }
                path.CloseFigure();
                BrushObject content = appearanceRangeBar.ContentBrush ?? new SolidBrushObject("Color:Gray");
                using (Brush brush = content.CreateBrush(path.GetBounds()))
                {
                    g.FillPath(brush, path);
                }
            }
        }
    }

    /// <summary>
    /// The gauge's background: a rounded rectangle of Size placed so that the scale's centre
    /// lies at ScaleCenterPos (fractions of Size).
    /// </summary>
    public class ArcScaleBackgroundLayerComponent : GaugeElement
    {
        public ArcScaleComponent ArcScale { get; set; }

        public PointF2D ScaleCenterPos { get; set; }

        public BackgroundLayerShapeType ShapeType { get; set; }

        public SizeF Size { get; set; }

        /// <summary>
        /// The layer's rectangle in model units.
        /// </summary>
        internal RectangleF Rectangle
        {
            get
            {
                PointF2D centre = ArcScale != null ? ArcScale.Center : new PointF2D(0, 0);
                return new RectangleF(centre.X - ScaleCenterPos.X * Size.Width, centre.Y - ScaleCenterPos.Y * Size.Height, Size.Width, Size.Height);
            }
        }

        internal void Draw(Graphics g)
        {
            RectangleF box = Rectangle;
            if (box.Width <= 0 || box.Height <= 0)
            {
                return;
            }
            float radius = Math.Min(box.Width, box.Height) / 10F;
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddArc(box.Left, box.Top, 2 * radius, 2 * radius, 180, 90);
                path.AddArc(box.Right - 2 * radius, box.Top, 2 * radius, 2 * radius, 270, 90);
                path.AddArc(box.Right - 2 * radius, box.Bottom - 2 * radius, 2 * radius, 2 * radius, 0, 90);
                path.AddArc(box.Left, box.Bottom - 2 * radius, 2 * radius, 2 * radius, 90, 90);
                path.CloseFigure();
                using (Brush brush = new LinearGradientBrush(box, Color.White, Color.FromArgb(235, 235, 235), LinearGradientMode.Vertical))
                using (Pen pen = new Pen(Color.FromArgb(200, 200, 200), 2F))
                {
                    g.FillPath(brush, path);
                    g.DrawPath(pen, path);
                }
            }
        }
    }

    /// <summary>
    /// The cap over the needle's pivot at the scale's centre.
    /// </summary>
    public class ArcScaleSpindleCapComponent : GaugeElement
    {
        public ArcScaleSpindleCapComponent()
        {
            Shader = new StyleShader("Colors[Style1:Black;Style2:Silver]");
        }

        public ArcScaleComponent ArcScale { get; set; }

        public StyleShader Shader { get; set; }

        public SpindleCapShapeType ShapeType { get; set; }

        internal void Draw(Graphics g)
        {
            if (ArcScale == null)
            {
                return;
            }
            float radius = Math.Max(4F, ArcScale.RadiusX / 14F);
            RectangleF cap = new RectangleF(ArcScale.Center.X - radius, ArcScale.Center.Y - radius, 2 * radius, 2 * radius);
            using (Brush brush = new LinearGradientBrush(cap, Shader.Style2, Shader.Style1, LinearGradientMode.ForwardDiagonal))
            using (Pen pen = new Pen(Shader.Style2, radius / 4))
            {
                g.FillEllipse(brush, cap);
                g.DrawEllipse(pen, cap);
            }
        }
    }
}
