using System;

namespace OpCommon
{
    /// <summary>
    /// What a successful deployment did (the capitalised and the lower-case spellings are the same values).
    /// </summary>
    [Serializable]
    public enum DeploymentResultType
    {
        Install = 0,
        success = Install,
        Uninstall = 1,
        uninstall = Uninstall,
        Update = 2,
        update = Update
    }

    /// <summary>
    /// A successful deployment (protocol "DeploymentSuccessEvent").
    /// </summary>
    [Serializable]
    public class DeploymentResult
    {
        public DeploymentResultType type;

        /// <summary>
        /// The deployed computer.
        /// </summary>
        public ESECCrmi.Computer data;
    }
}
