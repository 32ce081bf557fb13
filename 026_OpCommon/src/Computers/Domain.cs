using System;
using System.Collections.Generic;

namespace OpCommon.Computers
{
    /// <summary>
    /// A domain (or workgroup) of the network with the computers browsed in it.
    /// </summary>
    [Serializable]
    public class Domain
    {
        #region Private Members

        private List<Computer> computers = new List<Computer>();

        #endregion

        #region Properties

        public string Name { get; set; }

        public List<Computer> Computers
        {
            get { return computers; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Refreshes the computer list. No Windows network is browsed here: the stored computers
        /// stay, and the machine itself is listed in the domain it belongs to.
        /// </summary>
        public void Refresh()
        {
            if (!String.Equals(Name, EnumerateComputers.GetJoinedDomain(), StringComparison.OrdinalIgnoreCase))
                return;
            string machine = Environment.MachineName;
            if (!computers.Exists(c => String.Equals(c.Name, machine, StringComparison.OrdinalIgnoreCase)))
                computers.Add(new Computer(machine));
        }

        public override string ToString()
        {
            return Name;
        }

        #endregion
    }
}
