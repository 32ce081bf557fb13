using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using Divelements.SandGrid;
using ESECCrmi;
using LandetroAppFramework;
using LandetroAppFramework.Interfaces;
using ProtectionPolicies;
using Xunit;
using static Security.Tests.ConsoleHost;

namespace Security.Tests
{
    /// <summary>
    /// The protection policies page (idPolicies) as the console loads it: the framework creates it
    /// on the first request and its OnSelect lists the stored policies. Most of its actions are
    /// enabled only with a licence (every key is refused here), so the tests start behind that
    /// check by calling the page's handlers, and drive the dialogs through their controls while
    /// they are shown modally. Every test starts from the default data (one policy, "General
    /// control", whose Everyone group has the ten device categories with priorities 0 to 9).
    /// </summary>
    public class PoliciesPageTests
    {
        private const string DefaultPolicyGuid = "a5c1f9d2-3b4e-4f60-8d7a-1e2b3c4d5e6f";
        private const string DefaultPolicyName = "General control";

        public PoliciesPageTests()
        {
            TestEnvironment.Ensure();
            RestoreDefaultData();
        }

        #region Policies

        [Fact]
        public void WizardOkStoresTheNewPolicyWithTheDefaultsTheWizardWrites()
        {
            string name = null;
            List<string> tree = null;

            RunPage(delegate(IFramework framework, ProtectionPoliciesPlugin page)
            {
                WhenShown(delegate(CreateProtectionPolicy wizard)
                {
                    name = GetField<TextBox>(wizard, "edProtectionName").Text;
                    CommonUtils.Wizard.Wizard steps = GetField<CommonUtils.Wizard.Wizard>(wizard, "wizard1");
                    for (int i = 0; i < 20 && wizard.DialogResult == DialogResult.None; i++)
                        steps.btnNext.PerformClick();
                });
                Call(page, "policyCreateNewPolicy_Click", null, EventArgs.Empty);
                tree = Tree(page).Nodes.Cast<TreeNode>().Select(n => n.Text).ToList();
            });

            Assert.Equal(new[] { DefaultPolicyName, name }, tree);
            Policies policies = new Policies();
            Assert.Equal(2, PolicyNames(policies).Count);
            string guid = policies.PolicyNameExists(name);
            Assert.NotEqual("", guid);
            PolicySettings settings = new PolicySettings(guid);
            Assert.Equal("1111111101", Node(settings, "ControlledDeviceCategories", "deviceCategory"));
            Assert.Equal("11111111", Node(settings, "ControlledPorts", "ports"));
            Assert.Equal("111001", Node(settings, "Alerting", "alertEventTypes"));
            Assert.Equal("1", Node(settings, "Logger", "windowsLog"));
            Assert.Equal("1", Node(settings, "Logger", "centralDB"));
            Assert.Equal("111111", Node(settings, "Logger", "logEventTypes"));
            Assert.Equal("allowAll", Node(settings, "FileFilter", "operation"));
            Assert.Equal("1", Node(settings, "LogonCredentials", "inherit"));
        }

        [Fact]
        public void WizardCancelRemovesTheTemporaryPolicy()
        {
            int policiesWhileOpen = 0;

            RunPage(delegate(IFramework framework, ProtectionPoliciesPlugin page)
            {
                WhenShown(delegate(CreateProtectionPolicy wizard)
                {
                    policiesWhileOpen = PolicyNames(new Policies()).Count;
                    // copy mode looks up its source policy; back in blank mode the option links
                    // edit the new policy
                    GetField<RadioButton>(wizard, "rbCopyProtection").Checked = true;
                    GetField<RadioButton>(wizard, "rbBlankProtection").Checked = true;
                    WhenShown(delegate(ControlledPortsProperty ports)
                    {
                        GetField<ListView>(ports, "lvPorts").Items[0].Checked = false;
                        GetField<Button>(ports, "btnOK").PerformClick();
                    });
                    Call(wizard, "llSelectConnectivityPorts_LinkClicked", null, null);
                    Call(GetField<CommonUtils.Wizard.Wizard>(wizard, "wizard1"), "btnCancel_Click", null, EventArgs.Empty);
                });
                Call(page, "policyCreateNewPolicy_Click", null, EventArgs.Empty);
            });

            Assert.Equal(2, policiesWhileOpen);
            Assert.Equal(new[] { DefaultPolicyName }, PolicyNames(new Policies()));
            Assert.Equal("11111111", Node(new PolicySettings(DefaultPolicyGuid), "ControlledPorts", "ports"));
        }

