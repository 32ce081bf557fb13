using System;
using System.Collections.Generic;
using System.Xml;

namespace ESECCrmi
{
    /// <summary>
    /// The activity history of the computers page (activityHistory.xml): messages with their date,
    /// oldest first. The page keeps it at its limit with DeleteFirstNEntries.
    /// </summary>
    public class ComputerActivityHistory : SettingsFile
    {
        #region Private Members

        private const string ActivityTag = "Activity";

        private XmlElement current;

        #endregion

        #region Constructors

        public ComputerActivityHistory() : base("activityHistory.xml")
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Appends an entry (the newest).
        /// </summary>
        public void InsertEntry(ComputerActivityEntry entry)
        {
            if (entry == null)
                return;
            XmlElement element = document.CreateElement(ActivityTag);
            element.SetAttribute("date", StoreXml.ToText(entry.ActivityDate));
            element.SetAttribute("message", entry.ActivityMessage ?? String.Empty);
            document.DocumentElement.AppendChild(element);
        }

        public int ActivityCount()
        {
            return Entries().Count;
        }

        /// <summary>
        /// Removes the oldest entries.
        /// </summary>
        public void DeleteFirstNEntries(int count)
        {
            List<XmlElement> entries = Entries();
            for (int i = 0; i < count && i < entries.Count; i++)
            {
                if (entries[i] == current)
                    current = null;
                document.DocumentElement.RemoveChild(entries[i]);
            }
        }

        public void DeleteAllEntries()
        {
            DeleteFirstNEntries(ActivityCount());
        }

        /// <returns>The oldest entry, null when there is none.</returns>
        public ComputerActivityEntry GetFirstActivity()
        {
            List<XmlElement> entries = Entries();
            current = entries.Count > 0 ? entries[0] : null;
            return Read(current);
        }

        /// <returns>The next entry, null at the end.</returns>
        public ComputerActivityEntry GetNextActivity()
        {
            current = StoreXml.NextSibling(current);
            return Read(current);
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
            get { return "ActivityHistory"; }
        }

        #endregion

        #region Private Methods

        private List<XmlElement> Entries()
        {
            return StoreXml.Children(document.DocumentElement, ActivityTag);
        }

        private static ComputerActivityEntry Read(XmlElement element)
        {
            if (element == null)
                return null;
            return new ComputerActivityEntry(StoreXml.GetAttribute(element, "message"), StoreXml.ToDouble(StoreXml.GetAttribute(element, "date")));
        }

        #endregion
    }

    /// <summary>
    /// One message of the computers' activity history.
    /// </summary>
    [Serializable]
    public class ComputerActivityEntry
    {
        #region Constructors

        public ComputerActivityEntry()
        {
            ActivityMessage = String.Empty;
        }

        /// <param name="message">The message.</param>
        /// <param name="activityDate">OLE date of the activity.</param>
        public ComputerActivityEntry(string message, double activityDate)
        {
            ActivityMessage = message;
            ActivityDate = activityDate;
        }

        #endregion

        #region Properties

        /// <summary>
        /// OLE date of the activity.
        /// </summary>
        public double ActivityDate { get; set; }

        public string ActivityMessage { get; set; }

        #endregion
    }
}
