extern alias ComputersPart;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ComputersPart::Computers;
using ESECCrmi;
using LandetroAppFramework;
using LandetroAppFramework.Interfaces;
using Xunit;
using static Security.Tests.ConsoleHost;

namespace Security.Tests
{
    /// <summary>
    /// The computers page (idComputers) as the console loads it: the framework creates it on the
    /// first request, its Load shares the computer store, and its handlers and requests work on
    /// the stored computers, groups and activity log. Adding and the page's own deploy actions sit
    /// behind the licence check (every key is refused here), so those tests start behind it.
    /// The part is referenced under an alias: its global namespace Computers would hide the type
    /// ESECCrmi.Computers in the other test files.
    /// </summary>
    public class ComputersPageTests
    {
        private const string PolicyGuid = "a5c1f9d2-3b4e-4f60-8d7a-1e2b3c4d5e6f";
        private const string OtherPolicyGuid = "0f0e0d0c-0b0a-4909-8807-060504030201";

        public ComputersPageTests()
        {
            TestEnvironment.Ensure();
            TestEnvironment.ResetData();
            ClearStore();
        }

        [Fact]
        public void AddComputersTakesTypedNamesRefusesABlankOneAndTheUnlicensedSaveKeepsTheStore()
        {
            List<string> messages = new List<string>();
            List<string> listed = null;
            bool addEnabledWhenEmpty = true, openAfterNext = false, finishWhenEmpty = true;

            RunPage(delegate(IFramework framework, ComputersPlugIn page)
            {
                // the page's own add action refuses at once without a licence
                AnswerMessages(messages, DialogResult.OK);
                Call(page, "actionLinkAddComputer_LinkClicked", null, null);

                // behind that check: the wizard as the page sets it up
                AddComputers dialog = new AddComputers();
                dialog.PoliciesLogging = new PoliciesLogging();
                dialog.CrmiComputersLock = GetField<object>(page, "crmiComputersLock");
                dialog.CrmiComputers = GetField<ESECCrmi.Computers>(page, "crmiComputers");
                dialog.PolicyGuid = PolicyGuid;
                dialog.Show();
                finishWhenEmpty = GetField<CommonUtils.Wizard.Wizard>(dialog, "wizard1").btnNext.Enabled;
                TextBox name = GetField<TextBox>(dialog, "edComputer");
                Button add = GetField<Button>(dialog, "btnAdd");
                foreach (string typed in new[] { "pc-one", "PC-Two", "pc-one", "   ", "1.2.3.99999" })
                {
                    name.Text = typed;
                    add.PerformClick();
                }
                // a text file's lines, imported (on the page's thread) while the box holds a range
                name.Text = "10.0.0.1-10.0.0.9";
                string file = Path.Combine(TestEnvironment.Root, "computers.txt");
                File.WriteAllLines(file, new[] { "pc-three", "10.1.2.3" });
                typeof(AddComputers).GetProperty("SafeFileName", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dialog, file, null);
                Thread import = new Thread(() => Call(dialog, "LoadComputersFromFile"));
                import.Start();
                Pump(() => !import.IsAlive, 10000);
                name.Text = "";
                addEnabledWhenEmpty = add.Enabled;

                listed = new List<string>(GetField<SortedList<string, string>>(dialog, "computersList").Values);
                Call(dialog, "pageComputers_CloseFromNext", null, null);
                Pump(() => false, 300);
                openAfterNext = dialog.Visible;
                dialog.Dispose();
            });

            Assert.Equal(new[] { "10.1.2.3", "pc-one", "pc-three", "PC-Two" }, listed);
            Assert.False(addEnabledWhenEmpty);
            Assert.False(finishWhenEmpty);
            Assert.True(openAfterNext);
            Assert.Equal(4, messages.Count);
            Assert.Contains(Resource("DenyComputerAdd"), messages[0]);
            Assert.Equal(Resource("AddComputersInvalidIPComputer"), messages[1]);
            Assert.Equal(Resource("AddComputersInvalidIPComputer"), messages[2]);
            Assert.Contains(Resource("DenyComputerAdd"), messages[3]);
            Assert.Equal(0, StoredCount());
        }

