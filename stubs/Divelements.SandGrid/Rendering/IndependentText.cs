// Stand-in for Divelements.SandGrid.Rendering.IndependentText and TextFormattingInformation (no
// registry serves the library): text measuring and drawing for LightweightGridRow (017).
using System;
using System.Drawing;

namespace Divelements.SandGrid.Rendering
{
    /// <summary>
    /// How the grid wants a cell's text laid out: the column's alignment, the grid's direction,
    /// one line centred vertically, cut with an ellipsis.
    /// </summary>
    public class TextFormattingInformation
    {
        private readonly StringAlignment alignment;
        private readonly bool rightToLeft;

        internal TextFormattingInformation(StringAlignment alignment, bool rightToLeft)
        {
            this.alignment = alignment;
            this.rightToLeft = rightToLeft;
        }

        internal StringFormat CreateStringFormat()
        {
            StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
            if (rightToLeft)
                format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            format.Alignment = alignment;
            format.LineAlignment = StringAlignment.Center;
            format.Trimming = StringTrimming.EllipsisCharacter;
            return format;
        }
    }

    /// <summary>
    /// Measures and draws cell text the same way, so boxes drawn around text fit it.
    /// </summary>
    public static class IndependentText
    {
        /// <summary>
        /// Size of the text on one line, rounded up to whole pixels.
        /// </summary>
        public static Size MeasureText(Graphics graphics, string text, Font font, TextFormattingInformation textFormat)
        {
            using (StringFormat format = textFormat.CreateStringFormat())
            {
                SizeF size = graphics.MeasureString(text, font, new PointF(0, 0), format);
                return new Size((int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height));
            }
        }

        /// <summary>
        /// Draws the text in the colour inside the bounds.
        /// </summary>
        public static void DrawText(Graphics graphics, string text, Font font, Rectangle bounds, TextFormattingInformation textFormat, Color color)
        {
            DrawText(graphics, text, font, bounds, textFormat, color, SystemBrushes.WindowText);
        }

        /// <summary>
        /// Draws the text in the colour inside the bounds; the brush is used when the colour is
        /// empty.
        /// </summary>
        public static void DrawText(Graphics graphics, string text, Font font, Rectangle bounds, TextFormattingInformation textFormat, Color color, Brush brush)
        {
            using (StringFormat format = textFormat.CreateStringFormat())
            {
                if (color.IsEmpty)
                {
                    graphics.DrawString(text, font, brush, bounds, format);
                }
                else
                {
                    using (SolidBrush colorBrush = new SolidBrush(color))
                    {
                        graphics.DrawString(text, font, colorBrush, bounds, format);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Image helpers for cell drawing.
    /// </summary>
    public static class DrawingMethods
    {
        /// <summary>
        /// Returns a new image: the source tinted towards the highlight colour by the given amount
        /// (0 none, 1 full), transparency kept. The caller disposes it.
        /// </summary>
        public static Image CreateHighlightedImage(Image image, float amount)
        {
            Color tint = SystemColors.Highlight;
            Bitmap result = new Bitmap(image.Width, image.Height);
            using (Graphics graphics = Graphics.FromImage(result))
            {
                graphics.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height));
            }
            for (int y = 0; y < result.Height; y++)
            {
                for (int x = 0; x < result.Width; x++)
                {
                    Color pixel = result.GetPixel(x, y);
                    if (pixel.A == 0)
                        continue;
                    result.SetPixel(x, y, Color.FromArgb(pixel.A,
                        (int)(pixel.R + (tint.R - pixel.R) * amount),
                        (int)(pixel.G + (tint.G - pixel.G) * amount),
                        (int)(pixel.B + (tint.B - pixel.B) * amount)));
                }
            }
            return result;
        }
    }
}
