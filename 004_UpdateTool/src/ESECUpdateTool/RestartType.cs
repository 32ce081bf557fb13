namespace ESECUpdateTool
{
    /// <summary>
    /// Update restart types.  Not currently in use but written here to prepare for odd restart cases.
    /// </summary>
    [System.Serializable]
    public enum RestartType
    {
        /// <summary>
        /// Update does not necessitate any restarts.
        /// </summary>
        RESTARTTYPE_NONE = 0x00,

        /// <summary>
        /// Update requires a platform restart.
        /// </summary>
        RESTARTTYPE_PLATFORM = 0x01,

        /// <summary>
        /// Update requires an application restart.
        /// </summary>
        RESTARTTYPE_APPLICATION = 0x02,

        /// <summary>
        /// Update requires a service restart.
        /// </summary>
        RESTARTTYPE_SERVICE = 0x04,

        /// <summary>
        /// Update requires a restart by this tool.
        /// </summary>
        RESTARTTYPE_UPDATER = 0x08
    }
}
