/*
 * A property page that links content templates to the users they apply to, stores those links in
 * the policy settings, and lets the user add, edit or remove templates in the template library. On
 * load, the library is read, users from the ContentBlockingUsers node fill usersDictionary, and
 * each ContentBlocking Template entry becomes a ContentAwarenessRow whose user names are resolved
 * through that dictionary. The rows list backs a virtual list view that asks for each cell's text
 * through QueryItemText. The templates grid is bound directly to the library's list. Adding or
 * editing a row writes the policy at once through SaveTemplatesData, and SaveData writes it again
 * and then saves the library.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CommonUtils;
using CommonUtils.PropertyPage;
using ESECCrmi;
using Template = ESECCrmi.ContentTemplates.Template;

namespace ProtectionPolicies
{
    /// <summary>
    /// Policy section where user allowed/blocked to store content descrived by types (types organized in templates).
    /// Only one occurrence of one User per content type available.
    /// Policy creates xml subdoc in policy.xml:
    /// <ContentBlocking operation="allowAll">
    ///   <Template id="1557f10b-10e5-471b-94c6-a6a3c1d6f89f" users="user1;user2"/> - users are by domain
    /// </ContentBlocking>
    /// </summary>
    public partial class ContentAwarenessProperty : PropertyPageBase
    {
        #region Private Fields

        /// <summary>
        /// Starts false, so the first click on the name column sorts descending; each later click
        /// flips the direction.
        /// </summary>
        private bool sortAscending;

        #endregion

        #region Public Properties

        /// <summary>
        /// Reset to false when the page is shown and set to true by SaveData only when writing the
        /// policy succeeded.
        /// </summary>
        public bool ContentWasChanged { get; set; }

        public PolicySettings PolicySettings { get; set; }
            
        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public ContentAwarenessProperty()
        {
            // Must run first, because the handlers below use the controls it creates.
            InitializeComponent();
            // Names are looked up ignoring case, as the users are written out once each ignoring case.
            usersDictionary = new Dictionary<string, UserRow>(StringComparer.InvariantCultureIgnoreCase);            
            // Index i in this list is item i of lvFileTypes, so every change to it must be
            // followed by resetting VirtualListSize.
            rows = new List<ContentAwarenessRow>();
        }

        /// <summary>
        /// Load the file types into the list from the policy settings file.
        /// </summary>
        void ContentAwarenessProperty_Load(object sender, EventArgs e)
        {
            // Order matters: LoadTemplatesData fills the library and rows before the grid is bound
            // to the library list.
            LoadTemplatesData();
            PopulateTemplatesGrid();
            // Called with null arguments because the handler ignores them; it only sets the list
            // buttons.
            lvFileTypes_SelectedIndexChanged(null, null);
            UpdateListButtons();
            // Cleared last so that opening the page does not count as an unsaved change.
            IsDirty = false;
        }

        #endregion

        #region Nested class: ContentAwarenessRow
		
        /// <summary>
        /// Pairs one template with the users linked to it; AddOrEditContentRow merges into an
        /// existing row for a template instead of adding a second one.
        /// </summary>
        public class ContentAwarenessRow
        {
            public Template Template { get; set; }
            public List<UserRow> Users { get; set; }
            /// <summary>
            /// Returns empty when either argument is null; otherwise joins the names with ", ". A
            /// joined text of 200 characters or more is cut to its first 197 characters plus "...",
            /// so a 250-character join comes back as exactly 200 characters.
            /// </summary>
            public string GetUsersDescription( Dictionary<string,UserRow> usersDictionary )
            {
                if (Users == null || usersDictionary == null)
                    return string.Empty;
                string descr = String.Join(", ", Users.Select(u => u.UserName).ToArray());
                if (descr.Length >= 200)
                    return descr.Substring(0, 197) + "...";
                return descr;
            }
        }

        #endregion

        #region Private variables

        private List<ContentAwarenessRow> rows;
        /// <summary>
        /// Maps a user name to its UserRow, ignoring case; it is filled from the
        /// ContentBlockingUsers node and updated when users are merged into a row.
        /// </summary>
        private Dictionary<string, UserRow> usersDictionary;

        #endregion

        #region Save

        /// <summary>
        /// Writes the assignments into the policy, then saves the template library, and flags the
        /// change for the caller when the policy was saved.
        /// </summary>
        void ContentAwarenessProperty_SaveData( bool isNew, PropertyPageBase sender )
        {
            // The library is saved even when writing the policy failed, but ContentWasChanged is
            // set only on success.
            bool policySaved = SaveTemplatesData();
            ESECCrmi.ContentTemplates.Save();
            if (policySaved)
                ContentWasChanged = true;
        }

        #endregion

        #region Events

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The grid is rebound after the dialog closes so it shows the library's current list.
            AddOrEditContentRow(false);
            PopulateTemplatesGrid();
        }

        /// <summary>
        /// item indexes rows; column 0 shows the template name and any other column shows the users
        /// text.
        /// </summary>
        private void lvFileTypes_QueryItemText(int item, int subItem, out string text)
        {
            ContentAwarenessRow row = rows.ElementAt(item);
            if (subItem == 0)
                text = row.Template.Name;
            else
                text = row.GetUsersDescription(usersDictionary);
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            AddOrEditContentRow(true);
            PopulateTemplatesGrid();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // The indices are turned into row references before anything is removed, because
            // removing by index would shift the later rows. With 1 and 3 selected, removing index
            // 1 first would move the old row 3 to index 2.
            if (lvFileTypes.SelectedIndices.Count > 0)
            {
                // Convert the selected index values to item references.
                IEnumerable<ContentAwarenessRow> items = lvFileTypes.SelectedIndices.Cast<int>()
                    .Select(i => rows.ElementAt(i));

                // Remove each item.
                List<ContentAwarenessRow> itemsToRemove = new List<ContentAwarenessRow>(items.Select(item => item));
                // List.Remove finds each row by equality; ContentAwarenessRow has no Equals
                // override, so the match is on the instance.
                itemsToRemove.ForEach(item => rows.Remove(item));
                // Keeps the virtual size equal to rows.Count so QueryItemText is never asked for
                // an index past the end.
                lvFileTypes.VirtualListSize = rows.Count;
                lvFileTypes.Refresh();
                this.IsDirty = true;
            }

            PopulateTemplatesGrid();
            UpdateListButtons();
        }

		/// <summary>
        /// Add a new file type to the table in the policy settings file.
        /// </summary>
        /// <param name="editContentRow">True to edit the selected type or false to add a new one.</param>
        private void AddOrEditContentRow( bool editContentRow )
        {
            // In edit mode this reads SelectedIndices[0], so it relies on the Edit button being
            // enabled only when exactly one row is selected.
            using (ContentAwarenessTemplateSelection contentAwarenessTemplateDialog = new ContentAwarenessTemplateSelection())
            {
                // short text if in 'edit' mode get items from GUI
                if ( editContentRow )
                {
                    ContentAwarenessRow row = rows.ElementAt(lvFileTypes.SelectedIndices[0]);
                    contentAwarenessTemplateDialog.Template = row.Template;
                    // ToDictionary throws if the row has two users with exactly the same name,
                    // since its default key comparison is case-sensitive.
                    contentAwarenessTemplateDialog.Users = new SortedList<string, UserRow>( row.Users.ToDictionary(u => u.UserName) );
                }

                if (contentAwarenessTemplateDialog.ShowDialog() == DialogResult.OK)
                {
                    // Get the fields from the dialog
                    Template newTemplate = contentAwarenessTemplateDialog.Template;
                    SortedList<string, UserRow> newUsersList = contentAwarenessTemplateDialog.Users;
                    ContentAwarenessRow rowNew = new ContentAwarenessRow();
                    rowNew.Template = newTemplate;
                    // An edited row given another template (one created from the dialog) is
                    // replaced: it leaves the list and its users go to that template as if added.
                    if (editContentRow && rows[lvFileTypes.SelectedIndices[0]].Template != newTemplate)
                    {
                        rows.RemoveAt(lvFileTypes.SelectedIndices[0]);
                        // Clearing the flag sends the dialog's users down the add path of the
                        // merge below.
                        editContentRow = false;
                    }

                    // Merge into an existing row for the same template, or add a new row.
                    bool findrow = false;
                    bool double_user = false;
                    // Holds the index of the current row in the loop; it grows only on rows that
                    // do not match, so at the match it equals that row's index.
                    int num_row = 0;
                    foreach ( ContentAwarenessRow r in rows )
                        if (r.Template == rowNew.Template)
                        {
                            List<UserRow> la = newUsersList.Select(u => u.Value).ToList();
                            // On add, each dialog user is appended unless the row already has that
                            // name, and the result is sorted by name. A row with Ann and Bob given
                            // Bob and Cy ends with Ann, Bob, Cy.
                            if ( ! editContentRow ) //if "Add" pressed
                            {
                                double_user = false;
                                foreach ( UserRow ur in la )
                                {
                                    double_user = false;
                                    // The name test here is case-sensitive, unlike
                                    // usersDictionary.
                                    for( int i=0; i<rows[num_row].Users.Count; i++)
                                        if ( rows[num_row].Users[i].UserName == ur.UserName )
                                            double_user = true;
                                    if ( ! double_user )
                                        rows[num_row].Users.Add(ur);
                                }
                                rows[num_row].Users = rows[num_row].Users.Select(u => u).OrderBy(u => u.UserName).ToList();
                                // On the add path the merged list, not just the dialog's users, is
                                // what goes into usersDictionary.
                                la = rows[num_row].Users;
                            }
                            else //if "Edit" pressed
                                rows[num_row].Users = la;
                            // The last UserRow written for a name replaces any earlier one in the
                            // dictionary.
                            la.ForEach(user => { usersDictionary[user.UserName] = user; });
                            findrow = true;
                            // Stops at the first row with the same template, so only that one is
                            // changed.
                            break;
                        }
                        else
                            num_row++;
                    // A new row takes the dialog's users in the SortedList's key order; this
                    // branch does not add them to usersDictionary.
                    if(!findrow)
                        rows.Add(new ContentAwarenessRow { 
                            Template = newTemplate,
                            Users = newUsersList.Select(u => u.Value).ToList(),
                        }
                        );
                    // The policy is written right away, and its result is ignored here; IsDirty is
                    // still set below.
                    SaveTemplatesData();

                    // Refresh the view
                    lvFileTypes.VirtualListSize = rows.Count;
                    lvFileTypes.Refresh();
                    this.IsDirty = true;
                }
            }
         }

		/// <summary>
        /// Load the file types into the list from the policy settings file.
        /// </summary>
        private void LoadTemplatesData()
        {
            // Any exception is logged and ends the load, leaving rows only partly filled and the
            // list size unchanged.
            try
            {
                // Load templates form Templates.xml
                ESECCrmi.ContentTemplates.Load();

                rows.Clear();

                if (PolicySettings.SelectNode("ContentBlockingUsers"))
                {
                    for (bool validNode = PolicySettings.MoveFirstSubNode("User"); 
                        validNode; validNode = PolicySettings.MoveNextSubNode("User"))
                    {
                        // The description falls back to the name when the node has none, and
                        // IsGroup is true only for "1", matching what SaveTemplatesData writes.
                        UserRow ur = new UserRow
                        {
                            UserName = PolicySettings.GetSubNodeProperty("name"),
                            UserDescription = (PolicySettings.HasSubnodeProperty("description")) ? 
                                PolicySettings.GetSubNodeProperty("description") : 
                                PolicySettings.GetSubNodeProperty("name"),
                            Sid = PolicySettings.GetSubNodeProperty("sid"),
                            IsGroup = PolicySettings.GetSubNodeProperty("isGroup").Equals("1", StringComparison.InvariantCultureIgnoreCase),
                        };
                        // The first entry for a name wins, compared ignoring case; later
                        // duplicates are only logged.
                        if (usersDictionary.ContainsKey(ur.UserName))
                            GfiLogging.GFILog.LogWarning("Duplicate user detected in ContentBlockingUsers: {0}", ur.UserName);
                        else
                            usersDictionary.Add(ur.UserName, ur);
                    }
                }

                if (PolicySettings.SelectNode("ContentBlocking"))
                {
                    // Check if this Settings.xml node is also in Templates.xml
                    // Get it here:
                    for (bool validNode = PolicySettings.MoveFirstSubNode("Template"); validNode; validNode = PolicySettings.MoveNextSubNode("Template"))
                    {
                        // A malformed id matches no template, so the entry is skipped like one
                        // missing from the library, and the other templates still load.
                        Guid id;
                        Guid.TryParse( PolicySettings.GetSubNodeProperty("id"), out id );

                        // Takes the first library template with that id.
                        Template template = ESECCrmi.ContentTemplates.Templates.FirstOrDefault(t => t.Id == id);
                        if (template != null)
                        {
                            // Only names that exist in ContentBlockingUsers are taken; a missing
                            // name is left out of the row.
                            IEnumerable<UserRow> userRows = PolicySettings.GetSubNodeProperty("users").Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)
                                .Where(user => usersDictionary.ContainsKey(user))
                                .Select(user => usersDictionary[user]);
                            // A users value of "ann;;bob;zed" with only ann and bob in
                            // ContentBlockingUsers gives a row with two users; empty pieces are
                            // dropped by RemoveEmptyEntries.
                            rows.Add(new ContentAwarenessRow() { 
                                // Template from Templates.xml
                                Template = template,
                                // Users from Settings.xml
                                Users = userRows.ToList()
                            });
                        }
                    }
                }

                lvFileTypes.VirtualListSize = rows.Count;
                lvFileTypes.Refresh();
            }
            catch (Exception ex)
            {
                GfiLogging.GFILog.LogError("Failed to load Content Awareness dialog data with error: {0}", ex.Message);
                return;
            }

        }


		/// <summary>
        /// Save the file types from the list to the policy settings file; false when that fails.
        /// </summary>
        private bool SaveTemplatesData()
        {
            // Rewrites both policy nodes from rows: every existing User and Template child is
            // removed and written again, then the settings are saved. It returns true only when no
            // exception was raised.
            try
            {
                // Creates the node when it is missing; the select that follows makes it the
                // current node for the sub-node calls.
                if (!PolicySettings.SelectNode("ContentBlockingUsers"))
                    PolicySettings.AddSubNode(string.Empty, "ContentBlockingUsers");

                if (PolicySettings.SelectNode("ContentBlockingUsers"))
                {
                    while (PolicySettings.MoveFirstSubNode("User")) PolicySettings.RemoveSubNode();
                    PolicySettings.MoveFirstSubNode("User");
                    // Users linked to several templates are written once, keeping the first
                    // occurrence of each name, compared ignoring case, as UserRowComparer decides.
                    IEnumerable<UserRow> userList = rows.SelectMany(r => r.Users).Distinct<UserRow>(new UserRowComparer());
                    foreach (var user in userList)
                    {
                        PolicySettings.AddSubNode("ContentBlockingUsers", "User");
                        PolicySettings.SetSubNodeProperty("name", user.UserName);
                        PolicySettings.SetSubNodeProperty("description", user.UserDescription);
                        PolicySettings.SetSubNodeProperty("sid", user.Sid);
                        // Written as "1" or "0" to match the test used when loading.
                        if (user.IsGroup)
                            PolicySettings.SetSubNodeProperty("isGroup", "1");
                        else
                            PolicySettings.SetSubNodeProperty("isGroup", "0");
                    }
                }

                if (!PolicySettings.SelectNode("ContentBlocking"))
                    PolicySettings.AddSubNode(string.Empty, "ContentBlocking");

                if (PolicySettings.SelectNode("ContentBlocking"))
                {
                    // The operation attribute is set to allowAll on every save.
                    PolicySettings.SetNodeProperty("operation", "allowAll");
                    while (PolicySettings.MoveFirstSubNode("Template")) PolicySettings.RemoveSubNode();
                    PolicySettings.MoveFirstSubNode("Template");
                    foreach (ContentAwarenessRow contentTemplate in rows.Select(r => r))
                    {
                        PolicySettings.AddSubNode("ContentBlocking", "Template");
                        PolicySettings.SetSubNodeProperty("id", contentTemplate.Template.Id.ToString());
                        // Names are joined with ";", the separator that loading splits on; [Ann,
                        // Bob] is written as "Ann;Bob".
                        PolicySettings.SetSubNodeProperty("users", string.Join(";", contentTemplate.Users.Select(u => u.UserName).ToArray() ));
                    }
                }
                
                PolicySettings.Save();
                return true;
            }
            catch (Exception ex)
            {
                GfiLogging.GFILog.LogError("Failed to load Content Awareness dialog data with error: {0}", ex.Message);
                return false;
            }
        }

        #endregion

        #region Other

        /// <summary>
        /// Update the buttons for the file type list.
        /// </summary>
        private void UpdateListButtons( )
        {
            // Edit needs exactly one selection because AddOrEditContentRow edits
            // SelectedIndices[0]; Remove works on any number of selected rows.
            btnEdit.Enabled = lvFileTypes.SelectedIndices.Count == 1;
            btnRemove.Enabled = lvFileTypes.SelectedIndices.Count > 0;
        }

        private void lvFileTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateListButtons();
        }

        private void lvFileTypes_QueryItemImage(int item, int subItem, out int imageIndex)
        {
            // Every cell gets image 0.
            imageIndex = 0;
        }

        // hit Delete to remove the selected items
        private void lvFileTypes_KeyUp(object sender, KeyEventArgs e)
        {
            // Delete with a selection takes the same path as the Remove button.
            if ((e.KeyCode == Keys.Delete) && (lvFileTypes.SelectedIndices.Count > 0))
                btnRemove_Click(null, null);
        }

        void ContentAwarenessProperty_Shown(object sender, EventArgs e)
        {
            // Resetting on Shown means only saves made while this page is open set the flag.
            ContentWasChanged = false;
        }

        private void lvFileTypes_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            return;
        }

        private void lvFileTypes_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // column[0] -  sort column by Name, column[1] - no sort.
            if (e.Column == 0)
            {
                if (rows == null)
                    return;
                // rows is replaced by a new sorted list, and Refresh is enough because the view
                // reads rows through QueryItemText. A descending sort is made by reversing an
                // ascending one, so rows with equal names also come out in reverse order.
                if (sortAscending)
                    rows = rows.Select(u => u).OrderBy(u => u.Template.Name).ToList();
                else
                    rows = (rows.Select(u => u).OrderBy(u => u.Template.Name)).Reverse().ToList();
                sortAscending = !sortAscending;
                // After a descending sort image 1 is shown, and after an ascending one image 2.
                lvFileTypes.Columns[0].ImageIndex = sortAscending ? 1 : 2;
                lvFileTypes.Refresh();
            }
        }

        private void rbAllowAll_CheckedChanged(object sender, EventArgs e)
        {
            IsDirty = true;
        }

        private void rbBlockAll_CheckedChanged(object sender, EventArgs e)
        {
            IsDirty = true;
        }

        /// <summary>
        /// Add or edit an Conetnt Template according to the specified action.
        /// </summary>
        /// <param name="template">The template to edit</param>
        private void AddOrEditTemplate(Template template)
        {
            // A null template opens the dialog for a new one. If the template it returns has an id
            // already in the library, it is merged into that entry; otherwise it is added to the
            // library.
            using (ContentAwarenessTemplateCreation contentTemplateCreation = new ContentAwarenessTemplateCreation(template))
            {
                if (contentTemplateCreation.ShowDialog() == DialogResult.OK)
                {
                    Template newTemplate = contentTemplateCreation.Template;
                    if (ESECCrmi.ContentTemplates.Templates.Any(t => t.Id == newTemplate.Id))
                        ESECCrmi.ContentTemplates.Templates.Find(t => t.Id == newTemplate.Id).Merge(newTemplate);
                    else
                        ESECCrmi.ContentTemplates.Templates.Add(contentTemplateCreation.Template);

                    PopulateTemplatesGrid();

                    this.IsDirty = true;
                }
            }
        }
        
        private  void btnEditTemplate_Click(object sender, EventArgs e)
        {
            // Nothing happens when the focused row does not give a Template.
            Template template = gvTemplates.GetRow(gvTemplates.FocusedRowHandle) as Template;
            if (template != null)
            {
                AddOrEditTemplate(template);
                
                UpdateTemplatesButtons();
            }
        }

        private void gvTemplates_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            UpdateTemplatesButtons();
        }

        private void btnAddTemplate_Click(object sender, EventArgs e)
        {
            AddOrEditTemplate(null);

            UpdateTemplatesButtons();
        }

        private void btnRemoveTemplate_Click(object sender, EventArgs e)
        {
            Template template = gvTemplates.GetRow(gvTemplates.FocusedRowHandle) as Template;
            if (template != null)
            {
                // A template used by any row, compared by Id, cannot be removed.
                if (rows.Any(r => r.Template.Id == template.Id))
                {
                    // if template is in use
                    CommonUtils.MsgBox.Show(Properties.Resources.ContentTemplateIsInUseAndCanNotBeDeleted, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // The removal changes only the library in memory; it is saved to disk only when
                // SaveData saves the library.
                ESECCrmi.ContentTemplates.Templates.RemoveAll(tmpl => tmpl.Id == template.Id);
                PopulateTemplatesGrid();

                UpdateTemplatesButtons();

                this.IsDirty = true;
            }
        }

        private void UpdateTemplatesButtons()
        {
            // Edit needs a single selected template, and Remove needs at least one.
            btnEditTemplate.Enabled = (gvTemplates.SelectedRowsCount == 1);
            btnRemoveTemplate.Enabled = (gvTemplates.SelectedRowsCount > 0);
        }

        private void PopulateTemplatesGrid()
        {
            // The grid is bound to the library's list itself, so RefreshDataSource is needed to
            // show changes made to that list in place.
            gcTemplates.DataSource = ESECCrmi.ContentTemplates.Templates;
            gcTemplates.RefreshDataSource();
        }
        
        #endregion


        #region other classes
    
        /// <summary>
        /// Orders strings with string.CompareTo and swaps the arguments for descending order.
        /// Compare("a","b") is negative when ascending and positive when descending; Equals and
        /// GetHashCode use the string's own methods.
        /// </summary>
        public class ContentAwarenessRowComparer : StringComparer
        {
            private bool sortAscending;

            public ContentAwarenessRowComparer(bool sortAscending)
            {
                this.sortAscending = sortAscending;
            }

            public override int Compare(string x, string y)
            {
                if (!sortAscending)
                    return y.CompareTo(x);
                else
                    return x.CompareTo(y);
            }

            public override bool Equals(string x, string y)
            {
                return x.Equals(y);
            }

            public override int GetHashCode(string obj)
            {
                return obj.GetHashCode();
            }
        }

        // User comparer (equality by name)
        public class UserRowComparer : IEqualityComparer<UserRow>
        {
            /// <summary>
            /// Two users are equal when their names match ignoring case, so "ann" and "ANN" count
            /// as one user.
            /// </summary>
            public bool Equals( UserRow x, UserRow y)
            {
                return x.UserName.Equals(y.UserName, StringComparison.InvariantCultureIgnoreCase);
            }
            public int GetHashCode(UserRow obj)
            {
                // A null name hashes to 0; any other name uses a case-insensitive hash, which
                // stays consistent with Equals.
                if (obj.UserName == null)
                    return 0;
                return StringComparer.InvariantCultureIgnoreCase.GetHashCode(obj.UserName);
            }
        }

        #endregion
    }
}
