using System;

namespace ESECCrmi
{
    /// <summary>
    /// The groups of settings an export or import carries (each a set of files of the data folder,
    /// see <see cref="ESECSettingsManager"/>), the version flags, and the two results of
    /// <see cref="ESECSettingsManager.GetAvailableSettings"/> that mean nothing usable was found.
    /// </summary>
    [Flags]
    public enum SettingFilters
    {
        SETTING_CONTENT_NONE = 0,

        #region Groups

        /// <summary>
        /// The computers and their groups.
        /// </summary>
        DESCR_COMPUTERS = 0x0001,
        /// <summary>
        /// File control of the policies, file types and content templates.
        /// </summary>
        DESCR_FILECONTROL = 0x0002,
        /// <summary>
        /// The list of protection policies.
        /// </summary>
        DESCR_POLICIES = 0x0004,
        /// <summary>
        /// Alerting options: mail servers, alert recipients and their groups.
        /// </summary>
        DESCR_ADVANCEDOPTIONS = 0x0008,
        /// <summary>
        /// Advanced options: deployment, general and logging settings.
        /// </summary>
        DESCR_ADVANCEDSETTINGS = 0x0010,
        /// <summary>
        /// Logging and alerting of the policies.
        /// </summary>
        DESCR_ALERTEVENTLOG = 0x0020,
        /// <summary>
        /// The database settings.
        /// </summary>
        DESCR_DATABASE = 0x0040,
        /// <summary>
        /// The custom messages.
        /// </summary>
        DESCR_MESSAGES = 0x0080,
        /// <summary>
        /// The permissions, devices and ports of the policies and the device lists.
        /// </summary>
        DESCR_SECURITYSETTING = 0x0100,
        /// <summary>
        /// The saved log-browser queries.
        /// </summary>
        DESCR_QUERIES = 0x0200,
        /// <summary>
        /// The licence key.
        /// </summary>
        DESCR_LICENSE = 0x0400,
        /// <summary>
        /// Automatic discovery and the scan settings.
        /// </summary>
        DESCR_AUTODISCOVERY = 0x0800,

        #endregion

        #region Flags

        FILTER_VERSION_INFO = 0x1000,
        FILTER_ADVANVERSION_INFO = 0x2000,
        /// <summary>
        /// The settings hold none of the groups.
        /// </summary>
        FILTER_NOCONTENT_INFO = 0x4000,
        /// <summary>
        /// The settings could not be read.
        /// </summary>
        FILTER_ERROR_AFTERLOADING = 0x8000,

        #endregion

        /// <summary>
        /// Every group with the version flags.
        /// </summary>
        SELECT_ALL_CONTENT = DESCR_COMPUTERS | DESCR_FILECONTROL | DESCR_POLICIES | DESCR_ADVANCEDOPTIONS |
            DESCR_ADVANCEDSETTINGS | DESCR_ALERTEVENTLOG | DESCR_DATABASE | DESCR_MESSAGES |
            DESCR_SECURITYSETTING | DESCR_QUERIES | DESCR_LICENSE | DESCR_AUTODISCOVERY |
            FILTER_VERSION_INFO | FILTER_ADVANVERSION_INFO
    }
}
