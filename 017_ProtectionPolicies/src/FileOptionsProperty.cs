/*
 * Loads, edits and saves the file options of a policy: maximum file size, whether archives are
 * searched, maximum archive nesting level, and whether to ignore or block. On Load,
 * LoadFileOptions reads the "FileOptions" node of PolicySettings into the fields and pushes them
 * to the controls through UpdateUI. If the node or one of its three required properties is
 * missing, it writes defaults instead. Any edit marks the page dirty. ValidateData checks the text
 * boxes before SaveData writes them back through SaveFileOptions. PolicySettings must be assigned
 * before the page loads.
 */
namespace ProtectionPolicies
{
    using System;
    using System.Windows.Forms;
    using ESECCrmi;
    using GfiLogging;

    public partial class FileOptionsProperty : CommonUtils.PropertyPage.PropertyPageBase
    {
        #region Fields

        /// <summary>
        /// Default limit in bytes, kept when the node is missing. It is shown as 100 with the third
        /// unit by GetMaxFileSizeAndSizeType.
        /// </summary>
        private ulong realMaxFileSize = 100 * 1024 * 1024; // 100MB

        private bool searchArchives = true;

        private int maxArchiveNestingLevel = 10;

        /// <summary>
        /// Either "ignore" or "block". It is kept in step with rbBlock by rbBlock_CheckedChanged
        /// and written as is by SaveFileOptions.
        /// </summary>
        private string operation = "ignore";

        #endregion

        #region Properties

        public bool ContentWasChanged { get; set; }

        public PolicySettings PolicySettings { get; set; }

        #endregion

        #region Constructors

        public FileOptionsProperty()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Delegate Implementation

        private void cbSearchInsideArchives_CheckedChanged(object sender, EventArgs e)
        {
            // The nesting level only applies while archives are searched, so its box is enabled
            // with the check box.
            this.tbMaximumNestingLevel.Enabled = this.cbSearchInsideArchives.Checked;
            this.IsDirty = true;
        }

        private void cbSizeType_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.IsDirty = true;
        }

        private void rbIgnore_CheckedChanged(object sender, EventArgs e)
        {
            this.IsDirty = true;
        }

        private void rbBlock_CheckedChanged(object sender, EventArgs e)
        {
            this.IsDirty = true;
            // Only rbBlock's handler updates the operation. Any change to either radio button
            // toggles rbBlock as well, so this one handler covers both.
            this.operation = rbBlock.Checked ? "block" : "ignore";
        }

        private void FileOptionsProperty_Load(object sender, EventArgs e)
        {
            this.LoadFileOptions();
            // UpdateUI sets control values, which fires the change handlers that set IsDirty. The
            // flag is cleared afterwards so a freshly loaded page counts as unchanged.
            this.IsDirty = false;
        }

        private void FileOptionsProperty_SaveData(bool isNew, CommonUtils.PropertyPage.PropertyPageBase sender)
        {
            if (this.SaveFileOptions())
            {
                // Only a successful save marks the content as changed. A failed save leaves the
                // flag as Shown set it.
                this.ContentWasChanged = true;
            }
        }

        private void FileOptionsProperty_Shown(object sender, EventArgs e)
        {
            this.ContentWasChanged = false;
        }

