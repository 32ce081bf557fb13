using System;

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
    public class MoveToPolicy : MoveComputersDialog
    {
        private PolicyActions action;
        private object crmiPoliciesLock;
        private ESECCrmi.Policies crmiPolicies;
        private string currentPolicyName = "";

        public MoveToPolicy(PolicyActions action)
        {
            this.action = action;
            this.lblEntries.Text = "Protect the selected computers with the policy:";
            this.Name = "MoveToPolicy";
            this.Text = "Assign protection policy";
        }

        public object CrmiPoliciesLock { set { crmiPoliciesLock = value; } }
        public ESECCrmi.Policies CrmiPolicies { set { crmiPolicies = value; } }

        /// <summary>
        /// The policy of all the moving computers, "" when they have different ones.
        /// </summary>
        public string CurrentPolicyName { set { currentPolicyName = value ?? ""; } }

        protected override void LoadEntries()
        {
            lock (this.crmiPoliciesLock)
            {
                this.crmiPolicies.Begin();
                bool moveNext = this.crmiPolicies.MoveFirstPolicy();
                while (moveNext)
                {
                    string name = this.crmiPolicies.GetProperty("policyName");
                    AddEntry(name, this.crmiPolicies.GetProperty("policyGUID"), name == this.currentPolicyName);
                    moveNext = this.crmiPolicies.MoveNextPolicy();
                }
                this.crmiPolicies.Cancel();
            }
        }

        protected override void MoveComputer(ESECCrmi.Computer computer, string policyGuid)
        {
            if (this.action != PolicyActions.MoveToPolicy || String.Compare(computer.PolicyGuid, policyGuid, true) == 0)
            {
                return;
            }
            computer.PolicyGuid = policyGuid;
            computer.DeploymentType = (computer.LastDeployment > 0) ? (int)ESECCrmi.DeploymentType.dtUpdate : (int)ESECCrmi.DeploymentType.dtInstall;
            computer.PendingDeployment = true;
        }
    }
}
