/*
 * Runs a wizard dialog that gathers computer names and IPv4 addresses into one case-insensitive
 * list, checks the license, and writes the entries to the shared CRMI computer store as pending
 * install deployments. With NoPolicySelection true (the constructor's setting), only the computers
 * page shows: entries come from the text box, address ranges, a text file, the domain browser or
 * the stored-domain selector. With it false, the policy page comes first; choosing a policy
 * reloads the list from SelectedComputers and goes down the same license-and-save path. Saving and
 * file import run on background threads and report back through Invoke, while ThreadIsWorking
 * ("true" or "false") disables the buttons and blocks closing. The caller must set CrmiComputers,
 * CrmiComputersLock and, for policy logging, PoliciesLogging before Next is pressed.
 */
using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

using ESECCrmi;
using InteropUtils = CommonUtils.Interop.InteropUtils.InteropUtils;
using Microsoft.Win32;
using GfiLogging;
using CommonUtils;
using ProtectionPolicies;
using General;

using CommonUtils.Computers;
using OpCommon.Computers;
using Computer = ESECCrmi.Computer;
using ControlModelingEntities;
using ObjectPickerUtilities = DeviceScan.ObjectPickerUtilities;

namespace Computers
{
    public class AddComputers : System.Windows.Forms.Form
    {
        /// <summary>
        /// Its values are cast to int and stored in Computer.DeploymentType; SaveComputers only
        /// ever uses Install.
        /// </summary>
        private enum DeploymentType
        {
            Install = 0,
            Uninstall = 1,
            Update = 2
        }

        /// <summary>
        /// Result of GetItemType: IPRange only when both sides of a dash parse as addresses,
        /// Computer in every other case.
        /// </summary>
        private enum ItemType
        {
            Computer,
            IPRange
        }

		/// <summary>
		/// File name joined to the CRMI DataDir path in btnSelect_Click, so the domain list from
		/// the selector dialog is kept between openings.
		/// </summary>
		private const string domainsXmlFile = "toolcfg_StoredDomains.xml";

		/// <summary>
		/// Set by pageComputers_CloseFromNext when a license check fails; FormClosing then cancels
		/// a close that carries DialogResult.OK.
		/// </summary>
		bool cancelClose = false;

        /// <summary>
        /// Key is the lowercased name and value is the name as entered, so "PC1" and "pc1" count as
        /// one entry while display keeps the typed case. Keys stay sorted, which GetSortedComputer
        /// relies on to map list view rows.
        /// </summary>
        SortedList<string, string> computersList;
        /// <summary>
        /// Only flips which end of computersList row 0 reads from; the list itself is never
        /// re-sorted.
        /// </summary>
        bool sortedAscending;
        List<PolicyEntry> policiesList = null;
        /// <summary>
        /// Each entry records a position in policiesList; GetPolicy reads these entries in order,
        /// or in reverse, as the displayed rows.
        /// </summary>
        MySortedList sortedPoliciesList = null;
        bool policiesSortedAscending = false;
        private PoliciesLogging policiesLogging = null;
        public PoliciesLogging PoliciesLogging { get { return policiesLogging; } set { policiesLogging = value; } }

        private CRMIIni crmiIni = null;
        /// <summary>
        /// Supplied by the caller and taken with Monitor.Enter around every use of crmiComputers,
        /// both on the UI thread and on the save thread.
        /// </summary>
        private object crmiComputersLock = null;
        public object CrmiComputersLock { set { crmiComputersLock = value; } }
        /// <summary>
        /// Read inside Begin/Cancel in the license check and inside Begin/Commit in SaveComputers.
        /// </summary>
        private ESECCrmi.Computers crmiComputers = null;
        public ESECCrmi.Computers CrmiComputers { set { crmiComputers = value; } }
        public delegate void LoadComputersFinished();
        public delegate void SaveComputersFinished();
        public delegate void SaveComputersProgressNotify();
        /// <summary>
        /// Reset to false when saving starts, set to true once at least one computer is added or
        /// has a policy assigned.
        /// </summary>
        private bool computersCrmiChanged = false;
        public bool ComputersCrmiChanged
        {
            get { return computersCrmiChanged; }
            set { computersCrmiChanged = value; }
        }

        /// <summary>
        /// Address prefixes such as "10.0.0." and the final octets of the two ends of a range;
        /// GetItemType fills them and btnAdd_Click and AddRangeOfIp read them.
        /// </summary>
        private string strIpBase1 = "";
        private string strIpBase2 = "";
        /// <summary>
        /// Given to every computer that is added or newly assigned; a null value is stored as an
        /// empty string.
        /// </summary>
        private string policyGuid = null;
        public string PolicyGuid { get { return policyGuid; } set { policyGuid = value; } }
        private string groupGuid = null;
        /// <summary>
        /// A null value reads back as "", so SaveComputers never writes null into
        /// Computer.GroupGuid.
        /// </summary>
        public string GroupGuid { get { if (groupGuid != null)return groupGuid; return ""; } set { groupGuid = value; } }

        /// <summary>
        /// Names of computers that already have a policy, joined with ", "; OnSaveComputersFinished
        /// trims it and shows it.
        /// </summary>
        private string controlledComputers = "";

        private bool noPolicySelection = false;
        /// <summary>
        /// Rebuilds the wizard's page list: true leaves only the computers page, false puts the
        /// policy page first as the finish page and removes the computers page. The Contains checks
        /// let the setter run more than once without adding a page twice.
        /// </summary>
        public bool NoPolicySelection
        {
            get { return noPolicySelection; }
            set
            {
                noPolicySelection = value;

                if (noPolicySelection)
                {
                    wizard1.Pages.Remove(pageProtectionPolicy);

                    if (!wizard1.Pages.Contains(pageComputers))
                    {
                        wizard1.Pages.Add(pageComputers);
                    }
                }
                else
                {
                    pageProtectionPolicy.IsFinishPage = true;

                    if (!wizard1.Pages.Contains(pageProtectionPolicy))
                    {
                        wizard1.Pages.Insert(0, pageProtectionPolicy);
                    }
                    if (wizard1.Pages.Contains(pageComputers))
                    {
                        wizard1.Pages.Remove(pageComputers);
                    }
                }
            }
        }

