using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Computers
{
    /// <summary>
    /// Moves the selected computers to the entry chosen in a list (a group, a policy): the entry
    /// is set on each of them inside one change of the computer store.
    /// </summary>
    public abstract class MoveComputersDialog : System.Windows.Forms.Form
    {
        #region Fields

        private List<ComputerRow> movingComputers;
        private object crmiComputersLock;
        private ESECCrmi.Computers crmiComputers;

        // entry guids in the order of the list
        private List<string> guids = new List<string>();

        #endregion

        #region Constructor

        protected MoveComputersDialog()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        public List<ComputerRow> MovingComputers { set { movingComputers = value; } }
        public object CrmiComputersLock { set { crmiComputersLock = value; } }
        public ESECCrmi.Computers CrmiComputers { set { crmiComputers = value; } }

        #endregion

        #region Entries

        /// <summary>
        /// Fills the list through AddEntry.
        /// </summary>
        protected abstract void LoadEntries();

        /// <summary>
        /// Sets the chosen entry on one of the moving computers.
        /// </summary>
        protected abstract void MoveComputer(ESECCrmi.Computer computer, string guid);

        protected void AddEntry(string name, string guid, bool selected)
        {
            this.lbEntries.Items.Add(name);
            this.guids.Add(guid);
            if (selected)
            {
                this.lbEntries.SelectedIndex = this.lbEntries.Items.Count - 1;
            }
        }

        #endregion

        #region Event Handlers

        private void MoveComputersDialog_Load(object sender, EventArgs e)
        {
            this.lbEntries.Items.Clear();
            this.guids.Clear();
            LoadEntries();
            this.lbEntries_SelectedIndexChanged(null, null);
        }

        private void lbEntries_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.btnOK.Enabled = this.lbEntries.SelectedIndex >= 0;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (this.lbEntries.SelectedIndex < 0)
            {
                return;
            }
            string guid = this.guids[this.lbEntries.SelectedIndex];

            lock (this.crmiComputersLock)
            {
                this.crmiComputers.Begin(this.GetType().FullName + ".btnOK_Click");
                foreach (ComputerRow row in this.movingComputers)
                {
                    ESECCrmi.Computer computer = (row == null) ? null : this.crmiComputers.GetComputerByGuid(row.Guid);
                    if (computer != null)
                    {
                        MoveComputer(computer, guid);
                    }
                }
                this.crmiComputers.Commit();
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #endregion

        #region Windows Form Designer generated code

        protected System.Windows.Forms.Label lblEntries;
        private System.Windows.Forms.ListBox lbEntries;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        private void InitializeComponent()
        {
            this.lblEntries = new System.Windows.Forms.Label();
            this.lbEntries = new System.Windows.Forms.ListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblEntries
            // 
            this.lblEntries.AutoSize = true;
            this.lblEntries.Location = new System.Drawing.Point(12, 12);
            this.lblEntries.Name = "lblEntries";
            // 
            // lbEntries
            // 
            this.lbEntries.Location = new System.Drawing.Point(12, 32);
            this.lbEntries.Name = "lbEntries";
            this.lbEntries.Size = new System.Drawing.Size(280, 160);
            this.lbEntries.TabIndex = 0;
            this.lbEntries.SelectedIndexChanged += new System.EventHandler(this.lbEntries_SelectedIndexChanged);
            this.lbEntries.DoubleClick += new System.EventHandler(this.btnOK_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(136, 205);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(217, 205);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // MoveComputersDialog
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(304, 240);
            this.Controls.Add(this.lblEntries);
            this.Controls.Add(this.lbEntries);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.MoveComputersDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
