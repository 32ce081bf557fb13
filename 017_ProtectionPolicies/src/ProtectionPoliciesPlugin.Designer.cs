namespace ProtectionPolicies
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	using LandetroAppFramework;
	using LandetroAppFramework.UI;
	using LandetroAppFramework.UI_Controls;

	using Divelements.SandGrid;
	using Divelements.SandGrid.Rendering;
	using System.Collections.Generic;

	public partial class ProtectionPoliciesPlugin : PageControl 
	{
		/// <summary>
		/// Layout stays suspended until the end; each SetChildIndex(…, 0) moves that control ahead
		/// of those set before it, which fixes the docking order.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProtectionPolicies.ProtectionPoliciesPlugin));
            this.globalImages = new System.Windows.Forms.ImageList(this.components);
            this.policiesTreeMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.createNewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setAsDefaultPolicyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.securityToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setPermissionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.devicesBlacklistToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.devicesWhitelistToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.powerUsersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.encryptionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileTypeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contentAwarenessToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileOptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loggingAndAlertingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setLoggingOptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alertingSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.temporaryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.grantTemporaryAccessToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.commonTasksNavigationPanel = new LandetroAppFramework.UI.ActionsNavigationPanel();
            this.policyCreateNewPolicy = new LandetroAppFramework.UI.ActionLinkLabel();
            this.policySetDefaultPolicy = new LandetroAppFramework.UI.ActionLinkLabel();
            this.securityAddNewPermission = new LandetroAppFramework.UI.ActionLinkLabel();
            this.securityAddUsersGroups = new LandetroAppFramework.UI.ActionLinkLabel();
            this.securityLinkLabel2 = new LandetroAppFramework.UI.ActionLinkLabel();
            this.securityControlledDevices = new LandetroAppFramework.UI.ActionLinkLabel();
            this.securityControlledPorts = new LandetroAppFramework.UI.ActionLinkLabel();
            this.securitySwitchViews = new LandetroAppFramework.UI.ActionLinkLabel();
            this.helpNavigationPanel = new LandetroAppFramework.UI_Controls.ActionsNavigationPanelEx();
            this.actionHelp = new LandetroAppFramework.UI.ActionLinkLabel();
            this.actionsNavigationPanel = new LandetroAppFramework.UI.ActionsNavigationPanel();
            this.actionSecurityUnifiedDelete = new LandetroAppFramework.UI.ActionLinkLabel();
            this.actionSecurityIncreasePriority = new LandetroAppFramework.UI.ActionLinkLabel();
            this.actionSecurityDecreasePriority = new LandetroAppFramework.UI.ActionLinkLabel();
            this.actionSecurityProperty = new LandetroAppFramework.UI.ActionLinkLabel();
            this.usersIcon = new System.Windows.Forms.ImageList(this.components);
            this.devicesIcons = new System.Windows.Forms.ImageList(this.components);
            this.checksIcons = new System.Windows.Forms.ImageList(this.components);
            this.portsIcons = new System.Windows.Forms.ImageList(this.components);
            this.securityMenuGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addNewPermissionToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.ExpandAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ColapseAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.fullAccessToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.readToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.noAccessToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteSelectedPermissionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PrioritySeparator = new System.Windows.Forms.ToolStripSeparator();
            this.increasePriorityToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.decreasePriorityToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.securityTreeMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addNewPermissionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.expandAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.colapseAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.securityFirstLevelMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addNewPermissionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.ExpandAllMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.ColapseAllMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.deletePermissionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.propertiesToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.securityPowerUserMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.panelBand = new System.Windows.Forms.Panel();
            this.labelLine = new System.Windows.Forms.Label();
            this.labelBand = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.deploymentMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deployAgentsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.scheduleDeploymentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.usersGrid = new Divelements.SandGrid.SandGrid();
            this.usersGridUser = new Divelements.SandGrid.GridColumn();
            this.usersGridPriority = new Divelements.SandGrid.GridColumn();
            this.usersGridRead = new Divelements.SandGrid.GridColumn();
            this.usersGridWrite = new Divelements.SandGrid.GridColumn();
            this.usersGridStatus = new Divelements.SandGrid.GridColumn();
            this.devicesGrid = new Divelements.SandGrid.SandGrid();
            this.gridColumn4 = new Divelements.SandGrid.GridColumn();
            this.gridColumn6 = new Divelements.SandGrid.GridColumn();
            this.gridColumn7 = new Divelements.SandGrid.GridColumn();
            this.gridColumn8 = new Divelements.SandGrid.GridColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pageHeader2 = new LandetroAppFramework.UI.PageHeader();
            this.deploymentTaskPad = new LandetroAppFramework.UI.TaskPadItemEx();
            this.pnPolicies = new System.Windows.Forms.Panel();
            this.policyHeader = new LandetroAppFramework.UI.TaskPadHeader();
            this.pnSecurity = new System.Windows.Forms.Panel();
            this.lblNoPermissions = new System.Windows.Forms.Label();
            this.toolTipHelp = new System.Windows.Forms.ToolTip(this.components);
            this.overlappedControl1 = new CommonUtils.OverlappedControl();
            this.temporaryTaskPad = new LandetroAppFramework.UI.TaskPadItemEx();
            this.loggingTaskPad = new LandetroAppFramework.UI.TaskPadItemEx();
            this.fileControlTaskPad = new LandetroAppFramework.UI.TaskPadItemEx();
            this.securityTaskPad = new LandetroAppFramework.UI.TaskPadItemEx();
            this.navPnProtectionPolicies = new LandetroAppFramework.UI.TreeNavigationPanel();
            ((System.Windows.Forms.Control)(this.navigationControl)).SuspendLayout();
            this.panelPageContent.SuspendLayout();
            this.policiesTreeMenuStrip.SuspendLayout();
            this.securityMenuGrid.SuspendLayout();
            this.securityTreeMenu.SuspendLayout();
            this.securityFirstLevelMenu.SuspendLayout();
            this.securityPowerUserMenu.SuspendLayout();
            this.panelBand.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.deploymentMenu.SuspendLayout();
            ((System.Windows.Forms.Control)(this.overlappedControl1)).SuspendLayout();
            this.pnPolicies.SuspendLayout();
            this.pnSecurity.SuspendLayout();
            this.SuspendLayout();
            // 
            // navigationControl
            // 
            ((System.Windows.Forms.Control)(this.navigationControl)).Controls.Add(this.helpNavigationPanel);
            ((System.Windows.Forms.Control)(this.navigationControl)).Controls.Add(this.actionsNavigationPanel);
            ((System.Windows.Forms.Control)(this.navigationControl)).Controls.Add(this.commonTasksNavigationPanel);
            ((System.Windows.Forms.Control)(this.navigationControl)).Controls.Add(this.navPnProtectionPolicies);
            resources.ApplyResources(this.navigationControl, "navigationControl");
            ((System.Windows.Forms.Control)(this.navigationControl)).Controls.SetChildIndex(this.panelPlaceHolder, 0);
            ((System.Windows.Forms.Control)(this.navigationControl)).Controls.SetChildIndex(this.navPnProtectionPolicies, 0);
            ((System.Windows.Forms.Control)(this.navigationControl)).Controls.SetChildIndex(this.commonTasksNavigationPanel, 0);
            ((System.Windows.Forms.Control)(this.navigationControl)).Controls.SetChildIndex(this.actionsNavigationPanel, 0);
            ((System.Windows.Forms.Control)(this.navigationControl)).Controls.SetChildIndex(this.helpNavigationPanel, 0);
            // 
            // panelPageContent
            // 
            this.panelPageContent.Controls.Add(this.overlappedControl1);
            this.panelPageContent.Controls.Add(this.panelBand);
            resources.ApplyResources(this.panelPageContent, "panelPageContent");
            // 
            // panelPlaceHolder
            // 
            resources.ApplyResources(this.panelPlaceHolder, "panelPlaceHolder");
            // 
            // splitter
            // 
            resources.ApplyResources(this.splitter, "splitter");
            // 
            // globalImages
            // 
            this.globalImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("globalImages.ImageStream")));
            this.globalImages.TransparentColor = System.Drawing.Color.Transparent;
            this.globalImages.Images.SetKeyName(0, "certmgr_16x256.ico");
            this.globalImages.Images.SetKeyName(1, "netcenter_16x256.ico");
            this.globalImages.Images.SetKeyName(2, "group16x256.ico");
            this.globalImages.Images.SetKeyName(3, "gameux_16x256.ico");
            this.globalImages.Images.SetKeyName(4, "netcenter_6.ico");
            this.globalImages.Images.SetKeyName(5, "upArrow.ico");
            this.globalImages.Images.SetKeyName(6, "downArrow.ico");
            this.globalImages.Images.SetKeyName(7, "certmgr_6170.ico");
            // 
            // policiesTreeMenuStrip
            // 
            this.policiesTreeMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createNewToolStripMenuItem,
            this.setAsDefaultPolicyToolStripMenuItem,
            this.toolStripSeparator3,
            this.securityToolStripMenuItem,
            this.fileToolStripMenuItem,
            this.loggingAndAlertingToolStripMenuItem,
            this.temporaryToolStripMenuItem,
            this.toolStripSeparator4,
            this.renameToolStripMenuItem,
            this.deleteToolStripMenuItem});
            this.policiesTreeMenuStrip.Name = "contextMenuStrip1";
            resources.ApplyResources(this.policiesTreeMenuStrip, "policiesTreeMenuStrip");
            this.policiesTreeMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.policiesTreeMenuStrip_Opening);
            // 
            // createNewToolStripMenuItem
            // 
            this.createNewToolStripMenuItem.Name = "createNewToolStripMenuItem";
            resources.ApplyResources(this.createNewToolStripMenuItem, "createNewToolStripMenuItem");
            this.createNewToolStripMenuItem.Click += new System.EventHandler(this.createNewToolStripMenuItem_Click);
            // 
            // setAsDefaultPolicyToolStripMenuItem
            // 
            this.setAsDefaultPolicyToolStripMenuItem.Name = "setAsDefaultPolicyToolStripMenuItem";
            resources.ApplyResources(this.setAsDefaultPolicyToolStripMenuItem, "setAsDefaultPolicyToolStripMenuItem");
            this.setAsDefaultPolicyToolStripMenuItem.Click += new System.EventHandler(this.setAsDefaultPolicyToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // securityToolStripMenuItem
            // 
            this.securityToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.setPermissionsToolStripMenuItem,
            this.devicesBlacklistToolStripMenuItem,
            this.devicesWhitelistToolStripMenuItem,
            this.powerUsersToolStripMenuItem,
            this.encryptionToolStripMenuItem});
            this.securityToolStripMenuItem.Name = "securityToolStripMenuItem";
            resources.ApplyResources(this.securityToolStripMenuItem, "securityToolStripMenuItem");
            // 
            // setPermissionsToolStripMenuItem
            // 
            this.setPermissionsToolStripMenuItem.Name = "setPermissionsToolStripMenuItem";
            resources.ApplyResources(this.setPermissionsToolStripMenuItem, "setPermissionsToolStripMenuItem");
            this.setPermissionsToolStripMenuItem.Click += new System.EventHandler(this.setPermissionsToolStripMenuItem_Click);
            // 
            // devicesBlacklistToolStripMenuItem
            // 
            this.devicesBlacklistToolStripMenuItem.Name = "devicesBlacklistToolStripMenuItem";
            resources.ApplyResources(this.devicesBlacklistToolStripMenuItem, "devicesBlacklistToolStripMenuItem");
            this.devicesBlacklistToolStripMenuItem.Click += new System.EventHandler(this.devicesBlacklistToolStripMenuItem_Click);
            // 
            // devicesWhitelistToolStripMenuItem
            // 
            this.devicesWhitelistToolStripMenuItem.Name = "devicesWhitelistToolStripMenuItem";
            resources.ApplyResources(this.devicesWhitelistToolStripMenuItem, "devicesWhitelistToolStripMenuItem");
            this.devicesWhitelistToolStripMenuItem.Click += new System.EventHandler(this.devicesWhitelistToolStripMenuItem_Click);
            // 
            // powerUsersToolStripMenuItem
            // 
            this.powerUsersToolStripMenuItem.Name = "powerUsersToolStripMenuItem";
            resources.ApplyResources(this.powerUsersToolStripMenuItem, "powerUsersToolStripMenuItem");
            this.powerUsersToolStripMenuItem.Click += new System.EventHandler(this.powerUsersToolStripMenuItem_Click);
            // 
            // encryptionToolStripMenuItem
            // 
            this.encryptionToolStripMenuItem.Name = "encryptionToolStripMenuItem";
            resources.ApplyResources(this.encryptionToolStripMenuItem, "encryptionToolStripMenuItem");
            this.encryptionToolStripMenuItem.Click += new System.EventHandler(this.encryptionToolStripMenuItem_Click);
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileTypeToolStripMenuItem,
            this.contentAwarenessToolStripMenuItem,
            this.fileOptionsToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // fileTypeToolStripMenuItem
            // 
            this.fileTypeToolStripMenuItem.Name = "fileTypeToolStripMenuItem";
            resources.ApplyResources(this.fileTypeToolStripMenuItem, "fileTypeToolStripMenuItem");
            this.fileTypeToolStripMenuItem.Click += new System.EventHandler(this.fileTypeToolStripMenuItem_Click);
            // 
            // contentAwarenessToolStripMenuItem
            // 
            this.contentAwarenessToolStripMenuItem.Name = "contentAwarenessToolStripMenuItem";
            resources.ApplyResources(this.contentAwarenessToolStripMenuItem, "contentAwarenessToolStripMenuItem");
            this.contentAwarenessToolStripMenuItem.Click += new System.EventHandler(this.contentAwarenessToolStripMenuItem_Click);
            // 
            // fileOptionsToolStripMenuItem
            // 
            this.fileOptionsToolStripMenuItem.Name = "fileOptionsToolStripMenuItem";
            resources.ApplyResources(this.fileOptionsToolStripMenuItem, "fileOptionsToolStripMenuItem");
            this.fileOptionsToolStripMenuItem.Click += new System.EventHandler(this.fileOptionsToolStripMenuItem_Click);
            // 
            // loggingAndAlertingToolStripMenuItem
            // 
            this.loggingAndAlertingToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.setLoggingOptionsToolStripMenuItem,
            this.alertingSettingsToolStripMenuItem});
            this.loggingAndAlertingToolStripMenuItem.Name = "loggingAndAlertingToolStripMenuItem";
            resources.ApplyResources(this.loggingAndAlertingToolStripMenuItem, "loggingAndAlertingToolStripMenuItem");
            // 
            // setLoggingOptionsToolStripMenuItem
            // 
            this.setLoggingOptionsToolStripMenuItem.Name = "setLoggingOptionsToolStripMenuItem";
            resources.ApplyResources(this.setLoggingOptionsToolStripMenuItem, "setLoggingOptionsToolStripMenuItem");
            this.setLoggingOptionsToolStripMenuItem.Click += new System.EventHandler(this.setLoggingOptionsToolStripMenuItem_Click);
            // 
            // alertingSettingsToolStripMenuItem
            // 
            this.alertingSettingsToolStripMenuItem.Name = "alertingSettingsToolStripMenuItem";
            resources.ApplyResources(this.alertingSettingsToolStripMenuItem, "alertingSettingsToolStripMenuItem");
            this.alertingSettingsToolStripMenuItem.Click += new System.EventHandler(this.alertingSettingsToolStripMenuItem_Click);
            // 
            // temporaryToolStripMenuItem
            // 
            this.temporaryToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.grantTemporaryAccessToolStripMenuItem});
            this.temporaryToolStripMenuItem.Name = "temporaryToolStripMenuItem";
            resources.ApplyResources(this.temporaryToolStripMenuItem, "temporaryToolStripMenuItem");
            // 
            // grantTemporaryAccessToolStripMenuItem
            // 
            this.grantTemporaryAccessToolStripMenuItem.Name = "grantTemporaryAccessToolStripMenuItem";
            resources.ApplyResources(this.grantTemporaryAccessToolStripMenuItem, "grantTemporaryAccessToolStripMenuItem");
            this.grantTemporaryAccessToolStripMenuItem.Click += new System.EventHandler(this.grantTemporaryAccessToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // renameToolStripMenuItem
            // 
            this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            resources.ApplyResources(this.renameToolStripMenuItem, "renameToolStripMenuItem");
            this.renameToolStripMenuItem.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // commonTasksNavigationPanel
            // 
            this.commonTasksNavigationPanel.ActionsList.Add(this.policyCreateNewPolicy);
            this.commonTasksNavigationPanel.ActionsList.Add(this.policySetDefaultPolicy);
            this.commonTasksNavigationPanel.ActionsList.Add(this.securityAddNewPermission);
            this.commonTasksNavigationPanel.ActionsList.Add(this.securityAddUsersGroups);
            this.commonTasksNavigationPanel.ActionsList.Add(this.securityLinkLabel2);
            this.commonTasksNavigationPanel.ActionsList.Add(this.securityControlledDevices);
            this.commonTasksNavigationPanel.ActionsList.Add(this.securityControlledPorts);
            this.commonTasksNavigationPanel.ActionsList.Add(this.securitySwitchViews);
            this.commonTasksNavigationPanel.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.commonTasksNavigationPanel, "commonTasksNavigationPanel");
            this.commonTasksNavigationPanel.Name = "commonTasksNavigationPanel";
            // 
            // policyCreateNewPolicy
            // 
            resources.ApplyResources(this.policyCreateNewPolicy, "policyCreateNewPolicy");
            this.policyCreateNewPolicy.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.policyCreateNewPolicy.LinkColor = System.Drawing.Color.RoyalBlue;
            this.policyCreateNewPolicy.Name = "policyCreateNewPolicy";
            this.policyCreateNewPolicy.StartsGroup = false;
            this.policyCreateNewPolicy.TabStop = true;
            this.policyCreateNewPolicy.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.policyCreateNewPolicy.Click += new System.EventHandler(this.policyCreateNewPolicy_Click);
            // 
            // policySetDefaultPolicy
            // 
            resources.ApplyResources(this.policySetDefaultPolicy, "policySetDefaultPolicy");
            this.policySetDefaultPolicy.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.policySetDefaultPolicy.LinkColor = System.Drawing.Color.RoyalBlue;
            this.policySetDefaultPolicy.Name = "policySetDefaultPolicy";
            this.policySetDefaultPolicy.StartsGroup = false;
            this.policySetDefaultPolicy.TabStop = true;
            this.policySetDefaultPolicy.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.policySetDefaultPolicy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.policySetDefaultPolicy_LinkClicked);
            // 
            // securityAddNewPermission
            // 
            resources.ApplyResources(this.securityAddNewPermission, "securityAddNewPermission");
            this.securityAddNewPermission.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.securityAddNewPermission.LinkColor = System.Drawing.Color.RoyalBlue;
            this.securityAddNewPermission.Name = "securityAddNewPermission";
            this.securityAddNewPermission.StartsGroup = true;
            this.securityAddNewPermission.TabStop = true;
            this.securityAddNewPermission.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.securityAddNewPermission.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.securityAddNewPermission_LinkClicked);
            // 
            // securityAddUsersGroups
            // 
            resources.ApplyResources(this.securityAddUsersGroups, "securityAddUsersGroups");
            this.securityAddUsersGroups.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.securityAddUsersGroups.LinkColor = System.Drawing.Color.RoyalBlue;
            this.securityAddUsersGroups.Name = "securityAddUsersGroups";
            this.securityAddUsersGroups.StartsGroup = false;
            this.securityAddUsersGroups.TabStop = true;
            this.securityAddUsersGroups.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.securityAddUsersGroups.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.securityAddUsersGroups_LinkClicked);
            // 
            // securityLinkLabel2
            // 
            resources.ApplyResources(this.securityLinkLabel2, "securityLinkLabel2");
            this.securityLinkLabel2.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.securityLinkLabel2.LinkColor = System.Drawing.Color.RoyalBlue;
            this.securityLinkLabel2.Name = "securityLinkLabel2";
            this.securityLinkLabel2.StartsGroup = false;
            this.securityLinkLabel2.TabStop = true;
            this.securityLinkLabel2.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.securityLinkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.securityLinkLabel2_LinkClicked);
            // 
            // securityControlledDevices
            // 
            resources.ApplyResources(this.securityControlledDevices, "securityControlledDevices");
            this.securityControlledDevices.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.securityControlledDevices.LinkColor = System.Drawing.Color.RoyalBlue;
            this.securityControlledDevices.Name = "securityControlledDevices";
            this.securityControlledDevices.StartsGroup = true;
            this.securityControlledDevices.TabStop = true;
            this.securityControlledDevices.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.securityControlledDevices.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.securityControlledDevices_LinkClicked);
            // 
            // securityControlledPorts
            // 
            resources.ApplyResources(this.securityControlledPorts, "securityControlledPorts");
            this.securityControlledPorts.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.securityControlledPorts.LinkColor = System.Drawing.Color.RoyalBlue;
            this.securityControlledPorts.Name = "securityControlledPorts";
            this.securityControlledPorts.StartsGroup = false;
            this.securityControlledPorts.TabStop = true;
            this.securityControlledPorts.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.securityControlledPorts.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.securityControlledPorts_LinkClicked);
            // 
            // securitySwitchViews
            // 
            resources.ApplyResources(this.securitySwitchViews, "securitySwitchViews");
            this.securitySwitchViews.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.securitySwitchViews.LinkColor = System.Drawing.Color.RoyalBlue;
            this.securitySwitchViews.Name = "securitySwitchViews";
            this.securitySwitchViews.StartsGroup = true;
            this.securitySwitchViews.TabStop = true;
            this.securitySwitchViews.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.securitySwitchViews.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.securityLinkLabel5_LinkClicked);
            // 
            // helpNavigationPanel
            // 
            this.helpNavigationPanel.ActionsList.Add(this.actionHelp);
            this.helpNavigationPanel.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.helpNavigationPanel, "helpNavigationPanel");
            this.helpNavigationPanel.Image = ((System.Drawing.Image)(resources.GetObject("helpNavigationPanel.Image")));
            this.helpNavigationPanel.Name = "helpNavigationPanel";
            // 
            // actionHelp
            // 
            resources.ApplyResources(this.actionHelp, "actionHelp");
            this.actionHelp.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.actionHelp.LinkColor = System.Drawing.Color.RoyalBlue;
            this.actionHelp.Name = "actionHelp";
            this.actionHelp.StartsGroup = false;
            this.actionHelp.TabStop = true;
            this.actionHelp.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.actionHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.actionHelp_LinkClicked);
            // 
            // actionsNavigationPanel
            // 
            this.actionsNavigationPanel.ActionsList.Add(this.actionSecurityUnifiedDelete);
            this.actionsNavigationPanel.ActionsList.Add(this.actionSecurityIncreasePriority);
            this.actionsNavigationPanel.ActionsList.Add(this.actionSecurityDecreasePriority);
            this.actionsNavigationPanel.ActionsList.Add(this.actionSecurityProperty);
            this.actionsNavigationPanel.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.actionsNavigationPanel, "actionsNavigationPanel");
            this.actionsNavigationPanel.Name = "actionsNavigationPanel";
            // 
            // actionSecurityUnifiedDelete
            // 
            resources.ApplyResources(this.actionSecurityUnifiedDelete, "actionSecurityUnifiedDelete");
            this.actionSecurityUnifiedDelete.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.actionSecurityUnifiedDelete.LinkColor = System.Drawing.Color.RoyalBlue;
            this.actionSecurityUnifiedDelete.Name = "actionSecurityUnifiedDelete";
            this.actionSecurityUnifiedDelete.StartsGroup = false;
            this.actionSecurityUnifiedDelete.TabStop = true;
            this.actionSecurityUnifiedDelete.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.actionSecurityUnifiedDelete.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.actionUnifiedDeleteSecurity_LinkClicked);
            // 
            // actionSecurityIncreasePriority
            // 
            resources.ApplyResources(this.actionSecurityIncreasePriority, "actionSecurityIncreasePriority");
            this.actionSecurityIncreasePriority.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.actionSecurityIncreasePriority.LinkColor = System.Drawing.Color.RoyalBlue;
            this.actionSecurityIncreasePriority.Name = "actionSecurityIncreasePriority";
            this.actionSecurityIncreasePriority.StartsGroup = true;
            this.actionSecurityIncreasePriority.TabStop = true;
            this.actionSecurityIncreasePriority.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.actionSecurityIncreasePriority.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.actionSecurityIncreasePriority_LinkClicked);
            // 
            // actionSecurityDecreasePriority
            // 
            resources.ApplyResources(this.actionSecurityDecreasePriority, "actionSecurityDecreasePriority");
            this.actionSecurityDecreasePriority.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.actionSecurityDecreasePriority.LinkColor = System.Drawing.Color.RoyalBlue;
            this.actionSecurityDecreasePriority.Name = "actionSecurityDecreasePriority";
            this.actionSecurityDecreasePriority.StartsGroup = false;
            this.actionSecurityDecreasePriority.TabStop = true;
            this.actionSecurityDecreasePriority.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.actionSecurityDecreasePriority.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.actionSecurityDecreasePriority_LinkClicked);
            // 
            // actionSecurityProperty
            // 
            resources.ApplyResources(this.actionSecurityProperty, "actionSecurityProperty");
            this.actionSecurityProperty.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.actionSecurityProperty.LinkColor = System.Drawing.Color.RoyalBlue;
            this.actionSecurityProperty.Name = "actionSecurityProperty";
            this.actionSecurityProperty.StartsGroup = true;
            this.actionSecurityProperty.TabStop = true;
            this.actionSecurityProperty.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.actionSecurityProperty.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.actionSecurityProperty_LinkClicked);
            // 
            // usersIcon
            // 
            this.usersIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("usersIcon.ImageStream")));
            this.usersIcon.TransparentColor = System.Drawing.Color.Transparent;
            this.usersIcon.Images.SetKeyName(0, "group16x256.ico");
            this.usersIcon.Images.SetKeyName(1, "user16x256.ico");
            // 
            // devicesIcons
            // 
            this.devicesIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("devicesIcons.ImageStream")));
            this.devicesIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.devicesIcons.Images.SetKeyName(0, "imagDevice_116x256.ico");
            this.devicesIcons.Images.SetKeyName(1, "imagDevice_216x256.ico");
            this.devicesIcons.Images.SetKeyName(2, "imagDevice_316x256.ico");
            this.devicesIcons.Images.SetKeyName(3, "imagDevice_416x256.ico");
            this.devicesIcons.Images.SetKeyName(4, "imagDevice_516x256.ico");
            this.devicesIcons.Images.SetKeyName(5, "imagDevice_616x256.ico");
            this.devicesIcons.Images.SetKeyName(6, "imagDevice_716x256.ico");
            this.devicesIcons.Images.SetKeyName(7, "imagDevice_816x256.ico");
            this.devicesIcons.Images.SetKeyName(8, "imagDevice_916x256.ico");
            this.devicesIcons.Images.SetKeyName(9, "imagDevice_1016x256.ico");
            // 
            // checksIcons
            // 
            this.checksIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("checksIcons.ImageStream")));
            this.checksIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.checksIcons.Images.SetKeyName(0, "uncheckedBox.ico");
            this.checksIcons.Images.SetKeyName(1, "checkedBox.ico");
            this.checksIcons.Images.SetKeyName(2, "uncheckedBoxDisabled.ico");
            this.checksIcons.Images.SetKeyName(3, "checkedBoxDisabled.ico");
            // 
            // portsIcons
            // 
            this.portsIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("portsIcons.ImageStream")));
            this.portsIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.portsIcons.Images.SetKeyName(0, "imagPort_116x256.ico");
            this.portsIcons.Images.SetKeyName(1, "imagPort_216x256.ico");
            this.portsIcons.Images.SetKeyName(2, "imagPort_316x256.ico");
            this.portsIcons.Images.SetKeyName(3, "imagPort_416x256.ico");
            this.portsIcons.Images.SetKeyName(4, "imagPort_516x256.ico");
            this.portsIcons.Images.SetKeyName(5, "imagPort_616x256.ico");
            this.portsIcons.Images.SetKeyName(6, "imagPort_716x256.ico");
            this.portsIcons.Images.SetKeyName(7, "imagPort_0816x256.ico");
            // 
            // securityMenuGrid
            // 
            this.securityMenuGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addNewPermissionToolStripMenuItem1,
            this.toolStripSeparator8,
            this.ExpandAllMenuItem,
            this.ColapseAllMenuItem,
            this.toolStripSeparator1,
            this.toolStripMenuItem1,
            this.deleteSelectedPermissionsToolStripMenuItem,
            this.PrioritySeparator,
            this.increasePriorityToolStripMenuItem,
            this.decreasePriorityToolStripMenuItem,
            this.propertiesToolStripMenuItem});
            this.securityMenuGrid.Name = "contextMenuStrip1";
            resources.ApplyResources(this.securityMenuGrid, "securityMenuGrid");
            this.securityMenuGrid.Opening += new System.ComponentModel.CancelEventHandler(this.securityMenuGrid_Opening);
            // 
            // addNewPermissionToolStripMenuItem1
            // 
            this.addNewPermissionToolStripMenuItem1.Name = "addNewPermissionToolStripMenuItem1";
            resources.ApplyResources(this.addNewPermissionToolStripMenuItem1, "addNewPermissionToolStripMenuItem1");
            this.addNewPermissionToolStripMenuItem1.Click += new System.EventHandler(this.addNewPermissionToolStripMenuItem1_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // ExpandAllMenuItem
            // 
            this.ExpandAllMenuItem.Name = "ExpandAllMenuItem";
            resources.ApplyResources(this.ExpandAllMenuItem, "ExpandAllMenuItem");
            this.ExpandAllMenuItem.Click += new System.EventHandler(this.ExpandAllMenuItem_Click);
            // 
            // ColapseAllMenuItem
            // 
            this.ColapseAllMenuItem.Name = "ColapseAllMenuItem";
            resources.ApplyResources(this.ColapseAllMenuItem, "ColapseAllMenuItem");
            this.ColapseAllMenuItem.Click += new System.EventHandler(this.ColapseAllMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fullAccessToolStripMenuItem,
            this.readToolStripMenuItem,
            this.noAccessToolStripMenuItem});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // fullAccessToolStripMenuItem
            // 
            this.fullAccessToolStripMenuItem.Name = "fullAccessToolStripMenuItem";
            resources.ApplyResources(this.fullAccessToolStripMenuItem, "fullAccessToolStripMenuItem");
            this.fullAccessToolStripMenuItem.Click += new System.EventHandler(this.fullAccessToolStripMenuItem_Click);
            // 
            // readToolStripMenuItem
            // 
            this.readToolStripMenuItem.Name = "readToolStripMenuItem";
            resources.ApplyResources(this.readToolStripMenuItem, "readToolStripMenuItem");
            this.readToolStripMenuItem.Click += new System.EventHandler(this.readToolStripMenuItem_Click);
            // 
            // noAccessToolStripMenuItem
            // 
            this.noAccessToolStripMenuItem.Name = "noAccessToolStripMenuItem";
            resources.ApplyResources(this.noAccessToolStripMenuItem, "noAccessToolStripMenuItem");
            this.noAccessToolStripMenuItem.Click += new System.EventHandler(this.noAccessToolStripMenuItem_Click);
            // 
            // deleteSelectedPermissionsToolStripMenuItem
            // 
            this.deleteSelectedPermissionsToolStripMenuItem.Name = "deleteSelectedPermissionsToolStripMenuItem";
            resources.ApplyResources(this.deleteSelectedPermissionsToolStripMenuItem, "deleteSelectedPermissionsToolStripMenuItem");
            this.deleteSelectedPermissionsToolStripMenuItem.Click += new System.EventHandler(this.deleteSelectedPermissionsToolStripMenuItem_Click);
            // 
            // PrioritySeparator
            // 
            this.PrioritySeparator.Name = "PrioritySeparator";
            resources.ApplyResources(this.PrioritySeparator, "PrioritySeparator");
            // 
            // increasePriorityToolStripMenuItem
            // 
            this.increasePriorityToolStripMenuItem.Name = "increasePriorityToolStripMenuItem";
            resources.ApplyResources(this.increasePriorityToolStripMenuItem, "increasePriorityToolStripMenuItem");
            this.increasePriorityToolStripMenuItem.Click += new System.EventHandler(this.increasePriorityToolStripMenuItem_Click);
            // 
            // decreasePriorityToolStripMenuItem
            // 
            this.decreasePriorityToolStripMenuItem.Name = "decreasePriorityToolStripMenuItem";
            resources.ApplyResources(this.decreasePriorityToolStripMenuItem, "decreasePriorityToolStripMenuItem");
            this.decreasePriorityToolStripMenuItem.Click += new System.EventHandler(this.decreasePriorityToolStripMenuItem_Click);
            // 
            // propertiesToolStripMenuItem
            // 
            this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            resources.ApplyResources(this.propertiesToolStripMenuItem, "propertiesToolStripMenuItem");
            this.propertiesToolStripMenuItem.Click += new System.EventHandler(this.propertiesToolStripMenuItem_Click);
            // 
            // securityTreeMenu
            // 
            this.securityTreeMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addNewPermissionToolStripMenuItem,
            this.toolStripSeparator10,
            this.expandAllToolStripMenuItem,
            this.colapseAllToolStripMenuItem});
            this.securityTreeMenu.Name = "securityTreeMenuStrip";
            resources.ApplyResources(this.securityTreeMenu, "securityTreeMenu");
            this.securityTreeMenu.Opening += new System.ComponentModel.CancelEventHandler(this.securityTreeMenu_Opening);
            // 
            // addNewPermissionToolStripMenuItem
            // 
            this.addNewPermissionToolStripMenuItem.Name = "addNewPermissionToolStripMenuItem";
            resources.ApplyResources(this.addNewPermissionToolStripMenuItem, "addNewPermissionToolStripMenuItem");
            this.addNewPermissionToolStripMenuItem.Click += new System.EventHandler(this.addNewPermissionToolStripMenuItem_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
            // 
            // expandAllToolStripMenuItem
            // 
            this.expandAllToolStripMenuItem.Name = "expandAllToolStripMenuItem";
            resources.ApplyResources(this.expandAllToolStripMenuItem, "expandAllToolStripMenuItem");
            this.expandAllToolStripMenuItem.Click += new System.EventHandler(this.expandAllToolStripMenuItem_Click);
            // 
            // colapseAllToolStripMenuItem
            // 
            this.colapseAllToolStripMenuItem.Name = "colapseAllToolStripMenuItem";
            resources.ApplyResources(this.colapseAllToolStripMenuItem, "colapseAllToolStripMenuItem");
            this.colapseAllToolStripMenuItem.Click += new System.EventHandler(this.colapseAllToolStripMenuItem_Click);
            // 
            // securityFirstLevelMenu
            // 
            this.securityFirstLevelMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addNewPermissionsToolStripMenuItem,
            this.toolStripSeparator9,
            this.ExpandAllMenuItem2,
            this.ColapseAllMenuItem2,
            this.toolStripSeparator11,
            this.deletePermissionsToolStripMenuItem,
            this.propertiesToolStripMenuItem1});
            this.securityFirstLevelMenu.Name = "contextMenuStrip1";
            resources.ApplyResources(this.securityFirstLevelMenu, "securityFirstLevelMenu");
            this.securityFirstLevelMenu.Opening += new System.ComponentModel.CancelEventHandler(this.securityFirstLevelMenu_Opening);
            // 
            // addNewPermissionsToolStripMenuItem
            // 
            this.addNewPermissionsToolStripMenuItem.Name = "addNewPermissionsToolStripMenuItem";
            resources.ApplyResources(this.addNewPermissionsToolStripMenuItem, "addNewPermissionsToolStripMenuItem");
            this.addNewPermissionsToolStripMenuItem.Click += new System.EventHandler(this.addNewPermissionsToolStripMenuItem_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            // 
            // ExpandAllMenuItem2
            // 
            this.ExpandAllMenuItem2.Name = "ExpandAllMenuItem2";
            resources.ApplyResources(this.ExpandAllMenuItem2, "ExpandAllMenuItem2");
            this.ExpandAllMenuItem2.Click += new System.EventHandler(this.ExpandAllMenuItem2_Click);
            // 
            // ColapseAllMenuItem2
            // 
            this.ColapseAllMenuItem2.Name = "ColapseAllMenuItem2";
            resources.ApplyResources(this.ColapseAllMenuItem2, "ColapseAllMenuItem2");
            this.ColapseAllMenuItem2.Click += new System.EventHandler(this.ColapseAllMenuItem2_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
            // 
            // deletePermissionsToolStripMenuItem
            // 
            this.deletePermissionsToolStripMenuItem.Name = "deletePermissionsToolStripMenuItem";
            resources.ApplyResources(this.deletePermissionsToolStripMenuItem, "deletePermissionsToolStripMenuItem");
            this.deletePermissionsToolStripMenuItem.Click += new System.EventHandler(this.deletePermissionsToolStripMenuItem_Click);
            // 
            // propertiesToolStripMenuItem1
            // 
            this.propertiesToolStripMenuItem1.Name = "propertiesToolStripMenuItem1";
            resources.ApplyResources(this.propertiesToolStripMenuItem1, "propertiesToolStripMenuItem1");
            this.propertiesToolStripMenuItem1.Click += new System.EventHandler(this.propertiesToolStripMenuItem1_Click);
            // 
            // securityPowerUserMenu
            // 
            this.securityPowerUserMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem2});
            this.securityPowerUserMenu.Name = "contextMenuStrip1";
            resources.ApplyResources(this.securityPowerUserMenu, "securityPowerUserMenu");
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            this.toolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            // 
            // panelBand
            // 
            this.panelBand.BackColor = System.Drawing.SystemColors.Info;
            this.panelBand.Controls.Add(this.labelLine);
            this.panelBand.Controls.Add(this.labelBand);
            this.panelBand.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.panelBand, "panelBand");
            this.panelBand.Name = "panelBand";
            // 
            // labelLine
            // 
            resources.ApplyResources(this.labelLine, "labelLine");
            this.labelLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelLine.Name = "labelLine";
            // 
            // labelBand
            // 
            this.labelBand.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.labelBand, "labelBand");
            this.labelBand.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelBand.Name = "labelBand";
            this.labelBand.MouseEnter += new System.EventHandler(this.labelBand_MouseEnter);
            this.labelBand.MouseLeave += new System.EventHandler(this.labelBand_MouseLeave);
            this.labelBand.MouseUp += new System.Windows.Forms.MouseEventHandler(this.labelBand_MouseUp);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = global::ProtectionPolicies.Properties.Resources.Copy_of_comres_2865;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // deploymentMenu
            // 
            this.deploymentMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deployAgentsToolStripMenuItem1,
            this.scheduleDeploymentToolStripMenuItem});
            this.deploymentMenu.Name = "deploymentMenu";
            resources.ApplyResources(this.deploymentMenu, "deploymentMenu");
            // 
            // deployAgentsToolStripMenuItem1
            // 
            this.deployAgentsToolStripMenuItem1.Name = "deployAgentsToolStripMenuItem1";
            resources.ApplyResources(this.deployAgentsToolStripMenuItem1, "deployAgentsToolStripMenuItem1");
            this.deployAgentsToolStripMenuItem1.Click += new System.EventHandler(this.deployAgentsToolStripMenuItem1_Click);
            // 
            // scheduleDeploymentToolStripMenuItem
            // 
            this.scheduleDeploymentToolStripMenuItem.Name = "scheduleDeploymentToolStripMenuItem";
            resources.ApplyResources(this.scheduleDeploymentToolStripMenuItem, "scheduleDeploymentToolStripMenuItem");
            this.scheduleDeploymentToolStripMenuItem.Click += new System.EventHandler(this.scheduleDeploymentToolStripMenuItem_Click);
            // 
            // usersGrid
            // 
            this.usersGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.usersGrid.Columns.AddRange(new Divelements.SandGrid.GridColumn[] {
            this.usersGridUser,
            this.usersGridPriority,
            this.usersGridRead,
            this.usersGridWrite,
            this.usersGridStatus});
            resources.ApplyResources(this.usersGrid, "usersGrid");
            this.usersGrid.Name = "usersGrid";
            this.usersGrid.Renderer = new WindowsXPRenderer();
            this.usersGrid.RowEditMode = Divelements.SandGrid.RowEditMode.EditOnKeyStroke;
            this.usersGrid.ShowTreeButtons = true;
            this.usersGrid.ShowTreeLines = false;
            this.usersGrid.SelectionChanged += new Divelements.SandGrid.SelectionChangedEventHandler(this.usersGrid_SelectionChanged);
            this.usersGrid.ColumnHeaderClick += new Divelements.SandGrid.GridColumnEventHandler(this.usersGrid_ColumnHeaderClick);
            this.usersGrid.BeforeExpand += new Divelements.SandGrid.GridRowExpandCollapseEventHandler(this.usersGrid_BeforeExpand);
            this.usersGrid.BeforeCollapse += new Divelements.SandGrid.GridRowExpandCollapseEventHandler(this.usersGrid_BeforeCollapse);
            this.usersGrid.MouseClick += new System.Windows.Forms.MouseEventHandler(this.usersGrid_MouseClick);
            // 
            // usersGridUser
            // 
            this.usersGridUser.AutoSort = false;
            this.usersGridUser.HeaderText = "User";
            this.usersGridUser.Width = 256;
            // 
            // usersGridPriority
            // 
            this.usersGridPriority.AutoSort = false;
            this.usersGridPriority.HeaderText = "Priority";
            this.usersGridPriority.HorizontalAlignment = System.Drawing.StringAlignment.Center;
            // 
            // usersGridRead
            // 
            this.usersGridRead.AutoSort = false;
            this.usersGridRead.HeaderText = "Access/Read";
            this.usersGridRead.HorizontalAlignment = System.Drawing.StringAlignment.Center;
            // 
            // usersGridWrite
            // 
            this.usersGridWrite.AutoSort = false;
            this.usersGridWrite.HeaderText = "Write";
            this.usersGridWrite.HorizontalAlignment = System.Drawing.StringAlignment.Center;
            // 
            // usersGridStatus
            // 
            this.usersGridStatus.AutoSort = false;
            this.usersGridStatus.HeaderText = "Status";
            // 
            // devicesGrid
            // 
            this.devicesGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.devicesGrid.Columns.AddRange(new Divelements.SandGrid.GridColumn[] {
            this.gridColumn4,
            this.gridColumn6,
            this.gridColumn7,
            this.gridColumn8});
            resources.ApplyResources(this.devicesGrid, "devicesGrid");
            this.devicesGrid.Name = "devicesGrid";
            this.devicesGrid.Renderer = new WindowsXPRenderer();
            this.devicesGrid.RowEditMode = Divelements.SandGrid.RowEditMode.EditOnKeyStroke;
            this.devicesGrid.ShowTreeButtons = true;
            this.devicesGrid.ShowTreeLines = false;
            this.devicesGrid.SelectionChanged += new Divelements.SandGrid.SelectionChangedEventHandler(this.devicesGrid_SelectionChanged);
            this.devicesGrid.ColumnHeaderClick += new Divelements.SandGrid.GridColumnEventHandler(this.devicesGrid_ColumnHeaderClick);
            this.devicesGrid.BeforeExpand += new Divelements.SandGrid.GridRowExpandCollapseEventHandler(this.devicesGrid_BeforeExpand);
            this.devicesGrid.BeforeCollapse += new Divelements.SandGrid.GridRowExpandCollapseEventHandler(this.devicesGrid_BeforeCollapse);
            this.devicesGrid.MouseClick += new System.Windows.Forms.MouseEventHandler(this.devicesGrid_MouseClick);
            // 
            // gridColumn4
            // 
            this.gridColumn4.AutoSort = false;
            this.gridColumn4.HeaderText = "Devices/Ports";
            this.gridColumn4.Width = 256;
            // 
            // gridColumn6
            // 
            this.gridColumn6.AutoSort = false;
            this.gridColumn6.HeaderText = "Access/Read";
            this.gridColumn6.HorizontalAlignment = System.Drawing.StringAlignment.Center;
            // 
            // gridColumn7
            // 
            this.gridColumn7.AutoSort = false;
            this.gridColumn7.HeaderText = "Write";
            this.gridColumn7.HorizontalAlignment = System.Drawing.StringAlignment.Center;
            // 
            // gridColumn8
            // 
            this.gridColumn8.AutoSort = false;
            this.gridColumn8.HeaderText = "Status";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.Name = "panel1";
            // 
            // pageHeader2
            // 
            this.pageHeader2.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.pageHeader2, "pageHeader2");
            this.pageHeader2.DescriptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.pageHeader2.ImageMain = global::ProtectionPolicies.Properties.Resources.gameux_211x32;
            this.pageHeader2.Name = "pageHeader2";
            this.pageHeader2.TitleColor = System.Drawing.SystemColors.ControlText;
            this.pageHeader2.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            // 
            // deploymentTaskPad
            // 
            this.deploymentTaskPad.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.deploymentTaskPad, "deploymentTaskPad");
            this.deploymentTaskPad.HotTrack = false;
            this.deploymentTaskPad.ImageMain = global::ProtectionPolicies.Properties.Resources.dsuiext_4113;
            this.deploymentTaskPad.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(204)))));
            this.deploymentTaskPad.LinkFont = new System.Drawing.Font("Verdana", ((float)(8F)));
            this.deploymentTaskPad.LinkHoverColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(90)))), ((int)(((byte)(204)))));
            this.deploymentTaskPad.MaximumLinksWidth = 800;
            this.deploymentTaskPad.Name = "deploymentTaskPad";
            this.deploymentTaskPad.TitleColor = System.Drawing.Color.Black;
            this.deploymentTaskPad.TitleFont = new System.Drawing.Font("Verdana", ((float)(9F)), System.Drawing.FontStyle.Bold);
            this.deploymentTaskPad.LinkClicked += new LandetroAppFramework.UI.TaskPadItemEx.LinkClickedDelegate(this.deploymentTaskPad_LinkClicked);
            // 
            // pnPolicies
            // 
            resources.ApplyResources(this.pnPolicies, "pnPolicies");
            this.pnPolicies.Controls.Add(this.deploymentTaskPad);
            this.pnPolicies.Controls.Add(this.temporaryTaskPad);
            this.pnPolicies.Controls.Add(this.loggingTaskPad);
            this.pnPolicies.Controls.Add(this.fileControlTaskPad);
            this.pnPolicies.Controls.Add(this.securityTaskPad);
            this.pnPolicies.Controls.Add(this.policyHeader);
            this.pnPolicies.Name = "pnPolicies";
            // 
            // policyHeader
            // 
            this.policyHeader.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.policyHeader, "policyHeader");
            this.policyHeader.Name = "policyHeader";
            this.policyHeader.TabStop = false;
            // 
            // pnSecurity
            // 
            this.pnSecurity.Controls.Add(this.lblNoPermissions);
            this.pnSecurity.Controls.Add(this.usersGrid);
            this.pnSecurity.Controls.Add(this.devicesGrid);
            this.pnSecurity.Controls.Add(this.panel1);
            this.pnSecurity.Controls.Add(this.pageHeader2);
            resources.ApplyResources(this.pnSecurity, "pnSecurity");
            this.pnSecurity.Name = "pnSecurity";
            this.pnSecurity.Resize += new System.EventHandler(this.pnSecurity_Resize);
            // 
            // lblNoPermissions
            // 
            resources.ApplyResources(this.lblNoPermissions, "lblNoPermissions");
            this.lblNoPermissions.Name = "lblNoPermissions";
            // 
            // overlappedControl1
            // 
            ((System.Windows.Forms.Control)(this.overlappedControl1)).Controls.Add(this.pnPolicies);
            ((System.Windows.Forms.Control)(this.overlappedControl1)).Controls.Add(this.pnSecurity);
            resources.ApplyResources(this.overlappedControl1, "overlappedControl1");
            this.overlappedControl1.Name = "overlappedControl1";
            this.overlappedControl1.PanelIndex = -1;
            this.overlappedControl1.Panels.AddRange(new System.Windows.Forms.Panel[] {
            this.pnPolicies,
            this.pnSecurity});
            // 
            // temporaryTaskPad
            // 
            this.temporaryTaskPad.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.temporaryTaskPad, "temporaryTaskPad");
            this.temporaryTaskPad.HotTrack = false;
            this.temporaryTaskPad.ImageMain = global::ProtectionPolicies.Properties.Resources.emdmgmt_300;
            this.temporaryTaskPad.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(204)))));
            this.temporaryTaskPad.LinkFont = new System.Drawing.Font("Verdana", ((float)(8F)));
            this.temporaryTaskPad.LinkHoverColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(90)))), ((int)(((byte)(204)))));
            this.temporaryTaskPad.MaximumLinksWidth = 800;
            this.temporaryTaskPad.Name = "temporaryTaskPad";
            this.temporaryTaskPad.TitleColor = System.Drawing.Color.Black;
            this.temporaryTaskPad.TitleFont = new System.Drawing.Font("Verdana", ((float)(9F)), System.Drawing.FontStyle.Bold);
            this.temporaryTaskPad.LinkClicked += new LandetroAppFramework.UI.TaskPadItemEx.LinkClickedDelegate(this.temporaryTaskPad_LinkClicked);
            // 
            // loggingTaskPad
            // 
            this.loggingTaskPad.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.loggingTaskPad, "loggingTaskPad");
            this.loggingTaskPad.HotTrack = false;
            this.loggingTaskPad.ImageMain = global::ProtectionPolicies.Properties.Resources.FXSRESM_3303;
            this.loggingTaskPad.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(204)))));
            this.loggingTaskPad.LinkFont = new System.Drawing.Font("Verdana", ((float)(8F)));
            this.loggingTaskPad.LinkHoverColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(90)))), ((int)(((byte)(204)))));
            this.loggingTaskPad.MaximumLinksWidth = 800;
            this.loggingTaskPad.Name = "loggingTaskPad";
            this.loggingTaskPad.TitleColor = System.Drawing.Color.Black;
            this.loggingTaskPad.TitleFont = new System.Drawing.Font("Verdana", ((float)(9F)), System.Drawing.FontStyle.Bold);
            this.loggingTaskPad.LinkClicked += new LandetroAppFramework.UI.TaskPadItemEx.LinkClickedDelegate(this.loggingTaskPad_LinkClicked);
            // 
            // fileControlTaskPad
            // 
            this.fileControlTaskPad.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.fileControlTaskPad, "fileControlTaskPad");
            this.fileControlTaskPad.HotTrack = false;
            this.fileControlTaskPad.ImageMain = global::ProtectionPolicies.Properties.Resources.certmgr_449;
            this.fileControlTaskPad.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(204)))));
            this.fileControlTaskPad.LinkFont = new System.Drawing.Font("Verdana", ((float)(8F)));
            this.fileControlTaskPad.LinkHoverColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(90)))), ((int)(((byte)(204)))));
            this.fileControlTaskPad.MaximumLinksWidth = 800;
            this.fileControlTaskPad.Name = "fileControlTaskPad";
            this.fileControlTaskPad.TitleColor = System.Drawing.Color.Black;
            this.fileControlTaskPad.TitleFont = new System.Drawing.Font("Verdana", ((float)(9F)), System.Drawing.FontStyle.Bold);
            this.fileControlTaskPad.LinkClicked += new LandetroAppFramework.UI.TaskPadItemEx.LinkClickedDelegate(this.fileControlTaskPad_LinkClicked);
            // 
            // securityTaskPad
            // 
            this.securityTaskPad.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.securityTaskPad, "securityTaskPad");
            this.securityTaskPad.HotTrack = false;
            this.securityTaskPad.ImageMain = global::ProtectionPolicies.Properties.Resources.gameux_211x32;
            this.securityTaskPad.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(204)))));
            this.securityTaskPad.LinkFont = new System.Drawing.Font("Verdana", ((float)(8F)));
            this.securityTaskPad.LinkHoverColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(90)))), ((int)(((byte)(204)))));
            this.securityTaskPad.MaximumLinksWidth = 800;
            this.securityTaskPad.Name = "securityTaskPad";
            this.securityTaskPad.TitleColor = System.Drawing.Color.Black;
            this.securityTaskPad.TitleFont = new System.Drawing.Font("Verdana", ((float)(9F)), System.Drawing.FontStyle.Bold);
            this.securityTaskPad.LinkClicked += new LandetroAppFramework.UI.TaskPadItemEx.LinkClickedDelegate(this.securityTaskPad_LinkClicked);
            // 
            // navPnProtectionPolicies
            // 
            this.navPnProtectionPolicies.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.navPnProtectionPolicies, "navPnProtectionPolicies");
            this.navPnProtectionPolicies.HotTracking = true;
            this.navPnProtectionPolicies.Images = this.globalImages;
            this.navPnProtectionPolicies.LabelEdit = true;
            this.navPnProtectionPolicies.Name = "navPnProtectionPolicies";
            this.navPnProtectionPolicies.NodeSorter = null;
            this.navPnProtectionPolicies.SelectedNode = null;
            this.navPnProtectionPolicies.ShowLines = true;
            this.navPnProtectionPolicies.ShowRootLines = true;
            this.navPnProtectionPolicies.TreeContextMenu = this.policiesTreeMenuStrip;
            this.navPnProtectionPolicies.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.navPnProtectionPolicies_AfterSelect);
            this.navPnProtectionPolicies.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.navPnProtectionPolicies_BeforeLabelEdit);
            this.navPnProtectionPolicies.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.navPnProtectionPolicies_AfterLabelEdit);
            this.navPnProtectionPolicies.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.navPnProtectionPolicies_AfterExpand);
            this.navPnProtectionPolicies.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.navPnProtectionPolicies_AfterCollapse);
            this.navPnProtectionPolicies.TreeKeyDown += new System.Windows.Forms.KeyEventHandler(this.navPnProtectionPolicies_TreeKeyDown);
            // 
            // ProtectionPoliciesPlugin
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ProtectionPoliciesPlugin";
            this.SplitterPosition = 215;
            this.Load += new System.EventHandler(this.ProtectionPoliciesPlugin_Load);
            this.Enter += new System.EventHandler(this.ProtectionPoliciesPlugin_Enter);
            this.Leave += new System.EventHandler(this.ProtectionPoliciesPlugin_Leave);
            this.Resize += new System.EventHandler(this.ProtectionPolicies_Resize);
            this.Controls.SetChildIndex(this.navigationControl, 0);
            this.Controls.SetChildIndex(this.splitter, 0);
            this.Controls.SetChildIndex(this.panelPageContent, 0);
            ((System.Windows.Forms.Control)(this.navigationControl)).ResumeLayout(false);
            this.panelPageContent.ResumeLayout(false);
            this.policiesTreeMenuStrip.ResumeLayout(false);
            this.securityMenuGrid.ResumeLayout(false);
            this.securityTreeMenu.ResumeLayout(false);
            this.securityFirstLevelMenu.ResumeLayout(false);
            this.securityPowerUserMenu.ResumeLayout(false);
            this.panelBand.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.deploymentMenu.ResumeLayout(false);
            ((System.Windows.Forms.Control)(this.overlappedControl1)).ResumeLayout(false);
            this.pnPolicies.ResumeLayout(false);
            this.pnSecurity.ResumeLayout(false);
            this.pnSecurity.PerformLayout();
            this.ResumeLayout(false);

		}
	}
}
