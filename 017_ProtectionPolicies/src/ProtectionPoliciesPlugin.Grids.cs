/*
 * Supplies the cell images and text for two virtual two-level grids, and applies access and
 * priority edits made in them. In the users grid each user has device-category, port and device
 * children; in the devices grid each device has user children. Grid row numbers are sorted
 * positions, so helpers map them through sorted index lists (read back to front when descending)
 * to the real entries in currentUsersData or currentDevicesData and their child lists. Access
 * edits change the child object in memory, pass the new values to UpdatePolicySettingsAccess,
 * refresh the grid and flag the other view as stale. Priority moves swap values with the nearest
 * neighbour, re-key the sorted list, write both children through policySettings and save once.
 */
#region
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;


using LandetroAppFramework;

using LandetroAppFramework.UI;
using Divelements.SandGrid;
using ESECCrmi;

using System.Media;

#endregion

namespace ProtectionPolicies
{
	public partial class ProtectionPoliciesPlugin : PageControl
	{
		/// <summary>
		/// Maps a displayed device row to its DeviceData. A row past the end of the sorted list
		/// returns null; negative rows are not checked.
		/// </summary>
		private DeviceData GetDeviceByIndex(int sortedIndex)
		{
			int count = currentSortedDevicesList.Count;
			if (count <= sortedIndex)
			{
				return null;
			}
			int index = 0;
		
			if (devicesSortedAscending)
			{
				index = currentSortedDevicesList[sortedIndex].index;
			} 
			else {
				// Descending order reads the sorted list from the back: with 5 entries, row 0
				// reads entry 4 and row 4 reads entry 0.
				index = currentSortedDevicesList[count - sortedIndex - 1].index;
			}
			return currentDevicesData[index];
		}

		/// <summary>
		/// Only column 0 gets an icon. The DevId is cast to the matching enum and looked up in an
		/// image-index table. Categories and devices share the category table, and any other child
		/// type falls through to null.
		/// </summary>
		public Image OnGetImageForDevicesMasterLevel(int rowIndex, int columnIndex, LightweightGridData parentData)
		{
			if (columnIndex == 0)
			{
				DeviceData dd = GetDeviceByIndex(rowIndex);
				if (dd == null)
				{
					return null;
				}
				if (dd.ChildType == UserChildData.ChildDataType.DeviceCategory)
				{
					return devicesIcons.Images[ResourceStructures.deviceCategoryImageIndexes[(ResourceStructures.DeviceCategories)dd.DevId]];
				} 
				else if(dd.ChildType == UserChildData.ChildDataType.Port)
				{
					return portsIcons.Images[ResourceStructures.portsImageIndexes[(ResourceStructures.DevicePorts)dd.DevId]];
				} else if (dd.ChildType == UserChildData.ChildDataType.Device)
				{
					return devicesIcons.Images[ResourceStructures.deviceCategoryImageIndexes[(ResourceStructures.DeviceCategories)dd.DevId]];
				}
			}
			return null;
		}

		/// <summary>
		/// Returns a StringWithColor for column 0. Its color is set only when the device is
		/// uncontrolled; otherwise it keeps its default.
		/// </summary>
		public object OnGetObjectForDevicesMasterLevel(int rowIndex, int columnIndex, LightweightGridData parentData)
		{
			if (columnIndex == 0)
			{
				
				DeviceData dd = GetDeviceByIndex(rowIndex);
				if (dd == null)
				{
					return null;
				}
				StringWithColor returnData = new StringWithColor();
				returnData.value = dd.Description;
				// Set the value to a lighted gray color
				if (!dd.Controlled)
				{
					returnData.color = DisabledDeviceColor;
				}
				return returnData;
			}

			return null;
		}


		/// <summary>
		/// The offset of 2 moves the check image to the second pair in checksIcons when the parent
		/// device is uncontrolled. With access 0 or 1, controlled rows use images 0–1 and
		/// uncontrolled rows use 2–3. Greying here follows the parent device, not the child.
		/// </summary>
		public Image OnGetImageForDevicesDetailLevel(int rowIndex, int columnIndex, LightweightGridData parentData)
		{
			DeviceChildData dcd = GetSortedDeviceChildData(parentData.Index, rowIndex);
			DeviceData dd = currentDevicesData[parentData.Index];
			int disabled = 0;
			if (!dd.Controlled)
			{
				disabled = 2;
			}
			
			if (columnIndex == 0)
			{
				
				if (dcd.IsGroup)
				{
				
					return usersIcon.Images[0];
				}
				else
				{
					return usersIcon.Images[1];
				}
			}
			else if (columnIndex == 1)
			{
				
				return checksIcons.Images[dcd.ReadAccess + disabled];
				
			}
			else if (columnIndex == 2)
			{
				
				// Column 2 stays blank for children without a write setting.
				if (dcd.HasWriteAccess)
				{
					return checksIcons.Images[dcd.WriteAccess + disabled];
				}
			}
			
			return null;
		}


