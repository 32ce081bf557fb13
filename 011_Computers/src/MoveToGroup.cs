using System;

namespace Computers
{
    /// <summary>
    /// Moves the selected computers to another group; the first entry, All computers, takes
    /// them out of their group.
    /// </summary>
    public class MoveToGroup : MoveComputersDialog
    {
        private string currentGroupName = "";

        public MoveToGroup()
        {
            this.lblEntries.Text = "Move the selected computers to:";
            this.Name = "MoveToGroup";
            this.Text = "Move to group";
        }

        /// <summary>
        /// The group of all the moving computers, "" when they are in different groups.
        /// </summary>
        public string CurrentGroupName { set { currentGroupName = value ?? ""; } }

        protected override void LoadEntries()
        {
            AddEntry(global::Computers.Properties.Resources.AllComputersNodeName, "", false);

            ESECCrmi.ComputerGroups crmiGroups = new ESECCrmi.ComputerGroups();
            crmiGroups.Begin();
            bool moveNext = crmiGroups.MoveFirstGroup();
            while (moveNext)
            {
                string name = crmiGroups.GetProperty("groupName");
                if (name != "")
                {
                    AddEntry(name, crmiGroups.GetProperty("groupGUID"), name == this.currentGroupName);
                }
                moveNext = crmiGroups.MoveNextGroup();
            }
            crmiGroups.Cancel();
        }

        protected override void MoveComputer(ESECCrmi.Computer computer, string groupGuid)
        {
            computer.GroupGuid = groupGuid;
        }
    }
}
