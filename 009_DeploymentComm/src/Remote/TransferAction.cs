/*
 * A serializable pair of a protocol name and any payload object, passed to CallServer.
 */
using System;

namespace Remote //UIStatusMonitorInterface.cs
{
    [Serializable]
    public struct TransferAction
    {
        public string protocolName;
        public object data;
    }
}
