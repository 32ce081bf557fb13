/*
 * Edits the alerting part of a policy settings object on a two-tab property page. The first tab
 * lists three alert channels (email, network, sms) with their recipients, and the second tab lists
 * six event-type checkboxes. Load fills the channel rows from "Alert" sub-nodes under the
 * "Alerting" node, and keeps the raw semicolon-separated user and group strings in lists that
 * share their index with the rows. The event-type tab is read from settings only the first time it
 * is selected. Saving writes each channel back as a sub-node, writes the event-type string only if
 * that tab was loaded, and then calls Save.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommonUtils;
using CommonUtils.PropertyPage;
using ESECCrmi.Settings;
using ESECCrmi;

namespace ProtectionPolicies
{
    public partial class AlertingOptionProperty : PropertyPageBase
    {
        /// <summary>
        /// Lookup objects used only by TransformToDescription to turn each stored user or group
        /// entry into a display name.
        /// </summary>
        Users crmiUsers = new Users();   
        Groups crmiGroups = new Groups();
        private PolicySettings policySettings;
        /// <summary>
        /// Event-type string read from the "Alerting" node, one character per row of lvEventTypes;
        /// it stays null until LoadEventTypes finds the node.
        /// </summary>
        private String initialEventTypes;
        /// <summary>
        /// Set once the filter tab has been opened. It decides whether ItemChecked on that list
        /// marks the page dirty and whether SaveAlertingOptions writes alertEventTypes, so an
        /// unopened tab leaves the stored value as it was.
        /// </summary>
        private Boolean eventTypesInitialized;
        /// <summary>
        /// Parallel lists: index 0, 1 and 2 of alertTypes, usersList and groupsList all refer to
        /// the same lvMessages row, so the order in alertTypes must match the order the rows are
        /// added in LoadAlertingOptions.
        /// </summary>
        private List<String> usersList, groupsList, alertTypes;
        /// <summary>
        /// Set after a save and cleared in Shown, so the caller can tell whether this page wrote
        /// the settings.
        /// </summary>
        private Boolean contentWasChanged;

        /// <summary>
        /// Must be assigned before the page loads, because LoadAlertingOptions dereferences it
        /// without a null check.
        /// </summary>
        public PolicySettings MyPolicySettings
        {
            get
            {
                return policySettings;
            }
            set
            {
                policySettings = value;
            }
        }

        public Boolean ContentWasChanged
        {
            get
            {
                return contentWasChanged;
            }
            set
            {
                contentWasChanged = value;
            }
        }

        
        /// <summary>
        /// Only builds the controls and lists; settings are read later in Load, once
        /// MyPolicySettings has been set.
        /// </summary>
        public AlertingOptionProperty()
        {
            InitializeComponent();
            eventTypesInitialized = false;
            initialEventTypes = null;
            IsDirty = false;

            usersList = new List<String>();
            groupsList = new List<String>();
            alertTypes = new List<String>();

            // These are the "type" values matched against Alert sub-nodes; the position of each
            // value is the row index of its channel.
            alertTypes.AddRange(new String[] {"email", "network", "sms"});
        }

        private void AlertingOptionProperty_Load(object sender, EventArgs e)
        {
            LoadAlertingOptions();
            // Called directly so that Configure starts disabled, since no row is selected yet.
            lvMessages_SelectedIndexChanged(null, e);
        }

        private void LoadAlertingOptions()
        {
            // Gives each channel an empty slot even when no Alert sub-node exists for it; an empty
            // users and groups pair means the channel has no recipients.
            usersList.Clear();
            usersList.AddRange(new String[] { "", "", "" });
            groupsList.Clear();
            groupsList.AddRange(new String[] { "", "", "" });

            ListViewItem item = new ListViewItem(Properties.Resources.AlertType0, 0);
            item.SubItems.Add(new ListViewItem.ListViewSubItem());
            lvMessages.Items.Add(item);

            item = new ListViewItem(Properties.Resources.AlertType1, 1);
            item.SubItems.Add(new ListViewItem.ListViewSubItem());
            lvMessages.Items.Add(item);

            item = new ListViewItem(Properties.Resources.AlertType2, 2);
            item.SubItems.Add(new ListViewItem.ListViewSubItem());
            lvMessages.Items.Add(item);

            // Default text, replaced below for each channel that has a stored sub-node.
            lvMessages.Items[0].SubItems[1].Text = Properties.Resources.AlertingOptionsNoRecipients;
            lvMessages.Items[1].SubItems[1].Text = Properties.Resources.AlertingOptionsNoRecipients;
            lvMessages.Items[2].SubItems[1].Text = Properties.Resources.AlertingOptionsNoRecipients;

            // If the node is missing, all three rows stay unchecked and show the no-recipients
            // text.
            if (policySettings.SelectNode("Alerting"))
            {   
                
                Boolean hasNode = policySettings.MoveFirstSubNode("Alert");
                while (hasNode)
                {
                    // Sub-nodes with an unknown type are skipped; if two sub-nodes share a type,
                    // the later one overwrites the slot.
                    if (alertTypes.Contains(policySettings.GetSubNodeProperty("type")))
                    {
                        int index = alertTypes.IndexOf(policySettings.GetSubNodeProperty("type"));
                        String users = policySettings.GetSubNodeProperty("users");
                        String groups = policySettings.GetSubNodeProperty("groups");
                        usersList[index] = users;
                        groupsList[index] = groups;
                        lvMessages.Items[index].SubItems[1].Text = TransformToDescription(users, groups);

                        if (policySettings.GetSubNodeProperty("selected") == "1")
                        {
                            // A stored selected="1" is honoured only when at least one recipient
                            // resolved to a name; otherwise the row text is the no-recipients text
                            // and the row stays unchecked.
                            lvMessages.Items[index].Checked = !lvMessages.Items[index].SubItems[1].Text.Equals(Properties.Resources.AlertingOptionsNoRecipients);
                        }
                    }
                    hasNode = policySettings.MoveNextSubNode("Alert");
                }
            }
            // update checked alert type count
            int itemCheckedCount = 0;
            for (int i = 0; i < lvMessages.Items.Count; ++i)
            {
                if (lvMessages.Items[i].Checked)
                {
                    itemCheckedCount++;
                }
            }

            // Stores the number of rows that start checked in the list's TotalItemsChecked
            // property.
            lvMessages.TotalItemsChecked = itemCheckedCount;

            // tab 2
            lvEventTypes.Items.Add(Properties.Resources.FilterType0, 3);
            // Like the row added above, every event row uses image index 3. The order of the six
            // rows is the character order of alertEventTypes.
            lvEventTypes.Items.Add(Properties.Resources.FilterType1, 3);
            lvEventTypes.Items.Add(Properties.Resources.FilterType2, 3);
            lvEventTypes.Items.Add(Properties.Resources.FilterType3, 3);
            lvEventTypes.Items.Add(Properties.Resources.FilterType4, 3);
            lvEventTypes.Items.Add(Properties.Resources.FilterType5, 3);
        }

        /// <summary>
        /// Splits both strings on ';', looks up each entry, and joins the names found with ", ",
        /// users first and then groups; entries whose lookup fails are dropped. Example: users
        /// "a;b" where only "a" resolves to "Ann", and groups resolving to "Ops", give "Ann, Ops".
        /// </summary>
        private String TransformToDescription(String semicolonUsers, String semicolonGroups)
        {
            String[] users = semicolonUsers.Split(";".ToCharArray());

            String[] groups = semicolonGroups.Split(";".ToCharArray());

            String ret = "";
            for (int i = 0; i < users.Length; ++i)
            {
                if (crmiUsers.MoveToUser(users[i], false))
                {
                    ret += crmiUsers.GetUserProperty("General", "name") + ", ";
                }
            }
            String groupStr = "";
            for (int i = 0; i < groups.Length; ++i)
            {
                if (crmiGroups.MoveToGroup(groups[i], false))
                {
                    groupStr += crmiGroups.GetGroupProperty("name") + ", ";
                }
            }
            ret += groupStr;
            // Removes the trailing ", " left after the last name.
            if (ret.Length > 2)
            {
                ret = ret.Substring(0, ret.Length - 2);
            }

            // When nothing resolved, the method returns the no-recipients text, which
            // LoadAlertingOptions and the validation compare against.
            if (ret.Trim().Equals(""))
            {
                return Properties.Resources.AlertingOptionsNoRecipients;
            }
            else if (ret.Length >= 200)
            {
                // Caps the text at 200 characters: 197 kept plus "...", so a 250-character list
                // shows as 200 characters.
                return ret.Substring(0, 197) + "...";
            }
            return ret;
        }

        /// <summary>
        /// A missing or empty value becomes "000000". Only the first min(length, row count)
        /// characters are applied, so a shorter string leaves the later rows unchecked and extra
        /// characters are ignored.
        /// </summary>
        private void LoadEventTypes()
        {
            if (policySettings.SelectNode("Alerting"))
            {
                initialEventTypes = policySettings.GetNodeProperty("alertEventTypes");

                if (initialEventTypes == null || initialEventTypes.Equals(""))
                {
                    initialEventTypes = "000000";
                }

                for (int i = 0; i < Math.Min(initialEventTypes.Length, lvEventTypes.Items.Count); ++i)
                {
                    // Any character other than '1' means unchecked; for example, "101000" checks
                    // rows 0 and 2.
                    lvEventTypes.Items[i].Checked = initialEventTypes[i] == '1';
                }
            }

            // update event type checked count;
            int itemCheckedCount = 0;
            for (int i = 0; i < lvEventTypes.Items.Count; ++i)
            {
                if (lvEventTypes.Items[i].Checked)
                {
                    itemCheckedCount++;
                }
            }

            lvEventTypes.TotalItemsChecked = itemCheckedCount;
        }

        private void tabProperties_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 1 is the filter tab. The flag is set only after loading, so the ItemChecked
            // events raised by LoadEventTypes return early and don't mark the page dirty.
            if (tabProperties.SelectedIndex == 1 && !eventTypesInitialized)
            {
                LoadEventTypes();
                eventTypesInitialized = true;
            }
        }

        private void lvEventTypes_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Ignores events raised while the rows are being filled from settings.
            if (initialEventTypes == null || !eventTypesInitialized)
            {
                return;
            }

            IsDirty = true;
        }

        /// <summary>
        /// For each channel in alertTypes order: an empty users and groups pair removes the first
        /// matching Alert sub-node. Otherwise, the first matching sub-node gets users, groups and a
        /// selected flag taken from the row's check state, or a new sub-node is added with the same
        /// values.
        /// </summary>
        private void SaveAlertingOptions()
        {
            if (policySettings.SelectNode("Alerting"))
            {
                for (int i = 0; i < alertTypes.Count; ++i)
                {
                    String newType = alertTypes[i];
                    if (usersList[i].Equals("") && groupsList[i].Equals(""))
                    {
                        Boolean hasNode = policySettings.MoveFirstSubNode("Alert");
                        while (hasNode)
                        {
                            String type = policySettings.GetSubNodeProperty("type");
                            if (type == newType)
                            {
                                policySettings.RemoveSubNode();
                                // Stops after the first sub-node with this type is removed.
                                break;
                            }
                            hasNode = policySettings.MoveNextSubNode("Alert");
                        }
                    }
                    else
                    {
                        Boolean added = false;
                        Boolean hasNode = policySettings.MoveFirstSubNode("Alert");
                        while (hasNode)
                        {
                            String type = policySettings.GetSubNodeProperty("type");
                            if (type == newType)
                            {
                                added = true;
                                policySettings.SetSubNodeProperty("users", usersList[i]);
                                policySettings.SetSubNodeProperty("groups", groupsList[i]);
                                if (lvMessages.Items[i].Checked)
                                {
                                    policySettings.SetSubNodeProperty("selected", "1");
                                }
                                else
                                {
                                    policySettings.SetSubNodeProperty("selected", "0");
                                }

                                // Only the first matching sub-node is updated.
                                break;
                            }
                            hasNode = policySettings.MoveNextSubNode("Alert");
                        }

                        if (!added)
                        {
                            // The property calls below rely on AddSubNode leaving the new sub-node
                            // as the current one.
                            policySettings.AddSubNode("Alerting", "Alert");
                            policySettings.SetSubNodeProperty("type", newType);
                            policySettings.SetSubNodeProperty("users", usersList[i]);
                            policySettings.SetSubNodeProperty("groups", groupsList[i]);

                            if (lvMessages.Items[i].Checked)
                            {
                                policySettings.SetSubNodeProperty("selected", "1");
                            }
                            else
                            {
                                policySettings.SetSubNodeProperty("selected", "0");
                            }
                        }
                    }
                }
            }

            // One character per row, in row order; for example, rows 0 and 3 checked out of six
            // give "100100".
            if (eventTypesInitialized)
            {
                String eventTypes = "";
                for(int i = 0; i < lvEventTypes.Items.Count; ++i){
                    if(lvEventTypes.Items[i].Checked){
                        eventTypes += "1";
                    }
                    else{
                        eventTypes += "0";
                    }
                }

                policySettings.SetNodeProperty("alertEventTypes", eventTypes);
            }

            // Runs even when the "Alerting" node is missing.
            policySettings.Save();
        }

        private void AlertingOptionProperty_SaveData(bool isNew, PropertyPageBase sender)
        {
            SaveAlertingOptions();
            // Set after every save, whatever the value of isNew.
            contentWasChanged = true;
        }

        /// <summary>
        /// Checks rows 0, 1 and 2 in order. The first row that is checked but shows the
        /// no-recipients text asks a Yes/No question, and either answer returns false; Yes also
        /// selects that row and opens the recipients dialog. The method returns true only when no
        /// checked row lacks recipients.
        /// </summary>
        private Boolean AlertingOptionProperty_ValidateData()
        {
            //check if users and groups have been configured
            if (lvMessages.Items[0].SubItems[1].Text.Equals(Properties.Resources.AlertingOptionsNoRecipients) && lvMessages.Items[0].Checked)
            {
                if (MsgBox.Show(String.Format(Properties.Resources.AlertingQuestion, Properties.Resources.AlertingSendEmailAlerts), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                {
                    return false;
                }
                else
                {
                    // The row must be selected first, because btnConfigure_Click reads
                    // SelectedIndices[0].
                    lvMessages.SelectedIndices.Clear();
                    lvMessages.SelectedIndices.Add(0);
                    btnConfigure_Click(null, null);
                    return false;
                }
            }

            if (lvMessages.Items[1].SubItems[1].Text.Equals(Properties.Resources.AlertingOptionsNoRecipients) && lvMessages.Items[1].Checked)
            {
                if(MsgBox.Show(String.Format(Properties.Resources.AlertingQuestion, Properties.Resources.AlertingSendNetworkMessage), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                {
                    return false;
                }
                else
                {
                    lvMessages.SelectedIndices.Clear();
                    lvMessages.SelectedIndices.Add(1);
                    btnConfigure_Click(null, null);
                    return false;
                }
            }

            if (lvMessages.Items[2].SubItems[1].Text.Equals(Properties.Resources.AlertingOptionsNoRecipients) && lvMessages.Items[2].Checked)
            {
                if (MsgBox.Show(String.Format(Properties.Resources.AlertingQuestion, Properties.Resources.AlertingSendSMSMessage), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                {
                    return false;
                }
                else
                {
                    lvMessages.SelectedIndices.Clear();
                    lvMessages.SelectedIndices.Add(2);
                    btnConfigure_Click(null, null);
                    return false;
                }
            }
            return true;
        }

        private void btnConfigure_Click(object sender, EventArgs e)
        {
            AlertUsers users = new AlertUsers();
            // Works on the first selected row. The dialog is seeded with that channel's raw
            // semicolon strings.
            users.UsersText = usersList[lvMessages.SelectedIndices[0]];
            users.GroupsText = groupsList[lvMessages.SelectedIndices[0]];
            if (users.ShowDialog(this) == DialogResult.OK)
            {
                // These comparisons run before the lists are overwritten below; a change in either
                // string marks the page dirty.
                if(usersList[lvMessages.SelectedIndices[0]] != users.UsersText)
                {
                    IsDirty = true;
                }

                if(groupsList[lvMessages.SelectedIndices[0]] != users.GroupsText)
                {
                    IsDirty = true;
                }

                // When both strings are cleared, the row shows the no-recipients text without any
                // lookup.
                if (users.UsersText == "" && users.GroupsText == "")
                {
                    usersList[lvMessages.SelectedIndices[0]] = "";
                    groupsList[lvMessages.SelectedIndices[0]] = "";
                    lvMessages.Items[lvMessages.SelectedIndices[0]].SubItems[1].Text = Properties.Resources.AlertingOptionsNoRecipients;
                }
                else
                {
                    usersList[lvMessages.SelectedIndices[0]] = users.UsersText;
                    groupsList[lvMessages.SelectedIndices[0]] = users.GroupsText;
                    lvMessages.Items[lvMessages.SelectedIndices[0]].SubItems[1].Text = TransformToDescription(users.UsersText, users.GroupsText);
                }
            }
        }

        private void lvMessages_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Configure acts on one row, so it is enabled only when exactly one row is selected.
            btnConfigure.Enabled = (lvMessages.SelectedItems.Count == 1);
        }

        private void lvMessages_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Unlike the event list, every check change here sets IsDirty, including the ones made
            // while loading; Shown clears IsDirty afterwards.
            IsDirty = true;
        }

        private void lvMessages_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Flips the check of the first selected row, then opens the recipients dialog for it.
            lvMessages.SelectedItems[0].Checked = !lvMessages.SelectedItems[0].Checked;
            btnConfigure_Click(null, null);
        }



        private void AlertingOptionProperty_Shown(object sender, EventArgs e)
        {
            // Shown follows Load, so this clears the dirty state left by the rows checked during
            // loading.
            IsDirty = false;
            contentWasChanged = false;
            AcceptButton = btnOK;
            // Disabled because no row is selected yet.
            btnConfigure.Enabled = false;
            lvMessages.Focus();
        }

    }
}
