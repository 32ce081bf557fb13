/*
 * Edits which serials of one device are selected, working directly on the DeviceDataChecked that
 * must be assigned to DeviceData before the form is shown. Shown fills the list from Serials,
 * checks the entries whose indexes are in SelectedSerials, and keeps a copy of those indexes.
 * Check changes update SelectedSerials immediately, and typed serials can be added as checked
 * entries. OK rewrites Serials and SelectedSerials from the list, while any other close restores
 * the saved indexes.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System;
using System.Drawing;

namespace ProtectionPolicies
{
	public class EditDeviceSerials : Form
  {
    private DeviceDataChecked deviceData;
    /// <summary>
    /// This is false while Shown fills the list, so the ItemChecked events raised by that filling
    /// do not touch SelectedSerials. OnFormClosed also uses it to tell whether a snapshot was
    /// taken.
    /// </summary>
    private bool initialized;
    /// <summary>
    /// Holds the indexes selected when the form was shown, which are put back if the form closes
    /// without OK.
    /// </summary>
    private List<int> shownSelection = new List<int>();
    private IContainer components;
    private Button btnOk;
    private Button btnCancel;
    private Label lbBottomLine;
    private ExtListViewWithChecks lvSerials;
    private ColumnHeader columnHeader1;
    private Label label2;
    private Button btnAdd;
    private PictureBox pictureBox1;
    private TextBox edSerial;
    private ImageList devicesIcons;
    private Label label1;
    private Label edDeviceName;

    public DeviceDataChecked DeviceData
    {
      get
      {
        return this.deviceData;
      }
      set
      {
        this.deviceData = value;
      }
    }
    public EditDeviceSerials()
    {
      this.InitializeComponent();
      this.initialized = false;
    }
    private void EditDeviceSerials_Shown(object sender, EventArgs e)
    {
      this.initialized = false;
      this.pictureBox1.Image = this.devicesIcons.Images[this.deviceData.DeviceCategory];
      this.edDeviceName.Text = this.deviceData.Description;
      this.lvSerials.Items.Clear();
      this.shownSelection.Clear();
      int checkedCount = 0;
      for (int i = 0; i < this.deviceData.Serials.Count; i++)
      {
        ListViewItem listViewItem = this.lvSerials.Items.Add(this.deviceData.Serials[i]);
        listViewItem.Checked = this.deviceData.SelectedSerials.Contains(i);
        if (listViewItem.Checked)
        {
          checkedCount++;
          this.shownSelection.Add(i);
        }
      }
      // The text handler is run directly so the Add button's enabled state matches the current
      // text box contents.
      this.edSerial_TextChanged(null, null);
      this.lvSerials.TotalItemsChecked = checkedCount;
      this.initialized = true;
    }
    private void lvSerials_ItemChecked(object sender, ItemCheckedEventArgs e)
    {
      if (!this.initialized)
        return;
      if (e.Item.Checked)
        this.deviceData.SelectedSerials.Add(e.Item.Index);
      else
        this.deviceData.SelectedSerials.Remove(e.Item.Index);
    }
    private void edSerial_TextChanged(object sender, EventArgs e)
    {
      this.btnAdd.Enabled = this.edSerial.Text.Length > 0;
    }
    private void btnAdd_Click(object sender, EventArgs e)
    {
      bool serialExists = false;
      int i;
      ListViewItem listViewItem;
      // The comparison with every item is exact and case-sensitive, and a duplicate serial is
      // ignored without notice.
      for (i = 0; i < this.lvSerials.Items.Count; i++)
      {
        listViewItem = this.lvSerials.Items[i];
        if (listViewItem.Text == this.edSerial.Text)
        {
          serialExists = true;
          break;
        }
      }
      if (serialExists)
        return;
      ListViewItem addedItem = this.lvSerials.Items.Add(this.edSerial.Text, this.edSerial.Text);
      // Because initialized is true by now, checking the new item raises ItemChecked, which
      // records its list index in SelectedSerials; the OK handler rebuilds that list anyway.
      addedItem.Checked = true;
      this.lvSerials.TotalItemsChecked += 1;
      this.edSerial.SelectAll();
      this.edSerial.Focus();
    }
    private void btnOk_Click(object sender, EventArgs e)
    {
      // A listed text missing from Serials is added when it is checked or imported, and an
      // unchecked text that is not imported is removed.
      this.deviceData.SelectedSerials.Clear();
      for (int i = 0; i < this.lvSerials.Items.Count; i++)
      {
        if (!this.deviceData.Serials.Contains(this.lvSerials.Items[i].Text))
        {
          if (this.deviceData.ImportedSerials.Contains(this.lvSerials.Items[i].Text) || this.lvSerials.Items[i].Checked)
            this.deviceData.Serials.Add(this.lvSerials.Items[i].Text);
        }
        if (!this.lvSerials.Items[i].Checked && !this.deviceData.ImportedSerials.Contains(this.lvSerials.Items[i].Text))
          this.deviceData.Serials.Remove(this.lvSerials.Items[i].Text);
      }
      // Indexes are read only once Serials is final, because removals shift positions. For
      // example, with Serials [A, B, C], only A and C checked and nothing imported, B is removed
      // and C moves from index 2 to 1, giving {0, 1}.
      for (int j = 0; j < this.lvSerials.Items.Count; j++)
      {
        if (this.lvSerials.Items[j].Checked && this.deviceData.Serials.Contains(this.lvSerials.Items[j].Text))
          this.deviceData.SelectedSerials.Add(this.deviceData.Serials.IndexOf(this.lvSerials.Items[j].Text));
      }
    }
    private void edSerial_Enter(object sender, EventArgs e)
    {
      // While the text box has focus, Enter presses Add instead of OK.
      this.AcceptButton = this.btnAdd;
    }
    private void edSerial_Leave(object sender, EventArgs e)
    {
      this.AcceptButton = this.btnOk;
    }
    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      // On any close without OK, SelectedSerials is rebuilt from the snapshot. Serials needs no
      // undo because only the OK handler changes it.
      if (this.initialized && this.DialogResult != DialogResult.OK)
      {
        this.deviceData.SelectedSerials.Clear();
        foreach (int index in this.shownSelection)
          this.deviceData.SelectedSerials.Add(index);
      }
      base.OnFormClosed(e);
    }
    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditDeviceSerials));
      this.btnOk = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.lbBottomLine = new System.Windows.Forms.Label();
      this.lvSerials = new ProtectionPolicies.ExtListViewWithChecks();
      this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
      this.label2 = new System.Windows.Forms.Label();
      this.btnAdd = new System.Windows.Forms.Button();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.edSerial = new System.Windows.Forms.TextBox();
      this.devicesIcons = new System.Windows.Forms.ImageList(this.components);
      this.label1 = new System.Windows.Forms.Label();
      this.edDeviceName = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.SuspendLayout();
      // btnOk
      this.btnOk.AccessibleDescription = null;
      this.btnOk.AccessibleName = null;
      resources.ApplyResources(this.btnOk, "btnOk");
      this.btnOk.BackgroundImage = null;
      this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOk.Font = null;
      this.btnOk.Name = "btnOk";
      this.btnOk.UseVisualStyleBackColor = true;
      this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
      // btnCancel
      this.btnCancel.AccessibleDescription = null;
      this.btnCancel.AccessibleName = null;
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.BackgroundImage = null;
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Font = null;
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // lbBottomLine
      this.lbBottomLine.AccessibleDescription = null;
      this.lbBottomLine.AccessibleName = null;
      resources.ApplyResources(this.lbBottomLine, "lbBottomLine");
      this.lbBottomLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.lbBottomLine.Font = null;
      this.lbBottomLine.Name = "lbBottomLine";
      // lvSerials
      this.lvSerials.AccessibleDescription = null;
      this.lvSerials.AccessibleName = null;
      resources.ApplyResources(this.lvSerials, "lvSerials");
      this.lvSerials.BackgroundImage = null;
      this.lvSerials.CheckBoxes = true;
      this.lvSerials.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
      this.lvSerials.Font = null;
      this.lvSerials.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
      this.lvSerials.Name = "lvSerials";
      this.lvSerials.TotalItemsChecked = 0;
      this.lvSerials.UseCompatibleStateImageBehavior = false;
      this.lvSerials.View = System.Windows.Forms.View.Details;
      this.lvSerials.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvSerials_ItemChecked);
      // columnHeader1
      resources.ApplyResources(this.columnHeader1, "columnHeader1");
      // label2
      this.label2.AccessibleDescription = null;
      this.label2.AccessibleName = null;
      resources.ApplyResources(this.label2, "label2");
      this.label2.Font = null;
      this.label2.Name = "label2";
      // btnAdd
      this.btnAdd.AccessibleDescription = null;
      this.btnAdd.AccessibleName = null;
      resources.ApplyResources(this.btnAdd, "btnAdd");
      this.btnAdd.BackgroundImage = null;
      this.btnAdd.Font = null;
      this.btnAdd.Name = "btnAdd";
      this.btnAdd.UseVisualStyleBackColor = true;
      this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
      // pictureBox1
      this.pictureBox1.AccessibleDescription = null;
      this.pictureBox1.AccessibleName = null;
      resources.ApplyResources(this.pictureBox1, "pictureBox1");
      this.pictureBox1.BackgroundImage = null;
      this.pictureBox1.Font = null;
      this.pictureBox1.ImageLocation = null;
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.TabStop = false;
      // edSerial
      this.edSerial.AccessibleDescription = null;
      this.edSerial.AccessibleName = null;
      resources.ApplyResources(this.edSerial, "edSerial");
      this.edSerial.BackgroundImage = null;
      this.edSerial.Font = null;
      this.edSerial.Name = "edSerial";
      this.edSerial.Enter += new System.EventHandler(this.edSerial_Enter);
      this.edSerial.Leave += new System.EventHandler(this.edSerial_Leave);
      this.edSerial.TextChanged += new System.EventHandler(this.edSerial_TextChanged);
      // devicesIcons
      this.devicesIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("devicesIcons.ImageStream")));
      this.devicesIcons.TransparentColor = System.Drawing.Color.Transparent;
      this.devicesIcons.Images.SetKeyName(0, "device32_1.ico");
      this.devicesIcons.Images.SetKeyName(1, "device32_2.ico");
      this.devicesIcons.Images.SetKeyName(2, "device32_3.ico");
      this.devicesIcons.Images.SetKeyName(3, "device32_4.ico");
      this.devicesIcons.Images.SetKeyName(4, "device32_5.ico");
      this.devicesIcons.Images.SetKeyName(5, "device32_6.ico");
      this.devicesIcons.Images.SetKeyName(6, "device32_7.ico");
      this.devicesIcons.Images.SetKeyName(7, "device32_8.ico");
      this.devicesIcons.Images.SetKeyName(8, "device32_9.ico");
      this.devicesIcons.Images.SetKeyName(9, "device32_10.ico");
      this.devicesIcons.Images.SetKeyName(10, "upArrow.ico");
      this.devicesIcons.Images.SetKeyName(11, "downArrow.ico");
      // label1
      this.label1.AccessibleDescription = null;
      this.label1.AccessibleName = null;
      resources.ApplyResources(this.label1, "label1");
      this.label1.Font = null;
      this.label1.Name = "label1";
      // edDeviceName
      this.edDeviceName.AccessibleDescription = null;
      this.edDeviceName.AccessibleName = null;
      resources.ApplyResources(this.edDeviceName, "edDeviceName");
      this.edDeviceName.Font = null;
      this.edDeviceName.Name = "edDeviceName";
      // EditDeviceSerials
      this.AcceptButton = this.btnOk;
      this.AccessibleDescription = null;
      this.AccessibleName = null;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackgroundImage = null;
      this.CancelButton = this.btnCancel;
      this.Controls.Add(this.edDeviceName);
      this.Controls.Add(this.edSerial);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.pictureBox1);
      this.Controls.Add(this.btnAdd);
      this.Controls.Add(this.lvSerials);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.lbBottomLine);
      this.Controls.Add(this.btnOk);
      this.Controls.Add(this.btnCancel);
      this.Font = null;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Icon = null;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "EditDeviceSerials";
      this.ShowInTaskbar = false;
      this.Shown += new System.EventHandler(this.EditDeviceSerials_Shown);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

		}
  }
}
