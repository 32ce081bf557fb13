/*
 * Manages the devices-oriented permissions grid of a protection-policy page, and switching between
 * it and the users grid, writing access changes back to the shared policySettings. A click on a
 * device child row's read or write column changes the access flags in memory and saves them
 * through UpdatePolicySettingsAccess, which also marks computers obsolete and flags both trees as
 * changed. Each view is filled by a background thread started by a Start...GridWorker method and
 * stopped by the matching Stop...GridWorker, which raises a cancel flag and waits on a running
 * flag. The grid's wait cursor marks a load in progress until OnFinishNotificationFromThread
 * restores sorting, expansion and the default cursor. Both grids share currentLightweightGridData,
 * and the ...ViewsNeedsRefreshing flags decide whether a view switch reloads through a worker or
 * only redraws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Threading;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using Divelements.SandGrid;

using LandetroAppFramework;
using LandetroAppFramework.UI;
using LandetroLogging;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using Timer = System.Windows.Forms.Timer;
using ESECCrmi;


namespace ProtectionPolicies
{
    public partial class ProtectionPoliciesPlugin : PageControl
    {

        /// <summary>
        /// Sorts the device children under each device row by the given column and updates the
        /// header images. Column 0 keeps its direction in the devicesSortedAscending field, while
        /// every other column uses the static DeviceData.AscendingSort. A click on a new column, or
        /// any click after devicesTreeListChanged was set, rebuilds the child order. A repeated
        /// click on the same column only flips the direction and the header image.
        /// </summary>
        private void ReorderDevicesGridForColumn(int reorderedColumn)
        {
            int i;

            // Layout stays suspended until after the rebind, expansion and refresh at the end, so
            // the grid is redrawn once.
            devicesGrid.SuspendLayout();

            // The range check keeps a stale or initial negative devicesUserSortColumn from
            // indexing outside the column list.
            if (devicesUserSortColumn >= 0 && devicesUserSortColumn < devicesGrid.Columns.Count)
                devicesGrid.Columns[devicesUserSortColumn].HeaderImage = null;

            // devicesTreeListChanged forces a rebuild even on the same column, because the
            // children may have changed since they were last sorted.
            if (devicesUserSortColumn != reorderedColumn || devicesTreeListChanged == true)
            {
                // Choosing column 0 afresh always resets it to ascending; shows image 5 for
                // ascending and image 6 otherwise.
                if(reorderedColumn == 0)
                {
                    devicesSortedAscending = true;
                    DeviceData.AscendingSort = true;
                    if (devicesSortedAscending == true)
                        devicesGrid.Columns[reorderedColumn].HeaderImage = globalImages.Images[5];
                    else
                        devicesGrid.Columns[reorderedColumn].HeaderImage = globalImages.Images[6];
                }
                else
                {
                    // Other columns keep the current direction of the shared static flag and do
                    // not reset it, so a new column inherits the last direction used.
                    if (DeviceData.AscendingSort == true)
                        devicesGrid.Columns[reorderedColumn].HeaderImage = globalImages.Images[5];
                    else
                        devicesGrid.Columns[reorderedColumn].HeaderImage = globalImages.Images[6];
                }

                // Rebuilds SortedChildData for every parent that has children, whether or not it
                // is expanded.
                for (i = 0; i < currentDevicesData.Count; i++)
                {
                    DeviceData parent = currentDevicesData[i];
                    if (parent.DeviceChildData != null)
                    {
                        parent.SortedChildData.Clear();
                        // Each key is the child's criterion text for this column followed by its
                        // position j, mapped to j. For example, two children whose criterion is
                        // "X" become "X0" and "X1", so equal criteria do not clash and keep their
                        // relative order.
                        for (int j = 0; j < parent.DeviceChildData.Count; j++)
                            parent.SortedChildData.Add(parent.DeviceChildData[j].GetColumnOrderCriteria((DeviceChildColumn)reorderedColumn).ToString() + j.ToString(), j);

                        // After sorting, the stored values are the child positions in display
                        // order, which GetSortedDeviceChildData uses elsewhere to map a grid row
                        // back to its child.
                        parent.SortedChildData.Sort(SortList);
                    }
                }

                devicesUserSortColumn = reorderedColumn;
                devicesTreeListChanged = false;

            }
            else
            {
                // Same column and no tree change: the rows are not re-sorted here, and only the
                // direction flag for that column is flipped and its header image updated.
                if (reorderedColumn == 0)
                {
                    devicesSortedAscending = !devicesSortedAscending;
                    if (devicesSortedAscending == true)
                        devicesGrid.Columns[devicesUserSortColumn].HeaderImage = globalImages.Images[5];
                    else
                        devicesGrid.Columns[devicesUserSortColumn].HeaderImage = globalImages.Images[6];
                }
                else
                {
                    DeviceData.AscendingSort = !DeviceData.AscendingSort;
                    if (DeviceData.AscendingSort == true)
                        devicesGrid.Columns[devicesUserSortColumn].HeaderImage = globalImages.Images[5];
                    else
                        devicesGrid.Columns[devicesUserSortColumn].HeaderImage = globalImages.Images[6];
                }
            }

            // Rebinding rebuilds the grid from currentLightweightGridData, so the expansion
            // recorded in currentExpandeddevices is reapplied straight afterwards.
            DataUtilities.BindToClassInstances(devicesGrid, currentLightweightGridData, typeof(LightweightGridRow), "ChildData");
            ExpandDevicesTree();
            devicesGrid.Refresh();
            devicesGrid.ResumeLayout();
        }

        /// <summary>
        /// Header clicks reach here only while ColumnClickBehavior is not None; the worker start
        /// sets it to None, and the finish handler sets it back.
        /// </summary>
        private void devicesGrid_ColumnHeaderClick(object sender, GridColumnEventArgs e)
        {
            ReorderDevicesGridForColumn(e.GridColumn.Index);
        }

        /// <summary>
        /// Handles a left click on the devices grid and flips read or write access for one user
        /// under one device. The click only counts if it lands on a child row in column 1 or 2,
        /// within 9 of that column's centre, under a device marked Controlled.
        /// </summary>
        private void ToggleSecurityDeviceView(MouseEventArgs e)
        {
            int anchorX, hitColumn;
            double columnOffset;

            anchorX = hitColumn = 0;

            // Converts the mouse position to grid coordinates, so the column edges summed below
            // line up with the click.
            Point mousePos = devicesGrid.PointToGrid(new Point(e.X, e.Y));

            // Adds up column widths until the click's X lies inside one. For widths 200, 60 and 60
            // and X = 230, anchorX becomes 200 and then 260, so hitColumn is 1. A click past the
            // last column leaves hitColumn at 0 and is ignored later.
            for (int i = 0; i < devicesGrid.Columns.Count; i++)
            {
                anchorX += devicesGrid.Columns[i].Width;
                if (mousePos.X <= anchorX)
                {
                    hitColumn = i;
                    break;
                }
            }

            GridElement targetElement = devicesGrid.GetElementAt(mousePos);
            if(targetElement == null)
                return;

            // Distance from the centre of the hit column. In the example above the centre is 260 -
            // 60/2 = 230, so the offset is 0. The halving is integer division.
            columnOffset = Math.Abs(mousePos.X - (anchorX - (devicesGrid.Columns[hitColumn].Width / 2)));

            // Top-level device rows have no ParentElement and are skipped; only a user child row
            // can be toggled.
            if (targetElement.ParentElement == null || columnOffset > 9)
                return;

            if (hitColumn == 1 || hitColumn == 2)
            {
                // The parent's grid index goes through onGetRealToVirtualAlt to get its index in
                // currentDevicesData. The child's position then goes through the sorted order, so
                // a sorted display still hits the right child.
                LightweightGridData rowGridData = onGetRealToVirtualAlt(targetElement.ParentElement.Index);
                DeviceData rowDeviceData = currentDevicesData[rowGridData.Index];

                if (!rowDeviceData.Controlled)
                    return;

                DeviceChildData rowChildData = GetSortedDeviceChildData(rowGridData.Index, targetElement.Index);

                if (hitColumn == 1)
                {
                    // Turning read off also turns write off, so write access never stays on
                    // without read.
                    if (rowChildData.ReadAccess == 1)
                    {
                        rowChildData.ReadAccess = 0;
                        rowChildData.WriteAccess = 0;
                        UpdatePolicySettingsAccess(rowChildData.UserCRMIIndex, rowDeviceData.ChildType, rowChildData.SecondLevelCRMIIndex, 0, 0);
                    }
                    else
                    {
                        // When the child has no separate write permission, or the device is a
                        // port, read and write move together. For example, read 0 and write 0
                        // become 1 and 1. A child with HasWriteAccess becomes read 1 and write 0
                        // instead.
                        rowChildData.ReadAccess = 1;
                        if (!rowChildData.HasWriteAccess || rowDeviceData.ChildType == UserChildData.ChildDataType.Port)
                            rowChildData.WriteAccess = 1;
                        UpdatePolicySettingsAccess(rowChildData.UserCRMIIndex, rowDeviceData.ChildType, rowChildData.SecondLevelCRMIIndex, 1, rowChildData.WriteAccess);
                    }
                }
                else if (hitColumn == 2 && rowChildData.HasWriteAccess)
                {
                    // Turning write off keeps the current read value. Turning write on also sets
                    // read, so write always implies read. With HasWriteAccess, the sequence read,
                    // write, read goes (1,0), (1,1), (0,0).
                    if (rowChildData.WriteAccess == 1)
                    {
                        rowChildData.WriteAccess = 0;
                        UpdatePolicySettingsAccess(rowChildData.UserCRMIIndex, rowDeviceData.ChildType, rowChildData.SecondLevelCRMIIndex, rowChildData.ReadAccess, 0);
                    }
                    else
                    {
                        rowChildData.ReadAccess = 1;
                        rowChildData.WriteAccess = 1;
                        UpdatePolicySettingsAccess(rowChildData.UserCRMIIndex, rowDeviceData.ChildType, rowChildData.SecondLevelCRMIIndex, 1, 1);
                    }
                }

                // The users view shows the same permissions, so it is marked stale and reloads the
                // next time it is shown.
                devicesGrid.Refresh();
                userViewsNeedsRefreshing = true;
            }
        }
        
        /// <summary>
        /// Writes one read/write pair to the policy settings for one user and one category, device
        /// or port, logs the change, then saves. If MoveToUser fails, nothing is logged, saved or
        /// flagged. The two ints are expected to be 0 or 1.
        /// </summary>
        private void UpdatePolicySettingsAccess(int userCrmiIndex, UserChildData.ChildDataType dataType, int dataCrmiIndex, int readAccess, int writeAccess)
        {
            // These booleans feed only the log text; any value other than 1 is logged as false.
            bool readable = false;
            if (readAccess == 1)
                readable = true;

            bool writable = false;
            if (writeAccess == 1)
                writable = true;

            // MoveToUser positions policySettings on the user, and the property reads and writes
            // that follow act on that user.
            if (policySettings.MoveToUser(userCrmiIndex))
            {
                string userName = policySettings.GetUserProperty("name");

                // Category and port branches move a second cursor to the child node and set
                // "readAccess" and "writeAccess" as the strings "0" or "1". The device branch
                // instead fetches an entry object, changes it and writes it back with
                // UpdateUserDevice.
                if (dataType == UserChildData.ChildDataType.DeviceCategory)
                {
                    if (policySettings.MoveToUserDeviceCategory(dataCrmiIndex))
                    {
                        // Convert.ToInt16 throws if the stored "id" text is not a number in the
                        // short range. The id is then cast to the category enum to look up its
                        // display name for the log.
                        short deviceCategoryId = Convert.ToInt16(policySettings.GetUserDeviceCategoryProperty("id"));
                        
                        policiesLogging.AddLog(String.Format(Properties.Resources.ActionLogAccessPermissionDevCategory, ResourceStructures.deviceCategoryNames[(ResourceStructures.DeviceCategories)deviceCategoryId], readable.ToString(), writable.ToString(), userName));

                        policySettings.SetUserDeviceCategoryProperty("readAccess", readAccess.ToString());
                        policySettings.SetUserDeviceCategoryProperty("writeAccess", writeAccess.ToString());
                    }
                }
                else if (dataType == UserChildData.ChildDataType.Device)
                {
                    // A null entry means no device at that index, and the device branch is
                    // skipped.
                    ESECCrmi.DeviceData.PolicySettingsDeviceEntry deviceData = policySettings.GetUserDevice(dataCrmiIndex);
                    if (deviceData != null)
                    {
                        string deviceNameDescr = deviceData.DeviceDescr;
                        
                        policiesLogging.AddLog(String.Format(Properties.Resources.ActionLogAccessPermissionDevice, deviceNameDescr, readable.ToString(), writable.ToString(), userName));

                        deviceData.ReadAccess = readAccess;
                        deviceData.WriteAccess = writeAccess;
                        policySettings.UpdateUserDevice(deviceData);
                    }
                }
                else if (policySettings.MoveToUserPort(dataCrmiIndex))
                {
                    // Any child type other than category or device goes through the port branch;
                    // the stored id is cast to the port enum for its display name.
                    short userPortId = Convert.ToInt16(policySettings.GetUserPortProperty("id"));
                    
                    policiesLogging.AddLog(String.Format(Properties.Resources.ActionLogAccessPermissionPort, ResourceStructures.portsNames[(ResourceStructures.DevicePorts)userPortId], readable.ToString(), writable.ToString(), userName));

                    policySettings.SetUserPortProperty("readAccess", readAccess.ToString());
                    policySettings.SetUserPortProperty("writeAccess", writeAccess.ToString());
                }

                // The save runs whenever the user was found, even if the inner lookup failed and
                // nothing changed.
                policySettings.Save();
                // Setting both tree-changed flags makes the next reorder in either grid rebuild
                // its child order instead of only flipping the direction.
                obsoleteAllComputers();
                userTreeListChanged = true;
                devicesTreeListChanged = true;
            }
        }
        

        /// <summary>
        /// Forwards to the add-permission link handler with null arguments.
        /// </summary>
        private void addNewPermissionToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            securityAddNewPermission_LinkClicked(null, null);
        }

        /// <summary>
        /// Only the left button toggles access.
        /// </summary>
        private void devicesGrid_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                ToggleSecurityDeviceView(e);
        }
        
        /// <summary>
        /// Reloads the settings and restarts the worker for whichever view is active, and marks the
        /// other view stale so it reloads when shown. The worker is stopped before Reload and
        /// restarted after it, so the new load reads the reloaded settings.
        /// </summary>
        private void StartCurrentlyActiveWorker()
        {
            if (usersDevicesViewEnabled)
            {
                deviceViewsNeedsRefreshing = true;

                StopUsersGridWorker();
                policySettings.Reload();
                StartUsersGridWorker();
            }
            else
            {
                userViewsNeedsRefreshing = true;

                StopDevicesGridWorker();
                policySettings.Reload();
                StartDevicesGridWorker();
            }
        }

        /// <summary>
        /// Begins a background load of the users grid. The current, possibly partial, data is bound
        /// first so the grid is not empty while loading. Both views share
        /// currentLightweightGridData.
        /// </summary>
        private void StartUsersGridWorker()
        {
            if(currentLightweightGridData == null)
                currentLightweightGridData = new TSafeList<LightweightGridData>();

            DataUtilities.BindToClassInstances(usersGrid, currentLightweightGridData, typeof(LightweightGridRow), "ChildData");
            lblNoPermissions.Visible = (currentLightweightGridData.Count == 0);
            // Header-click sorting is disabled during the load and re-enabled by
            // OnFinishNotificationFromThread.
            usersGrid.ColumnClickBehavior = ColumnClickBehavior.None;
	        // The wait cursor doubles as the in-progress marker that StopUsersGridWorker checks.
	        // It stays set until the finish handler restores the default cursor.
	        usersGrid.Cursor = Cursors.WaitCursor;
	        userGridCancelThreadUpdate = false;
            // A background thread does not keep the process alive on exit. ReloadSecurity is
            // expected to watch userGridCancelThreadUpdate and to clear userGridThreadIsRunning
            // when it ends.
            Thread workerThread = new Thread(new ThreadStart(ReloadSecurity));
            workerThread.IsBackground = true;
	        workerThread.Start();
        }

        private void StartDevicesGridWorker()
        {
            if(currentLightweightGridData == null)
                currentLightweightGridData = new TSafeList<LightweightGridData>();

            DataUtilities.BindToClassInstances(devicesGrid, currentLightweightGridData, typeof(LightweightGridRow), "ChildData");
            lblNoPermissions.Visible = (currentLightweightGridData.Count == 0);
            devicesGrid.ColumnClickBehavior = ColumnClickBehavior.None;
	        devicesGrid.Cursor = Cursors.WaitCursor;
	        devicesGridCancelThreadUpdate = false;
            Thread workerThread = new Thread(new ThreadStart(ReloadSecurityDevicesView));
            workerThread.IsBackground = true;
	        workerThread.Start();
        }

        /// <summary>
        /// Cancels a users-grid load that is still in progress and blocks the calling thread until
        /// the worker reports it has stopped. It does nothing when the grid is not showing the wait
        /// cursor.
        /// </summary>
        private void StopUsersGridWorker()
        {
            if (usersGrid.Cursor == Cursors.WaitCursor)
	        {
	            userGridCancelThreadUpdate = true;
	            bool writeToLog = userGridThreadIsRunning;
	            // Polls every 25 ms. It returns only once the worker clears
	            // userGridThreadIsRunning, so a worker that never clears it keeps this loop
	            // running.
	            while (userGridThreadIsRunning)
	                Thread.Sleep(25);
                // Logs only if the worker was still running when cancellation was requested.
                if(writeToLog)
                    LANDETROLog.LogInfo("worker stopped previous action");
	        }
        }

        /// <summary>
        /// Devices-grid counterpart of StopUsersGridWorker, using devicesGridCancelThreadUpdate and
        /// devicesGridThreadIsRunning.
        /// </summary>
        private void StopDevicesGridWorker()
        {
            if (devicesGrid.Cursor == Cursors.WaitCursor)
	        {
	            devicesGridCancelThreadUpdate = true;
	            bool writeToLog = devicesGridThreadIsRunning;
	            while (devicesGridThreadIsRunning)
	                Thread.Sleep(25);
                if(writeToLog)
                    LANDETROLog.LogInfo("worker stopped previous action");
	        }
        }

        /// <summary>
        /// Shows the view selected by usersDevicesViewEnabled for the named policy. The menu
        /// actions are adjusted first, then a fresh policySettings is loaded for the policy's GUID.
        /// The view is then either reloaded through a worker, when marked stale, or just refreshed.
        /// If the policy is not found, it returns before changing grid visibility.
        /// </summary>
        private void SwitchBetweenViews(string policyName)
        {
            // Priority actions apply only to the users view; each Properties menu item is shown in
            // one view only.
            actionSecurityDecreasePriority.Visible = usersDevicesViewEnabled;
            actionSecurityDecreasePriority.Enabled = usersDevicesViewEnabled;
            actionSecurityIncreasePriority.Visible = usersDevicesViewEnabled;
            actionSecurityIncreasePriority.Enabled = usersDevicesViewEnabled;
            increasePriorityToolStripMenuItem.Visible = actionSecurityIncreasePriority.Visible;
            increasePriorityToolStripMenuItem.Enabled = actionSecurityIncreasePriority.Enabled;
            decreasePriorityToolStripMenuItem.Visible = actionSecurityIncreasePriority.Visible;
            decreasePriorityToolStripMenuItem.Enabled = actionSecurityIncreasePriority.Enabled;
            propertiesToolStripMenuItem1.Enabled = !usersDevicesViewEnabled;
            propertiesToolStripMenuItem1.Visible = !usersDevicesViewEnabled;
            actionsNavigationPanel.RefreshList();
            propertiesToolStripMenuItem.Enabled = usersDevicesViewEnabled;
            propertiesToolStripMenuItem.Visible = usersDevicesViewEnabled;
            PrioritySeparator.Visible = usersDevicesViewEnabled;

            // MoveToPolicy also positions policies, so the GetProperty call below reads that
            // policy's GUID.
            if (!policies.MoveToPolicy(policyName))
                return;

            // new Guid throws a FormatException if the stored text is not a valid GUID. Format "N"
            // gives the 32 hex digits without hyphens.
            string policyGuid = policies.GetProperty("policyGUID");
            System.Guid myGuid = new System.Guid(policyGuid);

            policiesLogging.PolicyId = myGuid.ToString("N");
            // Replaces the shared policySettings, so workers and handlers started after this act
            // on the newly selected policy.
            policySettings = new ESECCrmi.PolicySettings(policyGuid);


            
            if (usersDevicesViewEnabled)
            {
                if (currentPolicyName != policyName)
                {
                    currentPolicyName = policyName;
                }

                securitySwitchViews.Text = Properties.Resources.SecuritySwitchToDevices;

                // A stale users view has its priorities reset and is reloaded in the background;
                // otherwise it is only refreshed from data already loaded.
                if (userViewsNeedsRefreshing == true)
                {
                    resetPriorityForAllUsers();
                    StartUsersGridWorker();
                }
                else
                    RefreshSecurityUsersView(policyName);
                
                // Called with nulls so controls that depend on the selection are updated for the
                // newly shown grid.
                usersGrid_SelectionChanged(null, null);
            }
            else
            {
                if (currentPolicyName != policyName)
                {
                    currentPolicyName = policyName;
                }

                securitySwitchViews.Text = Properties.Resources.SecuritySwitchToUsers;

                if (deviceViewsNeedsRefreshing == true)
                    StartDevicesGridWorker();
                else
                    RefreshSecurityDevicesView(policyName);
                devicesGrid_SelectionChanged(null, null);
            }

            // Only one grid is enabled and visible at a time.
            usersGrid.Enabled = usersDevicesViewEnabled;
            usersGrid.Visible = usersDevicesViewEnabled;
            devicesGrid.Enabled = !usersDevicesViewEnabled;
            devicesGrid.Visible = !usersDevicesViewEnabled;
        }

        /// <summary>
        /// Stops the current view's worker before flipping the flag, because after the flip the
        /// Stop method of the other view would be chosen.
        /// </summary>
        private void securityLinkLabel5_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (usersDevicesViewEnabled)
                StopUsersGridWorker();
            else
                StopDevicesGridWorker();

            usersDevicesViewEnabled = !usersDevicesViewEnabled;            
            SwitchBetweenViews(policies.GetProperty("policyName"));
        }


        /// <summary>
        /// These menu handlers forward the enum member's name to the matching task-pad handler.
        /// </summary>
        private void setPermissionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            securityTaskPad_LinkClicked(SecurityTaskPadActions.SetPermissions.ToString());
        }

        private void devicesBlacklistToolStripMenuItem_Click(object sender, EventArgs e)
        {
            securityTaskPad_LinkClicked(SecurityTaskPadActions.DevicesBlacklist.ToString());
        }

        private void devicesWhitelistToolStripMenuItem_Click(object sender, EventArgs e)
        {
            securityTaskPad_LinkClicked(SecurityTaskPadActions.DevicesWhitelist.ToString());
        }

        private void powerUsersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            securityTaskPad_LinkClicked(SecurityTaskPadActions.PowerUsers.ToString());
        }

        private void encryptionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            securityTaskPad_LinkClicked(SecurityTaskPadActions.Encryption.ToString());
        }


        private void fileTypeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            fileControlTaskPad_LinkClicked(FileControlTaskPadActions.FileFilter.ToString());
        }

        private void contentAwarenessToolStripMenuItem_Click(object sender, EventArgs e)
        {
            fileControlTaskPad_LinkClicked(FileControlTaskPadActions.ContentAwareness.ToString());
        }


        private void fileOptionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            fileControlTaskPad_LinkClicked(FileControlTaskPadActions.FileOptions.ToString());
        }


        private void setLoggingOptionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            loggingTaskPad_LinkClicked(LoggingTaskPadActions.LoggingOptions.ToString());
        }

        private void alertingSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            loggingTaskPad_LinkClicked(LoggingTaskPadActions.AlertingSettings.ToString());
        }

        private void grantTemporaryAccessToolStripMenuItem_Click(object sender, EventArgs e)
        {
            temporaryTaskPad_LinkClicked(TemporaryAccessTaskPadActions.GrantAccess.ToString());
        }

        /// <summary>
        /// Deletes the selected permissions after a Yes answer. In the users view, child rows
        /// delete single permissions and top-level rows delete whole users. In the devices view,
        /// child rows delete one user's permission on that device, top-level rows delete every
        /// user's permission on it, and users left with no categories, devices or ports are
        /// removed. Afterwards both views are marked stale and the active one reloads.
        /// </summary>
        private void deletePermissionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (CommonUtils.MsgBox.Show(Properties.Resources.SecurityPermissionDeleteConfirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;

            // The worker is stopped first so it does not rebuild the grid while its selected
            // elements and currentUsersData are being read.
            if (usersDevicesViewEnabled)
            {
                StopUsersGridWorker();
                // User names are collected and removed only after the loop, so the grid indices
                // used in the loop still map to the data they were loaded from.
                List<string> deletedUsers = new List<string>();

                for (int i = 0; i < usersGrid.SelectedElements.Count; i++)
                {
                    if (usersGrid.SelectedElements[i].ParentElement != null)
                    {
                        LightweightGridData rowGridData = onGetRealToVirtual(usersGrid.SelectedElements[i].ParentElement.Index);
                        UserData parentData = currentUsersData[rowGridData.Index];
                        UserChildData rowChildData = GetSortedChildData(rowGridData.Index, usersGrid.SelectedElements[i].Index);
                        DeleteSecurityPermission(rowGridData.Index, rowChildData);
                    }
                    else
                    {
                        LightweightGridData rowGridData = onGetRealToVirtual(usersGrid.SelectedElements[i].Index);
                        UserData parentData = currentUsersData[rowGridData.Index];
                        deletedUsers.Add(parentData.UserName);
                    }
                }

                // Each removal is logged before policySettings.RemoveUser is called.
                for (int j = 0; j < deletedUsers.Count; j++)
                {
                    policiesLogging.AddLog(String.Format(Properties.Resources.ActionLogDeleteUser, deletedUsers[j]));
                    policySettings.RemoveUser(deletedUsers[j]);
                }
                
                policySettings.Save();
                obsoleteAllComputers();
                StartUsersGridWorker();
                userTreeListChanged = true;
                devicesTreeListChanged = true;
            }
            else
            {
                StopDevicesGridWorker();
                List<string> deleteWhenEmpty = new List<string>();

                for (int i = 0; i < devicesGrid.SelectedElements.Count; i++)
                {
                    // A selected child row is one user's permission on this device.
                    if (devicesGrid.SelectedElements[i].ParentElement != null)
                    {
                        LightweightGridData rowGridData = onGetRealToVirtualAlt(devicesGrid.SelectedElements[i].ParentElement.Index);
                        DeviceData parentData = currentDevicesData[rowGridData.Index];
                        DeviceChildData rowChildData = GetSortedDeviceChildData(rowGridData.Index, devicesGrid.SelectedElements[i].Index);
                        DeleteSecurityPermissionDeviceView(rowChildData.UserCRMIIndex, parentData);

                        // The three count calls take no user argument, so they read whichever user
                        // node policySettings is on after the delete call. A user with nothing
                        // left is queued for removal.
                        if (policySettings.UserDeviceCategoriesNodesCount() == 0 &&
                                    policySettings.UserDeviceNodesCount() == 0 &&
                                    policySettings.UserPortNodesCount() == 0)
                            deleteWhenEmpty.Add(rowChildData.UserName);
                    }
                    else
                    {
                        LightweightGridData rowGridData = onGetRealToVirtualAlt(devicesGrid.SelectedElements[i].Index);
                        DeviceData parentData = currentDevicesData[rowGridData.Index];

                        // A selected device row removes the permission of every user listed under
                        // that device.
                        foreach (int crmiIndex in parentData.DeviceChildData.Keys)
                        {
                            DeviceChildData rowChildData = parentData.DeviceChildData[crmiIndex];
                            DeleteSecurityPermissionDeviceView(rowChildData.UserCRMIIndex, parentData);

                            if (policySettings.UserDeviceCategoriesNodesCount() == 0 &&
                                    policySettings.UserDeviceNodesCount() == 0 &&
                                    policySettings.UserPortNodesCount() == 0)
                                deleteWhenEmpty.Add(rowChildData.UserName);
                        }
                    }
                }

                // Queued users are removed only after all permission deletions are done.
                for (int i = 0; i < deleteWhenEmpty.Count; i++)
                {
                    policiesLogging.AddLog(String.Format(Properties.Resources.ActionLogDeleteUser, deleteWhenEmpty[i]));
                    policySettings.RemoveUser(deleteWhenEmpty[i]);
                }

                policySettings.Save();
                obsoleteAllComputers();
                StartDevicesGridWorker();
                userTreeListChanged = true;
                devicesTreeListChanged = true;
            }

            // Both views are marked stale because either kind of deletion changes what each view
            // shows.
            userViewsNeedsRefreshing = true;
            deviceViewsNeedsRefreshing = true;
        }

        /// <summary>
        /// Opens the new-permission dialog with the current selection preselected: top-level users
        /// in the users view, or devices, categories and ports in the devices view. If the dialog
        /// returns OK, the active view reloads and the other view is marked stale.
        /// </summary>
        private void addNewPermissionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (usersDevicesViewEnabled)
            {
                List<UserData> preSelectUsers = new List<UserData>();

                for (int i = 0; i < usersGrid.SelectedElements.Count; i++)
                {
                    if (usersGrid.SelectedElements[i].ParentElement == null)
                    {
                        LightweightGridData rowGridData = onGetRealToVirtual(usersGrid.SelectedElements[i].Index);
                        UserData parentData = currentUsersData[rowGridData.Index];
                        // Power users are never preselected.
                        if(!parentData.PowerUser)
                            preSelectUsers.Add(parentData);
                    }
                }

                // The dialog is created once and reused, so ResetDialog below clears its previous
                // state before new lists are assigned.
                if (newPermissionDialogWithSelections == null)
                {
                    newPermissionDialogWithSelections = new NewPermission();
                    newPermissionDialogWithSelections.PoliciesLogging = policiesLogging;
                }

                // The dialog gets its own PolicySettings for the current policy GUID. The plugin's
                // policySettings is therefore reloaded after OK to pick up what the dialog saved.
                newPermissionDialogWithSelections.PolicySettings = new ESECCrmi.PolicySettings(policies.GetProperty("policyGUID"));
                newPermissionDialogWithSelections.ResetDialog();
                newPermissionDialogWithSelections.UsersExternalList = preSelectUsers;
                if (newPermissionDialogWithSelections.ShowDialog(this) == DialogResult.OK) 
                {
                    // Settings are reloaded between stopping and restarting the worker, as in
                    // StartCurrentlyActiveWorker.
                    obsoleteAllComputers();
                    StopUsersGridWorker();
                    policySettings.Reload();
                    StartUsersGridWorker();
                    deviceViewsNeedsRefreshing = true;
                }
            }
            else
            {
                List<DeviceData> preSelectDevices = new List<DeviceData>();
                List<ResourceStructures.DeviceCategories> preSelectCategories = new List<ResourceStructures.DeviceCategories>();
                List<ResourceStructures.DevicePorts> preSelectPorts = new List<ResourceStructures.DevicePorts>();

                for (int i = 0; i < devicesGrid.SelectedElements.Count; i++)
                {
                    if (devicesGrid.SelectedElements[i].ParentElement == null)
                    {
                        LightweightGridData rowGridData = onGetRealToVirtualAlt(devicesGrid.SelectedElements[i].Index);
                        DeviceData parentData = currentDevicesData[rowGridData.Index];

                        // Each device row goes into one list by its ChildType; for categories and
                        // ports, DevId is cast to the matching enum.
                        if(parentData.ChildType == UserChildData.ChildDataType.Device)
                            preSelectDevices.Add(parentData);
                        else if(parentData.ChildType == UserChildData.ChildDataType.DeviceCategory)
                            preSelectCategories.Add((ResourceStructures.DeviceCategories)parentData.DevId);
                        else if (parentData.ChildType == UserChildData.ChildDataType.Port)
                            preSelectPorts.Add((ResourceStructures.DevicePorts)parentData.DevId);
                    }
                }

                if (newPermissionDialogWithSelections == null)
                {
                    newPermissionDialogWithSelections = new NewPermission();
                    newPermissionDialogWithSelections.PoliciesLogging = policiesLogging;
                }

                newPermissionDialogWithSelections.PolicySettings = new ESECCrmi.PolicySettings(policies.GetProperty("policyGUID"));
                newPermissionDialogWithSelections.ResetDialog();
                newPermissionDialogWithSelections.DevicesExternalList = preSelectDevices;
                newPermissionDialogWithSelections.CategoriesExternalList = preSelectCategories;
                newPermissionDialogWithSelections.PortsExternalList = preSelectPorts;
                if (newPermissionDialogWithSelections.ShowDialog(this) == DialogResult.OK)
                {
                    obsoleteAllComputers();
                    StopDevicesGridWorker();
                    policySettings.Reload();
                    StartDevicesGridWorker();
                    userViewsNeedsRefreshing = true;
                }
            }
        }

        /// <summary>
        /// Like the other add-permission menu item, but passes its sender on.
        /// </summary>
        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
             securityAddNewPermission_LinkClicked(sender, null);
        }


        /// <summary>
        /// Shows expand and collapse actions only when the current view has rows that can expand.
        /// In the users view that means at least one user who is not a power user; in the devices
        /// view, at least one device.
        /// </summary>
        private void ToggleExpandColapseActions()
        {
            if(usersDevicesViewEnabled)
            {
                bool anyNonPowerUsers = false;
                foreach (int i in currentUsersData.Keys)
                    if (!currentUsersData[i].PowerUser)
                    {
                        anyNonPowerUsers = true;
                        break;
                    }

                toolStripSeparator10.Visible = anyNonPowerUsers;
                expandAllToolStripMenuItem.Visible = anyNonPowerUsers;
                colapseAllToolStripMenuItem.Visible = anyNonPowerUsers;
            }
            else
            {
                toolStripSeparator10.Visible = currentDevicesData.Count > 0;
                expandAllToolStripMenuItem.Visible = currentDevicesData.Count > 0;
                colapseAllToolStripMenuItem.Visible = currentDevicesData.Count > 0;
            }
        }


        /// <summary>
        /// Runs when a background load ends. It re-applies the current sort column, then puts back
        /// the sort direction that was in force before, restores expansion, re-enables header
        /// sorting and clears the stale flag. The direction is saved first because
        /// ReorderUsersGridForColumn and ReorderDevicesGridForColumn can flip it or reset it.
        /// </summary>
        private void OnFinishNotificationFromThread()
        {
            ToggleExpandColapseActions();

	        if(usersDevicesViewEnabled)
            {
                // For column 0, a reorder with the tree-changed flag set forces ascending, and one
                // without it toggles the direction. For other columns the same-column path toggles
                // the static flag. Restoring the saved values below undoes either change, and the
                // header image follows.
                bool sortedAscending = usersSortedAscending;
                bool descendingSort = UserData.AscendingSort;
                ReorderUsersGridForColumn(userDevicesSortColumn);

                if (userDevicesSortColumn == 0)
                {
                    if (sortedAscending != usersSortedAscending)
                        usersSortedAscending = sortedAscending;

                    if (usersSortedAscending == true)
                        usersGrid.Columns[userDevicesSortColumn].HeaderImage = globalImages.Images[5];
                    else
                        usersGrid.Columns[userDevicesSortColumn].HeaderImage = globalImages.Images[6];
                }
                else if (descendingSort != UserData.AscendingSort)
                {
                    UserData.AscendingSort = descendingSort;
                    if (UserData.AscendingSort == true)
                        usersGrid.Columns[userDevicesSortColumn].HeaderImage = globalImages.Images[5];
                    else
                        usersGrid.Columns[userDevicesSortColumn].HeaderImage = globalImages.Images[6];
                }

                // After the refresh, the grid is rebound and the users saved as expanded are
                // re-expanded.
                usersGrid.Refresh();
                DataUtilities.BindToClassInstances(usersGrid, currentLightweightGridData, typeof(LightweightGridRow), "ChildData");
                ExpandUsersTree();
		        // Restoring the default cursor tells StopUsersGridWorker that no load is pending.
		        usersGrid.Cursor = Cursors.Default;
                usersGrid.ColumnClickBehavior = ColumnClickBehavior.SortDataModelFlat;
                userViewsNeedsRefreshing = false;

                LANDETROLog.LogInfo("Finished loading of data for users grid at " + DateTime.Now.ToLongTimeString());
            }
            else
            {
                // Same save-and-restore as for users. For example, column 0 sorted descending with
                // devicesTreeListChanged set is forced to ascending by the reorder, then set back
                // to descending here and given image 6.
                bool sortedAscending = devicesSortedAscending;
                bool descendingSort = DeviceData.AscendingSort;
                ReorderDevicesGridForColumn(devicesUserSortColumn);
                if (devicesUserSortColumn == 0)
                {
                    if (sortedAscending != devicesSortedAscending)
                        devicesSortedAscending = sortedAscending;

                    if (devicesSortedAscending == true)
                        devicesGrid.Columns[devicesUserSortColumn].HeaderImage = globalImages.Images[5];
                    else
                        devicesGrid.Columns[devicesUserSortColumn].HeaderImage = globalImages.Images[6];
                }
                else if (descendingSort != DeviceData.AscendingSort)
                {
                    DeviceData.AscendingSort = descendingSort;
                    if (DeviceData.AscendingSort == true)
                        devicesGrid.Columns[devicesUserSortColumn].HeaderImage = globalImages.Images[5];
                    else
                        devicesGrid.Columns[devicesUserSortColumn].HeaderImage = globalImages.Images[6];
                }

                // Rebinds so the grid shows the completed data, then re-expands the devices saved
                // as expanded.
                DataUtilities.BindToClassInstances(devicesGrid, currentLightweightGridData, typeof(LightweightGridRow), "ChildData");
                ExpandDevicesTree();
		        // The default cursor marks the load as finished for StopDevicesGridWorker, and
		        // header clicks are handed back to flat data-model sorting.
		        devicesGrid.Cursor = Cursors.Default;
                devicesGrid.ColumnClickBehavior = ColumnClickBehavior.SortDataModelFlat;
                deviceViewsNeedsRefreshing = false;

                LANDETROLog.LogInfo("Finished loading of data for devices grid at " + DateTime.Now.ToLongTimeString());
            }

            lblNoPermissions.Visible = (currentLightweightGridData.Count == 0);
        }

        /// <summary>
        /// Re-expands each devices-grid row whose data TheUid is in currentExpandeddevices. The row
        /// index is mapped through onGetRealToVirtualAlt, the mapping the devices grid uses.
        /// </summary>
        private void ExpandDevicesTree()
        {
            for (int i = 0; i < devicesGrid.Rows.Count; i++)
            {
                LightweightGridData rowNode = onGetRealToVirtualAlt(devicesGrid.Rows[i].Index);
                if (currentExpandeddevices.Contains(rowNode.TheUid))
			        devicesGrid.Rows[i].Expanded = true;
            }
        }

        /// <summary>
        /// Users-grid counterpart, which maps rows through onGetRealToVirtual and checks
        /// currentExpandedusers.
        /// </summary>
        private void ExpandUsersTree()
        {
            for (int i = 0; i < usersGrid.Rows.Count; i++)
            {
                LightweightGridData rowNode = onGetRealToVirtual(usersGrid.Rows[i].Index);
                if (currentExpandedusers.Contains(rowNode.TheUid))
                    usersGrid.Rows[i].Expanded = true;
            }
        }

        /// <summary>
        /// Rebinds the active grid to the data loaded so far, so rows appear while the worker is
        /// still running, and shows the no-permissions label while the shared list is empty.
        /// </summary>
        private void OnProgressNotificationFromThread()
        {
            if(usersDevicesViewEnabled)
                DataUtilities.BindToClassInstances(usersGrid, currentLightweightGridData, typeof(LightweightGridRow), "ChildData");
            else
                DataUtilities.BindToClassInstances(devicesGrid, currentLightweightGridData, typeof(LightweightGridRow), "ChildData");

            lblNoPermissions.Visible = (currentLightweightGridData.Count == 0);
        }

    }
}
