/*
 * Starts the desktop application and supplies the product facts that the framework reads.
 * ProductInformation reads branding values, ini values, update-tool settings and a license check
 * at each property access, and caches nothing. Main first sets the UI culture from the ini
 * language value. It then stops early if settings mark the product disabled, or if a running
 * updater asks the UI to stay closed. Otherwise it builds the framework and, only for a user with
 * admin privileges, sets the window, splash, resources, initializer and update flags before
 * calling Run.
 */
#region Using Directives

using System;
using System.Threading;
using System.Reflection;
using System.Security.Principal;
using System.ServiceProcess;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using System.Globalization;
using System.Diagnostics;

using CommonUtils;
using LandetroAppFramework;
using LandetroAppFramework.Exceptions;
using LandetroAppFramework.Interfaces;
using LandetroLogging;

using ESECCrmi;

using ESEC.Properties;
using System.Linq;
#endregion

namespace ESEC
{  
    /// <summary>
    /// product information holder
    /// </summary>
    public class ProductInformation : IProductInformation
    {
        /// <summary>
        /// Both readers are created once per instance in the constructor and reused by every
        /// property below.
        /// </summary>
        private Branding    crmiBranding;
        private CRMIIni     crmiIni;

        /// <summary>
        /// ProductInformation class constructor
        /// </summary>
        public ProductInformation()
        {           
            crmiBranding    = new Branding();
            crmiIni         = new CRMIIni();
        }

        /// <summary>
        /// product autocheck id
        /// </summary>
        public string AutocheckId
        {
            // Joins two branding values with no separator between them, so the id is the short
            // product name followed directly by the major version.
            get { return crmiBranding.GetProperty("ProductNameExtraShort") + crmiBranding.GetProperty("ProductMajorVer"); }
        }

        /// <summary>
        /// product build id
        /// </summary>
        public int BuildNumber
        {
            get
            {
                int buildNumber = -1;
                // When the ini value is null or not a whole number, TryParse writes 0 into
                // buildNumber, so in that case the property returns 0 rather than -1.
                int.TryParse(crmiIni.GetProperty("Build"), out buildNumber);
                return buildNumber;
            }
        }

        /// <summary>
        /// default location for storing xml and other data files (signatures)
        /// </summary>
        public string DataPath
        {
            get { return crmiIni.GetProperty("DataDir"); }
        }

