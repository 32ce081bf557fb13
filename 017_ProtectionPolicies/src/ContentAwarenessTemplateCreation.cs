/*
 * Implements a modal dialog that creates or edits a content template, which is either a regular
 * expression typed into a text box or a reference to a ".dct" dictionary file kept in
 * Config.DictionariesFolder. On Load the controls are filled from Template and the dictionary grid
 * is read from disk. Changing the use combo box between index 0 and 1 swaps the text box for the
 * grid and its Import and Edit buttons. When the dialog closes with OK, the control values are
 * first written back into Template and then validated, and a failed check cancels the close.
 * Import copies chosen files into the folder and re-reads the grid, while Edit opens the focused
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CommonUtils;
using ESECCrmi;
using static ESECCrmi.ContentTemplates;
using LandetroLogging;
using OpCommon.Extensions;
using ProtectionPolicies.Properties;

namespace ProtectionPolicies
{
    public class ContentAwarenessTemplateCreation : Form
    {
        /// <summary>
        /// Grid rows hold names without this extension, and it is added back wherever a name
        /// becomes a path or a template value, so the row "names" becomes "names.dct".
        /// </summary>
        private readonly string DictionaryFileExtension = ".dct";

        /// <summary>
        /// Backing list bound to the grid, replaced on every ReadDictionaryFileNames call.
        /// PopulateControls searches it to focus the row that matches the template value.
        /// </summary>
        private List<DictionaryItem> dictionaryFileNames;

        /// <summary>
        /// A null argument yields a new Template with a fresh Id, so SaveTemplate always has an
        /// object to write into. A passed template is changed in place when the dialog closes with
        /// OK.
        /// </summary>
        public ContentAwarenessTemplateCreation(Template template)
        {
            this.InitializeComponent();
            this.Template = template ?? new Template { Id = Guid.NewGuid() };
        }

        public Template Template { get; set; }

        #region Handlers for events

        /// <summary>
        /// Any exception in the first attempt falls through to opening the same path with notepad.
        /// This includes a null cell when no row is focused, which fails on ToString, and a failure
        /// to read the file. If the second attempt also throws, both messages are logged and
        /// nothing is shown to the user.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            try
            {
                var selectedFileName = this.gvDictionaries.GetRowCellValue(
                    this.gvDictionaries.FocusedRowHandle,
                    this.gcName);
                var fullDictionaryPath = this.BuildPathFromFileName(selectedFileName.ToString());

                // This runs before the existence test, so a missing file throws from the reader
                // and is handled by the catch block below.
                if (this.IsEncryptedDictionary(fullDictionaryPath))
                {
                    MsgBox.Show(
                        Resources.AccessDenied,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return;
                }

                if (File.Exists(fullDictionaryPath))
                {
                    System.Diagnostics.Process.Start(fullDictionaryPath);
                }
            }
            catch (Exception ex)
            {
                try
                {
                    var selectedFileName = this.gvDictionaries.GetRowCellValue(
                        this.gvDictionaries.FocusedRowHandle,
                        this.gcName);
                    var fullDictionaryPath = this.BuildPathFromFileName(selectedFileName.ToString());

                    System.Diagnostics.Process.Start("notepad.exe", fullDictionaryPath);
                }
                catch (Exception nestedEx)
                {
                    LANDETROLog.LogError(
                        "Failed to edit the selected file: {0}; Failed to open with notepad: {1}",
                        ex.Message,
                        nestedEx.Message);
                }
            }
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            using (var openFileDialog = new OpenFileDialog())
            {
                // With the extension ".dct" the pattern is "*.dct". The filter becomes the
                // formatted resource text, a pipe, and that pattern, which is the single
                // description|pattern pair the dialog expects.
                var extensionWildCard = this.BuildSearchPatternFromExtension(this.DictionaryFileExtension);
                var dictionaryFilter = string.Format(Resources.ContentTemplateDictionaryFilter, extensionWildCard);
                openFileDialog.Filter = string.Format("{0}|{1}", dictionaryFilter, extensionWildCard);
                openFileDialog.Multiselect = true;

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // Guards against a null FileNames array so the count check below works on an
                    // empty list.
                    var selectedFiles = new List<string>(openFileDialog.FileNames ?? new string[0]);

                    // Creates the folder if needed before the existence check, so copying only
                    // proceeds when the folder exists or could be made.
                    this.DictionariesFolderExistsGuard();
                    if (selectedFiles.Count > 0 && Directory.Exists(Config.DictionariesFolder))
                    {
                        // Maps each selected file to the path it would take in the dictionaries
                        // folder and keeps only those already present. These are the files the
                        // copy would overwrite.
                        var filesThatExistInDictionariesFolder = selectedFiles.Select(
                                @sourceFileName => Path.Combine(
                                    Config.DictionariesFolder,
                                    Path.GetFileName(@sourceFileName)))
                            .Where(@fileName => File.Exists(@fileName)).ToList();

                        if (filesThatExistInDictionariesFolder.Count > 0)
                        {
                            var message = this.BuildOverwriteExistingFilesConfirmationMessage(
                                filesThatExistInDictionariesFolder);

                            // Answering No skips copying every selected file, not only the ones
                            // that already exist. The grid is still re-read below.
                            if (MsgBox.Show(message, MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                                == DialogResult.Yes)
                            {
                                this.CopyFiles(selectedFiles, Config.DictionariesFolder);
                            }
                        }
                        else
                        {
                            this.CopyFiles(selectedFiles, Config.DictionariesFolder);
                        }

                        // Runs in both branches so the grid reflects whatever was copied.
                        this.ReadDictionaryFileNames();
                    }
                }
            }
        }

        private void cbUse_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.ToggleInputControlsVisibility();
        }

        /// <summary>
        /// SaveTemplate must come first because ValidateTemplate reads the template, not the
        /// controls. As a result, the template is updated even when validation fails and the close
        /// is cancelled. Closing with Cancel or any other result leaves the template untouched.
        /// </summary>
        private void ContentAwarenessTemplateCreation_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                this.SaveTemplate(this.Template);
                e.Cancel = !this.ValidateTemplate(this.Template);
            }
        }

        private void ContentAwarenessTemplateCreation_Load(object sender, EventArgs e)
        {
            this.PopulateControls(this.Template);
        }

        private void gcDictionaries_Load(object sender, EventArgs e)
        {
            // Scrolls the grid so the row focused by PopulateControls is visible once the grid has
            // loaded.
            this.gvDictionaries.MakeRowVisible(this.gvDictionaries.FocusedRowHandle);
        }

        /// <summary>
        /// Keeps tbValue in step with the focused row as a full file name, or empty when no row is
        /// focused.
        /// </summary>
        private void gvDictionaries_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            var selectedFileName = this.gvDictionaries.GetRowCellValue(
                e.FocusedRowHandle,
                this.gcName);

            if (selectedFileName == null)
            {
                this.tbValue.Text = string.Empty;
                return;
            }

            var value = selectedFileName + this.DictionaryFileExtension;
            this.tbValue.Text = value;
        }

        #endregion

        /// <summary>
        /// Lists at most five paths, then "..." and the number left over. For example, with 8
        /// existing files it shows five paths and formats the trailing resource text with 3.
        /// </summary>
        private string BuildOverwriteExistingFilesConfirmationMessage(List<string> existingFiles)
        {
            var sb = new System.Text.StringBuilder();
            sb.AppendLine(Resources.ContentTemplateCreationImportConfirmationMessage);
            sb.AppendLine();
            existingFiles.Take(5).ToList().ForEach((@file) => { sb.AppendLine(@file); });

            if (existingFiles.Count > 5)
            {
                sb.AppendLine("...");
                sb.AppendLine();
                sb.AppendFormat(
                    Resources.ContentTemplateCreationImportConfirmationMessageAppendForMoreFiles,
                    existingFiles.Count - 5);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Joins the folder and the name plus extension, so "names" becomes the path of names.dct
        /// inside Config.DictionariesFolder.
        /// </summary>
        private string BuildPathFromFileName(string fileName)
        {
            var fullFileName = fileName + this.DictionaryFileExtension;
            return Path.Combine(Config.DictionariesFolder, fullFileName);
        }

        private string BuildSearchPatternFromExtension(string extension)
        {
            return "*" + extension;
        }

        /// <summary>
        /// Each file keeps its name in the destination folder, and the true argument lets File.Copy
        /// overwrite an existing file. A failure on one file is logged and the remaining files are
        /// still copied.
        /// </summary>
        private void CopyFiles(List<string> files, string destFolder)
        {
            if (files.IsNullOrEmpty())
            {
                return;
            }
            files.ForEach(
                (@sourceFileName) =>
                    {
                        try
                        {
                            var destinationFileName = Path.Combine(destFolder, Path.GetFileName(@sourceFileName));
                            File.Copy(@sourceFileName, destinationFileName, true);
                        }
                        catch (Exception ex)
                        {
                            LANDETROLog.LogError("Failed to copy the dictionary file '{0}' with error: {1}", @sourceFileName, ex.Message);
                        }
                    });
        }

        /// <summary>
        /// A failure to create the folder is only logged. Callers therefore re-check
        /// Directory.Exists before using the folder.
        /// </summary>
        private void DictionariesFolderExistsGuard()
        {
            if (!Directory.Exists(Config.DictionariesFolder))
            {
                try
                {
                    Directory.CreateDirectory(Config.DictionariesFolder);
                }
                catch (Exception ex)
                {
                    LANDETROLog.LogError("Failed to create dictionaries folder: {0}", ex.Message);
                }
            }
        }

        /// <summary>
        /// Maps a template type to its position in cbUse: 0 is regular expression and 1 is
        /// dictionary. GetTemplateTypeFromIndex and ToggleInputControlsVisibility rely on the same
        /// order, and any other type throws.
        /// </summary>
        private int GetIndexFromTemplateType(TemplateType type)
        {
            switch (type)
            {
                case TemplateType.RegularExpression:
                    {
                        return 0;
                    }

                case TemplateType.Dictionary:
                    {
                        return 1;
                    }

                default:
                    {
                        throw new ArgumentOutOfRangeException();
                    }
            }
        }

        /// <summary>
        /// Inverse of GetIndexFromTemplateType. An index other than 0 or 1, including -1 when
        /// nothing is selected, throws.
        /// </summary>
        private TemplateType GetTemplateTypeFromIndex(int index)
        {
            switch (index)
            {
                case 0:
                    {
                        return TemplateType.RegularExpression;
                    }

                case 1:
                    {
                        return TemplateType.Dictionary;
                    }

                default:
                    {
                        throw new ArgumentOutOfRangeException();
                    }
            }
        }

        /// <summary>
        /// The dictionary list is read first so that FindIndex below searches the current files.
        /// Setting cbUse.SelectedIndex raises SelectedIndexChanged, which shows the controls for
        /// the template's type. An unknown template type throws from GetIndexFromTemplateType.
        /// </summary>
        private void PopulateControls(Template template)
        {
            this.ReadDictionaryFileNames();
            this.cbUse.SelectedIndex = this.GetIndexFromTemplateType(template.Type);
            this.tbName.Text = template.Name;
            this.tbDescription.Text = template.Description;
            this.tbValue.Text = template.Value;

            switch (template.Type)
            {
                case TemplateType.RegularExpression:
                    {
                        this.cbUse.SelectedIndex = 0;
                        break;
                    }

                case TemplateType.Dictionary:
                    {
                        this.cbUse.SelectedIndex = 1;
                        // Matches a row name plus extension against the stored value, so the value
                        // "names.dct" focuses the row "names". FindIndex returns -1 when no row
                        // matches.
                        this.gvDictionaries.FocusedRowHandle = this.dictionaryFileNames.FindIndex(
                            (item) => item.Name + this.DictionaryFileExtension == template.Value);
                        break;
                    }
            }
        }

        /// <summary>
        /// The field is reset to an empty list first, so a missing folder binds an empty grid. An
        /// exception during enumeration is logged and leaves the grid's data source as it was.
        /// </summary>
        private void ReadDictionaryFileNames()
        {
            try
            {
                this.dictionaryFileNames = new List<DictionaryItem>();
                this.DictionariesFolderExistsGuard();
                if (Directory.Exists(Config.DictionariesFolder))
                {
                    // Only files matching "*.dct" are listed, each by its name without extension,
                    // which the grid column shows through its "Name" field.
                    this.dictionaryFileNames =
                        Directory.EnumerateFiles(
                                Config.DictionariesFolder,
                                this.BuildSearchPatternFromExtension(this.DictionaryFileExtension)).Select(
                                    (fileName) => new DictionaryItem
                                    {
                                        Name = Path.GetFileNameWithoutExtension(fileName)
                                    }).ToList();
                }

                this.gcDictionaries.DataSource = this.dictionaryFileNames;
                this.gcDictionaries.RefreshDataSource();
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Failed to read dictionary files: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Copies the controls into the template. For a regular expression the value is tbValue's
        /// text. For a dictionary it is the focused row's name plus extension, or empty when no row
        /// is focused, and ValidateTemplate then rejects that empty value as missing.
        /// </summary>
        private void SaveTemplate(Template template)
        {
            template.Name = this.tbName.Text;
            template.Description = this.tbDescription.Text;
            template.Type = this.GetTemplateTypeFromIndex(this.cbUse.SelectedIndex);

            switch (template.Type)
            {
                case TemplateType.RegularExpression:
                    {
                        template.Value = this.tbValue.Text;
                        break;
                    }

                case TemplateType.Dictionary:
                    {
                        var selectedFileName = this.gvDictionaries.GetRowCellValue(
                            this.gvDictionaries.FocusedRowHandle,
                            this.gcName);

                        if (selectedFileName == null)
                        {
                            template.Value = string.Empty;
                            break;
                        }

                        var value = selectedFileName + this.DictionaryFileExtension;
                        template.Value = value;

                        break;
                    }

                default:
                    {
                        throw new ArgumentOutOfRangeException();
                    }
            }
        }

        /// <summary>
        /// Index 1 is dictionary mode: it shows the grid and its buttons and hides the free-text
        /// value box. Any other index shows the text box instead.
        /// </summary>
        private void ToggleInputControlsVisibility()
        {
            if (this.cbUse.SelectedIndex == 1)
            {
                this.gcDictionaries.Show();
                this.btnImport.Show();
                this.btnEdit.Show();
                this.tbValue.Hide();
            }
            else
            {
                this.gcDictionaries.Hide();
                this.btnImport.Hide();
                this.btnEdit.Hide();
                this.tbValue.Show();
            }
        }

        /// <summary>
        /// Checks the name, then the value, then the type-specific rule. Each failure shows its own
        /// message, focuses a control, and returns false, and the FormClosing handler turns that
        /// result into a cancelled close.
        /// </summary>
        private bool ValidateTemplate(Template template)
        {
            if (string.IsNullOrEmpty(template.Name))
            {
                MsgBox.Show(
                    Resources.ContentTemplateCreationNameRequired,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                this.tbName.Focus();
                return false;
            }

            if (string.IsNullOrEmpty(template.Value))
            {
                MsgBox.Show(
                    Resources.ContentTemplateCreationValueRequired,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                this.tbValue.Focus();
                return false;
            }

            var valid = true;
            switch (template.Type)
            {
                case TemplateType.RegularExpression:
                    {
                        valid = this.ValidateTemplateRegex(template.Value);
                        break;
                    }

                case TemplateType.Dictionary:
                    {
                        valid = this.ValidateTemplateFileName(template.Value);
                        break;
                    }

                default:
                    {
                        throw new ArgumentOutOfRangeException();
                    }
            }

            if (!valid)
            {
                MsgBox.Show(
                    Resources.ContentTemplateCreationInvalidTemplateValue,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                this.tbValue.Focus();
            }

            return valid;
        }

        /// <summary>
        /// Compiles the pattern by matching it against an empty string, so any exception from the
        /// regex constructor means invalid. For example, "(" fails and "\d+" passes.
        /// </summary>
        private bool ValidateTemplateRegex(string pattern)
        {
            if (pattern.IsNullOrEmpty())
            {
                return false;
            }

            try
            {
                System.Text.RegularExpressions.Regex.Match(string.Empty, pattern);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The value is a file name with extension, resolved inside the dictionaries folder, so a
        /// dictionary deleted after it was selected fails validation.
        /// </summary>
        private bool ValidateTemplateFileName(string fileName)
        {
            var fullDictionaryPath = Path.Combine(Config.DictionariesFolder, fileName);
            return File.Exists(fullDictionaryPath);
        }

        /// <summary>
        /// Reads up to the constant's 32 characters from the start of the file with one Read call
        /// and compares them with the constant. A shorter file leaves '\0' in the rest of the
        /// buffer, so it does not match.
        /// </summary>
        private bool IsEncryptedDictionary(string filename)
        {
            var hash = "4DA51B539A3141A8BD5CDE7F4B4F4500".ToCharArray();
            var hashLength = hash.Length;
            var buffer = new char[hashLength];
            var readStream = new StreamReader(filename);
            readStream.Read(buffer, 0, hashLength);
            readStream.Close();
            return hash.SequenceEqual(buffer);
        }

        #region Dispose and InitializeComponent

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container's components before the base form disposes its
            // controls.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContentAwarenessTemplateCreation));
            this.lbLineBottom = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.tbDescription = new System.Windows.Forms.TextBox();
            this.tbName = new System.Windows.Forms.TextBox();
            this.tbValue = new System.Windows.Forms.TextBox();
            this.gcDictionaries = new DevExpress.XtraGrid.GridControl();
            this.gvDictionaries = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.lblNamePrompt = new System.Windows.Forms.Label();
            this.lblDescriptionPrompt = new System.Windows.Forms.Label();
            this.cbUse = new System.Windows.Forms.ComboBox();
            this.lblUsePrompt = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.gcDictionaries)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvDictionaries)).BeginInit();
            this.SuspendLayout();
            // 
            // lbLineBottom
            // 
            this.lbLineBottom.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.lbLineBottom, "lbLineBottom");
            this.lbLineBottom.Name = "lbLineBottom";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // tbDescription
            // 
            resources.ApplyResources(this.tbDescription, "tbDescription");
            this.tbDescription.Name = "tbDescription";
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            // 
            // tbValue
            // 
            resources.ApplyResources(this.tbValue, "tbValue");
            this.tbValue.Name = "tbValue";
            // 
            // gcDictionaries
            // 
            // 
            // gcDictionaries.EmbeddedNavigator
            // 
            this.gcDictionaries.EmbeddedNavigator.AllowHtmlTextInToolTip = ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("gcDictionaries.EmbeddedNavigator.AllowHtmlTextInToolTip")));
            this.gcDictionaries.EmbeddedNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("gcDictionaries.EmbeddedNavigator.Anchor")));
            this.gcDictionaries.EmbeddedNavigator.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("gcDictionaries.EmbeddedNavigator.BackgroundImageLayout")));
            this.gcDictionaries.EmbeddedNavigator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("gcDictionaries.EmbeddedNavigator.ImeMode")));
            this.gcDictionaries.EmbeddedNavigator.TextLocation = ((DevExpress.XtraEditors.NavigatorButtonsTextLocation)(resources.GetObject("gcDictionaries.EmbeddedNavigator.TextLocation")));
            this.gcDictionaries.EmbeddedNavigator.ToolTipIconType = ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("gcDictionaries.EmbeddedNavigator.ToolTipIconType")));
            resources.ApplyResources(this.gcDictionaries, "gcDictionaries");
            this.gcDictionaries.MainView = this.gvDictionaries;
            this.gcDictionaries.Name = "gcDictionaries";
            this.gcDictionaries.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvDictionaries});
            this.gcDictionaries.Load += new System.EventHandler(this.gcDictionaries_Load);
            // 
            // gvDictionaries
            // 
            this.gvDictionaries.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcName});
            this.gvDictionaries.GridControl = this.gcDictionaries;
            this.gvDictionaries.Name = "gvDictionaries";
            this.gvDictionaries.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gvDictionaries.OptionsView.ShowGroupPanel = false;
            this.gvDictionaries.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.True;
            this.gvDictionaries.OptionsView.ShowIndicator = false;
            this.gvDictionaries.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.True;
            this.gvDictionaries.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gvDictionaries_FocusedRowChanged);
            // 
            // gcName
            // 
            resources.ApplyResources(this.gcName, "gcName");
            this.gcName.FieldName = "Name";
            this.gcName.Name = "gcName";
            this.gcName.OptionsColumn.AllowEdit = false;
            // 
            // btnImport
            // 
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.Name = "btnImport";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // lblNamePrompt
            // 
            resources.ApplyResources(this.lblNamePrompt, "lblNamePrompt");
            this.lblNamePrompt.Name = "lblNamePrompt";
            // 
            // lblDescriptionPrompt
            // 
            resources.ApplyResources(this.lblDescriptionPrompt, "lblDescriptionPrompt");
            this.lblDescriptionPrompt.Name = "lblDescriptionPrompt";
            // 
            // cbUse
            // 
            this.cbUse.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUse.FormattingEnabled = true;
            this.cbUse.Items.AddRange(new object[] {
            resources.GetString("cbUse.Items"),
            resources.GetString("cbUse.Items1")});
            resources.ApplyResources(this.cbUse, "cbUse");
            this.cbUse.Name = "cbUse";
            this.cbUse.SelectedIndexChanged += new System.EventHandler(this.cbUse_SelectedIndexChanged);
            // 
            // lblUsePrompt
            // 
            resources.ApplyResources(this.lblUsePrompt, "lblUsePrompt");
            this.lblUsePrompt.Name = "lblUsePrompt";
            // 
            // ContentAwarenessTemplateCreation
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.lblUsePrompt);
            this.Controls.Add(this.cbUse);
            this.Controls.Add(this.tbValue);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.gcDictionaries);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.lblDescriptionPrompt);
            this.Controls.Add(this.lblNamePrompt);
            this.Controls.Add(this.tbDescription);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.lbLineBottom);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ContentAwarenessTemplateCreation";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ContentAwarenessTemplateCreation_FormClosing);
            this.Load += new System.EventHandler(this.ContentAwarenessTemplateCreation_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gcDictionaries)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvDictionaries)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lbLineBottom;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.TextBox tbDescription;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.TextBox tbValue;
        private DevExpress.XtraGrid.GridControl gcDictionaries;
        private DevExpress.XtraGrid.Views.Grid.GridView gvDictionaries;
        private DevExpress.XtraGrid.Columns.GridColumn gcName;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Label lblNamePrompt;
        private System.Windows.Forms.Label lblDescriptionPrompt;
        private System.Windows.Forms.ComboBox cbUse;
        private System.Windows.Forms.Label lblUsePrompt;

        /// <summary>
        /// Row type bound to the grid. Its Name property is what the gcName column displays and
        /// what GetRowCellValue returns.
        /// </summary>
        private class DictionaryItem
        {
            public string Name { get; set; }
        }
    }
}