		/// <summary>
		/// The direction comes from the static DeviceData.AscendingSort, not from
		/// devicesSortedAscending. The row is not range-checked, so an out-of-range row throws from
		/// the list indexer.
		/// </summary>
		private DeviceChildData GetSortedDeviceChildData(int deviceIndex, int rowIndex)
		{
			DeviceData dd = currentDevicesData[deviceIndex];
			int index;
		
			if (DeviceData.AscendingSort)
			{
				index = dd.SortedChildData[rowIndex].index;
			}
			else
			{
				index = dd.SortedChildData[dd.SortedChildData.Count - rowIndex - 1].index;
			}
			DeviceChildData returnVal = dd.DeviceChildData[index];
			return returnVal;

		}

		/// <summary>
		/// Only columns 0 (user) and 3 (status) are text. Columns 1 and 2 are drawn as images by
		/// the method above and get null here.
		/// </summary>
		public object OnGetObjectForDevicesDetailLevel(int rowIndex, int columnIndex, LightweightGridData parentData)
		{
			StringWithColor returnData = new StringWithColor();
			DeviceChildData dcd = GetSortedDeviceChildData(parentData.Index, rowIndex);
			DeviceData dd = currentDevicesData[parentData.Index];

			// Set the value to a lighted gray color
			if (!dd.Controlled)
			{
				returnData.color = DisabledDeviceColor;
			}
			if (columnIndex == 0)
			{
				returnData.value = dcd.UserDescription;
				return returnData;
			}
			else if (columnIndex == 3)
			{
				returnData.value = dcd.Status;
				return returnData;
			}
			return null;

		}

		/// <summary>
		/// Maps a displayed device row to its LightweightGridData. Null is returned if the row is
		/// past the sorted list or if the real index is past currentLightweightGridData.
		/// </summary>
		public LightweightGridData onGetRealToVirtualAlt(int index)
		{
			if (currentSortedDevicesList.Count <= index)
			{
				return null;
			}
			int realIndex = 0;
			if (devicesSortedAscending)
			{
				realIndex = currentSortedDevicesList[index].index;
			}
			else
			{
				realIndex = currentSortedDevicesList[currentSortedDevicesList.Count - index - 1].index;
			}

			if (currentLightweightGridData.Count <= realIndex)
			{
				return null;
			}
			
			return currentLightweightGridData[realIndex];
		}

		/// <summary>
		/// Same mapping as GetDeviceByIndex, but for the users grid, using usersSortedAscending.
		/// </summary>
		private UserData GetUserByIndex(int sortedIndex)
		{
			if (currentSortedUsersList.Count <= sortedIndex)
			{
				return null;
			}

			int index = 0;
		
			if (usersSortedAscending)
			{
				index = currentSortedUsersList[sortedIndex].index;
			}
			else
			{
				index = currentSortedUsersList[currentSortedUsersList.Count - sortedIndex - 1].index;
			}
			return currentUsersData[index];
		}

		/// <summary>
		/// Maps a displayed user row to its LightweightGridData. Only the sorted-list bound is
		/// checked here; the real index is used directly.
		/// </summary>
		public LightweightGridData onGetRealToVirtual(int index)
		{
			if (currentSortedUsersList.Count <= index)
			{
				return null;
			}
			int realIndex = 0;
			if (usersSortedAscending)
			{
				realIndex = currentSortedUsersList[index].index;
			} 
			else {
				realIndex = currentSortedUsersList[currentSortedUsersList.Count - index - 1].index;
			}

			
			return currentLightweightGridData[realIndex];
		}

		/// <summary>
		/// Image 0 marks a group and image 1 a single user.
		/// </summary>
		public Image OnGetImageForUsersMasterLevel(int rowIndex, int columnIndex, LightweightGridData parentData)
		{
			if (columnIndex == 0)
			{
				UserData ud = GetUserByIndex(rowIndex);
				if (ud == null)
				{
					return null;
				}
				if (ud.IsGroup)
				{
					return usersIcon.Images[0];
				}
				else
				{
					return usersIcon.Images[1];
				}
			}
			return null;
		}

