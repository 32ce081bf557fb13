/*
 * Runs the updater as one machine-wide instance, guarded by a global mutex named after the
 * process. While holding it, the code sets the UI culture from the "LanguageID" setting and parses
 * the command line into Options. If "ShowQSD" is "1", it writes "UpdateWhenApplicationStarts" as
 * "0", then shows MainForm with the options and the negated license check. The mutex is released
 * in finally, and the process exits with MainForm.ExitCode even when another instance already held
 * the mutex.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Globalization;

using ESECCrmi;
using LandetroLogging;

using Mono.Options;

using UpdateTool.Models;
using ESECCrmi.Settings;

namespace UpdateTool
{
    /// <summary>
    /// Main entry point.
    /// </summary>
    static class Program
    {
        #region Fields
        /// <summary>
        /// Single instance mutex.
        /// </summary>
        static Mutex onlyOneInstance;

        /// <summary>
        /// Command line options.
        /// </summary>
        static Options options;
        #endregion

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Set only after WaitOne succeeds, so finally calls ReleaseMutex only when this thread
            // owns the mutex; releasing an unowned mutex throws.
            Boolean bReleaseMutex = false;
            try
            {
                MutexSecurity mutextSecurity = new MutexSecurity();
                // The world SID with full control lets processes under other accounts open the
                // same named mutex.
                SecurityIdentifier everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                MutexAccessRule rule = new MutexAccessRule(everyone, MutexRights.FullControl, AccessControlType.Allow);
                mutextSecurity.AddAccessRule(rule);

                bool instanceCountOne = false;
                // The Global\ prefix makes the name shared across sessions; instanceCountOne is
                // not read afterwards.
                onlyOneInstance = new Mutex(true, @"Global\" + Process.GetCurrentProcess().ProcessName, out instanceCountOne, mutextSecurity);

                // A zero timeout makes this a non-blocking test; when another process holds the
                // mutex, everything is skipped and the process goes straight to Environment.Exit.
                if (onlyOneInstance.WaitOne(0, false))
                {
                    bReleaseMutex = true;
                    GC.KeepAlive(onlyOneInstance);

                    CRMIIni ini = new CRMIIni();

                    try
                    {
                        string languageID = ini.GetProperty("LanguageID");
                        // 1033 is used when LanguageID is missing; a setting of "1031" gives
                        // culture 1031, while a non-numeric value or one above 32767 makes
                        // Convert.ToInt16 throw, which is logged and leaves the culture unchanged.
                        int culture = 1033;
                        if (languageID != null)
                        {
                            culture = Convert.ToInt16(languageID);
                        }

                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
                    }
                    catch (Exception)
                    {
                        LANDETROLog.LogEntry(LANDETROLogType.LANDETROLogTypeError, "Application failed read or convert 'LanguageID' prop from CrmiIni file.");
                    }

                    options = new Options();

                    OptionSet o = new OptionSet()
                    {
                        {"s|noui", "Launches the updater silent(no UI).", v => options.NoUI = true},
                        {"r|resume", "Resumes an update process.", v => options.Resume = true},
                        {"a|autocheck", "Automatically check for new updates.", v => options.AutoCheck = true}, 
                    };

                    try
                    {
                        // GetCommandLineArgs includes the executable path, which the option set
                        // never consumes, so extra always holds at least that entry;
                        // "UpdateTool.exe -s foo" yields [path, "foo"], a count of 2, and the
                        // usage text is printed.
                        List<string> extra = o.Parse(Environment.GetCommandLineArgs());
                        if (extra.Count > 1)
                        {
                            o.WriteOptionDescriptions(Console.Out);
                            LANDETROLog.LogError("Unrecognized command line arguments. The application will now exit!");
                        }
                        else
                        {
                            Miscellaneous misc = new Miscellaneous();
                            misc.SetModule("Initializer");
                            if (misc.GetProperty("ShowQSD") == "1")
                            {
                                ESECCrmi.Updates up = new ESECCrmi.Updates();
                                // The setting change is wrapped in Begin and Commit, so it is
                                // written only when Commit runs.
                                up.Begin();
                                up.SetProperty("UpdateWhenApplicationStarts", "0");
                                up.Commit();
                            }

                            Application.EnableVisualStyles();
                            Application.SetCompatibleTextRenderingDefault(false);

                            // The second argument is true when the license check fails.
                            using (MainForm updaterForm = new MainForm(options, !IsValidLicence()))
                            {
                                Application.Run(updaterForm);
                            }
                        }
                    }
                    catch (OptionException oe)
                    {
                        // After a parse failure no form is shown and the process exits with the
                        // current MainForm.ExitCode.
                        LANDETROLog.LogError("Failed to parse the command line arguments: {0}", oe.Message);
                    }
                }
            }
            finally
            {
                if (bReleaseMutex)
                {
                    onlyOneInstance.ReleaseMutex();
                }
            }

            Environment.Exit(MainForm.ExitCode);
        }

        /// <summary>
        /// Validate the license.
        /// </summary>
        /// <returns>true if license is valid; false otherwise.</returns>
        static Boolean IsValidLicence()
        {
            General.LicenseValidator validator;
            ESECCrmi.Licensing eseccrmiLic = new ESECCrmi.Licensing();
            validator = new General.LicenseValidator(eseccrmiLic.GetLicenseKey());
            // Equivalent to IsValid && !(IsEvaluation && IsExpired): a full license passes, and an
            // evaluation license passes only while unexpired.
            return validator.IsValid && (!validator.IsEvaluation || (validator.IsEvaluation && !validator.IsExpired));
        }
    }
}
