/*
 * Shows the status and risk factors of one selected computer in a dashboard panel, and turns each
 * shown risk factor into a link that asks another page to change that computer's settings.
 * LoadData stores the computer, writes the header text and calls RefreshUI, which picks the
 * visible risk rows. When the local model says the computer is unprotected, RefreshUI also checks
 * a CRMI computer list. The link handlers send requests through Framework, choosing which
 * identifier to send by testing the computers field. The CRMI list and its lock are kept as
 * framework shared objects, so every user of those keys gets the same instances.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using LandetroAppFramework;
using ESECCrmi;

namespace StatusRiskAssessment.Panels
{
    public class SelectedComputerStatusPanel : LandetroAppFramework.UI.DashboardPanel
    {
        /// <summary>
        /// Computer being shown. Null hides pnlClient and makes every link handler do nothing.
        /// </summary>
        StatusRiskAssessment.Models.Computer computer;
        /// <summary>
        /// Assigned in the same LoadData call as computer, so it exists whenever computer is
        /// non-null. The link handlers use it only to test which identifier of the computer it
        /// knows.
        /// </summary>
        ESECCrmi.Computers computers;

        /// <summary>
        /// Host that sends requests and holds shared objects. The link handlers do nothing while it
        /// is null, but RefreshUI reads shared objects through it without a check.
        /// </summary>
        public LandetroAppFramework.IFramework Framework { get; set; }
        /// <summary>
        /// Passed as the first argument of every request the link handlers send.
        /// </summary>
        public string ParentPageId { get; set; }

        public SelectedComputerStatusPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// RefreshUI runs before computers is replaced, which is fine because RefreshUI reads only
        /// the shared CRMI list, not that field.
        /// </summary>
        public void LoadData(StatusRiskAssessment.Models.Computer computer)
        {
            this.computer = computer;

            //Toggle visibility of all panels and controls
            this.pnlClient.Visible = (computer != null);

            if (computer != null)
            {
                this.lblComputerNameAndStatus.Text = GetComputerNameAndStatusText(computer);
                RefreshUI();
            }

            // A new list is made on every load, even when computer is null.
            computers = new Computers();
        }

        /// <summary>
        /// Example: the computer is scanned and IsProtected is true, but IsLastVersionAgent is
        /// false. The local check fails, so CRMI is asked. If CRMI holds a record with a
        /// PolicyGuid, tlpNotProtected is hidden and each policy row shows according to its own
        /// flag.
        /// </summary>
        public void RefreshUI()
        {
            //Toggle visibility of all panels and controls
            this.pnlClient.Visible = (computer != null);

            if (computer != null)
            {
                // The local model counts as protected only when the agent is also the latest
                // version.
                bool isProtectedByEsec = computer.IsProtected && computer.IsLastVersionAgent;

                // Unscanned computers skip the lookup, since every row condition below needs
                // IsScanned anyway.
                if (computer.IsScanned && !isProtectedByEsec)
                {
                    ESECCrmi.Computers crmiComputers = GetCrmiComputers(GetCrmiComputersLock());
                    // Only Name is tried here, while the link handlers fall back to
                    // RealComputerName and RealComputerIp.
                    crmiComputers.Begin();
                    ESECCrmi.Computer crmiComputer = crmiComputers.GetComputerByName(computer.Name);
                    crmiComputers.Cancel();

                    // Any non-empty PolicyGuid counts as protected. A missing record or an empty
                    // guid leaves the computer unprotected.
                    isProtectedByEsec = (crmiComputer != null && !string.IsNullOrEmpty(crmiComputer.PolicyGuid));
                }

                lblRiskFactorsPrompt.Visible = computer.IsScanned;

                // The not-protected row needs !isProtectedByEsec and the four policy rows need
                // isProtectedByEsec, so they never show together. Several policy rows can show at
                // once.
                tlpNotProtected.Visible = (computer.IsScanned && !isProtectedByEsec);
                tlpContentTypeCheckingDisabled.Visible = (computer.IsScanned && isProtectedByEsec && !computer.IsContentCheckingEnabled);
                tlpControlDeviceCategories.Visible = (computer.IsScanned && isProtectedByEsec && (computer.HasHighRiskDevices || computer.HasMediumRiskDevices || computer.HasLowRiskDevices));
                tlpEncryptionDisabled.Visible = (computer.IsScanned && isProtectedByEsec && !computer.IsEncryptionEnabled);
                tlpFileTypeCheckingDisabled.Visible = (computer.IsScanned && isProtectedByEsec && !computer.IsFileTypeCheckingEnabled);
            }
        }

        /// <summary>
        /// Tries Name, then RealComputerName, then RealComputerIp against computers, and sends the
        /// first one that exists inside a one-item list. If none exists, no request is sent.
        /// </summary>
        private void llContentCheckingDisabled_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (computer != null && Framework != null)
            {
                if (computers.ComputerNameExists(computer.Name))
                    Framework.SendRequest(
                        ParentPageId, "idPolicies", "SetContentChecking", false, true,
                        new object[]{ new List<string>{ computer.Name } }
                        );
                else if (computers.ComputerNameExists(computer.RealComputerName))
                    Framework.SendRequest(
                        ParentPageId, "idPolicies", "SetContentChecking", false, true,
                        new object[]{ new List<string>{ computer.RealComputerName }
                        });
                else if (computers.ComputerNameExists(computer.RealComputerIp))
                    Framework.SendRequest(
                        ParentPageId, "idPolicies", "SetContentChecking", false, true,
                        new object[]{ new List<string>{ computer.RealComputerIp } }
                        );
            }
        }

        /// <summary>
        /// Sends the identifier and the three risk flags as two separate arguments, with the flags
        /// in the order high, medium, low. Example: a computer with only medium-risk devices sends
        /// [false, true, false]. The identifier is chosen with the same fallback order as the other
        /// handlers.
        /// </summary>
        private void llControlDeviceCategories_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (computer != null && Framework != null)
            {
                List<bool> riskLevels = new List<bool>
                {
                    computer.HasHighRiskDevices, 
                    computer.HasMediumRiskDevices, 
                    computer.HasLowRiskDevices
                };

                if (computers.ComputerNameExists(computer.Name))
                    Framework.SendRequest(
                        ParentPageId, "idPolicies", 
                        "ControlDeviceCategories", false, true,
                        new object[]{ computer.Name, riskLevels }
                        );
                else if (computers.ComputerNameExists(computer.RealComputerName))
                    Framework.SendRequest(
                        ParentPageId, "idPolicies", 
                        "ControlDeviceCategories", false, true,
                        new object[]{ computer.RealComputerName, riskLevels }
                        );
                else if (computers.ComputerNameExists(computer.RealComputerIp))
                    Framework.SendRequest(
                        ParentPageId, "idPolicies", 
                        "ControlDeviceCategories", false, true,
                        new object[]{ computer.RealComputerIp, riskLevels }
                        );
            }
        }

        /// <summary>
        /// Same identifier fallback as the content-checking handler, but the request is
        /// SetEncryption.
        /// </summary>
        private void llEncryptionDisabled_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (computer != null && Framework != null)
            {
                if (computers.ComputerNameExists(computer.Name))
                    Framework.SendRequest(
                        ParentPageId, "idPolicies",
                        "SetEncryption", false, true,
                        new object[]{ new List<string>{ computer.Name } }
                        );
                else if (computers.ComputerNameExists(computer.RealComputerName))
                    Framework.SendRequest(
                        ParentPageId, "idPolicies",
                        "SetEncryption", false, true,
                        new object[]{ new List<string>{ computer.RealComputerName } }
                        );
                else if (computers.ComputerNameExists(computer.RealComputerIp))
                    Framework.SendRequest(
                        ParentPageId, "idPolicies",
                        "SetEncryption", false, true,
                        new object[]{ new List<string>{ computer.RealComputerIp } }
                        );
            }
        }

        /// <summary>
        /// Same identifier fallback as the content-checking handler, but the request is
        /// SetFileTypes.
        /// </summary>
        private void llFileTypeCheckingChecking_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (computer != null && Framework != null)
            {
                if (computers.ComputerNameExists(computer.Name))
                    Framework.SendRequest(
                        ParentPageId, "idPolicies", "SetFileTypes", false, true,
                        new object[]{ new List<string>{ computer.Name } }
                        );
                else if (computers.ComputerNameExists(computer.RealComputerName))
                    Framework.SendRequest(
                        ParentPageId, "idPolicies", "SetFileTypes", false, true,
                        new object[]{ new List<string>{ computer.RealComputerName } }
                        );
                else if (computers.ComputerNameExists(computer.RealComputerIp))
                    Framework.SendRequest(
                        ParentPageId, "idPolicies", "SetFileTypes", false, true,
                        new object[]{ new List<string>{ computer.RealComputerIp } }
                        );
            }
        }

        /// <summary>
        /// Goes to "idComputers" instead of "idPolicies" and always sends Name, without testing
        /// computers first.
        /// </summary>
        private void llProtectComputer_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (computer != null && Framework != null)
            {
                Framework.SendRequest(
                    ParentPageId, "idComputers", 
                    "AddComputerWithoutDeployment", false, true,
                    new object[]{ new List<string>{ computer.Name } }
                    );
            }
        }

        /// <summary>
        /// The rating is High above 6, Medium above 3 up to 6, Low above 0 up to 3, and NA
        /// otherwise. Example: RiskLevel 5 gives Medium. The status is Offline when unscanned,
        /// regardless of protection. When scanned, it uses only the local IsProtected and
        /// IsLastVersionAgent flags, so the header can read Unprotected while RefreshUI treats the
        /// computer as protected through CRMI.
        /// </summary>
        private string GetComputerNameAndStatusText(StatusRiskAssessment.Models.Computer computer)
        {
            string rating = computer.RiskLevel > 6 ? Properties.Resources.High :
                            computer.RiskLevel > 3 ? Properties.Resources.Medium :
                            computer.RiskLevel > 0 ? Properties.Resources.Low :
                            Properties.Resources.NA;

            return string.Format("{0}: {1}, {2} {3}",
                computer.Name,
                computer.IsScanned ? 
                    (computer.IsProtected && computer.IsLastVersionAgent ? 
                        Properties.Resources.Protected : Properties.Resources.Unprotected) : Properties.Resources.Offline,
                Properties.Resources.RiskLevel,
                rating
                );
        }

        #region CRMI methods
        /// <summary>
        /// Returns the object stored under "CrmiComputersLock", creating and storing a new one when
        /// none is present yet.
        /// </summary>
        object GetCrmiComputersLock()
        {
            object crmiComputersLock = Framework.GetSharedObject("CrmiComputersLock");
            if (crmiComputersLock == null)
            {
                crmiComputersLock = new object();
                Framework.SetSharedObject("CrmiComputersLock", crmiComputersLock);
            }

            return crmiComputersLock;
        }
        /// <summary>
        /// Reading and, if needed, creating the shared list both happen inside the lock, so two
        /// callers holding the same lock object cannot each create and store their own list.
        /// </summary>
        ESECCrmi.Computers GetCrmiComputers(object crmiComputersLock)
        {
            ESECCrmi.Computers crmiComputers = null;
            lock (crmiComputersLock)
            {
                crmiComputers = (ESECCrmi.Computers)Framework.GetSharedObject("CrmiComputers");
                if (crmiComputers == null)
                {
                    crmiComputers = new ESECCrmi.Computers("Computers.ComputersPlugin.GetCrmiComputers");
                    Framework.SetSharedObject("CrmiComputers", crmiComputers);
                }
            }

            return crmiComputers;
        }
        #endregion

        #region INITIALIZE COMPONENT 
        /// <summary>
        /// Owned components are released only on an explicit dispose, not from a finalizer. The
        /// base panel is then disposed either way.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.LinkLabel llProtectComputer;
        private System.Windows.Forms.Label lblNotProtectedByEsec;
        private System.Windows.Forms.Label lblRiskFactorsPrompt;
        private System.Windows.Forms.Label lblComputerNameAndStatus;
        private System.Windows.Forms.Panel pnlRiskFactors;
        private System.Windows.Forms.TableLayoutPanel tlpContentTypeCheckingDisabled;
        private System.Windows.Forms.LinkLabel llContentCheckingDisabled;
        private System.Windows.Forms.Label lblContentCheckingDisabled;
        private System.Windows.Forms.TableLayoutPanel tlpFileTypeCheckingDisabled;
        private System.Windows.Forms.LinkLabel llFileTypeCheckingChecking;
        private System.Windows.Forms.Label lblFileTypeCheckingDisabledPrompt;
        private System.Windows.Forms.TableLayoutPanel tlpEncryptionDisabled;
        private System.Windows.Forms.LinkLabel llEncryptionDisabled;
        private System.Windows.Forms.Label lblEncryptionDisabledPrompt;
        private System.Windows.Forms.TableLayoutPanel tlpControlDeviceCategories;
        private System.Windows.Forms.LinkLabel llControlDeviceCategories;
        private System.Windows.Forms.Label lblThreatDevicesPrompt;
        private System.Windows.Forms.TableLayoutPanel tlpNotProtected;
        /// <summary>
        /// Created without a container, so components does not track it.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip;

        /// <summary>
        /// pnlClient comes from the base DashboardPanel; this method adds the header label, the
        /// prompt and the risk-row panel to it. Each risk row is a TableLayoutPanel with its label
        /// in column 0 and its link in column 1. Layout, text and tooltips come from the resources.
        /// Layout is suspended while controls are added and resumed in the same order at the end.
        /// Each link's click handler is attached here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectedComputerStatusPanel));
            this.lblNotProtectedByEsec = new System.Windows.Forms.Label();
            this.llProtectComputer = new System.Windows.Forms.LinkLabel();
            this.lblComputerNameAndStatus = new System.Windows.Forms.Label();
            this.lblRiskFactorsPrompt = new System.Windows.Forms.Label();
            this.pnlRiskFactors = new System.Windows.Forms.Panel();
            this.tlpContentTypeCheckingDisabled = new System.Windows.Forms.TableLayoutPanel();
            this.llContentCheckingDisabled = new System.Windows.Forms.LinkLabel();
            this.lblContentCheckingDisabled = new System.Windows.Forms.Label();
            this.tlpFileTypeCheckingDisabled = new System.Windows.Forms.TableLayoutPanel();
            this.llFileTypeCheckingChecking = new System.Windows.Forms.LinkLabel();
            this.lblFileTypeCheckingDisabledPrompt = new System.Windows.Forms.Label();
            this.tlpEncryptionDisabled = new System.Windows.Forms.TableLayoutPanel();
            this.llEncryptionDisabled = new System.Windows.Forms.LinkLabel();
            this.lblEncryptionDisabledPrompt = new System.Windows.Forms.Label();
            this.tlpControlDeviceCategories = new System.Windows.Forms.TableLayoutPanel();
            this.llControlDeviceCategories = new System.Windows.Forms.LinkLabel();
            this.lblThreatDevicesPrompt = new System.Windows.Forms.Label();
            this.tlpNotProtected = new System.Windows.Forms.TableLayoutPanel();
            this.toolTip = new System.Windows.Forms.ToolTip();
            this.pnlClient.SuspendLayout();
            this.pnlRiskFactors.SuspendLayout();
            this.tlpContentTypeCheckingDisabled.SuspendLayout();
            this.tlpFileTypeCheckingDisabled.SuspendLayout();
            this.tlpEncryptionDisabled.SuspendLayout();
            this.tlpControlDeviceCategories.SuspendLayout();
            this.tlpNotProtected.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlClient
            // 
            resources.ApplyResources(this.pnlClient, "pnlClient");
            this.pnlClient.Controls.Add(this.pnlRiskFactors);
            this.pnlClient.Controls.Add(this.lblRiskFactorsPrompt);
            this.pnlClient.Controls.Add(this.lblComputerNameAndStatus);
            this.toolTip.SetToolTip(this.pnlClient, resources.GetString("pnlClient.ToolTip"));
            // 
            // lblNotProtectedByEsec
            // 
            resources.ApplyResources(this.lblNotProtectedByEsec, "lblNotProtectedByEsec");
            this.lblNotProtectedByEsec.Name = "lblNotProtectedByEsec";
            this.toolTip.SetToolTip(this.lblNotProtectedByEsec, resources.GetString("lblNotProtectedByEsec.ToolTip"));
            // 
            // llProtectComputer
            // 
            resources.ApplyResources(this.llProtectComputer, "llProtectComputer");
            this.llProtectComputer.LinkColor = System.Drawing.Color.RoyalBlue;
            this.llProtectComputer.Name = "llProtectComputer";
            this.llProtectComputer.TabStop = true;
            this.toolTip.SetToolTip(this.llProtectComputer, resources.GetString("llProtectComputer.ToolTip"));
            this.llProtectComputer.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llProtectComputer_LinkClicked);
            // 
            // lblComputerNameAndStatus
            // 
            resources.ApplyResources(this.lblComputerNameAndStatus, "lblComputerNameAndStatus");
            this.lblComputerNameAndStatus.Name = "lblComputerNameAndStatus";
            this.toolTip.SetToolTip(this.lblComputerNameAndStatus, resources.GetString("lblComputerNameAndStatus.ToolTip"));
            // 
            // lblRiskFactorsPrompt
            // 
            resources.ApplyResources(this.lblRiskFactorsPrompt, "lblRiskFactorsPrompt");
            this.lblRiskFactorsPrompt.Name = "lblRiskFactorsPrompt";
            this.toolTip.SetToolTip(this.lblRiskFactorsPrompt, resources.GetString("lblRiskFactorsPrompt.ToolTip"));
            // 
            // pnlRiskFactors
            // 
            resources.ApplyResources(this.pnlRiskFactors, "pnlRiskFactors");
            this.pnlRiskFactors.Controls.Add(this.tlpContentTypeCheckingDisabled);
            this.pnlRiskFactors.Controls.Add(this.tlpFileTypeCheckingDisabled);
            this.pnlRiskFactors.Controls.Add(this.tlpEncryptionDisabled);
            this.pnlRiskFactors.Controls.Add(this.tlpControlDeviceCategories);
            this.pnlRiskFactors.Controls.Add(this.tlpNotProtected);
            this.pnlRiskFactors.Name = "pnlRiskFactors";
            this.toolTip.SetToolTip(this.pnlRiskFactors, resources.GetString("pnlRiskFactors.ToolTip"));
            // 
            // tlpContentTypeCheckingDisabled
            // 
            resources.ApplyResources(this.tlpContentTypeCheckingDisabled, "tlpContentTypeCheckingDisabled");
            this.tlpContentTypeCheckingDisabled.Controls.Add(this.llContentCheckingDisabled, 1, 0);
            this.tlpContentTypeCheckingDisabled.Controls.Add(this.lblContentCheckingDisabled, 0, 0);
            this.tlpContentTypeCheckingDisabled.Name = "tlpContentTypeCheckingDisabled";
            this.toolTip.SetToolTip(this.tlpContentTypeCheckingDisabled, resources.GetString("tlpContentTypeCheckingDisabled.ToolTip"));
            // 
            // llContentCheckingDisabled
            // 
            resources.ApplyResources(this.llContentCheckingDisabled, "llContentCheckingDisabled");
            this.llContentCheckingDisabled.LinkColor = System.Drawing.Color.RoyalBlue;
            this.llContentCheckingDisabled.Name = "llContentCheckingDisabled";
            this.llContentCheckingDisabled.TabStop = true;
            this.toolTip.SetToolTip(this.llContentCheckingDisabled, resources.GetString("llContentCheckingDisabled.ToolTip"));
            this.llContentCheckingDisabled.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llContentCheckingDisabled_LinkClicked);
            // 
            // lblContentCheckingDisabled
            // 
            resources.ApplyResources(this.lblContentCheckingDisabled, "lblContentCheckingDisabled");
            this.lblContentCheckingDisabled.Name = "lblContentCheckingDisabled";
            this.toolTip.SetToolTip(this.lblContentCheckingDisabled, resources.GetString("lblContentCheckingDisabled.ToolTip"));
            // 
            // tlpFileTypeCheckingDisabled
            // 
            resources.ApplyResources(this.tlpFileTypeCheckingDisabled, "tlpFileTypeCheckingDisabled");
            this.tlpFileTypeCheckingDisabled.Controls.Add(this.llFileTypeCheckingChecking, 1, 0);
            this.tlpFileTypeCheckingDisabled.Controls.Add(this.lblFileTypeCheckingDisabledPrompt, 0, 0);
            this.tlpFileTypeCheckingDisabled.Name = "tlpFileTypeCheckingDisabled";
            this.toolTip.SetToolTip(this.tlpFileTypeCheckingDisabled, resources.GetString("tlpFileTypeCheckingDisabled.ToolTip"));
            // 
            // llFileTypeCheckingChecking
            // 
            resources.ApplyResources(this.llFileTypeCheckingChecking, "llFileTypeCheckingChecking");
            this.llFileTypeCheckingChecking.LinkColor = System.Drawing.Color.RoyalBlue;
            this.llFileTypeCheckingChecking.Name = "llFileTypeCheckingChecking";
            this.llFileTypeCheckingChecking.TabStop = true;
            this.toolTip.SetToolTip(this.llFileTypeCheckingChecking, resources.GetString("llFileTypeCheckingChecking.ToolTip"));
            this.llFileTypeCheckingChecking.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llFileTypeCheckingChecking_LinkClicked);
            // 
            // lblFileTypeCheckingDisabledPrompt
            // 
            resources.ApplyResources(this.lblFileTypeCheckingDisabledPrompt, "lblFileTypeCheckingDisabledPrompt");
            this.lblFileTypeCheckingDisabledPrompt.Name = "lblFileTypeCheckingDisabledPrompt";
            this.toolTip.SetToolTip(this.lblFileTypeCheckingDisabledPrompt, resources.GetString("lblFileTypeCheckingDisabledPrompt.ToolTip"));
            // 
            // tlpEncryptionDisabled
            // 
            resources.ApplyResources(this.tlpEncryptionDisabled, "tlpEncryptionDisabled");
            this.tlpEncryptionDisabled.Controls.Add(this.llEncryptionDisabled, 1, 0);
            this.tlpEncryptionDisabled.Controls.Add(this.lblEncryptionDisabledPrompt, 0, 0);
            this.tlpEncryptionDisabled.Name = "tlpEncryptionDisabled";
            this.toolTip.SetToolTip(this.tlpEncryptionDisabled, resources.GetString("tlpEncryptionDisabled.ToolTip"));
            // 
            // llEncryptionDisabled
            // 
            resources.ApplyResources(this.llEncryptionDisabled, "llEncryptionDisabled");
            this.llEncryptionDisabled.LinkColor = System.Drawing.Color.RoyalBlue;
            this.llEncryptionDisabled.Name = "llEncryptionDisabled";
            this.llEncryptionDisabled.TabStop = true;
            this.toolTip.SetToolTip(this.llEncryptionDisabled, resources.GetString("llEncryptionDisabled.ToolTip"));
            this.llEncryptionDisabled.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llEncryptionDisabled_LinkClicked);
            // 
            // lblEncryptionDisabledPrompt
            // 
            resources.ApplyResources(this.lblEncryptionDisabledPrompt, "lblEncryptionDisabledPrompt");
            this.lblEncryptionDisabledPrompt.Name = "lblEncryptionDisabledPrompt";
            this.toolTip.SetToolTip(this.lblEncryptionDisabledPrompt, resources.GetString("lblEncryptionDisabledPrompt.ToolTip"));
            // 
            // tlpControlDeviceCategories
            // 
            resources.ApplyResources(this.tlpControlDeviceCategories, "tlpControlDeviceCategories");
            this.tlpControlDeviceCategories.Controls.Add(this.llControlDeviceCategories, 1, 0);
            this.tlpControlDeviceCategories.Controls.Add(this.lblThreatDevicesPrompt, 0, 0);
            this.tlpControlDeviceCategories.Name = "tlpControlDeviceCategories";
            this.toolTip.SetToolTip(this.tlpControlDeviceCategories, resources.GetString("tlpControlDeviceCategories.ToolTip"));
            // 
            // llControlDeviceCategories
            // 
            resources.ApplyResources(this.llControlDeviceCategories, "llControlDeviceCategories");
            this.llControlDeviceCategories.LinkColor = System.Drawing.Color.RoyalBlue;
            this.llControlDeviceCategories.Name = "llControlDeviceCategories";
            this.llControlDeviceCategories.TabStop = true;
            this.toolTip.SetToolTip(this.llControlDeviceCategories, resources.GetString("llControlDeviceCategories.ToolTip"));
            this.llControlDeviceCategories.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llControlDeviceCategories_LinkClicked);
            // 
            // lblThreatDevicesPrompt
            // 
            resources.ApplyResources(this.lblThreatDevicesPrompt, "lblThreatDevicesPrompt");
            this.lblThreatDevicesPrompt.Name = "lblThreatDevicesPrompt";
            this.toolTip.SetToolTip(this.lblThreatDevicesPrompt, resources.GetString("lblThreatDevicesPrompt.ToolTip"));
            // 
            // tlpNotProtected
            // 
            resources.ApplyResources(this.tlpNotProtected, "tlpNotProtected");
            this.tlpNotProtected.Controls.Add(this.llProtectComputer, 1, 0);
            this.tlpNotProtected.Controls.Add(this.lblNotProtectedByEsec, 0, 0);
            this.tlpNotProtected.Name = "tlpNotProtected";
            this.toolTip.SetToolTip(this.tlpNotProtected, resources.GetString("tlpNotProtected.ToolTip"));
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SelectedComputerStatusPanel";
            this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.pnlClient.ResumeLayout(false);
            this.pnlClient.PerformLayout();
            this.pnlRiskFactors.ResumeLayout(false);
            this.tlpContentTypeCheckingDisabled.ResumeLayout(false);
            this.tlpFileTypeCheckingDisabled.ResumeLayout(false);
            this.tlpEncryptionDisabled.ResumeLayout(false);
            this.tlpControlDeviceCategories.ResumeLayout(false);
            this.tlpNotProtected.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
