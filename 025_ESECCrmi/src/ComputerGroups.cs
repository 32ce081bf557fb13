using System;
using System.Collections.Generic;
using System.Xml;

namespace ESECCrmi
{
    /// <summary>
    /// The computer groups (computerGroups.xml): one Group element per group with the keys
    /// groupGUID and groupName; a computer names its group by Computer.GroupGuid.
    /// </summary>
    public class ComputerGroups : SettingsFile
    {
        #region Private Members

        private const string GroupTag = "Group";
        private const string GuidKey = "groupGUID";
        private const string NameKey = "groupName";

        private XmlElement current;

        #endregion

        #region Constructors

        public ComputerGroups() : base("computerGroups.xml")
        {
        }

        #endregion

        #region Public Methods

        public bool MoveFirstGroup()
        {
            List<XmlElement> groups = GroupElements();
            current = groups.Count > 0 ? groups[0] : null;
            return current != null;
        }

        public bool MoveNextGroup()
        {
            current = StoreXml.NextSibling(current);
            return current != null;
        }

        /// <summary>
        /// Moves to the group with a name (ignoring case).
        /// </summary>
        public bool MoveToGroup(string groupName)
        {
            XmlElement group = FindGroup(groupName);
            if (group == null)
                return false;
            current = group;
            return true;
        }

        /// <summary>
        /// A key of the current group, "" when missing.
        /// </summary>
        public new string GetProperty(string key)
        {
            return StoreXml.GetAttribute(current, key);
        }

        /// <summary>
        /// Sets a key of the current group.
        /// </summary>
        public new void SetProperty(string key, string value)
        {
            StoreXml.SetAttribute(current, key, value);
        }

        /// <summary>
        /// Adds a group with a new guid; it becomes the current group.
        /// </summary>
        /// <returns>The new group's guid.</returns>
        public string AddGroup(string groupName)
        {
            XmlElement group = document.CreateElement(GroupTag);
            group.SetAttribute(GuidKey, Guid.NewGuid().ToString());
            group.SetAttribute(NameKey, groupName);
            document.DocumentElement.AppendChild(group);
            current = group;
            return group.GetAttribute(GuidKey);
        }

        /// <summary>
        /// Removes the group with a name.
        /// </summary>
        public void RemoveGroup(string groupName)
        {
            XmlElement group = FindGroup(groupName);
            if (group == null)
                return;
            group.ParentNode.RemoveChild(group);
            if (group == current)
                current = null;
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
            get { return "ComputerGroups"; }
        }

        #endregion

        #region Private Methods

        private List<XmlElement> GroupElements()
        {
            return StoreXml.Children(document.DocumentElement, GroupTag);
        }

        private XmlElement FindGroup(string groupName)
        {
            return GroupElements().Find(g => String.Equals(StoreXml.GetAttribute(g, NameKey), groupName, StringComparison.OrdinalIgnoreCase));
        }

        #endregion
    }
}
