namespace ESECCrmi
{
    /// <summary>
    /// The database connection and maintenance settings (toolcfg_dbconfig.xml, section Database):
    /// Server, Database, User, Pass (an empty User means Windows authentication), MaintenanceType,
    /// MaintenanceIntervalValue, MaintenanceIntervalUnits, RollOverIntervalValue, RollOverIntervalUnits.
    /// </summary>
    public class DatabaseSettings : SettingsFile
    {
        public DatabaseSettings() : base("toolcfg_dbconfig.xml", "Database")
        {
        }
    }
}
