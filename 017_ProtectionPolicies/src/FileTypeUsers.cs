/*
 * A modal dialog for pairing one file type with a list of users and groups, shown in a virtual
 * list view. The caller sets FileType, UsersList and UserNamesList before showing it, and reads
 * them back afterwards. The list view holds no items of its own; it asks for each row's text and
 * icon, and GetUserByIndex maps the row through sortedUsersList into usersList. Add, Remove and
 * Load rebuild that map and reset the list size together. Cancel restores the name list saved at
 * Load.
 */
using ControlModelingEntities;
using ObjectPickerUtilities = DeviceScan.ObjectPickerUtilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using CommonUtils;

namespace ProtectionPolicies
{
    public class FileTypeUsers : Form
    {
        /// <summary>
        /// Points to the most recently constructed dialog; the constructor overwrites it on every
        /// new instance.
        /// </summary>
        private static FileTypeUsers myFileTypeUsers;

        /// <summary>
        /// Rows behind the list view; sortedUsersList stores positions into this list, so the map
        /// must be rebuilt whenever it changes.
        /// </summary>
        private List<UserRow> usersList = null;
        // if the user clicks cancel we must inform the parent of the changes
        private List<string> backupUserNamesList = null;
        /// <summary>
        /// Names of the listed accounts, used to reject duplicates on Add and handed back to the
        /// caller.
        /// </summary>
        private List<string> userNamesList = null;

        /// <summary>
        /// Pairs of a sort key and a position in usersList, kept in ascending order; descending
        /// display reads it from the end.
        /// </summary>
        private MySortedList sortedUsersList = null;
        private bool usersSortedAscending = true;

        private IContainer components;
        private Button btnOk;
        private Button btnCancel;
        private CommonUtils.PropertyPage.PropertyPageHeader propertyPageHeader1;
        private Label label1;
        private ImageList ilIcons;
        private Label label2;
        private Button btnRemove;
        private Button btnAdd;
        private VirtualListView lvUsers;
        private ColumnHeader columnHeader3;
        private Label lbLineBottom;
        private ImageList usersIcon;
        private System.Windows.Forms.Timer timer;
        private FileTypeInfoComboBox cbFileTypes;

        private CultureInfo mainCultureInfo = Thread.CurrentThread.CurrentUICulture;
        
        public FileTypeUsers()
        {
            InitializeComponent();
            sortedUsersList = new MySortedList();
            userNamesList = new List<string>();
            backupUserNamesList = new List<string>();
            usersSortedAscending = true;
            myFileTypeUsers = this;
        }

        /// <summary>
        /// Setting a new list clears the map and empties the view, so no row is read through
        /// positions from the old list before Load rebuilds them.
        /// </summary>
        public List<UserRow> UsersList
        {
            get { return usersList; }
            set
            {
                usersList = value;
                sortedUsersList.Clear();
                lvUsers.VirtualListSize = 0;
            }
        }

        public List<string> UserNamesList
        {
            get { return userNamesList; }
            set
            {
                userNamesList = value;
            }
        }

