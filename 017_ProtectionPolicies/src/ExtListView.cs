/*
 * Extends ListView so that Ctrl+A selects every item, by clearing the selection and adding each
 * index from 0 to Items.Count - 1.
 */
using System.Windows.Forms;

namespace ProtectionPolicies
{
	public class ExtListView : ListView
	{
		#region Constructor
		public ExtListView()
		{
			InitializeComponent();
		}
		#endregion Constructor

		#region InitializeComponent
		private void InitializeComponent()
		{
			this.KeyDown += new System.Windows.Forms.KeyEventHandler( extListView_KeyDown );
		}
		#endregion InitializeComponent

		#region Key Event handler
		private void extListView_KeyDown( object sender, KeyEventArgs e )
		{
			// Modifiers must equal Control exactly, so Ctrl+Shift+A does nothing.
			if( ( ( e.Modifiers == Keys.Control ) && ( e.KeyCode == Keys.A ) ) && sender != null )
			{
				// Handling Ctrl+A in ListView
				this.SelectedIndices.Clear();
				for( int i = 0; i < this.Items.Count; i++ )
				{
					this.SelectedIndices.Add( i );
				}
			}
		}
		#endregion Key Event handler
	}
}
