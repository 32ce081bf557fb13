using System;
using System.Collections.Generic;
using System.Xml;

namespace ESECCrmi
{
    /// <summary>
    /// The catalogue of the fields the log browser's queries filter on (toolcfg_queryBuilder.xml,
    /// read only): Field elements (description, localizedDescription, fieldName: a column of the
    /// AGENT_LOGS join, fieldType 0 string, 1 date, 2 time, 3 number) holding their Operator
    /// elements (description, localizedDescription, value: the SQL operator, @Contains or
    /// @Custom=&lt;SQL with {0}&gt;), which may hold Value elements to choose from (description,
    /// localizedDescription, operator, value). Three cursors: field, its operator, its value.
    /// </summary>
    public class QueryBuilder : SettingsFile
    {
        #region Private Members

        private XmlElement field;
        private XmlElement fieldOperator;
        private XmlElement value;

        #endregion

        #region Constructors

        public QueryBuilder() : base("toolcfg_queryBuilder.xml")
        {
        }

        #endregion

        #region Public Methods

        public bool MoveFirstField()
        {
            field = First(document.DocumentElement, "Field");
            fieldOperator = null;
            value = null;
            return field != null;
        }

        public bool MoveNextField()
        {
            field = StoreXml.NextSibling(field);
            fieldOperator = null;
            value = null;
            return field != null;
        }

        /// <summary>
        /// Moves to the first operator of the current field.
        /// </summary>
        public bool MoveFirstOperator()
        {
            fieldOperator = First(field, "Operator");
            value = null;
            return fieldOperator != null;
        }

        public bool MoveNextOperator()
        {
            fieldOperator = StoreXml.NextSibling(fieldOperator);
            value = null;
            return fieldOperator != null;
        }

        /// <summary>
        /// Moves to the first value of the current operator.
        /// </summary>
        public bool MoveFirstValue()
        {
            value = First(fieldOperator, "Value");
            return value != null;
        }

        public bool MoveNextValue()
        {
            value = StoreXml.NextSibling(value);
            return value != null;
        }

        public string GetFieldProperty(string key)
        {
            return StoreXml.GetAttribute(field, key);
        }

        public string GetOperatorProperty(string key)
        {
            return StoreXml.GetAttribute(fieldOperator, key);
        }

        public string GetValueProperty(string key)
        {
            return StoreXml.GetAttribute(value, key);
        }

        public override void Reload()
        {
            base.Reload();
            field = null;
            fieldOperator = null;
            value = null;
        }

        #endregion

        #region Protected Methods

        protected override string RootName
        {
            get { return "QueryBuilder"; }
        }

        #endregion

        #region Private Methods

        private static XmlElement First(XmlNode parent, string tag)
        {
            List<XmlElement> children = StoreXml.Children(parent, tag);
            return children.Count > 0 ? children[0] : null;
        }

        #endregion
    }
}
