using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using CommonUtils;
using ESECCrmi;
using ProtectionPolicies.Properties;

namespace ProtectionPolicies
{
    /// <summary>
    /// Grants a computer temporary access to device categories and ports its policy controls. The
    /// user of the computer gives the request code its agent shows (the computer name, Base64
    /// encoded); the dialog answers with an unlock code naming the categories, ports and days,
    /// signed with the computer's policy guid, which the agent holds in its policy file.
    /// </summary>
    public partial class TemporaryAccess : Form
    {
        #region Fields

        /// <summary>
        /// Kind and number of a checked entry.
        /// </summary>
        private class AccessObject
        {
            public bool IsPort;
            public int Id;
        }

        #endregion

        #region Properties

        public PoliciesLogging PoliciesLogging { get; set; }

        #endregion

        #region Constructor

        public TemporaryAccess()
        {
            InitializeComponent();
            foreach (KeyValuePair<ResourceStructures.DeviceCategories, string> category in ResourceStructures.deviceCategoryNames)
            {
                lvAccess.Items.Add(new ListViewItem(category.Value) { Tag = new AccessObject { Id = (int)category.Key } });
            }
            foreach (KeyValuePair<ResourceStructures.DevicePorts, string> port in ResourceStructures.portsNames)
            {
                lvAccess.Items.Add(new ListViewItem(port.Value) { Tag = new AccessObject { IsPort = true, Id = (int)port.Key } });
            }
        }

        #endregion

        #region Events

        private void btnGenerate_Click(object sender, EventArgs e)
        {
            tbUnlockCode.Text = "";

            string computerName = DecodeRequestCode(tbRequestCode.Text.Trim());
            if (string.IsNullOrEmpty(computerName))
            {
                MsgBox.Show(Resources.TemporaryAccessInvalidKey, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Computers computers = new Computers("ProtectionPolicies.TemporaryAccess");
            computers.Begin();
            Computer computer = computers.GetComputerByName(computerName);
            computers.Cancel();
            if (computer == null || string.IsNullOrEmpty(computer.PolicyGuid))
            {
                MsgBox.Show(Resources.MissingProtectionPolicy, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (computer.PendingDeployment && computer.DeploymentType == (int)ESECCrmi.DeploymentType.dtUninstall)
            {
                MsgBox.Show(Resources.TemporaryAccessUninstallPending, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (lvAccess.CheckedItems.Count == 0)
            {
                MsgBox.Show(Resources.NoDeviceCatPortSelected, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (tbDays.Text.Trim().Length == 0)
            {
                MsgBox.Show(Resources.NoPeriodSpecified, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            int days;
            if (!int.TryParse(tbDays.Text.Trim(), out days) || days <= 0)
            {
                MsgBox.Show(Resources.InvalidPeriodSpecified, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Only what the computer's policy controls can be unlocked.
            PolicySettings policySettings = new PolicySettings(computer.PolicyGuid);
            string controlledCategories = policySettings.SelectNode("ControlledDeviceCategories") ? policySettings.GetNodeProperty("deviceCategory") : "";
            string controlledPorts = policySettings.SelectNode("ControlledPorts") ? policySettings.GetNodeProperty("ports") : "";
            char[] categories = new string('0', ResourceStructures.deviceCategoryNames.Count).ToCharArray();
            char[] ports = new string('0', ResourceStructures.portsNames.Count).ToCharArray();
            foreach (ListViewItem item in lvAccess.CheckedItems)
            {
                AccessObject accessObject = (AccessObject)item.Tag;
                string controlled = accessObject.IsPort ? controlledPorts : controlledCategories;
                if (accessObject.Id >= controlled.Length || controlled[accessObject.Id] != '1')
                {
                    MsgBox.Show(Resources.TemporaryAccessNotControlled + " (" + item.Text + ")", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                (accessObject.IsPort ? ports : categories)[accessObject.Id] = '1';
            }

            tbUnlockCode.Text = CreateUnlockCode(computerName, new string(categories), new string(ports), days, computer.PolicyGuid);
            if (PoliciesLogging != null)
            {
                PoliciesLogging.AddLog(Resources.ActionLogCreateTempKey + " " + computerName + ": " + days.ToString() + " day(s)");
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The computer name a request code carries, or null when the code is not one.
        /// </summary>
        private static string DecodeRequestCode(string requestCode)
        {
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(requestCode)).Trim();
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// Categories-ports-days-signature, the signature being the first 8 bytes (hex) of the
        /// HMAC-SHA256 of "computer|categories|ports|days" keyed with the policy guid.
        /// </summary>
        private static string CreateUnlockCode(string computerName, string categories, string ports, int days, string policyGuid)
        {
            string payload = categories + "-" + ports + "-" + days.ToString();
            using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(policyGuid.Replace("-", "").ToLowerInvariant())))
            {
                byte[] signature = hmac.ComputeHash(Encoding.UTF8.GetBytes(computerName.ToUpperInvariant() + "|" + payload));
                return payload + "-" + BitConverter.ToString(signature, 0, 8).Replace("-", "");
            }
        }

        #endregion
    }
}
