using System;
using System.Globalization;
using System.Xml;

namespace ESECCrmi
{
    /// <summary>
    /// The installed updates (updateHistory.xml in the data folder): one &lt;Update&gt; element per
    /// update, dates as culture-invariant OLE dates.
    /// </summary>
    public class UpdateHistory : SettingsFile
    {
        public UpdateHistory() : base("updateHistory.xml")
        {
        }

        /// <summary>
        /// Adds an update to the history; written by Save.
        /// </summary>
        public void AddUpdateToHistory(UpdateHistoryEntry entry)
        {
            XmlElement update = document.CreateElement("Update");
            update.SetAttribute("name", entry.Name ?? String.Empty);
            update.SetAttribute("patchNumber", entry.PatchNumber ?? String.Empty);
            update.SetAttribute("dateReleased", entry.DateReleased.ToOADate().ToString(CultureInfo.InvariantCulture));
            update.SetAttribute("dateInstalled", entry.DateInstalled.ToOADate().ToString(CultureInfo.InvariantCulture));
            update.SetAttribute("notified", entry.Notified ? "1" : "0");
            update.InnerText = entry.Description ?? String.Empty;
            document.DocumentElement.AppendChild(update);
        }
    }
}
