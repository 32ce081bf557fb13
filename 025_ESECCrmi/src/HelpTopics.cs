using System;
using System.IO;

namespace ESECCrmi
{
    /// <summary>
    /// Help file names and topic ids (HelpFile, GSGHelpFile, ComputersTopicId, LogsBrowserTopicId,
    /// ProtectionPoliciesTopicId, QSTopicId): helptopics.xml beside crmiini.xml, read only.
    /// </summary>
    public class HelpTopics : SettingsFile
    {
        public HelpTopics() : base(Path.Combine(CRMIIni.HomePath, "helptopics.xml"), "HelpTopics")
        {
        }
    }
}