        [Fact]
        public void RenamingToAnExistingNameIsRefusedAndAFreeNameIsStored()
        {
            AddPolicy("Office");
            List<string> messages = new List<string>();
            bool refusedEditCancelled = false;

            RunPage(delegate(IFramework framework, ProtectionPoliciesPlugin page)
            {
                TreeView tree = Tree(page);
                TreeNode node = tree.Nodes.Cast<TreeNode>().First(n => n.Text == DefaultPolicyName);
                tree.SelectedNode = node;
                Pump(() => false, 200);
                AnswerMessages(messages, DialogResult.OK);

                // F2 on the policy, a taken name typed, then a free one
                tree.LabelEdit = true;
                NodeLabelEditEventArgs taken = null;
                tree.AfterLabelEdit += delegate(object sender, NodeLabelEditEventArgs e) { if (taken == null) taken = e; };
                node.BeginEdit();
                Pump(() => false, 200);
                FindAll(tree).OfType<TextBox>().First().Text = "Office";
                node.EndEdit(false);
                Pump(() => false, 200);
                refusedEditCancelled = taken != null && taken.Label == "Office" && taken.CancelEdit;

                FindAll(tree).OfType<TextBox>().First().Text = "Head office";
                node.EndEdit(false);
                Pump(() => false, 200);
            });

            Assert.True(refusedEditCancelled);
            Assert.Equal(new[] { Resource("ProtectionPolicyDuplicateName") }, messages);
            Policies policies = new Policies();
            Assert.Equal(new[] { "Head office", "Office" }, PolicyNames(policies).OrderBy(n => n));
            Assert.Equal(DefaultPolicyGuid, policies.PolicyNameExists("Head office"));
        }

        #endregion

        #region Permissions

        [Fact]
        public void ReadToggledInTheUsersGridIsSavedToThePolicy()
        {
            RunPage(delegate(IFramework framework, ProtectionPoliciesPlugin page)
            {
                SandGrid grid = OpenSecurity(page);
                GridRow everyone = grid.Rows[0];
                everyone.Expanded = true;
                Pump(() => false, 200);
                // a click in the middle of the read column of the first category
                ClickCell(page, grid, everyone.NestedRows[0], 2);
                Pump(() => false, 200);
            });

            PolicySettings settings = new PolicySettings(DefaultPolicyGuid);
            Assert.Equal(new[] { "0:0/0" }.Concat(Enumerable.Range(1, 9).Select(i => i + ":1/1")), CategoryAccess(settings));
        }

        [Fact]
        public void DeletingAPermissionRenumbersTheUsersRemainingPriorities()
        {
            // a power user comes before the users in the grid's data, so grid and policy indexes differ
            PolicySettings policy = new PolicySettings(DefaultPolicyGuid);
            policy.AddSubNode("PowerUsers", "User");
            policy.SetSubNodeProperty("name", "bob");
            policy.SetSubNodeProperty("sid", "S-1-5-21-1-2-3-1001");
            policy.SetSubNodeProperty("isGroup", "0");
            policy.Save();
            List<string> messages = new List<string>();

            RunPage(delegate(IFramework framework, ProtectionPoliciesPlugin page)
            {
                SandGrid grid = OpenSecurity(page, 2);
                GridRow everyone = Enumerable.Range(0, grid.Rows.Count).Select(i => grid.Rows[i]).Single(r => r.NestedRows.Count > 0);
                everyone.Expanded = true;
                Pump(() => false, 200);
                grid.SelectedElements.Clear();
                grid.SelectElement(everyone.NestedRows[4]);
                AnswerMessages(messages, DialogResult.Yes);
                Call(page, "deleteSelectedPermissionsToolStripMenuItem_Click", null, EventArgs.Empty);
                WaitForUsersGrid(page);
            });

            Assert.Single(messages);
            PolicySettings settings = new PolicySettings(DefaultPolicyGuid);
            Assert.True(settings.MoveToUser(0));
            List<string> priorities = new List<string>();
            for (bool found = settings.MoveFirstUserDeviceCategory(); found; found = settings.MoveNextUserDeviceCategory())
                priorities.Add(settings.GetUserDeviceCategoryProperty("id") + ":" + settings.GetUserDeviceCategoryProperty("priority"));
            Assert.Equal(new[] { "0:1", "1:2", "2:3", "3:4", "5:5", "6:6", "7:7", "8:8", "9:9" }, priorities);
        }

        #endregion

        #region Devices

