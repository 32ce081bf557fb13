/*
 * Carries a discovery job's status text and a numeric time value as a serializable struct. The
 * constructor only copies its two arguments.
 */
using System;

namespace DeploymentComm //DiscoveryStatusArgs.cs
{
    /// <summary>
    /// Class used to transfer the status of Discovery jobs. 
    /// Structure is serializeble to be transferable via remoting...
    /// </summary>
    [Serializable]
    public struct DiscoveryStatusArgs
    {
        #region Static Fields

        #endregion

        #region Fields		

        /// <summary>
        /// Status about the Discovery.
        /// </summary>
        public string Message;

        /// <summary>
        /// This field is a double, not System.DateTime. Inside this struct the name DateTime refers
        /// to this field, so the system type would need its full name here.
        /// </summary>
        public double DateTime;

        #endregion

        #region Properties		

        #endregion

        #region Events


        #endregion

        #region Constructors	

        /// <summary>
        /// Both values are stored as given, and no conversion or check is applied to dateTime.
        /// </summary>
        public DiscoveryStatusArgs(string message, double dateTime)
        {
            this.Message = message;
            this.DateTime = dateTime;
        }
        #endregion

        #region Public methods		

        #endregion

        #region Inherited methods		

        #endregion

        #region Private/protected methods		

        #endregion

    }
}
