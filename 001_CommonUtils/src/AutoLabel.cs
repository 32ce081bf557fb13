using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace CommonUtils
{
    /// <summary>
    /// Control that display a multiline text and adjust its height automatically, while it retains a specified MaxHeight
    /// </summary>
    public partial class AutoLabel : UserControl
    {
        private string text;
        private int maxHeight;

        /// <summary>
        /// Constructor
        /// </summary>
        public AutoLabel ()
        {
            InitializeComponent ();
            this.TabStop = false;
            Caption = "AutoLabel";
            maxHeight = 30;
        }
        /// <summary>
        /// Text displayed by this control
        /// </summary>
        [Browsable(true)]
        [Localizable(true)]
        public string Caption
        {
            get { return text; }
            set
            {
                text = value;
                // Setting Height raises Resize, which clamps the value to MaxHeight, so the height
                // assigned here is not the final one.
                this.Height = RequiredHeight;
                this.Refresh ();
            }
        }
        /// <summary>
        /// The maximum height of the control
        /// </summary>
        public int MaxHeight
        {
            get { return maxHeight; }
            set
            {
                maxHeight = value;
                this.Refresh ();
            }
        }
        /// <summary>
        /// Returns the required height to display the text
        /// </summary>
        private int RequiredHeight
        {
            get
            {
                using (Graphics G = this.CreateGraphics ())
                {
                    // Measuring at the current width makes the text wrap as it is drawn, so the
                    // height grows with the line count; the float is truncated, e.g. 27.8 becomes
                    // 27.
                    SizeF S = G.MeasureString (Caption, Font, Width);
                    return (int)S.Height;
                }
            }
        }
        /// <summary>
        /// Draw text in this control
        /// </summary>
        private void AutoLabel_Paint (object sender, PaintEventArgs e)
        {
            try
            {
                Rectangle r = new Rectangle (0, 0, Width, Height);  // Rectangle that contains the text
                StringFormat sf = new StringFormat ();
                // When MaxHeight cuts the text off, the last visible part ends with an ellipsis.
                sf.Trimming = StringTrimming.EllipsisCharacter;
                // Draw the text
                e.Graphics.DrawString (Caption, Font, SystemBrushes.WindowText, r, sf);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Control has been resized. Redraw graphics
        /// </summary>
        private void AutoLabel_Resize (object sender, EventArgs e)
        {
            int newHeight = Math.Min (RequiredHeight, MaxHeight);   // Change the height, but retains the MaxHeight limit
            // Assigning a different Height raises Resize again; this check lets that second pass
            // stop once the height settles. E.g. required 45 with MaxHeight 30 gives 30.
            if (newHeight != Height)
                this.Height = newHeight;
            Refresh ();
        }
    }
}