        [Fact]
        public void ThePolicyPageOfAddComputersOffersFinishOnlyOnceAPolicyIsSelected()
        {
            bool finishBefore = true, finishAfter = false;

            RunPage(delegate(IFramework framework, ComputersPlugIn page)
            {
                // behind the licence check: the wizard as the page builds it for another page's request
                AddComputers dialog = new AddComputers();
                dialog.PoliciesLogging = new PoliciesLogging();
                dialog.CrmiComputersLock = GetField<object>(page, "crmiComputersLock");
                dialog.CrmiComputers = GetField<ESECCrmi.Computers>(page, "crmiComputers");
                dialog.NoPolicySelection = false;
                dialog.SelectedComputers = new List<string> { "pc-one", "pc-two" };
                dialog.Show();
                Pump(() => false, 200);
                Button finish = GetField<CommonUtils.Wizard.Wizard>(dialog, "wizard1").btnNext;
                finishBefore = finish.Enabled;
                GetField<ListView>(dialog, "vlvPolicies").SelectedIndices.Add(0);
                Pump(() => false, 200);
                finishAfter = finish.Enabled;
                dialog.Dispose();
            });

            Assert.False(finishBefore);
            Assert.True(finishAfter);
        }

        [Fact]
        public void GroupIsCreatedRenamedAndNotDeletedWhileItHasComputers()
        {
            List<string> messages = new List<string>();
            string selectedAfterCreate = null, groupGuid = null;

            RunPage(delegate(IFramework framework, ComputersPlugIn page)
            {
                WhenDialog(delegate(Form dialog)
                {
                    if (!(dialog is AddGroup))
                        return false;
                    GetField<TextBox>(dialog, "edGroupName").Text = "Sales";
                    GetField<Button>(dialog, "btnOK").PerformClick();
                    return true;
                });
                Call(page, "actionLinkNewGroup_LinkClicked", null, null);
                TreeView tree = Tree(page);
                selectedAfterCreate = tree.SelectedNode.Text;
                groupGuid = (string)tree.SelectedNode.Tag;

                Call(page, "navPnComputers_BeforeLabelEdit", null, new NodeLabelEditEventArgs(tree.SelectedNode));
                Call(page, "navPnComputers_AfterLabelEdit", null, new NodeLabelEditEventArgs(tree.SelectedNode, " Marketing "));
                WaitForList(page);

                // a computer in the group: the group cannot be deleted
                StoreComputer("pc-sales", PolicyGuid, false, 0, 40000, groupGuid);
                framework.SendRequest("idStatusComm", "idComputers", "RefreshComputers", false, false);
                SelectGroup(page, groupGuid);
                AnswerMessages(messages, DialogResult.Yes);
                Call(page, "deleteToolStripMenuItem_Click", null, null);
            });

            Assert.Equal("Sales", selectedAfterCreate);
            Assert.Equal(new[] { Resource("DeleteNonEmptyGroup") }, messages);
            Assert.Equal(new[] { "Marketing" }, GroupNames());
            Assert.Equal(groupGuid, GroupGuid("Marketing"));
        }

        [Fact]
        public void DeployNowFromTheAgentsPageSchedulesTheListedComputersNow()
        {
            string a = StoreComputer("pc-a", PolicyGuid, true, 0, 0, "");
            string b = StoreComputer("pc-b", PolicyGuid, true, 0, 0, "");
            string c = StoreComputer("pc-c", PolicyGuid, true, 0, 0, "");
            double before = DateTime.Now.AddSeconds(-1).ToOADate();

            RunPage(delegate(IFramework framework, ComputersPlugIn page)
            {
                framework.SendRequest("idMonitorAgents", "idComputers", "DeployNowComputers", true, new List<string> { a, c });
            });

            Assert.True(Stored(a).ScheduleDeployment >= before);
            Assert.True(Stored(c).ScheduleDeployment >= before);
            Assert.Equal(0, Stored(b).ScheduleDeployment);
        }