        [Fact]
        public void DeviceAddedToTheBlackListIsStoredAndRemovedAgain()
        {
            List<string> stored = null;
            string secondAdd = null;

            RunPage(delegate(IFramework framework, ProtectionPoliciesPlugin page)
            {
                // add: a new device of the device database, through the browser's New device dialog
                WhenShown(delegate(BlackListProperty blackList)
                {
                    WhenShown(delegate(DeviceBrowserWithSerials browser)
                    {
                        SelectedDevicesControl devices = GetField<SelectedDevicesControl>(browser, "selectedDevicesControl1");
                        WhenShown(delegate(NewDevice device)
                        {
                            GetField<TextBox>(device, "tbDescription").Text = "Test stick";
                            GetField<TextBox>(device, "tbVendorId").Text = "VID_1234";
                            GetField<TextBox>(device, "tbProductId").Text = "PID_0001";
                            GetField<ComboBox>(device, "cbCategory").SelectedIndex = 2;
                            GetField<Button>(device, "btnOk").PerformClick();
                        });
                        Call(devices, "btnAdd_Click", null, EventArgs.Empty);
                        Later(delegate
                        {
                            Call(devices, "checkAllToolStripMenuItem2_Click", null, EventArgs.Empty);
                            NextUntilClosed(browser, GetField<CommonUtils.Wizard.Wizard>(browser, "wizard1"));
                        });
                    });
                    Call(blackList, "btnAdd_Click", null, EventArgs.Empty);

                    // the editor shows the same browser again: it starts on its first page
                    WhenShown(delegate(DeviceBrowserWithSerials browser)
                    {
                        CommonUtils.Wizard.Wizard steps = GetField<CommonUtils.Wizard.Wizard>(browser, "wizard1");
                        secondAdd = steps.Page.Name + (steps.btnNext.Enabled ? " Next" : "");
                        browser.DialogResult = DialogResult.Cancel;
                    });
                    Call(blackList, "btnAdd_Click", null, EventArgs.Empty);
                    GetField<Button>(blackList, "btnOK").PerformClick();
                });
                Call(page, "SetBlackList");
                stored = BlackListed(new PolicySettings(DefaultPolicyGuid));

                // remove it again
                WhenShown(delegate(BlackListProperty blackList)
                {
                    ListView list = GetField<ListView>(blackList, "lvDevices");
                    list.SelectedIndices.Add(0);
                    Call(blackList, "btnRemove_Click", null, EventArgs.Empty);
                    GetField<Button>(blackList, "btnOK").PerformClick();
                });
                Call(page, "SetBlackList");
            });

            Assert.Equal(new[] { "Test stick 2 VID_1234 PID_0001" }, stored);
            Assert.Equal("wizardPage1", secondAdd);
            Assert.Empty(BlackListed(new PolicySettings(DefaultPolicyGuid)));
        }

        [Fact]
        public void ADeviceGivenToAUserShowsByNameInBothViewsOpensItsDevicesDialogAndIsTickedFromItsRow()
        {
            // a device of the device database, as its New device dialog adds it
            ProtectionPoliciesPlugin.Devices.AddNewDevice(new ESECCrmi.DeviceData.DeviceEntry
            {
                DeviceId = new Utils().GenerateGUID(), DeviceDescr = "Test stick", DeviceCategory = 2, VendorId = "VID_1234",
                OriginalDeviceId = "PID_0001", HardwareId = "USB\\VID_1234&PID_0001", Serial = "", DevicePorts = ""
            });
            ProtectionPoliciesPlugin.Devices.Save();
            string userView = null, deviceView = null, dialog = null, ticked = null;

            RunPage(delegate(IFramework framework, ProtectionPoliciesPlugin page)
            {
                OpenSecurity(page);
                WhenShown<Form>(delegate(Form permission)
                {
                    WhenPicker("anna");
                    Call(permission, "btnAddUser_Click", null, EventArgs.Empty);
                    GetField<ListView>(permission, "lvObjects").Items.Cast<ListViewItem>().Single(i => i.Text == "Test stick").Checked = true;
                    GetField<Button>(permission, "btnOk").PerformClick();
                }, "NewPermission");
                Call(page, "addNewPermissionsToolStripMenuItem_Click", null, EventArgs.Empty);
                WaitForUsersGrid(page);
                SandGrid users = GetField<SandGrid>(page, "usersGrid");
                GridRow anna = Enumerable.Range(0, users.Rows.Count).Select(i => users.Rows[i]).Single(r => CellValue(users, r) == "anna");
                anna.Expanded = true;
                Pump(() => false, 200);
                userView = CellValue(users, anna.NestedRows[0]);
                users.SelectedElements.Clear();
                users.SelectElement(anna.NestedRows[0]);
                WhenShown(delegate(DevicesProperty devices)
                {
                    dialog = GetField<Control>(devices, "edInfo").Text;
                    devices.DialogResult = DialogResult.OK;
                });
                Call(page, "propertiesToolStripMenuItem_Click", null, EventArgs.Empty);

                Call(page, "securityLinkLabel5_LinkClicked", null, null);
                Pump(() => false, 200);
                Pump(() => !GetField<bool>(page, "devicesGridThreadIsRunning"), 20000);
                SandGrid devicesGrid = GetField<SandGrid>(page, "devicesGrid");
                deviceView = string.Join(",", Enumerable.Range(0, devicesGrid.Rows.Count).Select(i => CellValue(devicesGrid, devicesGrid.Rows[i])));

                // Add permissions from the devices view, with the device's row selected
                devicesGrid.SelectedElements.Clear();
                devicesGrid.SelectElement(Enumerable.Range(0, devicesGrid.Rows.Count).Select(i => devicesGrid.Rows[i]).Single(r => CellValue(devicesGrid, r) == "Test stick"));
                WhenShown<Form>(delegate(Form permission)
                {
                    ticked = string.Join(",", GetField<ListView>(permission, "lvObjects").CheckedItems.Cast<ListViewItem>().Select(i => i.Text));
                    WhenPicker("bob");
                    Call(permission, "btnAddUser_Click", null, EventArgs.Empty);
                    GetField<Button>(permission, "btnOk").PerformClick();
                    if (permission.Visible) // OK stays disabled with nothing ticked
                        permission.DialogResult = DialogResult.Cancel;
                }, "NewPermission");
                Call(page, "addNewPermissionsToolStripMenuItem_Click", null, EventArgs.Empty);
                Pump(() => false, 200);
            });

            Assert.Equal("Test stick", userView);
            Assert.Contains("VID_1234", dialog);
            Assert.Contains("Test stick", deviceView.Split(','));
            Assert.Equal("Test stick", ticked);
            PolicySettings settings = new PolicySettings(DefaultPolicyGuid);
            Assert.True(settings.MoveToUser(settings.GetUserIndex("bob")));
            Assert.Equal("Test stick", settings.GetFirstUserDevice().DeviceDescr);
        }

