using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Computers
{
    /// <summary>
    /// What the MoveToPolicy dialog does with the computers.
    /// </summary>
    public enum PolicyActions
    {
        MoveToPolicy
    }

    /// <summary>
    /// Assigns a protection policy to the selected computers. A computer whose policy changes
    /// waits for a deployment: an update where an agent was deployed before, else an install.
    /// </summary>
    public class MoveToPolicy : System.Windows.Forms.Form
    {
        #region Fields

        private PolicyActions action;
        private List<ComputerRow> movingComputers;
        private object crmiComputersLock;
        private ESECCrmi.Computers crmiComputers;
        private object crmiPoliciesLock;
        private ESECCrmi.Policies crmiPolicies;
        private string currentPolicyName = "";

        // policy guids in the order of the list
        private List<string> policyGuids = new List<string>();

        #endregion

        #region Constructor

        public MoveToPolicy(PolicyActions action)
        {
            InitializeComponent();
            this.action = action;
        }

        #endregion

        #region Properties

        public List<ComputerRow> MovingComputers { set { movingComputers = value; } }
        public object CrmiComputersLock { set { crmiComputersLock = value; } }
        public ESECCrmi.Computers CrmiComputers { set { crmiComputers = value; } }
        public object CrmiPoliciesLock { set { crmiPoliciesLock = value; } }
        public ESECCrmi.Policies CrmiPolicies { set { crmiPolicies = value; } }

        /// <summary>
        /// The policy of all the moving computers, "" when they have different ones.
        /// </summary>
        public string CurrentPolicyName { set { currentPolicyName = value ?? ""; } }

        #endregion

        #region Event Handlers

        private void MoveToPolicy_Load(object sender, EventArgs e)
        {
            this.lbPolicies.Items.Clear();
            this.policyGuids.Clear();
            lock (this.crmiPoliciesLock)
            {
                this.crmiPolicies.Begin();
                bool moveNext = this.crmiPolicies.MoveFirstPolicy();
                while (moveNext)
                {
                    string name = this.crmiPolicies.GetProperty("policyName");
                    this.lbPolicies.Items.Add(name);
                    this.policyGuids.Add(this.crmiPolicies.GetProperty("policyGUID"));
                    if (name == this.currentPolicyName)
                    {
                        this.lbPolicies.SelectedIndex = this.lbPolicies.Items.Count - 1;
                    }
                    moveNext = this.crmiPolicies.MoveNextPolicy();
                }
                this.crmiPolicies.Cancel();
            }
            this.lbPolicies_SelectedIndexChanged(null, null);
        }

        private void lbPolicies_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.btnOK.Enabled = this.lbPolicies.SelectedIndex >= 0;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (this.lbPolicies.SelectedIndex < 0 || this.action != PolicyActions.MoveToPolicy)
            {
                return;
            }
            string policyGuid = this.policyGuids[this.lbPolicies.SelectedIndex];

            lock (this.crmiComputersLock)
            {
                this.crmiComputers.Begin("Computers.MoveToPolicy.btnOK_Click");
                foreach (ComputerRow row in this.movingComputers)
                {
                    ESECCrmi.Computer computer = (row == null) ? null : this.crmiComputers.GetComputerByGuid(row.Guid);
                    if (computer == null || String.Compare(computer.PolicyGuid, policyGuid, true) == 0)
                    {
                        continue;
                    }
                    computer.PolicyGuid = policyGuid;
                    computer.DeploymentType = (computer.LastDeployment > 0) ? (int)ESECCrmi.DeploymentType.dtUpdate : (int)ESECCrmi.DeploymentType.dtInstall;
                    computer.PendingDeployment = true;
                }
                this.crmiComputers.Commit();
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #endregion

        #region Windows Form Designer generated code

        private System.Windows.Forms.Label lblPolicies;
        private System.Windows.Forms.ListBox lbPolicies;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        private void InitializeComponent()
        {
            this.lblPolicies = new System.Windows.Forms.Label();
            this.lbPolicies = new System.Windows.Forms.ListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblPolicies
            // 
            this.lblPolicies.AutoSize = true;
            this.lblPolicies.Location = new System.Drawing.Point(12, 12);
            this.lblPolicies.Name = "lblPolicies";
            this.lblPolicies.Text = "Protect the selected computers with the policy:";
            // 
            // lbPolicies
            // 
            this.lbPolicies.Location = new System.Drawing.Point(12, 32);
            this.lbPolicies.Name = "lbPolicies";
            this.lbPolicies.Size = new System.Drawing.Size(280, 160);
            this.lbPolicies.TabIndex = 0;
            this.lbPolicies.SelectedIndexChanged += new System.EventHandler(this.lbPolicies_SelectedIndexChanged);
            this.lbPolicies.DoubleClick += new System.EventHandler(this.btnOK_Click);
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
            // MoveToPolicy
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(304, 240);
            this.Controls.Add(this.lblPolicies);
            this.Controls.Add(this.lbPolicies);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MoveToPolicy";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Assign protection policy";
            this.Load += new System.EventHandler(this.MoveToPolicy_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
