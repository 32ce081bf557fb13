using System;
using System.Collections.Generic;

namespace UpdateTool.Models
{
    /// <summary>
    /// Updater resume info.
    /// </summary>
    [Serializable]
    public class UpdaterResumeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdaterResumeInfo"/> class.
        /// </summary>
        public UpdaterResumeInfo()
        {
            // Created here because the setter is private, so callers add to this list instead of
            // replacing it.
            this.Updates = new List<Update>();
        }

        /// <summary>
        /// Gets the available update list.
        /// </summary>
        public List<Update> Updates { get; private set; }

        /// <summary>
        /// Position in Updates at which a resumed run continues.
        /// </summary>
        public Int32 ResumeIndex { get; set; }

        /// <summary>
        /// Gets or sets the value to indicate whether the updater stoped SSM or CM prior to copying files.
        /// </summary>
        public Int32 StoppedModules { get; set; }
    }
}
