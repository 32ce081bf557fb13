using System;

namespace Computers
{
    /// <summary>
    /// Column order of the computers list; the values are the list's column positions. The first
    /// column shows the computer's name with its state icon.
    /// </summary>
    public enum ComputersColumn
    {
        State,
        UpToDate,
        Policy,
        Group,
        Description,
        LoginUser,
        LastUpdate,
        SheduledFor
    }

    /// <summary>
    /// Deployment state of a listed computer; the value is its image index in computersIcon.
    /// </summary>
    public enum ComputerState
    {
        UpToDate,
        UpdatePending,
        InstallPending,
        Sheduled
    }

    /// <summary>
    /// Images of computersIcon after the state images: the sort arrows of the column headers and
    /// the state images that replace the ComputerState ones.
    /// </summary>
    public enum IconIndexes
    {
        SortAscending = 4,
        SortDescending,
        ComputerNoPolicy,
        ComputerDeployDelete
    }

    /// <summary>
    /// One row of the computers list: a copy of a stored computer with the texts the page shows.
    /// </summary>
    public class ComputerRow
    {
        #region Fields

        private string guid = "";
        private string computerName = "";
        private string upToDate = "";
        private string sheduledFor = "";
        private DateTime sheduledForNumeric = DateTime.FromOADate(0);
        private double lastUpdate;
        private ComputerState state;
        private bool deleted;
        private string description = "";
        private string group = "";
        private string loginUser = "";
        private string policy = "";

        #endregion

        #region Properties

        public string Guid { get { return guid; } set { guid = value; } }
        public string ComputerName { get { return computerName; } set { computerName = value; } }
        public string UpToDate { get { return upToDate; } set { upToDate = value; } }
        public string SheduledFor { get { return sheduledFor; } set { sheduledFor = value; } }
        public DateTime SheduledForNumeric { get { return sheduledForNumeric; } set { sheduledForNumeric = value; } }

        /// <summary>
        /// OLE date of the last deployment, 0 when the agent was never deployed.
        /// </summary>
        public double LastUpdate { get { return lastUpdate; } set { lastUpdate = value; } }
        public ComputerState State { get { return state; } set { state = value; } }

        /// <summary>
        /// True while the computer waits for its agent's uninstall.
        /// </summary>
        public bool Deleted { get { return deleted; } set { deleted = value; } }
        public string Description { get { return description; } set { description = value; } }
        public string Group { get { return group; } set { group = value; } }
        public string LoginUser { get { return loginUser; } set { loginUser = value; } }

        /// <summary>
        /// The policy's name, "" when the computer has none.
        /// </summary>
        public string Policy { get { return policy; } set { policy = value; } }

        #endregion

        #region Public Methods

        /// <summary>
        /// The sort key of a column: the scheduled time as DateTime, the last update as double, the
        /// text of every other column.
        /// </summary>
        public object GetColumnOrderCriteria(ComputersColumn column)
        {
            if (column == ComputersColumn.SheduledFor)
                return this.sheduledForNumeric;
            if (column == ComputersColumn.LastUpdate)
                return this.lastUpdate;
            return this.GetColumnText(column);
        }

        /// <summary>
        /// The text shown in a column; an unknown last update is "" (the page shows its own text).
        /// </summary>
        public string GetColumnText(ComputersColumn column)
        {
            switch (column)
            {
                case ComputersColumn.State:
                    return this.computerName ?? "";
                case ComputersColumn.UpToDate:
                    return this.upToDate ?? "";
                case ComputersColumn.Policy:
                    return this.policy ?? "";
                case ComputersColumn.Group:
                    return this.group ?? "";
                case ComputersColumn.Description:
                    return this.description ?? "";
                case ComputersColumn.LoginUser:
                    return this.loginUser ?? "";
                case ComputersColumn.LastUpdate:
                    return this.lastUpdate <= 0 ? "" : DateTime.FromOADate(this.lastUpdate).ToString();
                case ComputersColumn.SheduledFor:
                    return this.sheduledFor ?? "";
            }
            return "";
        }

        #endregion
    }
}
