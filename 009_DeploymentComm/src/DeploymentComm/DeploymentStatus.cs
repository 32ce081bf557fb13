/*
 * Lists the states a deployment can report. The later names are aliases that share the integer of
 * an earlier name, so they compare equal to it.
 */
using System;

//DeploymentStatus.cs
namespace DeploymentComm
{
    [Serializable]
    public enum DeploymentStatus
    {
        /// <summary>
        /// Values are implicit from 0, so Scheduled is 5 and SuccessAfterReboot, the only state
        /// without an alias, is 6.
        /// </summary>
        Queued,
        Running,
        Failed,
        Successfull,
        Canceled,
        Scheduled,

        // the spellings of the deployment plug-in (007): one value each with the names above
        Waiting = Queued,
        DS_Running = Running,
        InProgress = Running,
        DS_Error = Failed,
        Failure = Failed,
        DS_Installed = Successfull,
        Success = Successfull,
        DS_Skipped = Canceled,

        /// <summary>
        /// Installed; the computer completes it when it restarts.
        /// </summary>
        SuccessAfterReboot = Scheduled + 1
    }
}