        [Fact]
        public void DeployOnSelectedComputersSkipsThoseWithoutPolicyOrPendingDeployment()
        {
            string pending = StoreComputer("pc-pending", PolicyGuid, true, 0, 0, "");
            string noPolicy = StoreComputer("pc-nopolicy", "", true, 0, 0, "");
            string upToDate = StoreComputer("pc-uptodate", PolicyGuid, false, 0, 40000, "");
            string uninstall = StoreComputer("pc-uninstall", "", true, 1, 40000, "");

            RunPage(delegate(IFramework framework, ComputersPlugIn page)
            {
                // behind the licence check of the deploy action: the selected computers' guids
                Call(page, "DeployOnComputers", new List<string> { pending, noPolicy, upToDate, uninstall }, false, false);
            });

            Assert.NotEqual(0, Stored(pending).ScheduleDeployment);
            Assert.NotEqual(0, Stored(uninstall).ScheduleDeployment);
            Assert.Equal(0, Stored(noPolicy).ScheduleDeployment);
            Assert.Equal(0, Stored(upToDate).ScheduleDeployment);
        }

        [Fact]
        public void RemovingWithoutUninstallDeletesTheSelectedComputers()
        {
            StoreComputer("pc-a", PolicyGuid, false, 0, 40000, "");
            StoreComputer("pc-b", PolicyGuid, true, 0, 0, "");
            string kept = StoreComputer("pc-kept", PolicyGuid, false, 0, 40000, "");

            RunPage(delegate(IFramework framework, ComputersPlugIn page)
            {
                SelectComputers(page, "pc-a", "pc-b");
                AnswerMessages(new List<string>(), DialogResult.Yes);
                Call(page, "deleteComputersWithoutUninstallMenuItem_Click", null, null);
                WaitForDelete(page);
            });

            Assert.Equal(1, StoredCount());
            Assert.NotNull(Stored(kept));
            Assert.Equal(2, ActivityMessages().FindAll(m => m.Contains("pc-a") || m.Contains("pc-b")).Count);
        }

        [Fact]
        public void RemovingWithUninstallMarksInstalledComputersAndDeletesNeverInstalledOnes()
        {
            string installed = StoreComputer("pc-installed", PolicyGuid, false, 0, 40000, "");
            StoreComputer("pc-new", PolicyGuid, true, 0, 0, "");

            RunPage(delegate(IFramework framework, ComputersPlugIn page)
            {
                SelectComputers(page, "pc-installed", "pc-new");
                // a removal without uninstall, not confirmed, leaves the next removal as it is
                WhenShown<Form>(box => box.DialogResult = DialogResult.No, "MessageBoxForm");
                Call(page, "deleteComputersWithoutUninstallMenuItem_Click", null, null);
                AnswerMessages(new List<string>(), DialogResult.Yes);
                Call(page, "deleteComputersMenuItem_Click", null, null);
                WaitForDelete(page);
            });

            Assert.Equal(1, StoredCount());
            Computer marked = Stored(installed);
            Assert.True(marked.PendingDeployment);
            Assert.Equal((int)DeploymentType.dtUninstall, marked.DeploymentType);
            Assert.Single(ActivityMessages().FindAll(m => m.Contains("pc-new")));
        }

        [Fact]
        public void TheScheduleOrderHoldsAfterAReload()
        {
            string december = StoreComputer("pc-december", PolicyGuid, true, 0, 0, "");
            string january = StoreComputer("pc-january", PolicyGuid, true, 0, 0, "");
            StoreComputer("pc-unscheduled", PolicyGuid, false, 0, 40000, "");
            ESECCrmi.Computers store = new ESECCrmi.Computers();
            store.Begin();
            store.GetComputerByGuid(december).ScheduleDeployment = new DateTime(2026, 12, 1).ToOADate();
            store.GetComputerByGuid(january).ScheduleDeployment = new DateTime(2027, 1, 5).ToOADate();
            store.Commit();
            List<string> order = null;

            RunPage(delegate(IFramework framework, ComputersPlugIn page)
            {
                ListView list = GetField<ListView>(page, "lvComputers");
                Call(page, "lvComputers_ColumnClick", list, new ColumnClickEventArgs((int)ComputersColumn.SheduledFor));
                Call(page, "ReloadComputers", true);
                WaitForList(page);
                order = Enumerable.Range(0, list.VirtualListSize).Select(i => ((ComputerRow)Call(page, "GetComputerByIndex", i)).ComputerName).ToList();
            });

            Assert.Equal(new[] { "pc-unscheduled", "pc-december", "pc-january" }, order);
        }