		/// <summary>
		/// Returns a plain string rather than a StringWithColor, so user rows are never drawn in
		/// the disabled color.
		/// </summary>
		public object OnGetObjectForUsersMasterLevel(int rowIndex, int columnIndex, LightweightGridData parentData)
		{
			if (columnIndex == 0) 
			{
				UserData ud = GetUserByIndex(rowIndex);
				if (ud == null)
				{
					return null;
				}
				return ud.UserDescription;
			}
			return null;
		}

		
	
		/// <summary>
		/// Resolves the sorted child row under a user. The direction comes from the static
		/// UserData.AscendingSort, and the row is not range-checked.
		/// </summary>
		private UserChildData GetSortedChildData(int userIndex, int rowIndex)
		{
			UserData ud = currentUsersData[userIndex];
			int index;
		
			if (UserData.AscendingSort)
			{
				index = ud.SortedChildData[rowIndex].index;
			}
			else
			{
				index = ud.SortedChildData[ud.SortedChildData.Count - rowIndex - 1].index;
			}
			UserChildData returnVal = ud.UserChildData[index];
			return returnVal;
		}

		/// <summary>
		/// Column layout for user children: 0 is the type icon, 1 is the priority (text only, so
		/// null here), 2 is read and 3 is write. The disabled offset of 2 comes from the child's
		/// own Controlled flag.
		/// </summary>
		public Image OnGetImageForUsersDetailLevel(int rowIndex, int columnIndex, LightweightGridData parentData)
		{
			UserChildData ucd = GetSortedChildData(parentData.Index, rowIndex);
			int disabled = 0;
			if (!ucd.Controlled)
			{
				disabled = 2;
			}
			if (columnIndex == 0)
			{
				if (ucd.ChildType == UserChildData.ChildDataType.DeviceCategory)
				{
					return devicesIcons.Images[ResourceStructures.deviceCategoryImageIndexes[(ResourceStructures.DeviceCategories)ucd.ChildId]];
				} else if (ucd.ChildType == UserChildData.ChildDataType.Port)
				{
					return portsIcons.Images[ResourceStructures.portsImageIndexes[(ResourceStructures.DevicePorts)ucd.ChildId]];
				} else if (ucd.ChildType == UserChildData.ChildDataType.Device)
				{
					return devicesIcons.Images[ResourceStructures.deviceCategoryImageIndexes[(ResourceStructures.DeviceCategories)ucd.ChildId]];
				}
			}
			else if (columnIndex == 1)
			{
				
				return null;
			}
			else if (columnIndex == 2)
			{
				
				return checksIcons.Images[ucd.ReadAccess + disabled];
			}
			else if (columnIndex == 3)
			{
			
				if (ucd.HasWriteAccess)
				{
					return checksIcons.Images[ucd.WriteAccess + disabled];
				}
			}
			
			return null;
		}

		/// <summary>
		/// Text columns are 0 (description), 1 (priority) and 4 (status). Other columns return
		/// null.
		/// </summary>
		public object OnGetObjectForUserDetailLevel(int rowIndex, int columnIndex, LightweightGridData parentData)
		{
			StringWithColor returnObject = new StringWithColor();
			UserChildData ucd = GetSortedChildData(parentData.Index, rowIndex);

			// Set the value to a lighted gray color
			if (!ucd.Controlled)
			{
				returnObject.color = DisabledDeviceColor;
			}
			if (columnIndex == 0)
			{
				
				returnObject.value = ucd.Description;
				return returnObject;
			} else if (columnIndex == 1) 
			{
				returnObject.value = ucd.Priority.ToString();
				return returnObject;
			}
			else if (columnIndex == 4)
			{
			
				// A child without a write setting passes its read value for both arguments, so its
				// status reflects read access alone.
				if (ucd.HasWriteAccess)
				{
					returnObject.value = ResourceStructures.GetSecurityStatusMessage(ucd.ReadAccess, ucd.WriteAccess);
				}
				else
				{
					returnObject.value = ResourceStructures.GetSecurityStatusMessage(ucd.ReadAccess, ucd.ReadAccess);
				}
				return returnObject;
			}
		
			return null;
		}
		
		#region Right Pane functions