        /// <summary>
        /// Reads the combo box text lowercased with the current culture. When setting a value that
        /// is not in the items, the selection is cleared first so the free text can stand. An empty
        /// value also clears any remaining selection.
        /// </summary>
        public string FileType
        {
            get { return cbFileTypes.Text.ToLower(); }
            set
            {
                if (value != string.Empty && cbFileTypes.Items.IndexOf(value) == -1)
                {
                    cbFileTypes.SelectedIndex = -1;
                }

                cbFileTypes.Text = value;

                if (value == string.Empty && cbFileTypes.Items.Count > 0 &&
                    cbFileTypes.SelectedIndex != -1)
                {
                    cbFileTypes.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Creates an empty list if the caller supplied none, then saves the names for Cancel. It
        /// rebuilds the sort map keyed by user name and sizes the view. The file type box is
        /// editable only when no type was preset.
        /// </summary>
        private void FileTypeUsers_Load(object sender, EventArgs e)
        {
            if (usersList == null)
            {
                usersList = new List<UserRow>();
                lvUsers.VirtualListSize = 0;
                this.lvUsers.Refresh();
            }

            // this is to be in case user cancels so that we may reset all data
            backupUserNamesList.Clear();
            backupUserNamesList.AddRange(userNamesList);

            sortedUsersList.Clear();
            for (int counter = 0; counter < usersList.Count; counter++)
            {
                sortedUsersList.Add(usersList[counter].UserName, counter);
            }

            sortedUsersList.Sort(this.SortList);
            lvUsers.VirtualListSize = usersList.Count;
            this.lvUsers.Refresh();

            cbFileTypes.Enabled = cbFileTypes.Text == string.Empty;

            // Called directly to set the first Remove button state.
            this.lvUsers_SelectedIndexChanged(null, null);

            ToggleButtonOkEnabled();
        }

        private void lvUsers_QueryItemText(int item, int subItem, out string text)
        {
            text = string.Empty;

            if (subItem == 0)
            {
                UserRow user = GetUserByIndex(item);

                text = user.UserDescription;
            }
        }

        private void lvUsers_QueryItemImage(int item, int subItem, out int imageIndex)
        {
            imageIndex = -1;

            if (subItem == 0)
            {
                UserRow user = GetUserByIndex(item);

                if (user.IsGroup)
                {
                    // group icon
                    imageIndex = 1;
                }
                else
                {
                    // user icon
                    imageIndex = 0;
                }
            }
        }

        /// <summary>
        /// Skips accounts whose name is already listed, including repeats within one picker result,
        /// because each name is added as soon as it is accepted. Nothing changes when the picker
        /// returns null.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            ObjectPickerUtilities oPickerUtil = new ObjectPickerUtilities();
            UserGroupData[] users = oPickerUtil.BrowseForUsers(this.Handle);

            if (users != null)
            {
                for (int counter = 0; counter < users.Length; counter++)
                {
                    if (!userNamesList.Contains(users[counter].UserName))
                    {
                        userNamesList.Add(users[counter].UserName);
                        UserRow user = new UserRow();
                        user.UserName = users[counter].UserName;
                        user.UserDescription = users[counter].UserDescription;
                        user.IsGroup = users[counter].IsGroup;
                        user.Sid = users[counter].Sid;
                        usersList.Add(user);
                    }
                }

                sortedUsersList.Clear();
                for (int counter = 0; counter < usersList.Count; counter++)
                {
                    // Keys the map by description here, whereas Load and Remove key it by user
                    // name.
                    sortedUsersList.Add(usersList[counter].UserDescription, counter);
                }

                sortedUsersList.Sort(this.SortList);
                lvUsers.VirtualListSize = usersList.Count;
                this.lvUsers.Refresh();

                ToggleButtonOkEnabled();
            }
        }

        /// <summary>
        /// Resolves every selected row before removing any, because the sort map still holds the
        /// old positions until it is rebuilt. Removing mid-loop would shift usersList and make
        /// later lookups return the wrong rows.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            List<UserRow> removeUsersList = new List<UserRow>();

            for (int counter = 0; counter < lvUsers.SelectedIndices.Count; counter++)
            {
                UserRow user = GetUserByIndex(lvUsers.SelectedIndices[counter]);

                removeUsersList.Add(user);
                userNamesList.Remove(user.UserName);
            }

            for (int counter = 0; counter < removeUsersList.Count; counter++)
            {
                usersList.Remove(removeUsersList[counter]);
            }

            if (removeUsersList.Count > 0)
            {
                sortedUsersList.Clear();
                for (int counter = 0; counter < usersList.Count; counter++)
                {
                    sortedUsersList.Add(usersList[counter].UserName, counter);
                }

                sortedUsersList.Sort(this.SortList);
                lvUsers.VirtualListSize = usersList.Count;
                this.lvUsers.Refresh();
            }

            this.lvUsers_SelectedIndexChanged(null, null);

            ToggleButtonOkEnabled();
        }

        /// <summary>
        /// Flips only the direction flag and the header arrow (usersIcon image 2 or 3). It does not
        /// re-sort: Refresh makes rows re-query, and GetUserByIndex reads the map backwards.
        /// </summary>
        private void lvUsers_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            usersSortedAscending = !usersSortedAscending;
            if (usersSortedAscending)
            {
                lvUsers.Columns[0].ImageIndex = 2;
            }
            else
            {
                lvUsers.Columns[0].ImageIndex = 3;
            }

            this.lvUsers.Refresh();
        }

        /// <summary>
        /// Re-checks the Remove state once, then stops itself, so each start gives exactly one
        /// extra check.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            btnRemove.Enabled = lvUsers.VirtualListSize > 0 && lvUsers.SelectedIndices.Count > 0;

            timer.Enabled = false;
        }

        /// <summary>
        /// An empty selection also schedules a second check on the next timer tick, by default 100
        /// ms later.
        /// </summary>
        private void lvUsers_SelectedIndexChanged(object sender, EventArgs e)
        {
            // check to see if we need to reset the Add/Remove button states
            if (lvUsers.SelectedIndices.Count == 0)
            {
                timer.Enabled = true;
            }

            btnRemove.Enabled = lvUsers.VirtualListSize > 0 && lvUsers.SelectedIndices.Count > 0;
        }