        [Fact]
        public void MoveToGroupPutsTheSelectedComputersInTheChosenGroup()
        {
            string moved = StoreComputer("pc-moved", PolicyGuid, false, 0, 40000, "");
            string stays = StoreComputer("pc-stays", PolicyGuid, false, 0, 40000, "");
            string salesGuid = AddStoredGroup("Sales");

            RunPage(delegate(IFramework framework, ComputersPlugIn page)
            {
                SelectComputers(page, "pc-moved");
                WhenDialog(delegate(Form dialog)
                {
                    ListBox groups = GetField<ListBox>(dialog, "lbEntries");
                    groups.SelectedIndex = groups.Items.IndexOf("Sales");
                    GetField<Button>(dialog, "btnOK").PerformClick();
                    return true;
                });
                Call(page, "actionLinkMoveToGroup_LinkClicked", null, null);
            });

            Assert.Equal(salesGuid, Stored(moved).GroupGuid);
            Assert.Equal("", Stored(stays).GroupGuid);
        }

        [Fact]
        public void AssigningAPolicyMarksTheComputersForInstallOrUpdate()
        {
            string installed = StoreComputer("pc-installed", OtherPolicyGuid, false, 0, 40000, "");
            string without = StoreComputer("pc-without", "", false, 0, 0, "");

            RunPage(delegate(IFramework framework, ComputersPlugIn page)
            {
                SelectComputers(page, "pc-installed", "pc-without");
                WhenDialog(delegate(Form dialog)
                {
                    GetField<ListBox>(dialog, "lbEntries").SelectedIndex = 0;
                    GetField<Button>(dialog, "btnOK").PerformClick();
                    return true;
                });
                Call(page, "actionLinkAssignPolicy_LinkClicked", null, null);
            });

            Assert.Equal(PolicyGuid, Stored(installed).PolicyGuid);
            Assert.Equal((int)DeploymentType.dtUpdate, Stored(installed).DeploymentType);
            Assert.True(Stored(without).PendingDeployment);
            Assert.Equal(PolicyGuid, Stored(without).PolicyGuid);
            Assert.Equal((int)DeploymentType.dtInstall, Stored(without).DeploymentType);
        }

        [Fact]
        public void SetDescriptionStoresTheComputersAlias()
        {
            string computer = StoreComputer("pc-desk", PolicyGuid, false, 0, 40000, "");

            RunPage(delegate(IFramework framework, ComputersPlugIn page)
            {
                SelectComputers(page, "pc-desk");
                WhenDialog(delegate(Form dialog)
                {
                    GetField<TextBox>(dialog, "edDescription").Text = " front desk ";
                    GetField<Button>(dialog, "btnOK").PerformClick();
                    return true;
                });
                Call(page, "actionLinkSetDescription_LinkClicked", null, null);
            });

            Assert.Equal("front desk", Stored(computer).Alias);
        }

        [Fact]
        public void LogonCredentialsKeepAnUnchangedPasswordAndInheritKeepsTheStoredLogon()
        {
            string computer = StoreComputer("pc-logon", PolicyGuid, false, 0, 40000, "");
            SetLogon(computer, "0", "admin", "cipher");
            Computer renamed = null;

            RunPage(delegate(IFramework framework, ComputersPlugIn page)
            {
                SelectComputers(page, "pc-logon");
                WhenDialog(delegate(Form dialog)
                {
                    GetField<TextBox>(dialog, "edUserName").Text = "administrator";
                    GetField<Button>(dialog, "btnOK").PerformClick();
                    return true;
                });
                Call(page, "SetLogonCredentialsToolStripMenuItem_Click", null, null);
                renamed = Stored(computer);

                WhenDialog(delegate(Form dialog)
                {
                    GetField<RadioButton>(dialog, "rbInherit").Checked = true;
                    GetField<Button>(dialog, "btnOK").PerformClick();
                    return true;
                });
                Call(page, "SetLogonCredentialsToolStripMenuItem_Click", null, null);
            });

            Assert.Equal("administrator", renamed.LoginUserName);
            Assert.Equal("cipher", renamed.LoginUserPassword);
            Computer inherited = Stored(computer);
            Assert.Equal("1", inherited.InheritLogonCredentials);
            Assert.Equal("administrator", inherited.LoginUserName);
            Assert.Equal("cipher", inherited.LoginUserPassword);
        }

