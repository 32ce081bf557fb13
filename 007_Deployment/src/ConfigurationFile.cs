using System;
using System.Collections.Generic;
using System.IO;

namespace Deployment
{
    public struct ConfigurationFile
    {
        public string Name;
        public string Path;
        public string RemoteName;

        public ConfigurationFile(string name, string path, string remoteName)
        {
            Name = name;
            Path = path;
            RemoteName = remoteName;
        }

        /// <summary>
        /// Throws if any of the files is missing, so callers get either all six files or none.
        /// </summary>
        public static List<ConfigurationFile> BuildCofingurationFilesList(string policyId)
        {
            List<ConfigurationFile> cfgFilesList = new List<ConfigurationFile>();
            // The policy file name is the policy GUID with its hyphens removed. Every machine
            // receives it under the name "policysettings.xml".
            cfgFilesList.Add(new ConfigurationFile("PolicySettings", CommonInfo.PoliciesFolderPath + "\\" + policyId.Replace("-", "") + ".xml", "policysettings.xml"));
            cfgFilesList.Add(new ConfigurationFile("AdvancedSettings", CommonInfo.DataFolderPath + "\\toolcfg_advancedSettings.xml", "toolcfg_advancedSettings.xml"));
            cfgFilesList.Add(new ConfigurationFile("CustomMessages", CommonInfo.DataFolderPath + "\\toolcfg_customMessages.xml", "toolcfg_customMessages.xml"));
            cfgFilesList.Add(new ConfigurationFile("GeneralSettings", CommonInfo.DataFolderPath + "\\toolcfg_generalSettings.xml", "toolcfg_generalSettings.xml"));
            cfgFilesList.Add(new ConfigurationFile("Licensing", CommonInfo.DataFolderPath + "\\toolcfg_licensing.xml", "toolcfg_licensing.xml"));
            cfgFilesList.Add(new ConfigurationFile("LoggingSettings", CommonInfo.DataFolderPath + "\\toolcfg_loggingSettings.xml", "toolcfg_loggingSettings.xml"));
            // The check runs only after the whole list is built. The exception message names the
            // first missing path.
            foreach (ConfigurationFile file in cfgFilesList)
            {
                if (!File.Exists(file.Path))
                {
                    throw new Exception("Path not found! " + file.Path);
                }
            }
            return cfgFilesList;
        }
    }
}
