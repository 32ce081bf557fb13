using OpCommon;
using OpCommon.Computers;
using DeploymentComm;

namespace AutoProtect
{
    /// <summary>
    /// The numeric values start at 0 and follow declaration order, so adding entries anywhere but
    /// at the end changes the values of those after them.
    /// </summary>
    internal enum ComputerActivityMessageType
    {
        NewComputerAdded = 0, //new computer found -> app already added it in DB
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

    internal delegate void DiscoveryStatusHandler(object sender, DiscoveryStatusArgs e);

    internal delegate void SendDiscoveryStatusHandler(DiscoveryEntry discoveryStatus);

    internal delegate void SendAlertMessageHandler(string message);
}
