/*
 * Runs the update tool as one instance per machine. A global named mutex gates startup, and only
 * the process that owns it logs start and stop, checks the licence, adjusts one update setting and
 * runs the main form. The licence outcome is kept in a public static flag. The process exit code
 * is read from a static field on the main form, so any other instance exits with that field's
 * current value.
 */
using System;
using Ionic.Zip;
using System.Threading;
using System.Windows.Forms;
using General;
using General.Constants;
using LandetroLogging;

namespace ESECUpdateTool
{
    static class Program
    {
        private static System.Threading.Mutex onlyOneInstance;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            bool gotInstance = false;
            try
            {
                // Construct Mutex security to allow all users to share mutex.
                System.Security.AccessControl.MutexSecurity oMutexSecurity = new System.Security.AccessControl.MutexSecurity();

                // S-1-1-0 is the well-known Everyone SID, so processes of any user can open this
                // mutex.
                System.Security.Principal.SecurityIdentifier worldSecurityIdentifier = new System.Security.Principal.SecurityIdentifier("S-1-1-0");
                System.Security.AccessControl.MutexAccessRule oMutexAccessRule = new System.Security.AccessControl.MutexAccessRule(worldSecurityIdentifier, System.Security.AccessControl.MutexRights.FullControl, System.Security.AccessControl.AccessControlType.Allow);

                oMutexSecurity.AddAccessRule(oMutexAccessRule);

                bool bIsCreated;

                // The name is built from the process name, so copies with the same executable name
                // share it, across sessions because of the Global prefix.
                onlyOneInstance = new System.Threading.Mutex(true, @"Global\" + System.Diagnostics.Process.GetCurrentProcess().ProcessName, out bIsCreated, oMutexSecurity);

                // With a zero timeout a second instance does not wait; it skips the whole run and
                // goes straight to exit.
                if (onlyOneInstance.WaitOne(0, false))
                {
                    gotInstance = true;

                    System.GC.KeepAlive(onlyOneInstance);

                    LANDETROLog.LogInfo("[Start]");

                    if (!IsValidLicence())
                        INVALID_LICENCE = true;

                    var miscSetting = new ESECCrmi.Settings.Miscellaneous();
                    miscSetting.SetModule("Initializer");
                    // When the Initializer module's ShowQSD setting is "1", updating when the
                    // application starts is switched off before the form opens.
                    if (miscSetting.GetProperty("ShowQSD") == "1")
                    {
                        var updateSetting = new ESECCrmi.Updates();
                        updateSetting.SetProperty("UpdateWhenApplicationStarts", "0");
                    }
                    
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new MainForm()); 

                    LANDETROLog.LogInfo("[Stop]");
                }
            }
            finally 
            {
                // Only the owning process releases, since releasing a mutex the caller does not
                // own throws.
                if (gotInstance)
                    onlyOneInstance.ReleaseMutex();
            }
            Environment.Exit(MainForm._exitCode);
        }

        public static bool INVALID_LICENCE = false;

        private static bool IsValidLicence()
        {
            var setLicense = new ESECCrmi.Licensing();
            General.LicenseValidator licenseValidator = new General.LicenseValidator(setLicense.GetLicenseKey());

            //if invalid license key, return false
            if (!(licenseValidator.IsValid && 
                (!licenseValidator.IsEvaluation || (licenseValidator.IsEvaluation && !licenseValidator.IsExpired))))
                return false;
            return true;
        }
    }
}
