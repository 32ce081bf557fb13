using System;

namespace Deployment
{
    /// <summary>
    /// The temporary commands file for the remote agent installer could not be built.
    /// </summary>
    internal class CommandsFileException : Exception
    {
        public CommandsFileException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// The deployment files could not be copied to the remote computer.
    /// </summary>
    internal class RemoteFilesCopyException : Exception
    {
        public RemoteFilesCopyException(string message)
            : base(message)
        {
        }

        public RemoteFilesCopyException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// The agent installation package could not be prepared for the computer.
    /// </summary>
    public class MSIUpdateException : Exception
    {
        public MSIUpdateException(string message)
            : base(message)
        {
        }

        public MSIUpdateException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// The deployment was stopped (the service stops).
    /// </summary>
    internal class AborException : Exception
    {
        public AborException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// The agent installer finished but the agent is not installed.
    /// </summary>
    internal class FailedInstallException : Exception
    {
        public FailedInstallException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// The agent installer finished but the agent is still installed.
    /// </summary>
    internal class FailedUninstallException : Exception
    {
        public FailedUninstallException(string message)
            : base(message)
        {
        }
    }
}
