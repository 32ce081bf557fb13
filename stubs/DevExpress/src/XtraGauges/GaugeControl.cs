// Stand-in for DevExpress.XtraGauges.Win.GaugeControl and DevExpress.XtraGauges.Win.Base.LabelComponent:
// a control that draws its gauges, and a text placed on a gauge. Written from the callers; not the
// vendor's code.

using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGauges.Base;
using DevExpress.XtraGauges.Core.Base;
using DevExpress.XtraGauges.Core.Drawing;
using DevExpress.XtraGauges.Win.Gauges.Circular;

namespace DevExpress.XtraGauges.Win
{
    /// <summary>
    /// Control showing gauges, each in its Bounds (AutoLayout: each fills the control).
    /// </summary>
    public class GaugeControl : Control
    {
        #region Private Members

        private readonly ElementCollection<IGauge> gauges;

        #endregion

        #region Constructors

        public GaugeControl()
        {
            gauges = new ElementCollection<IGauge>(OnGaugeAdded);
            AutoLayout = true;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        #endregion

        #region Properties

        /// <summary>
        /// True: every gauge is sized to the whole control; false: gauges keep their Bounds.
        /// </summary>
        public bool AutoLayout { get; set; }

        public BorderStyles BorderStyle { get; set; }

        public ElementCollection<IGauge> Gauges
        {
            get { return gauges; }
        }

        #endregion

        #region Protected Methods

        protected override void OnResize(System.EventArgs e)
        {
            if (AutoLayout)
            {
                foreach (IGauge gauge in gauges)
                {
                    gauge.Bounds = ClientRectangle;
                }
            }
            base.OnResize(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (IGauge gauge in gauges)
            {
                CircularGauge circular = gauge as CircularGauge;
                if (circular != null)
                {
                    circular.Draw(e.Graphics, Font);
                }
            }
            if (BorderStyle != BorderStyles.NoBorder)
            {
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            }
        }

        #endregion

        #region Private Methods

        private void OnGaugeAdded(IGauge gauge)
        {
            CircularGauge circular = gauge as CircularGauge;
            if (circular != null)
            {
                circular.Changed = Invalidate;
            }
            Invalidate();
        }

        #endregion
    }
}

namespace DevExpress.XtraGauges.Win.Base
{
    /// <summary>
    /// A text drawn on a gauge, centred on Position within Size (model units).
    /// </summary>
    public class LabelComponent : GaugeElement
    {
        private readonly TextAppearance appearanceText = new TextAppearance();

        public string Text { get; set; }

        public TextAppearance AppearanceText
        {
            get { return appearanceText; }
        }

        public PointF2D Position { get; set; }

        public SizeF Size { get; set; }
    }
}
