using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace ProtectionPolicies
{
	/// <summary>
	/// State images: 0 unchecked, 1 mixed, 2 checked. A parent's Tag holds the number of its
	/// checked children as an int.
	/// </summary>
	public class TreeStateTreeView : TreeView
	{
		private System.Windows.Forms.ImageList checksIcons;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Set when a click hits a state image, so that click does not also expand or collapse the
		/// node; it stays set until the next node click.
		/// </summary>
		private bool validStateClick = false;
		private bool checkB = false;

		#region Constructor
		public TreeStateTreeView()
		{
			InitializeComponent();
		}
		#endregion Constructor

		#region InitializeComponent
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( TreeStateTreeView ) );
			this.checksIcons = new System.Windows.Forms.ImageList( this.components );
			this.SuspendLayout();
			// 
			// checksIcons
			// 
			this.checksIcons.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "checksIcons.ImageStream" ) ) );
			this.checksIcons.TransparentColor = System.Drawing.Color.Transparent;
			this.checksIcons.Images.SetKeyName( 0, "uncheckedBox.ico" );
			this.checksIcons.Images.SetKeyName( 1, "mixedBox.ico" );
			this.checksIcons.Images.SetKeyName( 2, "checkedBox.ico" );
			this.ResumeLayout( false );

			this.StateImageList = this.checksIcons;
			this.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler( this.treeStateTreeView_BeforeCollapse );
			this.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler( this.treeStateTreeView_BeforeExpand );
			this.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler( this.treeStateTreeView_NodeMouseClick );
		}
		#endregion

		#region CheckBoxes
		new public bool CheckBoxes
		{
			get
			{
				return false;
			}

			set
			{
				this.checkB = value;
			}
		}
		#endregion CheckBoxes

		#region treeStateTreeView_BeforeCollapse, treeStateTreeView_BeforeExpand
		private void treeStateTreeView_BeforeCollapse( object sender, TreeViewCancelEventArgs e )
		{
			if( validStateClick )
			{
				e.Cancel = true;
			}
		}

		private void treeStateTreeView_BeforeExpand( object sender, TreeViewCancelEventArgs e )
		{
			if( validStateClick )
			{
				e.Cancel = true;
			}
		}
		#endregion

		#region UpdateNodeCheckImage
		/// <summary>
		/// Tag must be an int for any node with children, or the cast throws. Example with 3
		/// children: Tag 3 gives image 2, Tag 0 gives 0, Tag 1 gives 1.
		/// </summary>
		public void UpdateNodeCheckImage( TreeNode tn )
		{
			if( tn.Nodes.Count > 0 )
			{
				if( ( int ) tn.Tag == tn.Nodes.Count )
				{
					tn.StateImageIndex = 2;
				}
				else if( ( int ) tn.Tag == 0 )
				{
					tn.StateImageIndex = 0;
				}
				else
				{
					tn.StateImageIndex = 1;
				}
			}
		}
		#endregion

		#region ToggleCheckState
		/// <summary>
		/// Sets Tag to the child count or zero, keeping it in step with the counting done by the
		/// click handler.
		/// </summary>
		public void ToggleCheckState( TreeNode tn, bool check )
		{
			if( tn.Nodes != null && tn.Nodes.Count > 0 )
			{
				tn.StateImageIndex = 0;
				tn.Tag = 0;
				if( check )
				{
					tn.Tag = tn.Nodes.Count;
					tn.StateImageIndex = 2;
					for( int i = 0; i < tn.Nodes.Count; i++ )
					{
						tn.Nodes[i].StateImageIndex = 2;
					}
				}
				else
				{
					for( int i = 0; i < tn.Nodes.Count; i++ )
					{
						tn.Nodes[i].StateImageIndex = 0;
					}
				}
			}
		}
		#endregion

		#region treeViewWithStates_NodeMouseClick
		private void treeStateTreeView_NodeMouseClick( object sender, TreeNodeMouseClickEventArgs e )
		{
			validStateClick = false;

			// see if the click was a valid state image click, if not just get out
			TreeViewHitTestInfo hitInfo = HitTest( new Point( e.X, e.Y ) );
			// A null sender skips the hit test, so a click synthesized from a keypress toggles the
			// selected node.
			if( hitInfo.Location != TreeViewHitTestLocations.StateImage && sender != null )
			{
				return;
			}

			validStateClick = true;

			// process all the clicked (checked) node
			if( e.Node.StateImageIndex == 2 )
			{
				e.Node.StateImageIndex = 0;
			}
			else
			{
				e.Node.StateImageIndex = 2;
			}

			// mainNode, change all children state
			if( e.Node.Parent == null )
			{
				for( int i = 0; i < e.Node.Nodes.Count; i++ )
				{
					e.Node.Nodes[i].StateImageIndex = e.Node.StateImageIndex;
				}
				if( e.Node.StateImageIndex == 0 )
				{
					e.Node.Tag = 0;
				}
				else
				{
					e.Node.Tag = e.Node.Nodes.Count;
				}
			}
			else
			{
				// childNode, set Tags to maintain the state of the Parent node
				// and derived set the state image of the parent node.
				if( e.Node.Parent.Tag != null && e.Node.Parent.Tag is int ) // this is a child of a main node
				{
					if( e.Node.StateImageIndex == 2 )
					{
						// Example: a parent with 3 children and Tag 2 goes to 3 when the last one
						// is checked, and so shows image 2.
						e.Node.Parent.Tag = ( int ) e.Node.Parent.Tag + 1;
					}
					else
					{
						e.Node.Parent.Tag = ( int ) e.Node.Parent.Tag - 1;
					}

					if( (int)e.Node.Parent.Tag == e.Node.Parent.Nodes.Count )
					{
						e.Node.Parent.StateImageIndex = 2;
					}
					else if( ( int ) e.Node.Parent.Tag == 0 )
					{
						e.Node.Parent.StateImageIndex = 0;
					}
					else
					{
						e.Node.Parent.StateImageIndex = 1;
					}
				}
			}
		}
		#endregion

		#region treeViewWithStates_KeyPress
		/// <summary>
		/// This function is an interim measure as a workaround to a bug in the MS KeyPress function.
		/// See http://support.microsoft.com/kb/325238 for details on the MS bug.
		/// This is a workaround for that bug in that it converts a keypress into a mouse click action.
		/// Note that the AfterSelect must return the same selected node as was returned by the MouseClick.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeStateTreeView_KeyPress( object sender, KeyPressEventArgs e )
		{
			if( this.SelectedNode != null && e.KeyChar == ' ' )
			{
				treeStateTreeView_NodeMouseClick( null, new TreeNodeMouseClickEventArgs( this.SelectedNode, MouseButtons.Left, 1, 0, 0 ) );
			}
		}
		#endregion
	}
}
