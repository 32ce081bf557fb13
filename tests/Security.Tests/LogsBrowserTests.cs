using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ActivityLog;
using CommonUtils;
using ESECCrmi;
using ESECDataProtocols;
using ESECDbOperations;
using EventBrowserUtils.UI.Controls;
using LandetroAppFramework;
using LandetroAppFramework.Interfaces;
using LandetroAppFramework.UI;
using LogsBrowser;
using Xunit;
using static Security.Tests.ConsoleHost;

namespace Security.Tests
{
    /// <summary>
    /// The logs browser (idBrowser, 016) and the activity log (idActivityLog, 010) in the console's
    /// host, against the SQL Server stand-in with the events each test inserts: the page's own
    /// count and Paging_Cursor queries, the query builder with its condition dialog, the saved
    /// queries (toolcfg_queryFilter.xml) and the event texts.
    /// </summary>
    public class LogsBrowserTests : IClassFixture<SqlServerFixture>
    {
        private readonly SqlServerFixture sql;
        private readonly string database;

        public LogsBrowserTests(SqlServerFixture sql)
        {
            TestEnvironment.Ensure();
            this.sql = sql;
            File.Delete(new QueryFilter().FileName);

            database = "Logs" + Guid.NewGuid().ToString("N").Substring(0, 10);
            sql.UseNewDatabase(database);

            Execute("INSERT INTO VENDORS (ID, NAME) VALUES (@id, @name)", "@id", 1, "@name", "Kingston");
            Execute("INSERT INTO PRODUCTS (ID, PRODUCT_ID, NAME, SERIAL, VENDOR_ID) VALUES (@id, @product, @name, @serial, @vendor)",
                "@id", 1, "@product", "USB\\VID_0951", "@name", "DataTraveler", "@serial", "S-1", "@vendor", 1);
        }

        [Fact]
        public void QueryOnComputerAndDateListsOnlyItsEventsSortedBothWaysAndPaged()
        {
            DateTime since = DateTime.Today.AddDays(-10);
            // 1001 events of pc-a since the date (IDs 1..1001, oldest first), and three that miss
            List<object[]> events = new List<object[]>();
            for (int i = 1; i <= 1001; i++)
                events.Add(new object[] { i, since.AddMinutes(i), "pc-a" });
            events.Add(new object[] { 2001, since.AddHours(-1), "pc-a" });
            events.Add(new object[] { 2002, since.AddHours(2), "pc-b" });
            events.Add(new object[] { 2003, since.AddHours(3), "pc-ab" });
            InsertEvents(events);

            string title = null;
            int count = 0;
            List<int> descending = null, ascending = null, secondPage = null;
            List<string> computers = null;

            RunBrowser(delegate(IFramework framework, LogsBrowserPlugin page)
            {
                WhenShown<QueryBuilderProperty>(delegate(QueryBuilderProperty builder)
                {
                    Find<TextBox>(builder, "edName").Text = "Recent on pc-a";
                    AddCondition(builder, "Computer", "is", "pc-a", DateTime.MinValue);
                    AddCondition(builder, "Date", "on or after", null, since);
                    Find<Button>(builder, "btnOK").PerformClick();
                });
                Call(page, "actionCreateQuery_LinkClicked", null, null);
                WaitForEvents(page);
                title = GetField<PageHeader>(page, "pageHeaderBrowser").Title;
                count = GetField<NavigationBar>(page, "navigationBar1").Count;
                descending = Ids(page);
                computers = Values(page, "Computer");

                // the time column again: ascending
                Call(page, "lvEvents_ColumnClick", null, new ColumnClickEventArgs(2));
                WaitForEvents(page);
                ascending = Ids(page);

                GetField<NavigationBar>(page, "navigationBar1").Position = 2;
                WaitForEvents(page);
                secondPage = Ids(page);
            });

            Assert.Equal("Recent on pc-a" + string.Format(Resource("TotalEvents"), 1001.ToString("#,###;-#,###;0")), title);
            Assert.Equal(1001, count);
            Assert.Equal(1000, descending.Count);
            Assert.Equal(new[] { 1001, 1000 }, descending.GetRange(0, 2));
            Assert.Equal(2, descending[999]);
            Assert.True(computers.TrueForAll(delegate(string c) { return c == "pc-a"; }));
            Assert.Equal(new[] { 1, 2 }, ascending.GetRange(0, 2));
            Assert.Equal(1000, ascending[999]);
            Assert.Equal(new[] { 1001 }, secondPage);

            // the saved query holds the two conditions as the builder wrote them
            QueryFilter saved = new QueryFilter();
            Assert.True(saved.MoveFirstQuery());
            Assert.Equal("Recent on pc-a", saved.GetQueryProperty("name"));
            Assert.True(saved.MoveFirstLine());
            Assert.Equal("Computer", saved.GetLineProperty("fieldDescription"));
            Assert.Equal("AND", saved.GetLineProperty("logicalLink"));
            Assert.True(saved.MoveNextLine());
            Assert.Equal(since.ToOADate(), Utils.SafeConvertToDouble(saved.GetLineProperty("value")));
        }

