/*
 * Handles the events of a protection-policy page. Through them the user creates, renames and
 * deletes policies in a navigation tree, opens per-policy settings dialogs from task-pad links,
 * sorts and deletes permissions in a users grid and a devices grid, and sees the devices grid's
 * menus change with its selection. The shared `policies` object acts as a cursor on the current
 * policy, and most handlers read `policyGUID` from it to build a fresh `PolicySettings` for a
 * dialog. Whenever a dialog reports `ContentWasChanged`, `obsoleteAllComputers` is called. Grid
 * background workers are stopped before `policySettings` is edited or reloaded and started again
 * afterwards. The refresh flags tell the other view and the sort logic that the data changed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Microsoft.Win32;

using CommonUtils;
using LandetroAppFramework;
using LandetroAppFramework.UI;
using LandetroAppFramework.UI_Controls;

using Divelements.SandGrid;

using ESECCrmi;

using ProtectionPolicies.Properties;

namespace ProtectionPolicies
{
    public partial class ProtectionPoliciesPlugin : PageControl
    {
        /// <summary>
        /// Passes the clicked header's column index to `ReorderUsersGridForColumn`, which keeps the
        /// sort state.
        /// </summary>
        void usersGrid_ColumnHeaderClick(object sender, Divelements.SandGrid.GridColumnEventArgs e)
        {          
            ReorderUsersGridForColumn(e.GridColumn.Index);            
        }

        /// <summary>
        /// Sorts the users grid by a column. A first click on a column, or any click after
        /// `userTreeListChanged` was set, rebuilds every user's `SortedChildData` keys and resets
        /// to ascending. A repeated click on the same column only flips the direction. Columns 1–4
        /// reorder only the child rows through `UserData.AscendingSort` and then refresh. Column 0
        /// rebinds the whole grid and returns early.
        /// </summary>
        void ReorderUsersGridForColumn(int reorderedColumn)
        {
            // Layout is suspended so that header images and binding change in one pass. Each exit
            // path, including the early return in case 0, resumes it.
            usersGrid.SuspendLayout();
            //Unset header image
            if (userDevicesSortColumn >= 0 && userDevicesSortColumn < usersGrid.Columns.Count)
                usersGrid.Columns[userDevicesSortColumn].HeaderImage = null;

            // The arrow is cleared from the previous sort column first. The handled cases and the
            // block after the switch then put it back on the active column.
            switch (reorderedColumn)
            {
                case 0:     //UserName
                    // `userTreeListChanged` forces a rebuild even on the same column, so keys made
                    // from deleted or changed permissions are not reused.
                    if( (userDevicesSortColumn != reorderedColumn) || userTreeListChanged)
                    {
                        // Column 0 tracks its own direction in `usersSortedAscending`. The child
                        // order is still rebuilt by priority and kept ascending.
                        usersSortedAscending = true;
                        UserData.AscendingSort = true;
                        for(int i=0; i < currentUsersData.Count; i++)
                        {
                            UserData ud = currentUsersData[i];
                            if (ud.UserChildData != null)
                            {
                                ud.SortedChildData.Clear();
                                for (int j = 0; j < ud.UserChildData.Count; j++)
                                {
                                    // The priority is the sort key and the child's position `j` in
                                    // `UserChildData` is the stored value, so the sorted list maps
                                    // display order back to the original child entries.
                                    ud.SortedChildData.Add(ud.UserChildData[j].Priority, j);
                                }
                                // Users with null `UserChildData` are skipped and keep whatever
                                // `SortedChildData` they already had.
                                ud.SortedChildData.Sort(SortList);
                            }
                        }
                        // Recording the column makes the next click on it toggle the direction
                        // instead of rebuilding.
                        userDevicesSortColumn = reorderedColumn;
                        userTreeListChanged = false;
                    }
                    else
                    {
                        // Only the column-0 flag flips here. `UserData.AscendingSort` is held at
                        // true, so the child rows under each user keep their ascending priority
                        // order.
                        usersSortedAscending = !usersSortedAscending;
                        UserData.AscendingSort = true;
                    }

                    // Header image 5 marks ascending and image 6 marks descending. The block after
                    // the switch uses the same pairing.
                    if (usersSortedAscending) {
                        //update header image accordingly
                        usersGrid.Columns[0].HeaderImage = globalImages.Images[5];
                    }
                    else {
                        //update header image accordingly
                        usersGrid.Columns[0].HeaderImage = globalImages.Images[6];
                    }
                    // Rebinding to `currentLightweightGridData` rebuilds the rows with `ChildData`
                    // as the child collection. This collapses them, so `ExpandUsersTree` reopens
                    // them. The early return skips the shared header block and the refresh.
                    Divelements.SandGrid.DataUtilities.BindToClassInstances(usersGrid, currentLightweightGridData, typeof(LightweightGridRow), "ChildData");
                    ExpandUsersTree();
                    usersGrid.ResumeLayout();
                    return;
                // Column 1 builds the same priority keys as column 0. On a repeated click it flips
                // `UserData.AscendingSort`, so the child rows reverse. `usersSortedAscending` is
                // left unchanged.
                case 1: //Priority
                    if ((userDevicesSortColumn != reorderedColumn) || userTreeListChanged)
                    {
                        // Switching to a column always starts ascending.
                        UserData.AscendingSort = true;
                        for (int i = 0; i < currentUsersData.Count; i++)
                        {
                            UserData ud = currentUsersData[i];
                            if (ud.UserChildData != null)
                            {
                                ud.SortedChildData.Clear();
                                for (int j = 0; j < ud.UserChildData.Count; j++)
                                {                                    
                                    ud.SortedChildData.Add(ud.UserChildData[j].Priority, j);                                    
                                }
                                ud.SortedChildData.Sort(SortList);
                            }
                        }
                        userDevicesSortColumn = reorderedColumn;
                        userTreeListChanged = false;
                    }
                    else
                        UserData.AscendingSort = !UserData.AscendingSort;
                    // No rebind happens for columns 1–4. The grid is only refreshed below, after
                    // the new keys and direction are set.
                    break;
                // The key puts the read-access text first, so children group by read access.
                // Within a group they group by child-type number, then by description for devices
                // or by id for other types.
                case 2: //Read permissions
                    if ((userDevicesSortColumn != reorderedColumn) || userTreeListChanged)
                    {
                        UserData.AscendingSort = true;
                        for (int i = 0; i < currentUsersData.Count; i++)
                        {
                            UserData ud = currentUsersData[i];
                            if (ud.UserChildData != null)
                            {
                                ud.SortedChildData.Clear();
                                // Every child in this user's list gets a key, and the stored value
                                // is the child's index, as in the priority case.
                                for (int j = 0; j < ud.UserChildData.Count; j++)
                                {
                                    //This takes into account the childtype
                                    string keyAdd = "";
                                    //Devices
                                    if ((int)ud.UserChildData[j].ChildType == (int)UserChildData.ChildDataType.Device)
                                    {
                                        // Devices are ordered by name. For a device described as
                                        // "Scanner", the suffix is "0000" plus the type number
                                        // plus "Scanner".
                                        keyAdd = "0000" + ((int)ud.UserChildData[j].ChildType).ToString() + ud.UserChildData[j].Description;                                        
                                    }
                                    else
                                    {
                                        // Non-device children are ordered by id. A port with
                                        // `ChildId` 12 gives a suffix of "0000" plus its type
                                        // number plus "12". Ids are joined as text.
                                        keyAdd = "0000" + ((int)ud.UserChildData[j].ChildType).ToString() + ud.UserChildData[j].ChildId.ToString();
                                    }
                                    // With the read-access text in front, all children with equal
                                    // read access stay together before the type and name tiebreak
                                    // applies.
                                    string keyForAdding = ud.UserChildData[j].ReadAccess.ToString() + keyAdd;
                                    ud.SortedChildData.Add(keyForAdding, j);
                                }
                                ud.SortedChildData.Sort(SortList);
                            }
                        }
                        userDevicesSortColumn = reorderedColumn;
                        userTreeListChanged = false;
                    }
                    else
                        UserData.AscendingSort = !UserData.AscendingSort;
                    break;
                // The write-permission key puts `HasWriteAccess` before `WriteAccess`. Children
                // first split on whether write access applies at all, then on its value, and then
                // on the same type and name or id suffix.
                case 3: //Write permissions
                    if ((userDevicesSortColumn != reorderedColumn) || userTreeListChanged)
                    {
                        UserData.AscendingSort = true;
                        for (int i = 0; i < currentUsersData.Count; i++)
                        {
                            UserData ud = currentUsersData[i];
                            if (ud.UserChildData != null)
                            {
                                ud.SortedChildData.Clear();
                                for (int j = 0; j < ud.UserChildData.Count; j++)
                                {
                                    //This takes into account the childtype
                                    string keyAdd = "";
                                    //Devices
                                    if ((int)ud.UserChildData[j].ChildType == (int)UserChildData.ChildDataType.Device)
                                    {
                                        keyAdd = "0000" + ((int)ud.UserChildData[j].ChildType).ToString() + ud.UserChildData[j].Description;                                        
                                    }
                                    else
                                    {
                                        keyAdd = "0000" + ((int)ud.UserChildData[j].ChildType).ToString() + ud.UserChildData[j].ChildId.ToString();
                                    }
                                    // Both write fields are converted to text and concatenated
                                    // ahead of the suffix, so the leading field decides the
                                    // grouping first.
                                    string keyForAdding = ud.UserChildData[j].HasWriteAccess.ToString() + ud.UserChildData[j].WriteAccess.ToString() + keyAdd;
                                    ud.SortedChildData.Add(keyForAdding, j);
                                }
                                ud.SortedChildData.Sort(SortList);
                            }
                        }
                        userDevicesSortColumn = reorderedColumn;
                        userTreeListChanged = false;
                    }
                    else
                        UserData.AscendingSort = !UserData.AscendingSort;
                    break;
                // This key is built from `ReadAccess` followed by `WriteAccess`, then the type and
                // name or id suffix, so children group by the read and write pair.
                case 4: //Allow Connect
                    if ((userDevicesSortColumn != reorderedColumn) || userTreeListChanged)
                    {
                        UserData.AscendingSort = true;
                        for (int i = 0; i < currentUsersData.Count; i++)
                        {
                            UserData ud = currentUsersData[i];
                            if (ud.UserChildData != null)
                            {
                                ud.SortedChildData.Clear();
                                for (int j = 0; j < ud.UserChildData.Count; j++)
                                {
                                    //This takes into account the childtype
                                    string keyAdd = "";
                                    //Devices
                                    if ((int)ud.UserChildData[j].ChildType == (int)UserChildData.ChildDataType.Device)
                                    {
                                        keyAdd = "0000" + ((int)ud.UserChildData[j].ChildType).ToString() + ud.UserChildData[j].Description;                                        
                                    }
                                    else
                                    {
                                        keyAdd = "0000" + ((int)ud.UserChildData[j].ChildType).ToString() + ud.UserChildData[j].ChildId.ToString();
                                    }
                                    string keyForAdding = ud.UserChildData[j].ReadAccess.ToString() + ud.UserChildData[j].WriteAccess.ToString() + keyAdd;
                                    ud.SortedChildData.Add(keyForAdding, j);
                                }
                                ud.SortedChildData.Sort(SortList);
                            }
                        }
                        userDevicesSortColumn = reorderedColumn;
                        userTreeListChanged = false;
                    }
                    else
                        UserData.AscendingSort = !UserData.AscendingSort;
                    break;
                // For an unhandled column index, no sort state changes. The block below then
                // restores the arrow on the previous sort column, which was cleared above.
                default:
                    break;
            }

            // The arrow is placed on `userDevicesSortColumn` according to
            // `UserData.AscendingSort`. The bounds check covers a negative or out-of-range stored
            // column.
            if ((reorderedColumn != 0) && (userDevicesSortColumn >= 0 && userDevicesSortColumn < usersGrid.Columns.Count))
            {
                if (UserData.AscendingSort)
                {
                    usersGrid.Columns[userDevicesSortColumn].HeaderImage = globalImages.Images[5];
                }
                else
                {
                    usersGrid.Columns[userDevicesSortColumn].HeaderImage = globalImages.Images[6];
                }
            }
            // The refresh repaints the child rows in their new order without rebinding.
            this.usersGrid.Refresh();
            usersGrid.ResumeLayout();
        }

        /// <summary>
        /// Opens the create-policy dialog on the shared `policies` object and remembers the
        /// currently selected policy name.
        /// </summary>
        private void policyCreateNewPolicy_Click(object sender, EventArgs e)
        {            
            CreateProtectionPolicy frmCPP = new CreateProtectionPolicy();
            frmCPP.Policies = policies;
            // The current name is read before the dialog runs. The cancel path uses it to move the
            // `policies` cursor back to the policy that was selected.
            string currentlySelectedPolicy = policies.GetProperty("policyName");
            frmCPP.CurrentlySelectedPolicy = currentlySelectedPolicy;
            DialogResult dr = frmCPP.ShowDialog(this);
            if (dr == DialogResult.OK)
            {
                // After a successful create, the tree is reloaded. Only top-level nodes are
                // searched for the dialog's `NewPolicyName`. The first match is selected and
                // focused, and if nothing matches the selection is left as is.
                loadProtectionPolicies();
                //Select the new node
                for (int i = 0; i < navPnProtectionPolicies.Nodes.Count; i++)
                {
                    if (navPnProtectionPolicies.Nodes[i].Text == frmCPP.NewPolicyName)
                    {
                        navPnProtectionPolicies.SelectedNode = navPnProtectionPolicies.Nodes[i];
                        navPnProtectionPolicies.Focus();
                        break;
                    }

                }
            }
            else
            {
                //reselect the policies
                policies.MoveToPolicy(currentlySelectedPolicy);
            }
        }        

        /// <summary>
        /// Only top-level policy nodes may be renamed. Editing a child node is cancelled. For a
        /// policy node, the current text is stored so `AfterLabelEdit` can find the policy by its
        /// old name.
        /// </summary>
        private void navPnProtectionPolicies_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (navPnProtectionPolicies.SelectedNode.Parent != null)
            {
                e.CancelEdit = true;
            }
            else
            {
                beforeEditProtectionPolicy = navPnProtectionPolicies.SelectedNode.Text;
            }
        }

        /// <summary>
        /// Checks and applies a policy rename. A null label is treated as a cancelled edit. The new
        /// name is trimmed and compared to the old one. Duplicates and empty names reopen the
        /// editor, and names over 35 characters are cut to 35. The rename is then written, the
        /// header is updated, and the computers module is notified.
        /// </summary>
        private void navPnProtectionPolicies_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {            
            if (e.Label == null)
            {
                e.CancelEdit = true;
                return;
            }
            string newPolicyName = e.Label.Trim();
            // An unchanged name, after trimming, writes nothing and sends no notification.
            if ( beforeEditProtectionPolicy == newPolicyName )
            {
                //No change!
                return;
            }
            // `PolicyNameExists` returns a non-empty string when the name is taken. The edit is
            // cancelled and restarted so the user can type another name.
            if (policies.PolicyNameExists(newPolicyName) != "")
            {
                e.CancelEdit = true;
                MsgBox.Show(Resources.ProtectionPolicyDuplicateName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                navPnProtectionPolicies.SelectedNode.BeginEdit();
                return;
            }
            // The duplicate check runs before this empty check, so a blank name is first looked up
            // as a policy name.
            if (newPolicyName.Trim() == "")
            {
                e.CancelEdit = true;
                navPnProtectionPolicies.SelectedNode.BeginEdit();
                return;
            }
            // A name of 40 characters is cut to its first 35. Cancelling the edit stops the tree
            // from applying the typed label, and the node text is set to the shortened name
            // instead.
            if (newPolicyName.Length > 35)
            {                
                //trim the name
                newPolicyName = newPolicyName.Substring(0, 35);
                e.CancelEdit = true;
                e.Node.Text = newPolicyName;                
            }

            // The rename is made inside a `Begin`/`Commit` pair after moving to the policy by its
            // old name. If the old name is not found, nothing is renamed, but the commit, header
            // update and notification still run.
            policies.Begin();
            if (policies.MoveToPolicy(beforeEditProtectionPolicy))
            {
                policies.SetProperty("policyName", newPolicyName);
            }
            policies.Commit();

            policyHeader.Title = string.Format(Resources.ProtectionPolicyHeaderDescription, newPolicyName);

            // The GUID is read after the move, so when the move succeeded it belongs to the
            // renamed policy. It is sent with the `PolicyRenamed` request to the `idComputers`
            // module.
            string policyGUID = policies.GetProperty("PolicyGUID");
            Framework.SendRequest(ID, "idComputers", "PolicyRenamed", false, new object[] { policyGUID });
        }

        private void renameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The tree is focused first so the label editor opens on the selected node.
            navPnProtectionPolicies.Focus();
            navPnProtectionPolicies.SelectedNode.BeginEdit();
        }

        /// <summary>
        /// Deletes the selected policy, but only when the `idComputers` module reports no computers
        /// assigned to it and the user confirms. The policy is removed by its node text inside
        /// `Begin`/`Commit`, and the tree node is then removed.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //Check if there are assigned computers
            string policyGUID = policies.GetProperty("policyGUID");
            // The reply of `SendRequest` is cast straight to `bool`, so this module must return a
            // boolean for `IsPolicyAssigned`.
            bool policyIsAssigned = (bool)Framework.SendRequest(this.ID, "idComputers", "IsPolicyAssigned", false, new object[] { policyGUID });
            if (policyIsAssigned)
            {
                MsgBox.Show(Resources.ProtectionPolicyNotEmpty, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if (MsgBox.Show(Resources.ProtectionPolicyDeleteConfirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                policies.Begin();
                policies.RemovePolicy(navPnProtectionPolicies.SelectedNode.Text);
                policies.Commit();

                // The previous sibling is taken before the node is removed. After removal it is
                // selected, and for the first policy this value is null.
                TreeNode prev = navPnProtectionPolicies.SelectedNode.PrevNode;
                navPnProtectionPolicies.Nodes.Remove(navPnProtectionPolicies.SelectedNode);
                navPnProtectionPolicies.SelectedNode = prev;
            }
        }

        private void securityAddNewPermission_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Forwards to the add-permissions menu handler with null sender and arguments, so that
            // handler must not depend on either.
            this.addNewPermissionsToolStripMenuItem_Click(null, null);
        }

        private void ProtectionPolicies_Resize(object sender, EventArgs e)
        {
            // The navigation tree is sized between a fixed minimum of 200 and the maximum computed
            // from the remaining panel space.
            navPnProtectionPolicies.AutoResize(this.GetTreeMinSize(), this.GetTreeMaxSize());
        }

        private int GetTreeMaxSize()
        {
            // Example: a control height of 1000 and panels of 150, 120 and 80 give 1000 − 350 − 50
            // = 600, below the 800 cap, so 600 is used. A short window can give a value below the
            // 200 minimum.
            return Math.Min(this.navigationControl.Height - this.commonTasksNavigationPanel.Height - this.actionsNavigationPanel.Height - this.helpNavigationPanel.Height - 50, 800);
        }
        private int GetTreeMinSize()
        {
            return 200;
        }

        private void toolStripMenuItem1_Click(object sender, EventArgs  e)
        {

        }

        /// <summary>
        /// Asks for an MSI save path and builds an agent installer for the current policy. The
        /// default file name joins a fixed prefix with the policy name. The build runs only when
        /// the user confirms a path, and it receives the policy GUID and the chosen path.
        /// </summary>
        private void SetADDeployment()
        {
            SaveFileDialog dlgFile = new SaveFileDialog();
            dlgFile.Filter = "MSI Files (*.msi)|*.msi|All Files (*.*)|*.*";
            dlgFile.FileName = "EndPointSecurityAgent" + policies.GetProperty("policyName");
            DialogResult result = dlgFile.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                Deployment.AgentMSIUpdate.PrepareBuild(policies.GetProperty("policyGUID"), dlgFile.FileName);
            }
        }

        /// <summary>
        /// The whitelist dialog is created once and reused. Its logging object is set only at
        /// creation. Devices and a fresh `PolicySettings` for the current policy's GUID are set
        /// before each showing, so it always edits the selected policy.
        /// </summary>
        private void SetWhiteList()
        {
            if(whiteListDialog == null)
            {
                whiteListDialog = new WhiteListProperty();
                whiteListDialog.PoliciesLogging = policiesLogging;
            }
            whiteListDialog.MyDevices = ProtectionPoliciesPlugin.Devices;
            whiteListDialog.MyPolicySettings = new ESECCrmi.PolicySettings(policies.GetProperty("policyGUID"));
            whiteListDialog.ShowDialog(this);
            // When the dialog reports a change, `obsoleteAllComputers` is called.
            if (whiteListDialog.ContentWasChanged)
            {
                this.obsoleteAllComputers();
            }
        }

        /// <summary>
        /// Works the same way as the whitelist path: a cached dialog, per-call policy settings, and
        /// computers marked obsolete only when content changed.
        /// </summary>
        private void SetBlackList()
        {
            if (blackListDialog == null)
            {
                blackListDialog = new BlackListProperty();
                blackListDialog.PoliciesLogging = policiesLogging;
            }
            blackListDialog.MyDevices = ProtectionPoliciesPlugin.Devices;
            blackListDialog.MyPolicySettings = new ESECCrmi.PolicySettings(policies.GetProperty("policyGUID"));
            blackListDialog.ShowDialog(this);
            if (blackListDialog.ContentWasChanged)
            {
                this.obsoleteAllComputers();
            }
        }

        /// <summary>
        /// Dispatches task-pad links by comparing the link id with enum names. The comparison is
        /// case-sensitive, and an unknown id does nothing.
        /// </summary>
        private void securityTaskPad_LinkClicked(string linkId)
        {
            if (linkId.Equals(SecurityTaskPadActions.SetPermissions.ToString()))
            {
                // Selects the first child node of the selected policy, so that policy node must
                // have at least one child.
                TreeNode sel = navPnProtectionPolicies.SelectedNode.Nodes[0];
                navPnProtectionPolicies.SelectedNode = sel;
            }
            else if (linkId.Equals(SecurityTaskPadActions.DevicesWhitelist.ToString()))
            {
                SetWhiteList();
            }
            else if (linkId.Equals(SecurityTaskPadActions.DevicesBlacklist.ToString()))
            {
                SetBlackList();
            }
            else if (linkId.Equals(SecurityTaskPadActions.PowerUsers.ToString()))
            {
                SetPowerUsers();
            }
            else if (linkId.Equals(SecurityTaskPadActions.Encryption.ToString()))
            {
                SetEncryption();
            }
        }

        /// <summary>
        /// A new encryption dialog is built on each call around the current policy's settings.
        /// </summary>
        private void SetEncryption()
        {
            ESECCrmi.PolicySettings psEnc = new ESECCrmi.PolicySettings(policies.GetProperty("policyGUID"));
            EncryptionProperty encryptionProp = new EncryptionProperty(psEnc);
            encryptionProp.ShowDialog(this);
            if (encryptionProp.ContentWasChanged)
            {
                this.obsoleteAllComputers();
            }
        }

        /// <summary>
        /// After the power-users dialog closes, a visible users view is always rebuilt, whether or
        /// not anything changed. The users-grid worker is stopped before `policySettings` is
        /// reloaded and restarted afterwards, and `userViewsNeedsRefreshing` is set first.
        /// </summary>
        private void SetPowerUsers()
        {
            PowerUsersProperty powerUsersProp = new PowerUsersProperty();
            powerUsersProp.PoliciesLogging = policiesLogging;
            powerUsersProp.MyPolicySettings = new ESECCrmi.PolicySettings(policies.GetProperty("policyGUID"));
            powerUsersProp.ShowDialog(this);
            if (powerUsersProp.ContentWasChanged)
            {
                this.obsoleteAllComputers();
            }
            if (usersDevicesViewEnabled)
            {
                userViewsNeedsRefreshing = true;
                this.StopUsersGridWorker();
                policySettings.Reload();
                this.StartUsersGridWorker();
            }
        }

        /// <summary>
        /// After the controlled-ports dialog, computers are marked obsolete only on a change.
        /// `StartCurrentlyActiveWorker` runs in every case.
        /// </summary>
        private void securityControlledPorts_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ControlledPortsProperty controlledPortsProp = new ControlledPortsProperty();
            controlledPortsProp.MyPolicySettings = new ESECCrmi.PolicySettings(policies.GetProperty("policyGUID"));
            controlledPortsProp.ShowDialog(this);
            if (controlledPortsProp.ContentWasChanged)
            {
                this.obsoleteAllComputers();
            }
            StartCurrentlyActiveWorker();
        }

        /// <summary>
        /// Follows the same pattern for device categories, setting the dialog's `PolicySettings`
        /// property and always restarting the active worker.
        /// </summary>
        private void securityControlledDevices_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ControlledDevCategoriesProperty controlledDevCatProp = new ControlledDevCategoriesProperty();
            controlledDevCatProp.PolicySettings = new ESECCrmi.PolicySettings(policies.GetProperty("policyGUID"));
            controlledDevCatProp.ShowDialog(this);
            if (controlledDevCatProp.ContentWasChanged)
            {
                this.obsoleteAllComputers();
            }
            StartCurrentlyActiveWorker();
        }

        /// <summary>
        /// Unlike the other task pads, link ids here are matched with `OrdinalIgnoreCase`.
        /// </summary>
        private void fileControlTaskPad_LinkClicked(string linkId)
        {
            if (linkId.Equals(FileControlTaskPadActions.FileFilter.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                this.SetFileTypes();
            }
            else if (linkId.Equals(FileControlTaskPadActions.ContentAwareness.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                this.SetContentAwareness();
            }
            else if (linkId.Equals(FileControlTaskPadActions.FileOptions.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                this.SetFileOptions();
            }
        }

        private void SetFileOptions()
        {
            // The `using` block disposes the dialog once the change check has run.
            using (FileOptionsProperty fileOptions = new FileOptionsProperty())
            {
                fileOptions.PolicySettings = new ESECCrmi.PolicySettings(policies.GetProperty("policyGUID"));
                fileOptions.ShowDialog(this);
                if (fileOptions.ContentWasChanged)
                {
                    this.obsoleteAllComputers();
                }
            }
        }

        private void SetContentAwareness()
        {
            using (ContentAwarenessProperty contentAwareness = new ContentAwarenessProperty())
            {
                contentAwareness.PolicySettings = new ESECCrmi.PolicySettings(policies.GetProperty("policyGUID"));
                contentAwareness.ShowDialog(this);
                if (contentAwareness.ContentWasChanged)
                {
                    this.obsoleteAllComputers();
                }
            }
        }

        /// <summary>
        /// The file-type dialog is cached like the whitelist dialog, with its settings replaced on
        /// every call.
        /// </summary>
        private void SetFileTypes()
        {
            if (fileTypeDialog == null)
                fileTypeDialog = new FileTypeFilterProperty();

            fileTypeDialog.MyPolicySettings = new ESECCrmi.PolicySettings(policies.GetProperty("policyGUID"));
            fileTypeDialog.ShowDialog(this);
            if (fileTypeDialog.ContentWasChanged)
            {
                this.obsoleteAllComputers();
            }
        }

        /// <summary>
        /// Logging links are matched case-sensitively against the enum names.
        /// </summary>
        private void loggingTaskPad_LinkClicked(string linkId)
        {
            if (linkId.Equals(LoggingTaskPadActions.LoggingOptions.ToString()))
            {
                SetLoggingOptions();
            }
            else if (linkId.Equals(LoggingTaskPadActions.AlertingSettings.ToString()))
            {
                SetAlertingOptions();
            }
        }

        private void SetAlertingOptions()
        {
            // Both logging dialogs are created anew on each call, and they mark computers obsolete
            // only when their content changed.
            AlertingOptionProperty aOp = new AlertingOptionProperty();
            aOp.MyPolicySettings = new ESECCrmi.PolicySettings(policies.GetProperty("policyGUID"));
            aOp.ShowDialog(this);
            if (aOp.ContentWasChanged)
            {
                this.obsoleteAllComputers();
            }
        }

        private void SetLoggingOptions()
        {
            LoggingOptionsProperty logOp = new LoggingOptionsProperty();
            logOp.MyPolicySettings = new ESECCrmi.PolicySettings(policies.GetProperty("policyGUID"));
            logOp.ShowDialog(this);
            if (logOp.ContentWasChanged)
            {
                this.obsoleteAllComputers();
            }
        }

        private void createNewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            policyCreateNewPolicy_Click(sender, e);
        }

        /// <summary>
        /// Removes one permission for the user at `userCRMIIndex` from a device-view row. If
        /// `MoveToUser` fails, nothing is removed or logged. The row's `ChildType` chooses between
        /// removing a device category by id, a device by GUID, or a port by id, and other types are
        /// ignored. Each removal is logged first with the user's `name` property. The caller saves.
        /// </summary>
        private void DeleteSecurityPermissionDeviceView(int userCRMIIndex, DeviceData deviceData)
        {
           
            if (policySettings.MoveToUser(userCRMIIndex))
            {
                if ((int)deviceData.ChildType == (int)UserChildData.ChildDataType.DeviceCategory)
                {
                    // The user name in the log is read from `policySettings` after the move, so it
                    // names the user whose permission is removed.
                    policiesLogging.AddLog(string.Format(Resources.ActionLogDeletePermissionDevCategory, deviceData.Description, policySettings.GetUserProperty("name")));
                    policySettings.RemoveUserDeviceCategory(deviceData.DevId.ToString());
                }
                else if (deviceData.ChildType == UserChildData.ChildDataType.Device)
                {
                    policiesLogging.AddLog(string.Format(Resources.ActionLogDeletePermissionDevice, deviceData.Description, policySettings.GetUserProperty("name")));
                    policySettings.RemoveUserDevice(deviceData.DevGuid);
                }
                else if (deviceData.ChildType == UserChildData.ChildDataType.Port)
                {
                    policiesLogging.AddLog(string.Format(Resources.ActionLogDeletePermissionPort, deviceData.Description, policySettings.GetUserProperty("name")));
                    policySettings.RemoveUserPort(deviceData.DevId.ToString());
                }
            }
            
        }

        /// <summary>
        /// Works like the device-view removal, but starts from a row in `currentUsersData`. Its
        /// `CRMIIndex` is used to move `policySettings`, and the logged name comes from
        /// `UserData.UserName`. Nothing is saved here.
        /// </summary>
        private void DeleteSecurityPermission(int userIndex, UserChildData userChildData)
        {

            if (policySettings.MoveToUser(currentUsersData[userIndex].CRMIIndex))
            {
                if ((int)userChildData.ChildType == (int)UserChildData.ChildDataType.DeviceCategory)
                {
                    policiesLogging.AddLog(string.Format(Resources.ActionLogDeletePermissionDevCategory, userChildData.Description, currentUsersData[userIndex].UserName));
                    policySettings.RemoveUserDeviceCategory(userChildData.ChildId.ToString());
                }
                else if (userChildData.ChildType == UserChildData.ChildDataType.Device)
                {
                    policiesLogging.AddLog(string.Format(Resources.ActionLogDeletePermissionDevice, userChildData.Description, currentUsersData[userIndex].UserName));
                    policySettings.RemoveUserDevice(userChildData.ChildGuid);
                }
                else if (userChildData.ChildType == UserChildData.ChildDataType.Port)
                {
                    policiesLogging.AddLog(string.Format(Resources.ActionLogDeletePermissionPort, userChildData.Description, currentUsersData[userIndex].UserName));
                    policySettings.RemoveUserPort(userChildData.ChildId.ToString());
                }
            }
            
        }

        /// <summary>
        /// Assumes SelectedElements contains at least one element
        /// </summary>
        private void deleteSelectedPermissionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Deletes every selected permission row in the active view after one confirmation.
            // Each selected element's parent index is mapped to its virtual row. Users left with
            // no device categories, devices or ports are removed. The settings are then saved,
            // computers marked obsolete and the worker restarted. Flags force both views to reload
            // and re-sort.
            if (MsgBox.Show(Resources.SecurityPermissionDeleteConfirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                //do not delete 
                return;
            }

            if (usersDevicesViewEnabled)
            {
                // The users-grid worker is stopped while `policySettings` is edited and only
                // restarted after the save.
                this.StopUsersGridWorker();
                List<string> removeUserNames = new List<string>();
                List<int> changedUserIndexes = new List<int>();
                for (int selectedIndex = 0; selectedIndex < usersGrid.SelectedElements.Count; selectedIndex++)
                {
                    // `ParentElement.Index` gives the user row, which is mapped to its virtual row
                    // index. The child's own index is resolved through the sorted order, so the
                    // deleted permission matches the displayed row.
                    LightweightGridData virtualRow = onGetRealToVirtual(usersGrid.SelectedElements[selectedIndex].ParentElement.Index);
                    UserData userData = currentUsersData[virtualRow.Index];
                    UserChildData userChildData = GetSortedChildData(virtualRow.Index, usersGrid.SelectedElements[selectedIndex].Index);
                    this.DeleteSecurityPermission(virtualRow.Index, userChildData);
                    //store the userindex for resetting the priority
                    changedUserIndexes.Add(virtualRow.Index);
                    
                    // `DeleteSecurityPermission` left `policySettings` positioned on this user, so
                    // the three counts describe that user's remaining permissions. All zero means
                    // the user has none left.
                    if (policySettings.UserDeviceCategoriesNodesCount() == 0 &&
                        policySettings.UserDeviceNodesCount() == 0 &&
                        policySettings.UserPortNodesCount() == 0)
                        removeUserNames.Add(userData.UserName);
                }
                // Users are removed only after the loop, so every selected permission is deleted
                // first.
                for (int i = 0; i < removeUserNames.Count; i++)
                {
                    policiesLogging.AddLog(string.Format(Resources.ActionLogDeleteUser, removeUserNames[i]));
                    policySettings.RemoveUser(removeUserNames[i]);
                }
                policySettings.Save();
                //reset priority for the changed users
                this.resetPriority(changedUserIndexes);
                this.obsoleteAllComputers();
                
                this.StartUsersGridWorker();

                // `userTreeListChanged` makes the next header click rebuild the sort keys rather
                // than toggle the direction, and the device view is marked for refresh.
                deviceViewsNeedsRefreshing = true;
                userTreeListChanged = true;
                devicesTreeListChanged = true;
            }
            else
            {
                // The devices view follows the same steps. Each selected child row gives the
                // owning user's CRMI index and name, and the parent row gives the device. No
                // priority reset is done on this path.
                this.StopDevicesGridWorker();
                List<string> removeUserNames = new List<string>();
                for (int selectedIndex = 0; selectedIndex < devicesGrid.SelectedElements.Count; selectedIndex++)
                {
                    LightweightGridData virtualRow = onGetRealToVirtualAlt(devicesGrid.SelectedElements[selectedIndex].ParentElement.Index);
                    DeviceData deviceData = currentDevicesData[virtualRow.Index];
                    DeviceChildData childData = GetSortedDeviceChildData(virtualRow.Index, devicesGrid.SelectedElements[selectedIndex].Index);
                    DeleteSecurityPermissionDeviceView(childData.UserCRMIIndex, deviceData);
                    
                    // As in the users branch, the counts refer to the user
                    // `DeleteSecurityPermissionDeviceView` moved to.
                    if (policySettings.UserDeviceCategoriesNodesCount() == 0 &&
                        policySettings.UserDeviceNodesCount() == 0 &&
                        policySettings.UserPortNodesCount() == 0)
                        removeUserNames.Add(childData.UserName);
                }
                for (int i = 0; i < removeUserNames.Count; i++)
                {
                    policiesLogging.AddLog(string.Format(Resources.ActionLogDeleteUser, removeUserNames[i]));
                    policySettings.RemoveUser(removeUserNames[i]);
                }
                policySettings.Save();                
                this.obsoleteAllComputers();
                this.StartDevicesGridWorker();

                // Here it is the users view that is marked for refresh, along with both
                // tree-changed flags.
                userViewsNeedsRefreshing = true;
                userTreeListChanged = true;
                devicesTreeListChanged = true;
            }
        }

        private void addNewPermissionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            securityAddNewPermission_LinkClicked(null, null);
        }

        private void addNewPermissionToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            securityAddNewPermission_LinkClicked(null, null);
        }

        /// <summary>
        /// Updates the devices grid's menu items and context menu from the selection. A selected
        /// top-level row, one with no parent, hides the deployment-style menu. A selected child row
        /// sets `firstLevel`. With a mixed selection both apply, and the top-level menu wins.
        /// </summary>
        private void devicesGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //The AD properties cannot be used by the first level selections
            bool visibleDeploymentProperty = true;

            //Check for first level selections
            bool firstLevel = false;
            for (int i = 0; i < devicesGrid.SelectedElementCount; i++)
            {
                if ((object)devicesGrid.SelectedElements[i].ParentElement == null)
                {
                    visibleDeploymentProperty = false;
                }
                else
                {
                    firstLevel = true;
                }
            }

            // Read access is enabled as soon as one selected child row has `HasWriteAccess` under
            // a controlled device.
            bool needReadAccess = false;
            if (firstLevel)
            {
                if (devicesGrid.SelectedElementCount > 0)
                {
                    for (int i = 0; i < devicesGrid.SelectedElements.Count; i++)
                    {
                        if ((object)devicesGrid.SelectedElements[i].ParentElement != null)
                        {
                            LightweightGridData logData = onGetRealToVirtualAlt(devicesGrid.SelectedElements[i].ParentElement.Index);
                            DeviceData devData = currentDevicesData[logData.Index];
                            if (devData.Controlled)
                            {
                                DeviceChildData dcData = GetSortedDeviceChildData(logData.Index, devicesGrid.SelectedElements[i].Index);
                                if (dcData.HasWriteAccess)
                                {
                                    needReadAccess = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            readToolStripMenuItem.Enabled = needReadAccess;

            actionSecurityUnifiedDelete.Enabled = (devicesGrid.SelectedElementCount > 0);
            // Properties are enabled here only for exactly one selected row that is not a child
            // row. The top-level branch below may narrow this further.
            actionSecurityProperty.Enabled = (devicesGrid.SelectedElementCount == 1) && !firstLevel;

            // Only child rows are selected, so the grid menu is shown.
            if (visibleDeploymentProperty && devicesGrid.SelectedElementCount > 0)
            {
                devicesGrid.ContextMenuStrip = this.securityMenuGrid;
            }
            else if (!visibleDeploymentProperty && devicesGrid.SelectedElementCount > 0)
            {
                // At least one top-level row is selected. Properties start disabled and are
                // re-enabled only for a single selection whose device row has `ChildType`
                // `Device`.
                devicesGrid.ContextMenuStrip = this.securityFirstLevelMenu;
                propertiesToolStripMenuItem1.Enabled = false;
                actionSecurityProperty.Enabled = false;
                if (devicesGrid.SelectedElementCount == 1)
                {
                    // With one element selected in this branch, it is a top-level row, so its own
                    // index is mapped to the device row.
                    LightweightGridData selectedRow = onGetRealToVirtualAlt(devicesGrid.SelectedElements[0].Index);
                    DeviceData deviceData = currentDevicesData[selectedRow.Index];
                    propertiesToolStripMenuItem1.Enabled = (deviceData.ChildType == UserChildData.ChildDataType.Device);
                    actionSecurityProperty.Enabled = propertiesToolStripMenuItem1.Enabled;
                }
            }
            else
            {
                // Nothing is selected, so the tree menu is shown and delete is disabled.
                devicesGrid.ContextMenuStrip = this.securityTreeMenu;
                actionSecurityUnifiedDelete.Enabled = false;
            }           
        }                
    }
}
