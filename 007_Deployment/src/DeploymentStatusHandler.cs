namespace Deployment
{
    /// <summary>
    /// A delegate for deployment status messages
    /// </summary>
    internal delegate void DeploymentStatusHandler(object sender, DeploymentComm.DeploymentStatusArgs e);
}