        [Fact]
        public void TheNavigationBarOffersTheNextPagesOnceTheCountGrows()
        {
            using (NavigationBar bar = new NavigationBar())
            {
                bar.PageSize = 1000;
                bar.IsEnabled = true;
                bar.Count = 10;
                bar.Position = 1;
                bar.Count = 2500;
                Assert.True(GetField<ToolStripButton>(bar, "btnNext").Enabled);
                Assert.True(GetField<ToolStripButton>(bar, "btnLast").Enabled);
            }
        }

        [Fact]
        public void EventDetailsShowTheDeviceAndTheRequestedAccess()
        {
            DateTime now = DateTime.Now;
            // read denied on a file, with list/read and create/write asked
            InsertEvent(1, now.AddMinutes(-3), 2001, "pc-a", "anna", "E:\\docs\\a.txt", 0x3, "Kingston DataTraveler", 1, 3);
            // a device connected on no known port (NULL), and a type the list has no text for
            InsertEvent(2, now.AddMinutes(-2), 3000, "pc-a", "anna", null, null, "Card reader", null, 3);
            InsertEvent(3, now.AddMinutes(-1), 2004, "pc-a", "anna", null, null, "Card reader", 1, 3);

            string accessDetails = null, noPortDetails = null, unknownTypeText = null;

            RunBrowser(delegate(IFramework framework, LogsBrowserPlugin page)
            {
                WaitForEvents(page);
                List<int> ids = Ids(page);
                accessDetails = Details(page, ids.IndexOf(1));
                noPortDetails = Details(page, ids.IndexOf(2));
                object[] args = { ids.IndexOf(3), 0, null };
                Call(page, "lvEvents_QueryItemText", args);
                unknownTypeText = (string)args[2];
            });

            Assert.StartsWith("Read access denied.", accessDetails);
            Assert.Contains("User: anna", accessDetails);
            Assert.Contains(string.Format(Resource("FilePathEventDescription"), "E:\\docs\\a.txt"), accessDetails);
            Assert.Contains("Device: Kingston DataTraveler", accessDetails);
            Assert.Contains("Category: Storage devices", accessDetails);
            Assert.Contains("Port: USB", accessDetails);
            Assert.Contains("Product: DataTraveler", accessDetails);
            Assert.Contains("Requested access: " + Resource("AccessMaskListRead") + ", " + Resource("AccessMaskCreateWrite"), accessDetails);
            Assert.StartsWith("Device connected.", noPortDetails);
            Assert.Contains("Device: Card reader", noPortDetails);
            Assert.Contains("Port: \r\n", noPortDetails);
            Assert.Equal(Resource("NotAvailable"), unknownTypeText);
        }