        [Fact]
        public void ScheduleFromTheAgentsPageStoresTheChosenTime()
        {
            string listed = StoreComputer("pc-listed", PolicyGuid, true, 0, 0, "");
            string other = StoreComputer("pc-other", PolicyGuid, true, 0, 0, "");
            double chosen = 0;

            RunPage(delegate(IFramework framework, ComputersPlugIn page)
            {
                WhenDialog(delegate(Form dialog)
                {
                    chosen = ((ScheduleDeployment)dialog).ScheduleData;
                    GetField<Button>(dialog, "btnOK").PerformClick();
                    return true;
                });
                framework.SendRequest("idMonitorAgents", "idComputers", "ScheduleDeployForComputers", false, new List<string> { listed });
            });

            Assert.True(chosen > DateTime.Now.ToOADate());
            Assert.Equal(chosen, Stored(listed).ScheduleDeployment);
            Assert.Equal(0, Stored(other).ScheduleDeployment);
        }

        [Fact]
        public void AutoDiscoveryFromTheQuickStartChangesOnlyTheSettingsInMemory()
        {
            ESECCrmi.Settings.AutoProtectSettings memory = new ESECCrmi.Settings.AutoProtectSettings();
            memory.Begin();
            memory.Cancel();

            RunPage(delegate(IFramework framework, ComputersPlugIn page)
            {
                WhenDialog(delegate(Form dialog)
                {
                    GetField<CheckBox>(dialog, "cbAutoDiscovery").Checked = true;
                    GetField<RadioButton>(dialog, "rbDomains").Checked = true;
                    GetField<TextBox>(dialog, "edDomains").Text = "SALES,LAB";
                    GetField<Button>(dialog, "btnOK").PerformClick();
                    return true;
                });
                framework.SendRequest("initializer", "idComputers", "AutoDiscovery", false, true, new object[] { memory });
            });

            Assert.Equal("1", memory.GetProperty("AutoDiscovery"));
            Assert.Equal("1", memory.GetProperty("DiscoveryArea"));
            Assert.Equal("SALES;LAB", memory.GetProperty("DiscoveryDomains"));
            Assert.Equal(PolicyGuid, memory.GetProperty("DefaultPolicy"));
            ESECCrmi.Settings.AutoProtectSettings file = new ESECCrmi.Settings.AutoProtectSettings();
            file.Begin();
            file.Cancel();
            Assert.Equal("0", file.GetProperty("AutoDiscovery"));
        }

        [Fact]
        public void PolicyChangedMarksTheComputersOfThatPolicyForUpdateAndIsPolicyAssignedAnswers()
        {
            string installed = StoreComputer("pc-installed", PolicyGuid, false, 0, 40000, "");
            string notYet = StoreComputer("pc-notyet", PolicyGuid, true, 0, 0, "");
            string other = StoreComputer("pc-other", OtherPolicyGuid, false, 0, 40000, "");
            object answer = null, assigned = null, unassigned = null;

            RunPage(delegate(IFramework framework, ComputersPlugIn page)
            {
                answer = framework.SendRequest("idPolicies", "idComputers", "PolicyChanged", false, PolicyGuid);
                assigned = framework.SendRequest("idPolicies", "idComputers", "IsPolicyAssigned", false, OtherPolicyGuid);
                unassigned = framework.SendRequest("idPolicies", "idComputers", "IsPolicyAssigned", false, Guid.NewGuid().ToString());
            });

            Assert.Equal(true, answer);
            Assert.Equal(true, assigned);
            Assert.Equal(false, unassigned);
            Assert.True(Stored(installed).PendingDeployment);
            Assert.Equal((int)DeploymentType.dtUpdate, Stored(installed).DeploymentType);
            Assert.Equal((int)DeploymentType.dtInstall, Stored(notYet).DeploymentType);
            Assert.False(Stored(other).PendingDeployment);
        }

