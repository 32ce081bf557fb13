/*
 * Carries one deployment status change as a serializable value: what kind of status it is, the
 * state, an optional message, the computer's identity and name, progress, deployment type and
 * creation time. IsComplete tells a consumer when the item has reached a final state. ToString
 * gives a one-line dump of every field.
 */
using System;

namespace DeploymentComm //DeploymentStatusArgs.cs
{
    /// <summary>
    /// Class used to transfer the status of deployments. 
    /// Structure is serializeble to be transferable via remoting...
    /// </summary>
    [Serializable]
    public struct DeploymentStatusArgs
    {
        #region Static Fields

        #endregion

        #region Fields		
        /// <summary>
        /// Type of the status Args.
        /// </summary>
        public ESECCrmi.DeploymentHistory.StatusType Type;

        /// <summary>
        /// Status about the deployment.
        /// </summary>
        public DeploymentStatus Status;

        /// <summary>
        /// A message, if the status change contains some extra details.
        /// </summary>
        public string Message;

        /// <summary>
        /// Identification of the deployment item... can be subnetid, computerid and deploymentid...
        /// </summary>
        public string ComputerId;

        /// <summary>
        /// Name of the computer related to the event.
        /// </summary>
        public string ComputerName;

        /// <summary>
        /// A value between 0-100 indicate the progress of the deployment.
        /// </summary>
        public int Progress;

        /// <summary>
        /// The time when this structure is created.
        /// </summary>
        public DateTime Timestamp;

        /// <summary>
        /// The type of deployment.
        /// </summary>
        public ESECCrmi.DeploymentHistory.DeploymentType DeploymentType;

        #endregion

        #region Properties		

        #endregion

        #region Events


        #endregion

        #region Constructors		

        /// <summary>
        /// COnstructor for the DeploymentStatusArgs struct.
        /// Set the Timestamp property to the current system time.
        /// </summary>
        /// <param name="type">Type of the event.</param>
        /// <param name="status">Current status of the event.</param>
        /// <param name="message">A message that contains some extra information, about the change.</param>
        /// <param name="computerId">Computerid that the event is related to.</param>
        /// <param name="computerName">Name of the computer that the event is related to.</param>
        /// <param name="progress">A int value between 0-100 to indicates the progress of the 
        /// related deployment.</param>
        /// <param name="deploymentType">The type of deployment... enum values ESECCrmi.DeploymentHistory.DeploymentType</param>
        public DeploymentStatusArgs(ESECCrmi.DeploymentHistory.StatusType type,
            DeploymentStatus status,
            string message,
            string computerId,
            string computerName,
            int progress,
            ESECCrmi.DeploymentHistory.DeploymentType deploymentType)
        {
            // Every argument is stored unchanged, and progress is not clamped to 0-100.
            this.Type = type;
            this.Status = status;
            this.Message = message;
            this.ComputerId = computerId;
            this.Progress = progress;
            // The time is taken from the local clock when the struct is built, not when the change
            // happened. A default-constructed instance keeps DateTime.MinValue.
            this.Timestamp = DateTime.Now;
            this.ComputerName = computerName;
            this.DeploymentType = deploymentType;

        }
        #endregion

        #region Public methods		

        /// <summary>
        /// Return true if the status change is complete.
        /// Should be used to remove finalized items from list etc.
        /// </summary>
        /// <returns>Bool with the result</returns>
        public bool IsComplete()
        {
            // The check compares underlying values, so aliases such as Success, DS_Error, Failure
            // or DS_Skipped also return true. Queued, Running, Scheduled and SuccessAfterReboot
            // (6) return false, so a reboot-pending success is not treated as finished.
            if (Status == DeploymentStatus.Canceled
                || Status == DeploymentStatus.Failed
                || Status == DeploymentStatus.Successfull)
                return true;
            else
                return false;
        }

        public override string ToString()
        {
            // string.Format writes a null Message or ComputerId as empty text. Timestamp is
            // formatted with the current culture, so the output is meant for reading, not for
            // parsing back.
            return string.Format("Type: {0} Status: {1} Message: {2} ComputerId: {3} ComputerName:{4} Progress: {5} TimeStamp: {6} DeploymentType: {7}",
                Type, Status, Message, ComputerId, ComputerName, Progress, Timestamp, DeploymentType);
        }
        #endregion

        #region Inherited methods		

        #endregion

        #region Private/protected methods		

        #endregion

    }
}
