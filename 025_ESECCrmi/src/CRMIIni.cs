using System;
using System.IO;

namespace ESECCrmi
{
    /// <summary>
    /// The installation "ini": crmiini.xml beside the executables (DataDir, LogDir, Path, Build,
    /// AgentBuild, LanguageID, RegistryPath); folders are given back absolute, ending with a separator.
    /// </summary>
    public class CRMIIni : SettingsFile
    {
        /// <summary>
        /// Folder of the executables (and of crmiini.xml).
        /// </summary>
        public static string HomePath
        {
            get { return Path.GetDirectoryName(typeof(CRMIIni).Assembly.Location) + Path.DirectorySeparatorChar; }
        }

        /// <summary>
        /// The data folder crmiini.xml names.
        /// </summary>
        public static string DataDir
        {
            get { return new CRMIIni().GetProperty("DataDir"); }
        }

        public CRMIIni() : base(Path.Combine(HomePath, "crmiini.xml"), "CRMI")
        {
        }

        /// <summary>
        /// The value of a key; the folders DataDir, LogDir and Path resolved against the install folder.
        /// </summary>
        public new string GetProperty(string key)
        {
            string value = base.GetProperty(key);
            if (key == "DataDir" || key == "LogDir" || key == "Path")
            {
                if (value.Length == 0 && key != "Path")
                    return value;
                value = Path.Combine(HomePath, value.Replace('\\', Path.DirectorySeparatorChar));
                if (!value.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    value += Path.DirectorySeparatorChar;
            }
            return value;
        }
    }
}
