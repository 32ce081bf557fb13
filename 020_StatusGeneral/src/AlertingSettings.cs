using System;
using System.Xml;
using ESECCrmi.Settings;

namespace StatusGeneral
{
    /// <summary>
    /// The alerting mail server as the alerting options page writes it: the first &lt;MailServer&gt;
    /// element of toolcfg_alerting.xml, which the service reads for its mails (ServerName, Port,
    /// SenderEmail, SenderDisplayName, LogonRequired, Username, Password).
    /// </summary>
    internal class AlertingSettings : Alerting
    {
        /// <summary>
        /// Sets a property of the first mail server, which is created when there is none.
        /// </summary>
        public void SetMailServerProperty(string key, string value)
        {
            XmlElement server = FindChild(document.DocumentElement, "MailServer");
            if (server == null)
            {
                server = document.CreateElement("MailServer");
                document.DocumentElement.AppendChild(server);
            }
            XmlElement node = FindChild(server, key);
            if (node == null)
            {
                node = document.CreateElement(key);
                server.AppendChild(node);
            }
            node.InnerText = value ?? String.Empty;
        }

        /// <summary>
        /// Removes every mail server: alerting is then not configured.
        /// </summary>
        public void RemoveMailServers()
        {
            XmlElement server;
            while ((server = FindChild(document.DocumentElement, "MailServer")) != null)
            {
                document.DocumentElement.RemoveChild(server);
            }
        }
    }

    /// <summary>
    /// The console operators as the alerting options page writes them: the mail addresses the
    /// service sends the administrators' mails to (General/mail of a user).
    /// </summary>
    internal class AlertingUsers : Users
    {
        /// <summary>
        /// Sets the mail addresses (separated by ';') of the user with an id.
        /// </summary>
        public void SetUserMail(string userId, string mail)
        {
            for (XmlElement user = FindChild(document.DocumentElement, "User"); user != null; user = FindNextSibling(user))
            {
                XmlElement general = FindChild(user, "General");
                if (general == null || !String.Equals(GetChildText(general, "id"), userId, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                XmlElement node = FindChild(general, "mail");
                if (node == null)
                {
                    node = document.CreateElement("mail");
                    general.AppendChild(node);
                }
                node.InnerText = mail ?? String.Empty;
            }
        }
    }
}