        #endregion

        #region File control

        [Fact]
        public void FileTypeFilterIsSavedAndReadBack()
        {
            int rowsReadBack = 0;
            Action<FileTypeFilterProperty> addTextFilesForAlice = delegate(FileTypeFilterProperty filter)
            {
                WhenShown(delegate(FileTypeUsers users)
                {
                    GetField<Control>(users, "cbFileTypes").Text = "txt";
                    WhenPicker("alice");
                    Call(users, "btnAdd_Click", null, EventArgs.Empty);
                    GetField<Button>(users, "btnOk").PerformClick();
                });
                Call(filter, "btnAdd_Click", null, EventArgs.Empty);
            };

            RunPage(delegate(IFramework framework, ProtectionPoliciesPlugin page)
            {
                WhenShown(delegate(FileTypeFilterProperty filter)
                {
                    addTextFilesForAlice(filter);
                    GetField<RadioButton>(filter, "rbBlockAll").Checked = true;
                    GetField<Button>(filter, "btnOK").PerformClick();
                });
                Call(page, "SetFileTypes");

                WhenShown(delegate(FileTypeFilterProperty filter)
                {
                    ListView types = GetField<ListView>(filter, "lvFileTypes");
                    rowsReadBack = types.VirtualListSize;
                    // removed and applied, then added again: the type is stored again
                    types.SelectedIndices.Add(0);
                    Call(filter, "btnRemove_Click", null, EventArgs.Empty);
                    GetField<Button>(filter, "btnApply").PerformClick();
                    addTextFilesForAlice(filter);
                    GetField<Button>(filter, "btnOK").PerformClick();
                });
                Call(page, "SetFileTypes");
            });

            PolicySettings settings = new PolicySettings(DefaultPolicyGuid);
            Assert.Equal("denyAll", Node(settings, "FileFilter", "operation"));
            Assert.True(settings.MoveFirstSubNode("File"));
            Assert.Equal("alice", settings.GetSubNodeProperty("users"));
            Assert.False(settings.MoveNextSubNode("File"));
            Assert.True(settings.SelectNode("FileUsers"));
            Assert.True(settings.MoveFirstSubNode("User"));
            Assert.Equal("alice", settings.GetSubNodeProperty("name"));
            Assert.Equal(1, rowsReadBack);
        }

