using System;

namespace LandetroAppFramework.Exceptions
{
    /// <summary>
    /// Thrown out of FormApplication.Run when the application initializer refuses the start.
    /// </summary>
    [Serializable]
    public class FailedToInitializeException : Exception
    {
        public FailedToInitializeException()
            : base("The application failed to initialize.")
        {
        }

        public FailedToInitializeException(string message)
            : base(message)
        {
        }
    }
}
