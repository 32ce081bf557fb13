/*
 * Lets the user tick computers from one domain at a time and returns their names through
 * SelectedComputers. On load the domain list is filled at once, or, if still empty, by
 * backgroundWorkerDomains. Choosing a domain copies its Computer objects into the shared computers
 * list and clears their Selected flags. Search refreshes that domain on backgroundWorkerComputers
 * and rebuilds the list when it finishes. The virtual ListView draws each checkbox from
 * Computer.Selected, so mouse, Space and context-menu handlers change that flag, then redraw and
 * call UpdateDialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using System.Threading;

using OpCommon.Computers;
using LandetroAppFramework.UI.ToolStrips;

namespace CommonUtils.Computers
{
	/// <summary>
	/// SelectComputers is a modal dialog that let the user select one or more computer for a list of known domains on the network.
	/// </summary>
	public partial class DSelectComputers : Form
	{
		private Domains domains;
		/// <summary>
		/// Same Computer objects, in the same order, as the selected domain's Computers, so an
		/// index into one also fits the other.
		/// </summary>
		private List<Computer> computers;
		/// <summary>
		/// Captured on the thread that builds the form, so worker threads can copy it.
		/// </summary>
		private CultureInfo mainCultureInfo = Thread.CurrentThread.CurrentUICulture;

		/// <summary>
		/// Constructor
		/// </summary>
		public DSelectComputers ()
		{
			InitializeComponent ();
            contextMenuStrip.Renderer = new ContextMenuStripRenderer ();

			computers = new List<Computer> ();
		}
		/// <summary>
		/// The Domains (list of Computers) to be selected by this dialog
		/// </summary>
        public Domains Domains
		{
			get
            {
				if (domains == null)
					domains = new Domains ();
				return domains;
			}
			set {domains = value;}
		}
		/// <summary>
		/// The list of the computers that has been selected when the user dimisses the dialog
		/// </summary>
		public List<string> SelectedComputers
		{
			get
            {
				// Names come from the list last loaded, in list order; ticks made in an earlier
				// domain were cleared when it was left.
				List<string> selectedComputers = new List<string> ();
				foreach (Computer computer in computers)
					if (computer.Selected)
						selectedComputers.Add (computer.Name);
				return selectedComputers;
			}
		}

		private void DSelectComputers_Load(object sender, EventArgs e)
		{
			AcceptButton = btnOK;
			CancelButton = btnCancel;

			// Reading Domains here also creates the domains field that
			// backgroundWorkerDomains_DoWork uses directly.
			if (Domains.DomainsList.Count == 0)
			{
				// DSelectComputers's Domains were not already loaded
				UseWaitCursor = true;
				backgroundWorkerDomains.RunWorkerAsync ();
			}
			else
            {
				// DSelectComputers's Domains have been already loaded
				FillDomainsList ();
			}
            
			// When the worker is running, no domain is selected yet, so this leaves OK disabled.
			UpdateDialog ();
		}
		private void backgroundWorkerDomains_DoWork(object sender, DoWorkEventArgs e)
		{
            // Gives the worker thread the same UI culture as the form.
            Thread.CurrentThread.CurrentUICulture = (CultureInfo)mainCultureInfo.Clone ();  
			domains.Refresh ();
		}
		private void backgroundWorkerDomains_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Runs on the UI thread, so the combo box can be filled here.
			FillDomainsList ();
			UseWaitCursor = false;
		}
		private void backgroundWorkerComputers_DoWork(object sender, DoWorkEventArgs e)
		{
            Thread.CurrentThread.CurrentUICulture = (CultureInfo)mainCultureInfo.Clone ();  // Thread doesn't inherit UI culture from parent.

			Domain domain = e.Argument as Domain;
			if (domain != null)
			{
				domain.Refresh ();
				e.Result = domain;
			}
		}
		private void backgroundWorkerComputers_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// On an error, or when the argument was not a Domain, the list keeps the zero size set
			// by btnSearch_Click.
			if (e.Error == null && e.Result != null)
			{
				Domain domain = e.Result as Domain;
				UpdateComputersList (domain);
			}
			// OK stays disabled until a tick calls UpdateDialog.
			EnableDialog (true);
			UseWaitCursor = false;
		}
		private void FillDomainsList()
		{
			cbDomains.Items.Clear ();
			string joinedDomain = EnumerateComputers.GetJoinedDomain ();
			foreach (Domain domain in Domains.DomainsList)
			{
				int index = cbDomains.Items.Add (domain);
				// Case-insensitive match; setting SelectedIndex raises
				// cbDomains_SelectedIndexChanged, which loads that domain's computers. If no name
				// matches, nothing is selected and the list stays empty.
				if (String.Compare (domain.Name, joinedDomain, true) == 0)
					cbDomains.SelectedIndex = index;
			}
		}
		private void EnableDialog(bool enable)
		{
			cbDomains.Enabled = enable;
			btnSearch.Enabled = enable;
			lvComputers.Enabled = enable;

			progressBar.Visible = !enable;
			// Set to false in both cases; only UpdateDialog turns OK back on.
			btnOK.Enabled = false;
		}
		private void UpdateDialog()
		{
			// Stays true unless the selected domain has a ticked computer, so OK ends up enabled
			// only when at least one computer is ticked.
			bool enableOK = true;
			if (cbDomains.SelectedIndex != -1)
			{
				Domain domain = cbDomains.Items[cbDomains.SelectedIndex] as Domain;
				foreach (Computer computer in domain.Computers)
					if (computer.Selected)
					{
						enableOK = false;
						break;
					}
			}
			btnOK.Enabled = !enableOK;
		}
		private void UpdateComputersList(Domain domain)
		{
			computers.Clear ();
			foreach (Computer computer in domain.Computers)
			{
				// Every tick is cleared whenever a domain is loaded or searched again.
				computer.Selected = false;
				computers.Add (computer);
			}
			lvComputers.VirtualListSize = computers.Count;
		}
		private void cbDomains_DrawItem(object sender, DrawItemEventArgs e)
		{
			// The text is shifted past the icon plus one pixel; with a 16-pixel image it starts at
			// Left + 17.
			int imageWidth = imageList.ImageSize.Width + 1;
			Rectangle newRect = new Rectangle (e.Bounds.Left+imageWidth, e.Bounds.Top, e.Bounds.Width-imageWidth, e.Bounds.Height);

			e.DrawBackground ();
			e.DrawFocusRectangle ();
			if (e.Index >= 0)
			{
				// Image 0 is the group icon, drawn for every domain entry.
				imageList.Draw (e.Graphics, e.Bounds.Left, e.Bounds.Top, 0);
				e.Graphics.DrawString (cbDomains.Items [e.Index].ToString (), cbDomains.Font, new SolidBrush (e.ForeColor), newRect.Left, newRect.Top+1);
			}
		}
		private void btnSearch_Click(object sender, EventArgs e)
		{
			if (cbDomains.SelectedIndex != -1)
			{
				lvComputers.VirtualListSize = 0;    // To call RetrieveVirtualItem() after search

				Domain domain = cbDomains.Items[cbDomains.SelectedIndex] as Domain;
				backgroundWorkerComputers.RunWorkerAsync (domain);

				EnableDialog (false);
				UseWaitCursor = true;
			}
		}
		private void lvComputers_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
		{
			if (cbDomains.SelectedIndex != -1)
			{
				Domain domain = cbDomains.Items[cbDomains.SelectedIndex] as Domain;

				e.Item = new ListViewItem (domain.Computers[e.ItemIndex].Name);
				e.Item.ImageIndex = 1;  // XP.ico
				// State image 1 draws a ticked box and 0 an empty one; this is the only place the
				// checkbox takes its state from.
				e.Item.StateImageIndex = domain.Computers [e.ItemIndex].Selected ? 1 : 0;
			}
		}
		private void cbDomains_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cbDomains.SelectedIndex != -1)
			{
				Domain domain = cbDomains.Items[cbDomains.SelectedIndex] as Domain;
				UpdateComputersList (domain);

				UpdateDialog ();
			}
		}
		private void lvComputers_MouseDown(object sender, MouseEventArgs e)
		{
			ListViewHitTestInfo hitItem = lvComputers.HitTest (e.X, e.Y);
			// Only clicks on the checkbox toggle a computer; clicks on the name just highlight the
			// row.
			if (hitItem.Location == ListViewHitTestLocations.StateImage)
			{
				Domain domain = cbDomains.Items[cbDomains.SelectedIndex] as Domain;
				domain.Computers[hitItem.Item.Index].Selected = !domain.Computers[hitItem.Item.Index].Selected;
				// Redraws only this row, which asks RetrieveVirtualItem for its new state image.
				lvComputers.RedrawItems (hitItem.Item.Index, hitItem.Item.Index, false);

				UpdateDialog ();
			}
		}
		private void lvComputers_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Space && lvComputers.SelectedIndices.Count > 0)
				SelectComputers (!computers[lvComputers.SelectedIndices[0]].Selected);		// Toggle with first item
		}
		private void SelectComputers(bool select)
		{
			if (lvComputers.SelectedIndices.Count > 0)
			{
				foreach (int index in lvComputers.SelectedIndices)
					computers[index].Selected = select;
				lvComputers.Refresh ();
				UpdateDialog ();
			}
		}
		private void SelectAllComputers(bool select)
		{
			foreach (Computer computer in computers)
				computer.Selected = select;
			lvComputers.Refresh ();
			UpdateDialog ();
		}
		private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			// With an empty list both flags stay true, so Check all and Uncheck all are both
			// disabled.
			bool all_checked = true;
			bool all_unchecked = true;
			foreach (Computer computer in computers)
			{
				if (computer.Selected)
					all_unchecked = false;
				else
					all_checked = false;
			}
			checkAllToolStripMenuItem.Enabled = !all_checked;
			uncheckAllToolStripMenuItem.Enabled = !all_unchecked;

			// Check selected is enabled only when some highlighted row is unticked, and Uncheck
			// selected only when some highlighted row is ticked.
			if (lvComputers.SelectedIndices.Count > 0)
			{
				all_checked = true;
				all_unchecked = true;
				foreach (int index in lvComputers.SelectedIndices)
				{
					if (computers[index].Selected)
						all_unchecked = false;
					else
						all_checked = false;
				}
				checkSelectedToolStripMenuItem.Enabled = !all_checked;
				uncheckSelectedToolStripMenuItem.Enabled = !all_unchecked;
			}
			else
			{
				checkSelectedToolStripMenuItem.Enabled = false;
				uncheckSelectedToolStripMenuItem.Enabled = false;
			}
		}
		private void checkSelectedToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SelectComputers (true);
		}
		private void uncheckSelectedToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SelectComputers (false);
		}
		private void checkAllToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SelectAllComputers (true);
		}
		private void uncheckAllToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SelectAllComputers (false);
		}
	}
}
