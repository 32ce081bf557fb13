using System;
using System.Xml;

namespace ESECCrmi.Settings
{
    /// <summary>
    /// The alerting mail servers (toolcfg_alerting.xml): one &lt;MailServer&gt; element each with
    /// ServerName, Port, SenderEmail, SenderDisplayName, LogonRequired, Username, Password, PasswordE;
    /// the cursor gives the position of the current server, -1 when there is none.
    /// </summary>
    public class Alerting : SettingsFile
    {
        #region Private Members

        private XmlElement currentServer;
        private long currentIndex = -1;

        #endregion

        public Alerting() : base("toolcfg_alerting.xml")
        {
        }

        #region Public Methods

        /// <summary>
        /// Selects the first mail server: its position (0), or -1 when there is none.
        /// </summary>
        public long MoveFirstMailServer()
        {
            currentServer = FindChild(document.DocumentElement, "MailServer");
            currentIndex = currentServer == null ? -1 : 0;
            return currentIndex;
        }

        /// <summary>
        /// Selects the next mail server: its position, or -1 at the end.
        /// </summary>
        public long MoveNextMailServer()
        {
            currentServer = FindNextSibling(currentServer);
            currentIndex = currentServer == null ? -1 : currentIndex + 1;
            return currentIndex;
        }

        /// <summary>
        /// A property of the current mail server, "" when missing.
        /// </summary>
        public string GetMailServerProperty(string key)
        {
            return GetChildText(currentServer, key);
        }

        #endregion
    }
}
