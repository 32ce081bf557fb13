/*
 * Edits the EncryptionSupport section of a policy. The section holds a list of users with read and
 * write rights, and a file-type filter (inherit, allow all or block all) where each file type
 * lists the users it applies to. Load copies the settings into usersList, usersDictionary and
 * fileTypesRows. The two virtual list views draw straight from those lists through their
 * RetrieveVirtualItem handlers, so every change to a list must be followed by resetting
 * VirtualListSize and calling Refresh. SaveData deletes the Users, FileUsers and FileFilter
 * subnodes, rebuilds them from the in-memory lists and saves. Selection changes start a short
 * timer, and its tick updates the enabled state of the buttons once.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ESECCrmi;

using ControlModelingEntities;
using ObjectPickerUtilities = DeviceScan.ObjectPickerUtilities;

namespace ProtectionPolicies
{
    public partial class EncryptionBitLockerProperty : CommonUtils.PropertyPage.PropertyPageBase
    {
        #region Class Properties

        /// <summary>
        /// Settings document handed to the constructor. Its calls act on a selected node
        /// (SelectNode) and a subnode cursor (MoveFirstSubNode/MoveNextSubNode), so each property
        /// read or write depends on the select or move that came before it.
        /// </summary>
        private PolicySettings policySettings;

        // Permissions
        private List<UserGroupDataEx> usersList;
        /// <summary>
        /// Column that sorts the users list: 0 compares the users themselves, 1 read rights, any
        /// other value write rights.
        /// </summary>
        private int usersSortColumn;
        /// <summary>
        /// Flipped by clicking the same column header again, and reset to true when a different
        /// column is clicked.
        /// </summary>
        private bool usersSortAscending;

        /// <summary>
        /// Every user referenced by any file-type row, keyed by UserName. Rows hold only name
        /// strings, which are looked up here. The whole dictionary is saved under FileUsers, and
        /// btnRemove_Click drops keys no row still uses.
        /// </summary>
        private Dictionary<string, UserRow> usersDictionary;
        /// <summary>
        /// Backs lvFileTypes: a virtual item index is an index into this list, so sorting the list
        /// reorders what is shown.
        /// </summary>
        private List<FileTypeRow> fileTypesRows;
        /// <summary>
        /// Created on the first Add or Edit and reused afterwards; its lists are reset before each
        /// ShowDialog.
        /// </summary>
        private FileTypeUsers usersDialog;
        private int fileTypeSortColumn;
        private bool fileTypeSortAscending;

        /// <summary>
        /// Filled once in the constructor; each entry pairs an id with a pipe-joined list of
        /// extensions.
        /// </summary>
        private List<KnownFileType> knownFileTypesList;

        /// <summary>
        /// True only until the add-permissions button first gets focus.
        /// </summary>
        private bool focusFix;
        /// <summary>
        /// Set after every save and exposed through ContentWasChanged; loading does not clear it.
        /// </summary>
        private bool contentWasChanged = false;

        /// <summary>
        /// Argument for the FindUser predicate, because List.FindIndex passes only the element. It
        /// is assigned just before each FindIndex call, and as a static field it is shared by all
        /// instances of the page.
        /// </summary>
        private static UserGroupData userToFind;
        /// <summary>
        /// Argument for the FindFileType predicate; assigned in btnAdd_Click before
        /// fileTypesRows.Find.
        /// </summary>
        private string fileTypeToFind;
        /// <summary>
        /// UserGroupData plus read and write rights, with the ordering used by the permissions
        /// list.
        /// </summary>
        private class UserGroupDataEx : UserGroupData, System.IComparable
        {
            public UserGroupDataEx()
            {
            }

            /// <summary>
            /// Used for users picked in the browser: copies identity fields, and a newly added user
            /// starts with both read and write rights.
            /// </summary>
            public UserGroupDataEx(UserGroupData data)
            {
                UserName = data.UserName;
                UserDescription = data.UserDescription;
                Sid = data.Sid;
                IsGroup = data.IsGroup;

                WriteRights = true;
                ReadRights = true;
            }

            /// <summary>
            /// Identity test for duplicate detection: group flag, SID and name must all match; the
            /// description is ignored.
            /// </summary>
            public bool IsSameUser(UserGroupData data)
            {
                return (data.IsGroup == IsGroup &&
                    data.Sid == Sid &&
                    data.UserName == UserName);
            }

            /// <summary>
            /// Orders by description when both users have one, otherwise by name. For example, a
            /// group described as "Administrators" against a user with an empty description is
            /// compared by UserName. Any other argument type throws ArgumentException.
            /// </summary>
            public int CompareTo(object obj)
            {
                if (obj is UserGroupDataEx)
                {
                    UserGroupDataEx data = (UserGroupDataEx)obj;

                    // Groups already have a description, but users don't
                    if (UserDescription.Length>0 && data.UserDescription.Length>0)
                        return UserDescription.CompareTo(data.UserDescription);
                    else
                        return UserName.CompareTo(data.UserName);

                }
                else
                    throw new ArgumentException("The object is not a UserGroupDataEx object");
            }

            bool readRights;
            bool writeRights;
            public bool ReadRights
            {
                get { return readRights; }
                set { readRights = value; }
            }
            public bool WriteRights
            {
                get { return writeRights; }
                set { writeRights = value; }
            }
        }
        #endregion

        #region Construct/Destruct

        /// <summary>
        /// Sets up empty lists and sorting by column 0 ascending. It gives both list views the
        /// arrow images for their headers and loads the known file types. The policy itself is read
        /// later, in the Load handler.
        /// </summary>
        public EncryptionBitLockerProperty(PolicySettings policySettings)
        {
            InitializeComponent();

            contentWasChanged = false;
            this.policySettings = policySettings;

            usersList = new List<UserGroupDataEx>();
            usersDictionary = new Dictionary<string, UserRow>();
            usersSortColumn = 0;
            usersSortAscending = true;

            focusFix = true;

            fileTypesRows = new List<FileTypeRow>();
            fileTypeSortColumn = 0;
            fileTypeSortAscending = true;

            CommonUtils.ListViewUtils.Initialize(lvUsers, imageListArrows);
            CommonUtils.ListViewUtils.Initialize(lvFileTypes, imageListArrows);

            knownFileTypesList = new List<KnownFileType>();
            LoadKnownFileTypes();
        }

        public bool ContentWasChanged
        {
            get { return contentWasChanged; }
            set { contentWasChanged = value; }
        }
        #endregion

        #region Load Settings
        /// <summary>
        /// Calls LoadSettings before computing button states, and clears IsDirty last. Checking the
        /// radio buttons during loading fires rbUseExisting_CheckedChanged, which sets IsDirty to
        /// true.
        /// </summary>
        private void EncryptionProperty_Load(object sender, EventArgs e)
        {
            // Read the data here because there's trouble in the constructor
            LoadSettings();

            // Let the buttons set their own enabled/disabled states
            UpdatePermissionsPage();
            UpdateFileFilterPage();

            IsDirty = false;
        }

        /// <summary>
        /// Without an EncryptionSupport node nothing is loaded, and the filter is left on the
        /// inherit option.
        /// </summary>
        private void LoadSettings()
        {
            if(policySettings.SelectNode("EncryptionSupport") == true)
            {
                LoadPermissions();
                LoadFileTypeFilters();
            }
            else
            {
                rbUseExisting.Checked = true;                
            }
        }

        /// <summary>
        /// Walks each Users/User subnode of the selected EncryptionSupport node. A flag attribute
        /// counts as true only when it is exactly "1". Entries with both name and description empty
        /// are skipped, and the list view is resized to the result.
        /// </summary>
        private void LoadPermissions()
        {
            usersList.Clear();

            bool succeeded = policySettings.MoveFirstSubNode("Users/User");
            while(succeeded == true)
            {
                UserGroupDataEx data = new UserGroupDataEx();
                data.UserName = policySettings.GetSubNodeProperty("name");
                data.Sid = policySettings.GetSubNodeProperty("sid");
                data.IsGroup = policySettings.GetSubNodeProperty("isGroup") == "1";
                data.UserDescription = policySettings.GetSubNodeProperty("description");
                data.ReadRights = policySettings.GetSubNodeProperty("readAccess") == "1";
                data.WriteRights = policySettings.GetSubNodeProperty("writeAccess") == "1";

                //show only valid users
                if (data.UserDescription.Length > 0 || data.UserName.Length > 0)
                {
                    usersList.Add(data);
                }


                succeeded = policySettings.MoveNextSubNode("Users/User");
            }

            lvUsers.VirtualListSize = usersList.Count;
        }

        /// <summary>
        /// Starts from the inherit option. Any inherit value other than "0" keeps inherit;
        /// otherwise an operation of exactly "allowAll" selects allow, and any other value selects
        /// block.
        /// </summary>
        private void LoadFileTypeFilters()
        {
            usersDictionary.Clear();
            fileTypesRows.Clear();

            rbUseExisting.Checked = true;
            if (policySettings.SelectNode("EncryptionSupport/FileFilter") == true)
            {
                bool inherit = policySettings.GetNodeProperty("inherit") != "0";
                bool allowAll = policySettings.GetNodeProperty("operation") == "allowAll";

                if (inherit == true)
                    rbUseExisting.Checked = inherit;
                else
                {
                    rbAllowAll.Checked = allowAll;
                    rbBlockAll.Checked = !allowAll;
                }

                // FileUsers and FileFilter are read as subnode paths relative to
                // EncryptionSupport, so that node must be selected again first.
                policySettings.SelectNode("EncryptionSupport");   // leave the file types node
                bool succeeded = policySettings.MoveFirstSubNode("FileUsers/User");
                while (succeeded == true)
                {
                    UserRow data = new UserRow();
                    data.UserName = policySettings.GetSubNodeProperty("name");
                    data.Sid = policySettings.GetSubNodeProperty("sid");
                    data.IsGroup = policySettings.GetSubNodeProperty("isGroup") == "1";
                    data.UserDescription = policySettings.GetSubNodeProperty("description");

                    //show only valid users
                    if (data.UserDescription.Length > 0 || data.UserName.Length > 0)
                    {
                        // Each UserName may appear only once under FileUsers, because
                        // Dictionary.Add throws on a repeated key.
                        usersDictionary.Add(data.UserName, data);
                    }

                    succeeded = policySettings.MoveNextSubNode("FileUsers/User");
                }

                // Each File subnode becomes a row. A type containing '|' is a known type's
                // extension list and is shown by that type's id; for example, "doc|docx" matching
                // a known entry shows its id. GetKnownFileType returns "" when nothing matches.
                succeeded = policySettings.MoveFirstSubNode("FileFilter/File");
                while (succeeded == true)
                {
                    FileTypeRow data = new FileTypeRow();
                    // it might be separated by pipes
                    data.AssociatedTypes = GetTypeValue(policySettings);
                    if(data.AssociatedTypes.IndexOf("|") != -1)
                    {
                        // it's one of the well known file types and the writer will deal with it
                        data.FileType = GetKnownFileType(data.AssociatedTypes);
                    }
                    else
                        data.FileType = data.AssociatedTypes;
                    
                    // The users attribute is a semicolon list of names that are keys in
                    // usersDictionary; an empty attribute gives no entries.
                    string[] users = policySettings.GetSubNodeProperty("users").Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    List<string> userList = new List<string>();
                    userList.AddRange(users);
                    data.UsersList = userList;

                    // Icons are appended to ilFileTypes and the row keeps the index of its own
                    // icon; a row without an icon does not get ImageIndex set here.
                    Icon icon = InteropUtils.GetIconForExtension("."+data.FileType);
                    if (icon != null)
                    {
                        ilFileTypes.Images.Add(icon);
                        data.ImageIndex = ilFileTypes.Images.Count - 1;
                    }
                    fileTypesRows.Add(data);
                    
                    succeeded = policySettings.MoveNextSubNode("FileFilter/File");
                }

                // Applies the current sort column and direction, and header image 0 (up) or 1
                // (down), before sizing the view.
                fileTypesRows.Sort(CompareFileTypes);
                CommonUtils.ListViewUtils.SetHeaderImage(lvFileTypes.Columns[fileTypeSortColumn], fileTypeSortAscending ? 0 : 1);
                lvFileTypes.VirtualListSize = fileTypesRows.Count;
                lvFileTypes.Refresh();
            }
        }

        /// <summary>
        /// Turns each known type's "types" attribute into a pipe-joined list. For example, "doc,
        /// docx" splits on commas and spaces with empty parts removed into ["doc","docx"], which
        /// gives "doc|docx". An empty attribute leaves types as "", and GetAssociatedTypes then
        /// matches that entry by id.
        /// </summary>
        private void LoadKnownFileTypes()
        {
            ESECCrmi.Settings.KnownFileTypes knownTypes = new ESECCrmi.Settings.KnownFileTypes();
            if (knownTypes.FileTypeNodesCount() == 0)
                return;

            bool succeeded = knownTypes.MoveFirstFileType();
            while (succeeded == true)
            {
                KnownFileType data;
                data.id = knownTypes.GetFileTypeProperty("id");

                // we need to build the string with the pipes
                data.types = "";
                string types = knownTypes.GetFileTypeProperty("types");
                if (!string.IsNullOrEmpty(types))
                {
                    string[] split = types.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int type = 0; type < split.GetLength(0); type++)
                    {
                        data.types += split[type];
                        if (type < split.GetLength(0) - 1)
                            data.types += '|';
                    }
                }

                knownFileTypesList.Add(data);

                succeeded = knownTypes.MoveNextFileType();
            }
        }

        /// <summary>
        /// Maps the FileTypeEmpty resource text (case-insensitive) back to "", and passes any other
        /// value through unchanged.
        /// </summary>
        string ProcessFileType(string fileType)
        {
            string newType = fileType;

            if (string.Compare(fileType, Properties.Resources.FileTypeEmpty, true) == 0)
                newType = "";

            return newType;
        }


        #endregion

        #region Save Settings
        /// <summary>
        /// Adds EncryptionSupport under the root path when it is missing, then rewrites permissions
        /// and filters and saves. contentWasChanged is set even when the node could not be
        /// selected.
        /// </summary>
        private void EncryptionProperty_SaveData(bool isNew, CommonUtils.PropertyPage.PropertyPageBase sender)
        {
            if (policySettings.SelectNode("EncryptionSupport") == false)
                policySettings.AddSubNode("", "EncryptionSupport");

            if (policySettings.SelectNode("EncryptionSupport") == true)
            {
                SavePermissions();
                SaveFileTypeFilters();
                policySettings.Save();
            }

            contentWasChanged = true;
        }

        /// <summary>
        /// Replaces the Users subnode of EncryptionSupport with a fresh one. It adds one User per
        /// entry of usersList, in the list's current sort order, and each AddSubNode is followed by
        /// that user's properties.
        /// </summary>
        private void SavePermissions()
        {
            // First remove all the users
            bool succeeded = policySettings.MoveFirstSubNode("Users");
            if (succeeded == true)
                policySettings.RemoveSubNode();

            // Rebuild the nodes for all the users
            policySettings.AddSubNode("EncryptionSupport", "Users");
            if (policySettings.SelectNode("EncryptionSupport/Users") == true)
            {
                foreach (UserGroupDataEx user in usersList)
                {
                    policySettings.AddSubNode("EncryptionSupport/Users", "User");
                    policySettings.SetSubNodeProperty("name", user.UserName);
                    policySettings.SetSubNodeProperty("sid", user.Sid);
                    policySettings.SetSubNodeProperty("isGroup", (user.IsGroup == true ? "1" : "0"));
                    policySettings.SetSubNodeProperty("description", user.UserDescription);
                    policySettings.SetSubNodeProperty("readAccess", user.ReadRights ? "1" : "0");
                    policySettings.SetSubNodeProperty("writeAccess", user.WriteRights ? "1" : "0");
                }
            }
        }

        /// <summary>
        /// Reselects EncryptionSupport because SavePermissions leaves EncryptionSupport/Users
        /// selected. Then it drops and recreates FileUsers and FileFilter.
        /// </summary>
        private void SaveFileTypeFilters()
        {
            policySettings.SelectNode("EncryptionSupport");
            bool succeeded = policySettings.MoveFirstSubNode("FileUsers");
            if (succeeded == true)
                policySettings.RemoveSubNode();

            succeeded = policySettings.MoveFirstSubNode("FileFilter");
            if (succeeded == true)
                policySettings.RemoveSubNode();

            policySettings.AddSubNode("EncryptionSupport", "FileUsers");
            policySettings.AddSubNode("EncryptionSupport", "FileFilter");

            if (policySettings.SelectNode("EncryptionSupport/FileUsers") == true)
            {
                foreach (KeyValuePair<string, UserRow> pair in usersDictionary)
                {
                    policySettings.AddSubNode("EncryptionSupport/FileUsers", "User");
                    policySettings.SetSubNodeProperty("name", pair.Value.UserName);
                    policySettings.SetSubNodeProperty("sid", pair.Value.Sid);
                    policySettings.SetSubNodeProperty("isGroup", (pair.Value.IsGroup == true ? "1" : "0"));
                    policySettings.SetSubNodeProperty("description", pair.Value.UserDescription);
                }
            }

            if (policySettings.SelectNode("EncryptionSupport/FileFilter") == true)
            {
                // operation is "" for inherit, otherwise "allowAll" or "denyAll". On load only
                // "allowAll" is recognised, so "denyAll" reads back as block.
                policySettings.SetNodeProperty("operation", rbUseExisting.Checked ? "" : (rbAllowAll.Checked ? "allowAll" : "denyAll"));
                policySettings.SetNodeProperty("inherit", rbUseExisting.Checked ? "1" : "0");

                // Rows are written whatever option is chosen. The type written is AssociatedTypes,
                // the pipe list for known types, not the id shown in the list.
                foreach (FileTypeRow row in fileTypesRows)
                {
                    policySettings.AddSubNode("EncryptionSupport/FileFilter", "File");
                    SetTypeValue(policySettings, row.AssociatedTypes);
                    policySettings.SetSubNodeProperty("users", row.UsersDataString);
                }
            }
        }

        #endregion

        private void chkEnableEncryption_CheckedChanged(object sender, EventArgs e)
        {
            IsDirty = true;
        }

        #region Permissions Tab

        /// <summary>
        /// Predicate for usersList.FindIndex; reads the static userToFind.
        /// </summary>
        private static bool FindUser(UserGroupDataEx user)
        {
            return user.IsSameUser(userToFind);
        }

        /// <summary>
        /// Adds each picked user that is not already present by IsSameUser. The list is re-sorted
        /// and marked dirty only if at least one user was added; the caller must update
        /// VirtualListSize.
        /// </summary>
        private void AddUsers(UserGroupData[] data)
        {
            bool changed = false;
            foreach (UserGroupData user in data)
            {
                userToFind = user;
                if (usersList.FindIndex(FindUser) == -1)
                {
                    usersList.Add(new UserGroupDataEx(user));
                    changed = true;
                }
            }

            if (changed)
            {
                usersList.Sort(CompareUsers);
                IsDirty = true;
            }
        }

        /// <summary>
        /// Opens the user picker owned by this window and resizes the list to the new count.
        /// </summary>
        private void btnAddPermissions_Click(object sender, EventArgs e)
        {
            ObjectPickerUtilities browser = new ObjectPickerUtilities();
            UserGroupData[] data = browser.BrowseForUsers(Handle);
            AddUsers(data);
            lvUsers.VirtualListSize = usersList.Count;
        }

        private void btnAddPermissions_GotFocus(object sender, EventArgs e)
        {
            // Without this fix, as soon as the user browse and select one or more users the OK button gets pressed
            // (if the add button stays the default one, and does that even though it's no longer visible and is disabled)
            if (focusFix)
                btnOK.Focus();

            // After the first focus event, later focuses leave the focus on the add button.
            focusFix = false;
        }

        /// <summary>
        /// Removes from the highest selected index down, because SelectedIndices is ascending. With
        /// 1 and 3 selected, removing 1 first would shift the old item 3 to 2. The selection is
        /// cleared before the list shrinks, so no selected index is left past the end.
        /// </summary>
        private void btnRemovePermissions_Click(object sender, EventArgs e)
        {
            for (int index = lvUsers.SelectedIndices.Count - 1; index >= 0; index--)
                usersList.RemoveAt(lvUsers.SelectedIndices[index]);
            IsDirty = true;

            lvUsers.SelectedIndices.Clear();
            lvUsers.VirtualListSize = usersList.Count;
            lvUsers.Refresh();
            UpdatePermissionsPage();
        }



        /// <summary>
        /// Shared by all three radio buttons, so one switch fires it for the button being cleared
        /// and for the one being checked.
        /// </summary>
        private void rbUseExisting_CheckedChanged(object sender, EventArgs e)
        {
            IsDirty = true;
            UpdateFileFilterPage();
        }

        private void UpdatePermissionsPage()
        {
            btnRemovePermissions.Enabled = (lvUsers.SelectedIndices.Count > 0);
        }

        #region users list

        /// <summary>
        /// Item text is the description. Image 0 is the group icon and 1 the user icon, following
        /// the usersIcon keys. The read and write subitems are tagged 1 and 2 so
        /// lvUsers_SubItemCheck knows which right was clicked. An index out of range leaves e.Item
        /// unset.
        /// </summary>
        private void lvUsers_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            if(e.ItemIndex>=0 && e.ItemIndex<usersList.Count)
            {
                e.Item = new ListViewItem();
                e.Item.Text = usersList[e.ItemIndex].UserDescription;
                e.Item.ImageIndex = usersList[e.ItemIndex].IsGroup ? 0 : 1;
                e.Item.SubItems.Add(usersList[e.ItemIndex].ReadRights ? "true" : "false").Tag = 1;
                e.Item.SubItems.Add(usersList[e.ItemIndex].WriteRights ? "true" : "false").Tag = 2;
                if (e.ItemIndex == 0)
                    e.Item.Focused = true;
            }
        }

        /// <summary>
        /// A new column sorts ascending; clicking the same column again reverses it. For example,
        /// two clicks on the read column sort ascending, then descending.
        /// </summary>
        private void lvUsers_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (usersSortColumn != e.Column)
            {
                usersSortColumn = e.Column;
                usersSortAscending = true;
            }
            else
                usersSortAscending = !usersSortAscending;

            CommonUtils.ListViewUtils.ClearHeaderImages(lvUsers);
            CommonUtils.ListViewUtils.SetHeaderImage(lvUsers.Columns[usersSortColumn], usersSortAscending ? 0 : 1);

            usersList.Sort(CompareUsers);
            lvUsers.Refresh();
        }

        /// <summary>
        /// Booleans compare false before true, so an ascending rights column lists users without
        /// that right first; descending negates the result.
        /// </summary>
        private int CompareUsers(UserGroupDataEx x, UserGroupDataEx y)
        {
            int result = 0;
            if (usersSortColumn == 0)
                result = x.CompareTo(y);
            else if (usersSortColumn == 1)
            {
                result = x.ReadRights.CompareTo(y.ReadRights);
            }
            else
                result = x.WriteRights.CompareTo(y.WriteRights);

            return usersSortAscending ? result : (result * -1);
        }

        /// <summary>
        /// Only starts the timer; the tick handler stops it and updates once, so a burst of
        /// selection events (such as Ctrl+A adding each index) causes a single update.
        /// </summary>
        private void lvUsers_SelectedIndexChanged(object sender, EventArgs e)
        {
            timerUpdateDialog.Enabled = true;
        }

        /// <summary>
        /// All three access items are enabled only while at least one user is selected.
        /// </summary>
        private void permissionsMenu_Opening(object sender, CancelEventArgs e)
        {
            fullAccessToolStripMenuItem.Enabled = lvUsers.SelectedIndices.Count > 0;
            readOnlyAccessToolStripMenuItem.Enabled = lvUsers.SelectedIndices.Count > 0;
            blockAccessToolStripMenuItem.Enabled = lvUsers.SelectedIndices.Count > 0;
        }

        /// <summary>
        /// Full access sets both rights and read-only sets read only. Any other sender, that is
        /// block access, clears both. The choice applies to every selected user.
        /// </summary>
        private void OnSetAccess(object sender, EventArgs e)
        {
            bool read = false, write = false;
            if (sender == fullAccessToolStripMenuItem)
            {
                read = write = true;
            }
            else if (sender == readOnlyAccessToolStripMenuItem)
                read = true;

            for (int index = 0; index < lvUsers.SelectedIndices.Count; index++)
            {
                UserGroupDataEx user = usersList[lvUsers.SelectedIndices[index]];
                user.ReadRights = read;
                user.WriteRights = write;
            }

            lvUsers.Refresh();
            IsDirty = true;
        }

        private void timerUpdateDialog_Tick(object sender, EventArgs e)
        {
            timerUpdateDialog.Enabled = false;

            UpdatePermissionsPage();
            UpdateFileFilterPage();
        }

        private void lvUsers_KeyDown(object sender, KeyEventArgs e)
        {
            // Requires Control alone as the modifier, so Ctrl+Shift+A does not select all.
            if (e.KeyCode == Keys.A && e.Modifiers == Keys.Control)
            {
                lvUsers.SelectedIndices.Clear();
                for (int index = 0; index < usersList.Count; index++)
                    lvUsers.SelectedIndices.Add(index);
            }
        }

        private void lvUsers_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && lvUsers.SelectedIndices.Count > 0)
                btnRemovePermissions_Click(null, null);
        }

        /// <summary>
        /// The column comes from the Tag set in lvUsers_RetrieveVirtualItem, and item.Index is used
        /// as the usersList index. Write implies read: clearing read on a read+write user also
        /// clears write, and setting write on a user with neither right also sets read.
        /// </summary>
        private void lvUsers_SubItemCheck(ListViewItem item, ListViewItem.ListViewSubItem subItem)
        {
            int column = (int) subItem.Tag;
            int index = item.Index;

            if (column == 1)
            {
                usersList[index].ReadRights = !usersList[index].ReadRights;
                if (!usersList[index].ReadRights && usersList[index].WriteRights)
                    usersList[index].WriteRights = false;
            }
            else if (column == 2)
            {
                usersList[index].WriteRights = !usersList[index].WriteRights;
                if (usersList[index].WriteRights && !usersList[index].ReadRights)
                    usersList[index].ReadRights = true;
            }
            lvUsers.Refresh();
            IsDirty = true;
        }
        #endregion

        #endregion

        #region FileFilter Tab
        /// <summary>
        /// With inherit chosen, the list and all three buttons are disabled; Edit and Remove also
        /// need a selected row.
        /// </summary>
        private void UpdateFileFilterPage()
        {
            lvFileTypes.Enabled = !rbUseExisting.Checked;
            btnAdd.Enabled = !rbUseExisting.Checked;
            btnEdit.Enabled = (!rbUseExisting.Checked && lvFileTypes.SelectedIndices.Count>0);
            btnRemove.Enabled = (!rbUseExisting.Checked && lvFileTypes.SelectedIndices.Count > 0);
        }

        /// <summary>
        /// An extension typed in the dialog that belongs to a known type's list (or equals the id
        /// of a known type with no list) becomes that id; for example, "docx" inside "doc|docx"
        /// becomes the entry's id. An existing row with that type (case-insensitive) gets the new
        /// names merged without duplicates. Otherwise a new row is created whose AssociatedTypes is
        /// the known list or the typed text.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (usersDialog == null)
                usersDialog = new FileTypeUsers();

            usersDialog.FileType = "";
            usersDialog.UsersList = new List<UserRow>();
            usersDialog.UserNamesList = new List<string>();

            if (usersDialog.ShowDialog(this) == DialogResult.OK)
            {
                fileTypeToFind = usersDialog.FileType;
                int knownIndex = GetAssociatedTypes(fileTypeToFind);
                if (knownIndex != -1)
                    fileTypeToFind = knownFileTypesList[knownIndex].id;
                
                FileTypeRow foundRow = fileTypesRows.Find(FindFileType);

                if (foundRow != null)
                {
                    for (int user = 0; user < usersDialog.UserNamesList.Count; user++)
                    {
                        if (!foundRow.UsersList.Contains(usersDialog.UserNamesList[user]))
                        {
                            foundRow.UsersList.Add(usersDialog.UserNamesList[user]);
                        }
                    }
                }
                else
                {
                    foundRow = new FileTypeRow();
                    foundRow.FileType = fileTypeToFind;

                    foundRow.AssociatedTypes = fileTypeToFind;
                    if(knownIndex != -1 && !string.IsNullOrEmpty(knownFileTypesList[knownIndex].types))
                        foundRow.AssociatedTypes = knownFileTypesList[knownIndex].types;

                    Icon icon = InteropUtils.GetIconForExtension("." + foundRow.FileType);
                    if (icon != null)
                    {
                        // The index is read before Add, so it equals the position the icon will
                        // take.
                        foundRow.ImageIndex = ilFileTypes.Images.Count;
                        ilFileTypes.Images.Add(icon);
                    }

                    // The new row keeps the dialog's own UserNamesList object, not a copy.
                    foundRow.UsersList = usersDialog.UserNamesList;
                    fileTypesRows.Add(foundRow);
                }


                for (int type = 0; type < usersDialog.UsersList.Count; type++)
                {
                    //If the key already exists, it does not get overwritten
                    if (!usersDictionary.ContainsKey(usersDialog.UsersList[type].UserName))
                    {
                        usersDictionary.Add(usersDialog.UsersList[type].UserName, usersDialog.UsersList[type]);
                    }
                }


                // Re-sorting keeps the new or merged row at the place the current sort column
                // gives it.
                fileTypesRows.Sort(CompareFileTypes);
                lvFileTypes.VirtualListSize = fileTypesRows.Count;
                lvFileTypes.Refresh();
                IsDirty = true;
            }
        }

        /// <summary>
        /// Hands the row's own UsersList object to the dialog as UserNamesList, so any change the
        /// dialog makes to it lands directly in the row. Every name in the row must be a key in
        /// usersDictionary, or the indexer throws KeyNotFoundException. Focus returns to the list
        /// whatever the dialog result.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (lvFileTypes.SelectedIndices[0] >= fileTypesRows.Count)
                return;

            if (usersDialog == null)
                usersDialog = new FileTypeUsers();

            FileTypeRow fileTypeRow = fileTypesRows[lvFileTypes.SelectedIndices[0]];

            usersDialog.FileType = fileTypeRow.FileType;
            usersDialog.UsersList = new List<UserRow>();
            usersDialog.UserNamesList = fileTypeRow.UsersList;

            //builds the list with all the users of a specific file type
            for (int user = 0; user < fileTypeRow.UsersList.Count; user++)
            {
                usersDialog.UsersList.Add(usersDictionary[fileTypeRow.UsersList[user]]);
            }

            if (usersDialog.ShowDialog(this) == DialogResult.OK)
            {
                for (int type = 0; type < usersDialog.UsersList.Count; type++)
                {
                    if (!usersDictionary.ContainsKey(usersDialog.UsersList[type].UserName))
                    {
                        usersDictionary.Add(usersDialog.UsersList[type].UserName, usersDialog.UsersList[type]);
                    }
                }

                lvFileTypes.Refresh();
                IsDirty = true;
            }

            lvFileTypes.Focus();

        }

        /// <summary>
        /// Collects the selected rows first and removes them afterwards, so removals do not shift
        /// the selected indices still being read. It then rebuilds ilFileTypes from scratch and
        /// reassigns every row's ImageIndex, because removed rows' icons would otherwise leave
        /// stale positions.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            List<FileTypeRow> removeRows = new List<FileTypeRow>();

            for (int index = 0; index < lvFileTypes.SelectedIndices.Count; index++)
            {
                if (lvFileTypes.SelectedIndices[index] < fileTypesRows.Count)
                {
                    FileTypeRow selected = fileTypesRows[lvFileTypes.SelectedIndices[index]];                    
                    removeRows.Add(selected);
                }
            }

            for (int index = 0; index < removeRows.Count; index++)
            {
                fileTypesRows.Remove(removeRows[index]);
            }


            // user as strings, which are the ones the dictionary keeps track of
            List<string> usersAsStrings = new List<string>();
            //Remove any users from the dictionary not in files anymore
            ilFileTypes.Images.Clear();
            for (int index = 0; index < fileTypesRows.Count; index++)
            {
                FileTypeRow data = fileTypesRows[index];
                Icon icon = InteropUtils.GetIconForExtension("." + data.FileType);

                if (icon != null)
                {
                    data.ImageIndex = ilFileTypes.Images.Count;
                    ilFileTypes.Images.Add(icon);
                }
                usersAsStrings.AddRange(data.UsersList);
            }

            // Keys are gathered first and removed after the loop, because a Dictionary cannot be
            // changed while a foreach is enumerating it. Names are compared ordinally and
            // case-sensitively.
            List<string> toRemoveKeys = new List<string>();
            foreach (KeyValuePair<string, UserRow> pair in usersDictionary)
            {
                bool found = false;
                for (int i = 0; i < usersAsStrings.Count; i++)
                {
                    if (string.Compare(usersAsStrings[i], pair.Key) == 0)
                    {
                        found = true;
                    }
                }

                if (!found)
                {
                    toRemoveKeys.Add(pair.Key);
                }
            }

            for (int i = 0; i < toRemoveKeys.Count; i++)
            {
                usersDictionary.Remove(toRemoveKeys[i]);
            }

            // The view is resized and marked dirty only when a row was removed; the icons and
            // dictionary are rebuilt either way.
            if (removeRows.Count > 0)
            {
                lvFileTypes.VirtualListSize = fileTypesRows.Count;
                lvFileTypes.Refresh();
                IsDirty = true;
            }

            UpdateFileFilterPage();
        }

        /// <summary>
        /// Points the static FileTypeRow.UsersDictionary at this page's dictionary before reading
        /// UsersDescription. An index out of range returns an empty item rather than none.
        /// </summary>
        private void lvFileTypes_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            e.Item = new ListViewItem();

            if (e.ItemIndex >= 0 && e.ItemIndex < fileTypesRows.Count)
            {
                FileTypeRow.UsersDictionary = usersDictionary;

                FileTypeRow data = fileTypesRows[e.ItemIndex];
                e.Item.Text = data.FileType;
                e.Item.SubItems.Add(data.UsersDescription);
                e.Item.ImageIndex = data.ImageIndex;

                if (e.ItemIndex == 0)
                    e.Item.Focused = true;
            }
        }

        private void lvFileTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            timerUpdateDialog.Enabled = true;
        }
        /// <summary>
        /// Case-insensitive match against fileTypeToFind, which the caller sets before Find.
        /// </summary>
        private bool FindFileType(FileTypeRow row)
        {
            return string.Compare(row.FileType, fileTypeToFind, true) == 0;
        }

        /// <summary>
        /// Same toggling rule as the users list: a new column sorts ascending, and the same column
        /// reverses.
        /// </summary>
        private void lvFileTypes_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (fileTypeSortColumn != e.Column)
            {
                fileTypeSortColumn = e.Column;
                fileTypeSortAscending = true;
            }
            else
                fileTypeSortAscending = !fileTypeSortAscending;

            CommonUtils.ListViewUtils.ClearHeaderImages(lvFileTypes);
            CommonUtils.ListViewUtils.SetHeaderImage(lvFileTypes.Columns[fileTypeSortColumn], fileTypeSortAscending ? 0 : 1);

            fileTypesRows.Sort(CompareFileTypes);
            lvFileTypes.Refresh();
        }

        /// <summary>
        /// Column 0 compares FileType; any other column compares UsersDescription; both comparisons
        /// are case-insensitive.
        /// </summary>
        private int CompareFileTypes(FileTypeRow x, FileTypeRow y)
        {
            int result = 0;

            if (fileTypeSortColumn == 0)
                result = string.Compare(x.FileType, y.FileType, true);
            else
                result = string.Compare(x.UsersDescription, y.UsersDescription, true);

            return fileTypeSortAscending ? result : (result * -1);
        }
        private void lvFileTypes_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && lvFileTypes.SelectedIndices.Count > 0)
                btnRemove_Click(null, null);
        }

        /// <summary>
        /// Opens Edit only when the list has rows and Edit is enabled, which means a row is
        /// selected and inherit is off.
        /// </summary>
        private void lvFileTypes_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (lvFileTypes.VirtualListSize > 0 && btnEdit.Enabled)
                btnEdit_Click(null, null);
        }

        private void lvFileTypes_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.A && e.Modifiers == Keys.Control)
            {
                lvFileTypes.SelectedIndices.Clear();
                for (int index = 0; index < fileTypesRows.Count; index++)
                    lvFileTypes.SelectedIndices.Add(index);
            }
        }

        /// <summary>
        /// Reads "type" from the current subnode and shows an empty value as the FileTypeEmpty
        /// resource text; SetTypeValue reverses this on save.
        /// </summary>
        string GetTypeValue(PolicySettings policySettings)
        {
            string fileType = policySettings.GetSubNodeProperty("type");
            if (fileType == "")
                fileType = Properties.Resources.FileTypeEmpty;

            return fileType;

        }
        /// <summary>
        /// Writes "" when the value equals the FileTypeEmpty text (case-insensitive), so the
        /// placeholder text never reaches the settings.
        /// </summary>
        void SetTypeValue(PolicySettings policySettings, string fileType)
        {
            string newType = fileType;
            if (string.Compare(fileType, Properties.Resources.FileTypeEmpty, true) == 0)
                newType = "";

            policySettings.SetSubNodeProperty("type", newType);
        }

        /// <summary>
        /// Needs an exact, case-sensitive match of the whole pipe string in the same order;
        /// "docx|doc" does not match "doc|docx". Returns the first matching id, or "" when none
        /// matches.
        /// </summary>
        string GetKnownFileType(string types)
        {
            string foundType = "";
            foreach(KnownFileType knownType in knownFileTypesList)
            {
                if(knownType.types == types)
                {
                    foundType = knownType.id;
                    break;
                }
            }

            return foundType;
        }

        /// <summary>
        /// Returns the index of the first known type whose pipe list contains fileType exactly
        /// (case-sensitive), or, for an entry with no list, whose id equals fileType. Returns -1
        /// otherwise.
        /// </summary>
        int GetAssociatedTypes(string fileType)
        {
            for(int knownType = 0; knownType < knownFileTypesList.Count; knownType++)
            {
                if (!string.IsNullOrEmpty(knownFileTypesList[knownType].types))
                {
                    string[] types = knownFileTypesList[knownType].types.Split(new char[] { '|' });
                    foreach (string type in types)
                    {
                        if (type == fileType)
                        {
                            return knownType;
                        }
                    }
                }
                else if(knownFileTypesList[knownType].id == fileType)
                {
                    return knownType;
                }
            }

            return -1;
        }

        /// <summary>
        /// One known file type: id is the name shown in the list, and types is the pipe-joined
        /// extension list, which may be "".
        /// </summary>
        struct KnownFileType
        {
            public string types;
            public string id;
        }
        #endregion
    }
}
