// Stand-in for the dialog of the Windows directory object picker: with no directory to browse, the
// user types the names of the users, groups or computers to pick (name, DOMAIN\name or name@DOMAIN;
// several separated by ';') and chooses their kind.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AlreLix.Net.DsObjectPickerWrapper
{
    /// <summary>
    /// Collects the entered objects in Selection; closes with OK only when something was entered.
    /// </summary>
    internal class ObjectPickerDialog : Form
    {
        #region Fields
        private readonly bool multiSelect;
        private readonly List<PickedObject> selection = new List<PickedObject>();
        private readonly List<string> kinds = new List<string>();

        private Label lblInfo;
        private TextBox txtName;
        private ComboBox cmbKind;
        private Button btnAdd;
        private ListView lvSelection;
        private Button btnRemove;
        private Button btnOK;
        private Button btnCancel;
        #endregion

        public ObjectPickerDialog(bool users, bool groups, bool computers, bool multiSelect)
        {
            this.multiSelect = multiSelect;
            if (users)
                kinds.Add("user");
            if (groups)
                kinds.Add("group");
            if (computers)
                kinds.Add("computer");
            InitializeComponent();
        }

        /// <summary>
        /// The objects entered, in order.
        /// </summary>
        public List<PickedObject> Selection
        {
            get { return selection; }
        }

        #region Layout
        private void InitializeComponent()
        {
            List<string> titles = new List<string>();
            foreach (string kind in kinds)
                titles.Add(KindText(kind) + "s");
            string last = titles.Count == 0 ? "Objects" : titles[titles.Count - 1];
            titles.Remove(last);
            this.Text = "Select " + (titles.Count == 0 ? last : string.Join(", ", titles.ToArray()) + " or " + last);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(460, 300);

            this.lblInfo = new Label();
            this.lblInfo.Location = new Point(12, 12);
            this.lblInfo.Size = new Size(436, 30);
            this.lblInfo.Text = "Enter the object names to select (name, DOMAIN\\name or name@DOMAIN; separate several with ';'):";

            this.txtName = new TextBox();
            this.txtName.Location = new Point(12, 46);
            this.txtName.Size = new Size(kinds.Count > 1 ? 234 : 346, 20);

            this.cmbKind = new ComboBox();
            this.cmbKind.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbKind.Location = new Point(252, 45);
            this.cmbKind.Size = new Size(106, 21);
            foreach (string kind in kinds)
                this.cmbKind.Items.Add(KindText(kind));
            if (kinds.Count > 0)
                this.cmbKind.SelectedIndex = 0;
            this.cmbKind.Visible = kinds.Count > 1;

            this.btnAdd = new Button();
            this.btnAdd.Location = new Point(364, 44);
            this.btnAdd.Size = new Size(84, 23);
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);

            this.lvSelection = new ListView();
            this.lvSelection.Location = new Point(12, 76);
            this.lvSelection.Size = new Size(346, 178);
            this.lvSelection.View = View.Details;
            this.lvSelection.FullRowSelect = true;
            this.lvSelection.HideSelection = false;
            this.lvSelection.Columns.Add("Name", 230);
            this.lvSelection.Columns.Add("Type", 100);

            this.btnRemove = new Button();
            this.btnRemove.Location = new Point(364, 76);
            this.btnRemove.Size = new Size(84, 23);
            this.btnRemove.Text = "Remove";
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);

            this.btnOK = new Button();
            this.btnOK.Location = new Point(282, 266);
            this.btnOK.Size = new Size(80, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.btnCancel = new Button();
            this.btnCancel.Location = new Point(368, 266);
            this.btnCancel.Size = new Size(80, 23);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.Controls.AddRange(new Control[] { this.lblInfo, this.txtName, this.cmbKind, this.btnAdd, this.lvSelection, this.btnRemove, this.btnOK, this.btnCancel });
        }

        private static string KindText(string kind)
        {
            return char.ToUpperInvariant(kind[0]) + kind.Substring(1);
        }
        #endregion

        #region Entering names
        /// <summary>
        /// Adds the names typed in the box with the chosen kind. Without multi-select the entry
        /// replaces the selection and only the first name counts.
        /// </summary>
        private void AddTypedNames()
        {
            if (kinds.Count == 0)
                return;
            string kind = kinds[Math.Max(0, cmbKind.SelectedIndex)];
            foreach (string part in txtName.Text.Split(';'))
            {
                string entry = part.Trim();
                string domain = "";
                string name = entry;
                int separator = entry.IndexOf('\\');
                if (separator >= 0)
                {
                    domain = entry.Substring(0, separator).Trim();
                    name = entry.Substring(separator + 1).Trim();
                }
                else if ((separator = entry.LastIndexOf('@')) >= 0)
                {
                    domain = entry.Substring(separator + 1).Trim();
                    name = entry.Substring(0, separator).Trim();
                }
                if (name.Length == 0)
                    continue;
                if (!multiSelect)
                {
                    selection.Clear();
                    lvSelection.Items.Clear();
                }
                if (selection.Exists(delegate(PickedObject picked) { return picked.ClassName == kind
                    && string.Equals(picked.Name, name, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(picked.Domain, domain, StringComparison.OrdinalIgnoreCase); }))
                    continue;

                PickedObject item = new PickedObject();
                item.Domain = domain;
                item.Name = name;
                item.ClassName = kind;
                selection.Add(item);
                ListViewItem row = new ListViewItem(domain.Length > 0 ? domain + "\\" + name : name);
                row.SubItems.Add(KindText(kind));
                row.Tag = item;
                lvSelection.Items.Add(row);
                if (!multiSelect)
                    break;
            }
            txtName.Clear();
            txtName.Focus();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            AddTypedNames();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            List<ListViewItem> rows = new List<ListViewItem>();
            foreach (ListViewItem row in lvSelection.SelectedItems)
                rows.Add(row);
            foreach (ListViewItem row in rows)
            {
                selection.Remove((PickedObject)row.Tag);
                lvSelection.Items.Remove(row);
            }
        }

        /// <summary>
        /// Names still in the box are added first; with nothing entered the dialog stays open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (txtName.Text.Trim().Length > 0)
                AddTypedNames();
            if (selection.Count == 0)
            {
                txtName.Focus();
                return;
            }
            this.DialogResult = DialogResult.OK;
        }
        #endregion
    }
}
