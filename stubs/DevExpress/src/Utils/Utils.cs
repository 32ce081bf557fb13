// Stand-in for DevExpress.Utils (DefaultBoolean, alignments, tool-tip icon type and the appearance
// objects of grid columns and repository items). Written from the callers; not the vendor's code.

using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevExpress.Utils
{
    /// <summary>
    /// Three-state switch: True, False, or the control's own default.
    /// </summary>
    public enum DefaultBoolean
    {
        Default,
        True,
        False
    }

    /// <summary>
    /// Horizontal text alignment.
    /// </summary>
    public enum HorzAlignment
    {
        Default,
        Near,
        Center,
        Far
    }

    /// <summary>
    /// Vertical text alignment.
    /// </summary>
    public enum VertAlignment
    {
        Default,
        Top,
        Center,
        Bottom
    }

    /// <summary>
    /// Icon shown in a tool tip; None shows no icon.
    /// </summary>
    public enum ToolTipIconType
    {
        None,
        Application,
        Asterisk,
        Error,
        Exclamation,
        Hand,
        Information,
        Question,
        Warning
    }

    /// <summary>
    /// Look of a grid column header or of a repository item's cells.
    /// </summary>
    public class AppearanceObject
    {
        #region Private Members

        private readonly AppearanceOptions options = new AppearanceOptions();
        private readonly TextOptions textOptions = new TextOptions();

        #endregion

        #region Properties

        /// <summary>
        /// Gradient direction of the background.
        /// </summary>
        public LinearGradientMode GradientMode { get; set; }

        /// <summary>
        /// Image drawn beside the text.
        /// </summary>
        public Image Image { get; set; }

        /// <summary>
        /// Which of the settings are in force.
        /// </summary>
        public AppearanceOptions Options
        {
            get { return options; }
        }

        /// <summary>
        /// Text alignment, used when Options.UseTextOptions is set.
        /// </summary>
        public TextOptions TextOptions
        {
            get { return textOptions; }
        }

        #endregion
    }

    /// <summary>
    /// Which settings of an AppearanceObject are in force.
    /// </summary>
    public class AppearanceOptions
    {
        public bool UseTextOptions { get; set; }
    }

    /// <summary>
    /// Text alignment of an AppearanceObject.
    /// </summary>
    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }

        public VertAlignment VAlignment { get; set; }
    }
}
