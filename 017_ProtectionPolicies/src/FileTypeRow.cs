/*
 * Holds one row of the file-type policy list: a file type, its associated types, an image index
 * and the ids of the users it applies to. Users come out either as a semicolon-joined id string or
 * as a comma-joined list of descriptions from a dictionary shared by all rows.
 */
using System.Collections.Generic;

namespace ProtectionPolicies
{
    public class FileTypeRow
    {
        /// <summary>
        /// Static, so one id-to-UserRow map serves description lookups for every row.
        /// </summary>
        private static Dictionary<string, UserRow> usersDictionary;
        private string fileType;
        private string associatedTypes;
        private int imageIndex;
        private List<string> usersList;
        public static Dictionary<string, UserRow> UsersDictionary
        {
            get { return usersDictionary; }
            set { usersDictionary = value; }
        }
        public string FileType
        {
            get { return fileType; }
            set { fileType = value; }
        }
        public string AssociatedTypes
        {
            get { return associatedTypes; }
            set { associatedTypes = value; }
        }
        public int ImageIndex
        {
            get { return imageIndex; }
            set { imageIndex = value; }
        }
        public List<string> UsersList
        {
            get { return usersList; }
            set { usersList = value; }
        }
        /// <summary>
        /// Joins user ids with ";" and drops the trailing separator, for example ["a", "b"] gives
        /// "a;b"; an empty or null list gives "".
        /// </summary>
        public string UsersDataString
        {
            get 
            {
                if (usersList == null)
                    return "";
                string usersString = "";
                for (int i = 0; i < usersList.Count; i++)
                {
                    usersString += usersList[i] + ";";
                }
                if (usersString.Length > 1)
                    return usersString.Substring(0, usersString.Length - 1);
                else
                    return usersString; 
            }
        }
        /// <summary>
        /// Ids missing from UsersDictionary are skipped, for example ids a and b where only a is
        /// present give just a's description; a null list or null dictionary gives "".
        /// </summary>
        public string UsersDescription
        {
            get {
                if (usersList == null || usersDictionary == null)
                    return "";
                string usersString = "";
                for (int i = 0; i < usersList.Count; i++)
                {
                    if(usersDictionary.ContainsKey(usersList[i]))
                        usersString += usersDictionary[usersList[i]].UserDescription + ", ";
                }
                // Removes the trailing ", " appended after the last description.
                if (usersString.Length >= 2)
                    usersString = usersString.Substring(0, usersString.Length - 2);
                if(usersList == null && usersString.Length >= 200)
                    return usersString.Substring(0, 197) + "...";
                return usersString;
            }
        }
        /// <summary>
        /// Only the FileType column returns the file type; any other column gets the users'
        /// descriptions.
        /// </summary>
        public string GetColumnText(FileTypeColumn fileTypeColumn)
        {
            if (fileTypeColumn == FileTypeColumn.FileType)
                return this.FileType;
            else
                return this.UsersDescription;
        }
    }
}
