/*
 * A WinForms panel that summarizes the current scan settings as four link labels (account, device
 * categories, ports, scan area) and opens a tabbed settings dialog when one is clicked.
 * ReloadActionsPreview reads a Scan object owned by the panel inside a Begin, then Commit or
 * Cancel bracket, and saves a default scan area if none exists. Each link handler passes a tab
 * index to ShowOptionsTab, which creates the dialog once from the same Scan object, shows it
 * modally, then rebuilds the summary. When no other account is configured, the account name comes
 * from the Windows GetUserNameEx call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text;
using ESECCrmi.Settings;

namespace DeviceScan
{
    [Serializable()]
    public class ColumnActionsPanel : UserControl
    {
        /// <summary>
        /// Settings data - credentials, devices categories and ports, Area IP ranges.
        /// </summary>
        Scan scanSettings;
        /// <summary>
        /// Created on the first ShowOptionsTab call and reused for every later click.
        /// </summary>
        ScanDetailsProperties detailsDialog = null;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelCredentials;
        private System.Windows.Forms.Label labelScanPorts;
        private System.Windows.Forms.Label labelScanDevices;
        public System.Windows.Forms.LinkLabel linkCredentials;
        public System.Windows.Forms.LinkLabel linkScanPorts;
        public System.Windows.Forms.LinkLabel linkDevices;
        private System.Windows.Forms.Label labelScanArea;
        public System.Windows.Forms.LinkLabel linkArea;

        public ColumnActionsPanel()
        {
            this.InitializeComponent();
            // Until ReloadActionsPreview runs, the links show only the text applied from designer
            // resources.
            this.scanSettings = new Scan();
        }

        /// <summary>
        /// Reload all textual data about scan settings.
        /// </summary>
        public void ReloadActionsPreview()
        {
            // Paired with the Commit or Cancel at the end of this method, chosen by whether a
            // default area had to be added.
            scanSettings.Begin();

            // Credentials
            if (scanSettings.UseOtherCredentials && scanSettings.Username != "")
            {
                this.linkCredentials.Text = scanSettings.Username;
            }
            else
            {
                // Used when other credentials are off or their user name is empty. The buffer
                // holds 1024 characters, and length passes that size in; a nonzero return means
                // the name was written, otherwise the link keeps its previous text.
                StringBuilder sb = new StringBuilder(1024);
                uint length = (uint)sb.Capacity;
                try
                {
                    // NameSamCompatible asks for the domain-qualified logon name.
                    if (GetUserNameEx(Convert.ToInt32(EXTENDED_NAME_FORMAT.NameSamCompatible), sb, ref length) != 0)
                    {
                        this.linkCredentials.Text = sb.ToString();
                    }
                }
                catch (DllNotFoundException)
                {
                    // secur32 exists only on Windows: the link keeps its previous text, as on a failed call.
                }
            }

            // Scan Devices
            string devices = "";
            // Starts true, so an empty category list shows the "all devices" text.
            bool allSelected = true;

            // Index k is cast to the DeviceCategories enum, so the flag list must follow that
            // enum's order. Example: flags [true, false, true] build "A, C, ", which is trimmed to
            // "A, C"; if all flags are false the text stays empty.
            for (int k = 0; k < scanSettings.SelectedDeviceScategories.Count; k++)
            {
                if (scanSettings.SelectedDeviceScategories[k])
                    devices += ResourceStructures.deviceCategoryDescriptions[(ResourceStructures.DeviceCategories)k] + ", ";
                else
                    allSelected = false;
            }

            if (allSelected)
                devices = DeviceScan.Properties.Resources.AllDevices;
            else if (devices.Length > 2)
                devices = devices.Substring(0, devices.Length - 2);     // Remove last comma.

            this.linkDevices.Text = devices;

            // Scan Ports
            string ports = "";
            // Same scheme as the devices summary, indexed by the DevicePorts enum.
            allSelected = true;

            for (int p = 0; p < scanSettings.SelectedPorts.Count; p++)
            {
                if (scanSettings.SelectedPorts[p])
                    ports += ResourceStructures.portsDescriptions[(ResourceStructures.DevicePorts)p] + ", ";
                else
                    allSelected = false;
            }

            if (allSelected)
                ports = DeviceScan.Properties.Resources.AllPorts;
            else if (ports.Length > 2)
                ports = ports.Substring(0, ports.Length - 2);       // Remove last comma.

            this.linkScanPorts.Text = ports;

            // Scan Area
            bool needsCommit = false;

            // A null or empty area list becomes a single "scan current domain" entry. Only this
            // case commits; otherwise the session is cancelled unchanged.
            if (scanSettings.ScanArea == null)
            {
                scanSettings.ScanArea = new List<Scan.AreaDefinition>();
                needsCommit = true;
            }

            if (scanSettings.ScanArea.Count == 0)
            {
                Scan.AreaDefinition area = new Scan.AreaDefinition();
                area.type = Scan.AreaType.at_current_domain;
                area.action = Scan.AreaAction.aa_scan;
                area.param = "";

                scanSettings.ScanArea.Add(area);
                needsCommit = true;
            }

            this.linkArea.Text = GetShortAreaName(scanSettings.ScanArea);

            if (needsCommit)
                scanSettings.Commit();
            else
                scanSettings.Cancel();
        }

        /// <summary>
        /// Joins the area entries with ", ". The first "don't scan" entry inserts an " Except "
        /// separator and restarts the comma logic. Example: [scan domain X, don't scan range R]
        /// gives "Domain X Except IP range R", with wording from the RiskScan module strings.
        /// </summary>
        private string GetShortAreaName(List<Scan.AreaDefinition> scanArea)
        {
            ESECCrmi.ModuleStrings moduleStrings = new ESECCrmi.ModuleStrings();
            moduleStrings.SetModule("RiskScan");

            string scanAreaTxt = "";

            bool firstInclude = true;
            // Once set, later "don't scan" entries are only comma-joined, so the Except separator
            // appears at most once.
            bool includeExcludeDouble = false;


            foreach (Scan.AreaDefinition area in scanArea)
            {
                if (area.action == Scan.AreaAction.aa_dontscan && !includeExcludeDouble)
                {
                    scanAreaTxt += " " + moduleStrings.GetString("IDS_Except") + " ";
                    includeExcludeDouble = true;
                    firstInclude = true;
                }

                if (firstInclude)
                    firstInclude = false;
                else
                    scanAreaTxt += ", ";

                scanAreaTxt += GetAreaDefinitionAsText(area, moduleStrings);

                // The length is checked after appending, so the result can exceed 1000 characters
                // by one entry before the loop stops.
                if (scanAreaTxt.Length > 1000)
                    break;
            }

            return scanAreaTxt;
        }



        /// <summary>
        /// Area types not handled in the switch, and a computer list with no names, return an empty
        /// string.
        /// </summary>
        private string GetAreaDefinitionAsText(Scan.AreaDefinition def, ESECCrmi.ModuleStrings moduleStrings)
        {
            string shortText = "";

            switch (def.type)
            {
                case Scan.AreaType.at_dialog:
                    shortText = moduleStrings.GetString("IDS_EntireNetwork");
                    break;
                case Scan.AreaType.at_current_domain:
                    shortText = moduleStrings.GetString("IDS_CurrentDomain");
                    break;
                case Scan.AreaType.at_domain:
                    shortText = moduleStrings.GetString("IDS_Domain") + " " + def.param;
                    break;

                case Scan.AreaType.at_ip_range:
                    shortText = moduleStrings.GetString("IDS_IPRange") + " " + def.param;
                    break;

                case Scan.AreaType.at_computers_list:
                    // Example: "a,b,,c,d" splits to a, b, c, d (empty entries dropped) and gives
                    // "Computers list a, b, c ...", so at most three names are shown.
                    string[] computers = def.param.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (computers.Length > 0)
                    {
                        shortText = moduleStrings.GetString("IDS_ComputersList") + " " + computers[0];
                        if (computers.Length > 1)
                            shortText += (", " + computers[1]);
                        if (computers.Length > 2)
                            shortText += (", " + computers[2]);
                        if (computers.Length > 3)
                            shortText += " ...";
                    }
                    break;
            }

            return shortText;
        }

        /// <summary>
        /// Show credentials options.
        /// </summary>
        private void linkCredentials_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ShowOptionsTab(1);
        }

        /// <summary>
        /// Show Scan Ports options.
        /// </summary>
        private void linkScanPorts_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ShowOptionsTab(3);
        }

        private void linkDevices_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ShowOptionsTab(2);
        }

        public void linkArea_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
                ShowOptionsTab(0);
        }

        /// <summary>
        /// Tab indexes used by the handlers: 0 area, 1 credentials, 2 devices, 3 ports.
        /// </summary>
        private void ShowOptionsTab(int index)
        {
            if (detailsDialog == null)
            {
                detailsDialog = new ScanDetailsProperties(scanSettings);
            }

            detailsDialog.SelectedTab = index;

            // The panel's parent is the modal owner; the summary below is rebuilt whatever the
            // dialog's result.
            detailsDialog.ShowDialog(this.Parent);

            this.ReloadActionsPreview();

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColumnActionsPanel));
            this.labelCredentials = new System.Windows.Forms.Label();
            this.labelScanPorts = new System.Windows.Forms.Label();
            this.labelScanDevices = new System.Windows.Forms.Label();
            this.linkCredentials = new System.Windows.Forms.LinkLabel();
            this.linkScanPorts = new System.Windows.Forms.LinkLabel();
            this.linkDevices = new System.Windows.Forms.LinkLabel();
            this.labelScanArea = new System.Windows.Forms.Label();
            this.linkArea = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // labelCredentials
            // 
            resources.ApplyResources(this.labelCredentials, "labelCredentials");
            this.labelCredentials.Name = "labelCredentials";
            // 
            // labelScanPorts
            // 
            resources.ApplyResources(this.labelScanPorts, "labelScanPorts");
            this.labelScanPorts.Name = "labelScanPorts";
            // 
            // labelScanDevices
            // 
            resources.ApplyResources(this.labelScanDevices, "labelScanDevices");
            this.labelScanDevices.Name = "labelScanDevices";
            // 
            // linkCredentials
            // 
            resources.ApplyResources(this.linkCredentials, "linkCredentials");
            this.linkCredentials.AutoEllipsis = true;
            this.linkCredentials.LinkColor = System.Drawing.Color.RoyalBlue;
            this.linkCredentials.Name = "linkCredentials";
            this.linkCredentials.TabStop = true;
            this.linkCredentials.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkCredentials_LinkClicked);
            // 
            // linkScanPorts
            // 
            resources.ApplyResources(this.linkScanPorts, "linkScanPorts");
            this.linkScanPorts.AutoEllipsis = true;
            this.linkScanPorts.LinkColor = System.Drawing.Color.RoyalBlue;
            this.linkScanPorts.Name = "linkScanPorts";
            this.linkScanPorts.TabStop = true;
            this.linkScanPorts.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkScanPorts_LinkClicked);
            // 
            // linkDevices
            // 
            resources.ApplyResources(this.linkDevices, "linkDevices");
            this.linkDevices.AutoEllipsis = true;
            this.linkDevices.LinkColor = System.Drawing.Color.RoyalBlue;
            this.linkDevices.Name = "linkDevices";
            this.linkDevices.TabStop = true;
            this.linkDevices.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkDevices_LinkClicked);
            // 
            // labelScanArea
            // 
            resources.ApplyResources(this.labelScanArea, "labelScanArea");
            this.labelScanArea.Name = "labelScanArea";
            // 
            // linkArea
            // 
            resources.ApplyResources(this.linkArea, "linkArea");
            this.linkArea.AutoEllipsis = true;
            this.linkArea.LinkColor = System.Drawing.Color.RoyalBlue;
            this.linkArea.Name = "linkArea";
            this.linkArea.TabStop = true;
            this.linkArea.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkArea_LinkClicked);
            // 
            // ColumnActionsPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.linkArea);
            this.Controls.Add(this.labelScanArea);
            this.Controls.Add(this.linkDevices);
            this.Controls.Add(this.linkScanPorts);
            this.Controls.Add(this.linkCredentials);
            this.Controls.Add(this.labelScanDevices);
            this.Controls.Add(this.labelScanPorts);
            this.Controls.Add(this.labelCredentials);
            this.Name = "ColumnActionsPanel";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region User name read

        /// <summary>
        /// Values are converted to int before being passed to GetUserNameEx.
        /// </summary>
        private enum EXTENDED_NAME_FORMAT
        {
            NameUnknown = 0x0000,
            NameFullyQualifiedDN = 0x0001,
            NameSamCompatible = 0x0002,
            NameDisplay = 0x0003,
            NameUniqueId = 0x0006,
            NameCanonical = 0x0007,
            NameUserPrincipal = 0x0008,
            NameCanonicalEx = 0x0009,
            NameServicePrincipal = 0x000A,
            NameDnsDomain = 0x000C
        }

        /// <summary>
        /// Returns nonzero on success; userNameSize passes the buffer size in characters and
        /// receives the written length.
        /// </summary>
        [DllImport("secur32.dll", EntryPoint = "GetUserNameEx", CharSet = CharSet.Auto)]
        static extern public int GetUserNameEx(int nameFormat, StringBuilder userName, ref uint userNameSize);

        #endregion
    }
}