        [Fact]
        public void ActivityLogIsTrimmedToThreeThousandAtLoadAndCleared()
        {
            ComputerActivityHistory history = new ComputerActivityHistory();
            history.Begin();
            history.DeleteAllEntries();
            for (int i = 0; i < 3002; i++)
                history.InsertEntry(new ComputerActivityEntry("entry " + i, 40000 + i));
            history.Commit();
            int listedAtLoad = 0, listedAfterClear = -1;
            List<string> storedAtLoad = null;

            RunPage(delegate(IFramework framework, ComputersPlugIn page)
            {
                ListView messages = GetField<ListView>(page, "lvMessages");
                Pump(() => messages.VirtualListSize > 0, 20000);
                listedAtLoad = messages.VirtualListSize;
                storedAtLoad = ActivityMessages();
                Call(page, "clearAllMessagesToolStripMenuItem_Click", null, null);
                listedAfterClear = messages.VirtualListSize;
            });

            Assert.Equal(3000, listedAtLoad);
            Assert.Equal(3000, storedAtLoad.Count);
            Assert.Equal("entry 2", storedAtLoad[0]);
            Assert.Equal(0, listedAfterClear);
            Assert.Empty(ActivityMessages());
        }

        #region Helpers

        /// <summary>
        /// Runs the console's host with the page selected, as the tree does, and the check once its
        /// computers are listed.
        /// </summary>
        private static void RunPage(Action<IFramework, ComputersPlugIn> check)
        {
            RunConsole(delegate(IFramework framework)
            {
                framework.SendRequest("test", "idComputers", "select", true);
                ComputersPlugIn page = FindControl<ComputersPlugIn>();
                Assert.NotNull(page);
                WaitForList(page);
                check(framework, page);
            });
        }

        private static TreeView Tree(ComputersPlugIn page)
        {
            Control panel = GetField<Control>(page, "navPnComputers");
            foreach (Control child in FindAll(panel))
            {
                if (child is TreeView)
                    return (TreeView)child;
            }
            throw new InvalidOperationException("the group tree is missing");
        }

        /// <summary>
        /// Selects a group's node and waits for its computers.
        /// </summary>
        private static void SelectGroup(ComputersPlugIn page, string groupGuid)
        {
            TreeView tree = Tree(page);
            foreach (TreeNode node in tree.Nodes[0].Nodes)
            {
                if ((string)node.Tag == groupGuid)
                    tree.SelectedNode = node;
            }
            WaitForList(page);
        }

        /// <summary>
        /// Waits until the reload thread has listed the store's computers of the group.
        /// </summary>
        private static void WaitForList(ComputersPlugIn page)
        {
            Thread reload = null;
            Pump(delegate
            {
                reload = GetField<Thread>(page, "reloadComputersThread");
                return !reload.IsAlive && GetField<Label>(page, "lblNoComputers").Text != Resource("ProtectionPolicyComputersBusy");
            }, 20000);
            Pump(() => false, 100);
        }

        private static void SelectComputers(ComputersPlugIn page, params string[] names)
        {
            ListView list = GetField<ListView>(page, "lvComputers");
            for (int i = 0; i < list.VirtualListSize; i++)
            {
                ComputerRow row = (ComputerRow)Call(page, "GetComputerByIndex", i);
                if (Array.IndexOf(names, row.ComputerName) >= 0)
                    list.SelectedIndices.Add(i);
            }
            Assert.Equal(names.Length, list.SelectedIndices.Count);
        }

        private static void WaitForDelete(ComputersPlugIn page)
        {
            Pump(() => !GetField<Thread>(page, "deleteComputersThread").IsAlive && !page.DeleteCompThreadIsRunning, 20000);
            WaitForList(page);
        }

