using System;
using System.Xml;

namespace ESECCrmi.Settings
{
    /// <summary>
    /// The groups of console operators (toolcfg_groups.xml): one &lt;Group&gt; element each with its
    /// id, name and one &lt;User&gt; element per member holding the member's user id; one cursor selects
    /// the group, another its member.
    /// </summary>
    public class Groups : SettingsFile
    {
        #region Private Members

        private XmlElement currentGroup;
        private XmlElement currentUser;

        #endregion

        public Groups() : base("toolcfg_groups.xml")
        {
        }

        #region Public Methods

        public bool MoveFirstGroup()
        {
            SelectGroup(FindChild(document.DocumentElement, "Group"));
            return currentGroup != null;
        }

        public bool MoveNextGroup()
        {
            SelectGroup(FindNextSibling(currentGroup));
            return currentGroup != null;
        }

        /// <summary>
        /// Selects the group with a name or id.
        /// </summary>
        public bool MoveToGroup(string group, bool ignoreCase)
        {
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            for (XmlElement element = FindChild(document.DocumentElement, "Group"); element != null; element = FindNextSibling(element))
            {
                if (String.Equals(GetChildText(element, "name"), group, comparison) ||
                    String.Equals(GetChildText(element, "id"), group, comparison))
                {
                    SelectGroup(element);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The stored name of the group with a name, "" when there is none.
        /// </summary>
        public string GroupExists(string groupName, bool ignoreCase)
        {
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            for (XmlElement element = FindChild(document.DocumentElement, "Group"); element != null; element = FindNextSibling(element))
            {
                string name = GetChildText(element, "name");
                if (String.Equals(name, groupName, comparison))
                    return name;
            }
            return String.Empty;
        }

        /// <summary>
        /// A property of the current group (id, name), "" when missing.
        /// </summary>
        public string GetGroupProperty(string key)
        {
            return GetChildText(currentGroup, key);
        }

        /// <summary>
        /// Selects the first member of the current group.
        /// </summary>
        public bool MoveFirstUser()
        {
            currentUser = FindChild(currentGroup, "User");
            return currentUser != null;
        }

        public bool MoveNextUser()
        {
            currentUser = FindNextSibling(currentUser);
            return currentUser != null;
        }

        /// <summary>
        /// The user id of the current member, "" when none.
        /// </summary>
        public string GetUserId()
        {
            return currentUser == null ? String.Empty : currentUser.InnerText;
        }

        #endregion

        #region Private Methods

        private void SelectGroup(XmlElement group)
        {
            currentGroup = group;
            currentUser = null;
        }

        #endregion
    }
}
