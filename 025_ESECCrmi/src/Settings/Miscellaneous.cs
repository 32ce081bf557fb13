namespace ESECCrmi.Settings
{
    /// <summary>
    /// Settings of several modules in one file (toolcfg_miscellaneous.xml), one section per module,
    /// selected with SetModule: UpdateTool, Autocheck, Initializer, Main, Service, SQL.
    /// </summary>
    public class Miscellaneous : SettingsFile
    {
        public Miscellaneous() : base("toolcfg_miscellaneous.xml")
        {
        }
    }
}
