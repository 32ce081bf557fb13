// Stand-in for DevExpress.XtraGauges.Win.Gauges.Linear (LinearScaleComponent and
// LinearScaleStateIndicatorComponent). The callers configure them without adding them to any gauge,
// so they only hold their settings. Written from the callers; not the vendor's code.

using System.Drawing;
using DevExpress.XtraGauges.Core.Base;
using DevExpress.XtraGauges.Core.Drawing;
using DevExpress.XtraGauges.Core.Model;

namespace DevExpress.XtraGauges.Win.Gauges.Linear
{
    /// <summary>
    /// A straight scale from StartPoint to EndPoint.
    /// </summary>
    public class LinearScaleComponent : GaugeElement
    {
        private readonly TextAppearance appearanceTickmarkText = new TextAppearance();
        private readonly ElementCollection<ILabel> labels = new ElementCollection<ILabel>();
        private readonly ScaleTickmark majorTickmark = new ScaleTickmark();
        private readonly ScaleTickmark minorTickmark = new ScaleTickmark();

        public LinearScaleComponent()
        {
            MaxValue = 1F;
            MajorTickCount = 11;
        }

        public TextAppearance AppearanceTickmarkText
        {
            get { return appearanceTickmarkText; }
        }

        public PointF2D StartPoint { get; set; }

        public PointF2D EndPoint { get; set; }

        public ElementCollection<ILabel> Labels
        {
            get { return labels; }
        }

        public int MajorTickCount { get; set; }

        public ScaleTickmark MajorTickmark
        {
            get { return majorTickmark; }
        }

        public int MinorTickCount { get; set; }

        public ScaleTickmark MinorTickmark
        {
            get { return minorTickmark; }
        }

        public float MinValue { get; set; }

        public float MaxValue { get; set; }

        public float Value { get; set; }
    }

    /// <summary>
    /// An indicator showing the state whose interval holds its scale's value.
    /// </summary>
    public class LinearScaleStateIndicatorComponent : GaugeElement
    {
        private readonly ElementCollection<IIndicatorState> states = new ElementCollection<IIndicatorState>();

        public PointF2D Center { get; set; }

        public LinearScaleComponent IndicatorScale { get; set; }

        public SizeF Size { get; set; }

        public ElementCollection<IIndicatorState> States
        {
            get { return states; }
        }
    }
}
