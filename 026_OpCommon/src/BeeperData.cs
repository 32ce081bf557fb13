#region Using Directives

using System;

#endregion

namespace OpCommon
{
    /// <summary>an agent's heart-beat (protocol "BeeperEvent")</summary>
    [Serializable]
    public class BeeperData
    {
        public string ComputerGUID { get; set; }

        public string ComputerName { get; set; }

        /// <summary>guid of the policy the agent runs</summary>
        public string PolicyGUID { get; set; }

        /// <summary>checksum of the policy file the agent runs</summary>
        public string PolicyCheckSum { get; set; }

        /// <summary>OLE date at which the beep arrived</summary>
        public double LastUpdateTime { get; set; }
    }
}