        /// <summary>
        /// Handles the next modal form for which handle returns true.
        /// </summary>
        private static void WhenDialog(Func<Form, bool> handle)
        {
            System.Windows.Forms.Timer timer = NewTimer();
            timer.Tick += delegate
            {
                foreach (Form form in OpenForms())
                {
                    if (form.Modal && form.Visible && handle(form))
                    {
                        timer.Stop();
                        return;
                    }
                }
            };
            timer.Start();
        }

        private static string Resource(string name)
        {
            Type resources = typeof(ComputersPlugIn).Assembly.GetType("Computers.Properties.Resources");
            return (string)resources.GetProperty(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null, null);
        }

        private static void ClearStore()
        {
            ESECCrmi.Computers store = new ESECCrmi.Computers();
            store.Begin();
            while (store.GetComputerCount() > 0)
                store.RemoveComputer(store.GetComputerAt(0).ComputerGuid);
            store.Commit();

            List<string> names = GroupNames();
            ComputerGroups groups = new ComputerGroups();
            groups.Begin();
            foreach (string name in names)
                groups.RemoveGroup(name);
            groups.Commit();

            ComputerActivityHistory history = new ComputerActivityHistory();
            history.Begin();
            history.DeleteAllEntries();
            history.Commit();
        }

        private static string StoreComputer(string name, string policyGuid, bool pending, int deploymentType, double lastDeployment, string groupGuid)
        {
            Computer computer = new Computer();
            computer.ComputerName = name;
            computer.ComputerGuid = Guid.NewGuid().ToString();
            computer.PolicyGuid = policyGuid;
            computer.PendingDeployment = pending;
            computer.DeploymentType = deploymentType;
            computer.LastDeployment = lastDeployment;
            computer.GroupGuid = groupGuid;
            computer.InheritLogonCredentials = "1";
            ESECCrmi.Computers store = new ESECCrmi.Computers();
            store.Begin();
            Assert.True(store.AddComputer(computer) >= 0);
            store.Commit();
            return computer.ComputerGuid;
        }

        private static void SetLogon(string computerGuid, string inherit, string user, string password)
        {
            ESECCrmi.Computers store = new ESECCrmi.Computers();
            store.Begin();
            Computer computer = store.GetComputerByGuid(computerGuid);
            computer.InheritLogonCredentials = inherit;
            computer.LoginUserName = user;
            computer.LoginUserPassword = password;
            store.Commit();
        }

        private static string AddStoredGroup(string name)
        {
            ComputerGroups groups = new ComputerGroups();
            groups.Begin();
            string guid = groups.AddGroup(name);
            groups.Commit();
            return guid;
        }

        private static Computer Stored(string computerGuid)
        {
            ESECCrmi.Computers store = new ESECCrmi.Computers();
            store.Begin();
            Computer computer = store.GetComputerByGuid(computerGuid);
            store.Cancel();
            return computer;
        }

        private static int StoredCount()
        {
            ESECCrmi.Computers store = new ESECCrmi.Computers();
            store.Begin();
            int count = store.GetComputerCount();
            store.Cancel();
            return count;
        }

        private static List<string> GroupNames()
        {
            List<string> names = new List<string>();
            ComputerGroups groups = new ComputerGroups();
            groups.Begin();
            for (bool more = groups.MoveFirstGroup(); more; more = groups.MoveNextGroup())
                names.Add(groups.GetProperty("groupName"));
            groups.Cancel();
            return names;
        }

        private static string GroupGuid(string name)
        {
            ComputerGroups groups = new ComputerGroups();
            groups.Begin();
            string guid = groups.MoveToGroup(name) ? groups.GetProperty("groupGUID") : null;
            groups.Cancel();
            return guid;
        }

        private static List<string> ActivityMessages()
        {
            List<string> messages = new List<string>();
            ComputerActivityHistory history = new ComputerActivityHistory();
            history.Begin();
            for (ComputerActivityEntry entry = history.GetFirstActivity(); entry != null; entry = history.GetNextActivity())
                messages.Add(entry.ActivityMessage);
            history.Cancel();
            return messages;
        }

        #endregion
    }
}
