/*
 * Hosted or proxied remotely, it turns a remote CallServer invocation into a local eventServerCall
 * event for whoever subscribed. It lives until disconnected.
 */
using System;

namespace Remote //TransferClass.cs
{
    public class TransferClass : MarshalByRefObject, IDisposable
    {
        #region Static Fields

        #endregion

        #region Fields		


        #endregion

        #region Properties		

        #endregion

        #region Events
        public delegate void delegateServerCall(TransferAction smAction);
        public event delegateServerCall eventServerCall;


        #endregion

        #region Constructors		

        /// <summary>
        /// Dispose does nothing, so the using blocks that wrap proxies of this class only scope a
        /// single call.
        /// </summary>
        void IDisposable.Dispose()
        {
        }

        public TransferClass()
        {
        }
        #endregion

        #region Public methods

        #region CallServer
        public void CallServer(TransferAction smAction)
        {
            // Raises the event directly with no null check, so the host must have subscribed
            // before clients call in.
            eventServerCall(smAction);
        }
        #endregion

        #endregion

        #region Inherited methods		

        public override object InitializeLifetimeService()
        {
            // Forces this object to live forever, never expiring.
            return null;
        }

        #endregion

        #region Private/protected methods		

        #endregion
    }
}