        [Fact]
        public void QueryNeedsANameIsCreatedRefusesATakenNameOnRenameAndIsDeleted()
        {
            QueryFilter seed = new QueryFilter();
            seed.AddQuery("7d1f3a52-9a51-4a8c-9a0e-5c1f0e2b4d61");
            seed.SetQueryProperty("name", "Taken");
            seed.SetQueryProperty("description", "");
            seed.SetQueryProperty("parent", "");
            seed.AddLine("0");
            seed.SetLineProperty("logicalLink", "");
            seed.SetLineProperty("fieldDescription", "User");
            seed.SetLineProperty("operator", "is");
            seed.SetLineProperty("value", "anna");
            seed.Save();

            List<string> messages = new List<string>();
            bool openWithoutName = false;
            string id = null, nameAfterRefusal = null, nameAfterRename = null;
            bool refusalEditing = false;
            List<string> queriesAfterDelete = null;

            RunBrowser(delegate(IFramework framework, LogsBrowserPlugin page)
            {
                WaitForEvents(page);
                AnswerMessages(messages, DialogResult.Yes);

                WhenShown<QueryBuilderProperty>(delegate(QueryBuilderProperty builder)
                {
                    AddCondition(builder, "User", "contains", "ann", DateTime.MinValue);
                    Find<TextBox>(builder, "edName").Text = "   ";
                    Find<Button>(builder, "btnOK").PerformClick();
                    openWithoutName = builder.Visible;
                    Find<TextBox>(builder, "edName").Text = "Mine";
                    Find<Button>(builder, "btnOK").PerformClick();
                });
                Call(page, "actionCreateQuery_LinkClicked", null, null);
                WaitForEvents(page);

                TreeNavigationPanel tree = GetField<TreeNavigationPanel>(page, "treeNavQueries");
                TreeNode node = tree.SelectedNode;
                id = ((Query)node.Tag).Id;

                // F2 on the query, a taken name (any case): refused, and the edit starts again
                Call(page, "treeNavQueries_TreeKeyDown", tree, new KeyEventArgs(Keys.F2));
                EndLabelEdit(node, "TAKEN");
                nameAfterRefusal = QueryName(id);
                refusalEditing = node.IsEditing;
                EndLabelEdit(node, "Renamed");
                nameAfterRename = QueryName(id);

                Call(page, "deleteToolStripMenuItem_Click", null, null);
                queriesAfterDelete = new List<string>();
                foreach (TreeNode child in tree.Nodes[0].Nodes)
                    queriesAfterDelete.Add(child.Text);
            });

            Assert.True(openWithoutName);
            Assert.Equal(new[] { Resource("QueryBuilderNoName"), Resource("DuplicateQueryName"), Resource("QueryDeleteConfirmation") }, messages);
            Assert.True(refusalEditing);
            Assert.Equal("Mine", nameAfterRefusal);
            Assert.Equal("Renamed", nameAfterRename);
            Assert.Null(QueryName(id));
            Assert.Equal(new[] { "Taken" }, queriesAfterDelete);
        }

        [Fact]
        public void ActivityLogListsTheLatestEventsAndReloadsOnDatabaseStatusChanged()
        {
            DateTime now = DateTime.Now;
            InsertEvent(1, now.AddMinutes(-5), 3000, "pc-a", "anna", null, null, "Kingston DataTraveler", 1, 3);

            List<string> before = null, after = null;
            string details = null;

            RunConsole(delegate(IFramework framework)
            {
                framework.SendRequest("test", "idActivityLog", "select", true);
                ActivityLogPage page = FindControl<ActivityLogPage>();
                ListView list = GetField<ListView>(page, "lvEvents");
                before = Texts(list);
                list.Items[0].Selected = true;
                Call(page, "lvEvents_SelectedIndexChanged", null, EventArgs.Empty);
                details = GetField<TextBox>(page, "edDetailedEvent").Text;

                InsertEvent(2, now.AddMinutes(-1), 4000, "pc-a", "anna", null, null, "Kingston DataTraveler", 1, 3);
                framework.SendRequest("idStatusComm", "idActivityLog", "DatabaseStatusChanged", false, false);
                after = Texts(list);
            });

            string connected = string.Format(ActivityLogResource("DeviceConnectedShortDescription"), "anna", "pc-a", "DataTraveler");
            Assert.Equal(new[] { connected }, before);
            Assert.StartsWith("Device connected.", details);
            Assert.Contains("Device: Kingston DataTraveler", details);
            Assert.Contains("Port: USB", details);
            Assert.Equal(new[] { string.Format(ActivityLogResource("InvalidPasswordShortDescription"), "anna", "DataTraveler", "pc-a"), connected }, after);
        }

