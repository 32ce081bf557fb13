using System;
using System.Collections.Generic;

namespace ESECCrmi
{
    /// <summary>
    /// The volume encryption settings of a policy (EncryptionSupport/VolumeEncryption): whether
    /// removable volumes are encrypted, the password rule, the recovery key and the users it names.
    /// </summary>
    [Serializable]
    public class PolicySettingsVolumeEncryptionSettings
    {
        #region Private Members

        private List<PolicySettingsVolumeEncryptionSettingsUser> users = new List<PolicySettingsVolumeEncryptionSettingsUser>();

        #endregion

        #region Properties

        public bool IsVolumeEncryptionEnabled { get; set; }

        public bool IsPasswordSecurityEnabled { get; set; }

        public int MinimumPasswordLength { get; set; }

        /// <summary>
        /// The recovery key, "" until one is set.
        /// </summary>
        public string RecoveryKey { get; set; }

        /// <summary>
        /// The users of the encrypted volumes.
        /// </summary>
        public List<PolicySettingsVolumeEncryptionSettingsUser> Users
        {
            get { return users; }
        }

        #endregion

        #region Constructors

        public PolicySettingsVolumeEncryptionSettings()
        {
            RecoveryKey = String.Empty;
        }

        #endregion
    }

    /// <summary>
    /// A user named in the volume encryption settings.
    /// </summary>
    [Serializable]
    public class PolicySettingsVolumeEncryptionSettingsUser
    {
        #region Constructors

        public PolicySettingsVolumeEncryptionSettingsUser(string name, string sid)
        {
            Name = name;
            SID = sid;
        }

        #endregion

        #region Properties

        public string Name { get; private set; }

        public string SID { get; private set; }

        #endregion
    }
}
