namespace Computers
{
    /// <summary>
    /// The kinds of message in the computer activity log.
    /// </summary>
    internal enum ComputerActivityMessageType
    {
        NewComputerAdded = 0, //new computer added by the administrator
        AgentInstalled, //install message that comes after successful install
        AgentUpdated, //update message that comes after successful update
        AgentUninstalled, //uninstall message that comes after uninstall
        ComputerDeleted, //delete message that comes after deleting computer
        ComputerDeletedWithoutUninstall, //delete message that comes after deleting computer without uninstall
        AutoDiscoveryStarted, //new auto discovery event
        NewComputerDiscovered, //new computer message - displayed only
        NewComputerFoundByBeeping, //new computer found by beeping - displayed only
        AlertSentFromDiscovery, //could not proceed with deployment because of firewall - alert is sent
        AutoDiscoveryFinished //new auto discovery event - finished
    }
}
