using System;
using System.Drawing;
using System.Windows.Forms;

using OpCommon.Computers;

namespace CommonUtils.BrowseComputers
{
	/// <summary>
	/// SelectDomain is a modal dialog that lets the user choose one domain of the network for a
	/// scan area. The domains browsed earlier are given in BrowsedDomains; the list is refreshed
	/// when it is empty, and the refreshed list is kept in BrowsedDomains for the caller to store.
	/// </summary>
	public class SelectDomain : Form
	{
		private Domains browsedDomains;
		private string selectedDomain = "";

		private Label labelDomains;
		private ListBox listDomains;
		private Button btnOK;
		private Button btnCancel;

		/// <summary>
		/// Constructor.
		/// </summary>
		public SelectDomain()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The domains offered by the dialog; created empty on first access.
		/// </summary>
		public Domains BrowsedDomains
		{
			get
			{
				if (browsedDomains == null)
					browsedDomains = new Domains();
				return browsedDomains;
			}
			set { browsedDomains = value; }
		}

		/// <summary>
		/// The name of the domain chosen when the dialog was closed with OK.
		/// </summary>
		public string SelectedDomain
		{
			get { return selectedDomain; }
		}

		private void SelectDomain_Load(object sender, EventArgs e)
		{
			if (BrowsedDomains.DomainsList.Count == 0)
				BrowsedDomains.Refresh();

			listDomains.Items.Clear();
			foreach (Domain domain in BrowsedDomains.DomainsList)
				listDomains.Items.Add(domain);
			if (listDomains.Items.Count > 0)
				listDomains.SelectedIndex = 0;
			listDomains_SelectedIndexChanged(null, null);
		}

		private void listDomains_SelectedIndexChanged(object sender, EventArgs e)
		{
			btnOK.Enabled = listDomains.SelectedItem != null;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			selectedDomain = ((Domain)listDomains.SelectedItem).Name;
			DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			this.labelDomains = new Label();
			this.listDomains = new ListBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			// 
			// labelDomains
			// 
			this.labelDomains.AutoSize = true;
			this.labelDomains.Location = new Point(9, 9);
			this.labelDomains.Name = "labelDomains";
			this.labelDomains.Text = "Domains:";
			// 
			// listDomains
			// 
			this.listDomains.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.listDomains.IntegralHeight = false;
			this.listDomains.Location = new Point(12, 28);
			this.listDomains.Name = "listDomains";
			this.listDomains.Size = new Size(276, 190);
			this.listDomains.SelectedIndexChanged += new EventHandler(this.listDomains_SelectedIndexChanged);
			this.listDomains.DoubleClick += new EventHandler(this.btnOK_Click);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnOK.Location = new Point(132, 228);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(213, 228);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// SelectDomain
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(300, 263);
			this.Controls.Add(this.labelDomains);
			this.Controls.Add(this.listDomains);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SelectDomain";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Select Domain";
			this.Load += new EventHandler(this.SelectDomain_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