        [Fact]
        public void SecondFileTypeRuleStartsWithItsOwnUsers()
        {
            List<string> shown = new List<string>();

            RunPage(delegate(IFramework framework, ProtectionPoliciesPlugin page)
            {
                WhenShown(delegate(FileTypeFilterProperty filter)
                {
                    // the filter reuses one users dialog for every Add
                    foreach (string[] rule in new[] { new[] { "txt", "alice" }, new[] { "doc", "bob" } })
                    {
                        WhenShown(delegate(FileTypeUsers users)
                        {
                            ListView list = GetField<ListView>(users, "lvUsers");
                            shown.Add(list.VirtualListSize.ToString());
                            GetField<Control>(users, "cbFileTypes").Text = rule[0];
                            WhenPicker(rule[1]);
                            Call(users, "btnAdd_Click", null, EventArgs.Empty);
                            shown.Add(list.Items[0].Text);
                            GetField<Button>(users, "btnOk").PerformClick();
                        });
                        Call(filter, "btnAdd_Click", null, EventArgs.Empty);
                    }
                    ListView types = GetField<ListView>(filter, "lvFileTypes");
                    shown.AddRange(Enumerable.Range(0, types.VirtualListSize).Select(i => types.Items[i].Text + " " + types.Items[i].SubItems[1].Text));
                    GetField<Button>(filter, "btnOK").PerformClick();
                });
                Call(page, "SetFileTypes");
            });

            Assert.Equal(new[] { "0", "alice", "0", "bob", "doc bob", "txt alice" }, shown);
            PolicySettings settings = new PolicySettings(DefaultPolicyGuid);
            Assert.True(settings.SelectNode("FileFilter"));
            List<string> rules = new List<string>();
            for (bool found = settings.MoveFirstSubNode("File"); found; found = settings.MoveNextSubNode("File"))
                rules.Add(settings.GetSubNodeProperty("type").Split('|')[0] + " " + settings.GetSubNodeProperty("users"));
            Assert.Equal(new[] { "txt alice", "doc bob" }, rules);
        }

        [Fact]
        public void ContentTemplateIsSavedAndReadBack()
        {
            string readBack = null;

            RunPage(delegate(IFramework framework, ProtectionPoliciesPlugin page)
            {
                WhenShown(delegate(ContentAwarenessProperty content)
                {
                    WhenShown(delegate(ContentAwarenessTemplateCreation creation)
                    {
                        GetField<ComboBox>(creation, "cbUse").SelectedIndex = 0;
                        GetField<TextBox>(creation, "tbName").Text = "Card numbers";
                        GetField<TextBox>(creation, "tbDescription").Text = "Payment cards";
                        GetField<TextBox>(creation, "tbValue").Text = @"\d{4}-\d{4}-\d{4}-\d{4}";
                        GetField<Button>(creation, "btnOk").PerformClick();
                    });
                    Call(content, "btnAddTemplate_Click", null, EventArgs.Empty);
                    GetField<Button>(content, "btnOK").PerformClick();
                });
                Call(page, "SetContentAwareness");

                ContentTemplates.Templates.Clear();
                WhenShown(delegate(ContentAwarenessProperty content)
                {
                    DevExpress.XtraGrid.Views.Grid.GridView view = GetField<DevExpress.XtraGrid.Views.Grid.GridView>(content, "gvTemplates");
                    ContentTemplates.Template template = (ContentTemplates.Template)view.GetRow(0);
                    readBack = template.Name + "|" + template.Description + "|" + template.Type + "|" + template.Value;
                    GetField<Button>(content, "btnCancel").PerformClick();
                });
                Call(page, "SetContentAwareness");
            });

            Assert.Equal(@"Card numbers|Payment cards|RegularExpression|\d{4}-\d{4}-\d{4}-\d{4}", readBack);
            Assert.Contains("Card numbers", File.ReadAllText(Path.Combine(TestEnvironment.DataDir, "Templates.xml")));
        }

