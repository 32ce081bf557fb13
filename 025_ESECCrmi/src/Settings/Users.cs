using System;
using System.Xml;

namespace ESECCrmi.Settings
{
    /// <summary>
    /// The console operators (toolcfg_users.xml): one &lt;User&gt; element each, its properties in
    /// sections (General: id, name, mail); a cursor selects the user whose properties are read.
    /// </summary>
    public class Users : SettingsFile
    {
        #region Private Members

        private XmlElement currentUser;

        #endregion

        public Users() : base("toolcfg_users.xml")
        {
        }

        #region Public Methods

        public bool MoveFirstUser()
        {
            currentUser = FindChild(document.DocumentElement, "User");
            return currentUser != null;
        }

        public bool MoveNextUser()
        {
            currentUser = FindNextSibling(currentUser);
            return currentUser != null;
        }

        /// <summary>
        /// Selects the user with a name or id.
        /// </summary>
        public bool MoveToUser(string user, bool ignoreCase)
        {
            XmlElement found = FindUser(user, ignoreCase);
            if (found == null)
                return false;
            currentUser = found;
            return true;
        }

        /// <summary>
        /// The stored name of the user with a name, "" when there is none.
        /// </summary>
        public string UserExists(string userName, bool ignoreCase)
        {
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            for (XmlElement user = FindChild(document.DocumentElement, "User"); user != null; user = FindNextSibling(user))
            {
                string name = GetChildText(FindChild(user, "General"), "name");
                if (String.Equals(name, userName, comparison))
                    return name;
            }
            return String.Empty;
        }

        /// <summary>
        /// A property of the current user, "" when missing.
        /// </summary>
        public string GetUserProperty(string section, string key)
        {
            return GetChildText(FindChild(currentUser, section), key);
        }

        #endregion

        #region Private Methods

        private XmlElement FindUser(string user, bool ignoreCase)
        {
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            for (XmlElement element = FindChild(document.DocumentElement, "User"); element != null; element = FindNextSibling(element))
            {
                XmlElement general = FindChild(element, "General");
                if (String.Equals(GetChildText(general, "name"), user, comparison) ||
                    String.Equals(GetChildText(general, "id"), user, comparison))
                    return element;
            }
            return null;
        }

        #endregion
    }
}
