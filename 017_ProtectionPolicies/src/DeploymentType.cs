/*
 * Names three deployment actions: install, uninstall and update.
 */
namespace ProtectionPolicies {
    internal enum DeploymentType {
        
        Install,
        
        Uninstall,
        
        Update,
    }
}
