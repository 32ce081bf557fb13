using System;
using System.Globalization;
using System.IO;

namespace ESECCrmi
{
    /// <summary>
    /// Localised string tables: strings/&lt;LanguageID&gt;/&lt;module&gt;.xml beside crmiini.xml, one
    /// Configuration section named after the module holding the IDS_… texts; a language without a
    /// table falls back to 1033 (English).
    /// </summary>
    public class ModuleStrings
    {
        #region Private Members

        private const string DefaultLanguageID = "1033";

        private StringTable table;

        #endregion

        #region Public Methods

        /// <summary>
        /// Selects the module whose strings are read.
        /// </summary>
        public void SetModule(string module)
        {
            string languageID = new CRMIIni().GetProperty("LanguageID");
            string fileName = GetTablePath(languageID, module);
            if (!File.Exists(SettingsFile.ResolvePath(fileName)))
                fileName = GetTablePath(DefaultLanguageID, module);
            table = new StringTable(fileName, module);
        }

        /// <summary>
        /// The text of a string id of the current module, "" when missing.
        /// </summary>
        public string GetString(string id)
        {
            return table == null ? String.Empty : table.GetText(id);
        }

        /// <summary>
        /// The text of a string id with its {n} placeholders filled with the arguments.
        /// </summary>
        public string GetFormatedString(string id, params object[] args)
        {
            return String.Format(CultureInfo.CurrentCulture, GetString(id), args);
        }

        #endregion

        #region Private Methods

        private static string GetTablePath(string languageID, string module)
        {
            return Path.Combine(Path.Combine(Path.Combine(CRMIIni.HomePath, "strings"), languageID), module + ".xml");
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// One string table file.
        /// </summary>
        private class StringTable : SettingsFile
        {
            public StringTable(string fileName, string module) : base(fileName, module)
            {
            }
        }

        #endregion
    }
}
