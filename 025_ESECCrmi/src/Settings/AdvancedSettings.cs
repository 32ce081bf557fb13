namespace ESECCrmi.Settings
{
    /// <summary>
    /// Advanced deployment settings (toolcfg_advancedSettings.xml, deployed to the agents):
    /// deploymentThreads, deploymentTimeout, manualIPConfig, mainIP, enableAgentSec, agentPassword.
    /// </summary>
    public class AdvancedSettings : SettingsFile
    {
        public AdvancedSettings() : base("toolcfg_advancedSettings.xml", "AdvancedSettings")
        {
        }
    }
}
