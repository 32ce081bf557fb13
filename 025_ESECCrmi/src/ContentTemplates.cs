using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using LandetroLogging;

namespace ESECCrmi
{
    /// <summary>
    /// The library of content templates (Templates.xml in the data folder). Policies name the
    /// templates they use by Id; Load and Save read and write the library, Templates is changed in
    /// place (it is bound to the grid of the content awareness page).
    /// </summary>
    public static class ContentTemplates
    {
        #region Nested Types

        /// <summary>
        /// How a template's Value matches content.
        /// </summary>
        public enum TemplateType
        {
            /// <summary>
            /// Value is a regular expression.
            /// </summary>
            RegularExpression,
            /// <summary>
            /// Value names a dictionary file in Config.DictionariesFolder.
            /// </summary>
            Dictionary
        }

        /// <summary>
        /// A content template.
        /// </summary>
        [Serializable]
        public class Template
        {
            public Guid Id { get; set; }

            public string Name { get; set; }

            public string Description { get; set; }

            public TemplateType Type { get; set; }

            public string Value { get; set; }

            /// <summary>
            /// The name, as lists and combo boxes show the template.
            /// </summary>
            public override string ToString()
            {
                return Name;
            }

            /// <summary>
            /// Takes the values of an edited copy of this template.
            /// </summary>
            public void Merge(Template template)
            {
                if (template == null || ReferenceEquals(template, this))
                    return;
                Name = template.Name;
                Description = template.Description;
                Type = template.Type;
                Value = template.Value;
            }
        }

        #endregion

        #region Private Members

        private const string TemplatesFile = "Templates.xml";

        private static readonly List<Template> templates = new List<Template>();

        #endregion

        #region Properties

        /// <summary>
        /// The templates of the library.
        /// </summary>
        public static List<Template> Templates
        {
            get { return templates; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Reads the library into Templates.
        /// </summary>
        public static void Load()
        {
            lock (templates)
            {
                templates.Clear();
                string file = FilePath();
                if (!File.Exists(file))
                    return;
                try
                {
                    XmlDocument document = new XmlDocument();
                    document.Load(file);
                    foreach (XmlElement element in StoreXml.Children(document.DocumentElement, "Template"))
                    {
                        Template template = new Template();
                        Guid id;
                        if (!Guid.TryParse(StoreXml.GetAttribute(element, "id"), out id))
                            continue;
                        template.Id = id;
                        template.Name = StoreXml.GetAttribute(element, "name");
                        template.Description = StoreXml.GetAttribute(element, "description");
                        template.Type = StoreXml.GetAttribute(element, "type") == TemplateType.Dictionary.ToString()
                            ? TemplateType.Dictionary : TemplateType.RegularExpression;
                        template.Value = StoreXml.GetAttribute(element, "value");
                        templates.Add(template);
                    }
                }
                catch (Exception ex)
                {
                    LANDETROLog.LogError("Failed to read {0}: {1}", file, ex.Message);
                }
            }
        }

        /// <summary>
        /// Writes Templates to the library.
        /// </summary>
        public static void Save()
        {
            lock (templates)
            {
                XmlDocument document = new XmlDocument();
                XmlElement root = document.CreateElement("Templates");
                document.AppendChild(root);
                foreach (Template template in templates)
                {
                    XmlElement element = document.CreateElement("Template");
                    element.SetAttribute("id", template.Id.ToString());
                    element.SetAttribute("name", template.Name ?? String.Empty);
                    element.SetAttribute("description", template.Description ?? String.Empty);
                    element.SetAttribute("type", template.Type.ToString());
                    element.SetAttribute("value", template.Value ?? String.Empty);
                    root.AppendChild(element);
                }
                string file = FilePath();
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                document.Save(file);
            }
        }

        #endregion

        #region Private Methods

        private static string FilePath()
        {
            return SettingsFile.ResolvePath(Path.Combine(CRMIIni.DataDir, TemplatesFile));
        }

        #endregion
    }
}
