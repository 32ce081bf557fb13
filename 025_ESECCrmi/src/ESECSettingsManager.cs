using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

using LandetroLogging;

namespace ESECCrmi
{
    /// <summary>
    /// Import and export of the configuration. The settings are the settings files of a data folder
    /// (<see cref="ESECSettings_600"/>); each file belongs to a group of <see cref="SettingFilters"/>.
    /// An export file is one XML document holding the selected files:
    /// &lt;ESECSettings version="600"&gt;&lt;File name="toolcfg_dbconfig.xml"&gt;&lt;Settings&gt;...&lt;/File&gt;...
    /// The protection policies are split further: the top-level nodes of a policy belong to the file
    /// control, the logging and alerting or the security settings group. An imported policy whose
    /// name exists already is overwritten, kept or merged as <see cref="SetPolicyActions"/> says
    /// (kept when no action was given); its computers and references follow the existing policy.
    /// </summary>
    public class ESECSettingsManager
    {
        #region Constants

        /// <summary>
        /// The database settings file.
        /// </summary>
        public const string DBCONFIG_XML = "toolcfg_dbconfig.xml";

        private const string PoliciesXml = "toolcfg_policies.xml";
        private const string PoliciesFolder = "Policies";
        private const string PolicyTag = "Policy";
        private const string PolicyGuidKey = "policyGUID";
        private const string PolicyNameKey = "policyName";

        private const string ExportRootTag = "ESECSettings";
        private const string ExportFileTag = "File";
        private const string VersionKey = "version";
        private const string NameKey = "name";

        /// <summary>
        /// The groups that select the protection policies.
        /// </summary>
        private const SettingFilters PolicyGroups = SettingFilters.DESCR_POLICIES |
            SettingFilters.DESCR_SECURITYSETTING |
            SettingFilters.DESCR_FILECONTROL |
            SettingFilters.DESCR_ALERTEVENTLOG;

        private const SettingFilters VersionFlags = SettingFilters.FILTER_VERSION_INFO | SettingFilters.FILTER_ADVANVERSION_INFO;

        /// <summary>
        /// The settings files of the data folder (besides the policies) and their groups.
        /// </summary>
        private static readonly KeyValuePair<string, SettingFilters>[] SettingsFiles =
        {
            new KeyValuePair<string, SettingFilters>("computers.xml", SettingFilters.DESCR_COMPUTERS),
            new KeyValuePair<string, SettingFilters>("computerGroups.xml", SettingFilters.DESCR_COMPUTERS),
            new KeyValuePair<string, SettingFilters>(PoliciesXml, PolicyGroups),
            new KeyValuePair<string, SettingFilters>("devices.xml", SettingFilters.DESCR_SECURITYSETTING),
            new KeyValuePair<string, SettingFilters>("toolcfg_knownFileTypes.xml", SettingFilters.DESCR_FILECONTROL),
            new KeyValuePair<string, SettingFilters>("Templates.xml", SettingFilters.DESCR_FILECONTROL),
            new KeyValuePair<string, SettingFilters>("toolcfg_alerting.xml", SettingFilters.DESCR_ADVANCEDOPTIONS),
            new KeyValuePair<string, SettingFilters>("toolcfg_users.xml", SettingFilters.DESCR_ADVANCEDOPTIONS),
            new KeyValuePair<string, SettingFilters>("toolcfg_groups.xml", SettingFilters.DESCR_ADVANCEDOPTIONS),
            new KeyValuePair<string, SettingFilters>(DBCONFIG_XML, SettingFilters.DESCR_DATABASE),
            new KeyValuePair<string, SettingFilters>("toolcfg_customMessages.xml", SettingFilters.DESCR_MESSAGES),
            new KeyValuePair<string, SettingFilters>("toolcfg_advancedSettings.xml", SettingFilters.DESCR_ADVANCEDSETTINGS),
            new KeyValuePair<string, SettingFilters>("toolcfg_generalSettings.xml", SettingFilters.DESCR_ADVANCEDSETTINGS),
            new KeyValuePair<string, SettingFilters>("toolcfg_loggingSettings.xml", SettingFilters.DESCR_ADVANCEDSETTINGS),
            new KeyValuePair<string, SettingFilters>("toolcfg_autoProtect.xml", SettingFilters.DESCR_AUTODISCOVERY),
            new KeyValuePair<string, SettingFilters>("toolcfg_scanConfiguration.xml", SettingFilters.DESCR_AUTODISCOVERY),
            new KeyValuePair<string, SettingFilters>("toolcfg_StoredDomains.xml", SettingFilters.DESCR_AUTODISCOVERY),
            new KeyValuePair<string, SettingFilters>("toolcfg_queryFilter.xml", SettingFilters.DESCR_QUERIES),
            new KeyValuePair<string, SettingFilters>("toolcfg_licensing.xml", SettingFilters.DESCR_LICENSE)
        };

