// Stand-in for DevExpress.XtraEditors.ComboBoxEdit (an editable combo box with its repository
// settings, items and buttons) and the popup types its callers name. Written from the callers;
// not the vendor's code.

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Editable combo box: a text box with a drop-down list of Properties.Items, each shown by its
    /// ToString().
    /// </summary>
    public class ComboBoxEdit : UserControl
    {
        #region Private Members

        private readonly ComboBox comboBox;
        private readonly RepositoryItemComboBox properties;

        #endregion

        #region Constructors

        public ComboBoxEdit()
        {
            comboBox = new ComboBox();
            comboBox.DropDownStyle = ComboBoxStyle.DropDown;
            comboBox.Dock = DockStyle.Fill;
            comboBox.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);
            comboBox.TextChanged += new EventHandler(comboBox_TextChanged);
            Controls.Add(comboBox);
            Height = comboBox.Height;

            properties = new RepositoryItemComboBox(this);
        }

        #endregion

        #region Events

        /// <summary>
        /// The selected item changed (by the user or by setting SelectedIndex).
        /// </summary>
        public event EventHandler SelectedIndexChanged;

        /// <summary>
        /// The drop-down list opens. The list of the WinForms combo box inside is no .NET control,
        /// so there is no PopupListBoxForm to hand to the handlers and the event is not raised.
        /// </summary>
        public event EventHandler Popup;

        #endregion

        #region Properties

        /// <summary>
        /// The editor's settings and items.
        /// </summary>
        public RepositoryItemComboBox Properties
        {
            get { return properties; }
        }

        /// <summary>
        /// Index of the selected item in Properties.Items, -1 when none; setting -1 clears the
        /// selection.
        /// </summary>
        public int SelectedIndex
        {
            get { return comboBox.SelectedIndex; }
            set { comboBox.SelectedIndex = value; }
        }

        /// <summary>
        /// The selected item, null when none.
        /// </summary>
        public object SelectedItem
        {
            get { return comboBox.SelectedItem; }
            set { comboBox.SelectedItem = value; }
        }

        /// <summary>
        /// The edit text.
        /// </summary>
        [Browsable(true)]
        public override string Text
        {
            get { return comboBox.Text; }
            set { comboBox.Text = value; }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Puts the items of Properties.Items into the list.
        /// </summary>
        internal void RefreshItems()
        {
            comboBox.BeginUpdate();
            try
            {
                comboBox.Items.Clear();
                comboBox.Items.AddRange(properties.Items.ToArray());
            }
            finally
            {
                comboBox.EndUpdate();
            }
        }

        internal ComboBox InnerComboBox
        {
            get { return comboBox; }
        }

        #endregion

        #region Protected Methods

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            comboBox.Focus();
        }

        #endregion

        #region Private Methods

        private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SelectedIndexChanged != null)
            {
                SelectedIndexChanged(this, e);
            }
        }

        private void comboBox_TextChanged(object sender, EventArgs e)
        {
            OnTextChanged(e);
        }

        #endregion
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// Settings of a ComboBoxEdit: its items, buttons and prompt.
    /// </summary>
    public class RepositoryItemComboBox : RepositoryItem, ISupportInitialize
    {
        #region Private Members

        private readonly ComboBoxItemCollection items;
        private readonly EditorButtonCollection buttons = new EditorButtonCollection();

        #endregion

        #region Constructors

        internal RepositoryItemComboBox(ComboBoxEdit owner)
        {
            items = new ComboBoxItemCollection(owner);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The items of the drop-down list.
        /// </summary>
        public ComboBoxItemCollection Items
        {
            get { return items; }
        }

        /// <summary>
        /// Buttons at the right of the edit box (the drop-down arrow).
        /// </summary>
        public EditorButtonCollection Buttons
        {
            get { return buttons; }
        }

        public string AccessibleDescription { get; set; }

        public string AccessibleName { get; set; }

        public bool AutoHeight { get; set; }

        /// <summary>
        /// Text shown while the editor is empty.
        /// </summary>
        public string NullValuePrompt { get; set; }

        public bool NullValuePromptShowForEmptyValue { get; set; }

        #endregion

        #region Public Methods

        public void BeginInit()
        {
            items.BeginUpdate();
        }

        public void EndInit()
        {
            items.EndUpdate();
        }

        #endregion
    }
}

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>
    /// Kind of an editor button.
    /// </summary>
    public enum ButtonPredefines
    {
        /// <summary>
        /// The drop-down arrow of a combo box.
        /// </summary>
        Combo
    }

    /// <summary>
    /// A button of an editor.
    /// </summary>
    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; set; }
    }

    /// <summary>
    /// The buttons of an editor.
    /// </summary>
    public class EditorButtonCollection : List<EditorButton>
    {
    }

    /// <summary>
    /// The items of a combo box editor; changes reach the drop-down list at once, or at EndUpdate.
    /// </summary>
    public class ComboBoxItemCollection
    {
        #region Private Members

        private readonly List<object> items = new List<object>();
        private readonly ComboBoxEdit owner;
        private int updating;

        #endregion

        #region Constructors

        internal ComboBoxItemCollection(ComboBoxEdit owner)
        {
            this.owner = owner;
        }

        #endregion

        #region Properties

        public int Count
        {
            get { return items.Count; }
        }

        public object this[int index]
        {
            get { return items[index]; }
        }

        #endregion

        #region Public Methods

        public void BeginUpdate()
        {
            updating++;
        }

        public void EndUpdate()
        {
            updating--;
            Changed();
        }

        public void Clear()
        {
            items.Clear();
            Changed();
        }

        public void AddRange(object[] range)
        {
            items.AddRange(range);
            Changed();
        }

        #endregion

        #region Internal Methods

        internal object[] ToArray()
        {
            return items.ToArray();
        }

        #endregion

        #region Private Methods

        private void Changed()
        {
            if (updating == 0 && owner != null)
            {
                owner.RefreshItems();
            }
        }

        #endregion
    }
}

namespace DevExpress.XtraEditors.Popup
{
    /// <summary>
    /// The list shown by a combo box editor's popup.
    /// </summary>
    public class PopupListBox : ListBox
    {
        /// <summary>
        /// The editor that owns the popup.
        /// </summary>
        public ComboBoxEdit OwnerEdit { get; internal set; }
    }

    /// <summary>
    /// The popup window of a combo box editor.
    /// </summary>
    public class PopupListBoxForm : Form
    {
        public PopupListBox ListBox { get; internal set; }
    }
}

namespace DevExpress.Utils.Win
{
    /// <summary>
    /// An editor that opens a popup window.
    /// </summary>
    public interface IPopupControl
    {
        Control PopupWindow { get; }
    }
}
