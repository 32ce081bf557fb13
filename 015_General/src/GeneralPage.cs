/*
 * Hosts three navigation trees (general items, web links and support links) and swaps the content
 * panel between a version page, an update page, a licensing page and an embedded web browser. Load
 * builds the child pages and link trees, then selects the first general node, whose AfterSelect
 * handler decides which view is visible. OnRequest takes framework messages, turning a command in
 * its first argument into a node selection plus an action, and turning method names into license,
 * banner and update-note refreshes. License state is read through LicenseValidator and mapped by
 * SetBottomBar to a bottom note and to which items the expired-license menu shows. The computer
 * count and update methods share one framework lock object and hold it while they work on the
 * shared Computers collection, and selectedTree with lastNodeSelected carry the user's place
 * across OnLeave and OnSelect.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using LandetroAppFramework;
using LandetroAppFramework.UI;
using LandetroAppFramework.UI.ToolStrips;
using LandetroAppFramework.Services;
using ESECCrmi;
using GfiLogging;
using System.Diagnostics;

namespace General
{
    [PageAttribute]
    public partial class GeneralPage : PageControl
    {
#region Private Classes
        /// <summary>
        /// Created once in Load and handed to both the licensing and version pages, so they share
        /// this instance.
        /// </summary>
        private ESECCrmi.Branding brandInfo;
        private ESECCrmi.CRMIIni crmiIni;
        /// <summary>
        /// Written by every AfterSelect handler whatever the tree, read by OnSelect to restore the
        /// selection and by the link handlers to avoid reloading the same page.
        /// </summary>
        private System.Windows.Forms.TreeNode lastNodeSelected;
        /// <summary>
        /// Which tree held the selection when the page was left: 1 general, 2 links, 3 support; set
        /// by OnLeave, read by OnSelect.
        /// </summary>
        private int selectedTree;
#endregion Private Classes

#region Page Members
        /// <summary>
        /// Created in Load, not in the constructor, so every member that uses them assumes Load has
        /// already run.
        /// </summary>
        LicensingPage licensingPage;
        VersionInformationPage versionInfoPage;
        UpdatePage updatePage; 

        /// <summary>
        /// Only the three license and version context menus get the framework renderer; updateMenu
        /// keeps its default renderer.
        /// </summary>
        public GeneralPage()
        {
            InitializeComponent();

            menuLicenseExpired.Renderer = new ContextMenuStripRenderer();
            menuLicensing.Renderer = new ContextMenuStripRenderer();
            menuVersionInformation.Renderer = new ContextMenuStripRenderer();
        }

        /// <summary>
        /// The child pages must be in panelPageContent before the first node is selected at the
        /// end, because that selection fires treeGeneral_AfterSelect, which sets their Visible
        /// flags.
        /// </summary>
        private void GeneralPage_Load(object sender, System.EventArgs e)
        {
            brandInfo = new ESECCrmi.Branding();
            crmiIni = new ESECCrmi.CRMIIni();

            // Starts hidden; its LicenseChanged event drives the computer update, banner refresh
            // and policies refresh in licensingPage_LicenseChanged.
            licensingPage = new LicensingPage();
            licensingPage.Visible = false;
            licensingPage.Dock = DockStyle.Fill;
            licensingPage.CrmiBranding = brandInfo;
            licensingPage.CrmiIni = crmiIni;
            licensingPage.LicenseChanged += new EventHandler(licensingPage_LicenseChanged);

            // Left visible here, so it is the view shown until the first AfterSelect runs.
            versionInfoPage = new VersionInformationPage();
            versionInfoPage.Dock = DockStyle.Fill;
            versionInfoPage.CrmiBranding = brandInfo;
            versionInfoPage.CrmiIni = crmiIni;

            updatePage = new UpdatePage();
            updatePage.Dock = DockStyle.Fill;
            updatePage.Visible = false;

            // All three pages use DockStyle.Fill over the same panel, so only their Visible flags
            // decide which one the user sees.
            panelPageContent.Controls.Add(licensingPage);
            panelPageContent.Controls.Add(updatePage);
            panelPageContent.Controls.Add(versionInfoPage);

            // The as cast leaves the property null if the service is missing or of another type.
            versionInfoPage.UpdatesCheckingService =
                Framework.ServicesManager.GetService(typeof(CheckForUpdatesService))
                    as CheckForUpdatesService;

            // Default so the first OnSelect, before any OnLeave, restores the general tree.
            selectedTree = 1;
            BuildLinksTree();
            BuildSupportTree();

            // The general nodes come from resources in a fixed order (0 version, 1 updates, 2
            // licensing) that the AfterSelect handler and OnRequest index by; the numbers pick
            // imageList entries set up in the designer.
            treeGeneral.Nodes[0].ImageIndex = 0;
            treeGeneral.Nodes[0].SelectedImageIndex = 0;
            treeGeneral.Nodes[1].ImageIndex = 3;
            treeGeneral.Nodes[1].SelectedImageIndex = 3;
            treeGeneral.Nodes[2].ImageIndex = 1;
            treeGeneral.Nodes[2].SelectedImageIndex = 1;

            // Raises treeGeneral_AfterSelect, which shows the version page and attaches its
            // context menu.
            treeGeneral.SelectedNode = treeGeneral.Nodes[0];
        }

        /// <summary>
        /// Each link node carries its URL string in Tag, which treeLinks_AfterSelect passes to the
        /// browser.
        /// </summary>
        private void BuildLinksTree()
        {
          AddLinkToTree(General.Properties.Resources.LinkHomePageDesc, 2, General.Properties.Resources.LinkHomePageURL);
          AddLinkToTree(General.Properties.Resources.LinkPurchasingDesc, 2, General.Properties.Resources.LinkPurchasingURL);
          AddLinkToTree(General.Properties.Resources.LinkOtherProductsDesc, 2, General.Properties.Resources.LinkOtherProductsURL);
        }


        /// <summary>
        /// Same scheme as the links tree, four nodes with image 2 whose Tag is the URL.
        /// </summary>
        private void BuildSupportTree()
        {
            AddLinkToSupportTree(General.Properties.Resources.LinkSupportCenterDesc,      2, General.Properties.Resources.LinkSupportCenterURL);
            AddLinkToSupportTree(General.Properties.Resources.LinkKnowledgeBaseDesc,      2, General.Properties.Resources.LinkKnowledgeBaseURL);
            AddLinkToSupportTree(General.Properties.Resources.LinkGFIForumsDesc,          2, General.Properties.Resources.LinkGFIForumsURL);
            AddLinkToSupportTree(General.Properties.Resources.LinkFeedbackDesc,           2, General.Properties.Resources.LinkFeedbackURL);
        }

        /// <summary>
        /// Shorthand that always targets treeLinks.
        /// </summary>
        private void AddLinkToTree(string name, int imageIdx, object tag)
        {
          AddLinkToTree(treeLinks, name, imageIdx, tag);
        }

        /// <summary>
        /// The selected image equals the normal one so the icon does not change on selection;
        /// handlers only navigate when Tag is a string.
        /// </summary>
        private void AddLinkToTree(TreeNavigationPanel tree, string name, int imageIdx, object tag)
        {
            TreeNode node = tree.Nodes.Add(name);
            node.ImageIndex = imageIdx;
            node.SelectedImageIndex = node.ImageIndex;
            node.Tag = tag;
        }

        /// <summary>
        /// Shorthand that always targets treeSupport.
        /// </summary>
        private void AddLinkToSupportTree(string name, int imageIdx, object tag)
        {
            AddLinkToTree(treeSupport, name, imageIdx, tag);
        }


        /// <summary>
        /// Publishes a bool under the shared key licIsExpired that is true only for an evaluation
        /// key that has expired; an expired non-evaluation key yields false.
        /// </summary>
        private void UpdateFrameworkLicenseInformation()
        {
            ESECCrmi.Licensing licenseInfo = new ESECCrmi.Licensing();

            LicenseValidator lkeyvalidator =
                            new LicenseValidator(licenseInfo.GetLicenseKey());

            Framework.SetSharedObject("licIsExpired",
                (lkeyvalidator.IsEvaluation &&
                        lkeyvalidator.IsExpired));
        }

        /// <summary>
        /// Works in two stages: a command stage when the method is not licenseExpired and list has
        /// an element, then a method-name stage; all comparisons ignore case and the return value
        /// is always null.
        /// </summary>
        public override object OnRequest(string senderId, string method, params object[] list)
        {
            if (list != null && list.Length > 0 &&
                    string.Compare(method, "licenseExpired", true) != 0)
            {
                // A non-string first argument becomes null and matches no command.
                string command = list[0] as string;
                if (string.Compare(command, "checkNewVersion", true) == 0)
                {
                    // Selecting node 0 first makes the version page visible before its check
                    // starts.
                    treeGeneral.SelectedNode = treeGeneral.Nodes[0];
                    versionInfoPage.CheckForNewerVersions();
                }
                else if (string.Compare(command, "updateLic", true) == 0)
                {
                    // The licensing node is selected before editing so the licensing page is the
                    // visible view; enterLicenseKeyToolStripMenuItem_Click reaches this branch
                    // through a select request.
                    treeGeneral.SelectedNode = treeGeneral.Nodes[2];
                    licensingPage.EditLicense();
                }
                else if (string.Compare(command, "licChanged", true) == 0)
                {
                    // Same selection as updateLic, but raises the licensing page's changed event
                    // instead of opening the editor.
                    treeGeneral.SelectedNode = treeGeneral.Nodes[2];
                    licensingPage.FireLicensingChangedEvent();
                }
                else if (string.Compare(command, "versionInfo", true) == 0)
                {
                    treeGeneral.SelectedNode = treeGeneral.Nodes[0];
                }
                else if (command != null && command.StartsWith("beta"))
                {
                    // The position of a match in this array is used as the node index in
                    // treeSupport; the match ignores case but the StartsWith test above does not,
                    // so the command must begin with lowercase beta.
                    string[] commands = {"betaLatestNews", "betaHome", "betaCommunityResources",
                                            "betaDownloads", "betaFAQ", "betaReportBug",
                                            "betaFeedback"};
                    for (int i = 0; i < commands.Length; i++)
                    {
                        string betacmd = commands[i];
                        if (string.Compare(betacmd, command, true) == 0)
                        {
                            treeSupport.SelectedNode = treeSupport.Nodes[i];
                            break;
                        }
                    }
                }
            }

            // Expects exactly two boxed ints, operation then days, handed straight to
            // SetBottomBar; any other length is ignored.
            if (string.Compare(method, "licenseExpired", true) == 0)
            {
                if (list != null && list.Length == 2)
                {
                    SetBottomBar((int)list[0], (int)list[1]);
                }

            }
            else if (string.Compare(method, "RefreshAll", true) == 0)
            {
                // isActive comes from the base class; the computer counts are only reread while
                // this page is active, but the shared flag and banner refresh every time.
                if(isActive)
                {
                    licensingPage.ComputersCount = GetComputersCount();
                    licensingPage.DeployedAgentsCount = GetDeployedAgentsCount();
                    licensingPage.RefreshData();
                }

                UpdateFrameworkLicenseInformation();
                UpdateLicenseBanner();
            }
            else if (string.Compare(method, "displayUpdateNotifications", true) == 0)
            {
               // Reads the stored update flags and may show a note; see NotifyOnUpdates.
               NotifyOnUpdates();
            }
            else if (string.Compare(method, "UpdatesInstalled", true) == 0)
            {
                // Information note with no click handler, so clicking it opens no menu.
                Framework.ShowBottomNoteBar(General.Properties.Resources.NewUpdatesInstalled, BottomNoteType.Information, null);
                
            }
            else if (string.Compare(method, "UpdatesAvailable", true) == 0)
            {
                // Warning note whose click opens updateMenu, from which the user can start
                // installing.
                Framework.ShowBottomNoteBar(General.Properties.Resources.NewUpdatesDetected, BottomNoteType.Warning,
                       new System.EventHandler(OnUpdateBottomNoteClick));
            }
            return null;
        }

        /// <summary>
        /// Every setting is a string where "1" means on. Nothing happens unless automatic checking
        /// is on; then the install-automatically setting chooses which flag is tested and which
        /// message is shown. Example: install automatically "1", NewlyInstalledUpdates "1",
        /// ShowMessagesInTheApplication "1" gives an information note, a hidden install item, and
        /// NewlyInstalledUpdates saved as "0".
        /// </summary>
        private void NotifyOnUpdates()
        {
            Updates updates = new Updates();
            if (updates.GetProperty("CheckUpdatesAutomatically") != "1")
                return;

            string msg = "";
            // Assigned in both branches before the single use below.
            BottomNoteType type;
            // the flag tested below is the one reset once the note is shown
            string flag = "NewUpdates";

            if (updates.GetProperty("InstallUpdatesAutomatically") == "1")
            {
                //the updates have been installed
                if(updates.GetProperty("NewlyInstalledUpdates") != "1")
                    return;
                // Switches the flag reset after display from NewUpdates to the installed one.
                flag = "NewlyInstalledUpdates";

                type = BottomNoteType.Information;

                // Hidden because the updates are already installed, so the menu offers nothing to
                // install.
                installUpdatesToolStripMenuItem.Visible = false;
                msg = General.Properties.Resources.NewUpdatesInstalled;
            }
            else 
            {
                //we need to install the updates
                //notify user only if necessary
                if (updates.GetProperty("NewUpdates") != "1")
                    return;

                type = BottomNoteType.Warning;

                // Made visible again in case an earlier installed note hid it.
                installUpdatesToolStripMenuItem.Visible = true;
                msg = General.Properties.Resources.NewUpdatesDetected;
               
            }

            // When in-app messages are off, the flag stays "1", so a later call will test it
            // again.
            if (updates.GetProperty("ShowMessagesInTheApplication") == "1")
            {
                Framework.ShowBottomNoteBar(msg, type, new System.EventHandler(OnUpdateBottomNoteClick));
                // reset Update Notification
                updates.SetProperty(flag, "0");
                // The flag is only persisted after Save.
                updates.Save();
            }
        }

        /// <summary>
        /// Pops updateMenu at the current cursor position, since the note click carries no
        /// location.
        /// </summary>
        private void OnUpdateBottomNoteClick(object sender, System.EventArgs e)
        {
            updateMenu.Show(Control.MousePosition.X, Control.MousePosition.Y);
        }
#endregion  Page Members

#region Utilities Page Members
        /// <summary>
        /// Clears all three selections, rereads the licensing counts, then restores the remembered
        /// view. Example: leaving with a link selected sets selectedTree to 2, and returning
        /// reselects lastNodeSelected in treeLinks.
        /// </summary>
        public override void OnSelect()
        {
            base.OnSelect();

            treeGeneral.SelectedNode = null;
            treeLinks.SelectedNode = null;
            treeSupport.SelectedNode = null;

            licensingPage.ComputersCount = GetComputersCount();
            licensingPage.DeployedAgentsCount = GetDeployedAgentsCount();
            licensingPage.RefreshData();
            switch (selectedTree)
            {
                case 1:
                    // With nothing remembered yet, the first node of the tree is used.
                    treeGeneral.SelectedNode = (lastNodeSelected == null) ?
                                                treeGeneral.Nodes[0] : lastNodeSelected;
                    treeGeneral.Focus();
                    break;
                case 2:
                    treeLinks.SelectedNode = (lastNodeSelected == null) ?
                                                treeLinks.Nodes[0] : lastNodeSelected;
                    treeLinks.Focus();
                    break;
                case 3:
                    treeSupport.SelectedNode = (lastNodeSelected == null) ?
                                                treeSupport.Nodes[0] : lastNodeSelected;
                    treeSupport.Focus();
                    break;

            }
        }

        /// <summary>
        /// Checks the trees in order general, links, support; if none holds a selection,
        /// selectedTree keeps its previous value.
        /// </summary>
        public override void OnLeave()
        {
            if (treeGeneral.SelectedNode != null)
            {
                selectedTree = 1;
            }
            else if (treeLinks.SelectedNode != null)
            {
                selectedTree = 2;
            }
            else if (treeSupport.SelectedNode != null)
            {
                selectedTree = 3;
            }
        }

        /// <summary>
        /// Get number of computers with assigned policies
        /// </summary>
        public int GetComputersCount()
        {
            // Stays -1 when the lock or collection is missing or any call throws; errors are
            // logged and never rethrown.
            int result = -1;
            GFILog.LogInfo(">>");

            try
            {
                // Get the lock object for CRMI computers.
                object lockComputers = Framework.GetSharedObject("CrmiComputersLock");
                // Thrown before Monitor.Enter, so the outer catch never releases a lock that was
                // not taken.
                if (lockComputers == null)
                {
                    throw new System.Exception("Failed to get the CrmiComputersLock object");
                }
                // Claim the lock. Serialize access to the CRMI computers.
                System.Threading.Monitor.Enter(lockComputers);

                // The inner finally releases the lock even when Begin or the count call throws.
                try
                {
                    // Get CRMI computers
                    Computers computersCrmi = Framework.GetSharedObject("CrmiComputers") as ESECCrmi.Computers;
                    if (computersCrmi == null)
                    {
                        throw new System.Exception("Failed to get the CrmiComputers object");
                    }

                    // The Begin and Cancel pair brackets a pass that only reads, so nothing is
                    // committed.
                    computersCrmi.Begin("GeneralPage.GetComputersCount");
                    result = computersCrmi.GetComputerCountWithAssignedPolicies();
                    computersCrmi.Cancel();
                }
                finally
                {
                    System.Threading.Monitor.Exit(lockComputers);
                }
                
            }
            catch (System.Exception error)
            {
                GFILog.LogError(error.Message);
            }

            GFILog.LogInfo("<< Result: {0}", result);
            return result;
        }

        public int GetDeployedAgentsCount()
        {
            // Starts at 0 and stays 0 when the lock or collection is missing or any call throws.
            int result = 0; 
            try
            {
                // Get the lock object for CRMI computers.
                object lockComputers = Framework.GetSharedObject("CrmiComputersLock");
                if (lockComputers == null)
                {
                    throw new System.Exception("Failed to get the CrmiComputersLock object");
                }
                // Claim the lock. Serialize access to the CRMI computers.
                System.Threading.Monitor.Enter(lockComputers);
                try
                {
                    // Get CRMI computers
                    Computers computersCrmi = Framework.GetSharedObject("CrmiComputers") as ESECCrmi.Computers;
                    if (computersCrmi == null)
                    {
                        throw new System.Exception("Failed to get the CrmiComputers object");
                    }

                    computersCrmi.Begin("GeneralPage.GetDeployedAgentsCount");
                    // Walks the collection with GetFirstComputer and GetNextComputer, passing an
                    // empty string each time, until null comes back.
                    Computer computer = computersCrmi.GetFirstComputer("");
                    while (computer != null)
                    {
                        // Only a computer that is pending deployment with DeploymentType 0 is
                        // skipped; one marked by UpdateCrmiComputers (pending, type 2) still
                        // counts.
                        if( !computer.PendingDeployment || 
                             computer.DeploymentType != 0) 
                        {
                            result = result + 1;
                        }                        
                        computer = computersCrmi.GetNextComputer("");
                    }
                    
                    computersCrmi.Cancel();
                }
                finally
                {
                    System.Threading.Monitor.Exit(lockComputers);
                }

            }
            catch (System.Exception error)
            {
                GFILog.LogError(error.Message);
            }
              
            return result;
           
        }

        /// <summary>
        /// Update CRMI computers
        /// </summary>
        public void UpdateCrmiComputers()
        {
            // Marks every computer that is not pending deployment as pending with DeploymentType
            // 2, under the shared lock, then asks other pages to refresh.
            GFILog.LogInfo(">>");

            try
            {
                // Get the lock object for CRMI computers.
                object lockComputers = Framework.GetSharedObject("CrmiComputersLock");
                if (lockComputers == null)
                {
                    throw new System.Exception("Failed to get the CrmiComputersLock object");
                }
                // Claim the lock. Serialize access to the CRMI computers.
                System.Threading.Monitor.Enter(lockComputers);

                try
                {
                    // Get CRMI computers
                    Computers crmiComputers = Framework.GetSharedObject("CrmiComputers") as ESECCrmi.Computers;
                    if (crmiComputers == null)
                    {
                        throw new System.Exception("Failed to get the CrmiComputers object");
                    }

                    // Wait cursor covers the pass over every computer.
                    this.Cursor = Cursors.WaitCursor;

                    // Update all computers in the list.
                    crmiComputers.Begin();

                    try
                    {
                        bool doCommit = false;

                        // Get the first computer in the list.

                        Computer crmiComputer = crmiComputers.GetComputerAt(0);
                        // Items are read by position starting at 0; the loop ends when
                        // GetComputerAt returns null.
                        int index = 1;
                        while (crmiComputer != null)
                        {
                             // If the computer isn't pending deployment, lets set the status accordingly.
                            if (crmiComputer.PendingDeployment == false)
                            {
                                // Computers already pending are left as they are; any change sets
                                // the commit flag.
                                crmiComputer.PendingDeployment = true;
                                crmiComputer.DeploymentType = 2;
                                doCommit = true;
                            } 
                            // Get the next computer in the CRMI computer list.
                            crmiComputer = crmiComputers.GetComputerAt(index);
                            ++index;
                        }
                        // Commit runs only when at least one computer changed; otherwise the
                        // transaction is cancelled.
                        if (doCommit)
                        {
                            crmiComputers.Commit();
                        }
                        else
                        {
                            crmiComputers.Cancel();
                        }
                    }
                    catch (Exception error)
                    {
                        // An exception occurred, always call cancel.
                        crmiComputers.Cancel();

                        // Re-raise the exception to be handled below in the outer try/catch block.
                        throw error;
                    }

                    // Both refresh requests go out only after the commit or cancel has finished
                    // and while the lock is still held.
                    this.Cursor = System.Windows.Forms.Cursors.Arrow;
                    // Send a message to refresh the policies computer listview and
                    // the network status communicator computer listview.
                    Framework.SendRequest("idStatusComm", "idPolicies", "RefreshComputers",
                                          false, false);
                    Framework.SendRequest("idStatusComm", "idMonitorGeneral", "MonitorComputersRefresh",
                                          false, false);
                }
                finally
                {
                    System.Threading.Monitor.Exit(lockComputers);
                }
            }
            catch (System.Exception error)
            {
                GFILog.LogError(error.Message);
            }

            GFILog.LogInfo("<<");
        }

#endregion

        /// <summary>
        /// Remaining days are EvaluationDays minus DaysPassed, e.g. 30 - 27 = 3; the value is
        /// negative once the period is over.
        /// </summary>
        private void UpdateLicenseBanner()
        {
            ESECCrmi.Licensing licO = new ESECCrmi.Licensing();
            LicenseValidator LicVal = new LicenseValidator(licO.GetLicenseKey());
            
            SetBottomBar(LicVal.OperationType, LicVal.EvaluationDays - LicVal.DaysPassed);
        }

        /// <summary>
        /// Codes 1, 3 and 5 give an about-to-expire note only when days is 5 or less, codes 2, 4
        /// and 6 an expired warning, 7 an invalid-key warning, and any other code an empty message.
        /// Example: operation 3 with days 4 shows the note with "4", hides Extend and keeps Buy.
        /// </summary>
        private void SetBottomBar(int operation, int days)
        {
            string message = "";
            BottomNoteType notetype = BottomNoteType.Information;
            bool showExtend = true;
            bool showBuy = true;

            bool showResellers = false;
            bool showVisitgfi = false;

            // determine message and menu items that will be displayed
            string productName = new Branding().GetProperty("ProductNameShort");

            // Messages take [PRODUCT_NAME] from the branding short name, and the about-to-expire
            // text takes days in its format slot.
            switch (operation)
            {
                case 1:
                    if (days <= 5)
                    {
                        message = string.Format(
                            Nagware.NagwareUtils.GetString("BottomNoteAboutToExpire").Replace("[PRODUCT_NAME]", productName),
                            (days).ToString());
                    }
                    break;

                case 2:
                    message = Nagware.NagwareUtils.GetString("BottomNoteExpired").Replace("[PRODUCT_NAME]", productName);
                    notetype = BottomNoteType.Warning;
                    break;

                case 3:
                    if (days <= 5)
                    {
                        message = string.Format(
                            Nagware.NagwareUtils.GetString("BottomNoteAboutToExpire").Replace("[PRODUCT_NAME]", productName),
                            (days).ToString());

                        showExtend = false;
                    }
                    break;

                case 4:
                    message = Nagware.NagwareUtils.GetString("BottomNoteExpired").Replace("[PRODUCT_NAME]", productName);
                    notetype = BottomNoteType.Warning;

                    showExtend = false;
                    break;

                case 5:
                    if (days <= 5)
                    {
                        message = string.Format(
                            Nagware.NagwareUtils.GetString("BottomNoteAboutToExpire").Replace("[PRODUCT_NAME]", productName),
                            (days).ToString());

                        showExtend = false;
                        showBuy = false;
                        showResellers = true;
                        showVisitgfi = true;
                    }
                    break;

                case 6:
                    message = Nagware.NagwareUtils.GetString("BottomNoteExpired").Replace("[PRODUCT_NAME]", productName);
                    notetype = BottomNoteType.Warning;

                    showExtend = false;
                    showBuy = false;
                    showResellers = true;
                    showVisitgfi = true;
                    break;

                case 7:
                    message = Nagware.NagwareUtils.GetString("BottomNoteInvalid").Replace("[PRODUCT_NAME]", productName);
                    notetype = BottomNoteType.Warning;

                    showExtend = false;
                    showVisitgfi = true;
                    break;
            }

            // An empty note with no click handler is posted first, and the real note follows with
            // the menu handler.
            Framework.ShowBottomNoteBar("", BottomNoteType.Information, null);
            Framework.ShowBottomNoteBar(message, notetype, new System.EventHandler(OnBottomNoteClick));

            // The menu item flags are applied on every call, even when the message is empty.
            extendEvaluationToolStripMenuItem.Visible = showExtend;
            buyNowToolStripMenuItem.Visible = showBuy;
            findNearestresellerToolStripMenuItem.Visible = showResellers;
            visitWwwgficomForMoreInformationToolStripMenuItem.Visible = showVisitgfi;
        }

        /// <summary>
        /// Texts are set just before the menu is shown on each note click.
        /// </summary>
        private void SetNagwareMenuItems()
        {
            extendEvaluationToolStripMenuItem.Text = Nagware.NagwareUtils.GetString("ExtendEvaluationMenuItem");
            buyNowToolStripMenuItem.Text = Nagware.NagwareUtils.GetString("BuyNowMenuItem");
            findNearestresellerToolStripMenuItem.Text = Nagware.NagwareUtils.GetString("ResellerMenuItem");
            visitWwwgficomForMoreInformationToolStripMenuItem.Text = Nagware.NagwareUtils.GetString("VisitWwwGfiMenuItem");
        }

#region Main Tree View Event Handlers
        /// <summary>
        /// Clears the other trees and shows only the browser; navigation is skipped when the node
        /// equals lastNodeSelected, so restoring the same link in OnSelect does not reload it.
        /// </summary>
        private void treeLinks_AfterSelect(object sender, TreeViewEventArgs e)
        {
            treeGeneral.SelectedNode = null;
            treeSupport.SelectedNode = null;
            licensingPage.Visible = false;
            versionInfoPage.Visible = false;
            updatePage.Visible = false;
            webBrowser.Visible = true;

            if (e.Node.Tag != null && e.Node.Tag is string && e.Node != this.lastNodeSelected)
            {
                this.webBrowser.Navigate(e.Node.Tag as string);
            }

            this.lastNodeSelected = e.Node;
        }

        /// <summary>
        /// The chosen node is compared against fixed indices 0, 1 and 2; the updates node gets no
        /// context menu.
        /// </summary>
        private void treeGeneral_AfterSelect(object sender, TreeViewEventArgs e)
        {
            treeLinks.SelectedNode = null;
            treeSupport.SelectedNode = null;
            webBrowser.Visible = false;
            licensingPage.Visible = false;
            versionInfoPage.Visible = false;
            updatePage.Visible = false;
            if (treeGeneral.SelectedNode == treeGeneral.Nodes[0])
            {
                versionInfoPage.Visible = true;
                treeGeneral.TreeContextMenu = this.menuVersionInformation;
            }
            else if (treeGeneral.SelectedNode == treeGeneral.Nodes[1])
            {
                updatePage.Visible = true;
                treeGeneral.TreeContextMenu = null;
            }
            else if (treeGeneral.SelectedNode == treeGeneral.Nodes[2])
            {
                treeGeneral.TreeContextMenu = this.menuLicensing;
                licensingPage.Visible = true;
            }
            this.lastNodeSelected = e.Node;
        }

        /// <summary>
        /// Support tree handler, wired in the designer; same rules as treeLinks_AfterSelect,
        /// including no reload of the same node.
        /// </summary>
        private void treeBeta_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            treeGeneral.SelectedNode = null;
            treeLinks.SelectedNode = null;
            licensingPage.Visible = false;
            versionInfoPage.Visible = false;
            updatePage.Visible = false;
            webBrowser.Visible = true;

            if (e.Node.Tag != null && e.Node.Tag is string && e.Node != this.lastNodeSelected){
                this.webBrowser.Navigate(e.Node.Tag as string);
            }

            this.lastNodeSelected = e.Node;
        }



#endregion Main Tree View Event Handlers

#region Context Menu Event Handlers

        /// <summary>
        /// Same action as the checkNewVersion command, but without changing the selected node.
        /// </summary>
        private void checkForNewerBuildsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            versionInfoPage.CheckForNewerVersions();
        }

        private void editLicenseKeyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            licensingPage.EditLicense();            
        }

        /// <summary>
        /// Sets the menu texts, then pops the expired-license menu at the cursor.
        /// </summary>
        private void OnBottomNoteClick(object sender, System.EventArgs e)
        {
            SetNagwareMenuItems();
            menuLicenseExpired.Show(Control.MousePosition.X, Control.MousePosition.Y);
        }

        /// <summary>
        /// Sends a select request to this same page with the updateLic command, which OnRequest
        /// turns into selecting the licensing node and opening the editor.
        /// </summary>
        private void enterLicenseKeyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Framework.SendRequest("idGeneral", "idGeneral", "select", true, "updateLic");
        }

        /// <summary>
        /// Hands a fixed address to the shell to open.
        /// </summary>
        private void visitWwwgficomForMoreInformationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("www.vendor.example");
        }

        /// <summary>
        /// Marks computers pending first, then redraws the banner from the new key, then asks the
        /// policies page to refresh.
        /// </summary>
        private void licensingPage_LicenseChanged(object sender, EventArgs e)
        {
            UpdateCrmiComputers();
            UpdateLicenseBanner();

            Framework.SendRequest(
                                    ID,
                                    "idPolicies",
                                    "RefreshAll",
                                    false,
                                    false);
        }

        /// <summary>
        /// Opens the reseller page address returned by NagwareUtils.
        /// </summary>
        private void findNearestresellerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start(Nagware.NagwareUtils.GetResellerPageUrl());
        }

        /// <summary>
        /// GetBuyPageUrl(true) is used here and GetBuyPageUrl(false) by Buy Now.
        /// </summary>
        private void extendEvaluationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start(Nagware.NagwareUtils.GetBuyPageUrl(true));
        }

        private void buyNowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // MakeRequest(5, "") runs before the browser is opened.
            Nagware.NagwareUtils.MakeRequest(5, "");
            Process.Start(Nagware.NagwareUtils.GetBuyPageUrl(false));
        }

        /// <summary>
        /// Selects this page, switches to the updates node so the update page is visible, clears
        /// the bottom note, then starts the update check.
        /// </summary>
        private void installUpdatesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Framework.SendRequest("idGeneral", "idGeneral", "select", true);
            treeGeneral.SelectedNode = treeGeneral.Nodes[1];
            Framework.ShowBottomNoteBar("", BottomNoteType.Information, null);
            updatePage.CheckForUpdates();

        }

#endregion Context Menu Event Handlers

    }
}
