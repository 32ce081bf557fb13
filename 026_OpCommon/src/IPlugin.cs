using System;
using System.Collections.Generic;

namespace OpCommon
{
    /// <summary>
    /// A service plug-in as the host (ServiceProvider) sees it: the host creates every class of the
    /// install folder's assemblies that implements it, initializes it with the list of the protocol
    /// names it handles, hands it the data sent under those names and uninitializes it on stop.
    /// </summary>
    public interface IPlugin
    {
        /// <summary>
        /// The plug-in's name (OpAutoProtect, OpDeployment, OpStatusMonitor).
        /// </summary>
        string PluginName { get; }

        /// <summary>
        /// Starts the plug-in.
        /// </summary>
        /// <param name="serviceProvider">The host, through which the plug-in sends its data.</param>
        /// <param name="usedProtocols">The plug-in adds the protocol names it handles.</param>
        /// <returns>False when the plug-in cannot run.</returns>
        bool Initialize(IServiceProvider serviceProvider, List<string> usedProtocols);

        /// <summary>
        /// Handles data sent under one of the plug-in's protocol names.
        /// </summary>
        /// <returns>The answer handed back to the sender (null when there is none).</returns>
        object ProcessData(string protocolName, object protocol);

        /// <summary>
        /// Stops the plug-in.
        /// </summary>
        void Uninitialize();
    }
}
