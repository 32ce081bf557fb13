using System;

namespace ESECCrmi
{
    /// <summary>
    /// The licence-key store (toolcfg_licensing.xml): the stored key and the freeware mode the
    /// service derives from it; the key is validated elsewhere (General.LicenseValidator).
    /// </summary>
    public class Licensing : SettingsFile
    {
        public Licensing() : base("toolcfg_licensing.xml", "Licensing")
        {
        }

        /// <summary>
        /// The stored licence key, "" when none.
        /// </summary>
        public string GetLicenseKey()
        {
            return GetProperty("LicenseKey");
        }

        /// <summary>
        /// Stores a licence key as entered (the file is rewritten in place, so its watchers see it).
        /// </summary>
        public void SetLicenseKey(string licenseKey)
        {
            Begin();
            SetProperty("LicenseKey", licenseKey);
            Commit();
        }

        /// <summary>
        /// True when the stored freeware flag is "1".
        /// </summary>
        public bool GetFreewareMode()
        {
            return GetProperty("FreewareMode") == "1";
        }

        /// <summary>
        /// Stores the freeware flag (the file is rewritten in place, so its watchers see it).
        /// </summary>
        public void SetFreewareMode(bool freewareMode)
        {
            Begin();
            SetProperty("FreewareMode", freewareMode ? "1" : "0");
            Commit();
        }
    }
}
