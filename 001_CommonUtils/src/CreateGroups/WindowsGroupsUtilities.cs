using System.Windows.Forms;

using ESECCrmi;

namespace CreateGroups
{
    /// <summary>
    /// Creates the Windows user groups of one protection policy through the GroupsGeneration dialog.
    /// </summary>
    public static class WindowsGroupsUtilities
    {
        /// <returns>OK when the groups were created and added to the policy.</returns>
        public static DialogResult GenerateWindowsGroups(IWin32Window owner, string policyName)
        {
            using (GroupsGeneration dlg = new GroupsGeneration())
            {
                dlg.DefaultPolicies = new string[] { policyName };
                dlg.Policies = new Policies();
                dlg.StartedFromQuickStartWizard = false;
                return dlg.ShowDialog(owner);
            }
        }
    }
}
