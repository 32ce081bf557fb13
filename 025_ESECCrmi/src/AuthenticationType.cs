namespace ESECCrmi
{
    /// <summary>
    /// How the database connection logs in; the parts spell the two values differently, the
    /// spellings of one value are aliases.
    /// </summary>
    public enum AuthenticationType
    {
        /// <summary>
        /// Windows (integrated) authentication.
        /// </summary>
        AUTHENTICATION_WINDOWS = 0,
        WindowsServer = AUTHENTICATION_WINDOWS,
        IntegratedAuthentication = AUTHENTICATION_WINDOWS,

        /// <summary>
        /// SQL Server authentication with a user and password.
        /// </summary>
        AUTHENTICATION_SQL = 1,
        SqlServer = AUTHENTICATION_SQL,
        DBAuthentication = AUTHENTICATION_SQL
    }
}
