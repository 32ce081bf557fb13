/*
 * A wizard form that creates a protection policy. When it loads, it lists the existing policies in
 * a combo box, proposes a unique name, and adds a temporary policy under a GUID name with default
 * settings. Each link opens a property dialog on that temporary policy, then reloads the shared
 * policySettings object if the dialog reports a change. When the form closes with OK, it checks
 * the name, renames the temporary policy, can grant Everyone access to every device category, can
 * copy settings from a chosen policy, then saves and commits. Any other close removes the
 * temporary policy. Several methods read properties from whichever policy the policies cursor is
 * on, so the order of MoveToPolicy calls matters.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using LandetroLogging;
using General;
using CommonUtils;
using ESECCrmi;

namespace ProtectionPolicies
{
    public partial class CreateProtectionPolicy : Form
    {
        /// <summary>
        /// Cursor-style policy store: MoveFirstPolicy, MoveNextPolicy and MoveToPolicy pick the
        /// policy that later GetProperty and SetProperty calls act on. Changes go between Begin and
        /// Commit.
        /// </summary>
        private ESECCrmi.Policies policies;
        /// <summary>
        /// Settings of the temporary policy. CreateEmptyPolicy creates it, the dialogs reload it,
        /// and FormClosing saves it.
        /// </summary>
        private ESECCrmi.PolicySettings policySettings;
        private String newPolicyName;
        private String sourcePolicyName;
        /// <summary>
        /// Policy to preselect in the combo box. It is ignored when empty or not in the list.
        /// </summary>
        private String currentlySelectedPolicy = String.Empty;
        /// <summary>
        /// GUID of the policy picked in the combo box, set by SetPolicyName and passed to
        /// CopyPolicySettings at closing.
        /// </summary>
        private String strSourceGUID = "";
        /// <summary>
        /// A new GUID for each form instance. The policy being built lives under this name until
        /// closing renames or removes it.
        /// </summary>
        private readonly String tmpPolicyName = Guid.NewGuid().ToString();

        public Policies Policies
        {
            get { return policies; }
            set { policies = value; }
        }

        public String NewPolicyName
        {
            get { return newPolicyName; }
            set { newPolicyName = value; }
        }

        public String SourcePolicyName
        {
            get { return sourcePolicyName; }
            set { sourcePolicyName = value; }
        }

        public String CurrentlySelectedPolicy
        {
            get { return currentlySelectedPolicy; }
            set { currentlySelectedPolicy = value; }
        }

        public CreateProtectionPolicy()
        {
            InitializeComponent();
        }

        private void CreateProtectionPolicy_Load(object sender, EventArgs e)
        {
            var productName = new Branding().GetProperty("ProductNameShort");

            label27.Text = label27.Text.Replace("[PRODUCT_NAME]", productName);
            label14.Text = label14.Text.Replace("[PRODUCT_NAME]", productName);
            label22.Text = label22.Text.Replace("[PRODUCT_NAME]", productName);

            // Starts in blank mode with the settings pages enabled, unless the license check in
            // SetPageEnabledStatus disables some of them.
            rbBlankProtection.Checked = true;
            SetPageEnabledStatus(true);

            cbProtection.Items.Clear();

            // Walks the policy cursor from first to last, adding each policyName to the combo box.
            Boolean moreRecords = policies.MoveFirstPolicy();

            while (moreRecords)
            {
                cbProtection.Items.Add(policies.GetProperty("policyName"));

                moreRecords = policies.MoveNextPolicy();
            }

            // Preselects the requested policy if it is listed, else the first one. With no
            // policies the combo box is disabled, so SetPolicyName falls back to the default name.
            if (cbProtection.Items.Count > 0)
            {
                if (currentlySelectedPolicy != "" && cbProtection.Items.IndexOf(currentlySelectedPolicy) != -1)
                {
                    cbProtection.SelectedIndex = cbProtection.Items.IndexOf(currentlySelectedPolicy);
                }
                else
                {
                    cbProtection.SelectedIndex = 0;
                }
            }
            else
            {
                cbProtection.Enabled = false;
            }

            // The name is proposed first. CreateEmptyPolicy then adds the temporary policy and
            // leaves the cursor on it, which the link dialogs depend on.
            SetPolicyName();
            CreateEmptyPolicy();
        }

        private void CreateProtectionPolicy_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The name is trimmed before the empty and duplicate checks, so surrounding spaces
            // cannot pass either check or be stored.
            edProtectionName.Text = edProtectionName.Text.Trim();
            // Any result other than OK throws away the temporary policy in its own transaction.
            if (DialogResult != DialogResult.OK)
            {
                policies.Begin();
                policies.RemovePolicy(tmpPolicyName);
                policies.Commit();

                return;
            }

            // Both checks run, so an empty name can show two warnings. Either one cancels the
            // close and keeps the form and the temporary policy open.
            if (edProtectionName.Text == "")
            {
                MsgBox.Show(Properties.Resources.EmptyPolicyName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }

            if (policies.PolicyNameExists(edProtectionName.Text) != "")
            {
                MsgBox.Show(Properties.Resources.ProtectionPolicyDuplicateName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }

            if (!e.Cancel)
            {
                // Every closing write happens in one transaction, committed only after
                // policySettings.Save.
                policies.Begin();

                // The temporary policy gets the name the user typed. If it cannot be found, the
                // rename is skipped.
                if (policies.MoveToPolicy(tmpPolicyName))
                {
                    policies.SetProperty("policyName", edProtectionName.Text);
                }
                
                if (rbAllowAccessToControlledDevices.Checked)
                {
                    String CODENAME_EVERYONE = "Everyone";

                    // If AddNewUser returns false, the code looks up the existing Everyone entry
                    // and moves to it. If it returns true, the new entry is marked as a group.
                    if (!policySettings.AddNewUser(CODENAME_EVERYONE))
                    {
                        var userIndex = policySettings.GetUserIndex(CODENAME_EVERYONE);
                        if (userIndex < 0)
                        {
                            LANDETROLog.LogError("CreateProtectionPolicy_FormClosing - user {0} cannot be added to the current policySetting and cannot be located too.", CODENAME_EVERYONE);
                        }
                        policySettings.MoveToUser(userIndex);
                    }
                    else
                    {
                        policySettings.SetUserProperty("isGroup", "1");
                        policySettings.SetUserProperty("description", CODENAME_EVERYONE);
                    }

                    // A missing node or a null property leaves this empty, and then no device
                    // categories are added.
                    string controlledDeviceCategories = String.Empty;

                    if (policySettings.SelectNode("ControlledDeviceCategories"))
                    {
                        controlledDeviceCategories = policySettings.GetNodeProperty("deviceCategory");
                        if (controlledDeviceCategories == null)
                            controlledDeviceCategories = String.Empty;
                    }


                    // Take enumeration values from settings branch, currently (deviceCategory(string) like "1111111111")
                    int priority = 0;
                    // One entry per character position, whatever the character is. With the
                    // default "1111111101" (length 10), categories "0" to "9" are added with
                    // priorities 0 to 9, each with read and write access.
                    for (int i = 0; i < controlledDeviceCategories.Length; ++i)
                    {
                        policySettings.AddNewUserDeviceCategory(i.ToString());

                        policySettings.SetUserDeviceCategoryProperty("priority", (priority++).ToString());
                        policySettings.SetUserDeviceCategoryProperty("readAccess", "1");
                        policySettings.SetUserDeviceCategoryProperty("writeAccess", "1");
                    }

                }

                // Copying runs after the Everyone grants and before Save, with the source GUID
                // that SetPolicyName last recorded.
                if (rbCopyProtection.Checked)
                {
                    policySettings.CopyPolicySettings(strSourceGUID);
                }

                policySettings.Save();

                policies.Commit();
            }
        }

        private void CreateProtectionPolicy_Shown(object sender, EventArgs e)
        {
            // Pressing Enter triggers the wizard's Next button.
            AcceptButton = wizard1.btnNext;
        }

        private void rbBlankProtection_CheckedChanged(object sender, EventArgs e)
        {
            ToggleCopyPolicy();
        }

        /// <summary>
        /// Both radio handlers fire on a switch. Only this one changes page state: the settings
        /// pages are disabled while copying is chosen, because the settings then come from
        /// CopyPolicySettings at closing.
        /// </summary>
        private void rbCopyProtection_CheckedChanged(object sender, EventArgs e)
        {
            ToggleCopyPolicy();
            SetPageEnabledStatus(!rbCopyProtection.Checked);
        }

        /// <summary>
        /// Owner-drawn item: background and focus first, then the first ilIcons image at the left
        /// edge, then the policy name.
        /// </summary>
        private void cbProtection_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();

            // Index is negative when there is no item to draw, for example on an empty box. Only
            // the background is painted then.
            if (e.Index < 0)
                return;

            e.Graphics.DrawImage(ilIcons.Images[0], e.Bounds.Left, e.Bounds.Top);
            // The text starts one pixel past the icon width and one pixel below the top.
            e.Graphics.DrawString(cbProtection.Items[e.Index].ToString(), cbProtection.Font, new SolidBrush(e.ForeColor), new RectangleF(e.Bounds.Left + ilIcons.ImageSize.Width + 1, e.Bounds.Top + 1, e.Bounds.Width, e.Bounds.Height));
        }

        private void llSetLoggingOptions_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SetLoggingOptions();
        }

        private void llSetAlertingOptions_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SetAlertingOptions();
        }

        private void llSelectControlledDevices_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SelectControlledDevices();
        }

        private void llSelectConnectivityPorts_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SelectControlledPorts();
        }

        private void llSetFileTypeFilter_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SetFileTypeFilter();
        }

        private void llsetContentAwareness_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SetContentAwareness();
        }

        private void llsetFileOptions_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SetFileOptions();
        }

        private void llCustomizeEncryptedDevicesProtection_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
           CustomizeEncryptedDeviceProtection();
        }

        private void cbProtection_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetPolicyName();
        }

        /// <summary>
        /// Turns the four settings pages on or off together, then applies the license limit.
        /// </summary>
        private void SetPageEnabledStatus(Boolean status)
        {
            var lv = new LicenseValidator(new Licensing().GetLicenseKey());
            // True only for a valid evaluation license that has expired.
            Boolean isEvaluated = lv.IsValid && lv.IsEvaluation && lv.IsExpired;

            wpCategoriesAndPorts.Enabled = status;
            wpGlobalPermissions.Enabled = status;
            wpLoggingOptions.Enabled = status;
            wpStorageDevices.Enabled = status;

            // An expired evaluation disables these three pages whatever status asked for. The
            // logging page still follows status.
            if (isEvaluated)
            {
                wpCategoriesAndPorts.Enabled = false;
                wpGlobalPermissions.Enabled = false;
                wpStorageDevices.Enabled = false;
            }

            // Refreshes the navigation panel so the new enabled states show, and keeps the current
            // page highlighted.
            wizard1.NavigationPanel.RefreshPages();
            wizard1.NavigationPanel.SelectTitle(wizard1.Page);
        }

        private void ToggleCopyPolicy()
        {
            // The combo box and its label are usable only in copy mode. SetPolicyName uses
            // cbProtection.Enabled to choose between its two naming branches.
            lbSelectProtection.Enabled = rbCopyProtection.Checked;
            cbProtection.Enabled = rbCopyProtection.Checked;
            SetPolicyName();
        }

        /// <summary>
        /// Recreates the temporary policy and writes its starting settings.
        /// </summary>
        private void CreateEmptyPolicy()
        {
            policies.Begin();
            // Removes any existing policy with the temporary name first, so AddPolicy starts from
            // a fresh entry.
            if (!(policies.PolicyNameExists(tmpPolicyName) == String.Empty))
            {
                policies.RemovePolicy(tmpPolicyName);
            }
            policies.AddPolicy(tmpPolicyName);
            policies.Commit();

            // Leaves the cursor on the temporary policy. The link dialogs read policyGUID from
            // whichever policy the cursor is on.
            policies.MoveToPolicy(tmpPolicyName);
            policySettings = new PolicySettings(policies.GetProperty("policyGUID"));

            // Each SelectNode picks the section that the SetNodeProperty calls after it write to.
            // Nothing is stored until Save.
            policySettings.SelectNode("ControlledDeviceCategories");
            policySettings.SetNodeProperty("deviceCategory", "1111111101");

            policySettings.SelectNode("ControlledPorts");
            policySettings.SetNodeProperty("ports", "11111111");

            policySettings.SelectNode("Alerting");
            policySettings.SetNodeProperty("alertEventTypes", "111001");

            policySettings.SelectNode("Logger");
            policySettings.SetNodeProperty("windowsLog", "1");
            policySettings.SetNodeProperty("centralDB", "1");
            policySettings.SetNodeProperty("logEventTypes", "111111");

            policySettings.SelectNode("FileFilter");
            policySettings.SetNodeProperty("operation", "allowAll");

            policySettings.SelectNode("LogonCredentials");
            policySettings.SetNodeProperty("inherit", "1");

            policySettings.Save();
        }

        /// <summary>
        /// Proposes a free name and writes it into edProtectionName. In copy mode the name comes
        /// from the source policy, otherwise from the default resource name.
        /// </summary>
        private void SetPolicyName()
        {
            if (cbProtection.Enabled)
            {
                // Records the source GUID, then moves the cursor back to the temporary policy so
                // later GetProperty calls act on it.
                sourcePolicyName = cbProtection.Text;
                if (policies.MoveToPolicy(sourcePolicyName))
                {
                    strSourceGUID = policies.GetProperty("policyGUID");
                }
                policies.MoveToPolicy(tmpPolicyName);
                // A trailing all-digit word is dropped. For example, "Office 3" becomes "Office",
                // and the loop then tries "Office 1", "Office 2", and so on.
                String[] words = sourcePolicyName.Split(' ');

                if (words.Length > 1 && IsNumeric(words[words.Length - 1]))
                {
                    sourcePolicyName = sourcePolicyName.Substring(0, sourcePolicyName.Length - words[words.Length - 1].Length - 1);
                }

                // Tries suffixes 1 to 255 and keeps the first unused one. If all are taken,
                // newPolicyName keeps its earlier value.
                for (Int32 i = 1; i < 256; ++i)
                {
                    var strNewName = String.Format("{0} {1}", sourcePolicyName, i);
                    // Names are capped at 35 characters. For i = 7, the base is cut to 33
                    // characters and " 7" is added, giving 35.
                    if (strNewName.Length > 35)
                    {
                        strNewName = strNewName.Substring(0, 34 - i.ToString().Length);
                        strNewName = String.Format("{0} {1}", strNewName, i);
                    }
                    if (policies.PolicyNameExists(strNewName) == "")
                    {
                        newPolicyName = strNewName;
                        break;
                    }
                }
            }
            else
            {
                // The bare default name is used if it is free. Otherwise suffixes 1 to 255 are
                // tried in the same way.
                if (policies.PolicyNameExists(Properties.Resources.DefaultPolicyName) == "")
                {
                    newPolicyName = Properties.Resources.DefaultPolicyName;
                }
                else
                {
                    for (Int32 i = 1; i < 256; ++i)
                    {
                        if (policies.PolicyNameExists(String.Format("{0} {1}", Properties.Resources.DefaultPolicyName, i)) == "")
                        {
                            newPolicyName = String.Format("{0} {1}", Properties.Resources.DefaultPolicyName, i);
                            break;
                        }
                    }
                }
            }

            // Reads the field through the NewPolicyName property, so a value set from outside is
            // shown when no free name was found.
            edProtectionName.Text = NewPolicyName;
        }

        /// <summary>
        /// True only for one or more ASCII digits. An empty string is false, so a trailing space in
        /// the name does not count as a number.
        /// </summary>
        private static Boolean IsNumeric(String inputString)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(inputString, "^[0-9]+$");
        }

        /// <summary>
        /// Each dialog gets its own PolicySettings object for the policy under the cursor. After a
        /// reported change, this form's policySettings is reloaded so it does not keep stale
        /// values.
        /// </summary>
        private void SetAlertingOptions()
        {
            var alertingOptionForm = new AlertingOptionProperty();
            alertingOptionForm.MyPolicySettings = new PolicySettings(policies.GetProperty("policyGUID"));
            alertingOptionForm.ShowDialog(this);

            if (alertingOptionForm.ContentWasChanged)
            {
                policySettings.Reload();
            }
        }

        private void SetLoggingOptions()
        {
            var loggingOptionForm = new LoggingOptionsProperty();
            loggingOptionForm.MyPolicySettings = new PolicySettings(policies.GetProperty("policyGUID"));
            loggingOptionForm.ShowDialog(this);

            if (loggingOptionForm.ContentWasChanged)
            {
                policySettings.Reload();
            }
        }

        private void SelectControlledDevices()
        {
            var selectControlledDevicesForm = new ControlledDevCategoriesProperty();
            selectControlledDevicesForm.PolicySettings = new PolicySettings(policies.GetProperty("policyGUID"));
            selectControlledDevicesForm.ShowDialog(this);

            if (selectControlledDevicesForm.ContentWasChanged)
            {
                policySettings.Reload();
            }
        }

        private void SelectControlledPorts()
        {
            var controlledPortsPropertyForm = new ControlledPortsProperty();
            controlledPortsPropertyForm.MyPolicySettings = new PolicySettings(policies.GetProperty("policyGUID"));
            controlledPortsPropertyForm.ShowDialog(this);

            if (controlledPortsPropertyForm.ContentWasChanged)
            {
                policySettings.Reload();
            }
        }

        private void SetFileTypeFilter()
        {
            var fileTypeFilterForm = new FileTypeFilterProperty();
            fileTypeFilterForm.MyPolicySettings = new PolicySettings(policies.GetProperty("policyGUID"));
            fileTypeFilterForm.ShowDialog(this);

            if (fileTypeFilterForm.ContentWasChanged)
            {
                policySettings.Reload();
            }
        }

        /// <summary>
        /// Same pattern as the other dialogs, except that the form is disposed once the dialog
        /// closes.
        /// </summary>
        private void SetContentAwareness()
        {
            using (var contentAwarenessForm = new ContentAwarenessProperty())
            {
                contentAwarenessForm.PolicySettings = new PolicySettings(policies.GetProperty("policyGUID"));
                contentAwarenessForm.ShowDialog(this);
                if (contentAwarenessForm.ContentWasChanged)
                {
                    policySettings.Reload();
                }
            }
        }

        private void SetFileOptions()
        {
            using (var fileOptionsForm = new FileOptionsProperty())
            {
                fileOptionsForm.PolicySettings = new PolicySettings(policies.GetProperty("policyGUID"));
                fileOptionsForm.ShowDialog(this);
                if (fileOptionsForm.ContentWasChanged)
                {
                    policySettings.Reload();
                }
            }
        }

        /// <summary>
        /// This dialog receives its settings through its constructor instead of a property.
        /// </summary>
        private void CustomizeEncryptedDeviceProtection()
        {
            var currentPolicySettings = new PolicySettings(policies.GetProperty("policyGUID"));
            var encryptionPropertyForm = new EncryptionProperty(currentPolicySettings);
            encryptionPropertyForm.ShowDialog(this);

            if (encryptionPropertyForm.ContentWasChanged)
            {
                policySettings.Reload();
            }
        }
    }
}