		/// <summary>
		/// Toggles the security between read only and read/write
		/// </summary>
		/// <param name="e"></param>
		private void ToggleSecurity(MouseEventArgs e)
		{
			// Finds the clicked column by adding up column widths until they pass the click X.
			// With widths 100, 80, 60, 60 and X = 170, the totals are 100 then 180, so colIndex =
			// 1 and gridTotalwidth = 180. A click right of all columns leaves colIndex at 0.
			int gridTotalwidth = 0;
			int colIndex =0;
			Point translatedPoint = usersGrid.PointToGrid(new Point(e.X, e.Y));
			for (int i = 0; i < usersGrid.Columns.Count; i++)
			{
				gridTotalwidth+= usersGrid.Columns[i].Width;
				if (translatedPoint.X <= gridTotalwidth)
				{
					colIndex = i;
					break;
				}

			}
			// The click counts only on a child row and within 9 pixels of the column centre, which
			// is gridTotalwidth minus half the width. For a 60-wide column ending at 240 the
			// centre is 210, so X from 201 to 219 is accepted.
			GridElement element = usersGrid.GetElementAt(translatedPoint);
			if (element == null)
			{
				return;
			}
			// Check if clicking in the middle of the column.
			
			if (element.ParentElement == null || Math.Abs(translatedPoint.X - (gridTotalwidth - usersGrid.Columns[colIndex].Width / 2)) > 9)
			{
				// Check we're clicking on a child row and that we're in the middle of the column
				return;
			}
			// 2 and 3 are read and write.
			if (colIndex == 2 || colIndex == 3)
			{
				// Maps the parent's displayed row to the real user. Children that are not
				// controlled are left unchanged.
				LightweightGridData parentData = onGetRealToVirtual(element.ParentElement.Index);
				UserData userParentData = currentUsersData[parentData.Index];
				UserChildData ucd = GetSortedChildData(parentData.Index, element.Index);
				if (!ucd.Controlled)
				{
					return;
				}		
				if (colIndex == 2)
				{
					// Read column: turning read off also clears write. Turning it on sets write as
					// well when the child has no separate write setting or is a port, so those go
					// straight to full access.
					if (ucd.ReadAccess == 1)
					{
						ucd.ReadAccess = 0;
						ucd.WriteAccess = 0;
					}
					else
					{
						ucd.ReadAccess = 1;
						if (!ucd.HasWriteAccess || ucd.ChildType == UserChildData.ChildDataType.Port)
						{
							ucd.WriteAccess = 1;
						}
					}
					UpdatePolicySettingsAccess(userParentData.CRMIIndex, ucd.ChildType, ucd.CRMIIndex, ucd.ReadAccess, ucd.WriteAccess);
				}

				else if (colIndex == 3 && ucd.HasWriteAccess)
				{
					// Write column, for children that have a write setting: turning write off
					// keeps read. Turning it on also forces read on, so write is never set without
					// read.
					if (ucd.WriteAccess == 1)
					{
						ucd.WriteAccess = 0;
					}
					else
					{
						ucd.ReadAccess = 1;
						ucd.WriteAccess = 1;
					}
					UpdatePolicySettingsAccess(userParentData.CRMIIndex, ucd.ChildType, ucd.CRMIIndex, ucd.ReadAccess, ucd.WriteAccess);
				}
				// Redraws this grid and marks the devices view for rebuilding, since both views
				// show the same settings.
				usersGrid.Refresh();
				deviceViewsNeedsRefreshing = true;
			}
		}

		/// <summary>
		/// Grants read and write to every selected child row in whichever view is active.
		/// ParentElement is dereferenced, so a selected top-level row would throw. The first
		/// uncontrolled item returns from the whole handler, which skips the remaining items as
		/// well as the refresh and flag.
		/// </summary>
		private void fullAccessToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (usersDevicesViewEnabled)
			{
				// multiple user select
				for (int i = 0; i < usersGrid.SelectedElementCount; i++)
				{
					LightweightGridData parentData = onGetRealToVirtual(usersGrid.SelectedElements[i].ParentElement.Index);
					UserData userParentData = currentUsersData[parentData.Index];
					UserChildData ucd = GetSortedChildData(parentData.Index, usersGrid.SelectedElements[i].Index);
					if (!ucd.Controlled)
					{
						return;
					}
					ucd.ReadAccess = 1;
					ucd.WriteAccess = 1;
					UpdatePolicySettingsAccess(userParentData.CRMIIndex, ucd.ChildType, ucd.CRMIIndex, 1, 1);
				}
				usersGrid.Refresh();
				deviceViewsNeedsRefreshing = true;
			}
			else
			{
				// multiple device select
				for (int i = 0; i < devicesGrid.SelectedElementCount; i++)
				{
					// In the devices view the controlled check uses the parent device. The user
					// and second-level CRMI indexes come from the child, in the same argument
					// order as the users view.
					LightweightGridData parentData = onGetRealToVirtualAlt(devicesGrid.SelectedElements[i].ParentElement.Index);
					DeviceData devData = currentDevicesData[parentData.Index];
					if (!devData.Controlled)
					{
						return;
					}
					
					DeviceChildData dcd = GetSortedDeviceChildData(parentData.Index, devicesGrid.SelectedElements[i].Index);
					
					dcd.ReadAccess = 1;
					dcd.WriteAccess = 1;
					UpdatePolicySettingsAccess(dcd.UserCRMIIndex, devData.ChildType, dcd.SecondLevelCRMIIndex, 1, 1);
				}
				devicesGrid.Refresh();
				userViewsNeedsRefreshing = true;
			}
		}