        private bool FileOptionsProperty_ValidateData()
        {
            // Validate the input fields first

            if (string.IsNullOrWhiteSpace(this.tbMaxFileSize.Text))
            {
                CommonUtils.MsgBox.Show(Properties.Resources.FileOptionsMaximumFileSizeRequired, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.tbMaxFileSize.Focus();
                return false;
            }

            ulong maxFileSize = 0;
            bool isValueValid = ulong.TryParse(this.tbMaxFileSize.Text, out maxFileSize);

            if (isValueValid)
            {
                // The unit index scales the number by 1024 per step: index 0 bytes, 1 KB, 2 MB, 3
                // GB. For example, 5 with index 2 gives 5 << 20 = 5,242,880.
                double temp = maxFileSize << (this.cbSizeType.SelectedIndex * 10);
                isValueValid &= (temp <= ulong.MaxValue);
                // A zero size is rejected, as is anything that fails ulong parsing, such as a
                // number too large.
                isValueValid &= (temp > 0);
            }

            if (!isValueValid)
            {
                CommonUtils.MsgBox.Show(Properties.Resources.FileOptionsMaximumFileSizeInvalidValue, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.tbMaxFileSize.Focus();
                return false;
            }

            // The nesting level is only checked while archive search is on. When it is off, the
            // box content is not validated.
            if (this.cbSearchInsideArchives.Checked)
            {
                if (string.IsNullOrWhiteSpace(this.tbMaximumNestingLevel.Text))
                {
                    CommonUtils.MsgBox.Show(Properties.Resources.FileOptionsMaximumArchiveNextingLevelRequired, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.tbMaximumNestingLevel.Focus();
                    return false;
                }

                int value = 0;
                bool isIntegerValid = int.TryParse(this.tbMaximumNestingLevel.Text, out value);
                // Accepted levels are 0 to 40 inclusive. The same 40 is passed into the error
                // message.
                if (!isIntegerValid || value < 0 || value > 40)
                {
                    CommonUtils.MsgBox.Show(string.Format(Properties.Resources.FileOptionsMaximumArchiveNestingLevelAllowedRange, 40), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.tbMaximumNestingLevel.Focus();
                    return false;
                }
            }

            return true;
        }

        private void tbMaxFileSize_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits and control characters such as backspace get through when typed. Every
            // other key is swallowed.
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        private void tbMaxFileSize_TextChanged(object sender, EventArgs e)
        {
            this.IsDirty = true;
        }

        private void tbMaximumNestingLevel_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        private void tbMaximumNestingLevel_TextChanged(object sender, EventArgs e)
        {
            this.IsDirty = true;
        }

        #endregion

        private void LoadFileOptions()
        {
            try
            {
                // SelectNode must succeed before GetNodeProperty, which reads from the selected
                // node. The && short-circuits the property reads when the node is absent. The
                // "operation" property is not required here and is defaulted below.
                if (this.PolicySettings.SelectNode("FileOptions") &&
                    this.PolicySettings.GetNodeProperty("maxFileSize") != null &&
                    this.PolicySettings.GetNodeProperty("searchArchives") != null &&
                    this.PolicySettings.GetNodeProperty("maxArchiveNestingLevel") != null)
                {
                    ulong maximumFileSize = 100 * 1024 * 1024; // 100MB
                    int searchInArchiveFiles = 1;
                    int maximumArchiveNestingLevel = 10;
                    string defaultOperation = "ignore";

                    string opNode = this.PolicySettings.GetNodeProperty("operation");
                    // A missing or unknown operation falls back to "ignore".
                    if (opNode == null || (opNode != "ignore" && opNode != "block"))
                    {
                        opNode = defaultOperation;
                    }
                    rbBlock.Checked = opNode.Equals("block", StringComparison.InvariantCultureIgnoreCase);
                    rbIgnore.Checked = !rbBlock.Checked;

                    // Each value is parsed separately, so a malformed property keeps only its own
                    // default. The others are still read.
                    try
                    {
                        maximumFileSize = ulong.Parse(this.PolicySettings.GetNodeProperty("maxFileSize"));
                    }
                    catch
                    {
                    }

                    try
                    {
                        searchInArchiveFiles = int.Parse(this.PolicySettings.GetNodeProperty("searchArchives"));
                    }
                    catch
                    {
                    }

                    try
                    {
                        maximumArchiveNestingLevel = int.Parse(this.PolicySettings.GetNodeProperty("maxArchiveNestingLevel"));
                    }
                    catch
                    {
                    }

                    operation = opNode;
                    this.realMaxFileSize = maximumFileSize;
                    // Only the stored value 1 turns archive search on. Any other number turns it
                    // off.
                    this.searchArchives = (searchInArchiveFiles == 1);
                    this.maxArchiveNestingLevel = maximumArchiveNestingLevel;
                }
                else
                {
                    // Creates the node with empty parent and reselects it before writing. The
                    // current field defaults are then saved so the node is complete on the next
                    // load.
                    this.PolicySettings.AddSubNode(string.Empty, "FileOptions");
                    if (this.PolicySettings.SelectNode("FileOptions"))
                    {
                        this.PolicySettings.SetNodeProperty("operation", rbBlock.Checked ? "block" : "ignore");
                        this.PolicySettings.SetNodeProperty("maxFileSize", this.realMaxFileSize.ToString());
                        this.PolicySettings.SetNodeProperty("searchArchives", this.searchArchives ? "1" : "0");
                        this.PolicySettings.SetNodeProperty("maxArchiveNestingLevel", this.maxArchiveNestingLevel.ToString());
                    }

                    this.PolicySettings.Save();
                }

                // Both branches end here. The controls show either the stored values or the
                // defaults just written.
                this.UpdateUI(this.realMaxFileSize, this.searchArchives, this.maxArchiveNestingLevel, operation);
            }
            catch (Exception ex)
            {
                GFILog.LogError("Failed to load file options: {0}", ex.Message);
            }
        }

        private bool SaveFileOptions()
        {
            try
            {
                if (!this.PolicySettings.SelectNode("FileOptions"))
                {
                    this.PolicySettings.AddSubNode(string.Empty, "FileOptions");
                }

                // Selects again because AddSubNode does not itself select the new node.
                if (this.PolicySettings.SelectNode("FileOptions"))
                {
                    // Recomputes bytes from the text and unit index with the same shift used in
                    // validation.
                    long maximumFileSize = (long.Parse(this.tbMaxFileSize.Text) << (this.cbSizeType.SelectedIndex * 10));

                    this.PolicySettings.SetNodeProperty("operation", this.operation);
                    this.PolicySettings.SetNodeProperty("maxFileSize", maximumFileSize.ToString());
                    this.PolicySettings.SetNodeProperty("searchArchives", this.cbSearchInsideArchives.Checked ? "1" : "0");
                    // The nesting level is written from the text box even when archive search is
                    // off.
                    this.PolicySettings.SetNodeProperty("maxArchiveNestingLevel", this.tbMaximumNestingLevel.Text.Trim());
                }

                this.PolicySettings.Save();
                return true;
            }
            catch (Exception ex)
            {
                // Save failures are only logged, and the SaveData handler leaves the content
                // unchanged.
                GFILog.LogError("Failed to save file options: {0}", ex.Message);
                return false;
            }
        }

        private void UpdateUI(ulong realMaxFileSize, bool searchArchives, int maxArchiveNestingLevel, string operation)
        {
            var maxFileSizeAndSize = this.GetMaxFileSizeAndSizeType(realMaxFileSize);
            this.tbMaxFileSize.Text = maxFileSizeAndSize.Item1.ToString();
            this.cbSizeType.SelectedIndex = maxFileSizeAndSize.Item2;
            this.cbSearchInsideArchives.Checked = searchArchives;
            this.tbMaximumNestingLevel.Text = maxArchiveNestingLevel.ToString();
            this.tbMaximumNestingLevel.Enabled = searchArchives;
            // Sets both buttons from the string, so an operation other than "ignore" or "block"
            // leaves both unchecked.
            this.rbIgnore.Checked = (operation == "ignore");
            this.rbBlock.Checked = (operation == "block");
        }

        /// <summary>
        /// Picks the largest unit that divides the byte count exactly and returns the count in that
        /// unit with the combo box index. For example, 104,857,600 is not a whole number of GB but
        /// is 100 MB, giving (100, 2). A value of 1,536 gives (3 / 2 KB? no) — 1,536 / 1,024 = 1.5,
        /// so it falls to bytes and gives (1536, 0). Zero divides evenly by GB and gives (0, 3).
        /// </summary>
        private Tuple<ulong, int> GetMaxFileSizeAndSizeType(ulong realMaxFileSize)
        {
            ulong GB = 1024 * 1024 * 1024;
            ulong MB = 1024 * 1024;
            ulong KB = 1024;

            ulong maxFileSize = 0;
            int sizeType = 0;

            if (realMaxFileSize % GB == 0)
            {
                maxFileSize = realMaxFileSize / GB;
                sizeType = 3;
            }
            else if (realMaxFileSize % MB == 0)
            {
                maxFileSize = realMaxFileSize / MB;
                sizeType = 2;
            }
            else if (realMaxFileSize % KB == 0)
            {
                maxFileSize = realMaxFileSize / KB;
                sizeType = 1;
            }
            else
            {
                maxFileSize = realMaxFileSize;
                sizeType = 0;
            }

            return Tuple.Create(maxFileSize, sizeType);
        }
    }
}
