using System;
using ESECCrmi;
using GfiLogging;

namespace Deployment
{
    /// <summary>
    /// Manages the common information needed across multiple classes.
    /// This is initialized once when the plugin starts.
    /// </summary>
    internal class CommonInfo
    {
        /// <summary>
        /// All values are static and shared by every deployment and debugging task in the process.
        /// </summary>
        private static string dataFolderPath = null;
        private static string debugFolderPath = null;
        private static string policiesFolderPath = null;
        private static string agentFolderPath = null;
        private static string languageId = null;
        private static string currentVersion = null;
        private static int currentBuild = -1;
        private static int currentAgentBuild = -1;
        private static bool rebootAfterInstall = false;
        private static string rebootMessage = null;
        private static string homePath = null;

        /// <summary>
        /// Loads the settings on first use of the class. Initialize may still be called explicitly
        /// and returns early once loaded.
        /// </summary>
        static CommonInfo()
        {
            Initialize();
        }
        
        /// <summary>
        /// Need to call this before accessing the properties.
        /// </summary>
        internal static void Initialize()
        {
            // A non-empty data folder counts as already loaded. If DataDir is empty, every call
            // loads the settings again.
            if(!String.IsNullOrEmpty(dataFolderPath)) {
                return;
            }
            Branding b = new Branding();
            CRMIIni ini = new CRMIIni();
            ESECCrmi.Settings.CustomMessages customMessages = new ESECCrmi.Settings.CustomMessages();

            homePath = CRMIIni.HomePath;
            dataFolderPath = ini.GetProperty("DataDir");
            policiesFolderPath = dataFolderPath + @"\Policies";
            agentFolderPath = ini.GetProperty("Path") + @"\Agent";
            languageId = ini.GetProperty("LanguageID");
            debugFolderPath = ini.GetProperty("LogDir");

            // currentBuild is reused as scratch space for the major and minor parts. A part that
            // fails to parse becomes 0, so a missing minor gives "5.0" for major 5, and both
            // missing gives "0.0".
            currentVersion = "";
            Int32.TryParse(b.GetProperty("ProductMajorVer"), out currentBuild);
            currentVersion = currentBuild.ToString();

            Int32.TryParse(b.GetProperty("ProductMinorVer"), out currentBuild);
            currentVersion = currentVersion + "." + currentBuild.ToString();

            // This reset matters: it clears the minor value left over from above before Build is
            // read. A Build that fails to parse gives 0.
            currentBuild = 0;
            Int32.TryParse(ini.GetProperty("Build"), out currentBuild);

            currentAgentBuild = 0;
            Int32.TryParse(ini.GetProperty("AgentBuild"), out currentAgentBuild);

            // When AgentBuild is missing or zero, the product build is used instead. For example,
            // Build 120 with no AgentBuild gives CurrentAgentBuild 120.
            if (currentAgentBuild == 0)
            {
                currentAgentBuild = currentBuild;
            }
            
            GFILog.LogInfo("CurrentAgentBuild: {0}", currentAgentBuild);

            // reboot setting
            rebootMessage = customMessages.GetText("RebootMessage");

            // Reboot is enabled only when the show property equals exactly "1".
            rebootAfterInstall = (customMessages.GetProperty("RebootMessage", "show") == "1");
        }

        /// <summary>
        /// The folder of the installed program files (next to crmiini.xml) on the server machine.
        /// </summary>
        public static string HomePath
        {
            get { return homePath; }
        }

        /// <summary>
        /// The path where agent db can be found on the server machine.
        /// </summary>
        public static string DataFolderPath
        {
            get { return dataFolderPath; }
        }

        /// <summary>
        /// The path where the debug files are saved on the server machine.
        /// </summary>
        public static string DebugFolderPath
        {
            get { return debugFolderPath; }
        }

        /// <summary>
        /// The path where the policies are saved on the server machine.
        /// </summary>
        public static string PoliciesFolderPath
        {
            get { return policiesFolderPath; }
        }

        /// <summary>
        /// The path where the agent service is located.
        /// </summary>
        public static string AgentFolderPath
        {
            get { return agentFolderPath; }
        }

        /// <summary>
        /// The language ID in which to deploy the agent.
        /// </summary>
        public static string LanguageId
        {
            get { return languageId; }
        }

        /// <summary>
        /// The current version of the agent on the server.
        /// </summary>
        public static string CurrentVersion
        {
            get { return currentVersion; }
        }

        /// <summary>
        /// The current build of the agent on the server.
        /// </summary> 
        public static int CurrentBuild
        {
            get { return currentBuild; }
        }

        /// <summary>
        /// The current agent build of the agent on the server.
        /// </summary>        
        public static int CurrentAgentBuild
        {
            get { return currentAgentBuild; }
        }

        /// <summary>
        /// A value indicating whether the computer should reboot after install.
        /// </summary>
        public static bool RebootAfterInstall
        {
            // Each read reloads both the flag and the message from the settings. If loading fails,
            // the last known values are kept and the error is only logged.
            get 
            {
                try
                {
                    ESECCrmi.Settings.CustomMessages customMessages = new ESECCrmi.Settings.CustomMessages();
                    rebootAfterInstall = (customMessages.GetProperty("RebootMessage", "show") == "1");
                    rebootMessage = customMessages.GetText("RebootMessage");
                }
                catch (Exception ex)
                {
                    GFILog.LogError(ex.Message);
                }
                return rebootAfterInstall; 
            }
        }

        /// <summary>
        /// A custom message with reboot information.
        /// </summary>
        public static string RebootMessage
        {
            get { return rebootMessage; }
        }
    }
}