        [Fact]
        public void ContentRulesLoadPastABadEntryAndAnEditedRuleTakesTheTemplateCreatedForIt()
        {
            ContentTemplates.Template cards = new ContentTemplates.Template { Id = Guid.NewGuid(), Name = "Card numbers", Value = @"\d{16}" };
            ContentTemplates.Templates.Add(cards);
            ContentTemplates.Save();
            PolicySettings policy = new PolicySettings(DefaultPolicyGuid);
            policy.AddSubNode("ContentBlockingUsers", "User");
            policy.SetSubNodeProperty("name", "alice");
            ContentTemplates.Template ids = new ContentTemplates.Template { Id = Guid.NewGuid(), Name = "Ids", Value = @"\d{9}" };
            ContentTemplates.Templates.Add(ids);
            ContentTemplates.Save();
            // the user is written once for two rules and named in another case by the second
            foreach (string[] rule in new[] { new[] { "not-a-guid", "alice" }, new[] { cards.Id.ToString(), "alice;ghost" }, new[] { ids.Id.ToString(), "ALICE" } })
            {
                policy.AddSubNode("ContentBlocking", "Template");
                policy.SetSubNodeProperty("id", rule[0]);
                policy.SetSubNodeProperty("users", rule[1]);
            }
            policy.Save();
            List<string> listed = new List<string>();

            RunPage(delegate(IFramework framework, ProtectionPoliciesPlugin page)
            {
                WhenShown(delegate(ContentAwarenessProperty content)
                {
                    ListView rules = GetField<ListView>(content, "lvFileTypes");
                    System.Action list = () => listed.Add(string.Join(", ", Enumerable.Range(0, rules.VirtualListSize).Select(i => rules.Items[i].Text + " " + rules.Items[i].SubItems[1].Text)));
                    list();
                    rules.SelectedIndices.Add(0);
                    WhenShown(delegate(ContentAwarenessTemplateSelection selection)
                    {
                        WhenShown(delegate(ContentAwarenessTemplateCreation creation)
                        {
                            GetField<ComboBox>(creation, "cbUse").SelectedIndex = 0;
                            GetField<TextBox>(creation, "tbName").Text = "Passport numbers";
                            GetField<TextBox>(creation, "tbValue").Text = @"[A-Z]\d{8}";
                            GetField<Button>(creation, "btnOk").PerformClick();
                        });
                        Call(selection, "llCreateTemplate_LinkClicked", null, null);
                        GetField<Button>(selection, "btnOk").PerformClick();
                    });
                    Call(content, "btnEdit_Click", null, EventArgs.Empty);
                    list();
                    GetField<Button>(content, "btnOK").PerformClick();
                });
                Call(page, "SetContentAwareness");
            });

            Assert.Equal(new[] { "Card numbers alice, Ids alice", "Ids alice, Passport numbers alice" }, listed);
            PolicySettings settings = new PolicySettings(DefaultPolicyGuid);
            Assert.True(settings.SelectNode("ContentBlocking"));
            Assert.True(settings.MoveFirstSubNode("Template"));
            Assert.Equal(ids.Id.ToString() + " alice", settings.GetSubNodeProperty("id") + " " + settings.GetSubNodeProperty("users"));
            Assert.True(settings.MoveNextSubNode("Template"));
            Assert.Equal(ContentTemplates.Templates.Single(t => t.Name == "Passport numbers").Id.ToString(), settings.GetSubNodeProperty("id"));
            Assert.Equal("alice", settings.GetSubNodeProperty("users"));
            Assert.False(settings.MoveNextSubNode("Template"));
        }

        [Fact]
        public void OptionsThatCannotBeSavedAreNotReportedAsChanged()
        {
            string file = new PolicySettings(DefaultPolicyGuid).FileName;
            string stored = File.ReadAllText(file);
            List<bool> changed = new List<bool>();

            RunPage(delegate(IFramework framework, ProtectionPoliciesPlugin page)
            {
                // a folder stands where the policy file is written while each dialog is open
                WhenShown(delegate(FileOptionsProperty options)
                {
                    File.Delete(file);
                    Directory.CreateDirectory(file);
                    GetField<TextBox>(options, "tbMaxFileSize").Text = "10";
                    GetField<Button>(options, "btnOK").PerformClick();
                    changed.Add(options.ContentWasChanged);
                });
                Call(page, "SetFileOptions");
                Directory.Delete(file);
                File.WriteAllText(file, stored);
                WhenShown(delegate(ContentAwarenessProperty content)
                {
                    File.Delete(file);
                    Directory.CreateDirectory(file);
                    GetField<Button>(content, "btnOK").PerformClick();
                    changed.Add(content.ContentWasChanged);
                });
                Call(page, "SetContentAwareness");
                Directory.Delete(file);
                File.WriteAllText(file, stored);
            });

            Assert.Equal(new[] { false, false }, changed);
        }

        [Fact]
        public void APowerUserAppliedAndThenRemovedIsRemovedFromThePolicy()
        {
            RunPage(delegate(IFramework framework, ProtectionPoliciesPlugin page)
            {
                WhenShown(delegate(PowerUsersProperty powerUsers)
                {
                    WhenPicker("bob");
                    Call(powerUsers, "btnAddUser_Click", null, EventArgs.Empty);
                    GetField<Button>(powerUsers, "btnApply").PerformClick();
                    GetField<ListView>(powerUsers, "lvPowerUsers").SelectedIndices.Add(0);
                    Call(powerUsers, "btnRemoveUser_Click", null, EventArgs.Empty);
                    GetField<Button>(powerUsers, "btnOK").PerformClick();
                });
                Call(page, "SetPowerUsers");
            });

            PolicySettings settings = new PolicySettings(DefaultPolicyGuid);
            Assert.True(settings.SelectNode("PowerUsers"));
            Assert.False(settings.MoveFirstSubNode("User"));
        }

        #endregion

        #region Alerting