        /// <summary>
        /// default location for downloading new builds and packages
        /// </summary>
        public string DownloadLocation
        {
            get { try
                {
                    // A new settings reader is scoped to the update tool's module before the
                    // lookup; any exception here yields an empty string instead of reaching the
                    // caller.
                    ESECCrmi.Settings.Miscellaneous updateTool = new ESECCrmi.Settings.Miscellaneous();
                    updateTool.SetModule("UpdateTool");

                    return updateTool.GetProperty("DownloadLocation");
                }
                catch
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// product home path
        /// </summary>
        public string HomePath
        {
            // This is the folder holding the running executable, and it is separate from the
            // DataDir path in the ini.
            get { return System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
        }

        /// <summary>
        /// product is in evaluation period
        /// </summary>
        public bool IsEvaluation
        {
            get
            {
                try
                {
                    // The stored license key goes to the validator, which checks it inside its
                    // constructor; if reading or validating the key throws, the product counts as
                    // being in evaluation.
                    Licensing licensing = new ESECCrmi.Licensing();
                    General.LicenseValidator lv = new General.LicenseValidator(licensing.GetLicenseKey());

                    return lv.IsEvaluation;
                }
                catch
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// language id defined in crmi.ini
        /// </summary>
        public string LanguageId
        {
            get { return crmiIni.GetProperty("LanguageID"); }
        }

        /// <summary>
        /// short name for product
        /// </summary>
        public string ShortName
        {
            get { return crmiBranding.GetProperty("ProductNameLong"); }
        }
    }

    /// <summary>
    /// Runs the UI through the framework's form application, with ProductInformation as the source
    /// of product data.
    /// </summary>
    internal class ESECFramework : FormApplication<ProductInformation>
    {
        /// <summary>
        /// The main entry point for the application.
        /// will show a message on the screen in case the product
        /// is disabled
        /// </summary>
        [STAThread]
        static void Main()
        {
            ESECCrmi.CRMIIni crmiIni = new ESECCrmi.CRMIIni();

            try
            {
                // atribute default value
                string languageId = crmiIni.GetProperty("LanguageID");
                // Fallback used when the ini has no LanguageID entry.
                int languageIdInt = 1033;

                // check if languageId could be read from crmi.ini
                if (languageId != null)
                {
                    // Convert.ToInt16 throws on a non-numeric value or one outside the 16-bit
                    // range, and CultureInfo throws on an unknown id; in both cases the catch logs
                    // a warning and the thread culture stays unchanged.
                    languageIdInt = Convert.ToInt16(languageId);
                }

                // set culture info accordingly
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(languageIdInt);
            }
            catch (Exception)
            {
                LandetroLogging.LANDETROLog.LogEntry(LANDETROLogType.Warning, @"Application failed read or convert 'LanguageID' prop from CrmiIni file.");
            }

            ESECCrmi.Settings.GeneralSettings generalSettings = new ESECCrmi.Settings.GeneralSettings();
            // Only the exact string 1 disables the product; a missing property or any other value
            // lets startup go on.
            if (generalSettings.PropertyExists("ProductDisabled") && generalSettings.GetProperty("ProductDisabled") == "1")
            {
                // product is disabled
                string message = new ESECCrmi.Settings.CustomMessages().GetText("ProductDisabledMessage");
                // Replaces the [PRODUCT_NAME] placeholder in the stored message with the branded
                // short name before showing it.
                message = message.Replace("[PRODUCT_NAME]", new ESECCrmi.Branding().GetProperty("ProductNameShort"));
                MsgBox.Show(message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                return;
            }
            
            // Exits before the startup log entry while the updater is running and asks the UI not
            // to start.
            if (GetCheckIfUpdateIsRunning())
            {
                return;
            }
            LANDETROLog.LogInfo("Application is starting...");

            ESECFramework esecFramework = null;
            try
            {
                esecFramework = new ESECFramework();

                // Configuration and Run happen only for an admin user; otherwise the user sees an
                // error box and a warning is logged.
                if (esecFramework.HasAdminPrivileges)
                {
                    // Initial window size, followed by the smallest size the user can shrink it
                    // to.
                    esecFramework.MainFormSize = new System.Drawing.Size(1024, 768);
                    esecFramework.MinMainFormSize = new System.Drawing.Size(600, 480);
                    esecFramework.MainFormIcon = Resources.esecMain;
                    esecFramework.SplashScreen = new SplashScreen();
                    esecFramework.CheckForNewerBuilds = GetCheckForNewerBuilds();
                    esecFramework.ResourceManager = new ResourceManager("ESEC.Properties.Resources", typeof(ESECFramework).Assembly);
                    esecFramework.ApplicationInitializer = new Initializer.AppInitializer();
                    ESECCrmi.Updates updates = new ESECCrmi.Updates();
                    // Both settings must be 1 for an update check at startup; InstallUpdates is
                    // read on its own.
                    esecFramework.CheckForUpdates = updates.GetProperty("CheckUpdatesAutomatically") == "1" && updates.GetProperty("UpdateWhenApplicationStarts") == "1";     //If the user has disabled CheckUpdatesAutomatically then no update check on startup
                    esecFramework.InstallUpdates = updates.GetProperty("InstallUpdatesAutomatically") == "1";
                    esecFramework.Run();
                }
                else
                {
                    MsgBox.Show(Resources.MsgAdministrativeRightsNeeded, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    LANDETROLog.LogEntry(LANDETROLogType.Warning, @"The user didn't had administrative rights.");
                }
            }
            catch (FailedToInitializeException)
            {
                // The variable is still null if the constructor threw, so the splash is hidden
                // only when the framework exists.
                if (esecFramework != null)
                {
                    esecFramework.HideSplashScreen();
                }

                LANDETROLog.LogEntry(LANDETROLogType.Warning, @"Application failed to initialize.");
            }
            catch (Exception e)
            {
                LANDETROLog.LogEntry(LANDETROLogType.Warning, e.Message);
            }
            // Reached after Run returns normally, on the no-admin path, and after either catch
            // block.
            LANDETROLog.LogEntry(LANDETROLogType.Info, @"Application closed.");
        }

        ///<summary>
        /// Gets if the configuration is to check for newer builds at startup. 
        /// Possible return values are only True and False.
        ///</summary>
        ///<returns>
        /// If the check for newer build is required then the return value will be True.
        /// False otherwise.
        ///</returns>
        private static bool GetCheckForNewerBuilds()
        {
            try
            {
                ESECCrmi.Updates updates = new ESECCrmi.Updates();
                // Any exception while reading the setting is treated as the check not being
                // requested.
                return updates.GetProperty("CheckForNewBuildsAtStartup") == "1";
            }
            catch
            {
                return false;
            }
        }


        private static bool GetCheckIfUpdateIsRunning()
        {
            try
            {
                ESECCrmi.Updates updates = new ESECCrmi.Updates();
                // A missing NotifyUI value becomes an empty string, so the Equals call below never
                // runs on null.
                String val = updates.GetProperty("NotifyUI") ?? string.Empty;
                // Only the first process named update is examined; if none is running, prs[0]
                // throws and the catch returns false, the same result as when the module
                // information cannot be read.
                Process[] prs = Process.GetProcessesByName("update");
                string mefv = prs[0].MainModule.FileVersionInfo.FileDescription.ToString();
                // Both conditions must hold: the process's file description must exactly match the
                // expected updater text, and NotifyUI must be 2 under ordinal comparison.
                if (mefv == "LANDETRO EndPointSecurity Updater" && val.Equals("2", StringComparison.Ordinal))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch { return false; }
        }
    }
}