        /// <summary>
        /// Only the name list is restored on Cancel.
        /// </summary>
        private void FileTypeUsers_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult == DialogResult.Cancel)
            {
                userNamesList.Clear();
                userNamesList.AddRange(backupUserNamesList);
            }
        }

        private void lvUsers_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && btnRemove.Enabled)
            {
                btnRemove_Click(null, null);
            }
        }

        private void cbFileTypes_TextChanged(object sender, EventArgs e)
        {
            ToggleButtonOkEnabled();
        }

        /// <summary>
        /// Returns null for rows past the end of the map. In descending order, row r reads entry
        /// Count - r - 1; with 3 entries, row 0 reads entry 2 and row 2 reads entry 0.
        /// </summary>
        private UserRow GetUserByIndex(int sortedIndex)
        {
            if (sortedUsersList.Count <= sortedIndex)
            {
                return null;
            }

            int index = 0;
            if (usersSortedAscending)
            {
                index = sortedUsersList[sortedIndex].index;
            }
            else
            {
                index = sortedUsersList[sortedUsersList.Count - sortedIndex - 1].index;
            }

            return usersList[index];
        }

        /// <summary>
        /// OK needs at least one listed account and a file type that is not blank after trimming;
        /// with no list at all it stays disabled.
        /// </summary>
        private void ToggleButtonOkEnabled()
        {
            if (usersList != null)
            {
                btnOk.Enabled = usersList.Count > 0 && cbFileTypes.Text.Trim() != string.Empty;

                return;
            }

            btnOk.Enabled = false;
        }

        /// <summary>
        /// Orders map entries ascending by their keys' own CompareTo.
        /// </summary>
        private int SortList(ObjectWithIndex x, ObjectWithIndex y)
        {
            return x.value.CompareTo(y.value);
        }

        private void FileTypeUsers_Shown(object sender, EventArgs e)
        {
            cbFileTypes.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The usersIcon images 0 and 1 are the user and group row icons, and 2 and 3 are the sort
        /// arrows used by the column header.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FileTypeUsers));
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.propertyPageHeader1 = new CommonUtils.PropertyPage.PropertyPageHeader();
            this.label1 = new Label();
            this.ilIcons = new ImageList(this.components);
            this.label2 = new Label();
            this.btnRemove = new Button();
            this.btnAdd = new Button();
            this.lvUsers = new VirtualListView();
            this.columnHeader3 = new ColumnHeader();
            this.usersIcon = new ImageList(this.components);
            this.lbLineBottom = new Label();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.cbFileTypes = new FileTypeInfoComboBox();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // propertyPageHeader1
            // 
            resources.ApplyResources(this.propertyPageHeader1, "propertyPageHeader1");
            this.propertyPageHeader1.Image = Properties.Resources.apds_206;
            this.propertyPageHeader1.Name = "propertyPageHeader1";
            this.propertyPageHeader1.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ilIcons
            // 
            this.ilIcons.ImageStream = (ImageListStreamer)resources.GetObject("ilIcons.ImageStream");
            this.ilIcons.TransparentColor = Color.Transparent;
            this.ilIcons.Images.SetKeyName(0, "certmgr_16.ico");
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // lvUsers
            // 
            resources.ApplyResources(this.lvUsers, "lvUsers");
            this.lvUsers.Columns.AddRange(new ColumnHeader[] { this.columnHeader3 });
            this.lvUsers.DoubleBuffered = false;
            this.lvUsers.HideSelection = false;
            this.lvUsers.Name = "lvUsers";
            this.lvUsers.SmallImageList = this.usersIcon;
            this.lvUsers.UseCompatibleStateImageBehavior = false;
            this.lvUsers.View = View.Details;
            this.lvUsers.VirtualMode = true;
            this.lvUsers.QueryItemText += new QueryItemTextHandler(this.lvUsers_QueryItemText);
            this.lvUsers.QueryItemImage += new QueryItemImageHandler(this.lvUsers_QueryItemImage);
            this.lvUsers.ColumnClick += new ColumnClickEventHandler(this.lvUsers_ColumnClick);
            this.lvUsers.SelectedIndexChanged += new EventHandler(this.lvUsers_SelectedIndexChanged);
            this.lvUsers.KeyUp += new KeyEventHandler(this.lvUsers_KeyUp);
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // usersIcon
            // 
            this.usersIcon.ImageStream = (ImageListStreamer)resources.GetObject("usersIcon.ImageStream");
            this.usersIcon.TransparentColor = Color.Transparent;
            this.usersIcon.Images.SetKeyName(0, "user16x256.ico");
            this.usersIcon.Images.SetKeyName(1, "group16x256.ico");
            this.usersIcon.Images.SetKeyName(2, "upArrow.ico");
            this.usersIcon.Images.SetKeyName(3, "downArrow.ico");
            // 
            // lbLineBottom
            // 
            this.lbLineBottom.BorderStyle = BorderStyle.Fixed3D;
            resources.ApplyResources(this.lbLineBottom, "lbLineBottom");
            this.lbLineBottom.Name = "lbLineBottom";
            // 
            // timer
            // 
            this.timer.Tick += new EventHandler(this.timer_Tick);
            // 
            // cbFileTypes
            // 
            resources.ApplyResources(this.cbFileTypes, "cbFileTypes");
            this.cbFileTypes.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbFileTypes.FormattingEnabled = true;
            this.cbFileTypes.Name = "cbFileTypes";
            this.cbFileTypes.TextChanged += new EventHandler(this.cbFileTypes_TextChanged);
            // 
            // FileTypeUsers
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.cbFileTypes);
            this.Controls.Add(this.lbLineBottom);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lvUsers);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.propertyPageHeader1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FileTypeUsers";
            this.ShowInTaskbar = false;
            this.FormClosing += new FormClosingEventHandler(this.FileTypeUsers_FormClosing);
            this.Load += new EventHandler(this.FileTypeUsers_Load);
            this.Shown += new EventHandler(this.FileTypeUsers_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
