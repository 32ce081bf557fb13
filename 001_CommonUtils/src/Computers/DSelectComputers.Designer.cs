namespace CommonUtils.Computers
{
	partial class DSelectComputers
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose (bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose ();
			}
			base.Dispose (disposing);
		}

		private void InitializeComponent ()
		{
			this.components = new System.ComponentModel.Container ();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (DSelectComputers));
			this.progressBar = new System.Windows.Forms.ProgressBar ();
			this.label1 = new System.Windows.Forms.Label ();
			this.imageList = new System.Windows.Forms.ImageList (this.components);
			this.cbDomains = new System.Windows.Forms.ComboBox ();
			this.btnSearch = new System.Windows.Forms.Button ();
			this.lvComputers = new System.Windows.Forms.ListView ();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader ();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip (this.components);
			this.checkSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem ();
			this.uncheckSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem ();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator ();
			this.checkAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem ();
			this.uncheckAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem ();
			this.btnCancel = new System.Windows.Forms.Button ();
			this.btnOK = new System.Windows.Forms.Button ();
			this.backgroundWorkerDomains = new System.ComponentModel.BackgroundWorker ();
			this.backgroundWorkerComputers = new System.ComponentModel.BackgroundWorker ();
			this.contextMenuStrip.SuspendLayout ();
			this.SuspendLayout ();
			// 
			// progressBar
			// 
			this.progressBar.AccessibleDescription = null;
			this.progressBar.AccessibleName = null;
			resources.ApplyResources (this.progressBar, "progressBar");
			this.progressBar.BackgroundImage = null;
			this.progressBar.Font = null;
			this.progressBar.MarqueeAnimationSpeed = 50;
			this.progressBar.Name = "progressBar";
			this.progressBar.Step = 20;
			this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			// 
			// label1
			// 
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources (this.label1, "label1");
			this.label1.Font = null;
			this.label1.ImageList = this.imageList;
			this.label1.Name = "label1";
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject ("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName (0, "group16.ico");
			this.imageList.Images.SetKeyName (1, "XP.ico");
			// 
			// cbDomains
			// 
			this.cbDomains.AccessibleDescription = null;
			this.cbDomains.AccessibleName = null;
			resources.ApplyResources (this.cbDomains, "cbDomains");
			this.cbDomains.BackgroundImage = null;
			this.cbDomains.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cbDomains.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDomains.Font = null;
			this.cbDomains.FormattingEnabled = true;
			this.cbDomains.Name = "cbDomains";
			this.cbDomains.DrawItem += new System.Windows.Forms.DrawItemEventHandler (this.cbDomains_DrawItem);
			this.cbDomains.SelectedIndexChanged += new System.EventHandler (this.cbDomains_SelectedIndexChanged);
			// 
			// btnSearch
			// 
			this.btnSearch.AccessibleDescription = null;
			this.btnSearch.AccessibleName = null;
			resources.ApplyResources (this.btnSearch, "btnSearch");
			this.btnSearch.BackgroundImage = null;
			this.btnSearch.Font = null;
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.UseVisualStyleBackColor = true;
			this.btnSearch.Click += new System.EventHandler (this.btnSearch_Click);
			// 
			// lvComputers
			// 
			this.lvComputers.AccessibleDescription = null;
			this.lvComputers.AccessibleName = null;
			resources.ApplyResources (this.lvComputers, "lvComputers");
			this.lvComputers.BackgroundImage = null;
			this.lvComputers.CheckBoxes = true;
			this.lvComputers.Columns.AddRange (new System.Windows.Forms.ColumnHeader[] {
				this.columnHeader1});
			this.lvComputers.ContextMenuStrip = this.contextMenuStrip;
			this.lvComputers.Font = null;
			this.lvComputers.FullRowSelect = true;
			this.lvComputers.Name = "lvComputers";
			this.lvComputers.SmallImageList = this.imageList;
			this.lvComputers.UseCompatibleStateImageBehavior = false;
			this.lvComputers.View = System.Windows.Forms.View.Details;
			this.lvComputers.VirtualMode = true;
			this.lvComputers.KeyDown += new System.Windows.Forms.KeyEventHandler (this.lvComputers_KeyDown);
			this.lvComputers.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler (this.lvComputers_RetrieveVirtualItem);
			this.lvComputers.MouseDown += new System.Windows.Forms.MouseEventHandler (this.lvComputers_MouseDown);
			// 
			// columnHeader1
			// 
			resources.ApplyResources (this.columnHeader1, "columnHeader1");
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.AccessibleDescription = null;
			this.contextMenuStrip.AccessibleName = null;
			resources.ApplyResources (this.contextMenuStrip, "contextMenuStrip");
			this.contextMenuStrip.BackgroundImage = null;
			this.contextMenuStrip.Font = null;
			this.contextMenuStrip.Items.AddRange (new System.Windows.Forms.ToolStripItem[] {
				this.checkSelectedToolStripMenuItem,
				this.uncheckSelectedToolStripMenuItem,
				this.toolStripMenuItem1,
				this.checkAllToolStripMenuItem,
				this.uncheckAllToolStripMenuItem});
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler (this.contextMenuStrip_Opening);
			// 
			// checkSelectedToolStripMenuItem
			// 
			this.checkSelectedToolStripMenuItem.AccessibleDescription = null;
			this.checkSelectedToolStripMenuItem.AccessibleName = null;
			resources.ApplyResources (this.checkSelectedToolStripMenuItem, "checkSelectedToolStripMenuItem");
			this.checkSelectedToolStripMenuItem.BackgroundImage = null;
			this.checkSelectedToolStripMenuItem.Name = "checkSelectedToolStripMenuItem";
			this.checkSelectedToolStripMenuItem.ShortcutKeyDisplayString = null;
			this.checkSelectedToolStripMenuItem.Click += new System.EventHandler (this.checkSelectedToolStripMenuItem_Click);
			// 
			// uncheckSelectedToolStripMenuItem
			// 
			this.uncheckSelectedToolStripMenuItem.AccessibleDescription = null;
			this.uncheckSelectedToolStripMenuItem.AccessibleName = null;
			resources.ApplyResources (this.uncheckSelectedToolStripMenuItem, "uncheckSelectedToolStripMenuItem");
			this.uncheckSelectedToolStripMenuItem.BackgroundImage = null;
			this.uncheckSelectedToolStripMenuItem.Name = "uncheckSelectedToolStripMenuItem";
			this.uncheckSelectedToolStripMenuItem.ShortcutKeyDisplayString = null;
			this.uncheckSelectedToolStripMenuItem.Click += new System.EventHandler (this.uncheckSelectedToolStripMenuItem_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.AccessibleDescription = null;
			this.toolStripMenuItem1.AccessibleName = null;
			resources.ApplyResources (this.toolStripMenuItem1, "toolStripMenuItem1");
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			// 
			// checkAllToolStripMenuItem
			// 
			this.checkAllToolStripMenuItem.AccessibleDescription = null;
			this.checkAllToolStripMenuItem.AccessibleName = null;
			resources.ApplyResources (this.checkAllToolStripMenuItem, "checkAllToolStripMenuItem");
			this.checkAllToolStripMenuItem.BackgroundImage = null;
			this.checkAllToolStripMenuItem.Name = "checkAllToolStripMenuItem";
			this.checkAllToolStripMenuItem.ShortcutKeyDisplayString = null;
			this.checkAllToolStripMenuItem.Click += new System.EventHandler (this.checkAllToolStripMenuItem_Click);
			// 
			// uncheckAllToolStripMenuItem
			// 
			this.uncheckAllToolStripMenuItem.AccessibleDescription = null;
			this.uncheckAllToolStripMenuItem.AccessibleName = null;
			resources.ApplyResources (this.uncheckAllToolStripMenuItem, "uncheckAllToolStripMenuItem");
			this.uncheckAllToolStripMenuItem.BackgroundImage = null;
			this.uncheckAllToolStripMenuItem.Name = "uncheckAllToolStripMenuItem";
			this.uncheckAllToolStripMenuItem.ShortcutKeyDisplayString = null;
			this.uncheckAllToolStripMenuItem.Click += new System.EventHandler (this.uncheckAllToolStripMenuItem_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.AccessibleDescription = null;
			this.btnCancel.AccessibleName = null;
			resources.ApplyResources (this.btnCancel, "btnCancel");
			this.btnCancel.BackgroundImage = null;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = null;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.AccessibleDescription = null;
			this.btnOK.AccessibleName = null;
			resources.ApplyResources (this.btnOK, "btnOK");
			this.btnOK.BackgroundImage = null;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Font = null;
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// backgroundWorkerDomains
			// 
			this.backgroundWorkerDomains.DoWork += new System.ComponentModel.DoWorkEventHandler (this.backgroundWorkerDomains_DoWork);
			this.backgroundWorkerDomains.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler (this.backgroundWorkerDomains_RunWorkerCompleted);
			// 
			// backgroundWorkerComputers
			// 
			this.backgroundWorkerComputers.DoWork += new System.ComponentModel.DoWorkEventHandler (this.backgroundWorkerComputers_DoWork);
			this.backgroundWorkerComputers.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler (this.backgroundWorkerComputers_RunWorkerCompleted);
			// 
			// DSelectComputers
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources (this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add (this.btnOK);
			this.Controls.Add (this.btnCancel);
			this.Controls.Add (this.lvComputers);
			this.Controls.Add (this.btnSearch);
			this.Controls.Add (this.cbDomains);
			this.Controls.Add (this.label1);
			this.Controls.Add (this.progressBar);
			this.DoubleBuffered = true;
			this.Font = null;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DSelectComputers";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler (this.DSelectComputers_Load);
			this.contextMenuStrip.ResumeLayout (false);
			this.ResumeLayout (false);
			this.PerformLayout ();
		}

		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cbDomains;
		private System.Windows.Forms.Button btnSearch;
		private System.Windows.Forms.ListView lvComputers;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ImageList imageList;
		private System.ComponentModel.BackgroundWorker backgroundWorkerDomains;
		private System.ComponentModel.BackgroundWorker backgroundWorkerComputers;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem checkSelectedToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem uncheckSelectedToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem checkAllToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem uncheckAllToolStripMenuItem;
	}
}
