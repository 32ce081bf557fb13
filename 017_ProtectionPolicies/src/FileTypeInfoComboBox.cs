/*
 * Shows file types in an owner-drawn drop-down list. Types from the KnownFileTypes settings come
 * first, followed by extensions registered under HKEY_CLASSES_ROOT, each with its registry
 * description and icon. When the handle is created, the known types load synchronously, then
 * header rows and a loading placeholder are added and a BackgroundWorker scans the registry. On
 * completion, the placeholder is replaced by an empty-type entry and the scanned items. The worker
 * skips extensions already in the known list, so that list must be filled before the worker
 * starts. Header rows are drawn bold and recorded as unselectable while painting, and choosing one
 * reopens the list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing;
using System.ComponentModel;
using ProtectionPolicies.Properties;
using ESECCrmi.Settings;

namespace ProtectionPolicies
{
    /// <summary>
    /// One row of the combo box. It is either a group header (IsGroup true, with its caption held
    /// in Extension) or a file type with an optional registry description and icon.
    /// </summary>
    public class FileTypeInfoComboBoxItem
    {
        private string description;
        private string extension;
        private Icon icon;
        private bool isGroup;
        /// <summary>
        /// Extra extensions grouped under a known type, split from its settings "types" value; null
        /// when the setting is empty.
        /// </summary>
        private string[] types;

        public FileTypeInfoComboBoxItem()
        {
        }

        public FileTypeInfoComboBoxItem(string description, string extension, Icon icon, bool isGroup, string[] types)
        {
            Description = description;
            Extension = extension;
            Icon = icon;
            IsGroup = isGroup;
            Types = types;
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string Extension
        {
            get { return extension; }
            set { extension = value; }
        }

        public Icon Icon
        {
            get { return icon; }
            set { icon = value; }
        }

        public bool IsGroup
        {
            get { return isGroup; }
            set { isGroup = value; }
        }

        public string[] Types
        {
            get { return types; }
            set { types = value; }
        }

        /// <summary>
        /// The combo box uses this text for the item, so header rows yield an empty string and file
        /// types yield their bare extension.
        /// </summary>
        public override string ToString()
        {
            if (!IsGroup)
            {
                return Extension;
            }
            else
            {
                return string.Empty;
            }
        }
    }

    public class FileTypeInfoComboBox : ComboBox
    {
        /// <summary>
        /// Width in pixels of the icon column; type text starts one pixel to its right.
        /// </summary>
        private readonly int IconWidth = 16;
        private List<FileTypeInfoComboBoxItem> items;
        /// <summary>
        /// Indices of header rows, filled lazily in OnDrawItem and checked in
        /// OnSelectedIndexChanged.
        /// </summary>
        private List<int> unselectableIndices;
        /// <summary>
        /// Known extensions plus their associated types, filled by LoadKnownFileTypes and read by
        /// the worker to avoid listing a type twice.
        /// </summary>
        private List<string> knownFileTypesList;

        private BackgroundWorker worker;
        private ToolTip toolTip;

        public FileTypeInfoComboBox()
        {
            // Fixed owner drawing makes OnDrawItem paint every row at the same height.
            this.DrawMode = DrawMode.OwnerDrawFixed;
            this.DoubleBuffered = true;
            this.items = new List<FileTypeInfoComboBoxItem>();
            this.unselectableIndices = new List<int>();
            this.knownFileTypesList = new List<string>();
            
            this.worker = new BackgroundWorker();
            this.worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            this.worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);

            this.toolTip = new ToolTip();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            if (!DesignMode)
            {
                // Handles can be recreated, and this guard stops the list from being filled a
                // second time.
                if (this.Items.Count > 0)
                    return;

                this.LoadKnownFileTypes();

                // LoadKnownFileTypes has already added its own header and items; this captionless
                // group row only acts as a blank separator before "other" types.
                if (this.knownFileTypesList.Count > 0)
                {
                    FileTypeInfoComboBoxItem knownFileTypesHeader = new FileTypeInfoComboBoxItem();
                    knownFileTypesHeader.Extension = string.Empty;
                    knownFileTypesHeader.IsGroup = true;
                    this.Items.Add(knownFileTypesHeader);
                }

                FileTypeInfoComboBoxItem otherFileTypesHeader = new FileTypeInfoComboBoxItem();
                otherFileTypesHeader.Extension = Resources.OtherFileTypes;
                otherFileTypesHeader.IsGroup = true;
                this.Items.Add(otherFileTypesHeader);

                // Placeholder shown while the registry scan runs; worker_RunWorkerCompleted
                // removes it by position as the last item.
                FileTypeInfoComboBoxItem emptyItem = new FileTypeInfoComboBoxItem();
                emptyItem.Extension = Resources.FileTypesLoading;
                this.Items.Add(emptyItem);

                this.worker.RunWorkerAsync();
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);

            try
            {
                // Every item added by this class is a FileTypeInfoComboBoxItem, so the cast is
                // expected to succeed.
                FileTypeInfoComboBoxItem item = this.Items[e.Index] as FileTypeInfoComboBoxItem;

                if (item.IsGroup)
                {
                    // A header row becomes unselectable once it has been painted, which happens
                    // before the user can pick it.
                    if (!this.unselectableIndices.Contains(e.Index))
                    {
                        this.unselectableIndices.Add(e.Index);
                    }

                    // Headers get no selection highlight or focus rectangle, only bold text on the
                    // control's background.
                    TextRenderer.DrawText(e.Graphics, item.Extension, new Font(this.Font, FontStyle.Bold), e.Bounds, this.ForeColor, this.BackColor, TextFormatFlags.WordBreak | TextFormatFlags.WordEllipsis);
                }
                else
                {
                    bool forceToolTip = false;

                    e.DrawBackground();
                    e.DrawFocusRectangle();

                    // Builds "ext (t1, t2)" from the extension and its associated types, for
                    // example "docx" with ["doc", "dot"] becomes "docx (doc, dot)".
                    string type = item.Extension;
                    if (item.Types != null)
                    {
                        type += " (";

                        for (int i = 0; i < item.Types.Length; i++)
                        {
                            type += item.Types[i];

                            if (i != item.Types.Length - 1)
                            {
                                type += ", ";
                            }
                        }

                        type += ")";
                    }

                    // Om strängen är längre än 10 chars ska vi klippa av så att inte filtypen går i text med descriptionens första 
                    // rad.
                    if (type.Length >= 10 && type != Resources.FileTypesLoading)
                    {
                        // Keeps 7 characters plus an ellipsis, so "docx (doc, dot)" (15 chars)
                        // becomes "docx (d...", and the full text moves to the tooltip.
                        type = type.Substring(0, 7) + "...";

                        forceToolTip = true;
                    }

                    // Layout is icon at the left edge, then type text one pixel past the icon,
                    // then the description 60 pixels further right.
                    int shiftedLeft = e.Bounds.Left + IconWidth + 1;
                    int typeTextLeft = e.Bounds.Left + IconWidth + 1 + 60;
                    // This value is the right edge of the description text, not its left.
                    int descriptionTextLeft = typeTextLeft + TextRenderer.MeasureText(e.Graphics, item.Description, this.Font).Width;

                    // If the description runs past the visible drop-down width (minus the scroll
                    // bar), the row needs a tooltip to be read in full.
                    if (descriptionTextLeft > this.DropDownWidth - SystemInformation.VerticalScrollBarWidth)
                    {
                        forceToolTip = true;
                    }

                    if (item.Icon != null)
                    {
                        e.Graphics.DrawIcon(item.Icon, e.Bounds.Left, e.Bounds.Top);
                    }

                    TextRenderer.DrawText(e.Graphics, type, this.Font, new Rectangle(shiftedLeft, e.Bounds.Top + 1, e.Bounds.Width, e.Bounds.Height), e.ForeColor, e.BackColor, TextFormatFlags.WordBreak | TextFormatFlags.WordEllipsis);
                    TextRenderer.DrawText(e.Graphics, item.Description, this.Font, new Rectangle(typeTextLeft, e.Bounds.Top + 1, e.Bounds.Width, e.Bounds.Height), e.ForeColor, e.BackColor, TextFormatFlags.WordBreak | TextFormatFlags.WordEllipsis);

                    if (forceToolTip)
                    {
                        // Only the highlighted row shows the tooltip; painting any other
                        // overflowing row hides it again.
                        if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                        {
                            StringBuilder strBld = new StringBuilder();
                            strBld.Append(item.Extension);
                            if (item.Types != null)
                            {
                                strBld.Append(" (");
                                for (int i = 0; i < item.Types.Length; i++)
                                {
                                    strBld.Append(item.Types[i]);
                                    if (i != item.Types.Length - 1)
                                    {
                                        strBld.Append(", ");
                                    }
                                }
                                strBld.Append(")");
                            }

                            if (!string.IsNullOrEmpty(item.Description))
                            {
                                strBld.Append("\t");
                                strBld.Append(item.Description);
                            }

                            // The tooltip repeats the untruncated type list and the description,
                            // separated by a tab, at the current mouse position.
                            this.toolTip.Show(strBld.ToString(), this, this.PointToClient(Cursor.Position));
                        }
                        else
                        {
                            this.toolTip.Hide(this);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Drawing errors are reported in a message box rather than propagating out of the
                // paint path.
                MessageBox.Show(ex.ToString());
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);

            // Choosing a header row keeps the drop-down open so the user picks a real entry; the
            // visibility check avoids forcing it open on a hidden control.
            if (this.unselectableIndices.Contains(this.SelectedIndex) && this.Visible)
            {
                this.DroppedDown = true;
            }
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);

            // Closing the list removes any tooltip left by OnDrawItem.
            if (this.toolTip != null)
            {
                this.toolTip.Hide(this);
            }
        }

        /// <summary>
        /// Runs on a background thread and builds a separate list instead of touching Items. Its
        /// result array is added on the UI thread when the scan completes.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<FileTypeInfoComboBoxItem> items = new List<FileTypeInfoComboBoxItem>();
            List<string> types = new List<string>();

            string[] classesRootKeys = Registry.ClassesRoot.GetSubKeyNames();
            for (int i = 1; i < classesRootKeys.Length; i++)
            {
                // Only subkeys starting with a dot are extensions; the dot is stripped so they
                // compare with the known list.
                if (classesRootKeys[i][0] == '.')
                {
                    types.Add(classesRootKeys[i].Substring(1));
                }
            }

            for (int i = 0; i < types.Count; i++)
            {
                // Extensions already shown as known types, or as types associated with them, are
                // left out.
                if (!this.knownFileTypesList.Contains(types[i]))
                {
                    FileTypeInfoComboBoxItem itm = new FileTypeInfoComboBoxItem();

                    itm.Extension = types[i];

                    try
                    {
                        // Description lookup follows the extension key's default value (a ProgID)
                        // to that ProgID's key and reads its default value.
                        RegistryKey extKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("." + types[i]);
                        if (extKey.ValueCount > 0)
                        {
                            object progId = extKey.GetValue(string.Empty);
                            if (progId != null)
                            {
                                RegistryKey typeKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(progId.ToString());
                                if (typeKey != null && typeKey.ValueCount > 0)
                                {
                                    object typeDescription = typeKey.GetValue(string.Empty);
                                    if (typeDescription != null)
                                    {
                                        itm.Description = typeDescription.ToString();
                                        itm.Icon = InteropUtils.GetIconForExtension("." + types[i]);
                                    }
                                }
                            }
                        }
                    }
                    catch { }

                    // Any failure in the lookup is swallowed, and the extension is still listed,
                    // without description or icon.
                    items.Add(itm);
                }
            }

            e.Result = items.ToArray();
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Removes the loading placeholder, which OnHandleCreated added last.
            this.Items.RemoveAt(this.Items.Count - 1);

            FileTypeInfoComboBoxItem itm = new FileTypeInfoComboBoxItem();
            itm.Description = Resources.FileTypeEmptyDescription;
            itm.Extension = Resources.FileTypeEmpty;
            // The empty-type entry is listed even if the scan failed, with the icon for an empty
            // extension.
            itm.Icon = InteropUtils.GetIconForExtension(string.Empty);

            this.Items.Add(itm);

            if (e.Error == null)
            {
                // The worker returns FileTypeInfoComboBoxItem[], which array covariance lets this
                // cast treat as object[].
                this.Items.AddRange(e.Result as object[]);
            }
        }

        /// <summary>
        /// Reads the KnownFileTypes settings with a cursor: MoveFirstFileType and MoveNextFileType
        /// advance, and GetFileTypeProperty reads the current node.
        /// </summary>
        private void LoadKnownFileTypes()
        {
            KnownFileTypes knownFileTypesSettings = new KnownFileTypes();

            // With no known types, no header is added, so OnHandleCreated also skips its separator
            // row.
            if (knownFileTypesSettings.FileTypeNodesCount() == 0)
                return;

            FileTypeInfoComboBoxItem headerItem = new FileTypeInfoComboBoxItem();
            headerItem.Extension = Resources.KnownFileTypes;
            headerItem.IsGroup = true;
            Items.Add(headerItem);

            bool moveNext = knownFileTypesSettings.MoveFirstFileType();
            while (moveNext)
            {
                string id = knownFileTypesSettings.GetFileTypeProperty("id");
                string types = knownFileTypesSettings.GetFileTypeProperty("types");

                FileTypeInfoComboBoxItem itm = new FileTypeInfoComboBoxItem();

                itm.Extension = id;
                itm.IsGroup = false;

                if (!string.IsNullOrEmpty(types))
                {
                    // Splits on commas and spaces and drops empty pieces, so "doc, dot" becomes
                    // ["doc", "dot"].
                    itm.Types = types.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                }

                try
                {
                    RegistryKey extKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("." + id);
                    if (extKey != null && extKey.ValueCount > 0)
                    {
                        object progId = extKey.GetValue(string.Empty);
                        if (progId != null)
                        {
                            RegistryKey typeKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(progId.ToString());
                            if (typeKey.ValueCount > 0)
                            {
                                object typeDescription = typeKey.GetValue(string.Empty);
                                if (typeDescription != null)
                                {
                                    itm.Description = typeDescription.ToString();
                                    itm.Icon = InteropUtils.GetIconForExtension("." + id);
                                }
                            }
                        }
                    }
                }
                catch { }

                Items.Add(itm);
                // Registers the id and all its associated types so the registry scan skips them.
                knownFileTypesList.Add(itm.Extension);
                if (itm.Types != null)
                {
                    knownFileTypesList.AddRange(itm.Types);
                }

                moveNext = knownFileTypesSettings.MoveNextFileType();
            }
        }
    }
}