        /// <summary>
        /// Names supplied by the caller; the policy page and pageComputers_ShowFromNext copy them
        /// into computersList, and SaveComputers removes from it the names that already had a
        /// policy.
        /// </summary>
        private List<string> selectedComputers = null;
        public List<string> SelectedComputers
        {
            get { return selectedComputers; }
            set { selectedComputers = value; }
        }

        /// <summary>
        /// Final octets of the range ends, paired with strIpBase1 and strIpBase2.
        /// </summary>
        private int lastByte1;
        private int lastByte2;
        /// <summary>
        /// Collects the display name of each computer that was added or got the policy during
        /// SaveComputers.
        /// </summary>
        private List<string> savedComputers;
        public List<string> SavedComputers
        {
            get { return savedComputers; }
            set { savedComputers = value; }
        }

        /// <summary>
        /// The save thread writes the percentage here as text and then invokes
        /// OnSaveComputersProgressNotify, which puts it in the window title.
        /// </summary>
        string progressValue = "0";
        public string ProgressValue
        {
            get
            {
                string progress = null;
                lock (progressValue)
                {
                    progress = progressValue;
                }
                return progress;
            }
            set
            {
                lock (progressValue)
                {
                    progressValue = value;
                }
            }
        }

        /// <summary>
        /// Set on the UI thread before the import thread starts and read by that thread to open the
        /// file.
        /// </summary>
        string safeFileName = "";
        bool failedToImport = false;
        private string SafeFileName
        {
            get
            {
                string fileName = "";
                lock (safeFileName)
                {
                    fileName = safeFileName;
                }
                return fileName;
            }
            set { lock (safeFileName) { safeFileName = value; } }
        }

        /// <summary>
        /// Setting "true" disables the five list-editing buttons and shows the wait cursor; any
        /// other value enables them and re-evaluates Add from the text box. Callers set it only on
        /// the UI thread, including through Invoke at the end of background work.
        /// </summary>
        string threadIsWorking = "";
        public string ThreadIsWorking
        {
            set
            {
                threadIsWorking = value;

                btnAdd.Enabled = !(threadIsWorking == "true");
                btnRemove.Enabled = !(threadIsWorking == "true");
                btnSelect.Enabled = !(threadIsWorking == "true");
                btnFromDomain.Enabled = !(threadIsWorking == "true");
                btnImport.Enabled = !(threadIsWorking == "true");

                if (!(threadIsWorking == "true"))
                {
                    edComputer_TextChanged(null, null);
                }

                //Cursor
                if (threadIsWorking == "true")
                {
                    this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                }
                else
                {
                    this.Cursor = System.Windows.Forms.Cursors.Default;
                }
            }
            get { return threadIsWorking; }
        }

        private System.ComponentModel.IContainer components;
        private CommonUtils.Wizard.Wizard wizard1;
        private CommonUtils.Wizard.WizardPage pageComputers;
        private System.Windows.Forms.Label label1;
        private CommonUtils.Wizard.Header header1;
        private System.Windows.Forms.TextBox edComputer;
        private CommonUtils.VirtualListView lvComputers;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnFromDomain;
        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.ImageList globalImages;

        private CommonUtils.Wizard.WizardPage pageProtectionPolicy;
        private CommonUtils.Wizard.Header header2;
        private System.Windows.Forms.Label label2;
        private CommonUtils.VirtualListView vlvPolicies;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Timer timerComputers;

        /// <summary>
        /// Computer-only mode is the default; a caller wanting the policy page sets
        /// NoPolicySelection to false after construction.
        /// </summary>
        public AddComputers()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            crmiIni = new ESECCrmi.CRMIIni();

            computersList = new SortedList<string, string>();
            policiesList = new List<PolicyEntry>();
            sortedPoliciesList = new MySortedList();
            sortedAscending = true;
            policiesSortedAscending = true;

            NoPolicySelection = true;

            savedComputers = new List<string>();
        }

        /// <summary>
        /// Add is enabled only for non-empty text and then becomes the accept button, so Enter adds
        /// the typed entry.
        /// </summary>
        private void edComputer_TextChanged(object sender, System.EventArgs e)
        {
            btnAdd.Enabled = edComputer.Text.Length > 0;
            if (btnAdd.Enabled && AcceptButton != btnAdd)
                AcceptButton = btnAdd;
        }

