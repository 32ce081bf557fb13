/*
 * Lets the user move users and groups between an "available" list and a "selected" list, starting
 * from the semicolon-separated ids in UsersText and GroupsText and writing the final selection
 * back to them. Each side keeps a List<UserRow> of rows plus a SortedList whose keys order the
 * rows by name and whose values are positions in that list. The virtual list views ask for text
 * and icons by display index, which is translated through the sorted keys. UsersText and
 * GroupsText must be set to non-null strings before the form loads, because Load splits them, and
 * they should be read after it closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ESECCrmi.Settings;

namespace ProtectionPolicies {
    public partial class AlertUsers : Form {
        /// <summary>
        /// Semicolon-separated user ids; after closing it holds no trailing separator, and it is
        /// empty when no user is selected.
        /// </summary>
        private string usersText;
        private string groupsText;

        /// <summary>
        /// Rows in insertion order; sortedAvailableUsers stores positions into this list, so any
        /// change here must be followed by RefreshIndexes before the view queries it again.
        /// </summary>
        private List<UserRow> availableUsersList;
        private SortedList<string, int> sortedAvailableUsers;
        /// <summary>
        /// When false, GetAvailableUserByIndex reads the sorted keys from the end, giving
        /// descending name order.
        /// </summary>
        private bool availableUsersSortedAscending;

        private List<UserRow> selectedUsersList;
        private SortedList<string, int> sortedSelectedUsers;
        private bool selectedUsersSortedAscending;

        /// <summary>
        /// Walked as cursors with MoveFirst/MoveNext in LoadSelectedUsers to list every stored user
        /// and group.
        /// </summary>
        private Users users;
        private Groups groups;
        /// <summary>
        /// Keeps Shown from applying the hover selection more than once.
        /// </summary>
        private bool listViewsInitialized;
        #region Properties
        public string UsersText
        {
            get
            {
                return usersText;
            }
            set
            {
                usersText = value;
            }
        }

        public string GroupsText
        {
            get
            {
                return groupsText;
            }
            set
            {
                groupsText = value;
            }
        }
        #endregion

        /// <summary>
        /// Both lists start empty and sort ascending until LoadSelectedUsers fills them.
        /// </summary>
        public AlertUsers() {
            InitializeComponent();

            users = new Users();
            groups = new Groups();

            availableUsersList = new List<UserRow>();
            sortedAvailableUsers = new SortedList<string, int>();

            selectedUsersList = new List<UserRow>();
            sortedSelectedUsers = new SortedList<string, int>();

            selectedUsersSortedAscending = true;
            availableUsersSortedAscending = true;
        }

        private void AlertUsers_Load(object sender, EventArgs e) {
            LoadSelectedUsers();
        }

        /// <summary>
        /// Builds each string by appending "id;" per selected row and then cutting the last
        /// character. For example, users g1 and g2 give "g1;g2;", which becomes "g1;g2".
        /// </summary>
        private void SaveSelectedUsers() {
            usersText = "";
            groupsText = "";
            for (int i = 0; i < selectedUsersList.Count; i++) {
                if (selectedUsersList[i].IsGroup) {
                    groupsText += selectedUsersList[i].Guid + ";";
                } else {
                    usersText += selectedUsersList[i].Guid + ";";
                }
            }

            if (!usersText.Equals("")) {
                usersText = usersText.Substring(0, usersText.Length - 1);
            }

            if (!groupsText.Equals("")) {
                groupsText = groupsText.Substring(0, groupsText.Length - 1);
            }
        }

        /// <summary>
        /// Every stored user and group becomes exactly one row, placed in the selected list if its
        /// id appears in the matching text and in the available list otherwise, so repeated ids in
        /// the text never duplicate a row.
        /// </summary>
        private void LoadSelectedUsers() {
            List<string> usersGuidsList = new List<string>();
            usersGuidsList.AddRange(usersText.Split(";".ToCharArray()));

            List<string> groupsGuidsList = new List<string>();
            groupsGuidsList.AddRange(groupsText.Split(";".ToCharArray()));

            // The loop ends when MoveNextUser reports no further user.
            bool successfull = users.MoveFirstUser();
            UserRow userRow;
            int i, j;

            while (successfull) {
                userRow = new UserRow();
                userRow.UserName = users.GetUserProperty("General", "name");
                userRow.Guid = users.GetUserProperty("General", "id");
                userRow.IsGroup = false;

                if (usersGuidsList.Contains(userRow.Guid)) {
                    i = selectedUsersList.Count;
                    selectedUsersList.Add(userRow);
                    // The key is the display name plus the row's list position. SortedList throws
                    // on a duplicate key, so this keeps two entries with the same name apart. For
                    // example, "Admin" at positions 3 and 12 gives keys "Admin0000000003" and "Admin0000000012".
                    sortedSelectedUsers.Add(userRow.UserName + i.ToString("D10"), i);
                } else {
                    j = availableUsersList.Count;
                    availableUsersList.Add(userRow);
                    sortedAvailableUsers.Add(userRow.UserName + j.ToString("D10"), j);
                }

                successfull = users.MoveNextUser();
            }

            // Groups are appended after all users, so they take the later list positions, while
            // display order still comes from the name-based keys.
            successfull = groups.MoveFirstGroup();
            while (successfull) {
                UserRow groupRow = new UserRow();
                groupRow.UserName = groups.GetGroupProperty("name");
                groupRow.Guid = groups.GetGroupProperty("id");
                groupRow.IsGroup = true;

                if (groupsGuidsList.Contains(groupRow.Guid)) {
                    i = selectedUsersList.Count;
                    selectedUsersList.Add(groupRow);
                    sortedSelectedUsers.Add(groupRow.UserName + i.ToString("D10"), i);
                } else {
                    j = availableUsersList.Count;
                    availableUsersList.Add(groupRow);
                    sortedAvailableUsers.Add(groupRow.UserName + j.ToString("D10"), j);
                }
                successfull = groups.MoveNextGroup();
            }

            // In virtual mode the view shows exactly VirtualListSize rows and asks for each one
            // through the Query handlers, so the size must equal the key count.
            lvAvailableUsers.VirtualListSize = (availableUsersList.Count);
            lvSelectedUsers.VirtualListSize = (selectedUsersList.Count);
            lvAvailableUsers.Refresh();
            lvSelectedUsers.Refresh();
        }

        /// <summary>
        /// Maps a display index to a row through the sorted keys. For example, with 3 keys and
        /// descending order, index 0 reads Keys[3 - 1] = Keys[2]. It returns null for an index at
        /// or past the key count.
        /// </summary>
        private UserRow GetSelectedUserByIndex(int sortedIndex) {
            if (sortedSelectedUsers.Keys.Count <= sortedIndex)
                return null;

            int userRowIndex = 0;
            if (selectedUsersSortedAscending) {
                userRowIndex = sortedSelectedUsers[sortedSelectedUsers.Keys[sortedIndex]];
            } else {
                userRowIndex =
                    sortedSelectedUsers[sortedSelectedUsers.Keys[sortedSelectedUsers.Keys.Count - (sortedIndex + 1)]];
            }
            return selectedUsersList[userRowIndex];
        }

        private UserRow GetAvailableUserByIndex(int sortedIndex) {
            if (sortedAvailableUsers.Keys.Count <= sortedIndex)
                return null;

            int userRowIndex = 0;
            if (availableUsersSortedAscending) {
                userRowIndex = sortedAvailableUsers[sortedAvailableUsers.Keys[sortedIndex]];
            } else {
                userRowIndex = sortedAvailableUsers[sortedAvailableUsers.Keys[sortedAvailableUsers.Keys.Count - (sortedIndex + 1)]];
            }
            return availableUsersList[userRowIndex];
        }

        /// <summary>
        /// Only column 0 gets text; any other sub-item stays empty.
        /// </summary>
        private void lvAvailableUsers_QueryItemText(int item, int subItem, out string text) {
            text = "";
            UserRow userRow = GetAvailableUserByIndex(item);

            if (subItem == 0) {
                text = userRow.UserName;
            }
        }

        /// <summary>
        /// Image 1 is the group icon and 0 the user icon, matching the order of the images in
        /// ilUsers; -1 means no image.
        /// </summary>
        private void lvAvailableUsers_QueryItemImage(int item, int subItem, out int imageIndex) {
            imageIndex = -1;
            UserRow userRow = GetAvailableUserByIndex(item);

            if (subItem == 0) {
                if (userRow.IsGroup) {
                    imageIndex = 1;
                } else {
                    imageIndex = 0;
                }
            }
        }

        private void lvSelectedUsers_QueryItemText(int item, int subItem, out string text) {
            text = "";
            UserRow userRow = GetSelectedUserByIndex(item);

            if (subItem == 0) {
                text = userRow.UserName;
            }
        }

        private void lvSelectedUsers_QueryItemImage(int item, int subItem, out int imageIndex) {
            imageIndex = -1;
            UserRow userRow = GetSelectedUserByIndex(item);

            if (subItem == 0) {
                if (userRow.IsGroup) {
                    imageIndex = 1;
                } else {
                    imageIndex = 0;
                }
            }
        }

        /// <summary>
        /// The rows are looked up first, because SelectedIndices are display positions resolved
        /// through sortedAvailableUsers, whose stored list positions become invalid once any row is
        /// removed.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e) {
            List<UserRow> selectedUsersToAdd = new List<UserRow>();

            for (int c = 0; c < lvAvailableUsers.SelectedIndices.Count; c++) {
                UserRow selectedUser = GetAvailableUserByIndex(lvAvailableUsers.SelectedIndices[c]);
                selectedUsersToAdd.Add(selectedUser);
            }

            for (int c = 0; c < selectedUsersToAdd.Count; c++) {
                availableUsersList.Remove(selectedUsersToAdd[c]);
                selectedUsersList.Add(selectedUsersToAdd[c]);
            }

            // The moved rows now sit at new list positions, so both sorted indexes must be rebuilt
            // before the views repaint.
            RefreshIndexes();
            ToggleEnableButtons();
        }

        /// <summary>
        /// Clears and rebuilds both sorted indexes from the current list positions, resizes the
        /// views to match, repaints them and reapplies the hover selection to both views.
        /// </summary>
        private void RefreshIndexes() {
            sortedAvailableUsers.Clear();
            for (int c = 0; c < availableUsersList.Count; c++) {
                sortedAvailableUsers.Add(availableUsersList[c].UserName + c.ToString("D10"), c);
            }

            sortedSelectedUsers.Clear();
            for (int c = 0; c < selectedUsersList.Count; c++) {
                sortedSelectedUsers.Add(selectedUsersList[c].UserName + c.ToString("D10"), c);
            }

            lvAvailableUsers.VirtualListSize = (availableUsersList.Count);
            lvSelectedUsers.VirtualListSize = (selectedUsersList.Count);
            lvAvailableUsers.Refresh();
            lvSelectedUsers.Refresh();

            InteropUtils.CreateHoverSelectionForListView(lvAvailableUsers);
            InteropUtils.CreateHoverSelectionForListView(lvSelectedUsers);
        }

        /// <summary>
        /// Removed rows are appended to the end of the available list; where they appear on screen
        /// still depends only on their names.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e) {
            List<UserRow> selectedUsersToRemove = new List<UserRow>();

            for (int c = 0; c < lvSelectedUsers.SelectedIndices.Count; c++) {
                UserRow selectedUser = GetSelectedUserByIndex(lvSelectedUsers.SelectedIndices[c]);
                selectedUsersToRemove.Add(selectedUser);
            }

            for (int c = 0; c < selectedUsersToRemove.Count; c++) {
                availableUsersList.Add(selectedUsersToRemove[c]);
                selectedUsersList.Remove(selectedUsersToRemove[c]);
            }

            RefreshIndexes();
            ToggleEnableButtons();
        }

        /// <summary>
        /// Runs on every close, whether through OK or Cancel, so the caller uses DialogResult to
        /// decide whether to keep the rebuilt strings.
        /// </summary>
        private void AlertUsers_FormClosing(object sender, FormClosingEventArgs e) {
            SaveSelectedUsers();
        }

        /// <summary>
        /// Reuses the Add handler; the sender and event arguments are not read, so passing null is
        /// harmless.
        /// </summary>
        private void lvAvailableUsers_MouseDoubleClick(object sender, MouseEventArgs e) {
            btnAdd_Click(null, null);
        }

        private void lvSelectedUsers_MouseDoubleClick(object sender, MouseEventArgs e) {
            btnRemove_Click(null, null);
        }


        /// <summary>
        /// When the selection drops to zero the timer is started, so ToggleEnableButtons runs once
        /// more on its next tick.
        /// </summary>
        private void lvAvailableUsers_SelectedIndexChanged(object sender, EventArgs e) {
            if (lvAvailableUsers.SelectedIndices.Count == 0) {
                timerListViews.Enabled = true;
            }
            ToggleEnableButtons();
        }

        /// <summary>
        /// Each button is enabled only while its source view has at least one selected row.
        /// </summary>
        private void ToggleEnableButtons() {
            btnAdd.Enabled = (lvAvailableUsers.SelectedIndices.Count > 0);
            btnRemove.Enabled = (lvSelectedUsers.SelectedIndices.Count > 0);
        }

        /// <summary>
        /// Disabling the timer inside the tick makes each start produce a single extra check.
        /// </summary>
        private void timerListViews_Tick(object sender, EventArgs e) {
            ToggleEnableButtons();
            timerListViews.Enabled = false;
        }

        private void lvSelectedUsers_SelectedIndexChanged(object sender, EventArgs e) {
            if (lvSelectedUsers.SelectedIndices.Count == 0) {
                timerListViews.Enabled = true;
            }
            ToggleEnableButtons();
        }

        /// <summary>
        /// The hover selection is applied here on the first showing, and the buttons are then set
        /// to match the current selection, which disables both when nothing is selected.
        /// </summary>
        private void AlertUsers_Shown(object sender, EventArgs e) {
            this.SuspendLayout();
            
            if (!listViewsInitialized) {
                InteropUtils.CreateHoverSelectionForListView(lvAvailableUsers);
                InteropUtils.CreateHoverSelectionForListView(lvSelectedUsers);
                listViewsInitialized = true;
            }

            this.ResumeLayout();

            ToggleEnableButtons();
        }
    }
}
