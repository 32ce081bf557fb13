/*
 * This part of the policies page class handles requests from other plugins and the deployment
 * banner. Requests arrive in OnRequest, possibly off the UI thread. Most are queued under
 * requestLock and then replayed one at a time by OnRequestInvoked on the UI thread. A background
 * thread asks the computers plugin whether deployment is pending and shows or hides the banner
 * panel. The remaining handlers enable menus according to the license and keep the sets of
 * expanded user and device rows in step with the grids. They also forward priority,
 * default-policy, deployment and reset-priority actions.
 */
using System;
using System.Reflection;
using System.ServiceProcess;
using System.Collections.Generic;
using System.Threading;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using System.Security.Cryptography;

using Divelements.SandGrid;
using LandetroAppFramework;
using LandetroAppFramework.UI;
using General;
using static ProtectionPolicies.ResourceStructures;
using GfiLogging;
using CreateGroups;
using DevExpress.XtraEditors;
using ESECCrmi.Settings;
using System.Globalization;






namespace ProtectionPolicies
{
    public partial class ProtectionPoliciesPlugin : PageControl
    {
        #region Branding Band


        /// <summary>
        /// Calls the menu handler only while the matching menu item is enabled, so the link follows
        /// the menu's enablement. Focus then goes back to the link if it is still enabled after the
        /// change.
        /// </summary>
        private void actionSecurityIncreasePriority_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (increasePriorityToolStripMenuItem.Enabled) 
            {
                increasePriorityToolStripMenuItem_Click(null, null);
            }
            if (actionSecurityIncreasePriority.Enabled) 
            {
                actionSecurityIncreasePriority.Focus();
            }
        }