        /// <summary>
        /// The top-level policy nodes of file control; logging and alerting are Logger and Alerting, the rest are security settings.
        /// </summary>
        private static readonly string[] FileControlNodes = { "FileOptions", "FileFilter", "FileUsers", "ContentBlocking", "ContentBlockingUsers" };
        private static readonly string[] AlertEventLogNodes = { "Logger", "Alerting" };

        /// <summary>
        /// Attributes that identify a child node when policies are merged.
        /// </summary>
        private static readonly string[] KeyAttributes = { "sid", "id", "guid", "serial", "name" };

        #endregion

        #region Private Members

        private List<PolicyChoices> policyActions = new List<PolicyChoices>();

        #endregion

        #region Load

        /// <summary>
        /// Reads the settings files of a data folder.
        /// </summary>
        /// <returns>The settings, or null when the folder cannot be read.</returns>
        public ESECSettingsBase LoadSettingsFromDataFolder(string dataFolder)
        {
            try
            {
                if (String.IsNullOrEmpty(dataFolder) || !Directory.Exists(dataFolder))
                {
                    LANDETROLog.LogError("The data folder {0} does not exist", dataFolder);
                    return null;
                }

                ESECSettings_600 settings = new ESECSettings_600();
                foreach (KeyValuePair<string, SettingFilters> settingsFile in SettingsFiles)
                {
                    string file = SettingsFile.ResolvePath(Path.Combine(dataFolder, settingsFile.Key));
                    if (File.Exists(file))
                        settings.XmlFiles.Add(new XMLFileInfo(settingsFile.Key, ReadXml(file)));
                }

                string policiesFolder = FindFolder(dataFolder, PoliciesFolder);
                if (policiesFolder != null)
                {
                    foreach (string file in Directory.GetFiles(policiesFolder, "*.xml"))
                        settings.XmlFiles.Add(new XMLFileInfo(PoliciesFolder + "/" + Path.GetFileName(file), ReadXml(file)));
                }

                LANDETROLog.LogInfo("Loaded {0} settings files from {1}", settings.XmlFiles.Count, dataFolder);
                return settings;
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Failed to load the settings of {0}: {1}", dataFolder, ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Reads an export file.
        /// </summary>
        /// <returns>The settings, or null when the file is not an export file of a known version.</returns>
        public ESECSettingsBase LoadSettingsFromFile(string fileName)
        {
            try
            {
                XmlDocument export = new XmlDocument();
                export.Load(fileName);

                XmlElement root = export.DocumentElement;
                if (root.Name != ExportRootTag || root.GetAttribute(VersionKey) != ESECSettings_600.VERSION)
                {
                    LANDETROLog.LogError("{0} is not a settings file of version {1}", fileName, ESECSettings_600.VERSION);
                    return null;
                }

                ESECSettings_600 settings = new ESECSettings_600();
                foreach (XmlElement file in StoreXml.Children(root, ExportFileTag))
                {
                    XmlElement data = FirstElement(file);
                    if (data != null && file.GetAttribute(NameKey).Length > 0)
                        settings.XmlFiles.Add(new XMLFileInfo(file.GetAttribute(NameKey), data.OuterXml));
                }
                return settings;
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Failed to load the settings file {0}: {1}", fileName, ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Brings settings to the current version (6.0.0 is the only one).
        /// </summary>
        /// <returns>The settings, or null for an unknown version.</returns>
        public ESECSettingsBase ConvertSettings(ESECSettingsBase settings)
        {
            ESECSettings_600 settings600 = settings as ESECSettings_600;
            if (settings600 == null)
                LANDETROLog.LogError("Settings of version {0} cannot be converted", settings == null ? "" : settings.Version);
            return settings600;
        }

        /// <summary>
        /// The groups the settings hold.
        /// </summary>
        /// <returns>The groups with the version flags, SELECT_ALL_CONTENT when all are there,
        /// FILTER_NOCONTENT_INFO when none is, FILTER_ERROR_AFTERLOADING without settings.</returns>
        public SettingFilters GetAvailableSettings(ESECSettingsBase settings)
        {
            ESECSettings_600 settings600 = settings as ESECSettings_600;
            if (settings600 == null)
                return SettingFilters.FILTER_ERROR_AFTERLOADING;

            SettingFilters available = SettingFilters.SETTING_CONTENT_NONE;
            foreach (XMLFileInfo file in settings600.XmlFiles)
            {
                if (IsPolicyFile(file.RelativeName))
                {
                    // a policy offers the groups of the nodes it holds
                    available |= SettingFilters.DESCR_POLICIES;
                    foreach (XmlNode node in LoadXml(file.XmlData).DocumentElement.ChildNodes)
                    {
                        if (node is XmlElement)
                            available |= PolicyNodeGroup(node.Name);
                    }
                }
                else if (file.RelativeName != PoliciesXml)
                {
                    available |= FileGroup(file.RelativeName);
                }
            }

            if (available == SettingFilters.SETTING_CONTENT_NONE)
                return SettingFilters.FILTER_NOCONTENT_INFO;
            return available | VersionFlags;
        }

        #endregion

        #region Save

        /// <summary>
        /// Writes the selected settings files into an export file.
        /// </summary>
        public bool SaveSettingsToFile(string fileName, ESECSettingsBase settings, SettingFilters filters)
        {
            ESECSettings_600 settings600 = settings as ESECSettings_600;
            if (settings600 == null)
                return false;

            try
            {
                XmlDocument export = new XmlDocument();
                XmlElement root = export.CreateElement(ExportRootTag);
                root.SetAttribute(VersionKey, settings600.Version);
                export.AppendChild(root);

                foreach (XMLFileInfo file in settings600.XmlFiles)
                {
                    if (!IsSelected(FileGroup(file.RelativeName), filters))
                        continue;

                    XmlDocument data = LoadXml(file.XmlData);
                    if (IsPolicyFile(file.RelativeName))
                    {
                        // only the nodes of the selected groups go with a policy
                        foreach (XmlElement node in ChildElements(data.DocumentElement))
                        {
                            if (!IsSelected(PolicyNodeGroup(node.Name), filters))
                                data.DocumentElement.RemoveChild(node);
                        }
                    }

                    XmlElement fileElement = export.CreateElement(ExportFileTag);
                    fileElement.SetAttribute(NameKey, file.RelativeName);
                    fileElement.AppendChild(export.ImportNode(data.DocumentElement, true));
                    root.AppendChild(fileElement);
                }

                WriteXml(export, fileName);
                LANDETROLog.LogInfo("Settings exported to {0}", fileName);
                return true;
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Failed to export the settings to {0}: {1}", fileName, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes the selected settings into a data folder.
        /// </summary>
        /// <param name="errorDetails">What was left out because of the licence.</param>
        public bool SaveSettingsToDataFolder(string dataFolder, ESECSettingsBase settings, SettingFilters filters, out ErrorDetails errorDetails)
        {
            errorDetails = new ErrorDetails();
            ESECSettings_600 settings600 = settings as ESECSettings_600;
            if (settings600 == null)
                return false;

            try
            {
                // imported policy guid -> the guid of that policy in the data folder
                Dictionary<string, string> policyGuids = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

                if (IsSelected(PolicyGroups, filters))
                    ImportPolicies(dataFolder, settings600, filters, policyGuids);

                foreach (XMLFileInfo file in settings600.XmlFiles)
                {
                    if (file.RelativeName == PoliciesXml || IsPolicyFile(file.RelativeName) || !IsSelected(FileGroup(file.RelativeName), filters))
                        continue;

                    XmlDocument data = LoadXml(file.XmlData);
                    ReplacePolicyGuids(data.DocumentElement, policyGuids);
                    WriteXml(data, DataFile(dataFolder, file.RelativeName));
                }

                LANDETROLog.LogInfo("Settings imported into {0}", dataFolder);
                return true;
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Failed to import the settings into {0}: {1}", dataFolder, ex.Message);
                return false;
            }
        }

        #endregion

        #region Policy Conflicts

        /// <summary>
        /// The imported policies whose names exist already in the data folder.
        /// </summary>
        public List<PolicyChoices> GetPolicyActions(ESECSettingsBase settings, string dataFolder)
        {
            List<PolicyChoices> choices = new List<PolicyChoices>();
            ESECSettings_600 settings600 = settings as ESECSettings_600;
            XMLFileInfo importedList = settings600 == null ? null : FindFile(settings600, PoliciesXml);
            if (importedList == null)
                return choices;

            XmlDocument existing = LoadDataFile(dataFolder, PoliciesXml, "Policies");
            foreach (XmlElement policy in StoreXml.Children(LoadXml(importedList.XmlData).DocumentElement, PolicyTag))
            {
                string name = StoreXml.GetAttribute(policy, PolicyNameKey);
                if (FindPolicy(existing, PolicyNameKey, name) != null)
                    choices.Add(new PolicyChoices(name));
            }
            return choices;
        }

        /// <summary>
        /// What the next import does with each conflicting policy.
        /// </summary>
        public void SetPolicyActions(List<PolicyChoices> policyChoices)
        {
            this.policyActions = policyChoices ?? new List<PolicyChoices>();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Adds the new policies and overwrites, keeps or merges the existing ones.
        /// </summary>
        private void ImportPolicies(string dataFolder, ESECSettings_600 settings, SettingFilters filters, Dictionary<string, string> policyGuids)
        {
            XMLFileInfo importedList = FindFile(settings, PoliciesXml);
            if (importedList == null)
                return;

            XmlDocument existing = LoadDataFile(dataFolder, PoliciesXml, "Policies");
            foreach (XmlElement policy in StoreXml.Children(LoadXml(importedList.XmlData).DocumentElement, PolicyTag))
            {
                string name = StoreXml.GetAttribute(policy, PolicyNameKey);
                string guid = StoreXml.GetAttribute(policy, PolicyGuidKey);
                XMLFileInfo policyFile = FindFile(settings, PolicyFileName(guid));
                XmlDocument imported = policyFile == null ? null : LoadXml(policyFile.XmlData);

                XmlElement current = FindPolicy(existing, PolicyNameKey, name);
                if (current == null)
                {
                    // a new policy keeps its guid unless another policy has it
                    string newGuid = guid;
                    if (String.IsNullOrEmpty(newGuid) || FindPolicy(existing, PolicyGuidKey, newGuid) != null)
                        newGuid = Guid.NewGuid().ToString();
                    policyGuids[guid] = newGuid;

                    XmlElement added = (XmlElement)existing.ImportNode(policy, true);
                    StoreXml.SetAttribute(added, PolicyGuidKey, newGuid);
                    existing.DocumentElement.AppendChild(added);

                    if (imported != null)
                    {
                        // the nodes of the groups not imported start empty
                        foreach (XmlElement node in ChildElements(imported.DocumentElement))
                        {
                            if (!IsSelected(PolicyNodeGroup(node.Name), filters))
                                node.RemoveAll();
                        }
                        StoreXml.SetAttribute(imported.DocumentElement, "guid", newGuid);
                        WriteXml(imported, DataFile(dataFolder, PolicyFileName(newGuid)));
                    }
                    LANDETROLog.LogInfo("Policy {0} added", name);
                    continue;
                }

                string existingGuid = StoreXml.GetAttribute(current, PolicyGuidKey);
                policyGuids[guid] = existingGuid;

                Action action = PolicyAction(name);
                LANDETROLog.LogInfo("Policy {0} exists: {1}", name, action);
                if (action == Action.ACTION_KEEPEXISTING || imported == null)
                    continue;

                XmlDocument target = LoadDataFile(dataFolder, PolicyFileName(existingGuid), "PolicySettings");
                StoreXml.SetAttribute(target.DocumentElement, "guid", existingGuid);
                foreach (XmlElement node in ChildElements(imported.DocumentElement))
                {
                    if (!IsSelected(PolicyNodeGroup(node.Name), filters))
                        continue;

                    XmlElement old = FindChild(target.DocumentElement, node.Name);
                    XmlElement copy = (XmlElement)target.ImportNode(node, true);
                    if (old == null)
                        target.DocumentElement.AppendChild(copy);
                    else if (action == Action.ACTION_OVERWRITE)
                        target.DocumentElement.ReplaceChild(copy, old);
                    else
                        MergeNode(old, copy);
                }
                WriteXml(target, DataFile(dataFolder, PolicyFileName(existingGuid)));
            }

            WriteXml(existing, DataFile(dataFolder, PoliciesXml));
        }

        /// <summary>
        /// Adds the children of an imported node that the existing node lacks; the existing ones and its attributes stay.
        /// </summary>
        private static void MergeNode(XmlElement existing, XmlElement imported)
        {
            List<string> keys = new List<string>();
            foreach (XmlElement child in ChildElements(existing))
                keys.Add(NodeKey(child));
            foreach (XmlElement child in ChildElements(imported))
            {
                if (!keys.Contains(NodeKey(child)))
                    existing.AppendChild(child);
            }
        }

        /// <summary>
        /// What identifies a child node: its name and its first key attribute, else its whole XML.
        /// </summary>
        private static string NodeKey(XmlElement node)
        {
            foreach (string attribute in KeyAttributes)
            {
                if (StoreXml.HasAttribute(node, attribute))
                    return node.Name + "/" + attribute + "=" + StoreXml.GetAttribute(node, attribute).ToLowerInvariant();
            }
            return node.OuterXml;
        }

        /// <summary>
        /// The action chosen for a conflicting policy; kept when none was given.
        /// </summary>
        private Action PolicyAction(string policyName)
        {
            PolicyChoices choice = policyActions.Find(c => String.Equals(c.PolicyName, policyName, StringComparison.OrdinalIgnoreCase));
            return choice == null ? Action.ACTION_KEEPEXISTING : choice.Action;
        }

        /// <summary>
        /// Points the references to imported policies (computers, default policy) at their guids in the data folder.
        /// </summary>
        private static void ReplacePolicyGuids(XmlElement element, Dictionary<string, string> policyGuids)
        {
            if (policyGuids.Count == 0)
                return;
            foreach (XmlAttribute attribute in element.Attributes)
            {
                string guid;
                if (policyGuids.TryGetValue(attribute.Value, out guid))
                    attribute.Value = guid;
            }
            foreach (XmlNode node in element.ChildNodes)
            {
                string guid;
                if (node is XmlElement)
                    ReplacePolicyGuids((XmlElement)node, policyGuids);
                else if (node is XmlText && policyGuids.TryGetValue(node.Value.Trim(), out guid))
                    node.Value = guid;
            }
        }

        private static bool IsSelected(SettingFilters group, SettingFilters filters)
        {
            return filters == SettingFilters.SELECT_ALL_CONTENT || (group & filters & ~VersionFlags) != 0;
        }

        private static SettingFilters FileGroup(string relativeName)
        {
            if (IsPolicyFile(relativeName))
                return PolicyGroups;
            foreach (KeyValuePair<string, SettingFilters> settingsFile in SettingsFiles)
            {
                if (String.Equals(settingsFile.Key, relativeName, StringComparison.OrdinalIgnoreCase))
                    return settingsFile.Value;
            }
            return SettingFilters.SETTING_CONTENT_NONE;
        }

        private static SettingFilters PolicyNodeGroup(string nodeName)
        {
            if (Array.Exists(FileControlNodes, n => String.Equals(n, nodeName, StringComparison.OrdinalIgnoreCase)))
                return SettingFilters.DESCR_FILECONTROL;
            if (Array.Exists(AlertEventLogNodes, n => String.Equals(n, nodeName, StringComparison.OrdinalIgnoreCase)))
                return SettingFilters.DESCR_ALERTEVENTLOG;
            return SettingFilters.DESCR_SECURITYSETTING;
        }

        private static bool IsPolicyFile(string relativeName)
        {
            return relativeName.StartsWith(PoliciesFolder + "/", StringComparison.OrdinalIgnoreCase);
        }

        private static string PolicyFileName(string policyGuid)
        {
            return PoliciesFolder + "/" + (policyGuid ?? String.Empty).Replace("-", "") + ".xml";
        }

        private static XMLFileInfo FindFile(ESECSettings_600 settings, string relativeName)
        {
            return settings.XmlFiles.Find(f => String.Equals(f.RelativeName, relativeName, StringComparison.OrdinalIgnoreCase));
        }

        private static XmlElement FindPolicy(XmlDocument policies, string key, string value)
        {
            if (String.IsNullOrEmpty(value))
                return null;
            return StoreXml.Children(policies.DocumentElement, PolicyTag).Find(
                p => String.Equals(StoreXml.GetAttribute(p, key), value, StringComparison.OrdinalIgnoreCase));
        }

        private static XmlElement FindChild(XmlElement parent, string name)
        {
            List<XmlElement> children = StoreXml.Children(parent, name);
            return children.Count > 0 ? children[0] : null;
        }

        private static XmlElement FirstElement(XmlNode parent)
        {
            foreach (XmlNode node in parent.ChildNodes)
            {
                if (node is XmlElement)
                    return (XmlElement)node;
            }
            return null;
        }

        private static List<XmlElement> ChildElements(XmlNode parent)
        {
            List<XmlElement> children = new List<XmlElement>();
            foreach (XmlNode node in parent.ChildNodes)
            {
                if (node is XmlElement)
                    children.Add((XmlElement)node);
            }
            return children;
        }

        /// <summary>
        /// A sub-folder whose name matches ignoring case, null when there is none.
        /// </summary>
        private static string FindFolder(string folder, string name)
        {
            foreach (string subFolder in Directory.GetDirectories(folder))
            {
                if (String.Equals(Path.GetFileName(subFolder), name, StringComparison.OrdinalIgnoreCase))
                    return subFolder;
            }
            return null;
        }

        /// <summary>
        /// The full path of a file of a data folder (an existing file whose name matches ignoring case).
        /// </summary>
        private static string DataFile(string dataFolder, string relativeName)
        {
            string path = dataFolder;
            string[] parts = relativeName.Split('/');
            for (int i = 0; i < parts.Length - 1; i++)
                path = FindFolder(path, parts[i]) ?? Path.Combine(path, parts[i]);
            return SettingsFile.ResolvePath(Path.Combine(path, parts[parts.Length - 1]));
        }

        /// <summary>
        /// A file of a data folder, or an empty document with the root when there is none.
        /// </summary>
        private static XmlDocument LoadDataFile(string dataFolder, string relativeName, string rootName)
        {
            XmlDocument document = new XmlDocument();
            string file = Directory.Exists(dataFolder) ? DataFile(dataFolder, relativeName) : null;
            if (file != null && File.Exists(file))
                document.Load(file);
            if (document.DocumentElement == null)
                document.AppendChild(document.CreateElement(rootName));
            return document;
        }

        /// <summary>
        /// The XML of a settings file (read and checked).
        /// </summary>
        private static string ReadXml(string file)
        {
            XmlDocument document = new XmlDocument();
            document.Load(file);
            return document.DocumentElement.OuterXml;
        }

        private static XmlDocument LoadXml(string xml)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            return document;
        }

        /// <summary>
        /// Writes a document in place, indented, creating its folder.
        /// </summary>
        private static void WriteXml(XmlDocument document, string file)
        {
            string folder = Path.GetDirectoryName(file);
            if (!String.IsNullOrEmpty(folder) && !Directory.Exists(folder))
                Directory.CreateDirectory(folder);

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.Encoding = new UTF8Encoding(false);
            using (FileStream stream = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.Read))
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                if (document.FirstChild is XmlDeclaration)
                    document.RemoveChild(document.FirstChild);
                document.Save(writer);
            }
        }

        #endregion
    }
}
