using System;
using System.Collections.Generic;
using System.Xml;

namespace ESECCrmi
{
    /// <summary>
    /// The agents' heart-beats (beeping.xml): for each computer guid the OLE date (en-US text) of
    /// its last beep. The cursor walks the computers; GetBeep does not move it.
    /// </summary>
    public class Beeping : SettingsFile
    {
        #region Private Members

        private const string ComputerTag = "Computer";

        private XmlElement current;

        #endregion

        #region Constructors

        public Beeping() : base("beeping.xml")
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The last beep of a computer (OLE date as en-US text), "" when unknown.
        /// </summary>
        public string GetBeep(string computerGuid)
        {
            return StoreXml.GetAttribute(FindComputer(computerGuid), "beep");
        }

        /// <summary>
        /// Stores the last beep of a computer.
        /// </summary>
        /// <returns>True when it is stored (the computer guid is not empty).</returns>
        public bool SetBeep(string computerGuid, string oleDate)
        {
            if (String.IsNullOrEmpty(computerGuid))
                return false;
            XmlElement element = FindComputer(computerGuid);
            if (element == null)
            {
                element = document.CreateElement(ComputerTag);
                element.SetAttribute("guid", computerGuid);
                document.DocumentElement.AppendChild(element);
            }
            StoreXml.SetAttribute(element, "beep", oleDate);
            return true;
        }

        /// <returns>The guid of the first computer, "" when there is none.</returns>
        public string MoveFirstComputerNode()
        {
            List<XmlElement> computers = StoreXml.Children(document.DocumentElement, ComputerTag);
            current = computers.Count > 0 ? computers[0] : null;
            return StoreXml.GetAttribute(current, "guid");
        }

        /// <returns>The guid of the next computer, "" at the end.</returns>
        public string MoveNextComputerNode()
        {
            current = StoreXml.NextSibling(current);
            return StoreXml.GetAttribute(current, "guid");
        }

        public override void Reload()
        {
            base.Reload();
            current = null;
        }

        #endregion

        #region Protected Methods

        protected override string RootName
        {
            get { return "Beeping"; }
        }

        #endregion

        #region Private Methods

        private XmlElement FindComputer(string computerGuid)
        {
            if (String.IsNullOrEmpty(computerGuid))
                return null;
            return StoreXml.Children(document.DocumentElement, ComputerTag).Find(
                c => String.Equals(StoreXml.GetAttribute(c, "guid"), computerGuid, StringComparison.OrdinalIgnoreCase));
        }

        #endregion
    }
}