        [Fact]
        public void ChangingTheDatabaseOnItsPageShowsTheNewDatabaseOnTheGeneralStatusPageAndInTheBrowser()
        {
            InsertEvent(1, DateTime.Now.AddMinutes(-5), 3000, "pc-a", "anna", null, null, "Kingston DataTraveler", 1, 3);
            string other = "Other" + Guid.NewGuid().ToString("N").Substring(0, 10);
            List<int> before = null, after = null;
            string general = null;
            List<string> messages = new List<string>();

            RunBrowser(delegate(IFramework framework, LogsBrowserPlugin page)
            {
                WaitForEvents(page);
                before = Ids(page);
                framework.SendRequest("test", "idConfigDatabase", "select", true);
                WhenShown<ConfigDatabase.ChangeDBProperty>(delegate(ConfigDatabase.ChangeDBProperty dialog)
                {
                    dialog.Database = other;
                    Find<Button>(dialog, "btnOK").PerformClick();
                });
                AnswerMessages(messages, DialogResult.OK);
                Call(FindControl<ConfigDatabase.ConfigDatabasePage>(), "actionChangeDatabase_LinkClicked", null, null);
                general = GetField<StatusGeneral.Panels.DatabaseStatusPanel>(FindControl<StatusGeneral.GeneralStatusPage>(), "databaseStatusPanel").DatabaseName;

                framework.SendRequest("test", "idBrowser", "select", true);
                WaitForEvents(page);
                after = Ids(page);
            });

            Assert.Equal(new[] { 1 }, before);
            Assert.Equal(other, general);
            Assert.Empty(after);
        }

        [Fact]
        public void AnImportFromTheToolsMenuReloadsTheBrowserWhileAnotherPageIsShown()
        {
            InsertEvent(1, DateTime.Now.AddMinutes(-5), 3000, "pc-a", "anna", null, null, "Kingston DataTraveler", 1, 3);
            List<int> ids = null;
            int listed = 0;

            RunBrowser(delegate(IFramework framework, LogsBrowserPlugin page)
            {
                WaitForEvents(page);
                framework.SendRequest("test", "idMonitorGeneral", "select", true);
                WhenShown<ImportExport.ImportExportDialog>(delegate(ImportExport.ImportExportDialog wizard)
                {
                    wizard.DialogResult = DialogResult.OK;
                });
                ((ToolStripMenuItem)MainForm().MainMenuStrip.Items[0]).DropDownItems[1].PerformClick();
                WaitForEvents(page);
                ids = Ids(page);
                listed = GetField<VirtualListView>(page, "lvEvents").VirtualListSize;
            });

            Assert.Equal(new[] { 1 }, ids);
            Assert.Equal(1, listed);
        }

        #region Helpers: the console

        private static void RunBrowser(Action<IFramework, LogsBrowserPlugin> check)
        {
            RunConsole(delegate(IFramework framework)
            {
                framework.SendRequest("test", "idBrowser", "select", true);
                LogsBrowserPlugin page = FindControl<LogsBrowserPlugin>();
                Assert.NotNull(page);
                check(framework, page);
            });
        }

        /// <summary>
        /// Waits until the page has counted and loaded its events (the query tree is enabled again).
        /// </summary>
        private static void WaitForEvents(LogsBrowserPlugin page)
        {
            TreeNavigationPanel tree = GetField<TreeNavigationPanel>(page, "treeNavQueries");
            Pump(delegate { return tree.Enabled && !page.EventsThreadIsRunning; }, 60000);
            Assert.True(tree.Enabled, "the events did not load");
        }

        /// <summary>
        /// The details shown for the event at an index of the list.
        /// </summary>
        private static string Details(LogsBrowserPlugin page, int index)
        {
            VirtualListView list = GetField<VirtualListView>(page, "lvEvents");
            list.SelectedIndices.Clear();
            list.SelectedIndices.Add(index);
            Call(page, "lvEvents_SelectedIndexChanged", null, EventArgs.Empty);
            return GetField<TextBox>(page, "edDetailedEvent").Text;
        }

        /// <summary>
        /// Types a name into the label edit of a tree node and ends the edit.
        /// </summary>
        private static void EndLabelEdit(TreeNode node, string name)
        {
            Assert.True(node.IsEditing);
            FindControl<TextBox>(node.TreeView).Text = name;
            node.EndEdit(false);
        }

        /// <summary>
        /// Adds a condition through the builder's condition dialog.
        /// </summary>
        private static void AddCondition(QueryBuilderProperty builder, string field, string op, string text, DateTime date)
        {
            WhenShown<EditQueryLine>(delegate(EditQueryLine dialog)
            {
                ComboBox fields = Find<ComboBox>(dialog, "cbField");
                fields.SelectedIndex = fields.Items.IndexOf(field);
                ComboBox operators = Find<ComboBox>(dialog, "cbOperator");
                operators.SelectedIndex = operators.Items.IndexOf(op);
                if (text != null)
                    Find<TextBox>(dialog, "edValue").Text = text;
                else
                    Find<DateTimePicker>(dialog, "dtValue").Value = date;
                Find<Button>(dialog, "btnOK").PerformClick();
            });
            Find<Button>(builder, "btnAdd").PerformClick();
        }

