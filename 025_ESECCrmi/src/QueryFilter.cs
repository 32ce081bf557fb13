using System;
using System.Collections.Generic;
using System.Xml;

namespace ESECCrmi
{
    /// <summary>
    /// The log browser's saved queries (toolcfg_queryFilter.xml): one Query element per query
    /// (id, name, description, parent: the id of the query it is filed under) holding its Line
    /// elements (position, logicalLink, negated, leftBrackets, rightBrackets, fieldDescription,
    /// operator, value). A cursor points at the current query and at its current line.
    /// </summary>
    public class QueryFilter : SettingsFile
    {
        #region Private Members

        private const string QueryTag = "Query";
        private const string LineTag = "Line";
        private const string IdKey = "id";
        private const string PositionKey = "position";

        private XmlElement query;
        private XmlElement line;

        #endregion

        #region Constructors

        public QueryFilter() : base("toolcfg_queryFilter.xml")
        {
        }

        #endregion

        #region Public Methods: queries

        public bool MoveFirstQuery()
        {
            List<XmlElement> queries = StoreXml.Children(document.DocumentElement, QueryTag);
            query = queries.Count > 0 ? queries[0] : null;
            line = null;
            return query != null;
        }

        public bool MoveNextQuery()
        {
            query = StoreXml.NextSibling(query);
            line = null;
            return query != null;
        }

        /// <summary>
        /// Moves to the query with an id.
        /// </summary>
        public bool MoveToQuery(string id)
        {
            XmlElement found = FindChild(document.DocumentElement, QueryTag, IdKey, id);
            if (found == null)
                return false;
            query = found;
            line = null;
            return true;
        }

        /// <summary>
        /// Adds a query with an id; it becomes the current query.
        /// </summary>
        public void AddQuery(string id)
        {
            query = document.CreateElement(QueryTag);
            query.SetAttribute(IdKey, id);
            document.DocumentElement.AppendChild(query);
            line = null;
        }

        public void RemoveQuery(string id)
        {
            XmlElement found = FindChild(document.DocumentElement, QueryTag, IdKey, id);
            if (found == null)
                return;
            found.ParentNode.RemoveChild(found);
            if (found == query)
            {
                query = null;
                line = null;
            }
        }

        /// <summary>
        /// A key of the current query, "" when missing.
        /// </summary>
        public string GetQueryProperty(string key)
        {
            return StoreXml.GetAttribute(query, key);
        }

        public void SetQueryProperty(string key, string value)
        {
            StoreXml.SetAttribute(query, key, value);
        }

        #endregion

        #region Public Methods: lines of the current query

        public bool MoveFirstLine()
        {
            List<XmlElement> lines = StoreXml.Children(query, LineTag);
            line = lines.Count > 0 ? lines[0] : null;
            return line != null;
        }

        public bool MoveNextLine()
        {
            line = StoreXml.NextSibling(line);
            return line != null;
        }

        /// <summary>
        /// Adds a line with a position to the current query; it becomes the current line.
        /// </summary>
        public void AddLine(string position)
        {
            if (query == null)
                return;
            line = document.CreateElement(LineTag);
            line.SetAttribute(PositionKey, position);
            query.AppendChild(line);
        }

        public void RemoveLine(string position)
        {
            XmlElement found = FindChild(query, LineTag, PositionKey, position);
            if (found == null)
                return;
            query.RemoveChild(found);
            if (found == line)
                line = null;
        }

        /// <summary>
        /// A key of the current line, "" when missing.
        /// </summary>
        public string GetLineProperty(string key)
        {
            return StoreXml.GetAttribute(line, key);
        }

        public void SetLineProperty(string key, string value)
        {
            StoreXml.SetAttribute(line, key, value);
        }

        public override void Reload()
        {
            base.Reload();
            query = null;
            line = null;
        }

        #endregion

        #region Protected Methods

        protected override string RootName
        {
            get { return "QueryFilter"; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The child element with a tag whose attribute has a value.
        /// </summary>
        private static XmlElement FindChild(XmlNode parent, string tag, string key, string value)
        {
            return StoreXml.Children(parent, tag).Find(
                e => String.Equals(StoreXml.GetAttribute(e, key), value, StringComparison.OrdinalIgnoreCase));
        }

        #endregion
    }
}
