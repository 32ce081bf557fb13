using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CommonUtils.PropertyPage;
using CommonUtils.Wizard;
using ESECCrmi;
using ESECCrmi.Settings;
using LandetroAppFramework;
using Xunit;
using static Security.Tests.ConsoleHost;

namespace Security.Tests
{
    /// <summary>
    /// The console's start (002's Main) and its host: FormApplication.Run shows the main window,
    /// finds the [Page] classes and hands itself to the application initializer; the dialogs of
    /// CommonUtils are driven through their buttons.
    /// </summary>
    public class FrameworkTests
    {
        public FrameworkTests()
        {
            TestEnvironment.Ensure();
        }

        [Fact]
        public void ConsoleStartShowsTheStartupDialogThenTheMainWindowWithThePageTreeAndTheStartPage()
        {
            new Licensing().SetLicenseKey("not-a-valid-key");
            Miscellaneous misc = new Miscellaneous();
            misc.Begin();
            misc.SetModule("Initializer");
            misc.SetProperty("ShowQSD", "0");
            misc.Commit();
            List<string> dialogs = new List<string>();
            List<string> tree = new List<string>();
            string selected = null;

            int ticks = 0;
            RunMain(delegate
            {
                foreach (Form form in OpenForms().Where(f => f.Visible && f.Modal && !dialogs.Contains(f.GetType().Name)))
                {
                    dialogs.Add(form.GetType().Name);
                    form.Close();
                }
                // the main window is visible before the start page is selected and the start-up
                // dialog is shown; the tree is read after the dialog (or 10 s without it)
                Form main = MainForm();
                if (main == null || !main.Visible || OpenForms().Any(f => f.Visible && f.Modal) || (dialogs.Count == 0 && ++ticks < 100))
                    return;
                if (tree.Count == 0)
                {
                    TreeView navigation = GetField<TreeView>(main, "navigationTree");
                    tree.AddRange(navigation.Nodes.Cast<TreeNode>().Select(n => n.Text + "(" + n.Nodes.Count + ")"));
                    selected = navigation.SelectedNode.FullPath;
                }
                CloseWhenIdle(main);
            });

            Assert.Equal(new[] { "StartupDialog" }, dialogs);
            Assert.Equal(new[] { "Status(5)", "Activity(2)", "Configuration(4)", "Scanning(0)", "General(0)" }, tree);
            Assert.Equal(@"Status\General", selected);
        }

        [Fact]
        public void ProductDisabledEndsTheStartWithItsMessage()
        {
            List<string> messages = new List<string>();
            bool mainShown = false;
            SetProductDisabled("1");
            try
            {
                AnswerMessages(messages, DialogResult.OK);
                RunMain(delegate { mainShown |= MainForm() != null; });
            }
            finally
            {
                SetProductDisabled("0");
            }

            Assert.False(mainShown);
            Assert.Equal(new[] { new Branding().GetProperty("ProductNameShort") + " has been disabled by your administrator." }, messages);
        }

        [Fact]
        public void ToolsMenuOpensTheGeneralStatusPagesWizardsAndTheirOkRefreshesThePages()
        {
            List<string> shown = new List<string>();
            string selected = null;
            bool loadedBefore = true, loadedAfter = false;

            RunConsole(delegate(IFramework framework)
            {
                ToolStripItemCollection tools = ((ToolStripMenuItem)MainForm().MainMenuStrip.Items[0]).DropDownItems;
                loadedBefore = FindControl<Control>("General.GeneralPage") != null;
                WhenShown<Initializer.QuickStart>(delegate(Initializer.QuickStart wizard)
                {
                    shown.Add(wizard.Text);
                    wizard.DialogResult = DialogResult.OK;
                });
                tools[0].PerformClick();
                // automatic discovery is off: the computers page follows
                selected = GetField<TreeView>(MainForm(), "navigationTree").SelectedNode.FullPath;

                WhenShown<ImportExport.ImportExportDialog>(delegate(ImportExport.ImportExportDialog wizard)
                {
                    shown.Add(wizard.Text);
                    wizard.DialogResult = DialogResult.OK;
                });
                tools[1].PerformClick();
                // the general page is asked to refresh all, loaded for it
                loadedAfter = FindControl<Control>("General.GeneralPage") != null;
            });

            Assert.Equal(new[] { "Quick Start", "Import and Export" }, shown);
            Assert.Equal(@"Configuration\Computers", selected);
            Assert.False(loadedBefore);
            Assert.True(loadedAfter);
        }

        [Fact]
        public void PageLoadsOnlyWhenARequestMayLoadItAndItsFailedRequestComesBackAsNull()
        {
            object withoutLoading = "not called", failed = "not called", answered = null;

            RunConsole(delegate(IFramework framework)
            {
                withoutLoading = framework.SendRequest("test", "idComputers", "IsPolicyAssigned", false, false, "General control");
                failed = framework.SendRequest("test", "idComputers", "IsPolicyAssigned", false, true);
                answered = framework.SendRequest("test", "idComputers", "IsPolicyAssigned", false, true, "General control");
            });

            Assert.Null(withoutLoading);
            Assert.Null(failed);
            Assert.IsType<bool>(answered);
        }

