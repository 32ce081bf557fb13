#region Using Directives

using System;

#endregion

namespace ESECCrmi
{
    /// <summary>one installed update, as the update tool records it in the update history</summary>
    public class UpdateHistoryEntry
    {
        #region Properties

        public string Name { get; set; }

        public string PatchNumber { get; set; }

        public string Description { get; set; }

        public DateTime DateReleased { get; set; }

        public DateTime DateInstalled { get; set; }

        /// <summary>whether the console has told the user about it</summary>
        public bool Notified { get; set; }

        #endregion
    }
}
