using System;

namespace ESECCrmi
{
    /// <summary>
    /// One computer of the computer store (<see cref="Computers"/>): the agent's target, its policy,
    /// group, pending or scheduled deployment and logon credentials. It crosses the service/console
    /// channel (ComputerDeployedEvent, DeploymentResult.data), so it is serializable.
    /// </summary>
    [Serializable]
    public class Computer : ICloneable
    {
        #region Private Members

        private string computerGuid = String.Empty;
        private string computerName = String.Empty;
        private string alias = String.Empty;
        private string policyGuid = String.Empty;
        private string groupGuid = String.Empty;
        private int deploymentType;
        private bool pendingDeployment;
        private double scheduleDeployment;
        private double lastDeployment;
        private string inheritLogonCredentials = String.Empty;
        private string loginUserName = String.Empty;
        private string loginUserPassword = String.Empty;
        private string extraData = String.Empty;
        private string invalidLicense = String.Empty;

        #endregion

        #region Properties

        /// <summary>
        /// The computer's key in the store.
        /// </summary>
        public string ComputerGuid
        {
            get { return computerGuid; }
            set { computerGuid = value; }
        }

        public string ComputerName
        {
            get { return computerName; }
            set { computerName = value; }
        }

        /// <summary>
        /// The description the operator gave the computer.
        /// </summary>
        public string Alias
        {
            get { return alias; }
            set { alias = value; }
        }

        /// <summary>
        /// Guid of the protection policy, "" when none is assigned.
        /// </summary>
        public string PolicyGuid
        {
            get { return policyGuid; }
            set { policyGuid = value; }
        }

        /// <summary>
        /// Guid of the computer group, "" when the computer is in no group.
        /// </summary>
        public string GroupGuid
        {
            get { return groupGuid; }
            set { groupGuid = value; }
        }

        /// <summary>
        /// A <see cref="ESECCrmi.DeploymentType"/> value: what the next deployment does.
        /// </summary>
        public int DeploymentType
        {
            get { return deploymentType; }
            set { deploymentType = value; }
        }

        /// <summary>
        /// The agent has to be (re)deployed.
        /// </summary>
        public bool PendingDeployment
        {
            get { return pendingDeployment; }
            set { pendingDeployment = value; }
        }

        /// <summary>
        /// OLE date of the scheduled deployment, 0 when none is scheduled.
        /// </summary>
        public double ScheduleDeployment
        {
            get { return scheduleDeployment; }
            set { scheduleDeployment = value; }
        }

        /// <summary>
        /// OLE date of the last successful deployment.
        /// </summary>
        public double LastDeployment
        {
            get { return lastDeployment; }
            set { lastDeployment = value; }
        }

        /// <summary>
        /// "1" when the deployment uses the logon credentials of the policy.
        /// </summary>
        public string InheritLogonCredentials
        {
            get { return inheritLogonCredentials; }
            set { inheritLogonCredentials = value; }
        }

        public string LoginUserName
        {
            get { return loginUserName; }
            set { loginUserName = value; }
        }

        /// <summary>
        /// The password, as the StockEx cipher text.
        /// </summary>
        public string LoginUserPassword
        {
            get { return loginUserPassword; }
            set { loginUserPassword = value; }
        }

        /// <summary>
        /// Free data the deployment keeps with the computer.
        /// </summary>
        public string ExtraData
        {
            get { return extraData; }
            set { extraData = value; }
        }

        /// <summary>
        /// "1" when the agent reported an invalid licence.
        /// </summary>
        public string InvalidLicense
        {
            get { return invalidLicense; }
            set { invalidLicense = value; }
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// A copy that shares nothing with this computer.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Copies every value of another computer into this one.
        /// </summary>
        internal void CopyFrom(Computer other)
        {
            computerGuid = other.computerGuid;
            computerName = other.computerName;
            alias = other.alias;
            policyGuid = other.policyGuid;
            groupGuid = other.groupGuid;
            deploymentType = other.deploymentType;
            pendingDeployment = other.pendingDeployment;
            scheduleDeployment = other.scheduleDeployment;
            lastDeployment = other.lastDeployment;
            inheritLogonCredentials = other.inheritLogonCredentials;
            loginUserName = other.loginUserName;
            loginUserPassword = other.loginUserPassword;
            extraData = other.extraData;
            invalidLicense = other.invalidLicense;
        }

        #endregion
    }
}