		/// <summary>
		/// Sets read-only, but only on children that have a write setting. In the devices view,
		/// port devices are also skipped, matching the toggle, where ports get write together with
		/// read.
		/// </summary>
		private void readToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (usersDevicesViewEnabled)
			{
				// multiple user select
				for (int i = 0; i < usersGrid.SelectedElementCount; i++)
				{
					LightweightGridData parentData = onGetRealToVirtual(usersGrid.SelectedElements[i].ParentElement.Index);
					UserData userParentData = currentUsersData[parentData.Index];
					UserChildData ucd = GetSortedChildData(parentData.Index, usersGrid.SelectedElements[i].Index);
					if (!ucd.Controlled)
					{
						return;
					}
					if (ucd.HasWriteAccess)
					{
						ucd.ReadAccess = 1;
						ucd.WriteAccess = 0;
						UpdatePolicySettingsAccess(userParentData.CRMIIndex, ucd.ChildType, ucd.CRMIIndex, 1, ucd.WriteAccess);
					}
				}
				usersGrid.Refresh();
				deviceViewsNeedsRefreshing = true;
			}
			else
			{
				// multiple device select
				for (int i = 0; i < devicesGrid.SelectedElementCount; i++)
				{
					LightweightGridData parentData = onGetRealToVirtualAlt(devicesGrid.SelectedElements[i].ParentElement.Index);
					DeviceData devData = currentDevicesData[parentData.Index];
					if (!devData.Controlled)
					{
						return;
					}
					
					DeviceChildData dcd = GetSortedDeviceChildData(parentData.Index, devicesGrid.SelectedElements[i].Index);
					if (dcd.HasWriteAccess && devData.ChildType!= UserChildData.ChildDataType.Port)
					{
						dcd.ReadAccess = 1;
						dcd.WriteAccess = 0;
						UpdatePolicySettingsAccess(dcd.UserCRMIIndex, devData.ChildType, dcd.SecondLevelCRMIIndex, 1, dcd.WriteAccess);
					}
				}
				devicesGrid.Refresh();
				userViewsNeedsRefreshing = true;
			}
		}

		/// <summary>
		/// Clears read and write on every selected child, with the same early return on the first
		/// uncontrolled item as the other menu handlers.
		/// </summary>
		private void noAccessToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (usersDevicesViewEnabled)
			{
				// multiple user select
				for (int i = 0; i < usersGrid.SelectedElementCount; i++)
				{
					LightweightGridData parentData = onGetRealToVirtual(usersGrid.SelectedElements[i].ParentElement.Index);
					UserData userParentData = currentUsersData[parentData.Index];
					UserChildData ucd = GetSortedChildData(parentData.Index, usersGrid.SelectedElements[i].Index);
					if (!ucd.Controlled)
					{
						return;
					}
					ucd.ReadAccess = 0;
					ucd.WriteAccess = 0;
					UpdatePolicySettingsAccess(userParentData.CRMIIndex, ucd.ChildType, ucd.CRMIIndex, 0, 0);
				}
				usersGrid.Refresh();
				deviceViewsNeedsRefreshing = true;
			}
			else
			{
				// multiple device select
				for (int i = 0; i < devicesGrid.SelectedElementCount; i++)
				{
					LightweightGridData parentData = onGetRealToVirtualAlt(devicesGrid.SelectedElements[i].ParentElement.Index);
					DeviceData devData = currentDevicesData[parentData.Index];
					if (!devData.Controlled)
					{
						return;
					}
					
					DeviceChildData dcd = GetSortedDeviceChildData(parentData.Index, devicesGrid.SelectedElements[i].Index);
					
					dcd.ReadAccess = 0;
					dcd.WriteAccess = 0;
					UpdatePolicySettingsAccess(dcd.UserCRMIIndex, devData.ChildType, dcd.SecondLevelCRMIIndex, 0, 0);
				}
				devicesGrid.Refresh();
				userViewsNeedsRefreshing = true;
			}
		}

		/// <summary>
		/// Only the left button toggles access; other buttons do nothing here.
		/// </summary>
		private void usersGrid_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				ToggleSecurity(e);
			}
			
		}

		/// <summary>
		/// Sets the priority in memory first, then moves the policySettings cursor to the user and
		/// then to the child by its type, logs the change and writes it. Categories and ports are
		/// written as a "priority" property; devices are fetched as an entry, changed and written
		/// back. If MoveToUser fails, nothing is stored but the in-memory value has already
		/// changed. Saving, and marking both trees and all computers obsolete, happens only when
		/// saveChanges is true.
		/// </summary>
		private void ChangeSecurityPrioritySettings(int userIndex,  UserChildData userChildData, int priority, bool saveChanges)
		{
			userChildData.Priority = priority;

			if (policySettings.MoveToUser(currentUsersData[userIndex].CRMIIndex))
			{
				if (userChildData.ChildType == UserChildData.ChildDataType.DeviceCategory)
				{
					if (policySettings.MoveToUserDeviceCategory(userChildData.CRMIIndex))
					{
						policiesLogging.AddLog(string.Format(Properties.Resources.ActionLogPriorityDevCategory,
							userChildData.Description, priority, currentUsersData[userIndex].UserName));
						policySettings.SetUserDeviceCategoryProperty("priority", userChildData.Priority.ToString());
					}
				}
				else if (userChildData.ChildType == UserChildData.ChildDataType.Device)
				{
					ESECCrmi.DeviceData.PolicySettingsDeviceEntry entryForDevice = policySettings.GetUserDevice(userChildData.CRMIIndex);
					if (entryForDevice != null)
					{
						policiesLogging.AddLog(string.Format(Properties.Resources.ActionLogPriorityDevice,
							userChildData.Description, priority, currentUsersData[userIndex].UserName));
						entryForDevice.Priority = userChildData.Priority;
						policySettings.UpdateUserDevice(entryForDevice);
					}
				}
				else
				{
					if (policySettings.MoveToUserPort(userChildData.CRMIIndex))
					{
						policiesLogging.AddLog(string.Format(Properties.Resources.ActionLogPriorityPort,
							userChildData.Description, priority, currentUsersData[userIndex].UserName));
						policySettings.SetUserPortProperty("priority", userChildData.Priority.ToString());
					}
				}

				if (saveChanges)
				{
					userTreeListChanged = true;
					devicesTreeListChanged = true;
					policySettings.Save();
					obsoleteAllComputers();
				}
			}
		}

		/// <summary>
		/// Lower numbers rank higher, so priority 1 cannot move up. This finds the largest priority
		/// below the selected one and swaps with the child that holds it. With priorities 1, 3, 5
		/// and 5 selected: priority = 3, the selected child becomes 3 and the other becomes 4.
		/// </summary>
		private void increasePriorityToolStripMenuItem_Click(object sender, EventArgs e)
		{
			LightweightGridData parentData = onGetRealToVirtual(usersGrid.SelectedElements[0].ParentElement.Index);
			UserData userParentData = currentUsersData[parentData.Index];
			UserChildData ucd = GetSortedChildData(parentData.Index, usersGrid.SelectedElements[0].Index);
			if (ucd.Priority > 1)
			{
				int priority = 0;
				for (int i = 0; i < userParentData.UserChildData.Count; i++)
				{
					if (userParentData.UserChildData[i].Priority < ucd.Priority)
					{
						priority = Math.Max(priority, userParentData.UserChildData[i].Priority);
					}
				}
				for (int i = 0; i < userParentData.UserChildData.Count; i++)
				{
					if (userParentData.UserChildData[i].Priority == priority)
					{
						UserChildData ucd2 = userParentData.UserChildData[i];
						int ucd1_index = 0;
						int ucd2_index = 0;
						// When sorted by column 0 or 1, the sorted entries are keyed by priority.
						// Both entries must be looked up by their old values before the priorities
						// change, then re-added under the new values with their real indexes and
						// re-sorted.
						if (userDevicesSortColumn == 0 || userDevicesSortColumn == 1)
						{
							ObjectWithIndex obj;
							obj = userParentData.SortedChildData.GetObjectForValue(ucd.Priority);
							ucd1_index = obj.index;
							userParentData.SortedChildData.Remove(obj);
							obj = userParentData.SortedChildData.GetObjectForValue(ucd2.Priority);
							ucd2_index = obj.index;
							userParentData.SortedChildData.Remove(obj);
						}
						ucd.Priority = priority;
						ucd2.Priority = priority + 1;
						if (userDevicesSortColumn == 0 || userDevicesSortColumn == 1)
						{
							userParentData.SortedChildData.Add(ucd.Priority, ucd1_index);
							userParentData.SortedChildData.Add(ucd2.Priority, ucd2_index);
						}
						userParentData.SortedChildData.Sort(this.SortList);

						
						// The first call passes false and the second true, so both changes are
						// saved together once.
						ChangeSecurityPrioritySettings(parentData.Index, ucd, ucd.Priority, false);
						ChangeSecurityPrioritySettings(parentData.Index, ucd2, ucd2.Priority, true);
						usersGrid.Refresh();
						// Moves the selection one row up so it follows the moved child, unless
						// that child is already the first nested row.
						if ((userDevicesSortColumn == 0 || userDevicesSortColumn == 1) && usersGrid.SelectedElements[0].Index > 0)
						{
							GridRow row = usersGrid.Rows[usersGrid.SelectedElements[0].ParentElement.Index];
							GridRow nestedRow = row.NestedRows[usersGrid.SelectedElements[0].Index - 1];
							usersGrid.SelectedElements.Clear();
							usersGrid.SelectElement(nestedRow);
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// 1000000 serves as the starting upper bound. The loop finds the smallest priority above
		/// the selected one; if none exists, no child matches that value and nothing changes. With
		/// priorities 2 and 5 and 2 selected: the other child takes 2 and the selected child
		/// becomes 3.
		/// </summary>
		private void decreasePriorityToolStripMenuItem_Click(object sender, EventArgs e)
		{
			LightweightGridData parentData = onGetRealToVirtual(usersGrid.SelectedElements[0].ParentElement.Index);
			UserData userParentData = currentUsersData[parentData.Index];
			UserChildData ucd = GetSortedChildData(parentData.Index, usersGrid.SelectedElements[0].Index);
			int priority = 1000000;
			for (int i = 0; i < userParentData.UserChildData.Count; i++)
			{
				if (userParentData.UserChildData[i].Priority > ucd.Priority)
				{
					priority = Math.Min(priority, userParentData.UserChildData[i].Priority);
				}
			}
			for (int i = 0; i < userParentData.UserChildData.Count; i++)
			{
				if (userParentData.UserChildData[i].Priority == priority) 
				{
					UserChildData ucd2 = userParentData.UserChildData[i];
					int ucd1_index = 0;
					int ucd2_index = 0;
					if (userDevicesSortColumn == 0 || userDevicesSortColumn == 1)
					{
						ObjectWithIndex obj;
						obj = userParentData.SortedChildData.GetObjectForValue(ucd.Priority);
						ucd1_index = obj.index;
						userParentData.SortedChildData.Remove(obj);
						obj = userParentData.SortedChildData.GetObjectForValue(ucd2.Priority);
						ucd2_index = obj.index;
						userParentData.SortedChildData.Remove(obj);
					}
					ucd2.Priority = ucd.Priority;
					ucd.Priority++;
					if (userDevicesSortColumn == 0 || userDevicesSortColumn == 1)
					{
						userParentData.SortedChildData.Add(ucd.Priority, ucd1_index);
						userParentData.SortedChildData.Add(ucd2.Priority, ucd2_index);
					}
					userParentData.SortedChildData.Sort(this.SortList);

					ChangeSecurityPrioritySettings(parentData.Index, ucd, ucd.Priority, false);
					ChangeSecurityPrioritySettings(parentData.Index, ucd2, ucd2.Priority, true);
					usersGrid.Refresh();
					// Moves the selection one row down after the swap, as long as the child is not
					// the last nested row.
					if ((userDevicesSortColumn == 0 || userDevicesSortColumn == 1) && usersGrid.SelectedElements[0].Index < usersGrid.Rows[usersGrid.SelectedElements[0].ParentElement.Index].NestedRows.Count - 1)
					{
						GridRow row = usersGrid.Rows[usersGrid.SelectedElements[0].ParentElement.Index];
						GridRow nestedRow = row.NestedRows[usersGrid.SelectedElements[0].Index + 1];
						usersGrid.SelectedElements.Clear();
						usersGrid.SelectElement(nestedRow);
					}
					break;
				}
			}
		}

		/// <summary>
		/// first stays true until a user (top-level) row is seen. powerUser is set if any selected
		/// user is a power user, isChild if any child row is selected, and isProtected if any
		/// selected child has a write setting, which is what enables the Read item.
		/// </summary>
		private void usersGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			bool first = true;
			bool powerUser = false;
			bool isChild = false;
			bool isProtected = false;
			for (int i = 0; i < usersGrid.SelectedElementCount; i++)
			{
				if (usersGrid.SelectedElements[i].ParentElement != null)
				{
					isChild = true;
					LightweightGridData parentData = onGetRealToVirtual(usersGrid.SelectedElements[i].ParentElement.Index);
					UserData ud = currentUsersData[parentData.Index];
					UserChildData ucd = GetSortedChildData(parentData.Index, usersGrid.SelectedElements[i].Index);
					if (ucd.HasWriteAccess)
					{
						isProtected = true;
					}
				}
				else
				{
					
					UserData ud = GetUserByIndex(usersGrid.SelectedElements[i].Index);
					if ((ud != null) && ud.PowerUser)
					{
						powerUser = true;						
					}
					first = false;
					
				}
			}
			
			actionSecurityUnifiedDelete.Enabled = (usersGrid.SelectedElementCount > 0);
			// These defaults allow the priority actions only when child rows are selected and no
			// user row is. The branches below narrow them further.
			actionSecurityDecreasePriority.Enabled = (powerUser || !isChild) ? false : first;
			actionSecurityIncreasePriority.Enabled = (powerUser || !isChild) ? false : first;
			actionSecurityProperty.Enabled = (!powerUser && first != false && usersGrid.SelectedElementCount == 1);
			readToolStripMenuItem.Enabled = isProtected;

			// A power-user selection takes the power-user menu first, whatever else is selected.
			if (powerUser)
			{
				usersGrid.ContextMenuStrip = securityPowerUserMenu;
			}
			else if (first && usersGrid.SelectedElementCount > 0) // Selected only child rows
			{
				// The branch above handles selections of child rows only. Priority moves need
				// exactly one row. Properties are offered only for a single Device child, so both
				// property controls are cleared first and set again from that child.
				increasePriorityToolStripMenuItem.Visible = true;

				decreasePriorityToolStripMenuItem.Visible = true;
				increasePriorityToolStripMenuItem.Enabled = (usersGrid.SelectedElementCount == 1);
				decreasePriorityToolStripMenuItem.Enabled = (usersGrid.SelectedElementCount == 1);
				
				// Reset here to avoid problems while keeping  the logic.
				propertiesToolStripMenuItem.Enabled = false;
				actionSecurityProperty.Enabled = false;
				if (usersGrid.SelectedElementCount == 1)
				{
					LightweightGridData parentData = onGetRealToVirtual(usersGrid.SelectedElements[0].ParentElement.Index);
					UserData ud = currentUsersData[parentData.Index];
					UserChildData ucd = GetSortedChildData(parentData.Index, usersGrid.SelectedElements[0].Index);
					propertiesToolStripMenuItem.Enabled = (ucd.ChildType == UserChildData.ChildDataType.Device);
					actionSecurityProperty.Enabled = propertiesToolStripMenuItem.Enabled;
				}

				usersGrid.ContextMenuStrip = securityMenuGrid;
				actionSecurityDecreasePriority.Enabled = (usersGrid.SelectedElementCount == 1);
				actionSecurityIncreasePriority.Enabled = (usersGrid.SelectedElementCount == 1);
			}
			else if (!first && usersGrid.SelectedElementCount > 0) // Selected only users
			{
				// The branch above handles any selection with a user row and no power user, mixed
				// selections included. Delete is disabled while userGridThreadIsRunning is set.
				deletePermissionsToolStripMenuItem.Enabled = !userGridThreadIsRunning;
				usersGrid.ContextMenuStrip = securityFirstLevelMenu;
				actionSecurityDecreasePriority.Enabled = false;
				actionSecurityIncreasePriority.Enabled = false;
			}
			else
			{
				// Reached only with an empty selection.
				usersGrid.ContextMenuStrip = securityTreeMenu;
				actionSecurityDecreasePriority.Enabled = false;
				actionSecurityIncreasePriority.Enabled = false;
				actionSecurityUnifiedDelete.Enabled = false;
			}
			
		}
		#endregion
	}
}
