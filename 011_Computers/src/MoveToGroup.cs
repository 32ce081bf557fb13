using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Computers
{
    /// <summary>
    /// Moves the selected computers to another group; the first entry, All computers, takes
    /// them out of their group.
    /// </summary>
    public class MoveToGroup : System.Windows.Forms.Form
    {
        #region Fields

        private List<ComputerRow> movingComputers;
        private object crmiComputersLock;
        private ESECCrmi.Computers crmiComputers;
        private string currentGroupName = "";

        // group guids in the order of the list ("" = no group)
        private List<string> groupGuids = new List<string>();

        #endregion

        #region Constructor

        public MoveToGroup()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        public List<ComputerRow> MovingComputers { set { movingComputers = value; } }
        public object CrmiComputersLock { set { crmiComputersLock = value; } }
        public ESECCrmi.Computers CrmiComputers { set { crmiComputers = value; } }

        /// <summary>
        /// The group of all the moving computers, "" when they are in different groups.
        /// </summary>
        public string CurrentGroupName { set { currentGroupName = value ?? ""; } }

        #endregion

        #region Event Handlers

        private void MoveToGroup_Load(object sender, EventArgs e)
        {
            this.lbGroups.Items.Clear();
            this.groupGuids.Clear();
            this.lbGroups.Items.Add(global::Computers.Properties.Resources.AllComputersNodeName);
            this.groupGuids.Add("");

            ESECCrmi.ComputerGroups crmiGroups = new ESECCrmi.ComputerGroups();
            crmiGroups.Begin();
            bool moveNext = crmiGroups.MoveFirstGroup();
            while (moveNext)
            {
                string name = crmiGroups.GetProperty("groupName");
                if (name != "")
                {
                    this.lbGroups.Items.Add(name);
                    this.groupGuids.Add(crmiGroups.GetProperty("groupGUID"));
                    if (name == this.currentGroupName)
                    {
                        this.lbGroups.SelectedIndex = this.lbGroups.Items.Count - 1;
                    }
                }
                moveNext = crmiGroups.MoveNextGroup();
            }
            crmiGroups.Cancel();
            this.lbGroups_SelectedIndexChanged(null, null);
        }

        private void lbGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.btnOK.Enabled = this.lbGroups.SelectedIndex >= 0;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (this.lbGroups.SelectedIndex < 0)
            {
                return;
            }
            string groupGuid = this.groupGuids[this.lbGroups.SelectedIndex];

            lock (this.crmiComputersLock)
            {
                this.crmiComputers.Begin("Computers.MoveToGroup.btnOK_Click");
                foreach (ComputerRow row in this.movingComputers)
                {
                    ESECCrmi.Computer computer = (row == null) ? null : this.crmiComputers.GetComputerByGuid(row.Guid);
                    if (computer != null)
                    {
                        computer.GroupGuid = groupGuid;
                    }
                }
                this.crmiComputers.Commit();
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #endregion

        #region Windows Form Designer generated code

        private System.Windows.Forms.Label lblGroups;
        private System.Windows.Forms.ListBox lbGroups;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        private void InitializeComponent()
        {
            this.lblGroups = new System.Windows.Forms.Label();
            this.lbGroups = new System.Windows.Forms.ListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblGroups
            // 
            this.lblGroups.AutoSize = true;
            this.lblGroups.Location = new System.Drawing.Point(12, 12);
            this.lblGroups.Name = "lblGroups";
            this.lblGroups.Text = "Move the selected computers to:";
            // 
            // lbGroups
            // 
            this.lbGroups.Location = new System.Drawing.Point(12, 32);
            this.lbGroups.Name = "lbGroups";
            this.lbGroups.Size = new System.Drawing.Size(280, 160);
            this.lbGroups.TabIndex = 0;
            this.lbGroups.SelectedIndexChanged += new System.EventHandler(this.lbGroups_SelectedIndexChanged);
            this.lbGroups.DoubleClick += new System.EventHandler(this.btnOK_Click);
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
            // MoveToGroup
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(304, 240);
            this.Controls.Add(this.lblGroups);
            this.Controls.Add(this.lbGroups);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MoveToGroup";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Move to group";
            this.Load += new System.EventHandler(this.MoveToGroup_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
