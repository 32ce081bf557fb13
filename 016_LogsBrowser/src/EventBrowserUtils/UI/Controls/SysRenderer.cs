/*
 * Supplies the renderer NavigationBar assigns to its tool strip on load, drawing square corners
 * instead of rounded ones.
 */
using System.Windows.Forms;

namespace EventBrowserUtils.UI.Controls
{
	internal class SysRenderer : ToolStripProfessionalRenderer
	{
		public SysRenderer()
		{
			RoundedEdges	=	false;
		}
	}
}
