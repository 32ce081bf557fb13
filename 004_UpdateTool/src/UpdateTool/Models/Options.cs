using System;

namespace UpdateTool.Models
{
    /// <summary>
    /// Bean to hold set of user selected options.
    /// </summary>
    public class Options
    {
        /// <summary>
        /// Gets or sets a value indicating whether ui is requested.
        /// </summary>
        public Boolean NoUI { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the tool should return its status from last run.
        /// </summary>
        public Boolean Resume { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the tool should automatically resume or not.
        /// </summary>
        public Boolean AutoCheck { get; set; }
    }
}
