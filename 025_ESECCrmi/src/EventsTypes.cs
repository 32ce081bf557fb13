namespace ESECCrmi
{
    /// <summary>
    /// The agent log message types (AGENT_LOGS.MESSAGE_TYPE, string ids IDS_Event&lt;value&gt;).
    /// </summary>
    public enum EventsTypes
    {
        AgentServiceStart = 1000,
        AgentServiceStop = 1001,
        AgentServiceStopShutdown = 1002,
        AgentServiceStopError = 1003,
        ReadOnlyAccessAllowed = 2000,
        ReadOnlyAccessDenied = 2001,
        FullAccessAllowed = 2002,
        FullAccessDenied = 2003,
        DeviceConnected = 3000,
        DeviceDisconnected = 3001,
        InvalidPassword = 4000,
        EncryptedDeviceMounted = 4001
    }

    /// <summary>
    /// The rows of the policy's logging options list (one character each in Logger@logEventTypes),
    /// in the order of the list's items.
    /// </summary>
    public enum EventTypesCheckedFilterListIndexes
    {
        ServiceEvents = 0,
        DeviceConnectedEvents = 1,
        DeviceDisconnectedEvents = 2,
        AccessAllowedEvents = 3,
        AccessDeniedEvents = 4,
        EncryptionEvents = 5
    }
}
