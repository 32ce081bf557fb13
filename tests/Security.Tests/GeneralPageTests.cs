using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using EditLicenseKey;
using ESECCrmi;
using LandetroAppFramework;
using LandetroAppFramework.Interfaces;
using LandetroAppFramework.UI;
using Nagware;
using Xunit;
using static Security.Tests.ConsoleHost;

namespace Security.Tests
{
    /// <summary>
    /// The General page (idGeneral) in the console's host, reached through the requests the
    /// initializer and the framework send: the licence banner, the key dialog, the version and
    /// update views. The console runs unlicensed (no key is valid here), so the licence paths are
    /// entered from behind the check, through the page's requests.
    /// </summary>
    public class GeneralPageTests : IDisposable
    {
        public GeneralPageTests()
        {
            TestEnvironment.Ensure();
        }

        /// <summary>
        /// Puts back the settings files the tests change.
        /// </summary>
        public void Dispose()
        {
            foreach (string file in new[] { "toolcfg_licensing.xml", "toolcfg_updates.xml", "toolcfg_miscellaneous.xml" })
                File.Copy(Path.Combine(TestEnvironment.BinDir, "Data", file), Path.Combine(TestEnvironment.DataDir, file), true);
        }

        [Theory]
        [InlineData(1, 3, "BottomNoteAboutToExpire")]
        [InlineData(1, 6, null)]
        [InlineData(2, 0, "BottomNoteExpired")]
        [InlineData(7, 0, "BottomNoteInvalid")]
        public void LicenseExpiredRequestShowsTheBottomNote(int operation, int days, string noteId)
        {
            string note = null;

            RunConsole(delegate(IFramework framework)
            {
                // an earlier note is replaced, or cleared when the evaluation has more than 5 days left
                framework.SendRequest("initializer", "idGeneral", "licenseExpired", false, 4, 0);
                framework.SendRequest("initializer", "idGeneral", "licenseExpired", false, operation, days);
                note = BottomNote();
            });

            Assert.Equal(noteId == null ? "" : String.Format(NoteText(noteId), days), note);
        }

        [Fact]
        public void EnteringAKeyThroughTheEditDialogStoresItAndRefreshesTheLicenceStatus()
        {
            string key = "TEST-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string shownKey = null, note = null;

            RunConsole(delegate(IFramework framework)
            {
                WhenShown<DEditLicenseKey>(delegate(DEditLicenseKey dialog)
                {
                    Find<TextBox>(dialog, "txtLicenseKey").Text = key;
                    Find<Button>(dialog, "btnOK").PerformClick();
                });
                // the bottom note's "enter key" item sends this request
                framework.SendRequest("idGeneral", "idGeneral", "select", true, "updateLic");
                shownKey = Find<Label>(MainForm(), "licenseKey").Text;
                note = BottomNote();
            });

            Assert.Equal(key, new Licensing().GetLicenseKey());
            Assert.Equal(key, shownKey);
            // the key is still judged by the validator, which refuses every key here
            Assert.Equal(NoteText("BottomNoteInvalid"), note);
        }

        [Fact]
        public void StartupDialogShowsTheKeyStateAndOpensTheKeyDialogOnTheGeneralPage()
        {
            string title = null;
            bool keyDialogShown = false;

            RunConsole(delegate(IFramework framework)
            {
                WhenShown<StartupDialog>(delegate(StartupDialog dialog)
                {
                    title = Find<Label>(dialog, "lblTitle").Text;
                    WhenShown<DEditLicenseKey>(delegate(DEditLicenseKey keyDialog)
                    {
                        keyDialogShown = true;
                        Find<Button>(keyDialog, "btnCancel").PerformClick();
                    });
                    Find<Button>(dialog, "btnEnterKey").PerformClick();
                });
                using (StartupDialog startup = new StartupDialog())
                {
                    startup.Framework = framework;
                    startup.ShowDialog();
                }
            });

            Assert.Equal(NagwareUtils.GetString("TitleInvalidLic"), title);
            Assert.True(keyDialogShown);
        }