        [Fact]
        public void AlertingOptionsAreSavedAndShownAgainAfterARestart()
        {
            string shown = null;

            RunPage(delegate(IFramework framework, ProtectionPoliciesPlugin page)
            {
                WhenShown(delegate(AlertingOptionProperty alerting)
                {
                    ListView messages = GetField<ListView>(alerting, "lvMessages");
                    messages.SelectedIndices.Add(0);
                    WhenShown(delegate(AlertUsers users)
                    {
                        // the administrator user, before the administrators group
                        GetField<ListView>(users, "lvAvailableUsers").SelectedIndices.Add(0);
                        Call(users, "btnAdd_Click", null, EventArgs.Empty);
                        GetField<Button>(users, "btnOk").PerformClick();
                    });
                    Call(alerting, "btnConfigure_Click", null, EventArgs.Empty);
                    messages.Items[0].Checked = true;
                    GetField<TabControl>(alerting, "tabProperties").SelectedIndex = 1;
                    GetField<ListView>(alerting, "lvEventTypes").Items[3].Checked = true;
                    GetField<Button>(alerting, "btnOK").PerformClick();
                });
                Call(page, "SetAlertingOptions");
            });
            RunPage(delegate(IFramework framework, ProtectionPoliciesPlugin page)
            {
                WhenShown(delegate(AlertingOptionProperty alerting)
                {
                    ListViewItem email = GetField<ListView>(alerting, "lvMessages").Items[0];
                    GetField<TabControl>(alerting, "tabProperties").SelectedIndex = 1;
                    ListView types = GetField<ListView>(alerting, "lvEventTypes");
                    shown = email.Checked + " " + email.SubItems[1].Text + " " +
                        string.Concat(types.Items.Cast<ListViewItem>().Select(i => i.Checked ? "1" : "0"));
                    GetField<Button>(alerting, "btnCancel").PerformClick();
                });
                Call(page, "SetAlertingOptions");
            });

            Assert.Equal("True endpointsecurityadministrator 111101", shown);
            PolicySettings settings = new PolicySettings(DefaultPolicyGuid);
            Assert.Equal("111101", Node(settings, "Alerting", "alertEventTypes"));
            Assert.True(settings.MoveFirstSubNode("Alert"));
            Assert.Equal("email 6f1d2c3b-4a5e-4b7c-9d8e-0f1a2b3c4d5e 1", settings.GetSubNodeProperty("type") + " " +
                settings.GetSubNodeProperty("users") + " " + settings.GetSubNodeProperty("selected"));
        }

        #endregion

        #region Deployment

