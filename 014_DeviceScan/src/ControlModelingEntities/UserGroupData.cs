using System;

namespace ControlModelingEntities
{
    /// <summary>
    /// A user or group picked in the directory object picker (ObjectPickerUtilities.BrowseForUsers):
    /// its name as "domain\" + OU path + name, whether it is a group, and its SID (empty when the
    /// account could not be looked up).
    /// </summary>
    public class UserGroupData
    {
        private bool isGroup;
        private string userName;
        private string sid;
        private string userDescription = "";

        public bool IsGroup
        {
            get { return isGroup; }
            set { isGroup = value; }
        }

        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        public string Sid
        {
            get { return sid; }
            set { sid = value; }
        }

        /// <summary>
        /// The name shown for the user or group: the user name when no description was set (the
        /// picker gives none).
        /// </summary>
        public string UserDescription
        {
            get { return userDescription != "" ? userDescription : userName; }
            set { userDescription = value; }
        }
    }
}
