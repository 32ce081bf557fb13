/*
 * Runs a two-page wizard dialog: devices are picked on the first page, and leaving it with Next
 * hands their GUIDs to the serials control, which loads its devices when the second page is shown
 * from Next. DevicesList, AllSerialsSelected and CurrentDevicesList pass straight through to the
 * serials control, which is where callers read the result. Each time the form is shown, the device
 * selection is reset, the all-serials option is chosen and Next is re-evaluated.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CommonUtils.Wizard;
using ProtectionPolicies.Properties;

namespace ProtectionPolicies
{
  public class DeviceBrowserWithSerials : Form
  {
    public enum DialogTypeEnum
    { 
      BlackList,
      WhiteList
    }
    /// <summary>
    /// The DialogType setter is the only place that picks header2's description from this value, so
    /// the default alone does not set that text.
    /// </summary>
    private DialogTypeEnum dialogType = DialogTypeEnum.BlackList;
    private IContainer components;
    private Wizard wizard1;
    private WizardPage wizardPage1;
    private SelectedDevicesControl selectedDevicesControl1;
    private WizardPage wizardPage2;
    private Header header2;
    private Header header1;
    private SelectedSerialsControl selectedSerialsControl1;
    public List<DeviceDataChecked> DevicesList
    {
      get
      {
        return this.selectedSerialsControl1.DevicesList;
      }
    }
    public bool AllSerialsSelected
    {
      get
      {
        return this.selectedSerialsControl1.rbAllSerials.Checked;
      }
    }
    public DialogTypeEnum DialogType
    {
      set
      {
        this.dialogType = value;
        if (this.dialogType == DialogTypeEnum.BlackList)
          this.header2.Description = Resources.DevicesSerialsPageBlackList;
        else
          this.header2.Description = Resources.DevicesSerialsPageWhileList;
      }
    }
    public Dictionary<System.Guid, DeviceRow> CurrentDevicesList
    {
      get
      {
        return this.selectedSerialsControl1.CurrentDevicesList;
      }
      set
      {
        this.selectedSerialsControl1.CurrentDevicesList = value;
      }
    }
    private string InstanceName
    {
      get
      {
        // This is the key stored in the shared formsNotUpdatedWithDeviceDatabase list, built from
        // the type name and this object's hash code.
        return "DeviceBrowserWithSerials" + this.GetHashCode().ToString();
      }
    }
    public DeviceBrowserWithSerials()
    {
      this.InitializeComponent();
      this.selectedDevicesControl1.ControlInDesignMode = false;
    }
    private void DeviceBrowserWithSerials_Load(object sender, System.EventArgs e)
    {
      // This replaces the null SelectedGuids set in InitializeComponent with an empty list before
      // the first Shown event.
      this.selectedDevicesControl1.SelectedGuids = new List<string>();
    }
    private void wizardPage1_CloseFromNext(object sender, PageEventArgs e)
    {
      this.selectedSerialsControl1.SelectedGuids = this.selectedDevicesControl1.SelectedGuids;
    }
    private void wizardPage2_ShowFromNext(object sender, System.EventArgs e)
    {
      this.selectedSerialsControl1.LoadAllDevices();
    }
    private void DeviceBrowserWithSerials_Shown(object sender, System.EventArgs e)
    {
      // Vendors are reloaded only while this instance's key is missing from the shared static
      // list. Adding the key makes later Shown events of the same form skip the reload.
      if (ProtectionPoliciesPlugin.formsNotUpdatedWithDeviceDatabase.IndexOf(this.InstanceName) == -1)
      {
        this.selectedDevicesControl1.ReloadVendors();
        ProtectionPoliciesPlugin.formsNotUpdatedWithDeviceDatabase.Add(this.InstanceName);
      }
      this.selectedDevicesControl1.ResetSelections();
      this.selectedDevicesControl1.ShowDevicesByDefault();
      this.selectedSerialsControl1.rbAllSerials.Checked = true;
      // The handler is called directly with null arguments so that Next reflects the freshly reset
      // selection and starts disabled when nothing is checked.
      this.selectedDevicesControl1_ListViewDevicesChecked(null, null);
      this.AcceptButton = this.wizard1.btnNext;
    }
    private void selectedDevicesControl1_ListViewDevicesChecked(object sender, System.EventArgs e)
    {
      this.wizard1.NextEnabled = this.selectedDevicesControl1.SelectedGuids.Count > 0;
    }
    private void selectedSerialsControl1_OnListViewFocusChanged(object sender, string action)
    {
      // While the serials list view has focus, AcceptButton is cleared so that Enter does not
      // press Next. Any other action string restores it.
      if (action == "Enter")
        this.AcceptButton = null;
      else
        this.AcceptButton = this.wizard1.btnNext;
    }
    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceBrowserWithSerials));
      this.wizard1 = new CommonUtils.Wizard.Wizard();
      this.wizardPage2 = new CommonUtils.Wizard.WizardPage();
      this.selectedSerialsControl1 = new ProtectionPolicies.SelectedSerialsControl();
      this.header2 = new CommonUtils.Wizard.Header();
      this.wizardPage1 = new CommonUtils.Wizard.WizardPage();
      this.header1 = new CommonUtils.Wizard.Header();
      this.selectedDevicesControl1 = new ProtectionPolicies.SelectedDevicesControl();
      this.wizard1.SuspendLayout();
      this.wizardPage2.SuspendLayout();
      this.wizardPage1.SuspendLayout();
      this.SuspendLayout();
      // wizard1
      resources.ApplyResources(this.wizard1, "wizard1");
      this.wizard1.Controls.Add(this.wizardPage1);
      this.wizard1.Controls.Add(this.wizardPage2);
      this.wizard1.Name = "wizard1";
      this.wizard1.Pages.AddRange(new CommonUtils.Wizard.WizardPage[] {
            this.wizardPage1,
            this.wizardPage2});
      // wizardPage2
      resources.ApplyResources(this.wizardPage2, "wizardPage2");
      this.wizardPage2.Controls.Add(this.selectedSerialsControl1);
      this.wizardPage2.Controls.Add(this.header2);
      this.wizardPage2.IsFinishPage = false;
      this.wizardPage2.Name = "wizardPage2";
      this.wizardPage2.Wizard = null;
      this.wizardPage2.ShowFromNext += new System.EventHandler(this.wizardPage2_ShowFromNext);
      // selectedSerialsControl1
      resources.ApplyResources(this.selectedSerialsControl1, "selectedSerialsControl1");
      this.selectedSerialsControl1.CurrentDevicesList = null;
      this.selectedSerialsControl1.Name = "selectedSerialsControl1";
      this.selectedSerialsControl1.SelectedGuids = null;
      this.selectedSerialsControl1.OnListViewFocusChanged += new ProtectionPolicies.SelectedSerialsControl.ListViewFocusChanged(this.selectedSerialsControl1_OnListViewFocusChanged);
      // header2
      resources.ApplyResources(this.header2, "header2");
      this.header2.BackColor = System.Drawing.SystemColors.Control;
      this.header2.CausesValidation = false;
      this.header2.Image = global::ProtectionPolicies.Properties.Resources.mycomput_32;
      this.header2.Name = "header2";
      this.header2.Tag = "";
      // wizardPage1
      resources.ApplyResources(this.wizardPage1, "wizardPage1");
      this.wizardPage1.Controls.Add(this.header1);
      this.wizardPage1.Controls.Add(this.selectedDevicesControl1);
      this.wizardPage1.IsFinishPage = false;
      this.wizardPage1.Name = "wizardPage1";
      this.wizardPage1.Wizard = null;
      this.wizardPage1.CloseFromNext += new CommonUtils.Wizard.PageEventHandler(this.wizardPage1_CloseFromNext);
      // header1
      resources.ApplyResources(this.header1, "header1");
      this.header1.BackColor = System.Drawing.SystemColors.Control;
      this.header1.CausesValidation = false;
      this.header1.Image = global::ProtectionPolicies.Properties.Resources.mycomput_32;
      this.header1.Name = "header1";
      this.header1.Tag = "";
      // selectedDevicesControl1
      resources.ApplyResources(this.selectedDevicesControl1, "selectedDevicesControl1");
      this.selectedDevicesControl1.DevicesToLookup = "";
      this.selectedDevicesControl1.Name = "selectedDevicesControl1";
      this.selectedDevicesControl1.SelectedGuids = null;
      this.selectedDevicesControl1.TotalSelectedDevices = 0;
      this.selectedDevicesControl1.VendorToLookup = "";
      this.selectedDevicesControl1.ListViewDevicesChecked += new System.EventHandler(this.selectedDevicesControl1_ListViewDevicesChecked);
      // DeviceBrowserWithSerials
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.wizard1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DeviceBrowserWithSerials";
      this.ShowInTaskbar = false;
      this.Load += new System.EventHandler(this.DeviceBrowserWithSerials_Load);
      this.Shown += new System.EventHandler(this.DeviceBrowserWithSerials_Shown);
      this.wizard1.ResumeLayout(false);
      this.wizardPage2.ResumeLayout(false);
      this.wizardPage1.ResumeLayout(false);
      this.ResumeLayout(false);

    }
  }
}
