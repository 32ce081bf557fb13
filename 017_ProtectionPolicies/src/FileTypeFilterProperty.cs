/*
 * Edits a policy's file-type filter. LoadFileTypes reads the FileUsers and FileFilter nodes of
 * policySettings into in-memory lists and shows them in a virtual list view ordered by file type.
 * Add, Edit and Remove change those lists through the FileTypeUsers dialog, and SaveFileTypes
 * writes only the differences back. rowsList keeps rows in load and add order. sortedFileTypesList
 * maps each file type to its rowsList index and is rebuilt whenever rows are added or removed.
 * initialUsersList and initialFileTypesList track what is stored, and MyPolicySettings must be set
 * before Load, since loading dereferences policySettings at once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ProtectionPolicies
{
  using System.Drawing;
  using CommonUtils;
  using CommonUtils.PropertyPage;
  using GfiLogging;
  using ESECCrmi;

  /// <summary>
  /// Manage the "Filter Filetypes" property.
  /// </summary>
  public partial class FileTypeFilterProperty : PropertyPageBase
  {
    /// <summary>
    /// associated policy settings node
    /// </summary>
    private PolicySettings policySettings = null;

    /// <summary>
    /// Collection of all user names
    /// </summary>
    private Dictionary<string, UserRow> usersDictionary = null;

    /// <summary>
    /// Collection of the initially loaded user names
    /// </summary>
    private List<string> initialUsersList;
    /// <summary>
    /// Rows in load and add order; sortedFileTypesList stores indexes into this list, so any
    /// removal shifts them and forces a rebuild of the sorted list.
    /// </summary>
    private List<FileTypeRow> rowsList;
    /// <summary>
    /// File types present in the FileFilter node as of the last load or save; SaveFileTypes diffs
    /// fileTypesList against it to decide which nodes to remove or add.
    /// </summary>
    private List<string>      initialFileTypesList;
    /// <summary>
    /// Current file type names, used for the duplicate check in btnAdd_Click and the removal diff
    /// in SaveFileTypes.
    /// </summary>
    private List<string>      fileTypesList;
    /// <summary>
    /// Pairs of file type and rowsList index, sorted ascending by SortList; GetFileTypeByIndex maps
    /// view positions through it.
    /// </summary>
    private MySortedList      sortedFileTypesList;
    /// <summary>
    /// True reads the sorted list front to back, false back to front, so a column click never has
    /// to re-sort.
    /// </summary>
    private bool              fileTypesSortedAscending;
    /// <summary>
    /// One dialog instance reused by Add and Edit, with its lists reset before each use.
    /// </summary>
    private FileTypeUsers     usersDialog;
    /// <summary>
    /// Set true after a save and reset to false when the page is shown.
    /// </summary>
    private bool              contentWasChanged;

    /// <summary>
    /// Filled by LoadKnownFileTypes with each known type's id and its extensions joined by '|'.
    /// </summary>
    private List<KnownFileType> knownFileTypesList = null;

    

    /// <summary>
    /// My settings node.
    /// </summary>
		public PolicySettings MyPolicySettings
		{
			get { return policySettings; }
			set { policySettings = value; }
		}

    /// <summary>
    /// Gets/sets if the content of the property page is changed. 
    /// </summary>
    public bool ContentWasChanged
    {
		  get { return contentWasChanged; }
      set { contentWasChanged = value; }
    }

    #region Constructor

    /// <summary>
    /// Constructor for the filter filetypes property
    /// </summary>
    public FileTypeFilterProperty()
    {
      // Must run first: the following lines use lvFileTypes and ilFileTypes, which it creates.
      InitializeComponent();

      rowsList                 = new List<FileTypeRow>();
      fileTypesList            = new List<string>();
      sortedFileTypesList      = new MySortedList();
      fileTypesSortedAscending = true;
      usersDictionary          = new Dictionary<string, UserRow>();
      initialUsersList         = new List<string>();
      initialFileTypesList     = new List<string>();

      usersDialog  = new FileTypeUsers();

      ListViewUtils.Initialize(lvFileTypes, ilFileTypes);

      knownFileTypesList = new List<KnownFileType>();
    }

    #endregion // Constructor

    #region Properties Handling

    /// <summary>
    /// sets the enabled property of the edit-, remove button whethter a filetype
    /// an is selected or not
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void timer_Tick(object sender, EventArgs e)
    {
      // One-shot: the tick disables the timer, so the buttons are re-evaluated once, after the
      // selection has settled.
      btnEdit.Enabled = (lvFileTypes.SelectedIndices.Count == 1);
      btnRemove.Enabled   = (lvFileTypes.SelectedIndices.Count > 0);
      timer.Enabled       = false;
    }

    /// <summary>
    /// Load the filter filetypes properties
    /// </summary>
    private void FileTypeFilterProperty_Load(object sender, EventArgs e)
    {
      // Calls the selection handler with null arguments just to set the initial Edit/Remove state.
      LoadFileTypes();
      lvFileTypes_SelectedIndexChanged(null, null);
      // Setting the radio buttons while loading fires their CheckedChanged handlers, which set
      // IsDirty; it is cleared here so a fresh load is not seen as an edit.
      IsDirty = false;
    }

    /// <summary>
    /// Loads the filetypes from the xml node
    /// </summary>
    private void LoadFileTypes()
    {

      // Images 0 and 1 are the up and down arrows used by the column header, so file icons start
      // at index 2.
      ilFileTypes.Images.Clear();
      ilFileTypes.Images.Add(imageListArrows.Images[0]);
      ilFileTypes.Images.Add(imageListArrows.Images[1]);

      // Everything is cleared so a reload starts from the stored settings only.
      rowsList.Clear();
      fileTypesList.Clear();
      sortedFileTypesList.Clear();
      usersDictionary.Clear();
      initialUsersList.Clear();
      initialFileTypesList.Clear();

      // Load users
      if (policySettings.SelectNode("FileUsers"))
      {
        bool moreSettings = policySettings.MoveFirstSubNode("User");
        while (moreSettings)
        {
          UserRow userRec = new UserRow();
          userRec.UserName = policySettings.GetSubNodeProperty("name");
          if (policySettings.HasSubnodeProperty("description"))
          {
            userRec.UserDescription = policySettings.GetSubNodeProperty("description");
          }
          else
          {
            userRec.UserDescription = userRec.UserName;
          }
          // Users are keyed by name, so a repeated name would make Dictionary.Add throw; the first
          // entry wins and later ones are logged and skipped.
          if (!initialUsersList.Contains(userRec.UserName))
          {
            userRec.Sid = policySettings.GetSubNodeProperty("sid");
            userRec.IsGroup = policySettings.GetSubNodeProperty("isGroup") == "1";
            usersDictionary.Add(userRec.UserName, userRec);
            initialUsersList.Add(userRec.UserName);
            moreSettings = policySettings.MoveNextSubNode("User");
          }
          else
          {
            GFILog.LogWarning("Duplicate user detected in FileUsers: {0}", userRec.UserName);
            moreSettings = policySettings.MoveNextSubNode("User");
          }
        }

      }
      // Assigned on the FileTypeRow type, so every row shares this one dictionary.
      FileTypeRow.UsersDictionary = usersDictionary;

      // Known types must be loaded before the filters, because a stored type containing '|' is
      // mapped to a known type id below.
      LoadKnownFileTypes();

      // Load file filters
      if (policySettings.SelectNode("FileFilter"))
      {
        // Only the exact value "allowAll" selects Allow; any other or missing value selects Block.
        rbAllowAll.Checked = (policySettings.GetNodeProperty("operation") == "allowAll");
        rbBlockAll.Checked = !rbAllowAll.Checked;

        bool moreSettings = policySettings.MoveFirstSubNode("File");
        while (moreSettings)
        {
          FileTypeRow rec = new FileTypeRow();
          rec.AssociatedTypes = GetTypeValue(policySettings);
          // A '|' marks a list of extensions; the shown FileType becomes the id of the known type
          // whose list matches exactly, e.g. "doc|docx", or "" if none does.
          if (rec.AssociatedTypes.IndexOf("|") != -1)
          {
            rec.FileType = GetKnownFileType(rec.AssociatedTypes);
          }
          else
          {
            rec.FileType        = rec.AssociatedTypes;
          }

          // Get icon for this file type
          Icon icon = InteropUtils.GetIconForExtension("." + rec.FileType);
          if (icon != null)
          {
            // Read before Add, so it equals the index the new icon receives.
            rec.ImageIndex = ilFileTypes.Images.Count;
            ilFileTypes.Images.Add(icon);
          }

          fileTypesList.Add(rec.FileType);
          initialFileTypesList.Add(rec.FileType);

          rec.UsersList = new List<string>();
          string userList = policySettings.GetSubNodeProperty("users");
          // Empty entries are skipped, so an empty users string gives a row with no user names.
          string [] users = userList.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

          for (int i = 0; i < users.Length; i++)
            rec.UsersList.Add(users[i]);

          // Read before rowsList.Add, so it is the new row's index.
          int arrayIndex = rowsList.Count;
          rowsList.Add(rec);
          sortedFileTypesList.Add(rec.FileType, arrayIndex);

          moreSettings = policySettings.MoveNextSubNode("File");
        }
      }
      sortedFileTypesList.Sort(this.SortList);

      // The virtual list asks for rows up to this count through the Query handlers.
      lvFileTypes.VirtualListSize = rowsList.Count;
      lvFileTypes.Refresh();
      // Header image 0 is the up arrow, matching the ascending default.
      ListViewUtils.SetHeaderImage(lvFileTypes.Columns[0], 0);
      InteropUtils.CreateHoverSelectionForListView(lvFileTypes);
    }

    /// <summary>
    /// Maps a view position to a row. With sorted entries [a→2, b→0, c→1], position 0 gives
    /// rowsList[2] ascending, and sorted[3-0-1] = c, so rowsList[1], descending. A position past
    /// the end returns null.
    /// </summary>
    private FileTypeRow GetFileTypeByIndex(int sortedIndex)
    {
      if (sortedFileTypesList.Count <= sortedIndex)
        return null;
      
      int index = 0;
      if (fileTypesSortedAscending)
      {
        index = sortedFileTypesList[sortedIndex].index;
      }
      else
      {
        index = sortedFileTypesList[sortedFileTypesList.Count - sortedIndex - 1].index;
      }
      return rowsList [index];
    }

    #endregion Properties Handling

    #region ListView Events

    /// <summary>
    /// Column 0 shows the file type; any other column shows the row's users description.
    /// </summary>
    private void lvFileTypes_QueryItemText(int item, int subItem, out string text)
    {
      text = "";
      FileTypeRow row = GetFileTypeByIndex(item);
      if (subItem == 0)
      {
        text = row.FileType;
      }
      else
      {
        text = row.UsersDescription;
      }
    }

    /// <summary>
    /// Adds a file type, or merges the chosen users into an existing row of the same type.
    /// </summary>
    private void btnAdd_Click(object sender, EventArgs e)
    {
      if (usersDialog == null)
      {
        usersDialog = new FileTypeUsers();
      }

      usersDialog.FileType = "";
      usersDialog.UsersList = new List<UserRow>();
      usersDialog.UserNamesList = new List<string>();

      if (usersDialog.ShowDialog(this) == DialogResult.OK)
      {
        FileTypeRow currentRow = null;
        string fileTypeValue = usersDialog.FileType;

        // If the text matches an extension of a known type, or the id of one without extensions,
        // the row is stored under that id; e.g. "docx" with a known type listing "doc|docx"
        // becomes that type's id.
        int index = GetAssociatedTypes(fileTypeValue); 
        if (index != -1)
        {
          fileTypeValue = knownFileTypesList[index].id;
        }

        // Existing type: the dialog's user names are merged in without duplicates.
        if (fileTypesList.Contains (fileTypeValue))
        {
          for (int i = 0; i < rowsList.Count; i++)
            if (rowsList [i].FileType == fileTypeValue)
            {
              currentRow = rowsList [i]; 
              break;
            }

          // fileTypesList and rowsList disagree; the add is abandoned without changes.
          if (currentRow == null)
          {
            GFILog.LogError("Filetype {0} was present in the fileTypesList but not in the rowslist", fileTypeValue);
            return;
          }

          for (int i = 0; i < usersDialog.UserNamesList.Count; i++)
            if (!currentRow.UsersList.Contains(usersDialog.UserNamesList [i]))
              currentRow.UsersList.Add(usersDialog.UserNamesList [i]);

        } else
        {
          fileTypesList.Add(fileTypeValue);
          currentRow = new FileTypeRow();
          currentRow.FileType = fileTypeValue;
          currentRow.AssociatedTypes = fileTypeValue;
          // AssociatedTypes is the typed value unless the known type has an extension list, which
          // is then stored instead.
          if (index != -1 && !String.IsNullOrEmpty(knownFileTypesList[index].types))
          {
            currentRow.AssociatedTypes = knownFileTypesList[index].types;
          }          

          // Get icon for the file type.
          Icon icon = InteropUtils.GetIconForExtension("." + currentRow.FileType);
          if (icon != null)
          {
            currentRow.ImageIndex = ilFileTypes.Images.Count;
            ilFileTypes.Images.Add(icon);
          }

          // Same reference as usersDialog list, beware, we add
          // the users to the usersdictionary in following statement
          currentRow.UsersList = usersDialog.UserNamesList; 
          rowsList.Add(currentRow);         
        }

        // Registers the dialog's UserRow objects under names not yet known, so SaveFileTypes can
        // look each of them up by name.
        for (int i = 0; i < usersDialog.UsersList.Count; i++)
          if (!usersDictionary.ContainsKey (usersDialog.UsersList[i].UserName))
            usersDictionary.Add(usersDialog.UsersList [i].UserName, usersDialog.UsersList [i]);

        // The new row was appended to rowsList, so the sorted index list is rebuilt in full and
        // sorted again.
        sortedFileTypesList.Clear();
        for (int i = 0; i < rowsList.Count; i++)
        {
          sortedFileTypesList.Add(rowsList [i].FileType, i);
        }

        sortedFileTypesList.Sort(this.SortList);
        lvFileTypes.VirtualListSize = rowsList.Count;

        lvFileTypes.Refresh();
        InteropUtils.CreateHoverSelectionForListView(lvFileTypes);
        IsDirty = true;
      }
    }

    private void btnEdit_Click(object sender, EventArgs e)
    {
      // Only the first selected index is used; the button is enabled only when exactly one row is
      // selected.
      int index = lvFileTypes.SelectedIndices [0];
      FileTypeRow currentRow = GetFileTypeByIndex(lvFileTypes.SelectedIndices [0]);

      if (usersDialog == null)
      {
        usersDialog = new FileTypeUsers();
      }

      usersDialog.FileType = currentRow.FileType;
      usersDialog.UsersList = new List<UserRow>();
      // The dialog gets the row's own list, not a copy, so in-place changes to UserNamesList apply
      // to the row directly.
      usersDialog.UserNamesList = currentRow.UsersList;
      for (int i = 0; i < currentRow.UsersList.Count; i++)
        usersDialog.UsersList.Add(usersDictionary[currentRow.UsersList[i]]);

      if (usersDialog.ShowDialog(this) == DialogResult.OK)
      {
        for (int i = 0; i < usersDialog.UsersList.Count; i++)
          if (!usersDictionary.ContainsKey(usersDialog.UsersList[i].UserName))
            usersDictionary.Add(usersDialog.UsersList[i].UserName, usersDialog.UsersList[i]);        

        // FileType does not change here, so a refresh is enough and no re-sort is needed.
        lvFileTypes.Refresh();
        InteropUtils.CreateHoverSelectionForListView(lvFileTypes);
        IsDirty = true;
      }
      lvFileTypes.Focus();
    }

    private void btnRemove_Click(object sender, EventArgs e)
    {
      // Rows are collected first because removing them changes rowsList, which would remap the
      // remaining selected positions.
      List<FileTypeRow> toRemove = new List<FileTypeRow>();
      for (int i = 0; i < lvFileTypes.SelectedIndices.Count; i++)
      {
        FileTypeRow currentRow = GetFileTypeByIndex(lvFileTypes.SelectedIndices [i]);
        toRemove.Add(currentRow);
      }

      for (int i = 0; i < toRemove.Count; i++)
      {
        // Removed by name from fileTypesList and by reference from rowsList.
        fileTypesList.Remove (toRemove [i].FileType);
        rowsList.Remove (toRemove [i]);
      }

      // The image list is rebuilt from empty so the remaining icons get compact indexes from 0.
      ilFileTypes.Images.Clear();
      for (int i = 0; i < rowsList.Count; i++)
      {
        FileTypeRow row = rowsList[i];

        // Get icon for the file type.
        Icon icon = InteropUtils.GetIconForExtension("." + row.FileType);
        if (icon != null)
        {
          row.ImageIndex = ilFileTypes.Images.Count;
          ilFileTypes.Images.Add(icon);
        }
      }

      // Row indexes shifted, so the sorted list is rebuilt; skipped when nothing was selected.
      if (toRemove.Count > 0)
      {
        sortedFileTypesList.Clear();
        for (int i = 0; i < rowsList.Count; i++)
          sortedFileTypesList.Add(rowsList[i].FileType, i);
        sortedFileTypesList.Sort(this.SortList);

        lvFileTypes.VirtualListSize = rowsList.Count;
        lvFileTypes.Refresh();
        InteropUtils.CreateHoverSelectionForListView(lvFileTypes);
        IsDirty = true;
      }

      btnRemove.Enabled = (lvFileTypes.SelectedIndices.Count > 0);
      btnEdit.Enabled   = (lvFileTypes.SelectedIndices.Count == 1);
    }
    #endregion // ListView Events

    #region Save
    /// <summary>
    /// Saves the filetypes to the xml node
    /// </summary>
    private void SaveFileTypes()
    {
      // Remove users no longer in list. (Note: User name is currently unique identifier.)
      List<string> usersToRemove = new List<string>();
      // Distinct user names referenced by any row; stored users outside this list are removed.
      List<string> usersInList   = new List<string>();
      int         i;

      for (i = 0; i < rowsList.Count; i++)
      {
        List<string> users = rowsList[i].UsersList;
        for (int j = 0; j < users.Count; j++)
        {
          if (!usersInList.Contains(users[j]))
            usersInList.Add(users[j]);
        }
      }

      for (i = 0; i < initialUsersList.Count; i++)
      {
        if (!usersInList.Contains(initialUsersList[i]))
          usersToRemove.Add(initialUsersList[i]);
      }
      bool moreSettings;
      int nodeCount = 0;
      // After a removal the cursor is not advanced; the loop ends when kept nodes equal the
      // remaining count. E.g. keep A and B (nodeCount 2), remove C, count drops to 2, loop stops.
      if (policySettings.SelectNode("FileUsers"))
      {
        moreSettings = policySettings.MoveFirstSubNode("User"); 
        while (moreSettings)
        {
          if (usersToRemove.Contains(policySettings.GetSubNodeProperty("name")))
          {
            policySettings.RemoveSubNode();

            if (nodeCount == policySettings.ChildSubNodesCount("User"))
              break;
          } else
          {
            moreSettings = policySettings.MoveNextSubNode("User");
            nodeCount++;
          }
        }
      }

      // Keeps initialUsersList in step with the stored User nodes.
      foreach (string removedUser in usersToRemove)
        initialUsersList.Remove(removedUser);
      
      policySettings.MoveFirstSubNode("User");
      // Adds a User node for each referenced name not yet stored, writing isGroup as "1" or "0" to
      // match the check in LoadFileTypes.
      for (i = 0; i < usersInList.Count; i++)
      {
        if (!initialUsersList.Contains(usersInList[i]))
        {
          UserRow userRow = usersDictionary[usersInList[i]];

          policySettings.AddSubNode("FileUsers", "User");
          policySettings.SetSubNodeProperty("name", userRow.UserName);
          policySettings.SetSubNodeProperty("description", userRow.UserDescription);
          policySettings.SetSubNodeProperty("sid", userRow.Sid);
          if (userRow.IsGroup)
            policySettings.SetSubNodeProperty("isGroup", "1");
          else
            policySettings.SetSubNodeProperty("isGroup", "0");

          initialUsersList.Add(usersInList[i]);
        }
      }

      // Save filters
      List<string> fileTypesToRemove = new List<string>();
      // Types that were stored but are no longer in fileTypesList.
      for (int j = 0; j < initialFileTypesList.Count; j++)
      {
        if (!fileTypesList.Contains(initialFileTypesList[j]))
          fileTypesToRemove.Add(initialFileTypesList[j]);
      }

      nodeCount = 0;
      if (policySettings.SelectNode("FileFilter"))
      {
        // Written as "allowAll" or "denyAll"; loading only tests for "allowAll".
        if (rbAllowAll.Checked)
          policySettings.SetNodeProperty("operation", "allowAll");
        else
          policySettings.SetNodeProperty("operation", "denyAll");

        moreSettings = policySettings.MoveFirstSubNode("File"); 
        while (moreSettings)
        {
          // The stored type is mapped as in LoadFileTypes, so it compares against FileType names.
          string fileType = GetTypeValue(policySettings);
          if (fileType.IndexOf("|") != -1)
          {
            fileType = GetKnownFileType(fileType);
          }


          // Same removal pattern as the User loop above.
          if (fileTypesToRemove.Contains (fileType))
          {
            policySettings.RemoveSubNode();

            if (nodeCount == policySettings.ChildSubNodesCount("File"))
              break;
          } else
          {
            moreSettings = policySettings.MoveNextSubNode("File");
            nodeCount++;
          }
        }

        foreach (string removedType in fileTypesToRemove)
          initialFileTypesList.Remove(removedType);

        policySettings.MoveFirstSubNode("File");
        // New types get a node with type and users. For existing types every File node is scanned,
        // and the users are rewritten wherever the raw stored type equals the row's
        // AssociatedTypes.
        for (int j = 0; j < rowsList.Count; j++)
        {
          if (!initialFileTypesList.Contains(rowsList [j].FileType))
          {
            FileTypeRow fileTypeRow = rowsList [j];
            policySettings.AddSubNode("FileFilter", "File");
            // SetTypeValue turns the empty-type placeholder back into an empty string.
            SetTypeValue(policySettings, fileTypeRow.AssociatedTypes);
            policySettings.SetSubNodeProperty("users", fileTypeRow.UsersDataString);
            initialFileTypesList.Add (rowsList [j].FileType);
          } else
          {
            FileTypeRow fileTypeRow = rowsList [j];

            moreSettings = policySettings.MoveFirstSubNode("File");
            while (moreSettings)
            {
              if (GetTypeValue(policySettings).Equals(rowsList[j].AssociatedTypes))
              {
                policySettings.SetSubNodeProperty("users", fileTypeRow.UsersDataString);
              }

              moreSettings = policySettings.MoveNextSubNode("File");
            }
          }
        }
      }

      // Persists all node changes made above.
      policySettings.Save();
    }

    private void FileTypeFilterProperty_SaveData(bool isNew, PropertyPageBase sender)
    {
      // Writes to the settings first, then flags the page as changed for ContentWasChanged.
      SaveFileTypes();
      contentWasChanged = true;
    }
    #endregion // Save

    /// <summary>
    /// Only the file type column sorts; the flag flips and the header arrow follows, and
    /// GetFileTypeByIndex reads the sorted list in the new direction.
    /// </summary>
    private void lvFileTypes_ColumnClick(object sender, ColumnClickEventArgs e)
    {
      if (e.Column == 0)
      {
        fileTypesSortedAscending = !fileTypesSortedAscending;
        if (fileTypesSortedAscending)
        {
          ListViewUtils.SetHeaderImage(lvFileTypes.Columns[0], 0);
        } else
        {
          ListViewUtils.SetHeaderImage(lvFileTypes.Columns[0], 1);
        }

        lvFileTypes.Refresh();
        InteropUtils.CreateHoverSelectionForListView(lvFileTypes);
      }
    }

    private void lvFileTypes_SelectedIndexChanged(object sender, EventArgs e)
    {
      // An empty selection also arms the timer, so the buttons are checked again a tick later.
      if (lvFileTypes.SelectedIndices.Count == 0) {
        timer.Enabled = true;				
			}
      btnEdit.Enabled   = (lvFileTypes.SelectedIndices.Count == 1);
      btnRemove.Enabled = (lvFileTypes.SelectedIndices.Count > 0);
    }

    /// <summary>
    /// Both radio handlers fire on a switch, as one unchecks and the other checks; either marks the
    /// page dirty.
    /// </summary>
    private void rbAllowAll_CheckedChanged(object sender, EventArgs e)
    {
      IsDirty = true;
    }

    private void rbBlockAll_CheckedChanged(object sender, EventArgs e)
    {
      IsDirty = true;
    }

    private void lvFileTypes_QueryItemImage(int item, int subItem, out int imageIndex)
    {

      imageIndex = -1;
      if (subItem == 0)
      {
        FileTypeRow row = GetFileTypeByIndex(item);
        // An ImageIndex beyond the current image list, for instance after the rebuild in
        // btnRemove_Click, yields -1, so no image is drawn.
        if (row != null && ilFileTypes.Images.Count > row.ImageIndex)
        {
          imageIndex = row.ImageIndex;
        }
      }
    }

    private void lvFileTypes_KeyUp(object sender, KeyEventArgs e)
    {
      // Delete acts like the Remove button when rows are selected.
      if (e.KeyCode == Keys.Delete)
      {
        if (lvFileTypes.SelectedIndices.Count > 0)
          btnRemove_Click(null, null);
      }
    }

    private void FileTypeFilterProperty_Shown(object sender, EventArgs e)
    {
      // Reset the flag that tells whether the changes of this page have been saved.
      contentWasChanged = false;
    }

    private void lvFileTypes_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      // btnEdit.Enabled is true only with exactly one row selected, so a double-click edits just
      // in that case.
      if (lvFileTypes.VirtualListSize > 0 && btnEdit.Enabled)
      {
        btnEdit_Click(null, null);
      }
    }

    /// <summary>
    /// Ascending order by CompareTo; descending order comes from reading the sorted list backwards.
    /// </summary>
    private int SortList(ObjectWithIndex x, ObjectWithIndex y)
    {
      return x.value.CompareTo (y.value);
    }

    #region Helpers
    private string GetTypeValue(PolicySettings policySettings)
    {
      // A stored empty type is shown as the FileTypeEmpty resource text.
      string fileType = policySettings.GetSubNodeProperty("type");
      if (fileType == "")
      {
        fileType = Properties.Resources.FileTypeEmpty;
      }

      return fileType;
    }

    private void SetTypeValue (PolicySettings policySettings, string fileType)
    {
      string fileTypeValue = fileType;
      // Case-insensitive, so any casing of the placeholder is saved as an empty type.
      if (String.Compare (fileType, Properties.Resources.FileTypeEmpty, true) == 0)
      {
        fileTypeValue = "";
      }

      policySettings.SetSubNodeProperty("type", fileTypeValue);
    }
    #endregion Helpers 

    private void LoadKnownFileTypes()
    {
      ESECCrmi.Settings.KnownFileTypes knownTypes = new ESECCrmi.Settings.KnownFileTypes();

      // No known types leaves the list as it is.
      if (knownTypes.FileTypeNodesCount() == 0)
      {
        return;
      }
            
      bool noMoreFiletypes = knownTypes.MoveFirstFileType();

      while (noMoreFiletypes)
      {
        KnownFileType knownType;
        // KnownFileType is assigned field by field without new, so it is a value type and Add
        // stores a copy.
        knownType.id = knownTypes.GetFileTypeProperty("id");
        knownType.types = "";

        string typesValue = knownTypes.GetFileTypeProperty("types");
        if (!String.IsNullOrEmpty(typesValue))
        {
          // Splits on commas and spaces and rejoins with '|', e.g. "doc, docx" becomes "doc|docx".
          string [] types = typesValue.Split(new char[]{',', ' '}, StringSplitOptions.RemoveEmptyEntries);
          for (int i = 0; i < types.GetLength(0); i++)
          {
            knownType.types += types[i];
            if (i < types.GetLength(0) - 1)
            {
              knownType.types += '|';
            }
          }
        }

        knownFileTypesList.Add(knownType);
        noMoreFiletypes = knownTypes.MoveNextFileType();
      }
    }

    /// <summary>
    /// Matches the whole '|' list exactly, so the extension order must agree; returns "" when no
    /// known type matches.
    /// </summary>
    private string GetKnownFileType(string types)
    {
      foreach (KnownFileType knownType in knownFileTypesList)
      {
        if (knownType.types == types)
        {
          return knownType.id;
        }
      }
      return "";
    }

    /// <summary>
    /// Returns the index of the first known type that lists fileType among its extensions, or that
    /// has no extensions and an id equal to fileType; -1 otherwise. Comparison is case-sensitive.
    /// </summary>
    private int GetAssociatedTypes(string fileType)
    {
      for (int knownTypeIndex = 0; knownTypeIndex < knownFileTypesList.Count; knownTypeIndex++)
      {
        if (!String.IsNullOrEmpty(knownFileTypesList[knownTypeIndex].types))
        {
          string [] types = knownFileTypesList[knownTypeIndex].types.Split(new char[]{'|'});

          foreach (string type in types)
          {
            if (type == fileType)
            {
              return knownTypeIndex;
            }
          }
        }
        else
        {
          if (knownFileTypesList[knownTypeIndex].id == fileType)
          {
            return knownTypeIndex;
          }
        }
      }
      return -1;
    }
  }

}
