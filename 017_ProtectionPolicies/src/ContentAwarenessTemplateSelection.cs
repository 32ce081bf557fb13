/*
 * Runs a dialog where the user picks one content template from the shared
 * ContentTemplates.Templates list and builds a set of users and groups, then returns both through
 * the Template and Users properties. A caller may preset Template, which locks the combo box, and
 * Users before showing it. Users is a SortedList keyed by user name. The virtual list view reads
 * its rows from Users by position through the QueryItem callbacks, so each change to Users resets
 * VirtualListSize and refreshes the view. OK is enabled only while a template is chosen and Users
 * holds at least one entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ESECCrmi;
using OpCommon.Extensions;
using ProtectionPolicies.Properties;
using Template = ESECCrmi.ContentTemplates.Template;
using TemplateType = ESECCrmi.ContentTemplates.TemplateType;

namespace ProtectionPolicies
{
    public partial class ContentAwarenessTemplateSelection : Form
    {
        #region Fields

        /// <summary>
        /// Flipped on each column click before the list is re-sorted, so starting from false the
        /// first click sorts ascending and shows header icon 2, the next sorts descending with icon
        /// 3.
        /// </summary>
        bool sortAscending;

        #endregion

        #region Properties

        public Template Template { get; set; }
        /// <summary>
        /// Keyed by UserName; the list view shows entries in key order, so the comparer given to
        /// the SortedList decides the display order.
        /// </summary>
        public SortedList<String, UserRow> Users { get; set; }

        #endregion

        #region Constructor

        public ContentAwarenessTemplateSelection()
        {
            InitializeComponent();
        }

        #endregion

        #region Events

        void ContentAwarenessTemplateSelection_Load(object sender, EventArgs e)
        {
            PopulateTemplatesComboBox(ContentTemplates.Templates);

            if (Template != null)
            {
                // IndexOf returns -1 when the preset instance is not in the shared list, which
                // leaves the combo box without a selection.
                cbeTemplates.SelectedIndex = ContentTemplates.Templates.IndexOf(Template);
                cbeTemplates.Enabled = false;
            }

            if (Users == null)
                Users = new SortedList<string, UserRow>();

            // Called with null arguments only to sync the Remove button and VirtualListSize with
            // any preset Users.
            lvUsers_SelectedIndexChanged(null, null);
            UpdateFormButtons();
        }

        void ContentAwarenessTemplateSelection_Shown(object sender, EventArgs e)
        {
            cbeTemplates.Focus();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            var picker = new DeviceScan.ObjectPickerUtilities();
            var result = picker.BrowseForUsers(Handle);

            if (Users == null)
                Users = new SortedList<string, UserRow>();

            if (result != null)
            {
                // Names already in Users, compared ignoring case, are skipped, so picking "alice"
                // while "Alice" is listed adds nothing.
                var usersToAdd = result.Where(u => !Users.Any(user => user.Key.Equals(u.UserName, StringComparison.InvariantCultureIgnoreCase)));
                usersToAdd.ForEach(u => Users.Add(u.UserName, new UserRow
                                                                    {
                                                                        IsGroup = u.IsGroup,
                                                                        Sid = u.Sid,
                                                                        UserDescription = u.UserDescription,
                                                                        UserName = u.UserName
                                                                    }));
            }

            lvUsers.VirtualListSize = Users.Count;
            lvUsers.Refresh();
            UpdateFormButtons();
        }
        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (lvUsers.SelectedIndices.Count == 0)
                return;

            // Indices are turned into keys before anything is removed, because each removal shifts
            // later positions: with rows 1 and 3 selected, removing row 1 first would make index 3
            // name a different user.
            var usersToRemove = lvUsers.SelectedIndices.Cast<int>().Select(i => Users.ElementAt(i).Key).ToList();

            usersToRemove.ForEach(item => Users.Remove(item));

            lvUsers.VirtualListSize = Users.Count;
            lvUsers.Refresh();

            UpdateFormButtons();
        }
        private void llCreateTemplate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            using (ContentAwarenessTemplateCreation dialog = new ContentAwarenessTemplateCreation(null))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The new template is appended to the shared list. The combo box is then
                    // rebuilt and the new entry is found again by Id to select it.
                    ContentTemplates.Templates.Add(dialog.Template);
                    PopulateTemplatesComboBox(ContentTemplates.Templates);

                    var index = ContentTemplates.Templates.FindIndex(tmpl => tmpl.Id == dialog.Template.Id);
                    cbeTemplates.SelectedIndex = index;
                    UpdateFormButtons();
                }
            }
        }
        private void cbeTemplates_TextChanged(object sender, EventArgs e)
        {

            // Clearing the text also drops the selection, so UpdateTemplate sets Template to null
            // and OK is disabled.
            if (String.IsNullOrEmpty(cbeTemplates.Text))
            {
                cbeTemplates.SelectedIndex = -1;
            }

            UpdateTemplate();
            UpdateFormButtons();
        }
        private void cbeTemplates_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only re-resolves Template; the buttons are updated by the TextChanged handler and by
            // the create-template path.
            UpdateTemplate();
        }

        private void cbeTemplates_DropDownMouseMove(object sender, MouseEventArgs e)
        {
            var popup = sender as DevExpress.XtraEditors.Popup.PopupListBox;
            DevExpress.XtraEditors.ComboBoxEdit cmb = popup.OwnerEdit;
            // IndexFromPoint gives -1 when the pointer is not over an item, and the hint is then
            // hidden.
            var tableRow = popup.IndexFromPoint(new System.Drawing.Point(e.X, e.Y));

            if (tableRow == -1)
            {
                ttcTemplates.HideHint();
                return;
            }

            var template = cmb.Properties.Items[tableRow] as Template;
            if (template == null)
                return;

            string strTooltip = BuildTooltipFromTemplate(template);
            ttcTemplates.ShowHint(strTooltip, popup.PointToScreen(new System.Drawing.Point(e.X, e.Y)));
        }
        private void cbeTemplates_DropDownMouseLeave(object sender, EventArgs e)
        {
            ttcTemplates.HideHint();
        }
        /// <summary>
        /// Hooks the hover handlers onto the popup's list box each time the drop-down opens, so
        /// each template shows its details as a hint.
        /// </summary>
        private void cbeTemplates_Popup(object sender, EventArgs e)
        {
            DevExpress.XtraEditors.Popup.PopupListBoxForm popupListBoxForm = (sender as DevExpress.Utils.Win.IPopupControl).PopupWindow as DevExpress.XtraEditors.Popup.PopupListBoxForm;
            popupListBoxForm.ListBox.MouseMove += new MouseEventHandler(cbeTemplates_DropDownMouseMove);
            popupListBoxForm.ListBox.MouseLeave += new EventHandler(cbeTemplates_DropDownMouseLeave);
        }

        #endregion

        #region Private methods

        private void lvUsers_QueryItemImage(int item, int subItem, out int imageIndex)
        {
            // Index 1 is the group icon and 0 the user icon, matching the key order set in
            // usersIcon.
            imageIndex = Users.ElementAt(item).Value.IsGroup ? 1 : 0;
        }
        private void lvUsers_QueryItemText(int item, int subItem, out string text)
        {
            text = Users.ElementAt(item).Value.UserName;
        }
        private void lvUsers_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (Users == null)
                return;

            // Copies the current rows into a dictionary keyed by UserName so they can be reloaded
            // under a new comparer; the SortedList constructor then reorders them by key.
            var dcOldUsers = Users.Reverse().Select(u => u.Value).ToDictionary(u=> u.UserName);

            sortAscending = !sortAscending;

            // With the new direction, UserComparer orders keys "a" and "b" as a, b when ascending
            // and b, a when descending.
            Users = new SortedList<string, UserRow>(dcOldUsers, new UserComparer(sortAscending));
            lvUsers.Columns[0].ImageIndex = sortAscending ? 2 : 3;

            lvUsers.Refresh();
        }
        private void lvUsers_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnRemove.Enabled = lvUsers.SelectedIndices.Count > 0;

            // Resetting the size here also covers the Load call, where Users may have been preset.
            lvUsers.VirtualListSize = Users.Count;
            lvUsers.Refresh();
        }

        private void lvUsers_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                if (btnRemove.Enabled)
                    btnRemove_Click(null, null);
            }
        }

        private void UpdateFormButtons()
        {
            btnRemove.Enabled = lvUsers.SelectedIndices.Count > 0;
            // Needs both a resolved template and a non-empty user list.
            btnOk.Enabled = Template != null && Users != null && Users.Count > 0;
        }

        private void PopulateTemplatesComboBox(List<Template> templates)
        {
            DevExpress.XtraEditors.Controls.ComboBoxItemCollection col = this.cbeTemplates.Properties.Items;
            col.BeginUpdate();
            col.Clear();
            col.AddRange(templates.ToArray());
            col.EndUpdate();
        }

        /// <summary>
        /// Sets Template to the instance in the shared list whose Id matches the selected item. A
        /// negative index clears it. A selected item that is not a Template leaves it unchanged.
        /// </summary>
        private void UpdateTemplate()
        {
            if (cbeTemplates.SelectedIndex < 0)
            {
                Template = null;
                return;
            }

            var tmpl = cbeTemplates.SelectedItem as Template;
            if (tmpl != null)
            {
                Template = ContentTemplates.Templates.Find(tempId => tempId.Id == tmpl.Id);
            }
        }

        /// <summary>
        /// Builds four lines for the hint: name, description, type and value, each formatted with a
        /// resource string.
        /// </summary>
        private string BuildTooltipFromTemplate(Template template)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat(Resources.ContentTemplateSelectionNameFormat, template.Name);
            sb.AppendLine();
            sb.AppendFormat(Resources.ContentTemplateSelectionDescriptionFormat, template.Description);
            sb.AppendLine();

            // Only regular-expression and dictionary templates get a type line; any other type
            // throws ArgumentOutOfRangeException.
            switch (template.Type)
            {
                case TemplateType.RegularExpression:
                    sb.AppendFormat(Resources.ContentTemplateSelectionTypeFormat, Resources.ContentTemplateTypeRegularExpression);
                    break;
                case TemplateType.Dictionary:
                    sb.AppendFormat(Resources.ContentTemplateSelectionTypeFormat, Resources.ContentTemplateTypeDictionary);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            sb.AppendLine();
            sb.AppendFormat(Resources.ContentTemplateSelectionValueFormat, template.Value);

            return sb.ToString();
        }
        
        #endregion

        /// <summary>
        /// Orders keys with string.CompareTo, which is culture-sensitive. It swaps the arguments
        /// when descending, so "a" against "b" gives a negative result ascending and a positive one
        /// descending. Equals and GetHashCode defer to string.
        /// </summary>
        private class UserComparer : StringComparer
        {
            private readonly bool sortAscending;

            public UserComparer(bool sortAscending)
            {
                this.sortAscending = sortAscending;
            }

            public override int Compare(string x, string y)
            {
                if (!sortAscending)
                    return (y.CompareTo(x));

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
    }
}
