/*
 * Shows a list of agent statuses in a virtual list view whose cell text and icons are produced on
 * demand from an in-memory list, and lets the user sort by any column and act on selected rows
 * through a context menu. Callers assign AgentsStatus, which copies the rows and re-sorts them,
 * then call RefreshData to resize the virtual list and repaint. Row indexes from the list view map
 * directly to positions in agentsStatus, so the order of that list is the display order. Deploy
 * and schedule actions leave the panel as events carrying computer ids, while debug log collection
 * opens its dialog here.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

using LandetroAppFramework.UI;
using LandetroAppFramework.UI.ToolStrips;

using CommonUtils;

using StatusAgents.Properties;

using ESECCrmi;

namespace StatusAgents.Panels
{
    public partial class AgentsPanel : DashboardPanel
    {
        /// <summary>
        /// Backing store for the virtual list; the same instance is kept for the panel's lifetime
        /// and also serves as the lock object while rows are replaced or sorted.
        /// </summary>
        private List<AgentStatus> agentsStatus;

        /// <summary>
        /// Index of the column currently sorted on; -1 means no sort has been chosen yet, and
        /// SortData then leaves rows in the order they were assigned.
        /// </summary>
        private int sortColumn = -1;
        private bool sortAscending = true;

        public delegate void DeployDelegate(List<string> computersList);

        public event DeployDelegate DeployAgents;
        public event DeployDelegate ScheduleAgentsDeployment;

        public AgentsPanel()
        {
            InitializeComponent();
            agentsStatus = new List<AgentStatus>();
            contextMenu.Renderer = new ContextMenuStripRenderer();
        }

        /// <summary>
        /// The setter copies the given rows into the existing list instead of replacing it, then
        /// re-applies the current sort. It does not touch the list view, so RefreshData must follow
        /// for a new row count to show; any error is logged and swallowed.
        /// </summary>
        internal List<AgentStatus> AgentsStatus
        {
            get
            {
                return agentsStatus;
            }
            set
            {
                try
                {
                    lock (agentsStatus)
                    {
                        agentsStatus.Clear();
                        agentsStatus.AddRange(value);
                    }

                    SortData();
                }
                catch (Exception exc)
                {
                    GfiLogging.GFILog.LogError(exc.Message);
                }
            }
        }

        public void RefreshData()
        {
            // The virtual list asks for rows 0 to Count-1 through the query handlers, so its size
            // must match the list before repainting.
            lvAgents.VirtualListSize = agentsStatus.Count;

            lblNoItems.Visible = (agentsStatus.Count == 0);
            lblNoItems.Text = Resources.NoItems;

            lvAgents.Refresh();
        }

        /// <summary>
        /// Supplies cell text on demand for row item; subItem follows the column order 0 name, 1
        /// policy, 2 up to date, 3 status, 4 schedule, and any other index yields an empty string.
        /// </summary>
        private void lvAgents_QueryItemText(int item, int subItem, out string text)
        {
            text = "";
            switch (subItem)
            {
                case 0:
                    text = agentsStatus[item].ComputerName;
                    break;
                case 1:
                    text = agentsStatus[item].PolicyName;
                    break;
                case 2:
                    text = GetUpToDateColumnText(agentsStatus[item]);
                    break;
                case 3:
                    text = GetStatusColumnText(agentsStatus[item]);
                    break;
                case 4:
                    {
                        // DateTime.MinValue marks an agent with no schedule, which is shown as not
                        // applicable.
                        if (agentsStatus[item].Schedule != DateTime.MinValue)
                            text = agentsStatus[item].Schedule.ToString();
                        else
                            text = Resources.NA;
                        break;
                    }
            }
        }

        /// <summary>
        /// An up-to-date agent with an empty policy id gets the no-policy text, any other
        /// up-to-date agent gets Yes, and a pending agent gets the text for its deployment type, or
        /// an empty string for any other type. Sorting on column 2 compares these same strings.
        /// </summary>
        private string GetUpToDateColumnText(AgentStatus status)
        {
            string result = "";

            if (status.PolicyId == "" && status.UpToDate)
                result = Resources.PendingAgentNoPolicy;
            else if (status.UpToDate)
                result = Resources.Yes;
            else
            {
                if (status.DeploymentType == DeploymentHistory.DeploymentType.Install)
                    result = Resources.PendingAgentDeployment;
                else if (status.DeploymentType == DeploymentHistory.DeploymentType.Update)
                    result = Resources.PendingAgentUpdate;
                else if (status.DeploymentType == DeploymentHistory.DeploymentType.Uninstall)
                    result = Resources.PendingAgentUninstall;
            }

            return result;
        }

        private string GetStatusColumnText(AgentStatus status)
        {
            string result = "";

            if (status.LicenseExpired)
                result = Resources.InvalidLicense;
            else
            {
                // Online state is only worked out for agents that are up to date or whose pending
                // deployment is not an install; an agent still waiting for its install gets not
                // applicable.
                if (status.UpToDate || status.DeploymentType != DeploymentHistory.DeploymentType.Install)
                {
                    // Offline when the last beep is more than two minutes old: with the clock at
                    // 10:05, a beep at 10:02 reads offline and one at 10:04 reads online.
                    if (status.LastBeep < DateTime.Now.AddMinutes(-2))
                        result = Resources.StatusOffline;
                    else
                        result = Resources.StatusOnline;

                    // A missing beep time, either DateTime.MinValue or the OLE Automation zero
                    // date, replaces the whole text with not applicable; otherwise the formatted
                    // last-message time is appended after a space.
                    if (status.LastBeep == DateTime.MinValue || status.LastBeep == DateTime.FromOADate(0))
                        result = Resources.NA;
                    else
                        result += " " + String.Format(Resources.LastMessage, status.LastBeep);
                }
                else
                    result = Resources.NA;
            }

            return result;
        }

        /// <summary>
        /// Picks the row icon from imageList: 0 for up to date, 1 for a pending install, 2 for
        /// uninstall, 4 for update; any other pending type leaves -1.
        /// </summary>
        private void lvAgents_QueryItemImage(int item, int subItem, out int imageIndex)
        {
            imageIndex = -1;

            if (agentsStatus[item].UpToDate)
                imageIndex = 0;
            else
            {
                switch (agentsStatus[item].DeploymentType)
                {
                    case DeploymentHistory.DeploymentType.Install:
                        imageIndex = 1;
                        break;
                    case DeploymentHistory.DeploymentType.Uninstall:
                        imageIndex = 2;
                        break;
                    case DeploymentHistory.DeploymentType.Update:
                        imageIndex = 4;
                        break;
                }
            }
        }

        /// <summary>
        /// Collects the ComputerId of each selected row, in SelectedIndices order, for the deploy
        /// events.
        /// </summary>
        private List<string> BuildSelectedAgentsList()
        {
            List<string> computersList = new List<string>();

            for (int i = 0; i < lvAgents.SelectedIndices.Count; i++)
                computersList.Add(agentsStatus[lvAgents.SelectedIndices[i]].ComputerId);

            return computersList;
        }

        /// <summary>
        /// Opens the debug log dialog for one agent, prefilling credentials from the agent's
        /// policy: inherited credentials leave user and password empty, explicit ones are copied,
        /// and a policy without a LogonCredentials node leaves them unset. Errors are logged and
        /// swallowed.
        /// </summary>
        private void CollectDebugLogs(AgentStatus agentStatus)
        {
            try
            {
                DCollectDebugLogs dCollectDebugLogs = new DCollectDebugLogs();
                dCollectDebugLogs.Computer = agentStatus.ComputerName;

                PolicySettings policySettings = new PolicySettings(agentStatus.PolicyId);
                if (policySettings.SelectNode("LogonCredentials"))
                {
                    bool inherit = policySettings.GetNodeProperty("inherit") == "1";
                    if (inherit)
                    {
                        dCollectDebugLogs.User = "";
                        dCollectDebugLogs.Password = "";
                    }
                    else
                    {
                        dCollectDebugLogs.User = policySettings.GetNodeProperty("userName");
                        dCollectDebugLogs.Password = policySettings.GetNodeProperty("password");
                    }
                }

                dCollectDebugLogs.ShowDialog();
            }
            catch (Exception exc)
            {
                GfiLogging.GFILog.LogError(exc.Message);
            }
        }

        /// <summary>
        /// Sorts in place under the list lock, but only once a sort column has been chosen; callers
        /// repaint afterwards.
        /// </summary>
        private void SortData()
        {
            try
            {
                if (sortColumn != -1)
                {
                    lock (agentsStatus)
                    {
                        agentsStatus.Sort(CompareAgents);
                    }
                }
            }
            catch (Exception exc)
            {
                GfiLogging.GFILog.LogError(exc.Message);
            }
        }

        /// <summary>
        /// Comparison for List.Sort on the current column: text columns compare the same strings
        /// the cells show, and the schedule column compares dates. Ties on any column but the name
        /// fall back to computer name, and the whole result, tie-break included, is negated for
        /// descending order, so two agents named A and B with equal schedules come out B first when
        /// descending.
        /// </summary>
        private int CompareAgents(AgentStatus agent1, AgentStatus agent2)
        {
            int result = 0;

            switch (sortColumn)
            {
                case 0:
                    result = String.Compare(agent1.ComputerName, agent2.ComputerName);
                    break;
                case 1:
                    result = String.Compare(agent1.PolicyName, agent2.PolicyName);
                    break;
                case 2:
                    result = String.Compare(GetUpToDateColumnText(agent1), GetUpToDateColumnText(agent2));
                    break;
                case 3:
                    result = String.Compare(GetStatusColumnText(agent1), GetStatusColumnText(agent2));
                    break;
                case 4:
                    result = DateTime.Compare(agent1.Schedule, agent2.Schedule);
                    break;
            }

            if (result == 0 && sortColumn != 0)
                result = String.Compare(agent1.ComputerName, agent2.ComputerName);

            return (sortAscending ? result : result * -1);
        }

        /// <summary>
        /// The context menu is attached only while rows are selected, so right-clicking with
        /// nothing selected shows no menu.
        /// </summary>
        private void lvAgents_SelectedIndexChanged(object sender, EventArgs e)
        {
            lvAgents.ContextMenuStrip = (lvAgents.SelectedIndices.Count > 0 ? contextMenu : null);
        }

        /// <summary>
        /// Applies the same rule after key presses so that selection changes made from the keyboard
        /// keep the menu in step.
        /// </summary>
        private void lvAgents_KeyUp(object sender, KeyEventArgs e)
        {
            lvAgents.ContextMenuStrip = (lvAgents.SelectedIndices.Count > 0 ? contextMenu : null);
        }

        /// <summary>
        /// Raises DeployAgents with the selected computer ids; with no subscriber nothing happens.
        /// </summary>
        private void deploySelectedAgentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (DeployAgents != null)
            {
                List<string> computersList = BuildSelectedAgentsList();
                DeployAgents(computersList);
            }
        }

        private void scheduleDeploymentForSelectedAgentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ScheduleAgentsDeployment != null)
            {
                List<string> computersList = BuildSelectedAgentsList();
                ScheduleAgentsDeployment(computersList);
            }
        }

        /// <summary>
        /// Deploy and schedule are enabled when at least one selected row is not up to date, and
        /// the loop stops at the first such row. Log collection needs exactly one selected row that
        /// is up to date or pending uninstall or update, the same test the click handler repeats;
        /// with a single selection that test runs before any break.
        /// </summary>
        private void contextMenu_Opening(object sender, CancelEventArgs e)
        {
            bool selectedOnlyUpToDate = true;
            bool allowCollectDebugLogs = false;

            foreach (int selectedIndex in lvAgents.SelectedIndices)
            {
                if (agentsStatus[selectedIndex].UpToDate ||
                    agentsStatus[selectedIndex].DeploymentType == DeploymentHistory.DeploymentType.Uninstall ||
                    agentsStatus[selectedIndex].DeploymentType == DeploymentHistory.DeploymentType.Update)
                    allowCollectDebugLogs = true;

                if (!agentsStatus[selectedIndex].UpToDate)
                {
                    selectedOnlyUpToDate = false;
                    break;
                }
            }

            deploySelectedAgentsToolStripMenuItem.Enabled = !selectedOnlyUpToDate;
            scheduleDeploymentForSelectedAgentsToolStripMenuItem.Enabled = !selectedOnlyUpToDate;
            collectDebugLogsToolStripMenuItem.Enabled =
                (lvAgents.SelectedIndices.Count == 1 && allowCollectDebugLogs);
        }

        /// <summary>
        /// Clicking a new column sorts it ascending, and clicking the sorted column again flips
        /// direction. Header image 0 marks ascending and 1 marks descending.
        /// </summary>
        private void lvAgents_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            try
            {
                ListViewUtils.ClearHeaderImages(lvAgents);

                if (sortColumn != e.Column)
                {
                    sortColumn = e.Column;
                    sortAscending = true;
                }
                else
                {
                    sortAscending = !sortAscending;
                }

                ListViewUtils.SetHeaderImage(lvAgents.Columns[sortColumn], (sortAscending ? 0 : 1));

                SortData();

                // Repaints without changing the virtual size, since sorting only reorders the
                // existing rows.
                lvAgents.Refresh();
            }
            catch (Exception exc)
            {
                GfiLogging.GFILog.LogError(exc.Message);
            }
        }

        private void AgentsPanel_Load(object sender, EventArgs e)
        {
            // Passes the sort image list to the list view helper before any column click sets
            // header images.
            ListViewUtils.Initialize(lvAgents, imageListSort);
        }

        private void collectDebugLogsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Rechecks the single-selection and agent-state conditions used by contextMenu_Opening
            // before opening the dialog.
            if (lvAgents.SelectedIndices.Count == 1)
            {
                int itemIndex = lvAgents.SelectedIndices[0];
                if (agentsStatus[itemIndex].UpToDate ||
                    agentsStatus[itemIndex].DeploymentType == DeploymentHistory.DeploymentType.Uninstall ||
                    agentsStatus[itemIndex].DeploymentType == DeploymentHistory.DeploymentType.Update)
                    CollectDebugLogs(agentsStatus[itemIndex]);
            }
        }
    }
}
