/*
 * A checkbox list view with a context menu to check or uncheck the selected items or all items.
 * TotalItemsChecked moves by one on each ItemChecked event and is reset from CheckedItems whenever
 * the menu opens; its setter enables or disables the Check All and Uncheck All entries. The
 * Opening handler enables the selected-item entries from the check states of the current
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

using DeviceScan;
using DeviceScan.Properties;

namespace DeviceScan
{
    /// <summary>
    /// This represents a extended list view which has also items another column which can contain the
    /// checkbox which is checked or unchecked based on the configuration of the item
    /// </summary>
    public class ExtListViewWithChecks : ExtListView
    {
        private ContextMenuStrip contextMenuForChecks;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// This is an extended list view control which has the support for check type items
        /// </summary>
        public ExtListViewWithChecks()
        {
            InitializeComponent();
            base.CheckBoxes = true;
        }

        // number of items which are checked
        private int totalItemsChecked;
        /// <summary>
        /// Setting the count refreshes the menu: with 5 items and 5 checked, Check All is disabled;
        /// with 0 checked, Uncheck All is disabled.
        /// </summary>
        public int TotalItemsChecked
        {
            get { return this.totalItemsChecked; }
            set
            {
                this.totalItemsChecked = value;

                // disable the check all if all are checked and vice versa for uncheck all
                this.checkAllToolStripMenuItem.Enabled = !(this.totalItemsChecked == this.Items.Count);
                this.uncheckAllToolStripMenuItem.Enabled = this.totalItemsChecked > 0;
            }
        }
        private ToolStripMenuItem checkSelectedToolStripMenuItem;
        private ToolStripMenuItem uncheckSelectedToolStripMenuItem;
        private ToolStripMenuItem checkAllToolStripMenuItem;
        private ToolStripMenuItem uncheckAllToolStripMenuItem;

        
        private bool bCheck = true;
        /// <summary>
        /// Hides the base property: reads always return true, and assignments go to bCheck without
        /// changing base.CheckBoxes.
        /// </summary>
        public new bool CheckBoxes
        {
            get { return true; }
            set { this.bCheck = value; }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuForChecks = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.checkSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uncheckSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uncheckAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuForChecks.SuspendLayout();
            this.SuspendLayout();
            //            
            // contextMenuForChecks         
            //            
            this.contextMenuForChecks.Items.AddRange(new System.Windows.Forms.ToolStripItem[]{this.checkSelectedToolStripMenuItem,
                                                                                              this.uncheckSelectedToolStripMenuItem,
                                                                                              this.checkAllToolStripMenuItem,
                                                                                              this.uncheckAllToolStripMenuItem});
            this.contextMenuForChecks.Name = "contextMenuEditDevice";
            this.contextMenuForChecks.Size = new System.Drawing.Size(158, 92);
            this.contextMenuForChecks.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuForChecks_Opening);
            //            
            // checkSelectedToolStripMenuItem         
            //            
            this.checkSelectedToolStripMenuItem.Name = "checkSelectedToolStripMenuItem";
            this.checkSelectedToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.checkSelectedToolStripMenuItem.Text = Resources.ExtTreeViewWithChecksCheckSelected;
            this.checkSelectedToolStripMenuItem.Click += new System.EventHandler(this.checkSelectedToolStripMenuItem_Click);
            //            
            // uncheckSelectedToolStripMenuItem         
            //            
            this.uncheckSelectedToolStripMenuItem.Name = "uncheckSelectedToolStripMenuItem";
            this.uncheckSelectedToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.uncheckSelectedToolStripMenuItem.Text = Resources.ExtTreeViewWithChecksUncheckSelected;
            this.uncheckSelectedToolStripMenuItem.Click += new System.EventHandler(this.uncheckSelectedToolStripMenuItem_Click);
            //            
            // checkAllToolStripMenuItem         
            //            
            this.checkAllToolStripMenuItem.Name = "checkAllToolStripMenuItem";
            this.checkAllToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.checkAllToolStripMenuItem.Text = Resources.ExtTreeViewWithChecksCheckAll;
            this.checkAllToolStripMenuItem.Click += new System.EventHandler(this.checkAllToolStripMenuItem_Click);
            //            
            // uncheckAllToolStripMenuItem         
            //            
            this.uncheckAllToolStripMenuItem.Name = "uncheckAllToolStripMenuItem";
            this.uncheckAllToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.uncheckAllToolStripMenuItem.Text = Resources.ExtTreeViewWithChecksUncheckAll;
            this.uncheckAllToolStripMenuItem.Click += new System.EventHandler(this.uncheckAllToolStripMenuItem_Click);

            this.ContextMenuStrip = this.contextMenuForChecks;
            this.contextMenuForChecks.ResumeLayout(false);
            this.ResumeLayout(false);

            this.ItemChecked += new ItemCheckedEventHandler(extListViewWithChecks_ItemChecked);
        }

        private void checkSelectedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Each item whose check state changes raises ItemChecked, which adjusts
            // TotalItemsChecked.
            for (int tn = 0; tn < base.SelectedItems.Count; tn++)
            {
                base.SelectedItems[tn].Checked = true;
            }
        }

        private void uncheckSelectedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            for (int tn = 0; tn < base.SelectedItems.Count; tn++)
            {
                base.SelectedItems[tn].Checked = false;
            }
        }

        private void checkAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            for (int tn = 0; tn < this.Items.Count; tn++)
            {
                this.Items[tn].Checked = true;
            }
        }

        private void uncheckAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            for (int tn = 0; tn < base.Items.Count; tn++)
            {
                base.Items[tn].Checked = false;
            }
        }

        private void contextMenuForChecks_Opening(object sender, CancelEventArgs e)
        {
            // Go by the code, not the names: allChecked stays true only while no selected item
            // seen is checked, and allNotChecked only while none is unchecked.
            bool allChecked = true;
            bool allNotChecked = true;

            this.TotalItemsChecked = base.CheckedItems.Count;

            for (int tn = 0; tn < base.SelectedItems.Count; tn++)
            {
                if (SelectedItems[tn].Checked)
                    allChecked = false;
                else
                    allNotChecked = false;

                // Once both flags are false, both selected-item entries will be enabled, so the
                // rest of the selection cannot change the outcome.
                if (!(allChecked || allNotChecked))
                    break;
            }

            // Check Selected is enabled when some selected item is unchecked, and Uncheck Selected
            // when some is checked; with nothing selected both stay disabled.
            this.checkSelectedToolStripMenuItem.Enabled = !allNotChecked;
            this.uncheckSelectedToolStripMenuItem.Enabled = !allChecked;
        }

        private void extListViewWithChecks_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // The count moves by one per event and is recomputed from the items when the menu opens.
            if (e.Item.Checked)
                this.TotalItemsChecked++;
            else
                this.TotalItemsChecked--;

        }
    }
}
