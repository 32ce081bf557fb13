// Stand-in for DevExpress.XtraGauges.Core (Base: points, factors, element base and collections;
// Model: ranges, labels, indicator states, tickmarks and shape enums; Drawing: brushes, shaders,
// string formats and text appearance) and DevExpress.XtraGauges.Base (IGauge). Written from the
// callers; not the vendor's code.

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using DevExpress.XtraGauges.Core.Base;
using DevExpress.XtraGauges.Core.Drawing;

namespace DevExpress.XtraGauges.Base
{
    /// <summary>
    /// A gauge shown by a GaugeControl, in the pixel rectangle Bounds.
    /// </summary>
    public interface IGauge
    {
        Rectangle Bounds { get; set; }
    }
}

namespace DevExpress.XtraGauges.Core.Base
{
    /// <summary>
    /// A point in gauge model units.
    /// </summary>
    public struct PointF2D
    {
        public PointF2D(float x, float y)
            : this()
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }

        public float Y { get; set; }
    }

    /// <summary>
    /// Scale factors along X and Y.
    /// </summary>
    public struct FactorF2D
    {
        public FactorF2D(float xFactor, float yFactor)
            : this()
        {
            XFactor = xFactor;
            YFactor = yFactor;
        }

        public float XFactor { get; set; }

        public float YFactor { get; set; }
    }

    /// <summary>
    /// A part of a gauge; parts with a lower ZOrder are drawn over those with a higher one.
    /// </summary>
    public abstract class GaugeElement : ISupportInitialize
    {
        public string Name { get; set; }

        public int ZOrder { get; set; }

        /// <summary>
        /// Called when a drawn value changed, to repaint the gauge holding the part.
        /// </summary>
        internal Action Changed { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected void OnChanged()
        {
            if (Changed != null)
            {
                Changed();
            }
        }
    }

    /// <summary>
    /// Parts of a gauge or scale.
    /// </summary>
    public class ElementCollection<T> : Collection<T>
    {
        private readonly Action<T> onAdd;

        public ElementCollection()
            : this(null)
        {
        }

        internal ElementCollection(Action<T> onAdd)
        {
            this.onAdd = onAdd;
        }

        public void AddRange(T[] items)
        {
            foreach (T item in items)
            {
                Add(item);
            }
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            if (onAdd != null)
            {
                onAdd(item);
            }
        }
    }
}

namespace DevExpress.XtraGauges.Core.Model
{
    #region Enumerations

    public enum LabelOrientation
    {
        LeftToRight,
        TopToBottom,
        BottomToTop
    }

    public enum StateIndicatorShapeType
    {
        ProgressItem0,
        ProgressItem1,
        ProgressItem2,
        ProgressItem3,
        ProgressItem4
    }

    /// <summary>
    /// Shape of a tickmark (drawn as a line by the stand-in).
    /// </summary>
    public enum TickmarkShapeType
    {
        Line2,
        Line10,
        Line11,
        Image1
    }

    public enum BackgroundLayerShapeType
    {
        RoundedRectangle
    }

    public enum NeedleShapeType
    {
        CompassNeedle8
    }

    public enum SpindleCapShapeType
    {
        CircularGloss
    }

    #endregion

    #region Interfaces

    public interface IRange
    {
        string Name { get; set; }
    }

    public interface IIndicatorState
    {
        string Name { get; set; }
    }

    public interface ILabel
    {
        string Name { get; set; }
    }

    #endregion

    /// <summary>
    /// A named value range of a scale.
    /// </summary>
    public class ArcScaleRange : IRange
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// A state of a state indicator: its shape over StartValue..StartValue+IntervalLength.
    /// </summary>
    public class ScaleIndicatorState : IIndicatorState
    {
        public string Name { get; set; }

        public float StartValue { get; set; }

        public float IntervalLength { get; set; }

        public StateIndicatorShapeType ShapeType { get; set; }
    }

    /// <summary>
    /// A text attached to a scale.
    /// </summary>
    public class ScaleLabel : ILabel
    {
        private readonly TextAppearance appearanceText = new TextAppearance();

