using System;
using System.Collections.Generic;

namespace OpCommon
{
    /// <summary>
    /// The states and events of the computers' auto-discovery.
    /// </summary>
    [Serializable]
    public enum DiscoveryStatus
    {
        /// <summary>
        /// A discovery is running.
        /// </summary>
        dstPerformEvent,
        /// <summary>
        /// A discovery has finished; the entry's data holds the computers it found.
        /// </summary>
        dstPerformed,
        /// <summary>
        /// The discovery found something to alert about.
        /// </summary>
        dstFoundEvent,
        /// <summary>
        /// The discovery was stopped.
        /// </summary>
        dstStopped,
        /// <summary>
        /// The discovery was aborted.
        /// </summary>
        dstAborted
    }

    /// <summary>
    /// A change of the auto-discovery (protocol "DiscoveryStatusEvent").
    /// </summary>
    [Serializable]
    public class DiscoveryEntry
    {
        public DiscoveryStatus discoveryStatus;

        /// <summary>
        /// The computers the discovery added (with dstPerformed).
        /// </summary>
        public List<ESECCrmi.Computer> data;
    }
}
