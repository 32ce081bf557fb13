/*
 * Loads file-shadowing policy settings from a PolicySettings object into a three-tab dialog:
 * read/write shadowing and the shadow folder, a file-type filter list, and maintenance limits for
 * truncation, folder size and deletion. The Load handler calls LoadShadowing. It reads the
 * "ShadowingUsers" node into a users dictionary, then the "Shadowing" node into the controls, the
 * file-type rows and a sorted index over those rows. Finally it sizes the virtual list view to the
 * row count. The initial user and file-type lists are kept beside the working ones.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using CommonUtils.PropertyPage;
using CommonUtils;

namespace ProtectionPolicies
{
	public class FilesShadowing : System.Windows.Forms.Form
	{
		/// <summary>
		/// Read as a cursor: SelectNode picks a node, and MoveFirstSubNode and MoveNextSubNode step
		/// through its children of one name.
		/// </summary>
		private ESECCrmi.PolicySettings		policySettings;
		/// <summary>
		/// Keyed by user name, so two User sub-nodes with the same name make Add throw.
		/// </summary>
		Dictionary<string, UserRow>			usersDictionary;
		List<string>						initialUsersList;

		/// <summary>
		/// Rows kept in stored order; each row's position is the value held in sortedFileTypesList
		/// and counts toward the list view size.
		/// </summary>
		List<FileTypeRow>					rowsList;
		List<string>						initialFileTypesList;
		List<string>						fileTypesList;
		/// <summary>
		/// The key is the file type followed by the row index in ten digits, and the value is that
		/// index into rowsList.
		/// </summary>
		SortedList<string, int>				sortedFileTypesList;

		System.Windows.Forms.Label			label1;
		CommonUtils.PropertyPage.PropertyPageHeader		propertyPageHeader1;
        PropertyPageHeader propertyPageHeader2;
		System.Windows.Forms.TabPage		tabPageFilter;
		CommonUtils.VirtualListView			lvFileTypes;
		System.Windows.Forms.Button			btnCancel;
		System.Windows.Forms.Button			btnOk;
		Label line1;
		CheckBox chkShadowWrite;
		CheckBox chkShadowRead;
		TabControl tabControl1;
		TabPage tabPageGeneral;
        TextBox edShadowingFolder;
        NoteControl noteControl1;
		ColumnHeader columnHeader1;
		ColumnHeader columnHeader2;
		RadioButton rbShadowOnly;
		RadioButton rbShadowAll;
		Button btnEdit;
		Button btnRemove;
		Button btnAdd;
		private System.Windows.Forms.Button btnApply;
		TabPage tabPageMaintenance;
		PropertyPageHeader propertyPageHeader3;
		Label label2;
		CheckBox chkTruncateFiles;
		NumericUpDown edTruncate;
		ComboBox cbTruncate;
		ComboBox cbDelete;
		NumericUpDown edDelete;
		CheckBox chkDelete;
		ComboBox cbLimit;
		NumericUpDown edLimit;
		CheckBox chkLimit;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;


		/// <summary>
		/// Must be set before the form loads, because FilesShadowing_Load reads it at once.
		/// </summary>
		public ESECCrmi.PolicySettings MyPolicySettings
		{
			get { return policySettings; }
			set { policySettings = value; }
		}


		public FilesShadowing()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			rowsList = new List<FileTypeRow>();
			fileTypesList = new List<string>();

			sortedFileTypesList = new SortedList<string, int>();
			usersDictionary = new Dictionary<string, UserRow>();
			initialUsersList = new List<string>();

			initialFileTypesList = new List<string>();
		}

		private void FilesShadowing_Load(object sender, EventArgs e)
		{
			LoadShadowing();
			btnApply.Enabled = false;
		}

		void LoadShadowing()
		{
			// The two initial lists are not cleared here, so each call appends to them.
			rowsList.Clear();
			fileTypesList.Clear();
			sortedFileTypesList.Clear();
			usersDictionary.Clear();
			
			if (policySettings.SelectNode("ShadowingUsers"))
			{
				if (policySettings.MoveFirstSubNode("User"))
				{
					do			
					{
						UserRow userrow = new UserRow();
						userrow.UserName = policySettings.GetSubNodeProperty("name");
						userrow.Sid = policySettings.GetSubNodeProperty("sid");
                        // Only the exact text "1" marks a group, and any other value, including
                        // empty, does not.
                        userrow.IsGroup = (policySettings.GetSubNodeProperty("isGroup") == "1");
						usersDictionary.Add(userrow.UserName, userrow);
						initialUsersList.Add(userrow.UserName);	// Keep the initial users list to later compare that with the new list

					} while (policySettings.MoveNextSubNode("User"));

				}

			}

			// Load shadowing settings
			if (policySettings.SelectNode("Shadowing"))
			{
				// Only the exact text "true" checks the box, so "True", empty or a missing
				// property leave it unchecked.
				chkShadowRead.Checked = (policySettings.GetNodeProperty("shadowRead") == "true" ? true : false);
				chkShadowWrite.Checked = (policySettings.GetNodeProperty("shadowWrite") == "true" ? true : false);
			    edShadowingFolder.Text = policySettings.GetNodeProperty("shadowFolder");
				// rbShadowOnly shares its container with rbShadowAll, so checking this one clears
				// it. A false value leaves rbShadowOnly at its designer default of checked.
				rbShadowAll.Checked = (policySettings.GetNodeProperty("shadowAll") == "true" ? true : false);


				// Truncate
				chkTruncateFiles.Checked = (policySettings.GetNodeProperty("truncate") == "true" ? true : false);
				// An empty value keeps the control's current value. Non-numeric text makes
				// Convert.ToInt32 throw, and a number above the control's Maximum (1000000 here,
				// 1000000000 for the other two) or below zero makes setting Value throw.
				if (policySettings.GetNodeProperty("truncateSize") != "")
				{
					edTruncate.Value = Convert.ToInt32(policySettings.GetNodeProperty("truncateSize"));
				}
				cbTruncate.Text = policySettings.GetNodeProperty("truncateMetric");

				// Folder limit
				chkLimit.Checked = (policySettings.GetNodeProperty("maxFolder") == "true" ? true : false);
				if (policySettings.GetNodeProperty("maxFolderSize") != "")
				{
					edLimit.Value = Convert.ToInt32(policySettings.GetNodeProperty("maxFolderSize"));
				}
				cbLimit.Text = policySettings.GetNodeProperty("maxFolderSizeMetric");


				// Delete
				chkDelete.Checked = (policySettings.GetNodeProperty("delete") == "true" ? true : false);
				if (policySettings.GetNodeProperty("deleteValue") != "")
				{
					edDelete.Value = Convert.ToInt32(policySettings.GetNodeProperty("deleteValue"));
				}
				cbDelete.Text = policySettings.GetNodeProperty("deleteMetric");

				// Fills in the list of FileTypes and initialized the lists to compare later 
				// to see which items are added, removed etc.
				if (policySettings.MoveFirstSubNode("File"))
				{
					do
					{

						FileTypeRow filetyperow = new FileTypeRow();
						filetyperow.FileType = policySettings.GetSubNodeProperty("type");						
						fileTypesList.Add(filetyperow.FileType);
						initialFileTypesList.Add(filetyperow.FileType);	

						filetyperow.UsersList = new List<string>();

						string	scUsers = policySettings.GetSubNodeProperty("users");
						// "a;b" gives the users "a" and "b". An empty string or a trailing ';'
						// adds an empty entry to UsersList.
						string[]	strUsers = scUsers.Split(";".ToCharArray());
						
						for (int i = 0; i < strUsers.Length; i++)
						{
							filetyperow.UsersList.Add(strUsers[i]);
						}

						// Create a sorted list containing the filetypes of each row as the key
						// and the index of that filetyperow in the rowsList as a value.
						// This makes it faster and/or easier to maintain some since we don't
						// have to find the row itself.
						int index = rowsList.Count;
						rowsList.Add(filetyperow);
						// The index suffix keeps duplicate types from throwing, so ".doc" at index
						// 3 becomes ".doc0000000003". The fixed width keeps ".mp" at 34 and ".mp3"
						// at 4 apart.
						sortedFileTypesList.Add(filetyperow.FileType + index.ToString("D10"), index);
					}
					while (policySettings.MoveNextSubNode("File"));
				}
			}
				
			
			// In virtual mode the view holds no items of its own, only this count.
			lvFileTypes.VirtualListSize = rowsList.Count;
			lvFileTypes.Refresh();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilesShadowing));
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageGeneral = new System.Windows.Forms.TabPage();
            this.noteControl1 = new CommonUtils.PropertyPage.NoteControl();
            this.edShadowingFolder = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.line1 = new System.Windows.Forms.Label();
            this.chkShadowWrite = new System.Windows.Forms.CheckBox();
            this.chkShadowRead = new System.Windows.Forms.CheckBox();
            this.propertyPageHeader2 = new CommonUtils.PropertyPage.PropertyPageHeader();
            this.tabPageFilter = new System.Windows.Forms.TabPage();
            this.lvFileTypes = new CommonUtils.VirtualListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.rbShadowOnly = new System.Windows.Forms.RadioButton();
            this.rbShadowAll = new System.Windows.Forms.RadioButton();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.propertyPageHeader1 = new CommonUtils.PropertyPage.PropertyPageHeader();
            this.tabPageMaintenance = new System.Windows.Forms.TabPage();
            this.cbDelete = new System.Windows.Forms.ComboBox();
            this.edDelete = new System.Windows.Forms.NumericUpDown();
            this.chkDelete = new System.Windows.Forms.CheckBox();
            this.cbLimit = new System.Windows.Forms.ComboBox();
            this.edLimit = new System.Windows.Forms.NumericUpDown();
            this.chkLimit = new System.Windows.Forms.CheckBox();
            this.cbTruncate = new System.Windows.Forms.ComboBox();
            this.edTruncate = new System.Windows.Forms.NumericUpDown();
            this.chkTruncateFiles = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.propertyPageHeader3 = new CommonUtils.PropertyPage.PropertyPageHeader();
            this.tabControl1.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            this.tabPageFilter.SuspendLayout();
            this.tabPageMaintenance.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edDelete)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edTruncate)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.UseVisualStyleBackColor = true;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageGeneral);
            this.tabControl1.Controls.Add(this.tabPageFilter);
            this.tabControl1.Controls.Add(this.tabPageMaintenance);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.Controls.Add(this.noteControl1);
            this.tabPageGeneral.Controls.Add(this.edShadowingFolder);
            this.tabPageGeneral.Controls.Add(this.label1);
            this.tabPageGeneral.Controls.Add(this.line1);
            this.tabPageGeneral.Controls.Add(this.chkShadowWrite);
            this.tabPageGeneral.Controls.Add(this.chkShadowRead);
            this.tabPageGeneral.Controls.Add(this.propertyPageHeader2);
            resources.ApplyResources(this.tabPageGeneral, "tabPageGeneral");
            this.tabPageGeneral.Name = "tabPageGeneral";
            this.tabPageGeneral.UseVisualStyleBackColor = true;
            // 
            // noteControl1
            // 
            this.noteControl1.Image = ((System.Drawing.Image)(resources.GetObject("noteControl1.Image")));
            resources.ApplyResources(this.noteControl1, "noteControl1");
            this.noteControl1.Name = "noteControl1";
            // 
            // edShadowingFolder
            // 
            resources.ApplyResources(this.edShadowingFolder, "edShadowingFolder");
            this.edShadowingFolder.Name = "edShadowingFolder";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // line1
            // 
            resources.ApplyResources(this.line1, "line1");
            this.line1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.line1.Name = "line1";
            // 
            // chkShadowWrite
            // 
            resources.ApplyResources(this.chkShadowWrite, "chkShadowWrite");
            this.chkShadowWrite.Checked = true;
            this.chkShadowWrite.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShadowWrite.Name = "chkShadowWrite";
            this.chkShadowWrite.UseVisualStyleBackColor = true;
            // 
            // chkShadowRead
            // 
            resources.ApplyResources(this.chkShadowRead, "chkShadowRead");
            this.chkShadowRead.Checked = true;
            this.chkShadowRead.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShadowRead.Name = "chkShadowRead";
            this.chkShadowRead.UseVisualStyleBackColor = true;
            // 
            // propertyPageHeader2
            // 
            resources.ApplyResources(this.propertyPageHeader2, "propertyPageHeader2");
            this.propertyPageHeader2.Image = global::ProtectionPolicies.Properties.Resources.dsuiext_4134;
            this.propertyPageHeader2.Name = "propertyPageHeader2";
            this.propertyPageHeader2.TabStop = false;
            // 
            // tabPageFilter
            // 
            this.tabPageFilter.Controls.Add(this.lvFileTypes);
            this.tabPageFilter.Controls.Add(this.rbShadowOnly);
            this.tabPageFilter.Controls.Add(this.rbShadowAll);
            this.tabPageFilter.Controls.Add(this.btnEdit);
            this.tabPageFilter.Controls.Add(this.btnRemove);
            this.tabPageFilter.Controls.Add(this.btnAdd);
            this.tabPageFilter.Controls.Add(this.propertyPageHeader1);
            resources.ApplyResources(this.tabPageFilter, "tabPageFilter");
            this.tabPageFilter.Name = "tabPageFilter";
            this.tabPageFilter.UseVisualStyleBackColor = true;
            // 
            // lvFileTypes
            // 
            this.lvFileTypes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvFileTypes.FullRowSelect = true;
            resources.ApplyResources(this.lvFileTypes, "lvFileTypes");
            this.lvFileTypes.Name = "lvFileTypes";
            this.lvFileTypes.UseCompatibleStateImageBehavior = false;
            this.lvFileTypes.View = System.Windows.Forms.View.Details;
            this.lvFileTypes.VirtualMode = true;
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // rbShadowOnly
            // 
            resources.ApplyResources(this.rbShadowOnly, "rbShadowOnly");
            this.rbShadowOnly.Checked = true;
            this.rbShadowOnly.Name = "rbShadowOnly";
            this.rbShadowOnly.TabStop = true;
            this.rbShadowOnly.UseVisualStyleBackColor = true;
            // 
            // rbShadowAll
            // 
            resources.ApplyResources(this.rbShadowAll, "rbShadowAll");
            this.rbShadowAll.Name = "rbShadowAll";
            this.rbShadowAll.UseVisualStyleBackColor = true;
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.UseVisualStyleBackColor = true;
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            // 
            // propertyPageHeader1
            // 
            resources.ApplyResources(this.propertyPageHeader1, "propertyPageHeader1");
            this.propertyPageHeader1.Image = global::ProtectionPolicies.Properties.Resources.dsuiext_4134;
            this.propertyPageHeader1.Name = "propertyPageHeader1";
            this.propertyPageHeader1.TabStop = false;
            // 
            // tabPageMaintenance
            // 
            this.tabPageMaintenance.Controls.Add(this.cbDelete);
            this.tabPageMaintenance.Controls.Add(this.edDelete);
            this.tabPageMaintenance.Controls.Add(this.chkDelete);
            this.tabPageMaintenance.Controls.Add(this.cbLimit);
            this.tabPageMaintenance.Controls.Add(this.edLimit);
            this.tabPageMaintenance.Controls.Add(this.chkLimit);
            this.tabPageMaintenance.Controls.Add(this.cbTruncate);
            this.tabPageMaintenance.Controls.Add(this.edTruncate);
            this.tabPageMaintenance.Controls.Add(this.chkTruncateFiles);
            this.tabPageMaintenance.Controls.Add(this.label2);
            this.tabPageMaintenance.Controls.Add(this.propertyPageHeader3);
            resources.ApplyResources(this.tabPageMaintenance, "tabPageMaintenance");
            this.tabPageMaintenance.Name = "tabPageMaintenance";
            this.tabPageMaintenance.UseVisualStyleBackColor = true;
            // 
            // cbDelete
            // 
            this.cbDelete.FormattingEnabled = true;
            this.cbDelete.Items.AddRange(new object[] {
            resources.GetString("cbDelete.Items"),
            resources.GetString("cbDelete.Items1")});
            resources.ApplyResources(this.cbDelete, "cbDelete");
            this.cbDelete.Name = "cbDelete";
            // 
            // edDelete
            // 
            resources.ApplyResources(this.edDelete, "edDelete");
            this.edDelete.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.edDelete.Name = "edDelete";
            // 
            // chkDelete
            // 
            resources.ApplyResources(this.chkDelete, "chkDelete");
            this.chkDelete.Name = "chkDelete";
            this.chkDelete.UseVisualStyleBackColor = true;
            // 
            // cbLimit
            // 
            this.cbLimit.FormattingEnabled = true;
            this.cbLimit.Items.AddRange(new object[] {
            resources.GetString("cbLimit.Items"),
            resources.GetString("cbLimit.Items1"),
            resources.GetString("cbLimit.Items2")});
            resources.ApplyResources(this.cbLimit, "cbLimit");
            this.cbLimit.Name = "cbLimit";
            // 
            // edLimit
            // 
            resources.ApplyResources(this.edLimit, "edLimit");
            this.edLimit.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.edLimit.Name = "edLimit";
            // 
            // chkLimit
            // 
            resources.ApplyResources(this.chkLimit, "chkLimit");
            this.chkLimit.Name = "chkLimit";
            this.chkLimit.UseVisualStyleBackColor = true;
            // 
            // cbTruncate
            // 
            this.cbTruncate.FormattingEnabled = true;
            this.cbTruncate.Items.AddRange(new object[] {
            resources.GetString("cbTruncate.Items"),
            resources.GetString("cbTruncate.Items1"),
            resources.GetString("cbTruncate.Items2")});
            resources.ApplyResources(this.cbTruncate, "cbTruncate");
            this.cbTruncate.Name = "cbTruncate";
            // 
            // edTruncate
            // 
            resources.ApplyResources(this.edTruncate, "edTruncate");
            this.edTruncate.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.edTruncate.Name = "edTruncate";
            // 
            // chkTruncateFiles
            // 
            resources.ApplyResources(this.chkTruncateFiles, "chkTruncateFiles");
            this.chkTruncateFiles.Name = "chkTruncateFiles";
            this.chkTruncateFiles.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // propertyPageHeader3
            // 
            resources.ApplyResources(this.propertyPageHeader3, "propertyPageHeader3");
            this.propertyPageHeader3.Image = global::ProtectionPolicies.Properties.Resources.dsuiext_4134;
            this.propertyPageHeader3.Name = "propertyPageHeader3";
            this.propertyPageHeader3.TabStop = false;
            // 
            // FilesShadowing
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FilesShadowing";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FilesShadowing_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPageGeneral.ResumeLayout(false);
            this.tabPageGeneral.PerformLayout();
            this.tabPageFilter.ResumeLayout(false);
            this.tabPageFilter.PerformLayout();
            this.tabPageMaintenance.ResumeLayout(false);
            this.tabPageMaintenance.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edDelete)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edTruncate)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}


}
