#region Using Directives

using System;
using System.Collections.Generic;

#endregion

namespace OpCommon
{
    /// <summary>the states and events of the computers' auto-discovery</summary>
    [Serializable]
    public enum DiscoveryStatus
    {
        /// <summary>a discovery is running</summary>
        dstPerformEvent,
        /// <summary>a discovery has finished; the entry's data holds the computers it found</summary>
        dstPerformed,
        /// <summary>the discovery found something to alert about</summary>
        dstFoundEvent,
        /// <summary>the discovery was stopped</summary>
        dstStopped,
        /// <summary>the discovery was aborted</summary>
        dstAborted
    }

    /// <summary>a change of the auto-discovery (protocol "DiscoveryStatusEvent")</summary>
    [Serializable]
    public class DiscoveryEntry
    {
        public DiscoveryStatus discoveryStatus;

        /// <summary>the computers the discovery added (with dstPerformed)</summary>
        public List<ESECCrmi.Computer> data;
    }
}
