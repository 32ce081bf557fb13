using System;

namespace Deployment.NetUtils
{
    /// <summary>
    /// The registry of the remote computer could not be reached.
    /// </summary>
    internal class RegistryException : Exception
    {
        public RegistryException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// The information about the remote computer could not be read.
    /// </summary>
    internal class RemoteInformationException : Exception
    {
        public RemoteInformationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// A service of the remote computer could not be installed, started, stopped or waited for.
    /// The Win32 error code, when there is one, is part of the message.
    /// </summary>
    internal class ServiceException : Exception
    {
        public ServiceException(string message)
            : base(message)
        {
        }

        public ServiceException(string message, int errorCode)
            : base(String.Format("{0} (error {1})", message, errorCode))
        {
        }

        public ServiceException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// A share of the remote computer could not be enumerated, added or deleted. The error code
    /// of the network call is part of the message.
    /// </summary>
    internal class SharesException : Exception
    {
        public SharesException(string message, int errorCode)
            : base(String.Format("{0} (error {1})", message, errorCode))
        {
        }
    }
}
