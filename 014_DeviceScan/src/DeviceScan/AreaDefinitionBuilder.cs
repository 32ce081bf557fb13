/*
 * Backs a property page that edits one AreaDefinition: a type, taken from the area-type combo
 * index cast to AreaType, an action, and a single param string. On Load the stored param is parsed
 * into the domain box, the from/to boxes or the computer list, and SaveData rebuilds the param in
 * the same format, so the two paths must stay in step. Choosing a type shows the one matching
 * panel through SelectControlsPanel. The computer list lives in computersList and is drawn by a
 * virtual list view that asks for each row's text through GetSortedComputer.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Linq;
using CommonUtils.PropertyPage;
using static ESECCrmi.Settings.Scan;
using CommonUtils;
using CommonUtils.Computers;
using System.Reflection;
using ESECCrmi;
using OpCommon.Computers;
using ControlModelingEntities;
using CommonUtils.BrowseComputers;
using System.Collections;
using LandetroLogging;

namespace DeviceScan
{
	public partial class AreaDefinitionBuilder : PropertyPageBase
	{
		private const string domainsXmlFile = "toolcfg_StoredDomains.xml";
		/// <summary>
		/// Keyed by the lower-cased name and holding the name as entered, so duplicates are found
		/// regardless of case while the display keeps the user's casing; SortedList keeps the keys
		/// in ascending order.
		/// </summary>
		private SortedList<string, string> computersList;
		/// <summary>
		/// Only reverses how row indexes map onto computersList; the list itself is never
		/// re-sorted.
		/// </summary>
		private bool sortedAscending;
		private CRMIIni crmiIni;
		public AreaDefinition Definition { get; set; }
		private bool isAddOperation;
		public bool IsAddOperation
		{
			get { return isAddOperation; }
			set
			{
				isAddOperation = value;
				if ( isAddOperation )
				{
					btnApply.Visible = false;
					// Measures the gap between OK and Cancel so the moved buttons keep it. Example
					// with 75-pixel buttons, OK at 100, Cancel at 181, Apply at 262: the gap is 6,
					// so add mode puts OK at 181 and Cancel at 262.
					int buttonsInterval = btnCancel.Left - btnOK.Left - btnOK.Width;
					btnOK.Left = btnApply.Left - btnApply.Width - buttonsInterval;
					btnCancel.Left = btnApply.Left;
				}
				else
				{
					btnApply.Visible = true;
					int buttonsInterval = btnCancel.Left - btnOK.Left - btnOK.Width;
					// Restores three buttons ending at Apply; with the numbers above OK returns to
					// 262 - 150 - 12 = 100 and Cancel to 181.
					btnOK.Left = btnApply.Left - btnApply.Width * 2 - buttonsInterval * 2;
					btnCancel.Left = btnApply.Left - btnApply.Width - buttonsInterval;
				}
			}
		}

		public AreaDefinitionBuilder()
		{
			InitializeComponent();
			computersList = new SortedList<string, string>();
			sortedAscending = true;
			crmiIni = new CRMIIni();
			Definition = new AreaDefinition() { type = AreaType.NotSet };
		}

		private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			SelectControlsPanel();
			IsDirty = true;
		}

		/// <summary>
		/// Hides all three panels first so exactly one, or none for types without a panel, stays
		/// visible afterwards.
		/// </summary>
		private void SelectControlsPanel()
		{
			this.domainPanel.Visible = false;
			this.panelRange.Visible = false;
			panelList.Visible = false;
			int index = comboBoxAreaType.SelectedIndex;
			switch ( index )
			{
				case (int)AreaType.Domain:
					this.domainPanel.Visible = true;
					break;
				case (int)AreaType.IPRange:
					this.panelRange.Visible = true;
					break;
				case (int)AreaType.List:
					// Refreshes the Add button and the default button for whatever text is already
					// in the box.
					edTarget_TextChanged(null, null);
					edTarget.Focus();
					if (sortedAscending)
					{
						lvComputers.Columns[0].ImageIndex = 1;
					}
					else
					{
						lvComputers.Columns[0].ImageIndex = 2;
					}
					// Called with null arguments to bring the Remove button in line with the
					// current selection.
					lvComputers_SelectedIndexChanged(null, null);
					panelList.Visible = true;
					break;
			}
			// The action combo appears only for indexes 1 and above and is reset to its first
			// entry every time the type changes.
			comboBoxAction.Visible = index >= 1;
			if (comboBoxAction.Visible)
				comboBoxAction.SelectedIndex = 0;
		}

		private void AreaDefinitionBuilder_Load(object sender, EventArgs e)
		{
			if (Definition.type == AreaType.NotSet)
			{
				// A new definition starts on index 1; setting the index raises
				// SelectedIndexChanged, which shows the matching panel.
				comboBoxAreaType.SelectedIndex = 1;
				return;
			}

			switch ( Definition.type )
			{
				case AreaType.Domain:
					textBoxDomain.Text = Definition.param;
					break;
				case AreaType.IPRange:
					ParseIPRange(Definition.param);
					break;
				case AreaType.List:
					ParseList(Definition.param);
					break;
			}

			// The type must be set before the action, because changing the type resets the action
			// combo to 0 and would overwrite the stored action.
			comboBoxAreaType.SelectedIndex = (int)Definition.type;
			comboBoxAction.SelectedIndex = (int)Definition.action;
		}

		private void AreaDefinitionBuilder_SaveData(bool isNew, PropertyPageBase sender)
		{
			AreaDefinition definition = new AreaDefinition();
			definition.type = (AreaType)comboBoxAreaType.SelectedIndex;
			definition.action = (AreaAction)comboBoxAction.SelectedIndex;
			switch ( definition.type )
			{
				case AreaType.Domain:
					definition.param = textBoxDomain.Text;
					break;
				case AreaType.IPRange:
					definition.param = textBoxFrom.Text + "-" + textBoxTo.Text;
					break;
				case AreaType.List:
					// Joins the entered names with commas in ascending key order, the format
					// ParseList reads back.
					definition.param = string.Join(",", computersList.Select(item => item.Value));
					break;
			}
			Definition = definition;
		}

		private void AreaDefinitionBuilder_Shown(object sender, EventArgs e)
		{
			// Load fires the TextChanged handlers and so marks the page dirty; this resets it so
			// an unchanged edit is clean, while a new definition stays dirty and can be saved as
			// is.
			IsDirty = IsAddOperation;
			comboBoxAreaType.Focus();
		}

		private void textBoxFrom_TextChanged(object sender, EventArgs e)
		{
			IsDirty = true;
		}

		private void textBoxTo_TextChanged(object sender, EventArgs e)
		{
			IsDirty = true;
		}

		#region Validation
		private void textBoxDomain_TextChanged(object sender, EventArgs e)
		{
			IsDirty = true;
		}

		/// <summary>
		/// Returns false after showing a message and focusing the offending control, so the page
		/// stays open for correction.
		/// </summary>
		private bool AreaDefinitionBuilder_ValidateData()
		{
			AreaType type = (AreaType)comboBoxAreaType.SelectedIndex;
			switch ( type )
			{
				case AreaType.Subnet:
				case AreaType.Workgroup:
					return true;
				case AreaType.Domain:
					return IsValidDomainName();
				case AreaType.IPRange:
					return IsValidIPRange();
				case AreaType.List:
					return IsValidComputersList();
				default:
					return true;
			}
		}

		private bool IsValidComputersList()
		{
			if ( computersList.Count == 0 )
			{
				CommonUtils.MsgBox.Show(Properties.Resources.InvalidComputersList, MessageBoxButtons.OK, MessageBoxIcon.Error);
				edTarget.Focus();
				return false;
			}
			return true;
		}

		private bool IsValidIPRange()
		{
			if ( ScanIPAddress.IsValidIP(textBoxFrom.Text, true) == false )
			{
				CommonUtils.MsgBox.Show(Properties.Resources.InvalidIPAddress, MessageBoxButtons.OK, MessageBoxIcon.Error);
				textBoxFrom.Focus();
				return false;
			}

			if ( ScanIPAddress.IsValidIP(textBoxTo.Text, true) == false )
			{
				CommonUtils.MsgBox.Show(Properties.Resources.InvalidIPAddress, MessageBoxButtons.OK, MessageBoxIcon.Error);
				textBoxTo.Focus();
				return false;
			}
			ScanIPAddress ipFrom = new ScanIPAddress(textBoxFrom.Text);
			ScanIPAddress ipTo = new ScanIPAddress(textBoxTo.Text);
			if ( ipFrom > ipTo )
			{
				CommonUtils.MsgBox.Show(Properties.Resources.InvalidScanRange, MessageBoxButtons.OK, MessageBoxIcon.Error);
				textBoxFrom.Focus();
				return false;
			}
			return true;
		}

		private bool IsValidDomainName()
		{
			if ( textBoxDomain.Text.Length == 0 )
			{
				CommonUtils.MsgBox.Show(Properties.Resources.InvalidDomainName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				textBoxDomain.Focus();
				return false;
			}
			return true;
		}
		#endregion

		private void btnSelectDomain_Click(object sender, EventArgs e)
		{
			SelectDomain dlg = new SelectDomain();
			CRMIIni ini = new CRMIIni();
			// The path is the DataDir property plus the file name joined directly, with no
			// separator added.
			if (File.Exists(ini.GetProperty("DataDir") + domainsXmlFile))
			{
				dlg.BrowsedDomains = Domains.LoadFromFile(ini.GetProperty("DataDir") + domainsXmlFile);
			}
			
			if ( dlg.ShowDialog() == DialogResult.OK )
			{
				textBoxDomain.Text = dlg.SelectedDomain;
				// The browsed domains are stored only when the dialog is confirmed.
				dlg.BrowsedDomains.SaveToFile(ini.GetProperty("DataDir") + domainsXmlFile);
			}
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			if (DeviceScanUtilities.GetItemType(edTarget.Text) == DeviceScanUtilities.ItemType.Computer) 
			{
				string blockText = "";
				int noChanges = 0;
				// An IP address is tried first, then a computer name; the text is validated as
				// typed but trimmed before it is added.
				if (DeviceScanUtilities.IsValidIP(edTarget.Text, out blockText, out noChanges, true))
				{
					AddComputer(edTarget.Text.Trim());
					IsDirty = true;
					edTarget.SelectAll();
					edTarget.Focus();
				}
				else if (DeviceScanUtilities.IsValidComputer(edTarget.Text))
				{
					AddComputer(edTarget.Text.Trim());
					IsDirty = true;
					edTarget.SelectAll();
					edTarget.Focus();
				}
				else
				{
					CommonUtils.MsgBox.Show(Properties.Resources.InvalidCompOrIPAddress, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			else
			{
				CommonUtils.MsgBox.Show(Properties.Resources.InvalidCompOrIPAddress, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void AddComputer(string computer)
		{
			// Duplicates are dropped by comparing lower-cased keys, so PC1 and pc1 count as one
			// entry.
			if (computersList.ContainsKey(computer.ToLower()))
				return;

			computersList.Add(computer.ToLower(), computer);
			// In virtual mode the control holds only a count, so the size must follow every change
			// to computersList.
			lvComputers.VirtualListSize = computersList.Count;
			lvComputers.Refresh();
			InteropUtils.CreateHoverSelectionForListView(lvComputers);
            IsDirty = true;
		}

		private void edTarget_TextChanged(object sender, EventArgs e)
		{
			if (edTarget.Text.Length > 0)
			{
				btnAdd.Enabled = true;
				// While text is present, Enter triggers Add instead of OK.
				this.AcceptButton = btnAdd;
			}
			else
			{
				btnAdd.Enabled = false;
				this.AcceptButton = btnOK;
			}
		}

		private void lvComputers_SelectedIndexChanged(object sender, EventArgs e)
		{
			btnRemove.Enabled = lvComputers.SelectedItems.Count > 0;
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			List<string> remove = new List<string>();
			// Names are collected before any removal, since removing shifts how indexes map onto
			// sorted keys.
			for (int i = 0; i < lvComputers.SelectedIndices.Count; i++)
				remove.Add(GetSortedComputer(lvComputers.SelectedIndices[i]));
			for (int i = 0; i < remove.Count; i++)
				computersList.Remove(remove[i].ToLower());
			lvComputers.VirtualListSize = computersList.Count;
			lvComputers.Refresh();
			InteropUtils.CreateHoverSelectionForListView(lvComputers);
			lvComputers_SelectedIndexChanged(null, null);
			IsDirty = true;
		}

		/// <summary>
		/// Maps a display row to a stored name, reversing the order when descending. Example with
		/// keys a, b, c: row 0 gives a ascending and c descending (index 3 - 0 - 1 = 2); a row past
		/// the end gives an empty string.
		/// </summary>
		private string GetSortedComputer(int index)
		{
			if ( computersList.Keys.Count <= index )
			{
				return "";
			}
			else if ( sortedAscending )
			{
				return this.computersList[computersList.Keys[index]];
			}
			else
			{
				return this.computersList[computersList.Keys[computersList.Keys.Count - index - 1]];
			}
		}

		private void btnSelect_Click(object sender, EventArgs e)
		{
			DSelectComputers dlg = new DSelectComputers();
			if ( File.Exists(crmiIni.GetProperty("DataDir") + domainsXmlFile) )
			{
				dlg.Domains = Domains.LoadFromFile(crmiIni.GetProperty("DataDir") + domainsXmlFile);
			}

			if ( dlg.ShowDialog(this) == DialogResult.OK )
			{
				for ( int i = 0; i < dlg.SelectedComputers.Count; i++ )
				{
					if ( !computersList.ContainsKey(dlg.SelectedComputers[i]) )
					{
					    AddComputer(dlg.SelectedComputers[i]);
					}
				}
				
				// The picker's domain list is written back so the next browse can reuse it.
				dlg.Domains.SaveToFile(crmiIni.GetProperty("DataDir") + domainsXmlFile);
				lvComputers_SelectedIndexChanged(null, null);
			}
		}

		private void btnFromDomain_Click(object sender, EventArgs e)
		{
			ObjectPickerUtilities objPik = new ObjectPickerUtilities();
			ComputerData[] devices = objPik.BrowseForComputers(Handle);
			// A null result means the picker was cancelled and nothing changes.
			if ( devices == null ) return ; //if the user has cancelled we just return
			for ( int i = 0; i < devices.Length; i++ )
			{
				if ( !computersList.ContainsKey(devices[i].ComputerName.ToLower()) )
				{
					AddComputer(devices[i].ComputerName);
				}
			}
			lvComputers_SelectedIndexChanged(null, null);
		}

		private void btnImport_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "Text Files (*.txt)|*.txt|All Files (*.*)|*.*";
			// The wait cursor is set before the dialog opens and restored after reading, also when
			// the dialog is cancelled.
			this.Cursor = Cursors.WaitCursor;
			if ( dlg.ShowDialog(this) == DialogResult.OK )
			{
				StreamReader sr = new StreamReader(dlg.FileName);
				string line;
				line = sr.ReadLine();
				while ( line != null )
				{
					// One entry per line: blank lines and text that fails the computer/IP check
					// are skipped, and remaining duplicates are ignored.
					if ( line.Trim() != "" )
					{
						if ( DeviceScanUtilities.TextValidAsComputerIp(line) )
						{
							if ( !computersList.ContainsKey(line.ToLower()) )
							{
								AddComputer(line);
							}
						}
					}
					line = sr.ReadLine();
				}
				sr.Close();
				lvComputers_SelectedIndexChanged(null, null);
			}
			this.Cursor = Cursors.Default;
		}

		private void lvComputers_QueryItemText(int item, int subItem, out string text)
		{
			text = "";
			if ( subItem == 0 )
			{
				text = GetSortedComputer(item);
			}
		}

		private void lvComputers_QueryItemImage(int item, int subItem, out int imageIndex)
		{
			// Only column 0 gets an image, index 0 of globalImages; other columns get none.
			imageIndex = -1;
			if ( subItem == 0 )
			{
				imageIndex = 0;
			}
		}

		private void lvComputers_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			// Each header click flips the order and swaps the header arrow between images 1 and 2;
			// the refresh makes the rows re-query their text.
			sortedAscending = !sortedAscending;
			if ( sortedAscending )
			{
                lvComputers.Columns[0].ImageIndex = 1;
			}
			else
			{
				lvComputers.Columns[0].ImageIndex = 2;
			}
			lvComputers.Refresh();
		}

		private void ParseIPRange(string param)
		{
			string[] list = param.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
			if ( list.Length != 2 )
			{
				LANDETROLog.LogError("Invalid IP range: {0}", param);
				return;
			}
			this.textBoxFrom.Text = list[0];
			this.textBoxTo.Text = list[1];
		}

		private void ParseList(string param)
		{
			// Reads the comma-separated form written by SaveData; entries that fail the
			// computer/IP check are dropped silently.
			string[] list = param.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			foreach ( string computer in list )
			{
				if ( DeviceScanUtilities.TextValidAsComputerIp(computer) )
				{
					if ( !computersList.ContainsKey(computer.ToLower()) )
					{
						AddComputer(computer);
					}
				}
			}
			lvComputers_SelectedIndexChanged(null, null);
		}

		private void comboBoxAction_SelectedIndexChanged(object sender, EventArgs e)
		{
			IsDirty = true;
		}
	}
}
