/*
 * Runs a two-page wizard that creates a new protection policy, either blank under a default name
 * or as a copy of an existing policy. Load fills the combo box by walking the Policies cursor.
 * Leaving page one with Next picks a free name and puts it in the name box on page two. Closing
 * with OK checks that name, adds the policy in a Begin/Commit pair, writes default settings and,
 * in copy mode, copies the source policy's settings. Policies must be set before the form loads,
 * because every handler reads it.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ESECCrmi;

namespace ProtectionPolicies
{
    /// <summary>
    /// New protection policy.
    /// </summary>
    public partial class NewProtectionPolicy : Form
    {
        #region Properties

        /// <summary>
        /// Policies object.
        /// </summary>
        public Policies Policies { get; set; }

        /// <summary>
        /// New policy name.
        /// </summary>
        public string NewPolicyName { get; set; }

        /// <summary>
        /// Source policy name.
        /// </summary>
        public string SourcePolicyName { get; set; }

        /// <summary>
        /// Currently selected policy.
        /// </summary>
        public string CurrentlySelectedPolicy { get; set; } = "";

        #endregion

        #region Private

        /// <summary>
        /// Policy settings object.
        /// </summary>
        private PolicySettings policySettings;

        /// <summary>
        /// GUID of the source policy, captured when page one is left in copy mode. It stays empty
        /// if MoveToPolicy fails for the chosen name, and it is read only on an OK close with copy
        /// mode checked.
        /// </summary>
        private string strSourceGUID = "";

        #endregion

        /// <summary>
        /// New protection policy constructor.
        /// </summary>
        public NewProtectionPolicy()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Blank radio button changed event handler.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event parameters.</param>
        private void rbBlankProtection_CheckedChanged(object sender, EventArgs e)
        {
            ToggleCopyPolicy();
        }

        /// <summary>
        /// Copy policy changed event handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event parameters.</param>
        private void rbCopyProtection_CheckedChanged(object sender, EventArgs e)
        {
            ToggleCopyPolicy();
        }

        /// <summary>
        /// Toggle copy policy options.
        /// </summary>
        private void ToggleCopyPolicy()
        {
            // The label and combo box are usable only in copy mode. Both radio handlers call this,
            // so one switch runs it twice and ends in the same state.
            lbSelectProtection.Enabled = rbCopyProtection.Checked;
            cbProtection.Enabled = rbCopyProtection.Checked;
        }

        /// <summary>
        /// New protection policy load event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event parameters.</param>
        private void NewProtectionPolicy_Load(object sender, EventArgs e)
        {
            // Copy mode is the starting choice on every load, whatever the previous use of the
            // form left.
            rbCopyProtection.Checked = true;
            cbProtection.Items.Clear();
            // Policies acts as a cursor: MoveFirstPolicy and MoveNextPolicy return false when
            // there is no policy to move to, and GetProperty reads the current one.
            var moveToPolicy = Policies.MoveFirstPolicy();
            while (moveToPolicy)
            {
                cbProtection.Items.Add(Policies.GetProperty("policyName"));
                moveToPolicy = Policies.MoveNextPolicy();
            }
            if (cbProtection.Items.Count > 0)
            {
                // Preselects CurrentlySelectedPolicy only when it is in the list, otherwise the
                // first item. With no policies the combo box is disabled but copy mode stays
                // checked.
                if (CurrentlySelectedPolicy != "" && cbProtection.Items.IndexOf(CurrentlySelectedPolicy) != -1)
                    cbProtection.SelectedIndex = cbProtection.Items.IndexOf(CurrentlySelectedPolicy);
                else
                    cbProtection.SelectedIndex = 0;
            }
            else
                cbProtection.Enabled = false;
        }

        /// <summary>
        /// Combo box draw item event handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event parameters.</param>
        private void cbProtection_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Background and focus are drawn even for index -1, which has no item, so that area is
            // still repainted.
            e.DrawBackground();
            e.DrawFocusRectangle();
            if (e.Index < 0)
                return;
            // Icon 0 goes at the item's top-left corner. The text starts one pixel past the icon
            // width and one pixel down.
            e.Graphics.DrawImage(ilIcons.Images[0], e.Bounds.Left, e.Bounds.Top);
            e.Graphics.DrawString(cbProtection.Items[e.Index].ToString(), cbProtection.Font, new SolidBrush(e.ForeColor),
                new RectangleF(e.Bounds.Left + ilIcons.ImageSize.Width + 1, e.Bounds.Top + 1,
                e.Bounds.Width, e.Bounds.Height));
        }

        /// <summary>
        /// Checks if given string is a number.
        /// </summary>
        /// <param name="inputString">String to check.</param>
        /// <returns>True if string is a number, otherwise false.</returns>
        private static bool IsNumeric(string inputString)
        {
            // Only ASCII digits count, at least one of them. For example, "12" gives true, while
            // "", "-1" and "1.5" give false.
            return Regex.IsMatch(inputString, "^[0-9]+$");
        }

        /// <summary>
        /// Wizard page close from next event handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event parameters.</param>
        private void wizardPage1_CloseFromNext(object sender, CommonUtils.Wizard.PageEventArgs e)
        {
            if (rbBlankProtection.Checked)
            {
                // PolicyNameExists returns "" when the name is free. This tries the default name,
                // then "name 1" up to "name 255". If all are taken, NewPolicyName keeps its
                // earlier value.
                if (Policies.PolicyNameExists(Properties.Resources.DefaultPolicyName) == "")
                    NewPolicyName = Properties.Resources.DefaultPolicyName;
                else
                {
                    for (int hack = 1; hack < 256; hack++)
                        if (Policies.PolicyNameExists(string.Format("{0} {1}", Properties.Resources.DefaultPolicyName, hack)) == "")
                        {
                            NewPolicyName = string.Format("{0} {1}", Properties.Resources.DefaultPolicyName, hack);
                            break;
                        }
                }
            }
            else
            {
                SourcePolicyName = cbProtection.Text;
                if (Policies.MoveToPolicy(SourcePolicyName))
                    strSourceGUID = Policies.GetProperty("policyGUID");
                // Drops a numeric last word so copies of copies count from the base name. For
                // example, "Office 3" splits into ["Office","3"] and keeps 8-1-1=6 chars, giving
                // "Office". A single word such as "12" is kept, since at least two parts are
                // required.
                string[] strBuffer = SourcePolicyName.Split(' ');
                if (strBuffer.Length > 1 && IsNumeric(strBuffer[strBuffer.Length - 1]))
                {
                    SourcePolicyName = SourcePolicyName.Substring(0,
                        SourcePolicyName.Length - strBuffer[strBuffer.Length - 1].Length - 1);
                }
                // Tries "base 1" to "base 255". Any candidate over 35 chars is cut to 34 minus the
                // digit count and then given " n" again, so it ends at exactly 35. For example,
                // hack 12 keeps 32 chars plus " 12".
                for (int hack = 1; hack < 256; hack++)
                {
                    string strWork = string.Format("{0} {1}", SourcePolicyName, hack);
                    if (strWork.Length > 35)
                    {
                        strWork = strWork.Substring(0, 34 - hack.ToString().Length);
                        strWork = string.Format("{0} {1}", strWork, hack);
                    }
                    if (Policies.PolicyNameExists(strWork) == "")
                    {
                        NewPolicyName = strWork;
                        break;
                    }
                }
            }
            // The name shown on page two is only a suggestion; the user can edit it, and the
            // edited name is checked on close.
            edProtectionName.Text = NewPolicyName;
        }

        /// <summary>
        /// Protection name enter event handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event parameters.</param>
        private void edProtectionName_Enter(object sender, EventArgs e)
        {
            // Pressing Enter in the name box clicks the wizard's Next button.
            AcceptButton = wizard1.btnNext;
        }

        /// <summary>
        /// New protection policy closing event handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event parameters.</param>
        private void NewProtectionPolicy_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Trimming runs before the DialogResult test, so the text is trimmed on any close. The
            // checks after it run only for OK.
            edProtectionName.Text = edProtectionName.Text.Trim();

            if (DialogResult != DialogResult.OK)
                return;
            // Both checks run on their own and may both show a message. Setting Cancel keeps the
            // dialog open so the name can be changed.
            if (edProtectionName.Text == "")
            {
                CommonUtils.MsgBox.Show(Properties.Resources.EmptyPolicyName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                e.Cancel = true;
            }
            if (Policies.PolicyNameExists(edProtectionName.Text) != "")
            {
                CommonUtils.MsgBox.Show(Properties.Resources.ProtectionPolicyDuplicateName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                e.Cancel = true;
            }
            if (!e.Cancel)
            {
                // The policy record is created between Begin and Commit. MoveToPolicy then puts
                // the cursor on the new name so its policyGUID can be read for PolicySettings.
                Policies.Begin();
                Policies.AddPolicy(edProtectionName.Text);
                Policies.Commit();
                Policies.MoveToPolicy(edProtectionName.Text);
                policySettings = new PolicySettings(Policies.GetProperty("policyGUID"));
                
                // Each SelectNode picks the node that the following SetNodeProperty calls write
                // to, so each property must stay after its own node.
                policySettings.SelectNode("ControlledPorts");
                policySettings.SetNodeProperty("ports", "11111111");
                policySettings.SelectNode("ControlledDeviceCategories");
                policySettings.SetNodeProperty("deviceCategory", "1111111101");
                policySettings.SelectNode("Alerting");
                policySettings.SetNodeProperty("alertEventTypes", "11100");
                policySettings.SelectNode("Logger");
                policySettings.SetNodeProperty("windowsLog", "1");
                policySettings.SetNodeProperty("centralDB", "1");
                policySettings.SetNodeProperty("logEventTypes", "11111");
                policySettings.SelectNode("FileFilter");
                policySettings.SetNodeProperty("operation", "allowAll");
                policySettings.SelectNode("LogonCredentials");
                policySettings.SetNodeProperty("inherit", "1");

                // The copy runs after the defaults are written, and Save comes last so one call
                // stores the settings.
                if (rbCopyProtection.Checked)
                    policySettings.CopyPolicySettings(strSourceGUID);

                policySettings.Save();
            }
        }

        /// <summary>
        /// New protection policy show event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event parameters.</param>
        private void NewProtectionPolicy_Shown(object sender, EventArgs e)
        {
            // Enter clicks Next from the moment the form appears, not only once the name box has
            // focus.
            AcceptButton = wizard1.btnNext;
        }
    }
}
