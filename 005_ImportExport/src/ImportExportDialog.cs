/*
 * Runs a four-page wizard that exports the program's settings to a file, or imports them from a
 * file or a data folder into the local data folder. The location page validates the path and
 * starts backgroundWorkerPreparation, which loads and converts the settings and records in
 * settingsFilters which categories they contain. When that worker completes, ShowPreparationResult
 * fills the category tree and moves on to the selection page. Leaving the selection page turns the
 * checked nodes back into settingsFilters, and the progress page resolves policy conflicts on the
 * UI thread before backgroundWorkerImportExport writes the file, or stops the service, checks the
 * database and saves into the data folder. A path passed to the constructor jumps straight to the
 * selection page and loads the settings synchronously there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using GfiLogging;
using System.Xml;
using System.IO;
using CommonUtils;
using CommonUtils.Wizard;
using System.Threading;
using System.ServiceProcess;
using ESECCrmi;
using ESECDataProtocols;
using ESECDbOperations;
using System.Text;

namespace ImportExport
{
    public partial class ImportExportDialog : Form
    {
        #region Attributes

        /// <summary>
        /// Captured while the form is being constructed, on the thread that creates it. Both DoWork
        /// handlers copy it onto their worker thread, so resource strings looked up there, such as
        /// the progress messages, come in the same UI language as the form.
        /// </summary>
        private CultureInfo mainCultureInfo = Thread.CurrentThread.CurrentUICulture;

        /// <summary>
        /// The explicit union of every category bit plus both version-info flags. ImportSettings
        /// swaps it in for SELECT_ALL_CONTENT when it has to remove the database bit from an
        /// unrestricted selection, because SELECT_ALL_CONTENT is compared by equality throughout
        /// this class rather than treated as a set of bits.
        /// </summary>
        private const SettingFilters allFilters = SettingFilters.DESCR_COMPUTERS |
            SettingFilters.DESCR_FILECONTROL |
            SettingFilters.DESCR_POLICIES |
            SettingFilters.DESCR_ADVANCEDOPTIONS |
            SettingFilters.DESCR_ADVANCEDSETTINGS |
            SettingFilters.DESCR_ALERTEVENTLOG |
            SettingFilters.DESCR_DATABASE |
            SettingFilters.DESCR_MESSAGES |
            SettingFilters.DESCR_SECURITYSETTING |
            SettingFilters.DESCR_QUERIES |
            SettingFilters.DESCR_LICENSE|
            SettingFilters.DESCR_AUTODISCOVERY |
            SettingFilters.FILTER_ADVANVERSION_INFO |
            SettingFilters.FILTER_VERSION_INFO;

        /// <summary>
        /// Read once from the "DataDir" property in the constructor. It is the source folder for an
        /// export, the target folder for an import, and the folder GetPolicyActions compares
        /// incoming policies against.
        /// </summary>
        string dataFolder;
        /// <summary>
        /// Does all the loading, converting, saving and policy-conflict work. It is called from the
        /// UI thread and from both background workers, though never from two of them at the same
        /// time, because each step starts only after the previous one has finished.
        /// </summary>
        ESECCrmi.ESECSettingsManager settingsManager;
        /// <summary>
        /// Written by PrepareExport or PrepareImport and left null when loading or conversion
        /// fails. ShowPreparationResult, the auto-import path and ImportSettings all test this for
        /// null instead of using the bool those methods return.
        /// </summary>
        ESECCrmi.ESECSettingsBase settingsConverted;
        List<PolicyChoices> policyChoices;
        /// <summary>
        /// Its meaning changes as the wizard advances. It starts as SELECT_ALL_CONTENT, so the tree
        /// built in Load has every node. After preparation it holds the categories present in the
        /// loaded settings, which decides which tree nodes exist. After GetFilterSettings it holds
        /// the user's selection, and ImportSettings may still clear the database bit before saving.
        /// </summary>
        ESECCrmi.SettingFilters settingsFilters;
        /// <summary>
        /// Starts true and is only ever set to false, by a failed export or import.
        /// RunWorkerCompleted uses it to choose both the final message and the DialogResult.
        /// </summary>
        bool wasSuccessfull;
        /// <summary>
        /// Set by StopService so that StartService restarts the service only if it was running
        /// before the import.
        /// </summary>
        bool wasServiceRunning;
        /// <summary>
        /// Holds a result code from CheckDatabaseStructure, or 0 when the database category was not
        /// part of the import. A negative value other than -2 makes the import count as partial;
        /// -2, meaning no usable database settings, is not reported.
        /// </summary>
        int databaseCheckResult;

        /// <summary>
        /// Filled through the out parameter of SaveSettingsToDataFolder. Its license and computer
        /// flags are read only when the import succeeded, which is only after that call has
        /// returned true.
        /// </summary>
        ESECCrmi.ErrorDetails errorDetails;

        // used for the wizard 
        String location;
        /// <summary>
        /// Set from the radio buttons by ValidateLocationPage, or forced to false by the path
        /// constructor. Chooses which preparation routine runs and which save routine the
        /// import/export worker uses.
        /// </summary>
        private bool isExport;
        /// <summary>
        /// True only when the path constructor received a non-empty path. It makes Load jump to the
        /// selection page and makes that page prepare the import and resolve conflicts itself,
        /// without asking the user.
        /// </summary>
        private bool isAutoImport;

        private delegate void ResolveConflictsDelegate(ref List<PolicyChoices> policyChoices);
        #endregion

        #region Constructors

        /// <summary>
        /// InitializeComponent has to run first, because the lines below edit the label texts and
        /// dialog filters that it creates.
        /// </summary>
        public ImportExportDialog()
        {
            InitializeComponent();

            // create the managers
            this.settingsManager = new ESECSettingsManager();
            // The ini wrapper is used only to read the data folder path and is not kept.
            ESECCrmi.CRMIIni crmiConfig = new CRMIIni();
            // get the data folder path
            this.dataFolder = crmiConfig.GetProperty("DataDir");
            this.settingsConverted = null;
            this.policyChoices = null;
            this.wasSuccessfull = true;
            // SELECT_ALL_CONTENT makes every AddTreeNodeHelper test pass, so the tree shown before
            // any settings are loaded contains all nodes.
            this.settingsFilters = ESECCrmi.SettingFilters.SELECT_ALL_CONTENT;
            this.isAutoImport = false;

            // The resource texts carry a [PRODUCT_NAME] placeholder that is replaced with the
            // short product name from branding. A text without the placeholder is left unchanged.
            String productName = new ESECCrmi.Branding().GetProperty("ProductNameShort");
            // replace the name of the product
            this.label2.Text = this.label2.Text.Replace(@"[PRODUCT_NAME]", productName);
            this.label3.Text = this.label3.Text.Replace(@"[PRODUCT_NAME]", productName);
            this.label4.Text = this.label4.Text.Replace(@"[PRODUCT_NAME]", productName);
            this.openFileDialog.Filter = this.openFileDialog.Filter.Replace(@"[PRODUCT_NAME]", productName);
            this.saveFileDialog.Filter = this.openFileDialog.Filter.Replace(@"[PRODUCT_NAME]", productName);
        }

        /// <summary>
        /// Chains to the default constructor first. A null or empty path leaves the normal
        /// interactive wizard. Any other path is taken as an import source, which may be a file or
        /// a folder, because PrepareImport decides between them later.
        /// </summary>
        public ImportExportDialog(String path):this()
        {
            if (!string.IsNullOrEmpty(path))
            {
                this.location = path;
                this.isAutoImport = true;
                this.isExport = false;
            }
        }

        #endregion

        #region Page Location

        /// <summary>
        /// Update the Location page.
        /// </summary>
        private void UpdateLocationPage()
        {
            // rbExport starts checked and the three radio buttons share one page, so exactly one
            // branch runs and sets the header, description and label for that mode.
            if (this.rbExport.Checked)
            {
                this.headerLocation.Title = Properties.Resources.LocationExportTitle;
                this.headerLocation.Description = Properties.Resources.LocationExportDescription;
                this.lblLocation.Text = Properties.Resources.LocationExportLabel;
            }
            else if (this.rbImportFromFile.Checked)
            {
                this.headerLocation.Title = Properties.Resources.LocationImportTitle;
                this.headerLocation.Description = Properties.Resources.LocationImportDescriptions;
                this.lblLocation.Text = Properties.Resources.LocationImportLabelFile;
            }
            else if (this.rbImportFromFolder.Checked)
            {
                this.headerLocation.Title = Properties.Resources.LocationImportTitle;
                this.headerLocation.Description = Properties.Resources.LocationImportDescriptions;
                this.lblLocation.Text = Properties.Resources.LocationImportLabelFolder;

            }
        }

        /// <summary>
        /// Called after the btnBrowse was pressed. 
        /// </summary>
        private void LocationBrowse()
        {
            // A cancelled dialog leaves the location text unchanged. The dialog shown matches the
            // mode: a save dialog for export, an open dialog for a file import, a folder browser
            // for a folder import.
            if (this.rbExport.Checked)
            {
                if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    this.edLocation.Text = this.saveFileDialog.FileName;
                }
            }
            else if (this.rbImportFromFile.Checked)
            {
                if (this.openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    this.edLocation.Text = this.openFileDialog.FileName;
                }
            }
            else if (this.rbImportFromFolder.Checked && this.folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                this.edLocation.Text = this.folderBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Validate the Location page.
        /// </summary>
        /// <returns>True if the entered location is valid.</returns>
        private bool ValidateLocationPage()
        {
            // The trimmed text is written back into the box, so the checks below and the later
            // copy into location all use the same trimmed path.
            this.edLocation.Text = this.edLocation.Text.Trim();

            // check the path is longer than 0
            if (this.edLocation.Text.Length == 0)
            {
                MsgBox.Show(this, Properties.Resources.PathInvalid, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.edLocation.Focus();

                return false;
            }

            // if export format is selected
            if (this.rbExport.Checked)
            {
                // get the directory path 
                string exportFolder = "";
                // GetDirectoryName throws on a path with invalid characters. The empty catch
                // leaves exportFolder as "", which Directory.Exists reports as missing, so such a
                // path is rejected as a missing folder. A bare name like "backup.esecbkp" also
                // gives "" and is rejected the same way.
                try
                {
                    exportFolder = Path.GetDirectoryName(this.edLocation.Text);
                }
                catch { }   
                // if directory doesn't exist
                if (!Directory.Exists(exportFolder))
                {
                    MsgBox.Show(this, String.Format(Properties.Resources.PathDoesnotExist, exportFolder), 
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.edLocation.Focus();

                    return false;
                }
                // isExport is set only once validation has passed, so the preparation worker
                // started next reads the mode that matches the validated path.
                this.isExport = true;
            }
            else if (this.rbImportFromFile.Checked)
            {
                // check the file exists
                if (!File.Exists(this.edLocation.Text))
                {
                    MsgBox.Show(this, String.Format(Properties.Resources.PathDoesnotExist, this.edLocation.Text), 
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.edLocation.Focus();

                    return false;
                }
                this.isExport = false;
            }
            else if (this.rbImportFromFolder.Checked)
            {
                // check the folder
                if (!Directory.Exists(this.edLocation.Text))
                {
                    MsgBox.Show(this, String.Format(Properties.Resources.PathDoesnotExist, this.edLocation.Text), 
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.edLocation.Focus();

                    return false;
                }
                this.isExport = false;
            }

            return true;
        }

        /// <summary>
        /// Disable/Enable the page and the buttons.
        /// </summary>
        /// <param name="enable">The page state.</param>
        private void EnableLocationPage(bool enable)
        {
            // The page is disabled while backgroundWorkerPreparation runs. Disabling Next stops a
            // second click from calling RunWorkerAsync on a busy worker, which would throw
            // InvalidOperationException. ShowPreparationResult turns the page back on.
            this.wizard.NextEnabled = enable;
            this.wizard.BackEnabled = enable;

            this.edLocation.Enabled = enable;
            this.btnBrowse.Enabled = enable;
        }

        /// <summary>
        /// Is called after the settings file was read
        /// </summary>
        private void ShowPreparationResult()
        {
            // enable the page
            this.EnableLocationPage(true);

            // if settings could not be loaded
            if (this.settingsConverted == null)
            {
                // Runs on the UI thread through RunWorkerCompleted. A null settingsConverted
                // covers both a failed load and a load that reported no content or an error, and
                // the warning text depends on the mode. The user stays on the location page with
                // the same path and can correct it.
                if (this.rbExport.Checked)
                {
                    MsgBox.Show(this, Properties.Resources.FailedToLoadSettings, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else if (this.rbImportFromFile.Checked)
                {
                    MsgBox.Show(this, Properties.Resources.InvalidFileFormat, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else if (this.rbImportFromFolder.Checked)
                {
                    MsgBox.Show(this, Properties.Resources.InvalidFolderFormat, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                // On success the tree is rebuilt from the categories found by preparation and
                // fully checked, and NextTo moves forward manually, because the CloseFromNext
                // handler kept the wizard on this page.
                this.edLocation.Focus();
            }
            else
            {
                // populate the tree with the available settings
                this.PopulateSettingsTree();

                // select all settings by default
                this.SelectAllSettings(true);

                // go to next page
                this.wizard.NextTo(this.pageSelectSettings);
            }
        }

        #endregion

        #region Page Select Settings

        /// <summary>
        /// Populate the settings tree.
        /// </summary>
        private void PopulateSettingsTree()
        {
            // Cleared first because the tree is built three times: on Load, after preparation, and
            // again in auto-import.
            this.tvExport.Nodes.Clear();

            // The image indexes point into imageList. Only the Queries and Licensing roots carry a
            // Tag, while the Policies and Options roots have none. ValidateSettingsPage and
            // GetFilterSettings rely on this to tell standalone categories apart from group nodes.
            TreeNode nodePolicies = new TreeNode(Properties.Resources.NodeProtectionPolicies, 0, 0);
            TreeNode nodeOptions = new TreeNode(Properties.Resources.NodeOptions, 5, 5);
            TreeNode nodeQueries = new TreeNode(Properties.Resources.NodeQueries, 4, 4);
            TreeNode nodeLicensing = new TreeNode(Properties.Resources.NodeLicensing, 11, 11);

            nodeQueries.Tag = SettingFilters.DESCR_QUERIES;
            nodeLicensing.Tag = SettingFilters.DESCR_LICENSE;

            // Each child is added only if its category is available. For example, settings
            // containing only computers and queries produce a Policies group holding Computers,
            // plus a Queries root.
            AddTreeNodeHelper(Properties.Resources.NodeComputers, 1, nodePolicies, SettingFilters.DESCR_COMPUTERS);
            AddTreeNodeHelper(Properties.Resources.NodeSecuritySettings, 2, nodePolicies, SettingFilters.DESCR_SECURITYSETTING);
            AddTreeNodeHelper(Properties.Resources.NodeFileControl, 3, nodePolicies, SettingFilters.DESCR_FILECONTROL);
            AddTreeNodeHelper(Properties.Resources.NodeLoggingAndAlerting, 4, nodePolicies, SettingFilters.DESCR_ALERTEVENTLOG);
            AddTreeNodeHelper(Properties.Resources.NodeAlertingOptions, 6, nodeOptions, SettingFilters.DESCR_ADVANCEDOPTIONS);
            AddTreeNodeHelper(Properties.Resources.NodeDatabaseOptions, 8, nodeOptions, SettingFilters.DESCR_DATABASE);
            AddTreeNodeHelper(Properties.Resources.NodeCustomMessages, 9, nodeOptions, SettingFilters.DESCR_MESSAGES);
            AddTreeNodeHelper(Properties.Resources.NodeAdvancedOptions, 5, nodeOptions, SettingFilters.DESCR_ADVANCEDSETTINGS);
            AddTreeNodeHelper(Properties.Resources.NodeAutoDiscoveryOptions, 1, nodeOptions, SettingFilters.DESCR_AUTODISCOVERY);

            // Groups left with no children are not shown, so a root without a Tag always has at
            // least one child when it appears in the tree.
            if (nodePolicies.Nodes.Count > 0)
            {
                this.tvExport.Nodes.Add(nodePolicies);
            }

            if (nodeOptions.Nodes.Count > 0)
            {
                this.tvExport.Nodes.Add(nodeOptions);
            }

            // Queries and Licensing are roots with no group, so the same availability test used in
            // AddTreeNodeHelper is repeated here for them.
            if ((this.settingsFilters == SettingFilters.SELECT_ALL_CONTENT) ||
                ((this.settingsFilters & SettingFilters.DESCR_QUERIES) == SettingFilters.DESCR_QUERIES))
            {
                this.tvExport.Nodes.Add(nodeQueries);
            }

            if ((this.settingsFilters == SettingFilters.SELECT_ALL_CONTENT) ||
                ((this.settingsFilters & SettingFilters.DESCR_LICENSE) == SettingFilters.DESCR_LICENSE))
            {
                this.tvExport.Nodes.Add(nodeLicensing);
            }
        }

        /// <summary>
        /// Adds a tagged child only when settingsFilters is SELECT_ALL_CONTENT or contains every
        /// bit of the tag. The node keeps the tag so GetFilterSettings can OR it back in later.
        /// </summary>
        private void AddTreeNodeHelper(string text, int imageIndex, TreeNode parent, SettingFilters tag)
        {
            if ((settingsFilters == SettingFilters.SELECT_ALL_CONTENT) || ((settingsFilters & tag) == tag))
            {
                TreeNode node = new TreeNode(text, imageIndex, imageIndex);
                node.Tag = tag;
                parent.Nodes.Add(node);
            }
        }

        private void UpdateSettingsPage()
        {

        }

        /// <summary>
        /// Select/Clear all settings in the tree.
        /// </summary>
        /// <param name="select">True if select, false if clear selected settings.</param>
        private void SelectAllSettings(bool select)
        {
            // Covers the two levels this tree has. StateImageIndex is set together with Checked
            // because the tree draws check boxes from imageListState, where 0 is unchecked and 1
            // is checked.
            foreach (TreeNode parentNode in this.tvExport.Nodes)
            {
                parentNode.Checked = select;
                parentNode.StateImageIndex = select ? 1 : 0;
                foreach (TreeNode node in parentNode.Nodes)
                {
                    node.Checked = select;
                    node.StateImageIndex = select ? 1 : 0;
                }
            }
        }

        /// <summary>
        /// Validate the settings page.
        /// </summary>
        /// <returns>True if the selected options are valid.</returns>
        private bool ValidateSettingsPage()
        {
            // Applies two rules: at least one category must be checked, and logging can be
            // selected only if the alerting options node is also selected, when that node exists.
            // The middle state image is never tested here, only Checked.
            bool nothingSelected = true;
            bool loggingChecked = false;
            TreeNode alertSettings = null;

            // for all the nodes in the tree
            foreach (TreeNode mainNode in this.tvExport.Nodes)
            {
                // ckeck the childers
                foreach (TreeNode node in mainNode.Nodes)
                {
                    if (node.Checked == true)
                    {
                        // at least one node is checked
                        nothingSelected = false;
                    }

                    // The cast is safe because every child node comes from AddTreeNodeHelper,
                    // which always sets a SettingFilters tag.
                    if (((SettingFilters)node.Tag) == SettingFilters.DESCR_ALERTEVENTLOG)
                    {
                        loggingChecked = node.Checked;
                    }
                    else if (((SettingFilters)node.Tag) == SettingFilters.DESCR_ADVANCEDOPTIONS)
                    {
                        alertSettings = node;
                    }
                }

                // if there no child checked and parent has no children but is checked
                if (mainNode.Tag != null && mainNode.Checked == true)
                {
                    // Only tagged roots (Queries and Licensing) count as selections on their own.
                    // A checked group root with no checked children does not.
                    nothingSelected = false;
                }
            }

            // if nothing is selected
            if (nothingSelected == true)
            {
                MsgBox.Show(this, this.isExport ? Properties.Resources.AllUncheckedExport : Properties.Resources.AllUncheckedImport,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // Logging and alerting cannot be transferred unless the alerting options, when
            // present, are also selected.
            if (loggingChecked == true && alertSettings != null && alertSettings.Checked == false)
            {
                // Uses edLocation.Text as a format argument; a resource text without a placeholder
                // ignores it.
                MsgBox.Show(this, String.Format(Properties.Resources.AlertingRequired, this.edLocation.Text),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Get the selected options.
        /// </summary>
        private void GetFilterSettings()
        {
            // Rebuilds the filter from scratch. Tagged roots add their own bit, and untagged group
            // roots are skipped in favour of their checked children. The Checked state of a group
            // root has no effect here.
            int selectedNodes = 0;
            this.settingsFilters = SettingFilters.SETTING_CONTENT_NONE;

            // for all the nodes in the tree
            foreach (TreeNode mainNode in this.tvExport.Nodes)
            {
                // ckeck the childers
                if (mainNode.Tag != null)
                {
                    if (mainNode.Checked == true)
                    {
                        AddNodeSettings(mainNode);
                        selectedNodes++;
                    }
                }
                else
                {
                    foreach (TreeNode node in mainNode.Nodes)
                    {
                        if (node.Checked == true)
                        {
                            AddNodeSettings(node);
                            selectedNodes++;
                        }
                    }
                }
            }

            // if all the nodes are slected
            if (selectedNodes == 11)
            {
                // 11 is the full tree: 4 policy children, 5 option children, plus the Queries and
                // Licensing roots. It can only be reached when every node was available and
                // checked. In that case the filter collapses to SELECT_ALL_CONTENT, which
                // ImportSettings and ResolveConflicts treat as "everything".
                this.settingsFilters = SettingFilters.SELECT_ALL_CONTENT;
            }
            else
            {
                // Any partial selection also carries both version-info flags, so these flags
                // always accompany a category subset.
                this.settingsFilters |= SettingFilters.FILTER_ADVANVERSION_INFO |
                SettingFilters.FILTER_VERSION_INFO;
            }

            GFILog.LogInfo("Selected settings: " + this.SettingFiltersToString(this.settingsFilters));
        }

        /// <summary>
        /// Untagged nodes add nothing, so calling this on a group root would be harmless.
        /// </summary>
        private void AddNodeSettings(TreeNode node)
        {
            if (node.Tag != null)
            {
                SettingFilters filters = (SettingFilters)node.Tag;
                this.settingsFilters |= filters;
            }
        }

        /// <summary>
        /// Builds a human-readable list for the log. Each label is added with a leading ", ", and
        /// the Trim removes commas and spaces at both ends. For example, COMPUTERS|QUERIES gives ",
        /// Policies - Computers, Options - Queries", which becomes "Policies - Computers, Options -
        /// Queries".
        /// </summary>
        private String SettingFiltersToString(SettingFilters filters)
        {
            StringBuilder settings = new StringBuilder();

            if ((filters & SettingFilters.DESCR_COMPUTERS) == SettingFilters.DESCR_COMPUTERS)
            {
                settings.Append(", Policies - Computers");
            }

            if ((filters & SettingFilters.DESCR_SECURITYSETTING) == SettingFilters.DESCR_SECURITYSETTING)
            {
                settings.Append(", Policies - Security Settings");
            }

            if ((filters & SettingFilters.DESCR_FILECONTROL) == SettingFilters.DESCR_FILECONTROL)
            {
                settings.Append(", Policies - File Control");
            }

            if ((filters & SettingFilters.DESCR_ALERTEVENTLOG) == SettingFilters.DESCR_ALERTEVENTLOG)
            {
                settings.Append(", Policies - Logging and Alerting Options");
            }

            if ((filters & SettingFilters.DESCR_ADVANCEDOPTIONS) == SettingFilters.DESCR_ADVANCEDOPTIONS)
            {
                settings.Append(", Options - Alerting Options");
            }

            if ((filters & SettingFilters.DESCR_POLICIES) == SettingFilters.DESCR_POLICIES)
            {
                settings.Append(", Options - Logging set");
            }

            if ((filters & SettingFilters.DESCR_DATABASE) == SettingFilters.DESCR_DATABASE)
            {
                settings.Append(", Options - Database Options");
            }

            if ((filters & SettingFilters.DESCR_MESSAGES) == SettingFilters.DESCR_MESSAGES)
            {
                settings.Append(", Options - Custom Messages");
            }

            if ((filters & SettingFilters.DESCR_ADVANCEDSETTINGS) == SettingFilters.DESCR_ADVANCEDSETTINGS)
            {
                settings.Append(", Options - Advanced Options");
            }

            if ((filters & SettingFilters.DESCR_AUTODISCOVERY) == SettingFilters.DESCR_AUTODISCOVERY)
            {
                settings.Append(", Options - Auto Discovery Settings");
            }

            if ((filters & SettingFilters.DESCR_QUERIES) == SettingFilters.DESCR_QUERIES)
            {
                settings.Append(", Options - Queries");
            }

            if ((filters & SettingFilters.DESCR_LICENSE) == SettingFilters.DESCR_LICENSE)
            {
                settings.Append(", License key");
            }

            if ((filters & SettingFilters.SELECT_ALL_CONTENT) == SettingFilters.SELECT_ALL_CONTENT)
            {
                settings.Append("No filter ");
            }

            if ((filters & SettingFilters.FILTER_ERROR_AFTERLOADING) == SettingFilters.FILTER_ERROR_AFTERLOADING)
            {
                settings.Append("Error ");
            }

            if ((filters & SettingFilters.FILTER_NOCONTENT_INFO) == SettingFilters.FILTER_NOCONTENT_INFO)
            {
                settings.Append("No data ");
            }

            // Trim with a character array strips any run of ',' and ' ' characters from both ends,
            // so the trailing space after "No filter " or "No data " is removed as well.
            return settings.ToString().Trim(", ".ToCharArray());
        }

        #endregion

        #region Page Progress

        /// <summary>
        /// Resolve the conflicts by asking the user.
        /// </summary>
        private void ResolveConflicts()
        {
            // Runs on the UI thread from the progress page, before the import worker starts,
            // because it shows a modal dialog for each conflicting policy. The choices are fetched
            // for every import, but they are passed back to the manager only when a policy-related
            // category is selected.
            this.policyChoices = settingsManager.GetPolicyActions(this.settingsConverted, this.dataFolder);

            GFILog.LogInfo("Choises count {0}", this.policyChoices.Count);

            // if computers or policies are selected
            if (((this.settingsFilters & SettingFilters.SELECT_ALL_CONTENT) == SettingFilters.SELECT_ALL_CONTENT) ||
                ((this.settingsFilters & SettingFilters.DESCR_COMPUTERS) == SettingFilters.DESCR_COMPUTERS) ||
                ((this.settingsFilters & SettingFilters.DESCR_FILECONTROL) == SettingFilters.DESCR_FILECONTROL) ||
                ((this.settingsFilters & SettingFilters.DESCR_ALERTEVENTLOG) == SettingFilters.DESCR_ALERTEVENTLOG) ||
                ((this.settingsFilters & SettingFilters.DESCR_SECURITYSETTING) == SettingFilters.DESCR_SECURITYSETTING) )
            {
                // if exist policies to resolve
                if (this.policyChoices != null && this.policyChoices.Count > 0)
                {
                    // A single conflict dialog is reused for every policy. Once the user ticks
                    // apply-to-all, the remaining policies get the last chosen action without
                    // being asked. For example, with three conflicts where the first answer is Yes
                    // plus apply-to-all, all three are set to overwrite.
                    List<PolicyChoices> newPolicyChoices = new List<PolicyChoices>();
                    DConflict dlgConflic = new DConflict();
                    bool applyToAll = false;
                    ESECCrmi.Action applyToAllAction = ESECCrmi.Action.ACTION_KEEPEXISTING;

                    for (int policyIdx = 0; policyIdx < this.policyChoices.Count; policyIdx++)
                    {
                        if (applyToAll == false)
                        {
                            dlgConflic.Description = String.Format(Properties.Resources.PolicyExists, this.policyChoices[policyIdx].PolicyName);
                            DialogResult result = dlgConflic.ShowDialog();
                            applyToAll = dlgConflic.ApplyToAll;

                            // Yes means overwrite, No means keep the existing policy and Retry
                            // means merge. Any other result keeps the previous action, which is
                            // keep-existing if nothing has been chosen yet.
                            switch (result)
                            {
                                case DialogResult.Yes:
                                    applyToAllAction = ESECCrmi.Action.ACTION_OVERWRITE;
                                    break;
                                case DialogResult.No:
                                    applyToAllAction = ESECCrmi.Action.ACTION_KEEPEXISTING;
                                    break;
                                case DialogResult.Retry:
                                    applyToAllAction = ESECCrmi.Action.ACTION_MERGE;
                                    break;
                            }
                        }

                        GFILog.LogInfo("Choise for the policy {0} is {1}", this.policyChoices[policyIdx].PolicyName, applyToAllAction);

                        PolicyChoices choice = this.policyChoices[policyIdx];
                        choice.Action = applyToAllAction;
                        newPolicyChoices.Add(choice);
                    }

                    // Passes the whole list, with one action per policy and in the original order,
                    // back to the manager so the save step can use them.
                    this.settingsManager.SetPolicyActions(newPolicyChoices);
                }
            }
        }

        /// <summary>
        /// Resolve the conflicts by applying the given choice to all policies.
        /// </summary>
        private void AutoResolveConflicts(ESECCrmi.Action choise)
        {
            // Used by the auto-import path, which asks no questions and applies the given action
            // to every conflicting policy. Unlike ResolveConflicts it does not check which
            // categories are selected.
            this.policyChoices = settingsManager.GetPolicyActions(this.settingsConverted, this.dataFolder);

            GFILog.LogInfo("Choises count {0}", this.policyChoices.Count);

            // if exist policies to resolve
            if ( this.policyChoices != null && this.policyChoices.Count > 0)
            {
                List<PolicyChoices> newPolicyChoices = new List<PolicyChoices>();

                for (int policyIdx = 0; policyIdx < this.policyChoices.Count; policyIdx++)
                {
                    GFILog.LogInfo("Choise for the policy {0} is {1}", this.policyChoices[policyIdx].PolicyName, choise);

                    PolicyChoices choice = this.policyChoices[policyIdx];
                    choice.Action = choise;
                    newPolicyChoices.Add(choice);
                }

                this.settingsManager.SetPolicyActions(newPolicyChoices);
            }
        }

        #endregion

        #region Data settings functions

        /// <summary>
        /// Runs on a worker thread, so the UI culture is copied across first to make resource
        /// lookups match the form.
        /// </summary>
        private void backgroundWorkerPreparation_DoWork(object sender, DoWorkEventArgs e)
        {
            // set the new CurrentCulture in the worker thread
            Thread.CurrentThread.CurrentUICulture = (CultureInfo)this.mainCultureInfo.Clone();

            // Cleared before every attempt so that settings left over from an earlier Next click
            // cannot make a failed preparation look successful.
            this.settingsConverted = null;

            // The bool result is not used here. ShowPreparationResult, run by RunWorkerCompleted,
            // judges success from settingsConverted instead.
            if (isExport)
            {
                PrepareExport();
            }
            else
            {
                PrepareImport(this.location);
            }
            
        }

        /// <summary>
        /// Always runs on the UI thread after DoWork, so it can safely touch controls.
        /// </summary>
        private void backgroundWorkerPreparation_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ShowPreparationResult();
        }

        /// <summary>
        /// Loads the current settings from this machine's data folder, converts them, and asks
        /// which categories they contain; that answer sets the export tree.
        /// </summary>
        private bool PrepareExport()
        {
            GFILog.LogInfo(">>");

            ESECCrmi.ESECSettingsBase settings = this.settingsManager.LoadSettingsFromDataFolder(this.dataFolder);

            // if settings are loaded
            if (settings != null)
            {
                // load the settings
                this.settingsConverted = this.settingsManager.ConvertSettings(settings);
                GFILog.LogInfo("Converted <<");

                this.settingsFilters = this.settingsManager.GetAvailableSettings(this.settingsConverted);
                GFILog.LogInfo("Available export settings: {0}", this.SettingFiltersToString(this.settingsFilters));

                // An available-settings result equal to exactly one of these two marker values
                // means nothing can be offered. settingsConverted is then cleared so the caller
                // sees a failure.
                if (this.settingsFilters == ESECCrmi.SettingFilters.FILTER_NOCONTENT_INFO ||
                    this.settingsFilters == ESECCrmi.SettingFilters.FILTER_ERROR_AFTERLOADING)
                {
                    GFILog.LogInfo("Failed getting available settings {0} <<", this.settingsFilters);
                    this.settingsConverted = null;
                    return false;
                }

                return true;
            }

            GFILog.LogInfo("Failed <<");
            return false;
        }

        /// <summary>
        /// Also called directly on the UI thread by the auto-import path. Apart from the log text
        /// it follows the same steps as PrepareExport.
        /// </summary>
        private bool PrepareImport(String path)
        {
            GFILog.LogInfo(">> {0}", path);
            ESECCrmi.ESECSettingsBase settings;

            // An existing directory is read as a data folder. Anything else, including a path that
            // no longer exists, is handed to the file loader, which is expected to fail and return
            // null.
            if (Directory.Exists(path))
            {
                // load the settings from folder
                settings = this.settingsManager.LoadSettingsFromDataFolder(path);
            }
            else
            {
                settings = this.settingsManager.LoadSettingsFromFile(path);
            }

            // if settings are loaded
            if (settings != null)
            {
                // load the settings
                this.settingsConverted = this.settingsManager.ConvertSettings(settings);
                GFILog.LogInfo("Converted <<");

                this.settingsFilters = this.settingsManager.GetAvailableSettings(this.settingsConverted);
                GFILog.LogInfo("Available import settings: {0}", this.SettingFiltersToString(this.settingsFilters));

                if (this.settingsFilters == ESECCrmi.SettingFilters.FILTER_NOCONTENT_INFO ||
                    this.settingsFilters == ESECCrmi.SettingFilters.FILTER_ERROR_AFTERLOADING)
                {
                    GFILog.LogInfo("Failed getting available settings {0} <<", this.settingsFilters); 
                    this.settingsConverted = null;
                    return false;
                }

                return true;
            }

            GFILog.LogInfo("Failed <<");
            return false;
        }

        /// <summary>
        /// Runs inside the import/export worker. It reports 0 with a status text, then 100 with the
        /// result text. A false return from the save is turned into an exception so both failures
        /// share the catch block, which clears wasSuccessfull.
        /// </summary>
        private void ExportSettings()
        {
            GFILog.LogInfo(">>");
            this.backgroundWorkerImportExport.ReportProgress(0, Properties.Resources.ExportingSettings);

            try
            {
                if (!this.settingsManager.SaveSettingsToFile(this.location, this.settingsConverted, this.settingsFilters))
                {
                    throw new Exception("Failed to save settings to file");
                }

                this.backgroundWorkerImportExport.ReportProgress(100, Properties.Resources.SettingsExportedSuccessfully);
            }
            catch (Exception ex)
            {
                this.wasSuccessfull = false;
                this.backgroundWorkerImportExport.ReportProgress(100, Properties.Resources.FailedExport);
                GFILog.LogError(ex.Message);
            }
            GFILog.LogInfo("<<");
        }

        /// <summary>
        /// Order matters: the service is stopped before the data folder is written and restarted
        /// afterwards. Database checking and repair happen inside that window, before the save.
        /// </summary>
        private void ImportSettings()
        {
            GFILog.LogInfo(">>");

            // StopService reports progress 5 while stopping a running service.
            this.StopService();

            try
            {
                if (this.settingsConverted == null)
                {
                    this.wasSuccessfull = false;
                    GFILog.LogError("Failed to prepare import.");
                    this.backgroundWorkerImportExport.ReportProgress(100, Properties.Resources.FailedImport);
                    return;
                }

                // Reset so that an import that leaves out the database category shows 0, which
                // ReportPartialImport ignores.
                this.databaseCheckResult = 0;

                // if db structure is different than the current in the toolcfg_dbconfig.xml file it won't get saved or overwritten
                if (this.settingsFilters == ESECCrmi.SettingFilters.SELECT_ALL_CONTENT ||
                    ((this.settingsFilters & SettingFilters.DESCR_DATABASE) == SettingFilters.DESCR_DATABASE))
                {
                    this.backgroundWorkerImportExport.ReportProgress(0, Properties.Resources.CheckDatabaseStructure);

                    this.databaseCheckResult = this.CheckDatabaseStructure(this.settingsConverted);
                    // if the check failed but the settings contains database
                    // don't import the database option
                    if (this.databaseCheckResult < 0)
                    {
                        // SELECT_ALL_CONTENT is expanded to allFilters first so that clearing the
                        // database bit leaves every other category selected. For example, an
                        // unrestricted import whose database check returns -4 is saved with
                        // allFilters minus DESCR_DATABASE.
                        if (this.settingsFilters == SettingFilters.SELECT_ALL_CONTENT)
                        {
                            this.settingsFilters = allFilters;
                        }
                        this.settingsFilters = this.settingsFilters & ~SettingFilters.DESCR_DATABASE;
                    }
                }

                this.backgroundWorkerImportExport.ReportProgress(0, Properties.Resources.ImportingSettings);
                // errorDetails is filled by this call. A false return raises an exception, which
                // the catch below turns into a failed import; that path still reaches
                // StartService.
                if (!this.settingsManager.SaveSettingsToDataFolder(this.dataFolder, this.settingsConverted, this.settingsFilters, out this.errorDetails))
                {
                    throw new Exception("Failed to save settings to data folder");
                }

                this.backgroundWorkerImportExport.ReportProgress(100, Properties.Resources.SettingsImportedSuccessfully);
            }
            catch (Exception ex)
            {
                this.wasSuccessfull = false;
                this.backgroundWorkerImportExport.ReportProgress(100, Properties.Resources.FailedImport);
                GFILog.LogError(ex.Message);
            }

            // Runs after the try/catch, so an exception during checking or saving still leads to a
            // restart of a service that was running before.
            this.StartService();
            GFILog.LogInfo("<<");
        }

        #endregion

        #region Events

        /// <summary>
        /// Sets the location page texts for the chosen mode each time it is reached from the start
        /// page.
        /// </summary>
        private void pageLocation_ShowFromNext(object sender, EventArgs e)
        {
            this.UpdateLocationPage();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            this.LocationBrowse();
        }

        /// <summary>
        /// The tab order puts the tree first, then the select and clear buttons.
        /// </summary>
        private void pageSelectSettings_ShowFromNext(object sender, EventArgs e)
        {
            tvExport.TabIndex = 0;
            btnSelectAll.TabIndex = 1;
            btnClearAll.TabIndex = 2;

            // import directly from here
            if (this.isAutoImport)
            {
                // Back is disabled because auto-import never went through the start or location
                // pages.
                this.wizard.BackEnabled = false;

                // Loads synchronously on the UI thread instead of through
                // backgroundWorkerPreparation. On failure the dialog shows the folder-format
                // warning, even for a file path, and closes.
                this.PrepareImport(this.location);
                if (this.settingsConverted == null)
                {
                    MsgBox.Show(Properties.Resources.InvalidFolderFormat, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    Close();
                    return;
                }
                // Every conflicting policy is set to overwrite without asking. The tree is then
                // rebuilt from the categories the loaded settings actually contain and fully
                // checked.
                this.AutoResolveConflicts(ESECCrmi.Action.ACTION_OVERWRITE);
                this.PopulateSettingsTree();
                this.SelectAllSettings(true);
            }

            // Header and action texts follow isExport, which is already set either by location
            // validation or by the path constructor.
            if (this.isExport == true)
            {
                headerConfigurations.Title = Properties.Resources.SettingsExportTitle;
                headerConfigurations.Description = Properties.Resources.SettingsExportDescription;
                lblAction.Text = Properties.Resources.SettingsExportAction;
            }
            else
            {
                headerConfigurations.Title = Properties.Resources.SettingsImportTitle;
                headerConfigurations.Description = Properties.Resources.SettingsImportDescription;
                lblAction.Text = Properties.Resources.SettingsImportAction;
            }
            this.UpdateSettingsPage();
        }

        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            this.SelectAllSettings(true);
        }

        private void btnClearAll_Click(object sender, EventArgs e)
        {
            this.SelectAllSettings(false);
        }

        /// <summary>
        /// The timer moves the bar forward on its own while the worker is busy. All wizard buttons
        /// are disabled, so the user cannot leave or cancel until RunWorkerCompleted closes the
        /// dialog.
        /// </summary>
        private void pageProgress_ShowFromNext(object sender, EventArgs e)
        {
            timerProgess.Enabled = true;

            this.wizard.NextEnabled = false;
            this.wizard.BackEnabled = false;
            this.wizard.CancelEnabled = false;

            // Interactive imports resolve conflicts here on the UI thread before the worker
            // starts. Auto-import already did this when the selection page was shown, and exports
            // have no conflicts.
            if (this.isExport == false)
            {
                headerProgress.Title = Properties.Resources.ImportingSettings;
            }
            else
            {
                headerProgress.Title = Properties.Resources.ExportingSettings;
            }

            // settings will be imported
            if (this.isExport == false && this.isAutoImport == false)
            {
                // resolve the conflicts by asking the user for resync, overwirte or merge
                this.ResolveConflicts();
            }

            // run the background worker
            backgroundWorkerImportExport.RunWorkerAsync();
        }

        #endregion 

        /// <summary>
        /// Check boxes are drawn from the state image list, so clicks on the state image are
        /// handled here by hand. State image 0 is unchecked, 1 is checked and 2 is partial.
        /// </summary>
        private void tvExport_MouseDown(object sender, MouseEventArgs e)
        {
            TreeViewHitTestInfo hitTest = this.tvExport.HitTest(e.X, e.Y);

            // if click on the check box
            if (hitTest.Location == TreeViewHitTestLocations.StateImage)
            {
                // Only a click on the state image changes Checked. A click on the label or icon
                // just selects the node.
                hitTest.Node.Checked = !hitTest.Node.Checked;
                // Mono does not turn Checked into the state image, so the node shows it here
                hitTest.Node.StateImageIndex = hitTest.Node.Checked ? 1 : 0;
                
                // get the root/parent node
                if (hitTest.Node.Parent == null)
                {
                    // check all its children
                    foreach (TreeNode node in hitTest.Node.Nodes)
                    {
                        // Clicking a root copies its new state to all its children, which keeps
                        // every child's Checked in step with its image.
                        node.Checked = hitTest.Node.Checked;
                        if (node.Checked)
                        {
                            node.StateImageIndex = 1;
                        }
                        else
                        {
                            node.StateImageIndex = 0;
                        }
                    }
                }
                else
                {
                    // Clicking a child does not change the parent's Checked. It only recomputes
                    // the parent's image from its children: all checked gives 1, none gives 0, and
                    // a mix gives 2. For example, 2 of 5 checked shows the partial image.
                    int nrOfChecked = 0;

                    // get the number of checked nodes
                    foreach (TreeNode node in hitTest.Node.Parent.Nodes)
                    {
                        if (node.Checked)
                        {
                             nrOfChecked++;
                        }
                    }

                    // if all checked
                    if (nrOfChecked == hitTest.Node.Parent.Nodes.Count)
                    {
                        hitTest.Node.Parent.StateImageIndex = 1;
                    }
                    else if (nrOfChecked == 0)
                    {
                        hitTest.Node.Parent.StateImageIndex = 0;
                    }
                    else
                    {
                        hitTest.Node.Parent.StateImageIndex = 2;
                    }
                }
            }
        }

        /// <summary>
        /// Next never leaves this page directly. On a valid path the page is disabled and
        /// preparation runs in the background, and ShowPreparationResult later calls NextTo if the
        /// settings loaded.
        /// </summary>
        private void pageLocation_CloseFromNext(object sender, PageEventArgs e)
        {
            // validate page
            if (!ValidateLocationPage())
            {
                // cancel close if not validate
                e.Page = pageLocation;
            }
            else
            {
                // disable the page
                EnableLocationPage(false);
                // The path is copied before the worker starts, because the worker reads location
                // and must not touch the text box from its thread.
                this.location = this.edLocation.Text;
                this.backgroundWorkerPreparation.RunWorkerAsync();
                // stay on this page until the preparation is done
                e.Page = pageLocation;
            }
        }

        /// <summary>
        /// On valid input the filters are computed here, before the progress page starts the
        /// worker, because both the conflict check and the save read settingsFilters.
        /// </summary>
        private void pageSelectSettings_CloseFromNext(object sender, PageEventArgs e)
        {
            if (!this.ValidateSettingsPage())
            {        
                e.Page = pageSelectSettings;
            }
            else
            {
                e.Page = pageProgress;
                this.GetFilterSettings();
            }
        }

        /// <summary>
        /// The location box is cleared whenever the user leaves the start page, so a path chosen
        /// for one mode is not carried into another mode.
        /// </summary>
        private void pageStart_CloseFromNext(object sender, PageEventArgs e)
        {
            edLocation.Text = "";
        }

        private void ImportExportDialog_Load(object sender, EventArgs e)
        {
            // Pressing Enter triggers the wizard's Next button.
            this.AcceptButton = this.wizard.btnNext;
            this.PopulateSettingsTree();
            // With a path from the constructor, the start and location pages are skipped and the
            // selection page's show handler does the loading.
            if (isAutoImport == true)
            {
                this.wizard.NextTo(this.pageSelectSettings);
            }
            this.SelectAllSettings(true);
        }

        /// <summary>
        /// Fires every 500 ms and adds 3 until the value reaches 90, so an untouched bar goes 0, 3,
        /// ... 90 in 30 ticks, about 15 seconds. After a report of 5 it steps 5, 8, ... 89, 92.
        /// Reports from the worker set the value directly, and 100 is only reached through them.
        /// </summary>
        private void timerProgess_Tick(object sender, EventArgs e)
        {
            if (progressBar.Value < 90)
            {
                progressBar.Value += 3;
            }
        }

        private void backgroundWorkerImportExport_DoWork(object sender, DoWorkEventArgs e)
        {
            // Same culture copy as in the preparation worker, so the texts passed to
            // ReportProgress are in the form's language.
            Thread.CurrentThread.CurrentUICulture = (CultureInfo)this.mainCultureInfo.Clone();

            if (this.isExport == true)
            {
                this.ExportSettings();
            }
            else
            {
                this.ImportSettings();
            }
        }

        /// <summary>
        /// Runs on the UI thread after the worker ends. It shows the outcome, sets DialogResult
        /// from wasSuccessfull and closes the dialog, so this page never offers Next.
        /// </summary>
        private void backgroundWorkerImportExport_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            progressBar.Value = 100;
            // if export
            if (this.isExport)
            {
                if (this.wasSuccessfull)
                {
                    MsgBox.Show(this, Properties.Resources.SettingsExportedSuccessfully, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MsgBox.Show(this, Properties.Resources.FailedExport, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            // if import
            else
            {
                GFILog.LogInfo("Database check result: {0}", this.databaseCheckResult);

                if (wasSuccessfull)
                {
                    // A successful save can still be partial: a database problem other than -2, or
                    // any of the license or skipped-computer flags from the save, leads to a
                    // combined warning instead of the success message.
                    if ((this.databaseCheckResult < 0 && this.databaseCheckResult != -2) 
                        || this.errorDetails.LicenseInvalid ||
                        this.errorDetails.SkippedComputers ||
                        this.errorDetails.ExcessiveComputerNumber)
                    {
                        this.ReportPartialImport();
                    }
                    else
                    {
                        MsgBox.Show(this, Properties.Resources.SettingsImportedSuccessfully, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    MsgBox.Show(this, Properties.Resources.FailedImport, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            // OK is returned only when wasSuccessfull is still true, which includes partial
            // imports. Any failed export or import returns Cancel.
            if (wasSuccessfull)
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                DialogResult = DialogResult.Cancel;
            }

            this.Close();
        }

        /// <summary>
        /// Builds one warning with a line for each problem. The database line maps -3 to a wrong
        /// structure, -4 to a missing database, -5 to a failed update, and any other negative value
        /// except -2 to a failed check.
        /// </summary>
        private void ReportPartialImport()
        {
            StringBuilder result = new StringBuilder();
            result.AppendLine(Properties.Resources.PartialFailure);
            result.AppendLine("");

            // Repeats the caller's exclusion of -2, so missing or empty database settings never
            // produce a line.
            if (this.databaseCheckResult < 0 && this.databaseCheckResult != -2)
            {
                switch (this.databaseCheckResult)
                {
                    case -3:
                        {
                            result.AppendLine("-  " + Properties.Resources.FailedDatabaseStructureIsNotCorrect);
                            break;
                        }
                    case -4:
                        {
                            result.AppendLine("-  " + Properties.Resources.FailedDatabaseDoesNotExist);
                            break;
                        }
                    case -5:
                        {
                            result.AppendLine("-  " + Properties.Resources.FailedUpdateDatabase);
                            break;
                        }
                    default:
                        {
                            result.AppendLine("-  " + Properties.Resources.FailedToCheckDatabase);
                            break;
                        }
                }
            }
            if (this.errorDetails.ExcessiveComputerNumber)
            {
                result.AppendLine("-  " + Properties.Resources.FailedLicenseSmaller);
            }
            if (this.errorDetails.LicenseInvalid)
            {
                result.AppendLine("-  " + Properties.Resources.FailedLicenseExpired);
            }
            if (this.errorDetails.SkippedComputers)
            {
                result.AppendLine("-  " + Properties.Resources.FailedLicenseRestriction);
            }
            
            MsgBox.Show(this, result.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Runs on the UI thread. Every ReportProgress call in this class passes a resource string
        /// as the user state, so the cast holds.
        /// </summary>
        private void backgroundWorkerImportExport_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar.Value = e.ProgressPercentage;
            lblProgress.Text = (String)e.UserState;
        }

        /// <summary>
        /// Called on the worker thread. Refresh reads the current status before the check. Any
        /// failure, such as a service that is not installed, is only logged and leaves
        /// wasServiceRunning false, so StartService will not try to start it.
        /// </summary>
        private void StopService()
        {
            try
            {
                this.wasServiceRunning = false;
                this.serviceController.ServiceName = "EsecSvc";
                this.serviceController.Refresh();
                if (this.serviceController.Status == ServiceControllerStatus.Running)
                {
                    this.wasServiceRunning = true;
                    this.backgroundWorkerImportExport.ReportProgress(5, Properties.Resources.StoppingService);
                    this.serviceController.Stop();
                    // The wait for Stopped has no timeout, so the import does not start until the
                    // service has fully stopped.
                    this.serviceController.WaitForStatus(ServiceControllerStatus.Stopped);
                }
            }
            catch (Exception e)
            {
                GFILog.LogError(e.Message);
            }
        }

        /// <summary>
        /// Does nothing unless StopService found the service running.
        /// </summary>
        private void StartService()
        {
            try
            {
                if (this.wasServiceRunning)
                {
                    this.backgroundWorkerImportExport.ReportProgress(100, Properties.Resources.StartingService);
                    this.serviceController.Start();
                    // A service that stops again while starting ends the wait after two minutes.
                    // A failed start is only logged and does not change wasSuccessfull.
                    this.serviceController.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMinutes(2));
                }
            }
            catch (Exception e)
            {
                GFILog.LogError(e.Message);
            }
        }

        /// <summary>
        /// Check and update the database structure if it is needed.
        /// </summary>
        /// <param name="settings">The settings to be saved.</param>
        /// <returns>Action code.</returns>
        public int CheckDatabaseStructure(ESECCrmi.ESECSettingsBase settings)
        {
            // Returns 1 when the target database is already at the expected version, and 2 after
            // an update or after creating a new database. Negative codes mean: -1 an exception or
            // an unexpected check result, -2 no usable database settings, -3 a wrong structure, -4
            // no database, -5 a failed update or creation.
            int retCode = 0;

            try
            {
                // Only the ESECSettings_600 shape is handled. Any other settings type throws
                // InvalidCastException, which the catch turns into -1.
                ESECSettings_600 settings600 = (ESECSettings_600)settings;

                XMLFileInfo fileToSave = null;

                // search for the toolcfg_dbconfig.xml file which needs to be imported
                foreach (XMLFileInfo file in settings600.XmlFiles)
                {
                    // if toolcfg_dbconfig.xml file is found
                    if (file.RelativeName == ESECSettingsManager.DBCONFIG_XML)
                    {
                        // get the file
                        fileToSave = file;
                        break;
                    }
                }

                // if toolcfg_dbconfig.xml file is not found
                if (fileToSave == null)
                {
                    GFILog.LogError("Unable to find dbstruct xml file in settings!");
                    // Settings without the database config file give -2, which callers treat as
                    // "nothing to report" while still clearing the database bit from the import.
                    return -2;
                }

                // create an database manager object
                DatabaseManager dbManager = new DatabaseManager();

                // create a protocol object from the settings
                MaintenanceDPBase protocol = new MaintenanceDPBase();

                XmlDocument doc = new XmlDocument();
                // Each XPath lookup below assumes its node exists. A missing node throws, and that
                // also ends in the catch with -1.
                doc.LoadXml(fileToSave.XmlData);

                // check the type of the authentication
                if (doc.SelectSingleNode("Settings/Configuration[@section=\"Database\"]/User").InnerText == "")
                {
                    // An empty User element selects Windows authentication. Otherwise the SQL user
                    // name and the Pass element are used.
                    protocol.AuthenticationType = AuthenticationType.AUTHENTICATION_WINDOWS;
                }
                else
                {
                    protocol.AuthenticationType = AuthenticationType.AUTHENTICATION_SQL;
                    protocol.UserName = doc.SelectSingleNode("Settings/Configuration[@section=\"Database\"]/User").InnerText;
                    protocol.Password = doc.SelectSingleNode("Settings/Configuration[@section=\"Database\"]/Pass").InnerText;
                }

                // get the database name and the type
                protocol.ServerName = doc.SelectSingleNode("Settings/Configuration[@section=\"Database\"]/Server").InnerText;
                protocol.DatabaseName = doc.SelectSingleNode("Settings/Configuration[@section=\"Database\"]/Database").InnerText;

                // check the database structure
                if (protocol.ServerName.Trim().Length == 0 || protocol.DatabaseName.Trim().Length == 0)
                {
                    // A blank server or database name gives -2, treated the same as a missing
                    // config file.
                    GFILog.LogWarning("Empty database settings!");
                    return -2;
                }

                string dbExistingVersion = "";
                // The version string found on the server is returned through the ref argument and
                // decides the branch below.
                returnCodes retResult = dbManager.CheckDatabase(protocol, true, ref dbExistingVersion);
                GFILog.LogInfo("CheckDatabase returned: {0}", retResult);

                switch (retResult)
                {
                    // database does not exist
                    case returnCodes.DB_INVALID_DB:
                        {
                            GFILog.LogError("Database does not exist.");
                            retCode = -4;
                            break;
                        }

                    // database exists but the structure is not correct
                    case returnCodes.DB_INVALID_STRUCTURE:
                        {
                            GFILog.LogError("Database exists but the structure is not correct.");
                            retCode = -3;
                            break;
                        }
                    // database is valid
                    case returnCodes.DB_SUCCESS:
                        {
                            GFILog.LogInfo("Database checked successfully. Version is: " + dbExistingVersion);
                            // check the existing version of the database
                            // if the version is correct no need to do anything, its the latest database version
                            if (dbExistingVersion == "4.2")
                            {
                                // A version string equal to "4.2" needs no change.
                                retCode = 1;
                                break;
                            }

                            // Starting at DB_UNKNOWN_ERROR means any version other than "300"
                            // skips the update and goes on to create a new database below. The
                            // same happens when the first "300" update fails.
                            returnCodes updateResult = returnCodes.DB_UNKNOWN_ERROR;
                            // update from version 3.0.0 to 3.0.1
                            if (dbExistingVersion == "300")
                            {
                                GFILog.LogInfo("Upgrade the version {0} database to version {1} database.", dbExistingVersion, "6.1");
                                updateResult = dbManager.UpdateDatabase(protocol);

                                if (updateResult!=returnCodes.DB_SUCCESS)
                                {
                                    GFILog.LogError("Error upgrading database.");
                                }
                                else
                                {
                                    GFILog.LogInfo("Upgrade the backup database.");

                                    // The companion database is named by adding "Bkp" to the main
                                    // name. If it fails to update, the result is -5 and no new
                                    // database is created.
                                    protocol.DatabaseName += "Bkp";
                                    updateResult = dbManager.UpdateDatabase(protocol);
                                    if (updateResult != returnCodes.DB_SUCCESS)
                                    {
                                        GFILog.LogError("Error upgrading the backup database.");
                                        retCode = -5;
                                        break;
                                    }
                                }
                            }

                            // Both updates succeeded, and the imported settings keep their
                            // original database name.
                            if (updateResult == returnCodes.DB_SUCCESS)
                            {
                                retCode = 2;
                                break;
                            }

                            // Candidate names are the configured name followed by 1, 2, 3 and so
                            // on. For example, "Main" is tried as "Main1", then "Main2", until a
                            // check reports the name as free or reports the server as disabled.
                            String existingDbName = doc.SelectSingleNode("Settings/Configuration[@section=\"Database\"]/Database").InnerText;
                            int copyNumber = 0;
                            bool dbDoesNotExist = false;
                            bool dbIsDisabled = false;
                            // if database is different from 3.0.0 create a new database with the name: EsecDb#
                            GFILog.LogInfo("Leave the version {0} database intact and create a new one", dbExistingVersion);
                            do
                            {
                                copyNumber++;
                                protocol.DatabaseName = existingDbName + copyNumber.ToString();

                                GFILog.LogInfo("Checking if database {0} exists...", protocol.DatabaseName);
                                updateResult = dbManager.CheckIfDatabaseExists(protocol);
                                dbDoesNotExist = updateResult == returnCodes.DB_INEXISTENT;
                                dbIsDisabled = updateResult == returnCodes.DB_DISABLED;
                            }
                            while (!dbDoesNotExist && !dbIsDisabled);

                            // A disabled result ends the search without a usable name and gives
                            // -5.
                            if (dbIsDisabled)
                            {
                                GFILog.LogError("Error uprading the version {0} database. Failed to find a new name for the database.", dbExistingVersion);
                                retCode = -5;
                                break;
                            }

                            // create the new database
                            updateResult = dbManager.CreateDatabase(protocol);
                            // if success -> update settings with new db name
                            if (updateResult == returnCodes.DB_SUCCESS)
                            {
                                // The new database name is written into the parsed document, and
                                // the document is serialised back into the config file's XmlData.
                                doc.SelectSingleNode("Settings/Configuration[@section=\"Database\"]/Database").InnerText = protocol.DatabaseName;
                                fileToSave.XmlData = doc.InnerXml;
                                retCode = 2;
                                break;
                            }

                            GFILog.LogError("Error upgrading the version {0} database.", dbExistingVersion);
                            retCode = -5;
                            break;
                        }
                    default:
                        {
                            // Results of the first check other than a missing database, a wrong
                            // structure or success are reported as -1.
                            retCode = -1;
                            break;
                        }
                }
            }
            catch (System.Exception e)
            {
                GFILog.LogError("Error while verifying db structure: {0}", e.Message);
                return -1;
            }

            return retCode;
        }
    }
}
