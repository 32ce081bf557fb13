using System;

namespace OpCommon
{
    /// <summary>
    /// An agent's heart-beat (protocol "BeeperEvent").
    /// </summary>
    [Serializable]
    public class BeeperData
    {
        public string ComputerGUID { get; set; }

        public string ComputerName { get; set; }

        /// <summary>
        /// Guid of the policy the agent runs.
        /// </summary>
        public string PolicyGUID { get; set; }

        /// <summary>
        /// Checksum of the policy file the agent runs.
        /// </summary>
        public string PolicyCheckSum { get; set; }

        /// <summary>
        /// OLE date at which the beep arrived.
        /// </summary>
        public double LastUpdateTime { get; set; }
    }
}
