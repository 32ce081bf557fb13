using System;

namespace ESECCrmi
{
    /// <summary>
    /// One installed update, as the update tool records it in the update history.
    /// </summary>
    public class UpdateHistoryEntry
    {
        #region Properties

        public string Name { get; set; }

        public string PatchNumber { get; set; }

        public string Description { get; set; }

        public DateTime DateReleased { get; set; }

        public DateTime DateInstalled { get; set; }

        /// <summary>
        /// Whether the console has told the user about it.
        /// </summary>
        public bool Notified { get; set; }

        #endregion
    }
}
