using System;
using System.Windows.Forms;
using CommonUtils;
using ESECCrmi;
using ProtectionPolicies.Properties;

namespace ProtectionPolicies
{
    /// <summary>
    /// Edits the volume encryption settings of a policy: the recovery password and the rule for the
    /// users' encryption passwords. The settings object is changed in place on OK; the owning page
    /// saves the policy.
    /// </summary>
    public partial class EncryptionVolumeProperty : Form
    {
        #region Fields

        private const int MinimumAllowedPasswordLength = 8;
        private const int MaximumAllowedPasswordLength = 32;

        private readonly PolicySettings policySettings;
        private readonly PolicySettingsVolumeEncryptionSettings settings;

        #endregion

        #region Properties

        /// <summary>
        /// True when OK changed the settings.
        /// </summary>
        public bool ContentWasChanged { get; private set; }

        #endregion

        #region Constructor

        public EncryptionVolumeProperty(PolicySettings policySettings, PolicySettingsVolumeEncryptionSettings settings)
        {
            InitializeComponent();
            this.policySettings = policySettings;
            this.settings = settings;

            tbRecoveryPassword.Text = settings.RecoveryKey ?? "";
            tbConfirmPassword.Text = tbRecoveryPassword.Text;
            chkPasswordSecurity.Checked = settings.IsPasswordSecurityEnabled;
            nudMinimumLength.Maximum = MaximumAllowedPasswordLength;
            nudMinimumLength.Value = Math.Max(MinimumAllowedPasswordLength, Math.Min(MaximumAllowedPasswordLength, settings.MinimumPasswordLength));
            nudMinimumLength.Enabled = chkPasswordSecurity.Checked;
        }

        #endregion

        #region Events

        private void chkPasswordSecurity_CheckedChanged(object sender, EventArgs e)
        {
            nudMinimumLength.Enabled = chkPasswordSecurity.Checked;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string recoveryPassword = tbRecoveryPassword.Text;
            if (recoveryPassword != tbConfirmPassword.Text)
            {
                MsgBox.Show("The recovery passwords do not match.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (recoveryPassword.Length == 0)
            {
                if (MsgBox.Show(Resources.EmptyRecoveryPasswordMsg, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    return;
                }
            }
            else if (recoveryPassword.Length < MinimumAllowedPasswordLength)
            {
                MsgBox.Show(Resources.RecoveryPasswordToShort, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            else if (recoveryPassword.Length > MaximumAllowedPasswordLength)
            {
                MsgBox.Show(Resources.RecoveryPasswordToLong, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            int minimumLength = (int)nudMinimumLength.Value;
            if (chkPasswordSecurity.Checked &&
                (minimumLength < MinimumAllowedPasswordLength || minimumLength > MaximumAllowedPasswordLength))
            {
                MsgBox.Show(Resources.MinimunPasswordLengthRange, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (settings.RecoveryKey != recoveryPassword ||
                settings.IsPasswordSecurityEnabled != chkPasswordSecurity.Checked ||
                settings.MinimumPasswordLength != minimumLength)
            {
                settings.RecoveryKey = recoveryPassword;
                settings.IsPasswordSecurityEnabled = chkPasswordSecurity.Checked;
                settings.MinimumPasswordLength = minimumLength;
                ContentWasChanged = true;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion
    }
}
