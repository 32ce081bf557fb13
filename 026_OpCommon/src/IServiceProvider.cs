using System;

namespace OpCommon
{
    /// <summary>
    /// The plug-in host as the plug-ins see it. Besides the protocol names the plug-ins register,
    /// the host answers "GetSharedObject" (data = the object's name; the object, or null) and
    /// "SetSharedObject" (data = KeyValuePair&lt;string, object&gt;): the objects the plug-ins share
    /// (CrmiComputersLock, CrmiComputers, CrmiBeepingLock, CrmiBeeping).
    /// </summary>
    public interface IServiceProvider
    {
        /// <summary>
        /// Hands data to every plug-in that registered the protocol name.
        /// </summary>
        /// <param name="protocolName">The protocol name.</param>
        /// <param name="data">The data (it may cross to the consoles, so it is serializable).</param>
        /// <param name="noWait">True: the data is handed over on another thread, in order, and the sender does not wait.</param>
        /// <returns>The answer of the last plug-in that gave one; null when none did, or with noWait.</returns>
        object SendData(string protocolName, object data, bool noWait);
    }
}
