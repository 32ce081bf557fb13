namespace ESECCrmi.Settings
{
    /// <summary>
    /// The texts shown to users (toolcfg_customMessages.xml, deployed to the agents):
    /// ProductDisabledMessage, RebootMessage (attribute show="1" asks for the reboot).
    /// </summary>
    public class CustomMessages : SettingsFile
    {
        public CustomMessages() : base("toolcfg_customMessages.xml", "CustomMessages")
        {
        }
    }
}