        [Fact]
        public void WizardMovesNextAndBackWithThePageEvents()
        {
            List<string> events = new List<string>();
            using (Form form = new Form())
            {
                Wizard wizard = new Wizard();
                WizardPage start = NewPage("start", events), skipped = NewPage("skipped", events), last = NewPage("last", events);
                skipped.Enabled = false;
                form.Controls.Add(wizard);
                wizard.Controls.AddRange(new Control[] { start, skipped, last });
                wizard.Pages.AddRange(new WizardPage[] { start, skipped, last });
                start.ValidatingContent += delegate(object sender, System.ComponentModel.CancelEventArgs e) { e.Cancel = events.Count == 0; events.Add("validate start"); };
                form.Show();

                Assert.Same(start, wizard.Page);
                wizard.btnNext.PerformClick();
                Assert.Same(start, wizard.Page);
                wizard.btnNext.PerformClick();
                Assert.Same(last, wizard.Page);
                Assert.True(last.Visible);
                Assert.False(start.Visible);
                PressButton(wizard, "btnBack");
                Assert.Same(start, wizard.Page);
                wizard.btnNext.PerformClick();
                wizard.btnNext.PerformClick();

                Assert.Equal(new[] { "validate start", "validate start", "close start -> last", "show last from next",
                    "show start from back", "validate start", "close start -> last", "show last from next", "close last -> " }, events);
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
        }

        [Fact]
        public void PropertyPageOkSavesAndCancelDoesNot()
        {
            using (TestPropertyPage ok = new TestPropertyPage(true), refused = new TestPropertyPage(false), cancelled = new TestPropertyPage(true))
            {
                ok.Initialize(true, null);
                ok.Show();
                ok.ClickButton("btnOK");
                refused.Show();
                refused.ClickButton("btnOK");
                cancelled.Show();
                cancelled.ClickButton("btnCancel");

                Assert.Equal("saved new", ok.Saved);
                Assert.Equal(DialogResult.OK, ok.DialogResult);
                Assert.Null(refused.Saved);
                Assert.Equal(DialogResult.None, refused.DialogResult);
                Assert.Null(cancelled.Saved);
                Assert.Equal(DialogResult.Cancel, cancelled.DialogResult);
            }
        }

        [Fact]
        public void PropertyDialogsHaveTheirTabsAndButtonsInsideTheirWindow()
        {
            List<string> dialogs = new List<string>(), outside = new List<string>();
            foreach (Type type in new[] { "Computers", "DeviceScan", "LogsBrowser", "ProtectionPolicies", "ConfigDatabase" }
                .SelectMany(name => Assembly.Load(name).GetTypes()).Where(t => t.IsSubclassOf(typeof(PropertyPageBase))))
            {
                ConstructorInfo constructor = type.GetConstructors()[0];
                using (Form dialog = (Form)constructor.Invoke(new object[constructor.GetParameters().Length]))
                {
                    // the handle lays the dialog out in the client size its resources set
                    Assert.NotEqual(IntPtr.Zero, dialog.Handle);
                    dialogs.Add(type.Name);
                    foreach (string name in new[] { "tabProperties", "btnOK", "btnCancel", "btnApply" })
                    {
                        if (!dialog.ClientRectangle.Contains(dialog.Controls.Find(name, false)[0].Bounds))
                            outside.Add(type.Name + "." + name);
                    }
                }
            }

            Assert.Contains("BlackListProperty", dialogs);
            Assert.Contains("AreaDefinitionBuilder", dialogs);
            Assert.Empty(outside);
        }

        #region Helpers

        private static void SetProductDisabled(string value)
        {
            GeneralSettings settings = new GeneralSettings();
            settings.Begin();
            settings.SetProperty("ProductDisabled", value);
            settings.Commit();
        }

        private static WizardPage NewPage(string name, List<string> events)
        {
            WizardPage page = new WizardPage();
            page.Text = name;
            page.ShowFromNext += delegate { events.Add("show " + name + " from next"); };
            page.ShowFromBack += delegate { events.Add("show " + name + " from back"); };
            page.CloseFromNext += delegate(object sender, PageEventArgs e) { events.Add("close " + name + " -> " + (e.Page == null ? "" : e.Page.Text)); };
            return page;
        }

        private static void PressButton(Control parent, string name)
        {
            ((Button)parent.Controls.Find(name, true)[0]).PerformClick();
        }

        private class TestPropertyPage : PropertyPageBase
        {
            public string Saved;

            public TestPropertyPage(bool valid)
            {
                ValidateData += delegate { return valid; };
                SaveData += delegate(bool isNew, PropertyPageBase sender) { Saved = "saved" + (isNew ? " new" : ""); };
            }

            public void ClickButton(string name)
            {
                PressButton(this, name);
            }
        }

        #endregion
    }
}
