using System;
using System.Collections.Generic;
using System.Xml;

namespace ESECCrmi
{
    /// <summary>
    /// The computer store (computers.xml in the data folder). The console and the service each share
    /// one instance; changes are made between Begin and Commit, and the computers it returns inside
    /// the transaction are live: changing them and calling Commit stores the change.
    /// </summary>
    public class Computers : SettingsFile
    {
        #region Private Members

        private const string StoreFileName = "computers.xml";
        private const string ComputerTag = "Computer";

        private List<Computer> computers = new List<Computer>();
        private int iterator = -1;

        #endregion

        #region Constructors

        public Computers() : base(StoreFileName)
        {
        }

        /// <param name="callerTag">The caller's name (a debug label).</param>
        public Computers(string callerTag) : base(StoreFileName)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds a computer; its guid must be set and unused.
        /// </summary>
        /// <returns>The computer's index, or -1 when it cannot be added.</returns>
        public int AddComputer(Computer computer)
        {
            if (computer == null || String.IsNullOrEmpty(computer.ComputerGuid) || GetComputerByGuid(computer.ComputerGuid) != null)
                return -1;
            computers.Add(computer);
            return computers.Count - 1;
        }

        /// <summary>
        /// True when a computer of that name (ignoring case) is stored.
        /// </summary>
        public bool ComputerNameExists(string name)
        {
            return GetComputerByName(name) != null;
        }

        /// <summary>
        /// The computer at an index, null past the end.
        /// </summary>
        public Computer GetComputerAt(int index)
        {
            return index >= 0 && index < computers.Count ? computers[index] : null;
        }

        /// <summary>
        /// The computer with a guid, null if absent.
        /// </summary>
        public Computer GetComputerByGuid(string computerGuid)
        {
            if (String.IsNullOrEmpty(computerGuid))
                return null;
            return computers.Find(c => String.Equals(c.ComputerGuid, computerGuid, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The computer with a name (ignoring case), null if absent.
        /// </summary>
        public Computer GetComputerByName(string name)
        {
            if (String.IsNullOrEmpty(name))
                return null;
            return computers.Find(c => String.Equals(c.ComputerName, name, StringComparison.OrdinalIgnoreCase));
        }

        public int GetComputerCount()
        {
            return computers.Count;
        }

        /// <summary>
        /// The number of computers that have a policy (the licensed seats in use).
        /// </summary>
        public int GetComputerCountWithAssignedPolicies()
        {
            return computers.FindAll(c => !String.IsNullOrEmpty(c.PolicyGuid)).Count;
        }

        /// <summary>
        /// Starts walking the computers; a non-empty filter keeps those of that policy guid.
        /// </summary>
        /// <returns>The first computer, null when there is none.</returns>
        public Computer GetFirstComputer(string filter)
        {
            iterator = -1;
            return GetNextComputer(filter);
        }

        /// <returns>The next computer, null at the end.</returns>
        public Computer GetNextComputer(string filter)
        {
            while (++iterator < computers.Count)
            {
                Computer computer = computers[iterator];
                if (String.IsNullOrEmpty(filter) || String.Equals(computer.PolicyGuid, filter, StringComparison.OrdinalIgnoreCase))
                    return computer;
            }
            return null;
        }

        /// <summary>
        /// Removes the computer with a guid.
        /// </summary>
        public void RemoveComputer(string computerGuid)
        {
            Computer computer = GetComputerByGuid(computerGuid);
            if (computer != null)
                computers.Remove(computer);
        }

        /// <summary>
        /// Stores the values of a computer (a copy, or one received from the other process) under its guid.
        /// </summary>
        public void UpdateComputer(Computer computer)
        {
            if (computer == null)
                return;
            Computer stored = GetComputerByGuid(computer.ComputerGuid);
            if (stored != null && !ReferenceEquals(stored, computer))
                stored.CopyFrom(computer);
        }

        /// <summary>
        /// Writes the computers to the file.
        /// </summary>
        public override void Save()
        {
            XmlElement root = document.DocumentElement;
            foreach (XmlElement old in StoreXml.Children(root, ComputerTag))
                root.RemoveChild(old);
            foreach (Computer computer in computers)
                root.AppendChild(Write(computer));
            base.Save();
        }

        /// <summary>
        /// Re-reads the computers from the file.
        /// </summary>
        public override void Reload()
        {
            base.Reload();
            List<Computer> loaded = new List<Computer>();
            foreach (XmlElement element in StoreXml.Children(document.DocumentElement, ComputerTag))
                loaded.Add(Read(element));
            computers = loaded;
            iterator = -1;
        }

        #endregion

        #region Protected Methods

        protected override string RootName
        {
            get { return "Computers"; }
        }

        #endregion

        #region Private Methods

        private static Computer Read(XmlElement element)
        {
            Computer computer = new Computer();
            computer.ComputerGuid = StoreXml.GetAttribute(element, "guid");
            computer.ComputerName = StoreXml.GetAttribute(element, "name");
            computer.Alias = StoreXml.GetAttribute(element, "alias");
            computer.PolicyGuid = StoreXml.GetAttribute(element, "policyGuid");
            computer.GroupGuid = StoreXml.GetAttribute(element, "groupGuid");
            computer.DeploymentType = StoreXml.ToInt(StoreXml.GetAttribute(element, "deploymentType"));
            computer.PendingDeployment = StoreXml.GetAttribute(element, "pendingDeployment") == "1";
            computer.ScheduleDeployment = StoreXml.ToDouble(StoreXml.GetAttribute(element, "scheduleDeployment"));
            computer.LastDeployment = StoreXml.ToDouble(StoreXml.GetAttribute(element, "lastDeployment"));
            computer.InheritLogonCredentials = StoreXml.GetAttribute(element, "inheritLogonCredentials");
            computer.LoginUserName = StoreXml.GetAttribute(element, "loginUserName");
            computer.LoginUserPassword = StoreXml.GetAttribute(element, "loginUserPassword");
            computer.ExtraData = StoreXml.GetAttribute(element, "extraData");
            computer.InvalidLicense = StoreXml.GetAttribute(element, "invalidLicense");
            return computer;
        }

        private XmlElement Write(Computer computer)
        {
            XmlElement element = document.CreateElement(ComputerTag);
            element.SetAttribute("guid", computer.ComputerGuid ?? String.Empty);
            element.SetAttribute("name", computer.ComputerName ?? String.Empty);
            element.SetAttribute("alias", computer.Alias ?? String.Empty);
            element.SetAttribute("policyGuid", computer.PolicyGuid ?? String.Empty);
            element.SetAttribute("groupGuid", computer.GroupGuid ?? String.Empty);
            element.SetAttribute("deploymentType", computer.DeploymentType.ToString(System.Globalization.CultureInfo.InvariantCulture));
            element.SetAttribute("pendingDeployment", computer.PendingDeployment ? "1" : "0");
            element.SetAttribute("scheduleDeployment", StoreXml.ToText(computer.ScheduleDeployment));
            element.SetAttribute("lastDeployment", StoreXml.ToText(computer.LastDeployment));
            element.SetAttribute("inheritLogonCredentials", computer.InheritLogonCredentials ?? String.Empty);
            element.SetAttribute("loginUserName", computer.LoginUserName ?? String.Empty);
            element.SetAttribute("loginUserPassword", computer.LoginUserPassword ?? String.Empty);
            element.SetAttribute("extraData", computer.ExtraData ?? String.Empty);
            element.SetAttribute("invalidLicense", computer.InvalidLicense ?? String.Empty);
            return element;
        }

        #endregion
    }
}
