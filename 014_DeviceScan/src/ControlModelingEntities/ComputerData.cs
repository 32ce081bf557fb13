using System;

namespace ControlModelingEntities
{
    /// <summary>
    /// A computer picked in the directory object picker (ObjectPickerUtilities.BrowseForComputers).
    /// </summary>
    public class ComputerData
    {
        private string computerName;

        public string ComputerName
        {
            get { return computerName; }
            set { computerName = value; }
        }
    }
}
