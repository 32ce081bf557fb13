/*
 * Defines a callback signature taking a single DeploymentTask argument.
 */
namespace Deployment
{
    internal delegate void DeploymentFinishedDelegate(DeploymentTask task);
}
