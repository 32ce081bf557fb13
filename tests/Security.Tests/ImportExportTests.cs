using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using CommonUtils.Wizard;
using ESECDataProtocols;
using ESECDbOperations;
using ImportExport;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The import/export wizard (005) driven through its pages: Next presses, the tree, the
    /// conflict dialog and the message boxes it shows, with the data folder of each dialog pointed
    /// at a folder of the test's own; imported database settings are checked against the SQL
    /// Server stand-in.
    /// </summary>
    public class ImportExportTests : IClassFixture<SqlServerFixture>
    {
        private const string PolicyGuid = "a5c1f9d2-3b4e-4f60-8d7a-1e2b3c4d5e6f";
        private const string PolicyFile = "Policies/a5c1f9d23b4e4f608d7a1e2b3c4d5e6f.xml";

        /// <summary>
        /// Texts of the message boxes closed while the wizard ran.
        /// </summary>
        private readonly List<string> messages = new List<string>();

        private readonly SqlServerFixture sql;

        public ImportExportTests(SqlServerFixture sql)
        {
            TestEnvironment.Ensure();
            this.sql = sql;
        }

        [Fact]
        public void ExportedPoliciesAndGeneralSettingsAreImportedIntoAnotherDataFolder()
        {
            string source = NewDataFolder(true);
            File.WriteAllText(Path.Combine(source, "toolcfg_generalSettings.xml"),
                "<Settings><Configuration section=\"GeneralSettings\"><ProductDisabled>1</ProductDisabled></Configuration></Settings>");
            string file = Path.Combine(source, "..", "configurationBkp.esecbkp");

            // export the policies and the options, without computers, database, messages, discovery, licence
            Run(source, "rbExport", file, null, "NodeComputers", "NodeDatabaseOptions", "NodeCustomMessages",
                "NodeAutoDiscoveryOptions", "NodeLicensing");
            Assert.Equal(new[] { ImportExportResources("SettingsExportedSuccessfully") }, messages.ToArray());

            string target = NewDataFolder(false);
            Run(target, "rbImportFromFile", file, null);
            Assert.Equal(new[] { ImportExportResources("SettingsImportedSuccessfully") }, messages.ToArray());

            Assert.Equal(Xml(source, "toolcfg_policies.xml"), Xml(target, "toolcfg_policies.xml"));
            Assert.Equal(Xml(source, PolicyFile), Xml(target, PolicyFile));
            Assert.Equal(Xml(source, "toolcfg_generalSettings.xml"), Xml(target, "toolcfg_generalSettings.xml"));
            Assert.Equal(Xml(source, "toolcfg_advancedSettings.xml"), Xml(target, "toolcfg_advancedSettings.xml"));
            Assert.False(File.Exists(Path.Combine(target, "toolcfg_dbconfig.xml")));
            Assert.False(File.Exists(Path.Combine(target, "toolcfg_licensing.xml")));
        }

        [Theory]
        [InlineData("btnOverwrite", "1")]
        [InlineData("btnKeep", "0")]
        public void AConflictingPolicyIsOverwrittenOrKeptAsTheUserAnswers(string answer, string windowsLog)
        {
            string source = NewDataFolder(true);
            File.Delete(Path.Combine(source, "toolcfg_dbconfig.xml"));
            string target = NewDataFolder(true);
            SetWindowsLog(target, "0");
            // the same policy name under another guid
            string otherGuid = Guid.NewGuid().ToString();
            MovePolicy(target, otherGuid);

            Run(target, "rbImportFromFolder", source, answer);
            Assert.Equal(new[] { ImportExportResources("SettingsImportedSuccessfully") }, messages.ToArray());

            XmlDocument policies = new XmlDocument();
            policies.Load(Path.Combine(target, "toolcfg_policies.xml"));
            Assert.Equal(1, policies.DocumentElement.ChildNodes.Count);
            Assert.Equal(otherGuid, policies.SelectSingleNode("Policies/Policy[@policyName='General control']/@policyGUID").Value);
            XmlDocument policy = new XmlDocument();
            policy.Load(Path.Combine(target, "Policies", otherGuid.Replace("-", "") + ".xml"));
            Assert.Equal(windowsLog, policy.SelectSingleNode("PolicySettings/Logger/@windowsLog").Value);
            Assert.Equal(otherGuid, policy.DocumentElement.GetAttribute("guid"));
        }

        [Fact]
        public void AClickOnACheckBoxOfTheSettingsTreeShowsItsStateAndItsParents()
        {
            int[] images = null;
            ImportExportDialog dialog = NewDialog(TestEnvironment.DataDir, null);
            Pump(dialog, delegate
            {
                Next(dialog);
                Field<TextBox>(dialog, "edLocation").Text = Path.Combine(TestEnvironment.Root, "tree.zip");
                Next(dialog);
                WaitFor(dialog, () => Field<Wizard>(dialog, "wizard").Page.Name == "pageSelectSettings");
                TreeView tree = Field<TreeView>(dialog, "tvExport");
                TreeNode parent = tree.Nodes[1];
                parent.Expand();
                TreeNode node = parent.Nodes[0];
                // the point left of the node's text that the tree reports as its check box
                int x = node.Bounds.Left - 1;
                while (x > 0 && tree.HitTest(x, node.Bounds.Top + 2).Location != TreeViewHitTestLocations.StateImage)
                    x--;
                typeof(ImportExportDialog).GetMethod("tvExport_MouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(dialog, new object[] { tree, new MouseEventArgs(MouseButtons.Left, 1, x, node.Bounds.Top + 2, 0) });
                images = new[] { node.StateImageIndex, parent.StateImageIndex };
                dialog.Close();
            });

            // unchecked, and the parent partly checked
            Assert.Equal(new[] { 0, 2 }, images);
        }

        [Fact]
        public void AnImportFromAFolderWithoutSettingsReportsTheFailure()
        {
            string empty = Path.Combine(TestEnvironment.Root, "empty-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(empty);

            string stoppedOn = Run(TestEnvironment.DataDir, "rbImportFromFolder", empty, null);

            Assert.Equal(new[] { ImportExportResources("InvalidFolderFormat") }, messages.ToArray());
            Assert.Equal("pageLocation", stoppedOn);
        }

        [Fact]
        public void TheAutomaticImportOfAnOlderDataFolderOverwritesItsPolicies()
        {
            string old = NewDataFolder(true);
            File.Delete(Path.Combine(old, "toolcfg_dbconfig.xml"));
            string target = NewDataFolder(true);
            SetWindowsLog(target, "0");

            ImportExportDialog dialog = NewDialog(target, old);
            string page = null;
            Pump(dialog, delegate
            {
                page = Field<Wizard>(dialog, "wizard").Page.Name;
                Next(dialog);
            });

            Assert.Equal("pageSelectSettings", page);
            Assert.Equal(DialogResult.OK, dialog.DialogResult);
            Assert.Equal(new[] { ImportExportResources("SettingsImportedSuccessfully") }, messages.ToArray());
            XmlDocument policy = new XmlDocument();
            policy.Load(Path.Combine(target, PolicyFile));
            Assert.Equal("1", policy.SelectSingleNode("PolicySettings/Logger/@windowsLog").Value);
        }

        [Theory]
        [InlineData(true, "SettingsImportedSuccessfully")]
        [InlineData(false, "FailedDatabaseDoesNotExist")]
        public void ImportedDatabaseSettingsAreKeptOnlyForADatabaseThatExists(bool exists, string message)
        {
            MaintenanceDPBase dp = new MaintenanceDPBase();
            dp.ServerName = sql.Server;
            dp.DatabaseName = "Db" + Guid.NewGuid().ToString("N").Substring(0, 10);
            dp.UserName = SqlServerFixture.User;
            dp.Password = SqlServerFixture.Password;
            dp.AuthenticationType = ESECCrmi.AuthenticationType.AUTHENTICATION_SQL;
            if (exists)
                Assert.Equal(returnCodes.OK, new DatabaseManager().CreateDatabase(dp));
            string source = NewDataFolder(true);
            File.WriteAllText(Path.Combine(source, "toolcfg_dbconfig.xml"),
                "<Settings><Configuration section=\"Database\"><Server>" + sql.Server + "</Server><Database>" + dp.DatabaseName +
                "</Database><User>" + dp.UserName + "</User><Pass>" + dp.Password + "</Pass></Configuration></Settings>");
            string target = NewDataFolder(true);
            string before = Xml(target, "toolcfg_dbconfig.xml");

            Run(target, "rbImportFromFolder", source, "btnKeep");

            Assert.Single(messages);
            Assert.Contains(ImportExportResources(message), messages[0]);
            Assert.Equal(exists ? Xml(source, "toolcfg_dbconfig.xml") : before, Xml(target, "toolcfg_dbconfig.xml"));
            // a database of the current version is used as it is, no copy is created beside it
            dp.DatabaseName += "1";
            Assert.Equal(returnCodes.DB_INEXISTENT, new DatabaseManager().CheckIfDatabaseExists(dp));
        }

        #region Helpers

        /// <summary>
        /// Runs the wizard: the start page's choice, the location, the tree nodes to clear, then the
        /// work; a conflict is answered with the named button, message boxes are closed. Returns
        /// the page shown when a message stopped the wizard before the settings page.
        /// </summary>
        private string Run(string dataFolder, string choice, string location, string answer, params string[] uncheck)
        {
            messages.Clear();
            ImportExportDialog dialog = NewDialog(dataFolder, null);
            string stoppedOn = null;
            Pump(dialog, delegate
            {
                Field<RadioButton>(dialog, choice).Checked = true;
                Next(dialog);
                Field<TextBox>(dialog, "edLocation").Text = location;
                Next(dialog);
                WaitFor(dialog, () => Field<Wizard>(dialog, "wizard").Page.Name == "pageSelectSettings" || messages.Count > 0);
                if (messages.Count > 0)
                {
                    stoppedOn = Field<Wizard>(dialog, "wizard").Page.Name;
                    dialog.Close();
                    return;
                }
                List<string> texts = new List<string>();
                foreach (string node in uncheck)
                    texts.Add(ImportExportResources(node));
                foreach (TreeNode root in Field<TreeView>(dialog, "tvExport").Nodes)
                {
                    if (texts.Contains(root.Text))
                        root.Checked = false;
                    foreach (TreeNode node in root.Nodes)
                    {
                        if (texts.Contains(node.Text))
                            node.Checked = false;
                    }
                }
                Next(dialog);
            }, answer);
            return stoppedOn;
        }

        private static ImportExportDialog NewDialog(string dataFolder, string autoImportPath)
        {
            ImportExportDialog dialog = new ImportExportDialog(autoImportPath);
            typeof(ImportExportDialog).GetField("dataFolder", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(dialog, dataFolder);
            return dialog;
        }

        /// <summary>
        /// Shows the dialog, runs the steps inside its loop and waits until it closes.
        /// </summary>
        private void Pump(ImportExportDialog dialog, MethodInvoker steps, string answer = null)
        {
            Timer closer = new Timer();
            closer.Interval = 50;
            DateTime until = DateTime.Now.AddMinutes(1);
            closer.Tick += delegate
            {
                CloseOtherForms(dialog, answer);
                if (DateTime.Now > until)
                    dialog.Close();
            };
            closer.Start();
            dialog.Shown += delegate { dialog.BeginInvoke(steps); };
            try
            {
                dialog.ShowDialog();
            }
            finally
            {
                closer.Dispose();
            }
        }

        /// <summary>
        /// Answers the conflict dialog; records and closes message boxes.
        /// </summary>
        private void CloseOtherForms(Form dialog, string answer)
        {
            foreach (Form form in ToArray(Application.OpenForms))
            {
                if (form == dialog || !form.Visible)
                    continue;
                if (form is DConflict)
                {
                    if (answer == null)
                        messages.Add("unexpected conflict");
                    ((Button)form.Controls.Find(answer ?? "btnKeep", true)[0]).PerformClick();
                    continue;
                }
                foreach (FieldInfo field in form.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
                {
                    if (field.FieldType == typeof(string) && field.GetValue(form) != null && (string)field.GetValue(form) != form.Text)
                        messages.Add((string)field.GetValue(form));
                }
                form.Close();
            }
        }

        /// <summary>
        /// A copy of the open forms (closing one changes the collection).
        /// </summary>
        private static Form[] ToArray(FormCollection forms)
        {
            Form[] array = new Form[forms.Count];
            for (int i = 0; i < forms.Count; i++)
                array[i] = forms[i];
            return array;
        }

        private static void Next(ImportExportDialog dialog)
        {
            Field<Wizard>(dialog, "wizard").btnNext.PerformClick();
        }

        private static void WaitFor(Form dialog, Func<bool> condition)
        {
            DateTime until = DateTime.Now.AddSeconds(30);
            while (!condition() && DateTime.Now < until)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        private static T Field<T>(ImportExportDialog dialog, string name)
        {
            return (T)typeof(ImportExportDialog).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
        }

        private static string ImportExportResources(string name)
        {
            Type resources = typeof(ImportExportDialog).Assembly.GetType("ImportExport.Properties.Resources");
            return (string)resources.GetProperty(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null, null);
        }

        /// <summary>
        /// A new data folder: a copy of the default data, or empty.
        /// </summary>
        private static string NewDataFolder(bool withDefaults)
        {
            string folder = Path.Combine(TestEnvironment.Root, "data-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            if (withDefaults)
                TestEnvironment.CopyFolder(Path.Combine(TestEnvironment.BinDir, "Data"), folder);
            else
                Directory.CreateDirectory(folder);
            return folder;
        }

        private static void SetWindowsLog(string dataFolder, string value)
        {
            XmlDocument policy = new XmlDocument();
            policy.Load(Path.Combine(dataFolder, PolicyFile));
            ((XmlElement)policy.SelectSingleNode("PolicySettings/Logger")).SetAttribute("windowsLog", value);
            policy.Save(Path.Combine(dataFolder, PolicyFile));
        }

        /// <summary>
        /// Gives the default policy of a data folder another guid.
        /// </summary>
        private static void MovePolicy(string dataFolder, string guid)
        {
            XmlDocument policies = new XmlDocument();
            policies.Load(Path.Combine(dataFolder, "toolcfg_policies.xml"));
            ((XmlElement)policies.SelectSingleNode("Policies/Policy")).SetAttribute("policyGUID", guid);
            policies.Save(Path.Combine(dataFolder, "toolcfg_policies.xml"));
            XmlDocument policy = new XmlDocument();
            policy.Load(Path.Combine(dataFolder, PolicyFile));
            policy.DocumentElement.SetAttribute("guid", guid);
            policy.Save(Path.Combine(dataFolder, "Policies", guid.Replace("-", "") + ".xml"));
            File.Delete(Path.Combine(dataFolder, PolicyFile));
        }

        private static string Xml(string dataFolder, string relativeName)
        {
            XmlDocument document = new XmlDocument();
            document.Load(Path.Combine(dataFolder, relativeName));
            // <a></a> and <a /> are the same
            foreach (XmlElement element in document.SelectNodes("//*"))
            {
                if (!element.HasChildNodes)
                    element.IsEmpty = true;
            }
            return document.DocumentElement.OuterXml;
        }

        #endregion
    }
}
