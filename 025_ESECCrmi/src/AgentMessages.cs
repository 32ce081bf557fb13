using System;

namespace ESECCrmi
{
    /// <summary>
    /// The agents' status counters (protocol "AgentStatus", a List of them): allowed and blocked
    /// accesses of a computer for one device category or port.
    /// </summary>
    [Serializable]
    public class AgentStatusEntry
    {
        public string ComputerName { get; set; }

        /// <summary>
        /// OLE date of the message.
        /// </summary>
        public double MessageTimeStamp { get; set; }

        public int AllowedCount { get; set; }

        public int BlockedCount { get; set; }

        /// <summary>
        /// The device category or the port (see IsCategoryId).
        /// </summary>
        public int CategoryPortId { get; set; }

        /// <summary>
        /// 1 when CategoryPortId is a device category, 0 when it is a port.
        /// </summary>
        public int IsCategoryId { get; set; }
    }

    /// <summary>
    /// An agent's log event (protocol "InsertAgentLogs", a List of them).
    /// </summary>
    [Serializable]
    public class AgentLogsEntry
    {
    }

    /// <summary>
    /// The state of an agent on the agents' status page.
    /// </summary>
    public enum AgentState
    {
    }

    /// <summary>
    /// An agent's report of an invalid licence (protocol "InvalidLicense").
    /// </summary>
    [Serializable]
    public class InvalidLicense
    {
        public string ComputerGuid { get; set; }
    }

    /// <summary>
    /// The notifications of the heart-beat checks.
    /// </summary>
    public static class NotifyMsgs
    {
        /// <summary>
        /// Why a heart-beat check failed.
        /// </summary>
        public enum ErrorMessage
        {
        }
    }
}
