namespace ESECDataProtocols
{
    /// <summary>
    /// The database that the change-database dialog checks, creates or updates (and then its
    /// backup, the same description with "Bkp" added to the name).
    /// </summary>
    public class CheckDatabase : MaintenanceDPBase
    {
    }
}
