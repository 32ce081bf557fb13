using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Computers
{
    /// <summary>
    /// Lists the computers waiting for a deployment (those with a policy, or waiting for an
    /// uninstall), all checked, and returns the checked ones in SelectedComputerGuids on OK.
    /// When only computers without a policy wait, the dialog closes at once with Abort.
    /// </summary>
    public class SelectComputersDeployment : System.Windows.Forms.Form
    {
        #region Fields

        private object crmiComputersLock;
        private ESECCrmi.Computers crmiComputers;
        private bool sheduleOperation;
        private string selectedPolicy = "";
        private List<string> selectedComputerGuids = new List<string>();

        #endregion

        #region Constructor

        public SelectComputersDeployment()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        public object CrmiComputersLock { set { crmiComputersLock = value; } }
        public ESECCrmi.Computers CrmiComputers { set { crmiComputers = value; } }

        /// <summary>
        /// True when the selected computers are scheduled, false when they are deployed now.
        /// </summary>
        public bool SheduleOperation { set { sheduleOperation = value; } }

        /// <summary>
        /// The guid of the policy whose computers are listed, "" for all policies.
        /// </summary>
        public string SelectedPolicy { set { selectedPolicy = value ?? ""; } }

        /// <summary>
        /// The guids of the computers checked when OK was pressed.
        /// </summary>
        public List<string> SelectedComputerGuids { get { return selectedComputerGuids; } }

        #endregion

        #region Event Handlers

        /// <summary>
        /// The page shows one instance again and again, so the list is read each time it is shown.
        /// </summary>
        private void SelectComputersDeployment_VisibleChanged(object sender, EventArgs e)
        {
            if (!this.Visible)
            {
                return;
            }
            this.Text = this.sheduleOperation ? "Schedule deployment" : "Deploy agents";
            this.selectedComputerGuids = new List<string>();
            this.lvComputers.Items.Clear();
            bool withoutPolicy = false;

            lock (this.crmiComputersLock)
            {
                this.crmiComputers.Begin("Computers.SelectComputersDeployment.Load");
                int index = 0;
                ESECCrmi.Computer computer = this.crmiComputers.GetComputerAt(index);
                while (computer != null)
                {
                    bool hasPolicy = !String.IsNullOrEmpty(computer.PolicyGuid);
                    if (computer.PendingDeployment &&
                        (this.selectedPolicy == "" || String.Compare(computer.PolicyGuid, this.selectedPolicy, true) == 0))
                    {
                        if (hasPolicy || computer.DeploymentType == (int)ESECCrmi.DeploymentType.dtUninstall)
                        {
                            ListViewItem item = new ListViewItem(computer.ComputerName);
                            item.SubItems.Add(computer.ScheduleDeployment != 0 ? DateTime.FromOADate(computer.ScheduleDeployment).ToString() : "");
                            item.Tag = computer.ComputerGuid;
                            item.Checked = true;
                            this.lvComputers.Items.Add(item);
                        }
                        else
                        {
                            withoutPolicy = true;
                        }
                    }
                    computer = this.crmiComputers.GetComputerAt(++index);
                }
                this.crmiComputers.Cancel();
            }

            this.lvComputers_ItemChecked(null, null);
            if (withoutPolicy && this.lvComputers.Items.Count == 0)
            {
                this.BeginInvoke(new MethodInvoker(this.AbortWithoutPolicy));
            }
        }

        private void AbortWithoutPolicy()
        {
            this.DialogResult = DialogResult.Abort;
        }

        private void lvComputers_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            this.btnOK.Enabled = this.lvComputers.CheckedItems.Count > 0;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in this.lvComputers.CheckedItems)
            {
                this.selectedComputerGuids.Add((string)item.Tag);
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #endregion

        #region Windows Form Designer generated code

        private System.Windows.Forms.Label lblComputers;
        private System.Windows.Forms.ListView lvComputers;
        private System.Windows.Forms.ColumnHeader columnComputer;
        private System.Windows.Forms.ColumnHeader columnScheduled;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        private void InitializeComponent()
        {
            this.lblComputers = new System.Windows.Forms.Label();
            this.lvComputers = new System.Windows.Forms.ListView();
            this.columnComputer = new System.Windows.Forms.ColumnHeader();
            this.columnScheduled = new System.Windows.Forms.ColumnHeader();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblComputers
            // 
            this.lblComputers.AutoSize = true;
            this.lblComputers.Location = new System.Drawing.Point(12, 12);
            this.lblComputers.Name = "lblComputers";
            this.lblComputers.Text = "Computers waiting for the deployment of the agent:";
            // 
            // lvComputers
            // 
            this.lvComputers.CheckBoxes = true;
            this.lvComputers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnComputer,
            this.columnScheduled});
            this.lvComputers.FullRowSelect = true;
            this.lvComputers.Location = new System.Drawing.Point(12, 32);
            this.lvComputers.Name = "lvComputers";
            this.lvComputers.Size = new System.Drawing.Size(360, 200);
            this.lvComputers.TabIndex = 0;
            this.lvComputers.UseCompatibleStateImageBehavior = false;
            this.lvComputers.View = System.Windows.Forms.View.Details;
            this.lvComputers.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvComputers_ItemChecked);
            // 
            // columnComputer
            // 
            this.columnComputer.Text = "Computer";
            this.columnComputer.Width = 200;
            // 
            // columnScheduled
            // 
            this.columnScheduled.Text = "Scheduled for";
            this.columnScheduled.Width = 150;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(216, 245);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(297, 245);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // SelectComputersDeployment
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 280);
            this.Controls.Add(this.lblComputers);
            this.Controls.Add(this.lvComputers);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectComputersDeployment";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.VisibleChanged += new System.EventHandler(this.SelectComputersDeployment_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
