using System;
using System.Globalization;
using System.Xml;

namespace ESECCrmi
{
    /// <summary>
    /// The agent deployment history: the kinds of deployment and status messages exchanged between
    /// the deployment plug-in, the service and the consoles, and the stored history of the finished
    /// steps (deploymentHistory.xml in the data folder).
    /// </summary>
    public static class DeploymentHistory
    {
        #region Nested Types

        /// <summary>
        /// The kind of a deployment; equal to the int values of ESECCrmi.DeploymentType kept in
        /// Computer.DeploymentType. The parts use three spellings of each value.
        /// </summary>
        public enum DeploymentType
        {
            /// <summary>
            /// No deployment known.
            /// </summary>
            Unknown = -1,

            /// <summary>
            /// Install the agent.
            /// </summary>
            DT_INSTALL = 0,
            Install = DT_INSTALL,
            AddAgent = DT_INSTALL,

            /// <summary>
            /// Uninstall the agent.
            /// </summary>
            DT_UNISTALL = 1,
            Uninstall = DT_UNISTALL,
            RemoveAgent = DT_UNISTALL,

            /// <summary>
            /// Update the agent (its policy and settings).
            /// </summary>
            DT_UPDATE = 2,
            Update = DT_UPDATE,
            UpdateAgent = DT_UPDATE
        }

        /// <summary>
        /// The kind of a status message; InProgress messages are the informative ones, which are
        /// not stored in the history.
        /// </summary>
        public enum StatusType
        {
            ST_NONE = 0,

            /// <summary>
            /// A step in progress.
            /// </summary>
            ST_INFORMATIVE = 1,
            InProgress = ST_INFORMATIVE,

            ST_WARNING = 2,

            /// <summary>
            /// The deployment failed.
            /// </summary>
            ST_ERROR = 3,
            Error = ST_ERROR,

            /// <summary>
            /// Queued, waiting for a free deployment thread.
            /// </summary>
            Waiting = 4,

            /// <summary>
            /// A step or the whole deployment completed.
            /// </summary>
            Completed = 5
        }

        /// <summary>
        /// One stored step of a deployment.
        /// </summary>
        public class DeploymentEntry
        {
            public string Computer { get; set; }

            /// <summary>
            /// OLE date of the step.
            /// </summary>
            public double DeploymentDate { get; set; }

            public string DeploymentMessage { get; set; }

            public DeploymentType DeploymentType { get; set; }

            public StatusType StatusType { get; set; }
        }

        /// <summary>
        /// The stored history: one &lt;Deployment&gt; element per entry.
        /// </summary>
        public class Deployment : SettingsFile
        {
            public Deployment() : base("deploymentHistory.xml")
            {
            }

            /// <summary>
            /// Appends an entry and writes the file under the cross-process lock.
            /// </summary>
            public void InsertEntry(DeploymentEntry entry)
            {
                Begin();
                XmlElement element = document.CreateElement("Deployment");
                element.SetAttribute("computer", entry.Computer ?? String.Empty);
                element.SetAttribute("date", entry.DeploymentDate.ToString(CultureInfo.InvariantCulture));
                element.SetAttribute("type", ((int)entry.DeploymentType).ToString(CultureInfo.InvariantCulture));
                element.SetAttribute("status", ((int)entry.StatusType).ToString(CultureInfo.InvariantCulture));
                element.InnerText = entry.DeploymentMessage ?? String.Empty;
                document.DocumentElement.AppendChild(element);
                Commit();
            }
        }

        #endregion
    }
}
