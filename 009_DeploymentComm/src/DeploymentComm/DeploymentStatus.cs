using System;

//DeploymentStatus.cs
namespace DeploymentComm
{
    [Serializable]
    public enum DeploymentStatus
    {
        Queued,
        Running,
        Failed,
        Successfull,
        Canceled,
        Scheduled,
    }
}
