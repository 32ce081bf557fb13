using System;
using System.Collections.Generic;

namespace OpCommon
{
    /// <summary>
    /// The base of the service plug-ins: keeps the host given to Initialize and sends the plug-in's
    /// data through it. The derived plug-ins override PluginName, Initialize, ProcessData and
    /// Uninitialize and call the base members first.
    /// </summary>
    public abstract class PluginBase : IPlugin
    {
        #region Private Members

        private IServiceProvider serviceProvider;

        #endregion

        #region IPlugin Members

        public abstract string PluginName { get; }

        /// <summary>
        /// Keeps the host; the derived plug-in adds its protocol names.
        /// </summary>
        public virtual bool Initialize(IServiceProvider serviceProvider, List<string> usedProtocols)
        {
            this.serviceProvider = serviceProvider;
            return true;
        }

        public virtual object ProcessData(string protocolName, object protocol)
        {
            return null;
        }

        /// <summary>
        /// Lets go of the host: what the plug-in sends afterwards goes nowhere.
        /// </summary>
        public virtual void Uninitialize()
        {
            serviceProvider = null;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sends a protocol without data through the host.
        /// </summary>
        public object SendData(string protocolName)
        {
            return SendData(protocolName, null, false);
        }

        /// <summary>
        /// Sends data through the host to the plug-ins that handle the protocol name.
        /// </summary>
        /// <returns>Their answer, null when there is none.</returns>
        public object SendData(string protocolName, object data)
        {
            return SendData(protocolName, data, false);
        }

        /// <param name="noWait">True: the host hands the data over on another thread and returns at once.</param>
        public object SendData(string protocolName, object data, bool noWait)
        {
            IServiceProvider provider = serviceProvider;
            if (provider == null)
                return null;
            return provider.SendData(protocolName, data, noWait);
        }

        #endregion
    }
}