        [Theory]
        [InlineData("150", "Build 150 is available. Download it from {0}/download.")]
        [InlineData("100", "You are running the latest build.")]
        [InlineData("no build", "Could not check for newer builds: ")]
        public void CheckForNewerBuildsComparesTheLatestBuildWithTheInstalledOne(string answer, string expected)
        {
            int port = TestEnvironment.FreePort();
            string server = "http://127.0.0.1:" + port;
            ESECCrmi.Settings.Miscellaneous misc = new ESECCrmi.Settings.Miscellaneous();
            misc.SetModule("UpdateTool");
            misc.Begin();
            misc.SetProperty("UpdateServer", server);
            misc.SetProperty("DownloadLocation", server + "/download");
            misc.Commit();
            string query = null, shown = null;

            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add(server + "/");
                listener.Start();
                Thread serve = new Thread(delegate()
                {
                    HttpListenerContext context = listener.GetContext();
                    query = context.Request.Url.PathAndQuery;
                    byte[] body = System.Text.Encoding.ASCII.GetBytes(answer);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                });
                serve.Start();

                RunConsole(delegate(IFramework framework)
                {
                    // what the framework sends at start when newer builds are checked
                    framework.SendRequest("framework", "idGeneral", "select", false, true, "checkNewVersion");
                    shown = Find<Label>(MainForm(), "lblNewerBuild").Text;
                });
                serve.Join(5000);
            }

            Assert.Equal("/builds?pid=SEC4&build=100", query);
            Assert.StartsWith(String.Format(expected, server), shown);
        }

        [Theory]
        [InlineData("1", "1", "NewlyInstalledUpdates", "Daily, at 9:00", "NewUpdatesInstalled")]
        [InlineData("0", "0", "NewUpdates", "Not scheduled", "NewUpdatesDetected")]
        public void UpdateViewShowsTheUpdateSettingsAndFlags(string installAutomatically, string atInterval, string flag,
            string schedule, string stateId)
        {
            SetUpdates("InstallUpdatesAutomatically", installAutomatically, "UpdateAtInterval", atInterval,
                "UpdateInterval", "Daily", "UpdateTime", "9", flag, "1");
            string install = null, shownSchedule = null, state = null;

            RunConsole(delegate(IFramework framework)
            {
                framework.SendRequest("test", "idGeneral", "select", true);
                TreeNavigationPanel tree = Find<TreeNavigationPanel>(MainForm(), "treeGeneral");
                tree.SelectedNode = tree.Nodes[1];
                install = Find<Label>(MainForm(), "lblAutoInstall").Text;
                shownSchedule = Find<Label>(MainForm(), "lblSchedule").Text;
                state = Find<Label>(MainForm(), "lblUpdatesState").Text;
            });

            Assert.Equal(installAutomatically == "1" ? "On" : "Off", install);
            Assert.Equal(schedule, shownSchedule);
            Assert.Equal(ResourceText(stateId), state);
        }

        [Theory]
        [InlineData("1", "NewlyInstalledUpdates", "NewUpdatesInstalled")]
        [InlineData("0", "NewUpdates", "NewUpdatesDetected")]
        public void UpdateNotificationShowsTheNoteOnceAndResetsItsFlag(string installAutomatically, string flag, string noteId)
        {
            SetUpdates("CheckUpdatesAutomatically", "1", "ShowMessagesInTheApplication", "1",
                "InstallUpdatesAutomatically", installAutomatically, flag, "1");
            string first = null, second = null;

            RunConsole(delegate(IFramework framework)
            {
                framework.SendRequest("idStatusComm", "idGeneral", "displayUpdateNotifications", false, true);
                first = BottomNote();
                framework.ShowBottomNoteBar("", BottomNoteType.Information, null);
                framework.SendRequest("idStatusComm", "idGeneral", "displayUpdateNotifications", false, true);
                second = BottomNote();
            });

            Assert.Equal(ResourceText(noteId), first);
            Assert.Equal("", second);
            Assert.Equal("0", new Updates().GetProperty(flag));
        }

        #region Helpers

        /// <summary>
        /// The note of the main window's bottom bar, "" when hidden.
        /// </summary>
        private static string BottomNote()
        {
            Form main = MainForm();
            return (string)main.GetType().GetProperty("BottomNote").GetValue(main, null);
        }

        private static string NoteText(string id)
        {
            return NagwareUtils.GetString(id).Replace("[PRODUCT_NAME]", new Branding().GetProperty("ProductNameShort"));
        }

        private static string ResourceText(string id)
        {
            return new System.Resources.ResourceManager("General.Properties.Resources", typeof(General.GeneralPage).Assembly).GetString(id);
        }

        private static void SetUpdates(params string[] keysAndValues)
        {
            Updates updates = new Updates();
            updates.Begin();
            for (int i = 0; i < keysAndValues.Length; i += 2)
                updates.SetProperty(keysAndValues[i], keysAndValues[i + 1]);
            updates.Commit();
        }

        #endregion
    }
}