        [Fact]
        public void DeployReachesTheComputersPageWithItsFlag()
        {
            List<string> messages = new List<string>();

            RunPage(delegate(IFramework framework, ProtectionPoliciesPlugin page)
            {
                AnswerMessages(messages, DialogResult.OK);
                // deploy now, then scheduled: the computers page reads the flag from the list and
                // opens the deployment of either kind, which refuses without a licence
                Call(page, "deployAgentsToolStripMenuItem1_Click", null, EventArgs.Empty);
                Pump(() => messages.Count > 0, 3000);
                Call(page, "scheduleDeploymentToolStripMenuItem_Click", null, EventArgs.Empty);
                Pump(() => messages.Count > 1, 3000);
            });

            string refused = new ResourceManager("Computers.Properties.Resources", Assembly.Load("Computers")).GetString("DenyComputerDeploy");
            Assert.Equal(new[] { refused, refused }, messages);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The default policy list, policy, device database and template library.
        /// </summary>
        private static void RestoreDefaultData()
        {
            string from = Path.Combine(TestEnvironment.BinDir, "Data");
            string policies = Path.Combine(TestEnvironment.DataDir, "Policies");
            if (Directory.Exists(policies))
                Directory.Delete(policies, true);
            TestEnvironment.CopyFolder(Path.Combine(from, "Policies"), policies);
            foreach (string file in new[] { "toolcfg_policies.xml", "devices.xml", "Templates.xml" })
                File.Copy(Path.Combine(from, file), Path.Combine(TestEnvironment.DataDir, file), true);
            ContentTemplates.Load();
        }

        private static void AddPolicy(string name)
        {
            Policies policies = new Policies();
            policies.Begin();
            policies.AddPolicy(name);
            policies.Commit();
        }

        private static List<string> PolicyNames(Policies policies)
        {
            List<string> names = new List<string>();
            for (bool found = policies.MoveFirstPolicy(); found; found = policies.MoveNextPolicy())
                names.Add(policies.GetProperty("policyName"));
            return names;
        }

        private static string Node(PolicySettings settings, string path, string attribute)
        {
            Assert.True(settings.SelectNode(path));
            return settings.GetNodeProperty(attribute);
        }

        /// <summary>
        /// Id:read/write of the first user's device categories.
        /// </summary>
        private static List<string> CategoryAccess(PolicySettings settings)
        {
            Assert.True(settings.MoveToUser(0));
            List<string> access = new List<string>();
            for (bool found = settings.MoveFirstUserDeviceCategory(); found; found = settings.MoveNextUserDeviceCategory())
                access.Add(settings.GetUserDeviceCategoryProperty("id") + ":" + settings.GetUserDeviceCategoryProperty("readAccess") + "/" + settings.GetUserDeviceCategoryProperty("writeAccess"));
            return access;
        }

        /// <summary>
        /// Description, category, vendor and product of the black-listed devices.
        /// </summary>
        private static List<string> BlackListed(PolicySettings settings)
        {
            List<string> devices = new List<string>();
            Assert.True(settings.SelectNode("DeviceExceptions"));
            for (bool found = settings.MoveFirstSubNode("Device"); found; found = settings.MoveNextSubNode("Device"))
            {
                if (settings.GetSubNodeProperty("type") == "black")
                    devices.Add(settings.GetSubNodeProperty("description") + " " + settings.GetSubNodeProperty("deviceCategory") + " " +
                        settings.GetSubNodeProperty("vendorID") + " " + settings.GetSubNodeProperty("originalDeviceID"));
            }
            return devices;
        }

        /// <summary>
        /// Shows the permissions of the default policy, as its Security node does, once loaded.
        /// </summary>
        private static SandGrid OpenSecurity(ProtectionPoliciesPlugin page, int rows = 1)
        {
            Call(page, "LoadSecurity", DefaultPolicyName);
            WaitForUsersGrid(page);
            SandGrid grid = GetField<SandGrid>(page, "usersGrid");
            Assert.Equal(rows, grid.Rows.Count);
            return grid;
        }

        private static void WaitForUsersGrid(ProtectionPoliciesPlugin page)
        {
            Pump(() => false, 200);
            Pump(() => !GetField<bool>(page, "userGridThreadIsRunning"), 20000);
            Pump(() => false, 300);
        }

        /// <summary>
        /// Left click in the middle of a column of a row, as the grid reports it.
        /// </summary>
        private static void ClickCell(ProtectionPoliciesPlugin page, SandGrid grid, GridRow row, int column)
        {
            int x = 0;
            for (int i = 0; i < column; i++)
                x += grid.Columns[i].Width;
            x += grid.Columns[column].Width / 2;
            int y = Enumerable.Range(0, 3000).First(top => grid.GetElementAt(new Point(1, top)) == row) + 2;
            Point origin = grid.PointToGrid(Point.Empty);
            Call(page, "usersGrid_MouseClick", grid, new MouseEventArgs(MouseButtons.Left, 1, x - origin.X, y - origin.Y, 0));
        }

        private static void RunPage(Action<IFramework, ProtectionPoliciesPlugin> check)
        {
            RunConsole(delegate(IFramework framework)
            {
                framework.SendRequest("test", "idPolicies", "select", true);
                ProtectionPoliciesPlugin page = FindControl<ProtectionPoliciesPlugin>();
                Assert.NotNull(page);
                Pump(() => false, 300);
                check(framework, page);
                // the page checks on a thread whether a redeployment is due each time it is
                // entered; it must find the page still open
                Pump(() => false, 1000);
            });
        }

        /// <summary>
        /// The text of a grid row's first column.
        /// </summary>
        private static string CellValue(SandGrid grid, GridRow row)
        {
            return Convert.ToString(Call(row, "GetCellValue", grid.Columns[0]));
        }

        private static TreeView Tree(ProtectionPoliciesPlugin page)
        {
            Control panel = GetField<Control>(page, "navPnProtectionPolicies");
            return (TreeView)FindAll(panel).First(c => c is TreeView);
        }

        /// <summary>
        /// Runs an action on the UI thread a little later, from the message loop.
        /// </summary>
        private static void Later(System.Action action)
        {
            System.Windows.Forms.Timer timer = NewTimer();
            timer.Interval = 300;
            timer.Tick += delegate
            {
                timer.Stop();
                action();
            };
            timer.Start();
        }

        /// <summary>
        /// Clicks a wizard's Next, one page per tick, until its form closes.
        /// </summary>
        private static void NextUntilClosed(Form form, CommonUtils.Wizard.Wizard wizard)
        {
            wizard.btnNext.PerformClick();
            if (form.DialogResult == DialogResult.None && form.Visible)
                Later(() => NextUntilClosed(form, wizard));
        }

        /// <summary>
        /// Answers the directory picker stand-in with the typed names.
        /// </summary>
        private static void WhenPicker(string names)
        {
            WhenShown<Form>(delegate(Form picker)
            {
                GetField<TextBox>(picker, "txtName").Text = names;
                GetField<Button>(picker, "btnOK").PerformClick();
            }, "ObjectPickerDialog");
        }

        private static string Resource(string name)
        {
            return new ResourceManager("ProtectionPolicies.Properties.Resources", typeof(ProtectionPoliciesPlugin).Assembly).GetString(name);
        }

        #endregion
    }
}
