namespace ConfigDatabase
{
    /// <summary>
    /// The operation on a database whose failure the change-database dialog reports.
    /// </summary>
    public enum DBOperationType
    {
        Check,
        Create,
        Update
    }
}
