namespace ESECDbOperations
{
    /// <summary>
    /// The result of a database operation. The parts name the codes in three families (OK, Ok,
    /// DB_SUCCESS ...); the spellings of one result are aliases of one value, and success is 0.
    /// </summary>
    public enum returnCodes
    {
        /// <summary>
        /// The operation succeeded.
        /// </summary>
        OK = 0,
        Ok = OK,
        DB_SUCCESS = OK,

        /// <summary>
        /// The server answers, the database does not exist.
        /// </summary>
        DatabaseDoesNotExist = 1,
        DB_INVALID_DB = DatabaseDoesNotExist,
        DB_INEXISTENT = DatabaseDoesNotExist,

        /// <summary>
        /// The database exists but is not one of this product's (no version, tables missing).
        /// </summary>
        DifferentStructureDiscontinued = 2,
        DB_INVALID_STRUCTURE = DifferentStructureDiscontinued,

        /// <summary>
        /// The server could not be reached or refused the login.
        /// </summary>
        FailedToConnect = 3,

        /// <summary>
        /// The database or its tables could not be created or updated.
        /// </summary>
        FailedToCreate = 4,

        /// <summary>
        /// The settings name no server or no database.
        /// </summary>
        DatabaseNotConfigured = 5,

        /// <summary>
        /// No connection to the server (queries of DatabaseManager).
        /// </summary>
        NoConnection = 6,

        /// <summary>
        /// The database description names no server or no database (queries of DatabaseManager).
        /// </summary>
        NotAbleToGetADatabaseSettings = 7,

        /// <summary>
        /// The existence of a database cannot be told (the server does not answer).
        /// </summary>
        DB_DISABLED = 8,

        /// <summary>
        /// Any other failure, e.g. a query the server refused.
        /// </summary>
        DB_UNKNOWN_ERROR = 9
    }
}