        public string Name { get; set; }

        public string Text { get; set; }

        public TextAppearance AppearanceText
        {
            get { return appearanceText; }
        }

        public PointF2D Position { get; set; }

        public SizeF Size { get; set; }

        public LabelOrientation TextOrientation { get; set; }
    }

    /// <summary>
    /// The major or minor tickmarks of a scale: a tick at ShapeOffset from the scale's radius
    /// and, for major ticks, the value's text at TextOffset.
    /// </summary>
    public class ScaleTickmark
    {
        public ScaleTickmark()
        {
            ShowText = true;
            ShowTick = true;
            ShapeScale = new FactorF2D(1F, 1F);
        }

        public bool AllowTickOverlap { get; set; }

        /// <summary>
        /// Format of the value text: a composite format ("{0:F0}"), else a numeric format string;
        /// null shows the plain value and an empty string shows none.
        /// </summary>
        public string FormatString { get; set; }

        public float ShapeOffset { get; set; }

        /// <summary>
        /// Width (XFactor) and length (YFactor) of the tick relative to a plain one.
        /// </summary>
        public FactorF2D ShapeScale { get; set; }

        public TickmarkShapeType ShapeType { get; set; }

        public bool ShowText { get; set; }

        public bool ShowTick { get; set; }

        public float TextOffset { get; set; }

        public LabelOrientation TextOrientation { get; set; }

        internal string FormatValue(float value)
        {
            if (FormatString == null)
            {
                return value.ToString(CultureInfo.CurrentCulture);
            }
            if (FormatString.IndexOf('{') >= 0)
            {
                return string.Format(CultureInfo.CurrentCulture, FormatString, value);
            }
            return FormatString.Length == 0 ? string.Empty : value.ToString(FormatString, CultureInfo.CurrentCulture);
        }
    }
}

namespace DevExpress.XtraGauges.Core.Drawing
{
    /// <summary>
    /// A brush described by a text such as "Color:Black".
    /// </summary>
    public abstract class BrushObject
    {
        /// <summary>
        /// A GDI+ brush filling the given bounds.
        /// </summary>
        internal abstract Brush CreateBrush(RectangleF bounds);

        /// <summary>
        /// Colour of "Name" or "#RRGGBB".
        /// </summary>
        internal static Color ParseColor(string text)
        {
            return ColorTranslator.FromHtml(text.Trim());
        }

        /// <summary>
        /// The text between "key[" and its closing "]", or null.
        /// </summary>
        internal static string Section(string text, string key)
        {
            int start = text.IndexOf(key + "[", StringComparison.OrdinalIgnoreCase);
            if (start < 0)
            {
                return null;
            }
            start += key.Length + 1;
            int end = text.IndexOf(']', start);
            return end < 0 ? null : text.Substring(start, end - start);
        }
    }

    /// <summary>
    /// A single colour: "Color:Black", "Color:#C00000".
    /// </summary>
    public class SolidBrushObject : BrushObject
    {
        public SolidBrushObject(string description)
        {
            string text = description ?? string.Empty;
            int colon = text.IndexOf(':');
            Color = ParseColor(colon >= 0 ? text.Substring(colon + 1) : text);
        }

        public Color Color { get; private set; }

        internal override Brush CreateBrush(RectangleF bounds)
        {
            return new SolidBrush(Color);
        }
    }

    /// <summary>
    /// A linear gradient: "Geometry[Start:x, y;End:x, y] GradientStops[0/Green;...;1/#C00000]";
    /// the gradient runs across the filled bounds in the direction from Start to End.
    /// </summary>
    public class LinearGradientBrushObject : BrushObject
    {
        private readonly float[] positions;
        private readonly Color[] colors;
        private readonly float angle;