        /// <summary>
        /// Mirrors the increase-priority link: runs the decrease handler only when its menu item is
        /// enabled, then refocuses the link if it is still enabled.
        /// </summary>
        private void actionSecurityDecreasePriority_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (decreasePriorityToolStripMenuItem.Enabled)
            {
                decreasePriorityToolStripMenuItem_Click(null, null);
            }
            if (actionSecurityDecreasePriority.Enabled)
            {
                actionSecurityDecreasePriority.Focus();
            }
        }

        /// <summary>
        /// Uses the GUID of the policy currently loaded into the policies object.
        /// </summary>
        private void obsoleteAllComputers()
        {
            obsoleteAllComputers(policies.GetProperty("policyGUID"));
        }

        /// <summary>
        /// Marks the computers of a policy for redeployment (the requests from other pages name
        /// the computer's policy, which need not be the one selected in the tree).
        /// </summary>
        private void obsoleteAllComputers(string policyGuid)
        {
            // The reply is unboxed straight to bool, so the idComputers handler must answer
            // PolicyChanged with a boolean.
            bool ret = (bool)Framework.SendRequest(this.ID, "idComputers", "PolicyChanged", false, new Object[] { policyGuid });

            // A true reply shows the deployment band at once. A false reply leaves the band as it
            // was; it is not hidden here.
            if(ret == true)
                this.ToggleUpdateRequired(true);
        }

        private void labelBand_MouseUp(object sender, MouseEventArgs e)
        {
            // The menu opens at the click point, with the coordinates relative to the band label.
            deploymentMenu.Show(labelBand, e.X, e.Y);
        }

        private void CheckDeploymentBannerIsRequired()
        {
            // The check is skipped until the Enter handler has set pluginFullyInitialized.
            if (pluginFullyInitialized)
            {
                // The request runs on its own background thread so the UI thread is not held while
                // the computers plugin answers. The background flag means the thread does not keep
                // the process alive.
                new Thread(CheckDeploymentIsRequiredInThread) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// Holds "true" or "false" as text once a check has run; it is written by the worker thread
        /// and read on the UI thread.
        /// </summary>
        private string showDeploymentBanner="";        
 
        /// <summary>
        /// Both accessors go through a lock, which is how the worker thread and the UI thread
        /// exchange the banner state.
        /// </summary>
        public string ShowDeploymentBanner
        {
	        get 
	        {
                string tempStr = "";
                lock (showDeploymentBanner)
                {
                    tempStr = showDeploymentBanner;
                }
                return tempStr;
	        }
	        set 
	        {
                lock (showDeploymentBanner)
                {
                    showDeploymentBanner = value;
                }
	        }
        }

        private void CheckDeploymentIsRequiredInThread()
        {
            // The worker takes its own copy of the page's UI culture, so any text it produces
            // matches the page's language.
            Thread.CurrentThread.CurrentUICulture = (CultureInfo)mainCultureInfo.Clone();
            // Reset to "false" before asking, so a null reply leaves the banner hidden.
            ShowDeploymentBanner = "false";
            // No arguments are sent; the computers plugin decides whether an update is pending.
            object ret = Framework.SendRequest(this.ID, "idComputers", "IsUpdateRequired", false, new Object[] {  });
            // A null reply counts as "not required". Only a boxed true shows the banner.
            if (ret != null && (bool)ret == true)
            {
                ShowDeploymentBanner = "true";
            }

            DelegateFromThread d = new DelegateFromThread(OnCheckDeploymentIsRequiredFinished);
            // Control.Invoke runs the finish handler on the UI thread and blocks this worker until
            // it returns. panelBand is only touched there.
            this.Invoke(d);
        }

        public void OnCheckDeploymentIsRequiredFinished()
        {
            // Compares the text flag, so any value other than "true" hides the band.
            ToggleUpdateRequired(ShowDeploymentBanner == "true");
        }

        private void ToggleUpdateRequired(bool showUpdate)
        {
            // The band panel's visibility is the only thing the update flag drives.
            panelBand.Visible = showUpdate;
        }

        private void labelBand_MouseEnter(object sender, EventArgs e)
        {
            // Hover colours: highlight on enter, restored to the info colours on leave.
            panelBand.BackColor = SystemColors.Highlight;
            labelBand.ForeColor = SystemColors.ControlLightLight;
        }

        private void labelBand_MouseLeave(object sender, EventArgs e)
        {
            panelBand.BackColor = SystemColors.Info;
            labelBand.ForeColor = SystemColors.ControlText;
        }

        #endregion

        private void policiesTreeMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // The set-default item follows the visibility of the set-default link. The delete item
            // is hidden for the default policy.
            setAsDefaultPolicyToolStripMenuItem.Visible = this.policySetDefaultPolicy.Visible;
            deleteToolStripMenuItem.Visible = !IsDefaultPolicy();
            // The license is read each time the menu opens. "Expired" applies only to a valid
            // evaluation license. For example, a valid non-evaluation license past its date gives
            // licenseExpired false, so nothing is disabled.
            LicenseValidator opLice = new LicenseValidator(new ESECCrmi.Licensing().GetLicenseKey());
            bool licenseExpired = opLice.IsValid && opLice.IsEvaluation && opLice.IsExpired;
            bool licenseInvalid = !opLice.IsValid;
            this.securityToolStripMenuItem.Enabled = (!licenseExpired && !licenseInvalid);
            this.securityToolStripMenuItem.DropDown.Enabled = (!licenseExpired && !licenseInvalid);
            this.fileToolStripMenuItem.Enabled = (!licenseExpired && !licenseInvalid);
            this.fileToolStripMenuItem.DropDown.Enabled = (!licenseExpired && !licenseInvalid);
            this.temporaryToolStripMenuItem.Enabled = (!licenseExpired && !licenseInvalid);
            this.temporaryToolStripMenuItem.DropDown.Enabled = (!licenseExpired && !licenseInvalid);
            // Logging/alerting and create-new stay enabled under an expired evaluation and are
            // disabled only when the license is invalid.
            this.loggingAndAlertingToolStripMenuItem.Enabled = !licenseInvalid;
            this.createNewToolStripMenuItem.Enabled = !licenseInvalid;
        }

        #region Framework functions

        /// <summary>
        /// Handles one queued request per call, always the oldest one. Each OnRequest adds one row
        /// and then calls this once, so rows are consumed in arrival order. The row is taken under
        /// requestLock and the lock is released before the work, so dialogs shown here do not block
        /// new requests from being queued.
        /// </summary>
        public void OnRequestInvoked()
        {
            String senderId = "";
            String method = "";
            Object[] list = { };

            lock (requestLock)
            {
                // An empty queue returns at once and nothing is logged.
                if (requestRows.Count == 0)
                {
                    return;
                }

                // The row layout is [senderId, method, parameter array], as built in OnRequest.
                object[] row = requestRows[0];
                requestRows.RemoveAt(0);

                senderId = (String)row[0];                
                method = (String)row[1];
                list = (Object[])row[2];
            }

            
            
            // Dispatch is by exact method name. Unknown names fall through to the final log line
            // only.
            if (method == "RefreshAll")
            {
                // Drops every cache, reruns the page's selection logic and then rechecks the
                // banner.
                ResetEverything();
                
                this.OnSelect();
                CheckDeploymentBannerIsRequired();
            }
            else if (method == "RefreshSecurity")
            {
                // Both views are marked stale. The user caches are dropped only when the sender is
                // "initializer".
                userViewsNeedsRefreshing = true;
                deviceViewsNeedsRefreshing = true;
                if (senderId.Equals("initializer"))
                {
                    usersDictionary.Clear();
                    usersExpandedDictionary.Clear();
                    usersSortedDictionary.Clear();
                    usersLightweightGridDataDictionary.Clear();
                }
                // Security is reloaded immediately only when the selected tree node has image
                // index 3. Its parent node's text is passed to LoadSecurity.
                if (navPnProtectionPolicies.SelectedNode != null &&
                    navPnProtectionPolicies.SelectedNode.ImageIndex == 3)
                {
                    LoadSecurity(navPnProtectionPolicies.SelectedNode.Parent.Text);
                }
            }
            else if (method == "RefreshPolicy")
            {
                // Only sets a flag. The policy tree is reloaded the next time the page is entered.
                defaultPolicyChanged = true;
            }
            else if (method == "DeviceDBChanged")
            {
                // Emptying this collection marks every form as not updated with the device
                // database.
                formsNotUpdatedWithDeviceDatabase.Clear();
            }
            else if (method == "SetFileTypes")
            {
                // Expects list[0] to be a List<string> whose first entry is the computer name. An
                // empty list or another type throws here.
                string computerName = ((List<String>)list[0])[0];
                ESECCrmi.Computers crmiComputers = GetCrmiComputers(GetCrmiComputersLock());
                // The lookup runs on the object shared between plugins through the framework,
                // using the shared lock. This branch ends with Cancel, while the others end with
                // Commit.
                crmiComputers.Begin();
                ESECCrmi.Computer computer = crmiComputers.GetComputerByName(computerName);
                crmiComputers.Cancel();
                if (computer != null)
                {
                    // The file-type dialog is created once and reused for later requests; only its
                    // policy settings are replaced.
                    if (fileTypeDialog == null)
                    {
                        fileTypeDialog = new FileTypeFilterProperty();
                    }
                    // Settings are opened for the computer's own policy, which need not be the
                    // policy selected in the tree.
                    fileTypeDialog.MyPolicySettings = new ESECCrmi.PolicySettings(computer.PolicyGuid);
                    fileTypeDialog.ShowDialog(this);
                    // Only a change made in the dialog marks that policy's computers for
                    // redeployment.
                    if (fileTypeDialog.ContentWasChanged == true)
                    {
                        obsoleteAllComputers(computer.PolicyGuid);
                    }
                }
            }
            else if (method == "SetEncryption")
            {
                string computerName = ((List<String>)list[0])[0];
                ESECCrmi.Computers crmiComputers = GetCrmiComputers(GetCrmiComputersLock());
                crmiComputers.Begin();
                ESECCrmi.Computer computer = crmiComputers.GetComputerByName(computerName);
                crmiComputers.Commit();
                
                if (computer != null)
                {
                    ESECCrmi.PolicySettings ps = new ESECCrmi.PolicySettings(computer.PolicyGuid);
                    // Unlike the file-type dialog, a new encryption dialog is built for each
                    // request.
                    EncryptionProperty encryptionDialog = new EncryptionProperty(ps);
                    encryptionDialog.ShowDialog(this);
                    if (encryptionDialog.ContentWasChanged == true)
                    {
                        obsoleteAllComputers(computer.PolicyGuid);
                    }
                }
            }

            else if (method == "ControlDeviceCategories")
            {
                // This request has a different layout: list[0] is the computer name, and list[1]
                // is a List<bool> ordered high, medium, low risk. Index 1 feeds the medium setting
                // and index 2 the low setting.
                string computerName = list[0].ToString();
                List<bool> deviceType = list[1] as List<bool>;
                ESECCrmi.Computers computers = GetCrmiComputers(GetCrmiComputersLock());
                computers.Begin();

                ESECCrmi.Computer computer = computers.GetComputerByName(computerName);
                computers.Commit();

                if (computer != null)
                {
                    ControlledDevCategoriesProperty controlledCategDialog = new ControlledDevCategoriesProperty();
                    controlledCategDialog.PolicySettings = new ESECCrmi.PolicySettings(computer.PolicyGuid);
                    controlledCategDialog.SelectUncontrolledHighRiskDeviceCategories = deviceType[0];
                    controlledCategDialog.SelectUncontrolledLowRiskDeviceCategories = deviceType[2];
                    controlledCategDialog.SelectUncontrolledMediumRiskDeviceCategories = deviceType[1];
                    controlledCategDialog.ShowDialog(this);
                    if (controlledCategDialog.ContentWasChanged == true)
                    {
                        obsoleteAllComputers(computer.PolicyGuid);
                    }

                    // The active worker is restarted after the dialog closes, whether or not
                    // anything changed, but only when the computer was found.
                    StartCurrentlyActiveWorker();
                }
            }

            else if (method == "SetContentChecking")
            {
                // Same layout as SetFileTypes: the computer name is the first entry of a
                // List<string> in list[0].
                string computerName = ((List<String>)list[0])[0];
                ESECCrmi.Computers crmiComputers = GetCrmiComputers(GetCrmiComputersLock());
                crmiComputers.Begin();
                ESECCrmi.Computer computer = crmiComputers.GetComputerByName(computerName);
                crmiComputers.Commit();

                if (computer != null)
                {
                    ESECCrmi.PolicySettings ps = new ESECCrmi.PolicySettings(computer.PolicyGuid);

                    // A new content dialog is built per request and bound to the computer's policy
                    // settings.
                    ContentAwarenessProperty contentProperty = new ContentAwarenessProperty();
                    contentProperty.PolicySettings = ps;

                    contentProperty.ShowDialog(this);
                    if (contentProperty.ContentWasChanged == true)
                    {
                        obsoleteAllComputers(computer.PolicyGuid);
                    }
                }
            }

            // Logged for every dequeued request, including unknown method names.
            GFILog.LogInfo("Exiting , for method {0}", method);
        }

        /// <summary>
        /// Returns the lock object kept in the framework's shared store under "CrmiComputersLock",
        /// creating and publishing one on the first call. Plugins that read the same key then lock
        /// on the same object.
        /// </summary>
        private object GetCrmiComputersLock()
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
        /// Returns the computers object kept in the framework's shared store, creating it on the
        /// first call. The check and the creation both happen inside the given lock, so callers
        /// sharing that lock see a single instance.
        /// </summary>
        private ESECCrmi.Computers GetCrmiComputers(Object crmiComputersLock)
        {
            ESECCrmi.Computers crmiComputers;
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

        /// <summary>
        /// Forgets the loaded policy and clears every computer, user and device cache. The views
        /// are flagged stale so they are rebuilt from scratch on their next load.
        /// </summary>
        private void ResetEverything()
        {
            this.policiesInitialized = false;
            this.policies = null;        

            this.userViewsNeedsRefreshing = true;
            this.deviceViewsNeedsRefreshing = true;
            
            this.computersDictionary.Clear();
            this.computersSortedDictionary.Clear();


            this.usersDictionary.Clear();
            this.usersExpandedDictionary.Clear();
            this.usersSortedDictionary.Clear();
            this.usersLightweightGridDataDictionary.Clear();


            this.devicesDictionary.Clear();
            this.devicesExpandedDictionary.Clear();
            this.devicesLookupDictionary.Clear();
            this.devicesSortedDictionary.Clear();
            this.devicesLightweightGridDataDictionary.Clear();

            formsNotUpdatedWithDeviceDatabase.Clear();
        }

        /// <summary>
        /// This is the entry point for other plugins and may be called from any thread.
        /// "PowerUsers" is handled at once and its boolean result is returned. Every other method
        /// is queued and replayed on the UI thread, and the caller gets null.
        /// </summary>
        public override Object OnRequest(String senderId, String method, params Object[] list)
        {
            GFILog.LogInfo("Request received from {0}, method {1}", senderId, method);
            
            switch (method)
            {
                case "PowerUsers":
                    // Expects list[0] to be the policy settings and list[1] a value whose text is
                    // the policy GUID.
                    return StartPowerUsersDialog((ESECCrmi.PolicySettings)list[0], list[1].ToString());
            }
            GFILog.LogInfo("Request received from {0}, method {1}", senderId, method);
            // The arguments are copied into a new array inside the lock, so the queued row does
            // not hold the caller's array. A null list becomes an empty array.
            lock (requestLock)
            {
                int listLength = 0;

                if (list != null)
                {
                    listLength = list.Length;
                }

                Object[] paramsList = new Object[listLength];

                if (list != null)
                {
                    for (int i = 0; i < list.Length; i++)
                    {
                        paramsList[i] = list[i];
                    }
                }

                requestRows.Add(new object[] { senderId, method, paramsList });
            }

            // Invoke runs the handler on the UI thread and waits for it. If Invoke throws, the
            // handler is called directly on the current thread instead.
            try
            {
                DelegateFromThread d = new DelegateFromThread(OnRequestInvoked);
                this.Invoke(d);
            }
            catch (Exception)
            {
                OnRequestInvoked();
            }
            GFILog.LogInfo("Request processed from {0} for method {1}", senderId, method);
            return null;
        }

        /// <summary>
        /// The logging policy id is set only when empty. It is stored in the 32-digit "N" form
        /// without hyphens, for example 3f2504e0-4f89-11d3-9a0c-0305e82c3301 becomes
        /// 3f2504e04f8911d39a0c0305e82c3301. A malformed GUID string throws FormatException.
        /// </summary>
        private bool StartPowerUsersDialog(ESECCrmi.PolicySettings policySetings, string policyGuid)
        {
            Guid pid;
            if (string.IsNullOrEmpty(policiesLogging.PolicyId))
            {
                pid = new Guid(policyGuid);
                policiesLogging.PolicyId = pid.ToString("N");
            }

            // A new power-users dialog is shown for each request, sharing the page's logging
            // object and the caller's policy settings.
            PowerUsersProperty powerUsersDialog = new PowerUsersProperty();
            powerUsersDialog.PoliciesLogging = policiesLogging;
            powerUsersDialog.MyPolicySettings = policySetings;

            powerUsersDialog.WorkInMemory = true;

            powerUsersDialog.ShowDialog(this);

            // This value is what OnRequest hands back to the requesting plugin.
            return powerUsersDialog.ContentWasChanged;
        }

        private void usersGrid_BeforeExpand(object sender, GridRowExpandCollapseEventArgs e)
        {
            usersGridExpandRow(e.Row);
        }

        /// <summary>
        /// Records the expanded user by its uid, which comes from mapping the grid row index
        /// through onGetRealToVirtual. The Contains check keeps each uid listed once. The menu
        /// Opening handlers compare this count to enable or disable expand-all and collapse-all.
        /// </summary>
        private void usersGridExpandRow(GridRow row)
        {
            LightweightGridData lw = onGetRealToVirtual(row.Index);
            if (!currentExpandedusers.Contains(lw.TheUid))
            {
                currentExpandedusers.Add(lw.TheUid);
            }
        }

        private void usersGrid_BeforeCollapse(object sender, GridRowExpandCollapseEventArgs e)
        {
            usersGridColapseRow(e.Row);
        }

        /// <summary>
        /// Removes the user's uid from the expanded set, if it is present, when the row collapses.
        /// </summary>
        private void usersGridColapseRow(GridRow row)
        {
            LightweightGridData lw = onGetRealToVirtual(row.Index);
            if (currentExpandedusers.Contains(lw.TheUid))
            {
                currentExpandedusers.Remove(lw.TheUid);
            }
        }

        /// <summary>
        /// Reloads the policy tree when a RefreshPolicy request has set the flag, then clears the
        /// flag. It then marks the page initialized, which lets banner checks run, enables the side
        /// panels and the tree, and starts a banner check.
        /// </summary>
        private void ProtectionPoliciesPlugin_Enter(object sender, EventArgs e)
        {
            if (defaultPolicyChanged)
            {
                loadProtectionPolicies();
                defaultPolicyChanged = false;
            }
            this.pluginFullyInitialized = true;
            this.commonTasksNavigationPanel.Enabled = true;
            this.actionsNavigationPanel.Enabled = true;
            this.navPnProtectionPolicies.Enabled = true;
            CheckDeploymentBannerIsRequired();
        }

        private void ProtectionPoliciesPlugin_Leave(object sender, EventArgs e)
        {
        }

        private void ProtectionPoliciesPlugin_Load(object sender, EventArgs e)
        {
            GFILog.LogInfo("Entered ProtectionPoliciesPlugin_Load");
            toolTipHelp.SetToolTip(this.actionHelp, this.actionHelp.Text);
        }

        /// <summary>
        /// The device property dialog is created once, and its Devices list is assigned only at
        /// creation.
        /// </summary>
        private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (devicesProperty == null)
            {
                devicesProperty = new DevicesProperty();
                devicesProperty.Devices = Devices;
            }

            // In the users view the selected element is a device row nested under a user. The
            // parent row index maps to the user's data index, and the element index picks the
            // device from that user's sorted children. A selection must exist, because
            // SelectedElements[0] is read directly.
            if (usersDevicesViewEnabled)
            {
                LightweightGridData lwgdItem = onGetRealToVirtual(this.usersGrid.SelectedElements[0].ParentElement.Index);
                int selectedusersRow = lwgdItem.Index;

                UserData userItem = currentUsersData[selectedusersRow];
                UserChildData dev = GetSortedChildData(selectedusersRow, this.usersGrid.SelectedElements[0].Index);
                // The device category id chooses the icon shown in the dialog.
                devicesProperty.ImageIndex = ResourceStructures.deviceCategoryImageIndexes[(DeviceCategories)dev.ChildId];
                devicesProperty.Description = dev.Description;

                // A device missing from the policy's device list is logged and the dialog is not
                // shown.
                if (!policiesDevicesList.IsInList(dev.ChildGuid, dev.ChildSerials))
                {
                    GFILog.LogError("Could not find GUID {0} with serials {1} in the internal devices list", dev.ChildGuid, string.Join(", ", dev.ChildSerials));
                    return;
                }
                DeviceRow deviceRowFound = policiesDevicesList.GetDevice(dev.ChildGuid, dev.ChildSerials);
                devicesProperty.DeviceRow = deviceRowFound;
             }
            else
            {
                // In the devices view the selected element is a top-level row, mapped through the
                // alternate virtual-index lookup.
                LightweightGridData lwgdItem = onGetRealToVirtualAlt(this.devicesGrid.SelectedElements[0].Index);

                int selectedusersRow = lwgdItem.Index;

                DeviceData userItem = currentDevicesData[selectedusersRow];
                devicesProperty.ImageIndex = ResourceStructures.deviceCategoryImageIndexes[(DeviceCategories)userItem.DevId];
                devicesProperty.Description = userItem.Description;

                if (!policiesDevicesList.IsInList(userItem.DevGuid, userItem.DevSerials))
                {
                    GFILog.LogError("Could not find GUID {0} with serials {1} in the internal devices list", userItem.DevGuid, string.Join(", ", userItem.DevSerials));
                    return;
                }
                DeviceRow deviceRowFound = policiesDevicesList.GetDevice(userItem.DevGuid, userItem.DevSerials);
                devicesProperty.DeviceRow = deviceRowFound;

            }

            devicesProperty.ShowDialog(this);
            
        }
        #endregion

        private void temporaryTaskPad_LinkClicked(string linkId)
        {
            TemporaryAccess temporaryAccessDialog = new TemporaryAccess();
            temporaryAccessDialog.PoliciesLogging = policiesLogging;
            temporaryAccessDialog.ShowDialog(this);
        }

        private void navPnProtectionPolicies_TreeKeyDown(object sender, KeyEventArgs e)
        {
            // F2 and Delete act only on tree nodes with image index 0 or 7; other nodes ignore
            // them. A selected node must exist.
            if (navPnProtectionPolicies.SelectedNode.ImageIndex != 0 &&
                navPnProtectionPolicies.SelectedNode.ImageIndex != 7)
            {
                return;
            }
            if (e.KeyCode == Keys.F2)
            {
                navPnProtectionPolicies.SelectedNode.Text = navPnProtectionPolicies.SelectedNode.Text;
                navPnProtectionPolicies.SelectedNode.BeginEdit();
            }
            else if (e.KeyCode == Keys.Delete &&
                     !navPnProtectionPolicies.SelectedNode.IsEditing)
            {
                deleteToolStripMenuItem_Click(null, null);
            }
        }

        private void securityLinkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            temporaryTaskPad_LinkClicked(ProtectionPoliciesPlugin.TemporaryAccessTaskPadActions.GrantAccess.ToString());
        }

        /// <summary>
        /// Validates if the selected policy is a preconfigured policy
        /// </summary>
        /// <param name="policyName">name of the policy to validate</param>
        /// <returns>true if it is a preconfigured one, false if not</returns>
        private bool IsPreconfiguredPolicy(string policyName)
        {
            // Exact, case-sensitive comparison against each preconfigured name.
            for (int i = 0; i < preconfiguredPolicies.Length; i++)
            {
                if (preconfiguredPolicies[i] == policyName)
                {
                    return true;
                }
            }
            return false;
        }

        private void propertiesToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            propertiesToolStripMenuItem_Click(sender, e);
        }

        private void actionHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            LaunchHelp(topicIdProtectionPolicies);
        }

        /// <summary>
        /// Centres the no-permissions label horizontally in pnSecurity, 38 pixels below the top of
        /// whichever grid is visible. For example, with a width of 600 and a label width of 200, x
        /// is Left + 200.
        /// </summary>
        private void pnSecurity_Resize(object sender, EventArgs e)
        {
            if (lblNoPermissions.Visible)
            {
                if (usersGrid.Visible)
                {
                    lblNoPermissions.Location = new Point(pnSecurity.Left + (pnSecurity.Width - lblNoPermissions.Width) / 2, usersGrid.Top + 38);
                }
                else
                {
                    lblNoPermissions.Location = new Point(pnSecurity.Left + (pnSecurity.Width - lblNoPermissions.Width) / 2, devicesGrid.Top + 38);
                }
            }
        }

        private void devicesGrid_BeforeExpand(object sender, GridRowExpandCollapseEventArgs e)
        {
            devicesGridExpandRow(e.Row);
        }

        private void devicesGridExpandRow(GridRow row)
        {
            LightweightGridData lw = onGetRealToVirtualAlt(row.Index);
            if (!currentExpandeddevices.Contains(lw.TheUid))
            {
                currentExpandeddevices.Add(lw.TheUid);
            }

        }

        private void devicesGrid_BeforeCollapse(object sender, GridRowExpandCollapseEventArgs e)
        {
            devicesGridCollapseRow(e.Row);
        }

        private void devicesGridCollapseRow(GridRow row)
        {
            LightweightGridData lw = onGetRealToVirtualAlt(row.Index);
            if (currentExpandeddevices.Contains(lw.TheUid))
            {
                currentExpandeddevices.Remove(lw.TheUid);
            }

        }

        /// <summary>
        /// The context menu currently assigned to the visible grid shows which level is selected.
        /// The first-level menu leads to deleting whole permissions, and the grid menu to deleting
        /// the selected ones. Focus returns to the policy tree afterwards.
        /// </summary>
        private void actionUnifiedDeleteSecurity_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (usersDevicesViewEnabled)
            {
                if (usersGrid.ContextMenuStrip == securityFirstLevelMenu)
                {
                    deletePermissionsToolStripMenuItem_Click(null, null);
                }
                else if( usersGrid.ContextMenuStrip == securityMenuGrid)
                {
                    deleteSelectedPermissionsToolStripMenuItem_Click(null,null);
                }
            }
            else
            {
                if (devicesGrid.ContextMenuStrip == securityFirstLevelMenu)
                {
                    deletePermissionsToolStripMenuItem_Click(null, null);
                }
                else if( devicesGrid.ContextMenuStrip == securityMenuGrid)
                {
                    deleteSelectedPermissionsToolStripMenuItem_Click(null,null);
                }
            }
            this.navPnProtectionPolicies.Focus();
        }

        /// <summary>
        /// Both branches end in the same handler, because propertiesToolStripMenuItem1_Click
        /// forwards to propertiesToolStripMenuItem_Click.
        /// </summary>
        private void actionSecurityProperty_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (usersDevicesViewEnabled)
            {
                propertiesToolStripMenuItem_Click(null,null);
            }
            else
            {
                propertiesToolStripMenuItem1_Click(null,null);
            }
        }

        private void navPnProtectionPolicies_AfterExpand(object sender, TreeViewEventArgs e)
        {
            // The tree is resized within its minimum and maximum size after every expand or
            // collapse.
            this.navPnProtectionPolicies.AutoResize(GetTreeMinSize(),GetTreeMaxSize());
        }

        private void navPnProtectionPolicies_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            this.navPnProtectionPolicies.AutoResize(GetTreeMinSize(), GetTreeMaxSize());
        }


        /// <summary>
        /// In the users view, expand-all stays enabled while fewer users are expanded than the
        /// policy's total of non-power users. The dictionary must already hold an entry for the
        /// selected policy GUID, or the lookup throws. In the devices view, the count is compared
        /// with the grid's row count.
        /// </summary>
        private void securityMenuGrid_Opening(object sender, CancelEventArgs e)
        {
            if (usersDevicesViewEnabled)
            {
                string policyGuid = policies.GetProperty("policyGUID");
                int totalusers = usersTotalNonPowerusersDictionary[policyGuid];

                ColapseAllMenuItem.Enabled = (currentExpandedusers.Count > 0);
                ExpandAllMenuItem.Enabled = (currentExpandedusers.Count < totalusers);
            }
            else
            {
                ColapseAllMenuItem.Enabled = (currentExpandeddevices.Count > 0);
                ExpandAllMenuItem.Enabled = (currentExpandeddevices.Count < devicesGrid.Rows.Count);
            }

        }

        private void securityFirstLevelMenu_Opening(object sender, CancelEventArgs e)
        {
            if (usersDevicesViewEnabled)
            {
                string policyGuid = policies.GetProperty("policyGUID");
                int totalusers = usersTotalNonPowerusersDictionary[policyGuid];

                ColapseAllMenuItem2.Enabled = (currentExpandedusers.Count > 0);
                ExpandAllMenuItem2.Enabled = (currentExpandedusers.Count < totalusers);
            }
            else
            {
                ColapseAllMenuItem2.Enabled = (currentExpandeddevices.Count > 0);
                ExpandAllMenuItem2.Enabled = (currentExpandeddevices.Count < devicesGrid.Rows.Count);
            }
        }

        /// <summary>
        /// Only rows that have nested rows and are not yet expanded are changed. Each one is
        /// expanded and recorded in the tracking set.
        /// </summary>
        private void ExpandAllMenuItem2_Click(object sender, EventArgs e)
        {
            if (usersDevicesViewEnabled)
            {
                for (int i = 0; i < usersGrid.Rows.Count; i++)
                {
                    if ((usersGrid.Rows[i].NestedRows.Count > 0) && !usersGrid.Rows[i].Expanded)
                    {
                        usersGrid.Rows[i].Expanded = true;
                        usersGridExpandRow(usersGrid.Rows[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < devicesGrid.Rows.Count; i++)
                {
                    if ((devicesGrid.Rows[i].NestedRows.Count > 0) && !devicesGrid.Rows[i].Expanded)
                    {
                        devicesGrid.Rows[i].Expanded = true;
                        devicesGridExpandRow(devicesGrid.Rows[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Collapses only expanded rows that have nested rows, removing each from the tracking set.
        /// </summary>
        private void ColapseAllMenuItem2_Click(object sender, EventArgs e)
        {
            if (usersDevicesViewEnabled)
            {
                for (int i = 0; i < usersGrid.Rows.Count; i++)
                {
                    if ((usersGrid.Rows[i].NestedRows.Count > 0) && usersGrid.Rows[i].Expanded)
                    {
                        usersGrid.Rows[i].Expanded = false;
                        usersGridColapseRow(usersGrid.Rows[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < devicesGrid.Rows.Count; i++)
                {
                    if ((devicesGrid.Rows[i].NestedRows.Count > 0) && devicesGrid.Rows[i].Expanded)
                    {
                        devicesGrid.Rows[i].Expanded = false;
                        devicesGridCollapseRow(devicesGrid.Rows[i]);
                    }
                }
            }
        }

        /// <summary>
        /// The four expand and collapse menu items share the two implementations above.
        /// </summary>
        private void ExpandAllMenuItem_Click(object sender, EventArgs e)
        {
            ExpandAllMenuItem2_Click(null, null);
        }

        private void ColapseAllMenuItem_Click(object sender, EventArgs e)
        {
            ColapseAllMenuItem2_Click(null, null);
        }

        private void expandAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ExpandAllMenuItem2_Click(null, null);
        }

        private void colapseAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ColapseAllMenuItem2_Click(null, null);
        }

        /// <summary>
        /// Ctrl+D deploys only while the band label is visible. Returning true consumes the key;
        /// otherwise normal dialog-key handling runs.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (this.labelBand.Visible && keyData == (Keys.D | Keys.Control))
            {
                deployAgentsToolStripMenuItem1_Click(null, null);
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        private void securityTreeMenu_Opening(object sender, CancelEventArgs e)
        {
            if (usersDevicesViewEnabled)
            {
                string policyGuid = policies.GetProperty("policyGUID");
                int totalusers = usersTotalNonPowerusersDictionary[policyGuid];

                expandAllToolStripMenuItem.Enabled = (currentExpandedusers.Count < totalusers);
                colapseAllToolStripMenuItem.Enabled = (currentExpandedusers.Count > 0);
            }
            else
            {
                colapseAllToolStripMenuItem.Enabled = (currentExpandeddevices.Count > 0);
                expandAllToolStripMenuItem.Enabled = (currentExpandeddevices.Count < devicesGrid.Rows.Count);
            }
            // Adding permissions is disabled under an invalid license or an expired evaluation
            // license, using the same test as the tree menu.
            LicenseValidator opLice = new LicenseValidator(new ESECCrmi.Licensing().GetLicenseKey());
            bool licenseExpired = opLice.IsValid && opLice.IsEvaluation && opLice.IsExpired;
            bool licenseInvalid = !opLice.IsValid;
            this.addNewPermissionsToolStripMenuItem.Enabled = (!licenseExpired && !licenseInvalid);
        }

        /// <summary>
        /// Writes the selected policy's GUID as DefaultPolicy inside a Begin/Commit pair. It then
        /// hides the link and marks the tree node as the default.
        /// </summary>
        private void policySetDefaultPolicy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {            
            ESECCrmi.Settings.AutoProtectSettings autoProtSettings = new ESECCrmi.Settings.AutoProtectSettings();
            autoProtSettings.Begin();
            String guid = policies.GetProperty("policyGUID");
            autoProtSettings.SetProperty("DefaultPolicy", policies.GetProperty("policyGUID"));
            autoProtSettings.Commit();
            this.policySetDefaultPolicy.Visible = false;
            ShowAsDefaultNode(this.navPnProtectionPolicies.SelectedNode);
        }

        private void securityAddUsersGroups_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Nothing changes unless the groups dialog returns OK for the current policy name.
            if (WindowsGroupsUtilities.GenerateWindowsGroups(this, policies.GetProperty("policyName")) == DialogResult.OK)
            {
                // The policy's computers are marked for redeployment first. Then only the visible
                // view's worker is stopped, the settings are reloaded and the worker restarted,
                // while the other view is flagged stale.
                this.obsoleteAllComputers();
                if (usersDevicesViewEnabled)
                {                    
                    StopUsersGridWorker();
                    policySettings.Reload();
                    StartUsersGridWorker();
                    deviceViewsNeedsRefreshing = true;
                }
                else
                {
                    StopDevicesGridWorker();
                    policySettings.Reload();                    
                    StartDevicesGridWorker();
                    userViewsNeedsRefreshing = true;
                }
                userTreeListChanged = true;
                devicesTreeListChanged = true;
            }
        }

        private void setAsDefaultPolicyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            policySetDefaultPolicy_LinkClicked(null, null);
        }

        private void deployAgentsToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Both deployment items send "Deploy" to the computers plugin and differ only in the
            // two boolean values passed.
            Framework.SendRequest(this.ID, "idComputers", "Deploy", false, new object[] { true });
        }

        private void scheduleDeploymentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Framework.SendRequest(this.ID, "idComputers", "Deploy", true, new object[] { false });
        }

        private void deploymentTaskPad_LinkClicked(string linkId)
        {
            // Only the DeployThroughAD link id is handled; any other id is ignored.
            if (linkId.Equals(DeploymentTaskPadActions.DeployThroughAD.ToString()))
            {
                SetADDeployment();
            }
            
        }

        /// <summary>
        /// Reset Priority for users.
        /// </summary>
        /// <param name="usersToRefresh">User data to reset priority</param>
        private void resetPriority(List<int> usersToRefresh)
        {
            // For each given user index, the user's devices are renumbered from 1 in their sorted
            // order, and the settings are saved after each user. For example, a sorted order
            // pointing at children 2, 0, 1 gives child 2 priority 1, child 0 priority 2 and child
            // 1 priority 3.
            try
            {
                // ReloadSecurity runs first; the indexes in usersToRefresh are then looked up in
                // currentUsersData.
                ReloadSecurity();


                UserData userData = new UserData();
                int priority = 1;
                for (int i = 0; i < usersToRefresh.Count; i++)
                {
                    userData = currentUsersData[usersToRefresh[i]];
                    priority = 1;
                    for (int j = 0; j < userData.SortedChildData.Count; j++)
                    {
                        this.ChangeSecurityPrioritySettings(usersToRefresh[i], userData.UserChildData[userData.SortedChildData[j].index], priority, false);
                        priority++;
                    }                    
                    policySettings.Save();                    
                }
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Reset priority for all users.
        /// </summary>
        private void resetPriorityForAllUsers()
        {
            // Collects every key of currentUsersData and hands the list to resetPriority, which
            // reloads security again before renumbering.
            try
            {
                ReloadSecurity();
                List<int> usersIds = new List<int>();
                foreach (int userId in currentUsersData.Keys)
                {
                    usersIds.Add(userId);
                }
                resetPriority(usersIds);
            }
            catch (Exception ex)
            {                
            }
        }

        /// <summary>
        /// Cleans used objects
        /// </summary>
        protected override void Dispose(bool disposing)
        {            
            // Disposes the designer components only on an explicit dispose, then lets the base
            // control release its own resources.
            if (disposing && (components != null))
            {                
                components.Dispose();
            }
            base.Dispose(disposing);
        }        
    }
}
