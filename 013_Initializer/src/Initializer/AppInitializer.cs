/*
 * Runs the startup steps once the host framework is available. It reads the license key and asks
 * the framework to warn when an unlicensed copy has five or fewer days left. Unlicensed copies
 * also get a startup dialog. It then reads an import folder path from a registry value under the
 * path taken from CRMIIni, offers to import settings from that folder, and deletes both the value
 * and the folder. The quick start wizard opens while the ShowQSD setting is "1" and nothing was
 * imported, or when the imported installation is older than 4.3; the setting is cleared at the
 * end.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;
using General;
using LandetroAppFramework;
using LandetroLogging;
using ImportExport;
using CommonUtils;
using ESECCrmi;
using ESECCrmi.Settings;
using Nagware;

namespace Initializer
{
    public class AppInitializer : IAppInitializer
    {
        #region Members
        /// <summary>
        /// Stays empty unless an import folder exists; IsVersionOlderThan43 treats empty as not
        /// older.
        /// </summary>
        private string olderMajorVer = string.Empty;
        private string olderMinorVer = string.Empty;
        IFramework framework;
        #endregion

        /// <summary>
        /// Returns false only when reading the license key or building the validator throws. Errors
        /// in the startup dialog and in the import step are logged, and the method goes on.
        /// </summary>
        public bool RunInitialization(IFramework framework)
        {      
            this.framework = framework;
            LicenseValidator lv;
            Licensing li;
            try
            {
                li = new Licensing();
                lv = new LicenseValidator(li.GetLicenseKey());
            }
            catch
            {
                return false;
            }
            // Remaining days are EvaluationDays minus DaysPassed: 30 and 27 give 3, which triggers
            // the request. The -1 defaults give 0, which also triggers it.
            if (!lv.IsLicensed && lv.EvaluationDays - lv.DaysPassed <= 5)
            {
                framework.SendRequest("initializer", "idGeneral", "licenseExpired", false, lv.OperationType, lv.EvaluationDays - lv.DaysPassed);
            }
            if (!lv.IsLicensed)
            {
                StartupDialog dlg;                
                try
                {
                    dlg = new StartupDialog();
                    dlg.Framework = framework;
                    dlg.ShowDialog();
                }
                catch (Exception ex)
                {
                    LANDETROLog.LogError("Error displaying startup dialog: {0}", ex.Message);
                }                
            }
            CRMIIni ini = new CRMIIni();
            string strRegPath = ini.GetProperty("RegistryPath");
            RegistryKey landetroKey;
            bool imported = false;
            string strImport;
            try
            {
                landetroKey = Registry.LocalMachine.OpenSubKey(strRegPath, true);
                // A missing registry key leaves landetroKey null. The exception that follows is
                // caught below and only logged, skipping the import.
                strImport = (string)landetroKey.GetValue("Import");
                if (!string.IsNullOrEmpty(strImport))
                {
                    if (Directory.Exists(strImport))
                    {
                        // branding.xml is read twice, once for each version field.
                        olderMajorVer = new ImportedBranding(strImport).GetProperty("ProductMajorVer");
                        olderMinorVer = new ImportedBranding(strImport).GetProperty("ProductMinorVer");
                        string productName = new Branding().GetProperty("ProductNameShort");

                        // The prompt text comes from the resource with [PRODUCT_NAME] replaced by
                        // the current branding's short product name.
                        if (MsgBox.Show(Properties.Resources.OlderVersion.Replace("[PRODUCT_NAME]", productName), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            ImportExportDialog importDialog = new ImportExportDialog(strImport);
                            DialogResult res = importDialog.ShowDialog();
                            // Only OK counts as imported. Declining the prompt or cancelling the
                            // dialog leaves imported false, so the wizard can still appear.
                            if (res == DialogResult.OK)
                            {
                                framework.BroadcastRequest("initializer", "RefreshAll");
                                imported = true;
                            }
                        }
                    }
                    else
                    {
                        LANDETROLog.LogInfo("The import folder doesn't exist {0}", strImport);
                    }
                    // The value and folder are removed whether or not the import ran, so the offer
                    // is made once. If the folder is missing, Directory.Delete throws after the
                    // value is already gone, and the exception is logged as a warning.
                    landetroKey.DeleteValue("Import");
                    Directory.Delete(strImport, true);
                }
            }
            catch (Exception e)
            {
                LANDETROLog.LogWarning(e.Message);
            }

            // The setting is read again in the next condition; both reads agree, because
            // DisableQSW runs only at the end.
            if (!imported && this.ShowQSW())
            {
                framework.SendRequest("initializer", "idGeneral", "defaultUpdate", false, true);
            }

            // An import older than 4.3 opens the wizard even though imported is true, but in that
            // case the defaultUpdate request above is not sent.
            if ((!imported && this.ShowQSW()) || this.IsVersionOlderThan43())
            {
                // Update settings are overwritten before the wizard opens, so the wizard starts
                // from the defaults.
                this.SetDefaultUpdateConfiguration();
                QuickStart qs;
                qs = new QuickStart();
                qs.Framework = framework;
                qs.FirstTimeRun = true;
                qs.ShowDialog();
                // The refresh broadcasts and the tree selection happen only when the wizard closes
                // with OK.
                if (DialogResult.OK == qs.DialogResult)
                {
                    framework.BroadcastRequest("idMonitorMain", "RefreshAll");
                    framework.BroadcastRequest("initializer", "MonitorComputersRefresh");

                    // select the appropriate item in the tree view.
                    if (qs.cbEnableAutoDiscovery.Checked)
                    {
                        framework.SendRequest("initializer", "idMonitorRiskAssessment", "select", true);
                    }
                    else
                    {
                        framework.SendRequest("initializer", "idComputers", "select", true);
                    }
                }
            }
            // Reached on every path that doesn't throw, so later starts skip the wizard unless the
            // setting is set back to "1".
            this.DisableQSW();
            return true;
        }

        bool ShowQSW()
        {
            Miscellaneous misc = new Miscellaneous();
            misc.SetModule("Initializer");

            // Only the exact text "1" counts; any other value hides the wizard.
            return misc.GetProperty("ShowQSD") == "1";
        }

        void DisableQSW()
        {
            Miscellaneous misc = new Miscellaneous();
            misc.Begin();
            misc.SetModule("Initializer");
            misc.SetProperty("ShowQSD", "0");
            misc.Commit();
        }

        bool IsVersionOlderThan43()
        {
            if (!string.IsNullOrEmpty(olderMajorVer) && !string.IsNullOrEmpty(olderMinorVer))
            {
                // Both values must be integer text, since int.Parse throws otherwise.
                int majorVer = int.Parse(olderMajorVer);
                int minorVer = int.Parse(olderMinorVer);

                // For example, 4.2 and 3.9 count as older, while 4.3 and 5.0 do not.
                if (majorVer < 4 || (majorVer == 4 && minorVer < 3))
                {
                    return true;
                }
            }

            return false;
        }

        void SetDefaultUpdateConfiguration()
        {
            Random rnd = new Random();
            // Random.Next(9) returns 0 to 8, so updateTime is 9 to 17 inclusive.
            int updateTime =  9 + rnd.Next(9);

            Updates update = new Updates();
            // Properties are staged between Begin and Commit, as in DisableQSW.
            update.Begin();
            update.SetProperty("CheckUpdatesAutomatically", "1");
            update.SetProperty("InstallUpdatesAutomatically", "1");
            
            update.SetProperty("UpdateAtInterval", "1");
            update.SetProperty("UpdateWhenApplicationStarts", "0");

            update.SetProperty("UpdateInterval", "Daily");
            update.SetProperty("UpdateTime", updateTime.ToString());
            
            update.Commit();
        }

        /// <summary>
        /// The branding of the installation being imported: branding.xml in the import folder. A
        /// missing file reads as empty versions, so the import is not taken as older than 4.3.
        /// </summary>
        private class ImportedBranding : SettingsFile
        {
            public ImportedBranding(string importFolder)
                : base(Path.Combine(importFolder, "branding.xml"), "Branding")
            {
            }
        }
    }
}
