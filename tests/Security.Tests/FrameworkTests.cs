using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommonUtils.PropertyPage;
using CommonUtils.Wizard;
using LandetroAppFramework;
using LandetroAppFramework.Interfaces;
using LandetroAppFramework.UI;
using Xunit;
using static Security.Tests.ConsoleHost;

namespace Security.Tests
{
    /// <summary>
    /// The console's host as Program runs it: FormApplication.Run shows the main window, finds the
    /// [Page] classes and hands itself to the application initializer, which here sends the
    /// requests under test; the dialogs of CommonUtils are driven through their buttons.
    /// </summary>
    public class FrameworkTests
    {
        public FrameworkTests()
        {
            TestEnvironment.Ensure();
            FrameworkTestPage.Instances.Clear();
            FrameworkTestOtherPage.Instances.Clear();
        }

        [Fact]
        public void PageIsCreatedOnFirstRequestWithIdFrameworkAndLoadAndClosedOnExit()
        {
            string id = typeof(FrameworkTestPage).FullName;
            IFramework host = null;
            object withoutLoading = null, first = null, second = null;
            string loadedBeforeShown = null;

            RunConsole(delegate(IFramework framework)
            {
                host = framework;
                withoutLoading = framework.SendRequest("test", id, "ping", false, false);
                Assert.Empty(FrameworkTestPage.Instances);
                first = framework.SendRequest("test", id, "ping", false, true, "a");
                loadedBeforeShown = FrameworkTestPage.Instances[0].SeenAtLoad;
                second = framework.SendRequest("test", id, "ping", true);
            });

            Assert.Null(withoutLoading);
            Assert.Equal("ping:test:a", first);
            Assert.Equal("ping:test:", second);
            FrameworkTestPage page = Assert.Single(FrameworkTestPage.Instances);
            Assert.Equal(id + " " + true, loadedBeforeShown);
            Assert.Equal(1, page.Loads);
            Assert.True(page.Selected);
            Assert.True(page.Closed);
        }

        [Fact]
        public void BroadcastReachesOnlyLoadedPages()
        {
            RunConsole(delegate(IFramework framework)
            {
                framework.SendRequest("test", typeof(FrameworkTestPage).FullName, "ping", false, true);
                framework.BroadcastRequest("idMonitorMain", "RefreshAll");
            });

            Assert.Contains("RefreshAll:idMonitorMain:", Assert.Single(FrameworkTestPage.Instances).Requests);
            Assert.Empty(FrameworkTestOtherPage.Instances);
        }

        [Fact]
        public void ExceptionInOnRequestComesBackAsNull()
        {
            string id = typeof(FrameworkTestPage).FullName;
            object failed = "not called", after = null;

            RunConsole(delegate(IFramework framework)
            {
                failed = framework.SendRequest("test", id, "fail", false, true);
                after = framework.SendRequest("test", id, "ping", false, true);
            });

            Assert.Null(failed);
            Assert.Equal("ping:test:", after);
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

        #region Helpers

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

    /// <summary>a page found by its [Page] attribute; it answers "ping" and throws on "fail"</summary>
    [Page]
    public class FrameworkTestPage : PageControl
    {
        public static readonly List<FrameworkTestPage> Instances = new List<FrameworkTestPage>();
        public readonly List<string> Requests = new List<string>();
        public string SeenAtLoad;
        public int Loads;
        public bool Selected;
        public bool Closed;

        public FrameworkTestPage()
        {
            Instances.Add(this);
            Load += delegate
            {
                Loads++;
                SeenAtLoad = ID + " " + (Framework != null);
            };
        }

        public override void OnSelect()
        {
            base.OnSelect();
            Selected = isActive;
        }

        public override void OnClose()
        {
            Closed = true;
        }

        public override object OnRequest(string senderId, string method, params object[] list)
        {
            if (method == "fail")
                throw new InvalidOperationException("request failed");
            string answer = method + ":" + senderId + ":" + (list != null && list.Length > 0 ? list[0] : "");
            Requests.Add(answer);
            return answer;
        }
    }

    /// <summary>a page nothing sends a request to</summary>
    [Page]
    public class FrameworkTestOtherPage : PageControl
    {
        public static readonly List<FrameworkTestOtherPage> Instances = new List<FrameworkTestOtherPage>();

        public FrameworkTestOtherPage()
        {
            Instances.Add(this);
        }
    }

    /// <summary>the first of the test pages, shown at start</summary>
    [Page]
    public class FrameworkTestHomePage : PageControl
    {
    }
}