        private static List<int> Ids(LogsBrowserPlugin page)
        {
            List<int> ids = new List<int>();
            foreach (object row in (IList)page.GetType().GetField("eventsList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page))
                ids.Add((int)row.GetType().GetField("Id").GetValue(row));
            return ids;
        }

        private static List<string> Values(LogsBrowserPlugin page, string field)
        {
            List<string> values = new List<string>();
            foreach (object row in (IList)page.GetType().GetField("eventsList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page))
                values.Add((string)row.GetType().GetField(field).GetValue(row));
            return values;
        }

        private static List<string> Texts(ListView list)
        {
            List<string> texts = new List<string>();
            foreach (ListViewItem item in list.Items)
                texts.Add(item.SubItems[1].Text);
            return texts;
        }

        private static string QueryName(string id)
        {
            QueryFilter filter = new QueryFilter();
            return filter.MoveToQuery(id) ? filter.GetQueryProperty("name") : null;
        }

        private static string Resource(string name)
        {
            return new ResourceManager("LogsBrowser.Properties.Resources", typeof(LogsBrowserPlugin).Assembly).GetString(name);
        }

        private static string ActivityLogResource(string name)
        {
            return new ResourceManager("ActivityLog.Properties.Resources", typeof(ActivityLogPage).Assembly).GetString(name);
        }

        #endregion

        #region Helpers: the events

        private void Execute(string text, params object[] namesAndValues)
        {
            using (SqlConnection connection = new SqlConnection(sql.ConnectionString(database)))
            using (SqlCommand command = new SqlCommand(text, connection))
            {
                connection.Open();
                for (int i = 0; i < namesAndValues.Length; i += 2)
                    command.Parameters.AddWithValue((string)namesAndValues[i], namesAndValues[i + 1] ?? DBNull.Value);
                command.ExecuteNonQuery();
            }
        }

        private void InsertEvent(int id, DateTime time, int type, string computer, string user, string path, object access, string device, object port, int category)
        {
            Execute("INSERT INTO AGENT_LOGS (ID, MESSAGE_TIMESTAMP, MESSAGE_TYPE, COMPUTER_NAME, USERNAME, DEVICE_PATH, REQUESTED_ACCESS, " +
                "APPLICATION_NAME, PROCESS_ID, DEVICE_DESCR, CONN_PORT, PRODUCT_ID, CLASS_NAME, ESEC_CATEGORY_ID, LARGE_FILE) " +
                "VALUES (@id, @time, @type, @computer, @user, @path, @access, @application, @pid, @device, @port, @product, @class, @category, @large)",
                "@id", id, "@time", time, "@type", type, "@computer", computer, "@user", user, "@path", path, "@access", access,
                "@application", path == null ? null : "explorer.exe", "@pid", path == null ? null : (object)1234, "@device", device,
                "@port", port, "@product", 1, "@class", "USB", "@category", category, "@large", path != null);
        }

        /// <summary>
        /// Inserts read-denied events (id, time, computer), a hundred rows a statement.
        /// </summary>
        private void InsertEvents(List<object[]> events)
        {
            using (SqlConnection connection = new SqlConnection(sql.ConnectionString(database)))
            {
                connection.Open();
                for (int start = 0; start < events.Count; start += 100)
                {
                    StringBuilder text = new StringBuilder("INSERT INTO AGENT_LOGS (ID, MESSAGE_TIMESTAMP, MESSAGE_TYPE, COMPUTER_NAME, USERNAME, PRODUCT_ID, ESEC_CATEGORY_ID) VALUES ");
                    using (SqlCommand command = new SqlCommand())
                    {
                        command.Connection = connection;
                        command.Parameters.AddWithValue("@type", 2001);
                        command.Parameters.AddWithValue("@user", "anna");
                        for (int i = start; i < Math.Min(start + 100, events.Count); i++)
                        {
                            text.AppendFormat("{0}(@id{1}, @time{1}, @type, @computer{1}, @user, 1, 3)", i == start ? "" : ", ", i);
                            command.Parameters.AddWithValue("@id" + i, events[i][0]);
                            command.Parameters.Add("@time" + i, SqlDbType.DateTime).Value = events[i][1];
                            command.Parameters.AddWithValue("@computer" + i, events[i][2]);
                        }
                        command.CommandText = text.ToString();
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        #endregion
    }
}
