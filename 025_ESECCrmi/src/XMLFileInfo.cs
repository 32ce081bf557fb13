namespace ESECCrmi
{
    /// <summary>
    /// One settings file of <see cref="ESECSettings_600"/>: its name relative to the data folder
    /// ('/' between folders) and its XML text.
    /// </summary>
    public class XMLFileInfo
    {
        public XMLFileInfo(string relativeName, string xmlData)
        {
            RelativeName = relativeName;
            XmlData = xmlData;
        }

        public string RelativeName { get; private set; }

        public string XmlData { get; set; }
    }
}
