using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace ProtectionPolicies
{
	/// <summary>
	/// List that always shows checkboxes and offers a context menu to check or uncheck the selected
	/// or all items.
	/// </summary>
	public class ExtListViewWithChecks : ExtListView
	{
		private System.Windows.Forms.ContextMenuStrip contextMenuForChecks;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStripMenuItem checkSelectedToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem uncheckSelectedToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem checkAllToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem uncheckAllToolStripMenuItem;
		/// <summary>
		/// Changed through ItemChecked and recomputed from the items when the menu opens.
		/// </summary>
		private int totalItemsChecked = 0;
		private bool bCheck = true;

		#region Constructor
		public ExtListViewWithChecks()
		{
			InitializeComponent();

			// The base property is set directly because the new CheckBoxes below hides it; its
			// setter only stores the value.
			base.CheckBoxes = true;
		}
		#endregion Constructor

		#region Total Items Checked
		/// <summary>
		/// Helper property to keep track of total items that are currently checked
		/// </summary>
		public int TotalItemsChecked
		{
			get
			{
				return this.totalItemsChecked;
			}
			set
			{
				this.totalItemsChecked = value;

				// Swap...
				this.checkAllToolStripMenuItem.Enabled = !( this.totalItemsChecked == this.Items.Count );
				this.uncheckAllToolStripMenuItem.Enabled = this.totalItemsChecked > 0;
			}
		}
		#endregion Total Items Checked

		#region CheckBoxes
		new public bool CheckBoxes
		{
			get
			{
				return true;	// Always on for now...
			}

			set
			{
				bCheck = value;
			}
		}
		#endregion CheckBoxes

		#region InitializeComponent
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.contextMenuForChecks = new System.Windows.Forms.ContextMenuStrip( this.components );
			this.checkSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.uncheckSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.checkAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.uncheckAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuForChecks.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenuForChecks
			//
			this.contextMenuForChecks.Items.AddRange( new System.Windows.Forms.ToolStripItem[] { this.checkSelectedToolStripMenuItem, this.uncheckSelectedToolStripMenuItem, this.checkAllToolStripMenuItem, this.uncheckAllToolStripMenuItem } );
			this.contextMenuForChecks.Name = "contextMenuEditDevice";
			this.contextMenuForChecks.Size = new System.Drawing.Size( 158, 92 );
			this.contextMenuForChecks.Opening += new System.ComponentModel.CancelEventHandler( this.contextMenuForChecks_Opening );
			// 
			// checkSelectedToolStripMenuItem
			// 
			this.checkSelectedToolStripMenuItem.Name = "checkSelectedToolStripMenuItem";
			this.checkSelectedToolStripMenuItem.Size = new System.Drawing.Size( 157, 22 );
			this.checkSelectedToolStripMenuItem.Text = Properties.Resources.ExtTreeViewWithChecksCheckSelected;
			this.checkSelectedToolStripMenuItem.Click += new System.EventHandler( this.checkSelectedToolStripMenuItem_Click );
			// 
			// uncheckSelectedToolStripMenuItem
			// 
			this.uncheckSelectedToolStripMenuItem.Name = "uncheckSelectedToolStripMenuItem";
			this.uncheckSelectedToolStripMenuItem.Size = new System.Drawing.Size( 157, 22 );
			this.uncheckSelectedToolStripMenuItem.Text = Properties.Resources.ExtTreeViewWithChecksUncheckSelected;
			this.uncheckSelectedToolStripMenuItem.Click += new System.EventHandler( this.uncheckSelectedToolStripMenuItem_Click );
			// 
			// checkAllToolStripMenuItem
			// 
			this.checkAllToolStripMenuItem.Name = "checkAllToolStripMenuItem";
			this.checkAllToolStripMenuItem.Size = new System.Drawing.Size( 157, 22 );
			this.checkAllToolStripMenuItem.Text = Properties.Resources.ExtTreeViewWithChecksCheckAll;
			this.checkAllToolStripMenuItem.Click += new System.EventHandler( this.checkAllToolStripMenuItem_Click );
			// 
			// uncheckAllToolStripMenuItem
			// 
			this.uncheckAllToolStripMenuItem.Name = "uncheckAllToolStripMenuItem";
			this.uncheckAllToolStripMenuItem.Size = new System.Drawing.Size( 157, 22 );
			this.uncheckAllToolStripMenuItem.Text = Properties.Resources.ExtTreeViewWithChecksUncheckAll;
			this.uncheckAllToolStripMenuItem.Click += new System.EventHandler( this.uncheckAllToolStripMenuItem_Click );
			// 
			// this
			// 
			this.ContextMenuStrip = this.contextMenuForChecks;
			this.contextMenuForChecks.ResumeLayout( false );
			this.ResumeLayout( false );

			this.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler( this.extListViewWithChecks_ItemChecked );
		}
		#endregion

		#region checkSelectedToolStripMenuItem_Click
		// Set all selected items as checked
		private void checkSelectedToolStripMenuItem_Click( object sender, EventArgs e )
		{
			for( int i = 0; i < this.SelectedItems.Count; i++ )
			{
				this.SelectedItems[i].Checked = true;
			}
		}
		#endregion

		#region uncheckSelectedToolStripMenuItem_Click
		// Set all selected items as unchecked
		private void uncheckSelectedToolStripMenuItem_Click( object sender, EventArgs e )
		{
			for( int i = 0; i < this.SelectedItems.Count; i++ )
			{
				this.SelectedItems[i].Checked = false;
			}
		}
		#endregion

		#region checkAllToolStripMenuItem_Click
		// Set all items in the list view as checked
		private void checkAllToolStripMenuItem_Click( object sender, EventArgs e )
		{
			for( int i = 0; i < this.Items.Count; i++ )
			{
				this.Items[i].Checked = true;
			}
		}
		#endregion

		#region uncheckAllToolStripMenuItem_Click
		// Set all items in the list view as unchecked
		private void uncheckAllToolStripMenuItem_Click( object sender, EventArgs e )
		{
			for( int i = 0; i < this.Items.Count; i++ )
			{
				this.Items[i].Checked = false;
			}
		}
		#endregion

		#region contextMenuForChecks_Opening
		/// <summary>
		/// contextMenuForChecks_Opening event handler
		/// If no selected items are checked, then disable the "Check Selected" menu option
		/// If no selected items are unchecked, then disable the "Uncheck Selected" menu option
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void contextMenuForChecks_Opening( object sender, CancelEventArgs e )
		{
			// With no selected items both flags stay true and both "Selected" menu items are
			// disabled.
			bool unchecked_ = true;		// Initialize as if ALL Items are not checked
			bool checked_ = true;		// Initialize as if ALL Items are checked

			this.TotalItemsChecked = this.CheckedItems.Count;

			for( int i = 0; i < this.SelectedItems.Count; i++ )
			{
				if( this.SelectedItems[i].Checked )
				{
					unchecked_ = false;	// Found an Item that is checked so "Some" are checked
				}
				else
				{
					checked_ = false;	// Found an Item that is not checked so "Some" are not checked
				}

				if( !unchecked_ && !checked_ )
				{
					break;	// Found both cases so break out asap
				}
			}
			this.checkSelectedToolStripMenuItem.Enabled = !checked_;
			this.uncheckSelectedToolStripMenuItem.Enabled = !unchecked_;
		}
		#endregion

		#region extListViewWithChecks_ItemChecked Event handler
		private void extListViewWithChecks_ItemChecked( object sender, ItemCheckedEventArgs e )
		{
			if( e.Item.Checked )
			{
				// Goes through the property so the Check All and Uncheck All menu items are
				// refreshed on every change.
				TotalItemsChecked += 1;
			}
			else
			{
				TotalItemsChecked -= 1;
			}
		}
		#endregion extListViewWithChecks_ItemChecked Event handler
	}
}
