using ESECCrmi;


namespace Deployment
{
    // removed - 
    //          true    - the computer was removed from cycle.
    //          false   - the computer was added  to cycle.
    //
    // deploymentType -
    //          ESEC::DeploymentType::Install,
    //          ESEC::DeploymentType::Uninstall
    internal delegate void ComputerUpdateDelegate(bool removed, Computer computer,  DeploymentHistory.DeploymentType deploymentType);

}
