// Stand-in for DevExpress.Utils.ToolTipController: tool tips of a form's controls and hints shown
// at a screen point, on a WinForms ToolTip. Written from the callers; not the vendor's code.

using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>
    /// Gives controls tool tips (text, title, icon) and shows free hints.
    /// </summary>
    public class ToolTipController : Component
    {
        #region Private Members

        private readonly ToolTip toolTip = new ToolTip();
        private readonly ToolTip hint = new ToolTip();
        private readonly Dictionary<Control, string> titles = new Dictionary<Control, string>();
        private readonly Dictionary<Control, ToolTipIconType> iconTypes = new Dictionary<Control, ToolTipIconType>();
        private IWin32Window hintOwner;

        #endregion

        #region Constructors

        public ToolTipController()
        {
            toolTip.Popup += new PopupEventHandler(toolTip_Popup);
        }

        public ToolTipController(IContainer container)
            : this()
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Whether tool tip texts may hold HTML tags (drawn as plain text here).
        /// </summary>
        public bool AllowHtmlText { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Whether the control's tool tip may hold HTML tags; the texts are drawn as plain text here.
        /// </summary>
        public void SetAllowHtmlText(Control control, DefaultBoolean value)
        {
        }

        /// <summary>
        /// Title of the control's tool tip.
        /// </summary>
        public void SetTitle(Control control, string title)
        {
            titles[control] = title;
        }

        /// <summary>
        /// Text of the control's tool tip; empty removes it.
        /// </summary>
        public void SetToolTip(Control control, string text)
        {
            toolTip.SetToolTip(control, text);
        }

        public void SetToolTipIconType(Control control, ToolTipIconType type)
        {
            iconTypes[control] = type;
        }

        /// <summary>
        /// Shows a hint with the text at a point of the screen.
        /// </summary>
        public void ShowHint(string text, Point screenPoint)
        {
            Form owner = Form.ActiveForm;
            if (owner == null)
            {
                return;
            }
            hintOwner = owner;
            hint.Show(text, owner, owner.PointToClient(screenPoint));
        }

        /// <summary>
        /// Hides the hint shown by ShowHint.
        /// </summary>
        public void HideHint()
        {
            if (hintOwner != null)
            {
                hint.Hide(hintOwner);
                hintOwner = null;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gives the tool tip about to open the title and icon set for its control.
        /// </summary>
        private void toolTip_Popup(object sender, PopupEventArgs e)
        {
            string title;
            ToolTipIconType type;
            toolTip.ToolTipTitle = e.AssociatedControl != null && titles.TryGetValue(e.AssociatedControl, out title) ? title : string.Empty;
            if (e.AssociatedControl == null || !iconTypes.TryGetValue(e.AssociatedControl, out type))
            {
                type = ToolTipIconType.None;
            }
            switch (type)
            {
                case ToolTipIconType.Information:
                case ToolTipIconType.Asterisk:
                    toolTip.ToolTipIcon = ToolTipIcon.Info;
                    break;
                case ToolTipIconType.Warning:
                case ToolTipIconType.Exclamation:
                    toolTip.ToolTipIcon = ToolTipIcon.Warning;
                    break;
                case ToolTipIconType.Error:
                case ToolTipIconType.Hand:
                    toolTip.ToolTipIcon = ToolTipIcon.Error;
                    break;
                default:
                    toolTip.ToolTipIcon = ToolTipIcon.None;
                    break;
            }
        }

        #endregion

        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                toolTip.Dispose();
                hint.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