        /// <summary>
        /// In computer-only mode, sets the button states and focuses the text box. Otherwise it
        /// loads the policies and runs the selection handler so Next stays disabled until a policy
        /// is picked.
        /// </summary>
        private void AddComputers_Load(object sender, System.EventArgs e)
        {
            if (noPolicySelection)
            {
                edComputer_TextChanged(null, null);

                ToggleEnableButtons();

                ActiveControl = edComputer;
                return;
            }

            LoadProtectionPolicies();

            vlvPolicies_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Walks the policy cursor from MoveFirstPolicy until MoveNextPolicy returns false, and
        /// clears both lists first so a reload does not duplicate entries.
        /// </summary>
        private void LoadProtectionPolicies()
        {
            policiesList.Clear();
            sortedPoliciesList.Clear();

            Policies policies = new Policies();
            bool result = policies.MoveFirstPolicy();
            while (result)
            {
                int position = policiesList.Count;

                PolicyEntry entry = new PolicyEntry();
                entry.Description = policies.GetProperty("policyName");
                entry.PolicyGuid = policies.GetProperty("policyGUID");
                policiesList.Add(entry);

                // The value is the entry's position in policiesList, which GetPolicy uses to get
                // from a displayed row back to the entry.
                sortedPoliciesList.Add(entry.Description, position);

                result = policies.MoveNextPolicy();
            }

            vlvPolicies.VirtualListSize = policiesList.Count;
        }

        /// <summary>
        /// Runs on the import thread for each line of the file: only the line is read, never the
        /// text box (GetItemType). A range is neither an address nor a name, so it is refused.
        /// </summary>
        private bool TextValidAsComputerIp(string text)
        {
            string strIpBase;
            int lastByte;
            //Check for valid IP.
            if (IsValidIP(text, out strIpBase, out lastByte, true))
                return true;
            //Check for valid Computer Name.
            if (IsValidComputer(text))
                return true;
            return false;
        }

        /// <summary>
        /// Tries an address range first, then a single address, then a computer name; the text is
        /// added trimmed, so surrounding spaces never reach the list. For example, "web-01" is not
        /// a range because "web" is no address, then it fails as an address and passes as a name.
        /// </summary>
        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            if (GetItemType() == ItemType.Computer)
            {
                string strIpBase;
                int lastByte;
                //Check for valid IP.
                if (IsValidIP(edComputer.Text, out strIpBase, out lastByte, true))
                {
                    AddComputer(edComputer.Text.Trim());
                    ToggleEnableButtons();
                    edComputer.SelectAll();
                    edComputer.Focus();

                    return;
                }

                //Check for valid Computer Name.
                if (IsValidComputer(edComputer.Text))
                {
                    AddComputer(edComputer.Text.Trim());
                    ToggleEnableButtons();
                    edComputer.SelectAll();
                    edComputer.Focus();

                    return;
                }
                MsgBox.Show(Properties.Resources.AddComputersInvalidIPComputer, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (GetItemType() == ItemType.IPRange)
            {
                if (strIpBase1.Equals(strIpBase2) == false)
                {
                    MsgBox.Show(Properties.Resources.AddComputersInvalidRange, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (lastByte1 > lastByte2)
                {
                    MsgBox.Show(Properties.Resources.AddComputersInvalidRange, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                AddRangeOfIp();
                ToggleEnableButtons();
                edComputer.SelectAll();
                edComputer.Focus();

            }
        }

        /// <summary>
        /// Remove needs a selected row and Next needs at least one computer in the list.
        /// </summary>
        private void ToggleEnableButtons()
        {
            btnRemove.Enabled = lvComputers.SelectedIndices.Count > 0;
            wizard1.NextEnabled = computersList.Count > 0;
        }

        /// <summary>
        /// Touches no control, so the import thread can call it; the list view is resized later in
        /// OnLoadComputersFinished on the UI thread.
        /// </summary>
        private void AddComputerFromThread(string computerName)
        {
            if (computersList.ContainsKey(computerName.ToLower()))
                return;
            computersList.Add(computerName.ToLower(), computerName);
        }

        /// <summary>
        /// Skips duplicates by lowercased key, and after each addition resizes the virtual list so
        /// the new row can be drawn.
        /// </summary>
        private void AddComputer(string computerName)
        {
            if (computersList.ContainsKey(computerName.ToLower()))
                return;
            computersList.Add(computerName.ToLower(), computerName);
            lvComputers.VirtualListSize = computersList.Count;
            this.lvComputers.Refresh();
            InteropUtils.CreateHoverSelectionForListView(this.lvComputers);

        }

        private void AddRangeOfIp()
        {
            for (int i = lastByte1; i <= lastByte2; i++)
            {
                if (!computersList.ContainsKey(strIpBase1 + i.ToString()))
                {
                    computersList.Add(strIpBase1 + i.ToString(), strIpBase1 + i.ToString());
                }
            }
            lvComputers.VirtualListSize = computersList.Count;
            this.lvComputers.Refresh();
            InteropUtils.CreateHoverSelectionForListView(this.lvComputers);
        }

        /// <summary>
        /// Besides classifying the text, this fills strIpBase1, strIpBase2, lastByte1 and
        /// lastByte2, which btnAdd_Click checks and AddRangeOfIp uses, so it must run before either
        /// of them.
        /// </summary>
        private ItemType GetItemType()
        {
            //Check for IP Address range.
            if (this.edComputer.Text.IndexOf("-") >= 0)
            {
                // Splits at the first dash only, so "a-b-c" yields "a" and "b-c", and the second
                // side then fails to parse.
                string strIp1 = this.edComputer.Text.Substring(0, this.edComputer.Text.IndexOf("-"));
                string strIp2 = this.edComputer.Text.Substring(this.edComputer.Text.IndexOf("-") + 1);
                // Clears the range fields first so that text without a valid range leaves no
                // values behind from earlier input.
                strIpBase1 = "";
                lastByte1 = 0;
                strIpBase2 = "";
                lastByte2 = 0;
                if (IsValidIP(strIp1, out strIpBase1, out lastByte1, false) &&
                    IsValidIP(strIp2, out strIpBase2, out lastByte2, false))
                {
                    return ItemType.IPRange;
                }
                return ItemType.Computer;
            }
            return ItemType.Computer;
        }

        /// <summary>
        /// Accepts a name with at most one period and something after it. For example, "pc1" and
        /// "pc1.corp" pass, while "pc1.corp.local", ".pc1", "pc1." and "12345" fail.
        /// </summary>
        private bool IsValidComputer(string strComputer)
        {
            strComputer = strComputer.Trim();

            if (strComputer == null || strComputer == "" ||
               strComputer.Trim() == "" || strComputer[0] == '.')
            {
                return false;
            }

            // A period other than a leading one splits the name from a single domain part.
            int periodIndex = strComputer.IndexOf('.');

            if (periodIndex != -1)
            {
                int secondPeriodIndex = strComputer.IndexOf('.', periodIndex + 1);
                if (secondPeriodIndex != -1)
                    return false;

                string domain;
                domain = strComputer.Substring(periodIndex + 1);
                if (domain.Equals(""))
                    return false;
            }

            // Any of these characters, a space included, rejects the name; a dash and an
            // underscore are allowed.
            String unwantedChars = @"~!@#$^&*()=+[]{}\|;:'"",<>/? ";

            if (strComputer.LastIndexOfAny(unwantedChars.ToCharArray()) != -1)
                return false;

            // A name made only of digits is refused.
            if (IsNumber(strComputer))
                return false;

            return true;
        }

        /// <summary>
        /// True only for one or more ASCII digits and nothing else; an empty string returns false.
        /// </summary>
        private static bool IsNumber(string inputString)
        {
            System.Text.RegularExpressions.Regex regExp = new System.Text.RegularExpressions.Regex("^[0-9]+$");
            return regExp.IsMatch(inputString);
        }

        public static bool IsValidIP(string strIp, out string ipBase, out int lastByte, bool logError)
        {
            strIp = strIp.Trim();
            ipBase = "";
            lastByte = 0;

            if (strIp.Equals("") == true)
                return false;

            int startIndex = 0;
            int index = strIp.IndexOf(".", startIndex);
            if (index == -1)
                return false;
            string strIp1 = strIp.Substring(startIndex, index - startIndex);
            if ((strIp1.Trim() == "" || !IsNumber(strIp1)))
            {
                return false;
            }

            startIndex = index + 1;
            index = strIp.IndexOf(".", startIndex);
            if (index == -1)
                return false;
            string strIp2 = strIp.Substring(startIndex, index - startIndex);
            if (strIp2.Trim() == "" || !IsNumber(strIp2))
                return false;

            startIndex = index + 1;
            index = strIp.IndexOf(".", startIndex);
            if (index == -1)
                return false;
            string strIp3 = strIp.Substring(startIndex, index - startIndex);
            if (strIp3.Trim() == "" || !IsNumber(strIp3))
                return false;

            // The fourth part is everything after the third period, so any extra period lands here
            // and fails the digit test.
            string strIp4 = strIp.Substring(index + 1);
            if (strIp4.Trim() == "" || !IsNumber(strIp4))
                return false;

            // A part longer than three digits is out of range, and past 16 bits it would not convert.
            if ((strIp1.Length > 3 || Convert.ToInt16(strIp1) < 1 || Convert.ToInt16(strIp1) > 254))
                return false;
            if ((strIp2.Length > 3 || Convert.ToInt16(strIp2) < 0 || Convert.ToInt16(strIp2) > 255))
                return false;
            if ((strIp3.Length > 3 || Convert.ToInt16(strIp3) < 0 || Convert.ToInt16(strIp3) > 255))
                return false;
            if ((strIp4.Length > 3 || Convert.ToInt16(strIp4) < 1 || Convert.ToInt16(strIp4) > 254))
                return false;
            // The prefix keeps its trailing period so the caller can append a last octet directly.
            ipBase = strIp1.Trim() + "." + strIp2.Trim() + "." + strIp3.Trim() + ".";
            lastByte = Convert.ToInt16(strIp4);

            return true;
        }

        /// <summary>
        /// Maps a display row to a key in computersList, counting from the end when sorting
        /// descends; for 5 entries in descending order, row 0 reads key 4. A row past the end
        /// returns "".
        /// </summary>
        private string GetSortedComputer(int index)
        {
            if (computersList.Keys.Count <= index)
                return "";

            if (sortedAscending)
                return computersList[computersList.Keys[index]];
            // Goes through the key to the stored value so the name appears in the case it was
            // entered.
            return computersList[computersList.Keys[computersList.Keys.Count - index - 1]];
        }

        /// <summary>
        /// The virtual list view asks for each cell's text here; only the first column has content.
        /// </summary>
        private void lvComputers_QueryItemText(int item, int subItem, out string text)
        {
            text = "";
            if (subItem == 0)
            {
                text = GetSortedComputer(item);
            }
        }

        /// <summary>
        /// Every computer row shows image 0 in its first column.
        /// </summary>
        private void lvComputers_QueryItemImage(int item, int subItem, out int imageIndex)
        {
            imageIndex = -1;

            if (subItem == 0)
            {
                imageIndex = 0;
            }
        }

        /// <summary>
        /// Resolves every selected row to a name before removing anything, because each removal
        /// shifts the rows that follow.
        /// </summary>
        private void btnRemove_Click(object sender, System.EventArgs e)
        {
            List<string> deleteList = new List<string>();
            for (int i = 0; i < lvComputers.SelectedIndices.Count; i++)
            {
                deleteList.Add(GetSortedComputer(lvComputers.SelectedIndices[i]));
            }
            for (int i = 0; i < deleteList.Count; i++)
            {
                computersList.Remove(deleteList[i].ToLower());
            }
            lvComputers.VirtualListSize = computersList.Count;
            this.lvComputers.Refresh();
            InteropUtils.CreateHoverSelectionForListView(this.lvComputers);
            ToggleEnableButtons();
        }

        /// <summary>
        /// Switches the sort direction and shows image 2 (ascending) or 3 (descending) on the
        /// column header; the refresh makes the rows re-query their text in the new order.
        /// </summary>
        private void lvComputers_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            sortedAscending = !sortedAscending;
            if (sortedAscending)
                lvComputers.Columns[0].ImageIndex = 2;
            else
                lvComputers.Columns[0].ImageIndex = 3;
            this.lvComputers.Refresh();
            InteropUtils.CreateHoverSelectionForListView(this.lvComputers);
        }

        /// <summary>
        /// For a limited license, counts list entries not yet in CRMI and refuses if they, added to
        /// the computers that already have policies, exceed the allowance. For example, 45 assigned
        /// plus 6 new against 50 allowed gives 51 and is refused. On success it starts
        /// SaveComputers on a background thread.
        /// </summary>
        private void pageComputers_CloseFromNext(object sender, CommonUtils.Wizard.PageEventArgs e)
        {
            cancelClose = false;
            LicenseValidator licenseValidator = new LicenseValidator(new Licensing().GetLicenseKey());
            if (!licenseValidator.IsValid)
            {
                MsgBox.Show(
                    Properties.Resources.InvalidLicenseKey +
                    "\n\n" + Properties.Resources.DenyComputerAdd,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                cancelClose = true;
                return;
            }
            // An unlimited license skips both the expiry and the count check.
            if (!licenseValidator.IsUnlimited)
            {
                if (licenseValidator.IsEvaluation && licenseValidator.IsExpired)
                {
                    MsgBox.Show(
                        Properties.Resources.EvaluationPeriodExpired +
                        "\n\n" + Properties.Resources.DenyComputerAdd,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);
                    cancelClose = true;
                    return;
                }

                // The transaction is only used to read, and Cancel ends it on both the refusal and
                // the success path.
                int addedComputersNotFoundInCRMI = 0;
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(crmiComputersLock, ref lockTaken);
                    crmiComputers.Begin("Computers.AddComputers.pageComputers_CloseFromNext");
                    for (int i = 0; i < computersList.Count; i++)
                    {
                        if (!crmiComputers.ComputerNameExists(computersList.Keys[i]))
                        {
                            addedComputersNotFoundInCRMI++;
                        }
                    }
                    if (crmiComputers.GetComputerCountWithAssignedPolicies() + addedComputersNotFoundInCRMI > licenseValidator.ComputersAllowed)
                    {
                        crmiComputers.Cancel();
                        MsgBox.Show(
                            string.Format(Properties.Resources.AddComputersLicenseExceeded, licenseValidator.ComputersAllowed),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Exclamation);
                        cancelClose = true;
                        return;
                    }
                    crmiComputers.Cancel();
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(crmiComputersLock);
                }
            }
            // Stops a second save from starting while one is still running.
            if (ThreadIsWorking == "true")
            {
                return;
            }

            wizard1.CancelEnabled = false;
            edComputer.Enabled = false;
            // The new thread takes the UI culture so the resource strings it shows match the
            // dialog's language.
            Thread t = new Thread(new ThreadStart(this.SaveComputers));
            t.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            t.IsBackground = true;
            ThreadIsWorking = "true";
            t.Start();

        }

        /// <summary>
        /// Runs on the save thread. It checks the license again, then within one CRMI transaction
        /// adds new computers, gives the policy to existing ones that have none, and records those
        /// that already have a policy. Every exit invokes OnSaveComputersFinished on the UI thread.
        /// </summary>
        private void SaveComputers()
        {
            LicenseValidator licenseValidator = new LicenseValidator(new Licensing().GetLicenseKey());
            if (!licenseValidator.IsValid)
            {
                MsgBox.Show(
                      Properties.Resources.InvalidLicenseKey +
                      "\n\n" + Properties.Resources.DenyComputerAdd,
                      MessageBoxButtons.OK,
                      MessageBoxIcon.Exclamation);
                this.Invoke(new SaveComputersFinished(this.OnSaveComputersFinished));
                return;
            }
            SaveComputersFinished res = new SaveComputersFinished(this.OnSaveComputersFinished);
            // -1 stands for no limit; a limited license replaces it with the number of computers
            // allowed.
            int maxComputers = -1;
            if (!licenseValidator.IsUnlimited)
            {
                if (licenseValidator.IsEvaluation && licenseValidator.IsExpired)
                {
                    MsgBox.Show(
                    Properties.Resources.EvaluationPeriodExpired +
                    "\n\n" + Properties.Resources.DenyComputerAdd,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                    this.Invoke(res);
                    return;
                }
                maxComputers = licenseValidator.ComputersAllowed;
            }
            // Cleared so a retry reports only the outcome of this run.
            computersCrmiChanged = false;
            controlledComputers = "";
            bool licExceededComputersNum = false;
            bool lockTaken = false;
            try
            {
                Monitor.Enter(crmiComputersLock, ref lockTaken);
                crmiComputers.Begin("ComputersPlugIn.AddComputers.SaveComputers");
                SaveComputersProgressNotify progressNotify = new SaveComputersProgressNotify(this.OnSaveComputersProgressNotify);
                int computerCount = 0;
                computerCount = crmiComputers.GetComputerCountWithAssignedPolicies();

                int currentValue = 0;
                for (int i = 0; i < computersList.Count; i++)
                {
                    // The title is updated only when the whole-number percentage changes; for 3
                    // computers it shows 33 and then 66, and 100 is never reported.
                    int actualValue = i * 100 / computersList.Count;
                    if (currentValue != actualValue)
                    {
                        ProgressValue = actualValue.ToString();
                        this.Invoke(progressNotify);
                        currentValue = actualValue;
                    }
                    // Counts the list position rather than the additions, so with 10 allowed and 8
                    // already assigned, positions 0 and 1 are processed and position 2 onward is
                    // skipped.
                    if (!licenseValidator.IsUnlimited && maxComputers > -1 && maxComputers <= computerCount + i)
                    {
                        licExceededComputersNum = true;
                        // Don't do anything because license has been exceeded.. 
                    }
                    // If computer doesn't already exist in CRMI Computers then add it
                    else if (!crmiComputers.ComputerNameExists(computersList[computersList.Keys[i]]))
                    {
                        // A new computer starts as a pending install with its own generated GUID,
                        // the chosen policy (or "") and the group GUID.
                        Computer newComputer = new ESECCrmi.Computer();
                        newComputer.ComputerName = computersList[computersList.Keys[i]];
                        newComputer.PendingDeployment = true;
                        newComputer.DeploymentType = (int)DeploymentType.Install;
                        newComputer.PolicyGuid = (policyGuid == null) ? "" : policyGuid;
                        newComputer.ComputerGuid = (new ESECCrmi.Utils()).GenerateGUID();
                        newComputer.GroupGuid = GroupGuid;

                        newComputer.InheritLogonCredentials = "1";
                        
                        // A negative result only logs a warning; the computer is then neither
                        // recorded as saved nor marks the store as changed.
                        if (crmiComputers.AddComputer(newComputer) < 0)
                        {
                            GFILog.LogWarning("wizardPage1_CloseFromNext - failed to AddComputer {0}", computersList[computersList.Keys[i]]);
                        }
                        else
                        {
                            this.SavedComputers.Add(newComputer.ComputerName);

                            // Add the log for the computer
                            if (newComputer.PolicyGuid != null && newComputer.PolicyGuid != string.Empty)
                            {
                                // Logs under the computer's policy, and only when a policy was
                                // given.
                                policiesLogging.PolicyId = newComputer.PolicyGuid;
                                this.policiesLogging.AddLog(string.Format(Properties.Resources.ActionLogAddComputerPolicy, newComputer.ComputerName));
                            }

                            computersCrmiChanged = true;
                        }
                    }
                    else
                    {
                        // A computer already in CRMI keeps its record; it changes only if no
                        // policy is assigned.
                        Computer existingComputer = crmiComputers.GetComputerByName(computersList[computersList.Keys[i]]);

                        if (string.IsNullOrEmpty(existingComputer.PolicyGuid))
                        {
                            existingComputer.PolicyGuid = (policyGuid == null) ? "" : policyGuid;
                            existingComputer.PendingDeployment = true;
                            existingComputer.DeploymentType = (int)DeploymentType.Install;

                            // A positive schedule value is reset to 0 along with the new pending
                            // install.
                            if (existingComputer.ScheduleDeployment > 0)
                                existingComputer.ScheduleDeployment = 0;

                            this.SavedComputers.Add(existingComputer.ComputerName);
                            this.policiesLogging.PolicyId = existingComputer.PolicyGuid;
                            this.policiesLogging.AddLog(string.Format(Properties.Resources.ActionLogAddComputerPolicy, existingComputer.ComputerName));
                            computersCrmiChanged = true;
                        }
                        else
                        {
                            // Names are appended only while the text is under 230 characters, so
                            // the last one may carry it past that; OnSaveComputersFinished
                            // shortens it further.
                            if (controlledComputers.Length < 230)
                            {
                                controlledComputers += computersList[computersList.Keys[i]] + ", ";
                            }

                            // Remove the computer from the selected computers list if it is found.
                            if (selectedComputers != null)
                            {
                                for (int j = 0; j < selectedComputers.Count; j++)
                                {
                                    // Compares without case and removes only the first match.
                                    if (String.Compare(selectedComputers[j], computersList.Keys[i], true) == 0)
                                    {
                                        selectedComputers.Remove(selectedComputers[j]);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                // Reached only when the loop ends normally; the finally block releases the lock on
                // every path.
                crmiComputers.Commit();
            }
            finally
            {
                if (lockTaken) Monitor.Exit(crmiComputersLock);
            }
            // The limit message comes after the lock is released, once the whole list has been
            // gone through.
            if (licExceededComputersNum)
            {
                MsgBox.Show(
                    string.Format(Properties.Resources.AddComputersLicenseExceeded, licenseValidator.ComputersAllowed),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
            }
            this.Invoke(res);
        }

        private void OnSaveComputersProgressNotify()
        {
            // Runs on the UI thread through Invoke and reads the percentage the save thread
            // stored.
            this.Text = string.Format(Properties.Resources.AddComputersSaving, progressValue);
        }

        /// <summary>
        /// Runs on the UI thread once a save ends, whether it succeeded or was stopped by the
        /// license.
        /// </summary>
        private void OnSaveComputersFinished()
        {
            this.Text = Properties.Resources.AddComputersWizardTitle;
            wizard1.CancelEnabled = true;
            edComputer.Enabled = true;
            if (!controlledComputers.Equals(""))
            {
                // Drops the trailing ", ". A result over 200 characters is cut to 196 plus "...",
                // 199 in all.
                controlledComputers = controlledComputers.Substring(0, controlledComputers.Length - 2);
                if (controlledComputers.Length > 200)
                    controlledComputers = controlledComputers.Substring(0, 196) + "...";

                MsgBox.Show(Properties.Resources.AddComputersDuplicate + "\n" + controlledComputers, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // Must come before Close, because AddComputers_FormClosing cancels any close while
            // ThreadIsWorking is "true".
            ThreadIsWorking = "false";

            // Closing with OK still goes through AddComputers_FormClosing; cancelClose is false
            // here because the check that started the save passed.
            this.DialogResult = DialogResult.OK;

            this.Close();
        }

        private void btnSelect_Click(object sender, System.EventArgs e)
        {
			// A missing file leaves storedDomains null, and the dialog then keeps its own list of
			// domains.
			string fullPath = Path.Combine(crmiIni.GetProperty("DataDir"), domainsXmlFile);
			Domains storedDomains = null;
			if (File.Exists(fullPath))
				storedDomains = OpCommon.Computers.Domains.LoadFromFile(fullPath);
            
            DSelectComputers dialog = new DSelectComputers();
            if (storedDomains != null)
                dialog.Domains = storedDomains;
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                for (int i = 0; i < dialog.SelectedComputers.Count; i++)
                {
                    // AddComputer checks again against the lowercased key, so names differing only
                    // in case are still added once.
                    if (!computersList.ContainsKey(dialog.SelectedComputers[i]))
                        AddComputer(dialog.SelectedComputers[i]);
                }

				// Writes the dialog's domains back only after OK, so a cancelled dialog leaves the
				// stored file unchanged.
				dialog.Domains.SaveToFile(fullPath);
                ToggleEnableButtons();
            }
        }

        private void btnImport_Click(object sender, System.EventArgs e)
        {
            // The filter text comes from resources; the chosen file is read by
            // LoadComputersFromFile on a background thread.
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = Properties.Resources.TextFileTypeDescription;
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                edComputer.Enabled = false;
                wizard1.CancelEnabled = false;
                // Stored before the thread starts so that the thread reads the chosen path.
                SafeFileName = ofd.FileName;
                Thread t = new Thread(new ThreadStart(this.LoadComputersFromFile));
                t.IsBackground = true;
                ThreadIsWorking = "true";
                t.Start();
            }
        }

        /// <summary>
        /// Runs on the UI thread after the import thread ends, and resizes the list view that
        /// AddComputerFromThread did not touch.
        /// </summary>
        void OnLoadComputersFinished()
        {
            if (failedToImport)
            {
                MsgBox.Show(Properties.Resources.UnknownFileFormat, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            edComputer.Enabled = true;
            wizard1.CancelEnabled = true;
            lvComputers.VirtualListSize = computersList.Count;
            this.lvComputers.Refresh();
            InteropUtils.CreateHoverSelectionForListView(this.lvComputers);
            ThreadIsWorking = "false";

            ToggleEnableButtons();
        }

        void LoadComputersFromFile()
        {
            // Reads line by line; blank, invalid and duplicate lines are skipped without notice.
            StreamReader sr = new StreamReader(SafeFileName);
            failedToImport = false;
            LoadComputersFinished res = null;

            string line = sr.ReadLine();
            while (line != null)
            {
                // TextValidAsComputerIp trims internally, so lines padded with spaces are accepted
                // and added trimmed.
                if (line.Trim() != "" && TextValidAsComputerIp(line) && !computersList.ContainsKey(line.ToLower()))
                {
                    AddComputerFromThread(line.Trim()); ;
                }
                line = sr.ReadLine();
            }

            sr.Close();

            // Control changes must happen on the UI thread, so the finish handler is run through
            // Invoke.
            res = new LoadComputersFinished(this.OnLoadComputersFinished);
            this.Invoke(res);
        }

        private void btnFromDomain_Click(object sender, System.EventArgs e)
        {
            // Opens the domain computer browser owned by this window.
            ObjectPickerUtilities opu = new ObjectPickerUtilities();
            ComputerData[] computerData = opu.BrowseForComputers(this.Handle);
            // A null result leaves the list unchanged.
            if (computerData == null)
                return;

            for (int i = 0; i < computerData.Length; i++)
            {
                // Compares lowercased names, as computersList keys are stored.
                if (!computersList.ContainsKey(computerData[i].ComputerName.ToLower()))
                    AddComputer(computerData[i].ComputerName);
            }
            ToggleEnableButtons();
        }

        private void lvComputers_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Delete acts like Remove, then clears the selection so the rows after the removed
            // ones are not left selected.
            if (e.KeyCode == Keys.Delete && computersList.Count >= 1)
            {
                btnRemove_Click(null, null);
                lvComputers.SelectedIndices.Clear();
            }
        }

        private void edComputer_Enter(object sender, System.EventArgs e)
        {
            // While the text box has focus, Enter triggers Add; edComputer_Leave gives Enter back
            // to Next.
            AcceptButton = btnAdd;
        }

        #region Select Policy wizard page

        /// <summary>
        /// Turns a displayed row into a policy through the sorted list's recorded positions; in
        /// descending order, with 3 policies, row 0 reads sorted entry 2. A row past the end
        /// returns null.
        /// </summary>
        private PolicyEntry GetPolicy(int sortedIndex)
        {
            if (policiesList.Count <= sortedIndex)
                return null;

            int realIndex = 0;
            if (policiesSortedAscending)
            {
                realIndex = sortedPoliciesList[sortedIndex].index;
            }
            else
            {
                realIndex = sortedPoliciesList[sortedPoliciesList.Count - sortedIndex - 1].index;
            }

            return policiesList[realIndex];
        }

        private void vlvPolicies_QueryItemText(int item, int subItem, out string text)
        {
            text = "";
            PolicyEntry policy = GetPolicy(item);
            if (policy == null)
                return;

            if (subItem == 0)
            {
                text = policy.Description;
            }
        }

        private void vlvPolicies_QueryItemImage(int item, int subItem, out int imageIndex)
        {
            // Every policy row shows image 1.
            imageIndex = 1;
        }

        private void vlvPolicies_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            // Switches the order; rows re-query GetPolicy after the refresh.
            policiesSortedAscending = !policiesSortedAscending;
            vlvPolicies.Columns[0].ImageIndex = policiesSortedAscending ? 2 : 3;
            this.vlvPolicies.Refresh();
        }

        #endregion

        private void pageProtectionPolicy_CloseFromNext(object sender, CommonUtils.Wizard.PageEventArgs e)
        {
            // Next is enabled only with a policy selected and the list allows single selection, so
            // index 0 is the chosen one.
            PolicyEntry policy = GetPolicy(vlvPolicies.SelectedIndices[0]);
            policyGuid = policy.PolicyGuid;

            this.policiesLogging.PolicyId = policyGuid;

            // The list is rebuilt from SelectedComputers, so anything entered earlier is
            // discarded.
            computersList.Clear();
            for (int i = 0; i < selectedComputers.Count; i++)
            {
                AddComputer(selectedComputers[i]);
            }


            // Reuses the computers page handler for the license check and the background save,
            // with the policy now set.
            pageComputers_CloseFromNext(null, null);
        }

        private void vlvPolicies_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Next requires a selected policy.
            wizard1.NextEnabled = vlvPolicies.SelectedIndices.Count > 0;
        }

        private void pageComputers_ShowFromNext(object sender, EventArgs e)
        {
            // Reloads the caller's SelectedComputers each time the page is reached, so
            // SelectedComputers must be set beforehand.
            computersList.Clear();
            for (int i = 0; i < selectedComputers.Count; i++)
            {
                AddComputer(selectedComputers[i]);
            }

            this.ActiveControl = edComputer;
        }

        private void AddComputers_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Keeps the dialog open after a refused license check even though the result is OK.
            if (this.DialogResult == DialogResult.OK && cancelClose)
            {
                e.Cancel = true;
            }
            else
            {
                // Otherwise any close is refused while a save or import thread is running.
                e.Cancel = ThreadIsWorking == "true";
            }
        }

        private void AddComputers_Shown(object sender, EventArgs e)
        {
            // The wizard starts with Back disabled and with Enter bound to Next.
            this.wizard1.BackEnabled = false;
            this.AcceptButton = wizard1.btnNext;
        }

        private void lvComputers_SelectedIndexChanged(object sender, EventArgs e)
        {
            //I need to introduce a delay between the time that the control loses focus
            //and the time that the Remove button changes its state.
            //That's because the Events are launched in the wrong order if the lvComputers
            //loses the focus because of pressing on the Remove button.
            //(Click event of the Remove button is launched before the SelectedIndexChanged
            // event of the lvComputers, thus disabling the Remove button before the Click
            // event is launched.)

            //Do this only when nothing is selected.
            //(In case we don't want to wait, too much time with the Remove button disabled
            // if something is actually selected)
            if (lvComputers.SelectedIndices.Count == 0)
                timerComputers.Enabled = true;

            ToggleEnableButtons();
        }

        /// <summary>
        /// One-shot: re-evaluates the buttons after the delay described in
        /// lvComputers_SelectedIndexChanged, then stops itself; no interval is set, so the timer's
        /// default applies.
        /// </summary>
        private void timerComputers_Tick(object sender, EventArgs e)
        {
            ToggleEnableButtons();
            timerComputers.Enabled = false;
        }

        private void edComputer_Leave(object sender, EventArgs e)
        {
            // Hands Enter back to Next once focus leaves the text box.
            AcceptButton = wizard1.btnNext;
        }

        /// <summary>
        /// Disposes the designer container, which owns the image list and the timer, before the
        /// base form cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddComputers));
            this.wizard1 = new CommonUtils.Wizard.Wizard();
            this.pageProtectionPolicy = new CommonUtils.Wizard.WizardPage();
            this.vlvPolicies = new CommonUtils.VirtualListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.globalImages = new System.Windows.Forms.ImageList(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.header2 = new CommonUtils.Wizard.Header();
            this.pageComputers = new CommonUtils.Wizard.WizardPage();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnFromDomain = new System.Windows.Forms.Button();
            this.btnSelect = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lvComputers = new CommonUtils.VirtualListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.edComputer = new System.Windows.Forms.TextBox();
            this.header1 = new CommonUtils.Wizard.Header();
            this.timerComputers = new System.Windows.Forms.Timer(this.components);
            this.wizard1.SuspendLayout();
            this.pageProtectionPolicy.SuspendLayout();
            this.pageComputers.SuspendLayout();
            this.SuspendLayout();
            // 
            // wizard1
            // 
            resources.ApplyResources(this.wizard1, "wizard1");
            this.wizard1.Controls.Add(this.pageProtectionPolicy);
            this.wizard1.Controls.Add(this.pageComputers);
            this.wizard1.Name = "wizard1";
            this.wizard1.Pages.AddRange(new CommonUtils.Wizard.WizardPage[] {
            this.pageProtectionPolicy,
            this.pageComputers});
            // 
            // pageProtectionPolicy
            // 
            resources.ApplyResources(this.pageProtectionPolicy, "pageProtectionPolicy");
            this.pageProtectionPolicy.Controls.Add(this.vlvPolicies);
            this.pageProtectionPolicy.Controls.Add(this.label2);
            this.pageProtectionPolicy.Controls.Add(this.header2);
            this.pageProtectionPolicy.IsFinishPage = false;
            this.pageProtectionPolicy.Name = "pageProtectionPolicy";
            this.pageProtectionPolicy.Wizard = null;
            this.pageProtectionPolicy.CloseFromNext += new CommonUtils.Wizard.PageEventHandler(this.pageProtectionPolicy_CloseFromNext);
            // 
            // vlvPolicies
            // 
            resources.ApplyResources(this.vlvPolicies, "vlvPolicies");
            this.vlvPolicies.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.vlvPolicies.DoubleBuffered = true;
            this.vlvPolicies.FullRowSelect = true;
            this.vlvPolicies.MultiSelect = false;
            this.vlvPolicies.Name = "vlvPolicies";
            this.vlvPolicies.SmallImageList = this.globalImages;
            this.vlvPolicies.UseCompatibleStateImageBehavior = false;
            this.vlvPolicies.View = System.Windows.Forms.View.Details;
            this.vlvPolicies.VirtualMode = true;
            this.vlvPolicies.QueryItemText += new CommonUtils.QueryItemTextHandler(this.vlvPolicies_QueryItemText);
            this.vlvPolicies.QueryItemImage += new CommonUtils.QueryItemImageHandler(this.vlvPolicies_QueryItemImage);
            this.vlvPolicies.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.vlvPolicies_ColumnClick);
            this.vlvPolicies.SelectedIndexChanged += new System.EventHandler(this.vlvPolicies_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // globalImages
            // 
            this.globalImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("globalImages.ImageStream")));
            this.globalImages.TransparentColor = System.Drawing.Color.Transparent;
            this.globalImages.Images.SetKeyName(0, "netcenter_6.ico");
            this.globalImages.Images.SetKeyName(1, "certmgr_16x256.ico");
            this.globalImages.Images.SetKeyName(2, "upArrow.ico");
            this.globalImages.Images.SetKeyName(3, "downArrow.ico");
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // header2
            // 
            resources.ApplyResources(this.header2, "header2");
            this.header2.BackColor = System.Drawing.SystemColors.Control;
            this.header2.CausesValidation = false;
            this.header2.Image = ((System.Drawing.Image)(resources.GetObject("header2.Image")));
            this.header2.Name = "header2";
            // 
            // pageComputers
            // 
            resources.ApplyResources(this.pageComputers, "pageComputers");
            this.pageComputers.Controls.Add(this.btnImport);
            this.pageComputers.Controls.Add(this.btnFromDomain);
            this.pageComputers.Controls.Add(this.btnSelect);
            this.pageComputers.Controls.Add(this.btnRemove);
            this.pageComputers.Controls.Add(this.btnAdd);
            this.pageComputers.Controls.Add(this.lvComputers);
            this.pageComputers.Controls.Add(this.label1);
            this.pageComputers.Controls.Add(this.edComputer);
            this.pageComputers.Controls.Add(this.header1);
            this.pageComputers.IsFinishPage = false;
            this.pageComputers.Name = "pageComputers";
            this.pageComputers.Wizard = null;
            this.pageComputers.CloseFromNext += new CommonUtils.Wizard.PageEventHandler(this.pageComputers_CloseFromNext);
            this.pageComputers.ShowFromNext += new System.EventHandler(this.pageComputers_ShowFromNext);
            // 
            // btnImport
            // 
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.Name = "btnImport";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnFromDomain
            // 
            resources.ApplyResources(this.btnFromDomain, "btnFromDomain");
            this.btnFromDomain.Name = "btnFromDomain";
            this.btnFromDomain.UseVisualStyleBackColor = true;
            this.btnFromDomain.Click += new System.EventHandler(this.btnFromDomain_Click);
            // 
            // btnSelect
            // 
            resources.ApplyResources(this.btnSelect, "btnSelect");
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // lvComputers
            // 
            resources.ApplyResources(this.lvComputers, "lvComputers");
            this.lvComputers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3});
            this.lvComputers.DoubleBuffered = true;
            this.lvComputers.FullRowSelect = true;
            this.lvComputers.HideSelection = false;
            this.lvComputers.Name = "lvComputers";
            this.lvComputers.SmallImageList = this.globalImages;
            this.lvComputers.UseCompatibleStateImageBehavior = false;
            this.lvComputers.View = System.Windows.Forms.View.Details;
            this.lvComputers.VirtualMode = true;
            this.lvComputers.QueryItemText += new CommonUtils.QueryItemTextHandler(this.lvComputers_QueryItemText);
            this.lvComputers.QueryItemImage += new CommonUtils.QueryItemImageHandler(this.lvComputers_QueryItemImage);
            this.lvComputers.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvComputers_ColumnClick);
            this.lvComputers.SelectedIndexChanged += new System.EventHandler(this.lvComputers_SelectedIndexChanged);
            this.lvComputers.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lvComputers_KeyUp);
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // edComputer
            // 
            resources.ApplyResources(this.edComputer, "edComputer");
            this.edComputer.Name = "edComputer";
            this.edComputer.TextChanged += new System.EventHandler(this.edComputer_TextChanged);
            this.edComputer.Enter += new System.EventHandler(this.edComputer_Enter);
            this.edComputer.Leave += new System.EventHandler(this.edComputer_Leave);
            // 
            // header1
            // 
            resources.ApplyResources(this.header1, "header1");
            this.header1.BackColor = System.Drawing.SystemColors.Control;
            this.header1.CausesValidation = false;
            this.header1.Image = ((System.Drawing.Image)(resources.GetObject("header1.Image")));
            this.header1.Name = "header1";
            // 
            // timerComputers
            // 
            this.timerComputers.Tick += new System.EventHandler(this.timerComputers_Tick);
            // 
            // AddComputers
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.wizard1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddComputers";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AddComputers_FormClosing);
            this.Load += new System.EventHandler(this.AddComputers_Load);
            this.Shown += new System.EventHandler(this.AddComputers_Shown);
            this.wizard1.ResumeLayout(false);
            this.pageProtectionPolicy.ResumeLayout(false);
            this.pageProtectionPolicy.PerformLayout();
            this.pageComputers.ResumeLayout(false);
            this.pageComputers.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
