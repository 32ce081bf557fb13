namespace StatusGeneral
{
    /// <summary>
    /// State shown by the alerting status panel: whether a mail server for the alerts is set.
    /// </summary>
    public enum AlertingStatus
    {
        /// <summary>
        /// No mail server is configured.
        /// </summary>
        NotConfigured,

        /// <summary>
        /// A mail server is configured.
        /// </summary>
        Configured
    }
}