        public LinearGradientBrushObject(string description)
        {
            string text = description ?? string.Empty;
            string stops = Section(text, "GradientStops") ?? "0/Black;1/White";
            string[] parts = stops.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            positions = new float[parts.Length];
            colors = new Color[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                string[] stop = parts[i].Split('/');
                positions[i] = float.Parse(stop[0].Trim(), CultureInfo.InvariantCulture);
                colors[i] = ParseColor(stop[1]);
            }

            PointF startPoint = new PointF(0, 0);
            PointF endPoint = new PointF(1, 0);
            string geometry = Section(text, "Geometry");
            if (geometry != null)
            {
                foreach (string point in geometry.Split(';'))
                {
                    string[] pair = point.Split(':');
                    if (pair.Length != 2)
                    {
                        continue;
                    }
                    string[] xy = pair[1].Split(',');
                    PointF value = new PointF(float.Parse(xy[0].Trim(), CultureInfo.InvariantCulture), float.Parse(xy[1].Trim(), CultureInfo.InvariantCulture));
                    if (pair[0].Trim().Equals("Start", StringComparison.OrdinalIgnoreCase))
                    {
                        startPoint = value;
                    }
                    else
                    {
                        endPoint = value;
                    }
                }
            }
            angle = (float)(Math.Atan2(endPoint.Y - startPoint.Y, endPoint.X - startPoint.X) * 180 / Math.PI);
        }

        internal override Brush CreateBrush(RectangleF bounds)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                bounds = new RectangleF(bounds.X, bounds.Y, Math.Max(1, bounds.Width), Math.Max(1, bounds.Height));
            }
            LinearGradientBrush brush = new LinearGradientBrush(bounds, colors[0], colors[colors.Length - 1], angle);
            if (colors.Length > 1 && positions[0] == 0 && positions[positions.Length - 1] == 1)
            {
                brush.InterpolationColors = new ColorBlend { Colors = colors, Positions = positions };
            }
            return brush;
        }
    }

    /// <summary>
    /// Recolouring of a needle or spindle cap: "Colors[Style1:Black;Style2:Red]".
    /// </summary>
    public class StyleShader
    {
        public StyleShader(string description)
        {
            Style1 = Color.Black;
            Style2 = Color.Gray;
            string colors = BrushObject.Section(description ?? string.Empty, "Colors");
            if (colors == null)
            {
                return;
            }
            foreach (string part in colors.Split(';'))
            {
                string[] pair = part.Split(':');
                if (pair.Length != 2)
                {
                    continue;
                }
                if (pair[0].Trim().Equals("Style1", StringComparison.OrdinalIgnoreCase))
                {
                    Style1 = BrushObject.ParseColor(pair[1]);
                }
                else if (pair[0].Trim().Equals("Style2", StringComparison.OrdinalIgnoreCase))
                {
                    Style2 = BrushObject.ParseColor(pair[1]);
                }
            }
        }

        public Color Style1 { get; private set; }

        public Color Style2 { get; private set; }
    }

    /// <summary>
    /// Text alignment and layout of a gauge text.
    /// </summary>
    public class StringFormatObject
    {
        public StringFormatObject(StringAlignment alignment, StringAlignment lineAlignment, StringTrimming trimming, StringFormatFlags formatFlags)
        {
            Alignment = alignment;
            LineAlignment = lineAlignment;
            Trimming = trimming;
            FormatFlags = formatFlags;
        }

        public StringAlignment Alignment { get; private set; }

        public StringAlignment LineAlignment { get; private set; }

        public StringTrimming Trimming { get; private set; }

        public StringFormatFlags FormatFlags { get; private set; }

        internal StringFormat CreateFormat()
        {
            return new StringFormat(FormatFlags) { Alignment = Alignment, LineAlignment = LineAlignment, Trimming = Trimming };
        }
    }

    /// <summary>
    /// Font, layout and brush of a gauge text.
    /// </summary>
    public class TextAppearance
    {
        public Font Font { get; set; }

        public StringFormatObject Format { get; set; }

        public BrushObject TextBrush { get; set; }
    }

    /// <summary>
    /// Fill of a range bar.
    /// </summary>
    public class RangeBarAppearance
    {
        public BrushObject ContentBrush { get; set; }
    }
}
