namespace ESECCrmi
{
    /// <summary>
    /// The update settings and flags shared by the console, the service and the update tool
    /// (toolcfg_updates.xml, section Updates; rewritten in place, so its watchers see each change).
    /// </summary>
    public class Updates : SettingsFile
    {
        public Updates() : base("toolcfg_updates.xml", "Updates")
        {
        }
    }
}
