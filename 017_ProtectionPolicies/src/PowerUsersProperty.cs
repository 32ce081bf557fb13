/*
 * A property page that edits the list of User subnodes under the "PowerUsers" node of a
 * PolicySettings object. On load it reads those subnodes into rows and shows them in a virtual
 * list view, which asks for each row's text and icon through a separate sorted index list. Add
 * takes users from a picker and refuses names that appear in the settings' own user enumeration.
 * Remove deletes the selected rows. Saving compares current names with the names present at load
 * or at the last save, removes and adds subnodes to match, and writes to storage unless working in
 * memory. usersList, usersNameList and sortedUsersList must be changed together, and
 * MyPolicySettings must be set before the page loads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using CommonUtils;
using ControlModelingEntities;
using ObjectPickerUtilities = DeviceScan.ObjectPickerUtilities;
using CommonUtils.PropertyPage;
using ESECCrmi;

namespace ProtectionPolicies
{
	public class PowerUsersProperty : PropertyPageBase
	{
		/// <summary>
		/// When true, saving updates the policy nodes but skips policySettings.Save().
		/// </summary>
		private bool workInMemory = false;
		public bool WorkInMemory { get { return workInMemory; } set { workInMemory = value; } }

		private PoliciesLogging policiesLogging = null;
		public PoliciesLogging PoliciesLogging { get { return policiesLogging; } set { policiesLogging = value; } }

		/// <summary>
		/// Set true after every save and reset to false each time the page is shown.
		/// </summary>
		private bool contentWasChanged = false;
		public bool ContentWasChanged { get { return contentWasChanged; } set { contentWasChanged = value; } }

		private PolicySettings policySettings = null;
		public PolicySettings MyPolicySettings { get { return policySettings; } set { policySettings = value; } }

		/// <summary>
		/// Rows in load-then-add order; sortedUsersList stores positions in this list, so it is
		/// rebuilt after any insert or removal.
		/// </summary>
		private List<UserRow> usersList;
		private List<string> usersNameList;
		/// <summary>
		/// Names that exist as User subnodes in the settings: filled at load and replaced after
		/// each save, then diffed against usersNameList.
		/// </summary>
		private List<string> initialUsersList;
		/// <summary>
		/// Names from the settings' user enumeration; pickers results with these names are rejected
		/// with a warning.
		/// </summary>
		private List<string> lockedUserNamesList;
		/// <summary>
		/// Pairs of a sort key and a usersList position, kept in ascending key order.
		/// </summary>
		private MySortedList sortedUsersList;
		private UsersColumn usersSelectedColumn;
		/// <summary>
		/// Flipping this does not re-sort; GetUserByIndex just reads sortedUsersList from the other
		/// end.
		/// </summary>
		private bool usersSortedAscending;

		private System.ComponentModel.IContainer components = null;
		private TabPage tabPagePowerUsers;
		private PropertyPageHeader propertyPageHeader1;
		private Button btnRemoveUser;
		private Button btnAddUser;
		private VirtualListView lvPowerUsers;
		private ColumnHeader columnHeader3;
		private NoteControl noteControl1;
		private Label label1;
		private ImageList usersIcon;
		private System.Windows.Forms.Timer timer;

		public PowerUsersProperty() : base()
		{
			InitializeComponent();

			usersList = new List<UserRow>();
			usersNameList = new List<string>();
			sortedUsersList = new MySortedList();
			usersSelectedColumn = UsersColumn.Description;
			usersSortedAscending = true;
			lockedUserNamesList = new List<string>();
			initialUsersList = new List<string>();
			
			ListViewUtils.Initialize(lvPowerUsers, usersIcon);
			// Header image 2 is the up arrow, matching the initial ascending order.
			ListViewUtils.SetHeaderImage(lvPowerUsers.Columns[0], 2);
		}

		private void PowerUsersProperty_Load(object sender, EventArgs e)
		{
			LoadPowerUsers();
			// Apply starts disabled because nothing has been edited yet.
			btnApply.Enabled = false;
		}
	
		private void LoadPowerUsers() 
		{
			usersList.Clear();
			usersNameList.Clear();
			sortedUsersList.Clear();
			lockedUserNamesList.Clear();

			bool ok;
			if (policySettings.SelectNode("PowerUsers")) 
			{
				ok = policySettings.MoveFirstSubNode("User");
				while (ok)
				{
					UserRow ur = new UserRow();
					ur.UserName = policySettings.GetSubNodeProperty("name");
					if (policySettings.HasSubnodeProperty("description")) 
					{
						ur.UserDescription = policySettings.GetSubNodeProperty("description");
					}
					else 
					{
						// A missing description falls back to the name, so the list never shows an
						// empty label.
						ur.UserDescription = ur.UserName;
					}
					ur.Sid = policySettings.GetSubNodeProperty("sid");
					// Only the exact string "1" marks a group; any other value is a single user.
					ur.IsGroup = policySettings.GetSubNodeProperty("isGroup") == "1";
					ur.ReadAccess = 1;
					ur.WriteAccess = 1;

					// Taken before Add so it equals the new row's position, e.g. the third user
					// read gets index 2.
					int index = usersList.Count;
					usersList.Add(ur);
					usersNameList.Add(ur.UserName);

					//Add the user in the sortedList
					initialUsersList.Add(ur.UserName);
					sortedUsersList.Add(ur.GetColumnOrderCriteria(usersSelectedColumn).ToString(), index);

					ok = policySettings.MoveNextSubNode("User");
				}
			}

			sortedUsersList.Sort(SortList);

			ok = policySettings.MoveFirstUser();
			while (ok)
			{
				lockedUserNamesList.Add(policySettings.GetUserProperty("name"));

				ok = policySettings.MoveNextUser();
			}
		
			// Sets the row count the list view queries; Refresh makes it ask for row text and
			// icons again.
			lvPowerUsers.VirtualListSize = usersList.Count;
			lvPowerUsers.Refresh();

			InteropUtils.CreateHoverSelectionForListView(lvPowerUsers);
		
		
		}
		
		private void btnAddUser_Click(object sender, EventArgs e)
		{
			string alreadyUsedNames = "";
			int namesOnLine = 0;
			ObjectPickerUtilities objPickerUtil = new ObjectPickerUtilities();
			UserGroupData[] usersAdded =  objPickerUtil.BrowseForUsers(this.Handle);
			bool changed = false;
			if (usersAdded == null) 
			{
				return;
			}
			
			for(int i = 0; i < usersAdded.Length;i++)
			{
				if (lockedUserNamesList.Contains(usersAdded[i].UserName)) 
				{
					// Three names get ", " and the fourth gets a line break, so the warning shows
					// up to four names per line.
					if (namesOnLine == 3)
					{
						alreadyUsedNames += usersAdded[i].UserDescription + "\n";
						namesOnLine = 0;
					} 
					else 
					{
						alreadyUsedNames += usersAdded[i].UserDescription + ", ";
						namesOnLine ++;
					}
					continue;
				}

				// Names already listed are skipped without any message.
				if (!usersNameList.Contains(usersAdded[i].UserName)) 
				{
					usersNameList.Add(usersAdded[i].UserName);
					UserRow ur = new UserRow();
					ur.UserName = usersAdded[i].UserName;
					ur.UserDescription = usersAdded[i].UserDescription;
					ur.Sid = usersAdded[i].Sid;
					ur.IsGroup = usersAdded[i].IsGroup;
					usersList.Add(ur);
					changed = true;
				}
			}

			if (!alreadyUsedNames.Equals(""))
			{
				alreadyUsedNames = alreadyUsedNames.Substring(0, alreadyUsedNames.Length - 2);
				// Long warnings are cut to 150 characters plus "...".
				if (alreadyUsedNames.Length > 150)
				{
					alreadyUsedNames = alreadyUsedNames.Substring(0, 150) + "...";
				}

				MsgBox.Show(Properties.Resources.PowerUserAlreadyUsed + "\n" + alreadyUsedNames, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			if (changed) 
			{
				//Add the user in the sortedList
				sortedUsersList.Clear();
				// New rows were appended at the end, so every key and position is rebuilt before
				// sorting again.
				for (int i = 0; i < usersList.Count; i++)
				{
					sortedUsersList.Add(usersList[i].GetColumnOrderCriteria(usersSelectedColumn).ToString(), i);
				}
		
				sortedUsersList.Sort(SortList);
				
				lvPowerUsers.VirtualListSize = usersList.Count;
				lvPowerUsers.Refresh();

				InteropUtils.CreateHoverSelectionForListView(lvPowerUsers);
			
				btnApply.Enabled = true;
			}
		}

		/// <summary>
		/// Maps a displayed row to a row in usersList, returning null past the end. With 5 entries
		/// in descending order, row 0 reads sortedUsersList[4].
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

		private void lvPowerUsers_QueryItemText(int item, int subItem, out string text)
		{
			text = "";
			// Only the first column has text; other subitems stay empty.
			if (subItem == 0) // Name
			{
				UserRow userRow = GetUserByIndex(item);
				text = userRow.UserDescription;

			}
		}

		private void lvPowerUsers_QueryItemImage(int item, int subItem, out int imageIndex)
		{
			imageIndex = -1;
			if (subItem == 0) 
			{
				UserRow userRow = GetUserByIndex(item);
				if (userRow.IsGroup)
				{
					// Icon 1 is the group image, icon 0 the user image; -1 means no image for
					// other subitems.
					imageIndex = 1;
				}
				else
				{
					imageIndex = 0;
				}
			}
			
		}

		private void btnRemoveUser_Click(object sender, EventArgs e)
		{
			// All selected rows are resolved first, because removing from usersList would make the
			// stored positions in sortedUsersList stale.
			List<UserRow> usersToDelete = new List<UserRow> ();
			for (int i = 0; i < lvPowerUsers.SelectedIndices.Count; i++) 
			{
				UserRow ur = GetUserByIndex(lvPowerUsers.SelectedIndices[i]);
				usersToDelete.Add(ur);
				usersNameList.Remove(ur.UserName);
			}

			for (int i = 0; i < usersToDelete.Count; i++)
			{
				usersList.Remove(usersToDelete[i]);
			}

			if (usersToDelete.Count > 0) 
			{
				//Add the user in the sortedList
				sortedUsersList.Clear();
				for (int i = 0; i < usersList.Count; i++)
				{
					sortedUsersList.Add(usersList[i].GetColumnOrderCriteria(usersSelectedColumn).ToString(), i);
				}
		
				sortedUsersList.Sort(SortList);

				lvPowerUsers.VirtualListSize = usersList.Count;
				lvPowerUsers.Refresh();

				InteropUtils.CreateHoverSelectionForListView(lvPowerUsers);
				btnApply.Enabled = true;
			}

			btnRemoveUser.Enabled = (lvPowerUsers.SelectedIndices.Count > 0);
			
		}

		/// <summary>
		/// Every column click only reverses the reading direction and swaps the header arrow (3 is
		/// the down arrow).
		/// </summary>
		private void lvPowerUsers_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			usersSortedAscending = !usersSortedAscending;
			
			if (usersSortedAscending) 
			{
				ListViewUtils.SetHeaderImage(lvPowerUsers.Columns[0], 2);
			}
			else 
			{
				ListViewUtils.SetHeaderImage(lvPowerUsers.Columns[0], 3);
			}
			
			lvPowerUsers.Refresh();
			InteropUtils.CreateHoverSelectionForListView(lvPowerUsers);
		}

		private void SavePowerUsers()
		{
			//Remove Users
			List<string> usersToDelete = new List<string>();
			// Users are matched by name only. A name present both at load (or the last Apply) and
			// now is never rewritten, even if its description changed.
			for (int i = 0; i < initialUsersList.Count; i++) 
			{
				// Names present at load or the last save but no longer listed are scheduled for
				// deletion.
				if (!usersNameList.Contains(initialUsersList[i])) 
				{
					usersToDelete.Add(initialUsersList[i]);
				}
			}
			
			bool ok;
			// Counts the nodes that were kept and passed. After a removal the loop does not call
			// MoveNextSubNode, and it stops once comp equals the remaining User count. With 3
			// nodes and only the last one removed, comp reaches 2 and the count drops to 2, so the
			// loop ends.
			int comp = 0;
			
			//remove users
			if (policySettings.SelectNode("PowerUsers")) 
			{
				ok = policySettings.MoveFirstSubNode("User");
				while (ok)
				{
					string name = policySettings.GetSubNodeProperty("name");
					if (usersToDelete.Contains(name))
					{
						policiesLogging.AddLog(string.Format(Properties.Resources.ActionLogRemovePowerUserPermission, name));
						policySettings.RemoveSubNode();
						if (comp == policySettings.ChildSubNodesCount("User")) 
						{
							break;
						}
					}
					else
					{
						ok = policySettings.MoveNextSubNode("User");
						comp ++;
					}
				}
			}

			//add users
			policySettings.MoveFirstSubNode("User");
			if (policySettings.SelectNode("PowerUsers")) 
			{
				for (int i = 0; i < usersList.Count; i++) 
				{
					UserRow ur = usersList[i];
					// Only names absent at load (or the last Apply) are written. Names that were
					// loaded and kept already exist as nodes.
					if (!initialUsersList.Contains(ur.UserName)) 
					{
						policiesLogging.AddLog(string.Format(Properties.Resources.ActionLogAddPowerUserPermission, ur.UserName));
						// Each new name becomes a new User subnode that holds name, description,
						// sid and an isGroup flag of "1" or "0".
						policySettings.AddSubNode("PowerUsers", "User");
						policySettings.SetSubNodeProperty("name", ur.UserName);
						policySettings.SetSubNodeProperty("description", ur.UserDescription);
						policySettings.SetSubNodeProperty("sid", ur.Sid);
						if (ur.IsGroup)
						{
							policySettings.SetSubNodeProperty("isGroup", "1");
						}
						else
						{
							policySettings.SetSubNodeProperty("isGroup", "0");
						}
					}
				}
			}
			// The nodes now hold the listed names, so a later Apply compares against these.
			initialUsersList = new List<string>(usersNameList);

			// In-memory mode leaves persistence to the caller.
			if (!workInMemory)
			{
				policySettings.Save();
			}
		}

		/// <summary>
		/// Runs on the base page's SaveData event; it saves, then flags the content as changed for
		/// whoever opened the page.
		/// </summary>
		private void PowerUsersProperty_SaveData(bool isNew, PropertyPageBase sender)
		{
			SavePowerUsers();
			contentWasChanged = true;
		}

		private void lvPowerUsers_SelectedIndexChanged(object sender, EventArgs e)
		{
			// When the selection becomes empty, the timer runs once, sets the Remove button from
			// the selection at that moment, and then stops.
			if (lvPowerUsers.SelectedIndices.Count == 0) 
			{
				timer.Enabled = true;
			}
			btnRemoveUser.Enabled = (lvPowerUsers.SelectedIndices.Count > 0);
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			btnRemoveUser.Enabled = (lvPowerUsers.SelectedIndices.Count > 0);
			timer.Enabled = false;
		}

		private void lvPowerUsers_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete && lvPowerUsers.SelectedIndices.Count > 0) 
			{
				// The Delete key uses the Remove handler, which ignores its arguments, and then
				// clears the selection.
				btnRemoveUser_Click(null, null);
				lvPowerUsers.SelectedIndices.Clear();
			}
			
		}

		private void PowerUsersProperty_Shown(object sender, EventArgs e)
		{
			contentWasChanged = false;
			btnRemoveUser.Enabled = (lvPowerUsers.SelectedIndices.Count > 0);
		}

		private void lvPowerUsers_Enter(object sender, EventArgs e)
		{
		}
		/// <summary>
		/// Orders the keys built by ToString() on GetColumnOrderCriteria for the selected column;
		/// ascending order only.
		/// </summary>
		private int SortList(ObjectWithIndex x, ObjectWithIndex y)
		{
			return x.value.CompareTo(y.value);
		}

		/// <summary>
		/// components owns the image list and the timer, so disposing it releases both.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Wires the list view's virtual-mode query events and the page's Load, SaveData and Shown
		/// events. The image list order 0 to 3 (user, group, up arrow, down arrow) is relied on by
		/// the icon and header code above.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PowerUsersProperty));
			this.tabPagePowerUsers = new TabPage();
			this.btnRemoveUser = new Button();
			this.btnAddUser = new Button();
			this.lvPowerUsers = new VirtualListView();
			this.columnHeader3 = new ColumnHeader();
			this.usersIcon = new ImageList(this.components);
			this.label1 = new Label();
			this.noteControl1 = new NoteControl();
			this.propertyPageHeader1 = new PropertyPageHeader();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.tabProperties.SuspendLayout();
			this.tabPagePowerUsers.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabProperties
			// 
			this.tabProperties.AccessibleDescription = null;
			this.tabProperties.AccessibleName = null;
			resources.ApplyResources(this.tabProperties, "tabProperties");
			this.tabProperties.BackgroundImage = null;
			this.tabProperties.Controls.Add(this.tabPagePowerUsers);
			this.tabProperties.Font = null;
			// 
			// btnApply
			// 
			this.btnApply.AccessibleDescription = null;
			this.btnApply.AccessibleName = null;
			resources.ApplyResources(this.btnApply, "btnApply");
			this.btnApply.BackgroundImage = null;
			this.btnApply.Font = null;
			// 
			// btnOK
			// 
			this.btnOK.AccessibleDescription = null;
			this.btnOK.AccessibleName = null;
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.BackgroundImage = null;
			this.btnOK.Font = null;
			// 
			// btnCancel
			// 
			this.btnCancel.AccessibleDescription = null;
			this.btnCancel.AccessibleName = null;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.BackgroundImage = null;
			this.btnCancel.Font = null;
			// 
			// tabPagePowerUsers
			// 
			this.tabPagePowerUsers.AccessibleDescription = null;
			this.tabPagePowerUsers.AccessibleName = null;
			resources.ApplyResources(this.tabPagePowerUsers, "tabPagePowerUsers");
			this.tabPagePowerUsers.BackgroundImage = null;
			this.tabPagePowerUsers.Controls.Add(this.btnRemoveUser);
			this.tabPagePowerUsers.Controls.Add(this.btnAddUser);
			this.tabPagePowerUsers.Controls.Add(this.lvPowerUsers);
			this.tabPagePowerUsers.Controls.Add(this.label1);
			this.tabPagePowerUsers.Controls.Add(this.noteControl1);
			this.tabPagePowerUsers.Controls.Add(this.propertyPageHeader1);
			this.tabPagePowerUsers.Font = null;
			this.tabPagePowerUsers.Name = "tabPagePowerUsers";
			this.tabPagePowerUsers.UseVisualStyleBackColor = true;
			// 
			// btnRemoveUser
			// 
			this.btnRemoveUser.AccessibleDescription = null;
			this.btnRemoveUser.AccessibleName = null;
			resources.ApplyResources(this.btnRemoveUser, "btnRemoveUser");
			this.btnRemoveUser.BackgroundImage = null;
			this.btnRemoveUser.Font = null;
			this.btnRemoveUser.Name = "btnRemoveUser";
			this.btnRemoveUser.UseVisualStyleBackColor = true;
			this.btnRemoveUser.Click += new EventHandler(this.btnRemoveUser_Click);
			// 
			// btnAddUser
			// 
			this.btnAddUser.AccessibleDescription = null;
			this.btnAddUser.AccessibleName = null;
			resources.ApplyResources(this.btnAddUser, "btnAddUser");
			this.btnAddUser.BackgroundImage = null;
			this.btnAddUser.Font = null;
			this.btnAddUser.Name = "btnAddUser";
			this.btnAddUser.UseVisualStyleBackColor = true;
			this.btnAddUser.Click += new EventHandler(this.btnAddUser_Click);
			// 
			// lvPowerUsers
			// 
			this.lvPowerUsers.AccessibleDescription = null;
			this.lvPowerUsers.AccessibleName = null;
			this.lvPowerUsers.Activation = ItemActivation.OneClick;
			resources.ApplyResources(this.lvPowerUsers, "lvPowerUsers");
			this.lvPowerUsers.BackgroundImage = null;
			this.lvPowerUsers.Columns.AddRange(new ColumnHeader[] {
				this.columnHeader3});
			this.lvPowerUsers.DoubleBuffered = false;
			this.lvPowerUsers.Font = null;
			this.lvPowerUsers.HideSelection = false;
			this.lvPowerUsers.Name = "lvPowerUsers";
			this.lvPowerUsers.SmallImageList = this.usersIcon;
			this.lvPowerUsers.UseCompatibleStateImageBehavior = false;
			this.lvPowerUsers.View = View.Details;
			this.lvPowerUsers.VirtualMode = true;
			this.lvPowerUsers.Enter += new EventHandler(this.lvPowerUsers_Enter);
			this.lvPowerUsers.QueryItemImage += new QueryItemImageHandler(this.lvPowerUsers_QueryItemImage);
			this.lvPowerUsers.QueryItemText += new QueryItemTextHandler(this.lvPowerUsers_QueryItemText);
			this.lvPowerUsers.ColumnClick += new ColumnClickEventHandler(this.lvPowerUsers_ColumnClick);
			this.lvPowerUsers.SelectedIndexChanged += new EventHandler(this.lvPowerUsers_SelectedIndexChanged);
			this.lvPowerUsers.KeyUp += new KeyEventHandler(this.lvPowerUsers_KeyUp);
			// 
			// columnHeader3
			// 
			resources.ApplyResources(this.columnHeader3, "columnHeader3");
			// 
			// usersIcon
			// 
			this.usersIcon.ImageStream = ((ImageListStreamer)(resources.GetObject("usersIcon.ImageStream")));
			this.usersIcon.TransparentColor = Color.Transparent;
			this.usersIcon.Images.SetKeyName(0, "user16x256.ico");
			this.usersIcon.Images.SetKeyName(1, "group16x256.ico");
			this.usersIcon.Images.SetKeyName(2, "upArrow.ico");
			this.usersIcon.Images.SetKeyName(3, "downArrow.ico");
			// 
			// label1
			// 
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Font = null;
			this.label1.Name = "label1";
			// 
			// noteControl1
			// 
			this.noteControl1.AccessibleDescription = null;
			this.noteControl1.AccessibleName = null;
			resources.ApplyResources(this.noteControl1, "noteControl1");
			this.noteControl1.BackgroundImage = null;
			this.noteControl1.Font = null;
			this.noteControl1.Image = ((Image)(resources.GetObject("noteControl1.Image")));
			this.noteControl1.Name = "noteControl1";
			// 
			// propertyPageHeader1
			// 
			this.propertyPageHeader1.AccessibleDescription = null;
			this.propertyPageHeader1.AccessibleName = null;
			resources.ApplyResources(this.propertyPageHeader1, "propertyPageHeader1");
			this.propertyPageHeader1.BackgroundImage = null;
			this.propertyPageHeader1.Font = null;
			this.propertyPageHeader1.Image = Properties.Resources.people32;
			this.propertyPageHeader1.Name = "propertyPageHeader1";
			this.propertyPageHeader1.TabStop = false;
			// 
			// timer
			// 
			this.timer.Tick += new EventHandler(this.timer_Tick);
			// 
			// PowerUsersProperty
			// 
			this.AcceptButton = this.btnOK;
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.CancelButton = this.btnCancel;
			this.Font = null;
			this.Icon = null;
			this.Name = "PowerUsersProperty";
			this.Load += new EventHandler(this.PowerUsersProperty_Load);
			this.SaveData += new PropertyPageBase.SaveDataDelegate(this.PowerUsersProperty_SaveData);
			this.Shown += new EventHandler(this.PowerUsersProperty_Shown);
			this.tabProperties.ResumeLayout(false);
			this.tabPagePowerUsers.ResumeLayout(false);
			this.tabPagePowerUsers.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
