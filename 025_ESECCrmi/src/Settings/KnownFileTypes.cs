using System;
using System.Xml;

namespace ESECCrmi.Settings
{
    /// <summary>
    /// The file types the file filters offer (toolcfg_knownFileTypes.xml): one &lt;FileType&gt; element
    /// each with id (the extension) and types (its extensions, separated by commas or spaces).
    /// </summary>
    public class KnownFileTypes : SettingsFile
    {
        #region Private Members

        private XmlElement currentFileType;

        #endregion

        public KnownFileTypes() : base("toolcfg_knownFileTypes.xml")
        {
        }

        #region Public Methods

        public int FileTypeNodesCount()
        {
            int count = 0;
            for (XmlElement element = FindChild(document.DocumentElement, "FileType"); element != null; element = FindNextSibling(element))
                count++;
            return count;
        }

        public bool MoveFirstFileType()
        {
            currentFileType = FindChild(document.DocumentElement, "FileType");
            return currentFileType != null;
        }

        public bool MoveNextFileType()
        {
            currentFileType = FindNextSibling(currentFileType);
            return currentFileType != null;
        }

        /// <summary>
        /// A property of the current file type (id, types), "" when missing.
        /// </summary>
        public string GetFileTypeProperty(string key)
        {
            return GetChildText(currentFileType, key);
        }

        #endregion
    }
}
