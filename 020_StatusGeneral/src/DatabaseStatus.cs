namespace StatusGeneral
{
    /// <summary>
    /// State shown by the database status panel.
    /// </summary>
    public enum DatabaseStatus
    {
        /// <summary>
        /// The database is being checked.
        /// </summary>
        Verifing,

        /// <summary>
        /// No server or no database is set.
        /// </summary>
        NotConfigured,

        /// <summary>
        /// The database cannot be reached.
        /// </summary>
        Offline,

        /// <summary>
        /// The database answers.
        /// </summary>
        Online
    }
}
