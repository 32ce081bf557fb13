namespace ESECCrmi.Settings
{
    /// <summary>
    /// General product settings (toolcfg_generalSettings.xml, deployed to the agents): ProductDisabled.
    /// </summary>
    public class GeneralSettings : SettingsFile
    {
        public GeneralSettings() : base("toolcfg_generalSettings.xml", "GeneralSettings")
        {
        }
    }
}
