namespace ESECCrmi.Settings
{
    /// <summary>
    /// Automatic discovery and protection (toolcfg_autoProtect.xml): AutoDiscovery, AutoDeploy,
    /// DefaultPolicy, DiscoveryArea, DiscoveryDomains, DiscoveryParam1..4, DiscoveryStart,
    /// DiscoveryRunning, ScheduleInterval, InheritLogon, LogonUser, LogonPassword, SendAlert.
    /// </summary>
    public class AutoProtectSettings : SettingsFile
    {
        public AutoProtectSettings() : base("toolcfg_autoProtect.xml", "AutoProtect")
        {
        }
    }
}
