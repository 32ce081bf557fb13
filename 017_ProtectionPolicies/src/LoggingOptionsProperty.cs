/*
 * Edits the Logger node of a PolicySettings object. On Load it reads the two log switches into
 * check boxes, while the six event-type flags on the second tab are read only the first time that
 * tab is selected. Changes to the check boxes or the list mark the page dirty. The SaveData event
 * writes the switches back as "1"/"0" strings, plus the event-type string if that tab was loaded,
 * then saves. MyPolicySettings must be set before the form loads.
 */
using System;
using System.Windows.Forms;
using ESECCrmi;

namespace ProtectionPolicies
{
    public partial class LoggingOptionsProperty : CommonUtils.PropertyPage.PropertyPageBase
    {
        private PolicySettings policySettings;
        string initialEventTypes;
        bool eventTypesInitialized;
        /// <summary>
        /// Set true by SaveData and reset on Shown, so after the page closes it tells the caller
        /// whether anything was saved.
        /// </summary>
        bool contentWasChanged;

        public PolicySettings MyPolicySettings
        {
            get { return policySettings; }
            set { policySettings = value; }
        }

        public bool ContentWasChanged
        {
            get { return contentWasChanged; }
            set { contentWasChanged = value; }
        }

        public LoggingOptionsProperty()
            : base()
        {
            InitializeComponent();
        }

        #region Loading & Initializing Methods
        private void LoggingOptionsProperty_Load(object sender, EventArgs e)
        {
            LoadLoggingOptions();

            eventTypesInitialized = false;
            // Setting the check boxes in LoadLoggingOptions fires their CheckedChanged handlers,
            // which set IsDirty. Clearing it here undoes that, so a freshly opened page is clean.
            IsDirty = false;
            initialEventTypes = null;

            // show the product name into the header title
            Branding branding = new Branding();
            string productName = branding.GetProperty("ProductNameShort");

            propertyPageHeader1.Title = propertyPageHeader1.Title.Replace("[PRODUCT_NAME]", productName);
            // translation for list view
            SetFilterEventsLocalizedNames();
        }

        private void SetFilterEventsLocalizedNames()
        {
            // Each enum value is used as a list index, so the enum order must match the six items
            // added in the designer.
            lvEventTypes.Items[(int)EventTypesCheckedFilterListIndexes.ServiceEvents].Text = Properties.Resources.LoggingServiceEvents;
            lvEventTypes.Items[(int)EventTypesCheckedFilterListIndexes.DeviceConnectedEvents].Text = Properties.Resources.LoggingDeviceConnectedEvents;
            lvEventTypes.Items[(int)EventTypesCheckedFilterListIndexes.DeviceDisconnectedEvents].Text = Properties.Resources.LoggingDeviceDisconnectedEvents;
            lvEventTypes.Items[(int)EventTypesCheckedFilterListIndexes.AccessAllowedEvents].Text = Properties.Resources.LoggingAccessAllowedEvents;
            lvEventTypes.Items[(int)EventTypesCheckedFilterListIndexes.AccessDeniedEvents].Text = Properties.Resources.LoggingAccessDeniedEvents;
            lvEventTypes.Items[(int)EventTypesCheckedFilterListIndexes.EncryptionEvents].Text = Properties.Resources.LoggingEncryptionEvents;
        }

        private void LoadLoggingOptions()
        {
            // If the Logger node is missing, the check boxes keep their designer state.
            if (policySettings.SelectNode("Logger"))
            {
                chkEventLog.Checked = policySettings.GetNodeProperty("windowsLog") == "1";
                chkLogDatabase.Checked = (policySettings.GetNodeProperty("centralDB") == "1");
            }
        }
        #endregion

        #region Event Handlers
        private void chkEventLog_CheckedChanged(object sender, EventArgs e)
        {
            IsDirty = true;
        }

        private void chkLogDatabase_CheckedChanged(object sender, EventArgs e)
        {
            IsDirty = true;
        }

        private void lvEventTypes_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Ignores checks made while LoadEventTypes fills the list. initialEventTypes is
            // already set then, but eventTypesInitialized only becomes true after that method
            // returns.
            if (initialEventTypes == null || eventTypesInitialized == false)
            {
                return;
            }

            IsDirty = true;
        }

        private void SaveLoggingOptions()
        {
            if (policySettings.SelectNode("Logger"))
            {
                if (chkEventLog.Checked)
                    policySettings.SetNodeProperty("windowsLog", "1");
                else
                    policySettings.SetNodeProperty("windowsLog", "0");

                if (chkLogDatabase.Checked)
                    policySettings.SetNodeProperty("centralDB", "1");
                else
                    policySettings.SetNodeProperty("centralDB", "0");

                // Builds one character per list item, in list order. With only the first and third
                // of six items checked, the result is "101000". This is skipped when the filter
                // tab was never opened, so the stored value stays untouched.
                if (eventTypesInitialized)
                {
                    string eventTypesChecked = "";
                    for (int i = 0; i < lvEventTypes.Items.Count; i++)
                    {
                        if (lvEventTypes.Items[i].Checked)
                            eventTypesChecked += "1";
                        else eventTypesChecked += "0";
                    }

                    policySettings.SetNodeProperty("logEventTypes", eventTypesChecked);
                }

                policySettings.Save();
            }
        }

        private void LoggingOptionsProperty_SaveData(bool isNew, CommonUtils.PropertyPage.PropertyPageBase sender)
        {
            SaveLoggingOptions();
            contentWasChanged = true;
        }

        private void LoadEventTypes()
        {
            if (policySettings.SelectNode("Logger"))
            {
                initialEventTypes = policySettings.GetNodeProperty("logEventTypes");
                // A missing or empty value is treated as all six filters off.
                if (initialEventTypes == null || initialEventTypes.Equals(""))
                {
                    // the filter is NOT enabled
                    initialEventTypes = "000000";
                }

                int checkedCnt = 0;

                // Math.Min keeps a stored string that is too short or too long from running past
                // either end. With "11", only the first two items are set and the rest keep their
                // designer state.
                for (int i = 0; i < Math.Min(initialEventTypes.Length, lvEventTypes.Items.Count); i++)
                {
                    lvEventTypes.Items[i].Checked = (initialEventTypes[i] == '1');
                    if (lvEventTypes.Items[i].Checked)
                    {
                        checkedCnt++;
                    }
                }

                lvEventTypes.TotalItemsChecked = checkedCnt;
            }
        }

        private void tabProperties_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 1 is tabPageFilter, the second page added to tabProperties.
            if (tabProperties.SelectedIndex == 1 && !eventTypesInitialized)
            {
                LoadEventTypes();
                eventTypesInitialized = true;
            }
        }
        #endregion

        private void LoggingOptionsProperty_Shown(object sender, EventArgs e)
        {
            contentWasChanged = false;
        }
    }
}
