using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CommonUtils.Wizard;
using ESECCrmi;
using ESECCrmi.Settings;
using Initializer;
using LandetroAppFramework;
using LandetroAppFramework.Services;
using Microsoft.Win32;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The console's start-up hook (AppInitializer) and the Quick Start wizard. The host is a
    /// recording IFramework; the modal dialogs the initializer opens (start-up dialog, questions,
    /// the wizard) are answered from a timer on the UI thread, as a user would.
    /// </summary>
    public class InitializerTests : IDisposable
    {
        private readonly string registryPath = @"SOFTWARE\SecurityTests\" + Guid.NewGuid().ToString("N");
        private readonly string savedRegistryPath;

        public InitializerTests()
        {
            TestEnvironment.Ensure();
            savedRegistryPath = SetIni("RegistryPath", registryPath);
            new Licensing().SetLicenseKey("not-a-valid-key");
        }

        public void Dispose()
        {
            SetIni("RegistryPath", savedRegistryPath);
            Registry.LocalMachine.DeleteSubKeyTree(registryPath, false);
        }

        [Fact]
        public void FirstRunShowsTheWizardAndWritesShowQsdAndTheDefaultUpdateSchedule()
        {
            SetMisc("ShowQSD", "1");
            SetAutoDiscovery("0");
            RecordingFramework framework = new RecordingFramework();
            List<string> seen = new List<string>();
            bool result;

            using (new ModalDriver(delegate(Form form)
            {
                seen.Add(form.GetType().Name);
                if (form is QuickStart)
                    form.Close();
                else if (IsMessageBox(form))
                    Answer(form, "Yes");
                else
                    form.Close();
            }))
            {
                result = new AppInitializer().RunInitialization(framework);
            }

            Assert.True(result);
            Assert.Equal(new[] { "StartupDialog", "QuickStart", "MessageBoxForm" }, seen);
            Assert.Contains("idGeneral:licenseExpired", framework.Requests);
            Assert.Contains("idGeneral:defaultUpdate", framework.Requests);
            Assert.Equal("0", GetMisc("ShowQSD"));
            Updates updates = new Updates();
            Assert.Equal("1", updates.GetProperty("CheckUpdatesAutomatically"));
            Assert.Equal("1", updates.GetProperty("InstallUpdatesAutomatically"));
            Assert.Equal("1", updates.GetProperty("UpdateAtInterval"));
            Assert.Equal("0", updates.GetProperty("UpdateWhenApplicationStarts"));
            Assert.Equal("Daily", updates.GetProperty("UpdateInterval"));
            Assert.InRange(int.Parse(updates.GetProperty("UpdateTime")), 9, 17);
            // cancelling the wizard of the first run leaves automatic discovery on
            Assert.Equal("1", new AutoProtectSettings().GetProperty("AutoDiscovery"));
        }

        [Fact]
        public void ImportOfAnOlderInstallationIsOfferedAndItsValueAndFolderRemoved()
        {
            SetMisc("ShowQSD", "0");
            string importFolder = Path.Combine(TestEnvironment.Root, "import-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(importFolder);
            File.WriteAllText(Path.Combine(importFolder, "branding.xml"),
                "<Settings><Configuration section=\"Branding\"><ProductMajorVer>4</ProductMajorVer><ProductMinorVer>2</ProductMinorVer></Configuration></Settings>");
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(registryPath))
                key.SetValue("Import", importFolder);
            RecordingFramework framework = new RecordingFramework();
            List<string> seen = new List<string>();

            using (new ModalDriver(delegate(Form form)
            {
                if (IsMessageBox(form))
                {
                    seen.Add(MessageText(form));
                    Answer(form, seen.Count == 2 ? "No" : "Yes");
                }
                else
                {
                    seen.Add(form.GetType().Name);
                    form.Close();
                }
            }))
            {
                Assert.True(new AppInitializer().RunInitialization(framework));
            }

            Assert.Equal("StartupDialog", seen[0]);
            Assert.Contains("import your " + new Branding().GetProperty("ProductNameShort") + " settings", seen[1]);
            // the imported installation is older than 4.3: the wizard is shown although ShowQSD is 0
            Assert.Equal("QuickStart", seen[2]);
            Assert.DoesNotContain("idGeneral:defaultUpdate", framework.Requests);
            Assert.False(Directory.Exists(importFolder));
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(registryPath))
                Assert.Null(key.GetValue("Import"));
        }

        [Fact]
        public void WizardWithAnInvalidKeyDisablesTheLicensedPages()
        {
            using (QuickStart qs = new QuickStart())
            {
                qs.Framework = new RecordingFramework();
                qs.Show();

                foreach (string page in new[] { "wpAutoDiscovery", "wpPowerUsers", "wpDatabase", "wpUsersGroups" })
                    Assert.False(Find<WizardPage>(qs, page).Enabled, page);
                Assert.True(Find<WizardPage>(qs, "wpRiskScan").Enabled);
                Assert.False(qs.cbEnableAutoDiscovery.Checked);
                Assert.True(Find<RadioButton>(qs, "rbDoNotConfigureDatabase").Checked);
                Assert.NotEqual("", Find<Label>(qs, "lblScanDevices").Text);
                qs.DialogResult = DialogResult.OK;
            }
        }

        [Fact]
        public void FinishSavesTheScanAutoDiscoveryAndPowerUsersSettings()
        {
            RecordingFramework framework = new RecordingFramework();
            framework.Answer = delegate(string method, object[] list)
            {
                if (method != "PowerUsers")
                    return null;
                // as the policies page does: the power user is added to the policy it is handed
                PolicySettings policy = (PolicySettings)list[0];
                policy.AddSubNode("PowerUsers", "User");
                policy.SetSubNodeProperty("isGroup", "1");
                policy.SetSubNodeProperty("sid", "S-1-5-32-544");
                policy.SetSubNodeProperty("description", "Administrators");
                policy.SetSubNodeProperty("name", "Administrators");
                return true;
            };
            string policyGuid = new AutoProtectSettings().GetProperty("DefaultPolicy");
            SetAutoDiscovery("0");

            using (QuickStart qs = new QuickStart())
            {
                qs.Framework = framework;
                qs.Show();
                // behind the licence check: what a licensed user sets on the disabled pages
                qs.cbEnableAutoDiscovery.Checked = true;
                Find<CheckBox>(qs, "cbSetEndPointSecurityPowerUsers").Checked = true;
                ClickLink(Find<LinkLabel>(qs, "llPowerUsers"));
                Assert.Equal("Administrators", Find<Label>(qs, "lblPowerUsers").Text);

                Wizard wizard = Find<Wizard>(qs, "wizard1");
                WizardPage finish = Find<WizardPage>(qs, "wpFinish");
                while (wizard.Page != finish)
                    wizard.btnNext.PerformClick();
                WaitFor(delegate { return wizard.btnNext.Enabled && !Find<WizardPage>(qs, "wpStart").Enabled && IsIdle(qs); });
                wizard.btnNext.PerformClick();
                Assert.Equal(DialogResult.OK, qs.DialogResult);
            }

            Assert.Equal(new[] { "idPolicies:PowerUsers", "idDeviceScan:RefreshScanSettings", "idDeviceScan:StartScan" }, framework.Requests.ToArray());
            AutoProtectSettings autoProtect = new AutoProtectSettings();
            Assert.Equal("1", autoProtect.GetProperty("AutoDiscovery"));
            Assert.Equal("0", autoProtect.GetProperty("AutoDeploy"));
            PolicySettings saved = new PolicySettings(policyGuid);
            Assert.True(saved.SelectNode("PowerUsers") && saved.MoveFirstSubNode("User"));
            Assert.Equal("Administrators", saved.GetSubNodeProperty("name"));
        }

        [Fact]
        public void GeneratingWindowsGroupsReportsTheMissingHostAndLeavesThePolicy()
        {
            Policies policies = new Policies();
            Assert.True(policies.MoveFirstPolicy());
            string policyName = policies.GetProperty("policyName");
            string policyFile = new PolicySettings(policies.GetProperty("policyGUID")).FileName;
            string before = File.ReadAllText(policyFile);
            List<string> seen = new List<string>();
            DialogResult result;

            using (new ModalDriver(delegate(Form form)
            {
                if (IsMessageBox(form))
                {
                    seen.Add(MessageText(form));
                    Answer(form, "OK");
                }
                else
                {
                    CheckedListBox groups = Find<CheckedListBox>(form, "clbGroups");
                    seen.Add(groups.Items.Count + " " + groups.CheckedItems.Count);
                    Find<Button>(form, "btnOK").PerformClick();
                }
            }))
            {
                result = CreateGroups.WindowsGroupsUtilities.GenerateWindowsGroups(null, policyName);
            }

            Assert.Equal(DialogResult.Cancel, result);
            Assert.Equal("2 2", seen[0]);
            Assert.Contains("not available", seen[1]);
            Assert.Equal(before, File.ReadAllText(policyFile));
        }

        #region Helpers

        private static string SetIni(string key, string value)
        {
            CRMIIni ini = new CRMIIni();
            ini.Begin();
            string old = ini.GetProperty(key);
            ini.SetProperty(key, value);
            ini.Commit();
            return old;
        }

        private static void SetMisc(string key, string value)
        {
            Miscellaneous misc = new Miscellaneous();
            misc.Begin();
            misc.SetModule("Initializer");
            misc.SetProperty(key, value);
            misc.Commit();
        }

        private static string GetMisc(string key)
        {
            Miscellaneous misc = new Miscellaneous();
            misc.SetModule("Initializer");
            return misc.GetProperty(key);
        }

        private static void SetAutoDiscovery(string value)
        {
            AutoProtectSettings autoProtect = new AutoProtectSettings();
            autoProtect.Begin();
            autoProtect.SetProperty("AutoDiscovery", value);
            autoProtect.Commit();
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        private static void ClickLink(LinkLabel link)
        {
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
        }

        private static bool IsIdle(QuickStart qs)
        {
            BackgroundWorker worker = (BackgroundWorker)typeof(QuickStart)
                .GetField("saveOptionsWorker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(qs);
            return !worker.IsBusy;
        }

        private static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        private static bool IsMessageBox(Form form)
        {
            return form.GetType().Name == "MessageBoxForm";
        }

        /// <summary>
        /// The text of a message box (Mono keeps it in a field of its message box form).
        /// </summary>
        private static string MessageText(Form form)
        {
            FieldInfo field = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return field == null ? form.Text : (string)field.GetValue(form);
        }

        private static void Answer(Form messageBox, string button)
        {
            foreach (Control control in messageBox.Controls)
            {
                if (control is Button && control.Text.Replace("&", "") == button)
                {
                    ((Button)control).PerformClick();
                    return;
                }
            }
            throw new InvalidOperationException("no button " + button);
        }

        /// <summary>
        /// Acts once on each dialog that opens while it lives, from a timer of the UI thread (so
        /// also inside the modal loops of ShowDialog).
        /// </summary>
        private sealed class ModalDriver : IDisposable
        {
            private readonly Timer timer = new Timer();
            private readonly List<Form> handled = new List<Form>();
            private readonly Action<Form> act;

            public ModalDriver(Action<Form> act)
            {
                this.act = act;
                timer.Interval = 100;
                timer.Tick += Tick;
                timer.Start();
            }

            private void Tick(object sender, EventArgs e)
            {
                foreach (Form form in new List<Form>(EnumerateForms()))
                {
                    if (!form.Visible || handled.Contains(form))
                        continue;
                    handled.Add(form);
                    form.BeginInvoke(new MethodInvoker(delegate { act(form); }));
                }
            }

            private static IEnumerable<Form> EnumerateForms()
            {
                foreach (Form form in Application.OpenForms)
                    yield return form;
            }

            public void Dispose()
            {
                timer.Stop();
                timer.Dispose();
            }
        }

        /// <summary>
        /// The host: records "recipient:method" of each request.
        /// </summary>
        private class RecordingFramework : IFramework
        {
            public readonly List<string> Requests = new List<string>();
            public Func<string, object[], object> Answer = delegate { return null; };

            public object SendRequest(string senderId, string recipientId, string method, bool bringToFront, params object[] list)
            {
                return SendRequest(senderId, recipientId, method, bringToFront, true, list);
            }

            public object SendRequest(string senderId, string recipientId, string method, bool bringToFront, bool loadPlugin, params object[] list)
            {
                Requests.Add(recipientId + ":" + method);
                return Answer(method, list);
            }

            public void BroadcastRequest(string senderId, string method, params object[] list)
            {
                Requests.Add("*:" + method);
            }

            public object GetSharedObject(string name) { return null; }

            public void SetSharedObject(string name, object value) { }

            public ServicesManager ServicesManager { get { return null; } }

            public void ShowBottomNoteBar(string message, BottomNoteType type, EventHandler onClick) { }

            public void SetStatusBar(string text, int progress, bool showProgress) { }
        }

        #endregion
    }
}
