using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using LandetroLogging;

namespace OpCommon.Computers
{
    /// <summary>
    /// The domains of the network with their computers, as browsed so far; kept between sessions
    /// in toolcfg_StoredDomains.xml (&lt;Domains&gt;&lt;Domain name&gt;&lt;Computer name/&gt;).
    /// </summary>
    [Serializable]
    public class Domains
    {
        #region Private Members

        private List<Domain> domainsList = new List<Domain>();

        #endregion

        #region Properties

        public List<Domain> DomainsList
        {
            get { return domainsList; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Refreshes the domain list. No Windows network is browsed here: the stored domains stay,
        /// and the domain the machine belongs to is added when it is missing.
        /// </summary>
        public void Refresh()
        {
            string joined = EnumerateComputers.GetJoinedDomain();
            if (joined.Length > 0 && !domainsList.Exists(d => String.Equals(d.Name, joined, StringComparison.OrdinalIgnoreCase)))
            {
                Domain domain = new Domain();
                domain.Name = joined;
                domainsList.Add(domain);
            }
        }

        /// <summary>
        /// The computers of every domain.
        /// </summary>
        public List<Computer> GetAllComputers()
        {
            List<Computer> computers = new List<Computer>();
            foreach (Domain domain in domainsList)
                computers.AddRange(domain.Computers);
            return computers;
        }

        /// <summary>
        /// Reads the domains stored in a file; an unreadable file gives no domains.
        /// </summary>
        public static Domains LoadFromFile(string fileName)
        {
            Domains domains = new Domains();
            try
            {
                XmlDocument document = new XmlDocument();
                document.Load(fileName);
                foreach (XmlNode domainNode in document.DocumentElement.ChildNodes)
                {
                    if (!(domainNode is XmlElement) || domainNode.Name != "Domain")
                        continue;
                    Domain domain = new Domain();
                    domain.Name = ((XmlElement)domainNode).GetAttribute("name");
                    foreach (XmlNode computerNode in domainNode.ChildNodes)
                        if (computerNode is XmlElement && computerNode.Name == "Computer")
                            domain.Computers.Add(new Computer(((XmlElement)computerNode).GetAttribute("name")));
                    domains.DomainsList.Add(domain);
                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Failed to read the stored domains {0}: {1}", fileName, ex.Message);
            }
            return domains;
        }

        /// <summary>
        /// Stores the domains and their computers in a file.
        /// </summary>
        public void SaveToFile(string fileName)
        {
            XmlDocument document = new XmlDocument();
            XmlElement root = document.CreateElement("Domains");
            document.AppendChild(root);
            foreach (Domain domain in domainsList)
            {
                XmlElement domainElement = document.CreateElement("Domain");
                domainElement.SetAttribute("name", domain.Name ?? String.Empty);
                foreach (Computer computer in domain.Computers)
                {
                    XmlElement computerElement = document.CreateElement("Computer");
                    computerElement.SetAttribute("name", computer.Name ?? String.Empty);
                    domainElement.AppendChild(computerElement);
                }
                root.AppendChild(domainElement);
            }
            document.Save(fileName);
        }

        #endregion
    }
}
