using System.Collections.Generic;

namespace ESECCrmi
{
    /// <summary>
    /// The settings of version 6.0.0: the settings files of a data folder, by their name relative
    /// to it.
    /// </summary>
    public class ESECSettings_600 : ESECSettingsBase
    {
        public const string VERSION = "600";

        private readonly List<XMLFileInfo> xmlFiles = new List<XMLFileInfo>();

        public override string Version
        {
            get { return VERSION; }
        }

        /// <summary>
        /// The settings files.
        /// </summary>
        public List<XMLFileInfo> XmlFiles
        {
            get { return xmlFiles; }
        }
    }
}
