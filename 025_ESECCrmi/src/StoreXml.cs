using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace ESECCrmi
{
    /// <summary>
    /// Attribute and child-element helpers of the cursor-style stores (computers, policies, history):
    /// names match ignoring case, values are culture-invariant text.
    /// </summary>
    internal static class StoreXml
    {
        /// <summary>
        /// The value of an attribute whose name matches ignoring case, "" when missing.
        /// </summary>
        public static string GetAttribute(XmlElement element, string name)
        {
            XmlAttribute attribute = FindAttribute(element, name);
            return attribute == null ? String.Empty : attribute.Value;
        }

        /// <summary>
        /// True when the element has the attribute (name ignoring case).
        /// </summary>
        public static bool HasAttribute(XmlElement element, string name)
        {
            return FindAttribute(element, name) != null;
        }

        /// <summary>
        /// Sets an attribute, keeping the spelling of an existing one.
        /// </summary>
        public static void SetAttribute(XmlElement element, string name, string value)
        {
            if (element == null)
                return;
            XmlAttribute attribute = FindAttribute(element, name);
            if (attribute != null)
                attribute.Value = value ?? String.Empty;
            else
                element.SetAttribute(name, value ?? String.Empty);
        }

        /// <summary>
        /// The child elements of a parent with a name (ignoring case).
        /// </summary>
        public static List<XmlElement> Children(XmlNode parent, string name)
        {
            List<XmlElement> children = new List<XmlElement>();
            if (parent == null)
                return children;
            foreach (XmlNode node in parent.ChildNodes)
                if (node is XmlElement && String.Equals(node.Name, name, StringComparison.OrdinalIgnoreCase))
                    children.Add((XmlElement)node);
            return children;
        }

        /// <summary>
        /// The next sibling element with the same name, null at the end.
        /// </summary>
        public static XmlElement NextSibling(XmlElement element)
        {
            if (element == null)
                return null;
            for (XmlNode node = element.NextSibling; node != null; node = node.NextSibling)
                if (node is XmlElement && String.Equals(node.Name, element.Name, StringComparison.OrdinalIgnoreCase))
                    return (XmlElement)node;
            return null;
        }

        public static string ToText(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        public static double ToDouble(string text)
        {
            double value;
            return Double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        public static int ToInt(string text)
        {
            int value;
            return Int32.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        private static XmlAttribute FindAttribute(XmlElement element, string name)
        {
            if (element == null || name == null)
                return null;
            foreach (XmlAttribute attribute in element.Attributes)
                if (String.Equals(attribute.Name, name, StringComparison.OrdinalIgnoreCase))
                    return attribute;
            return null;
        }
    }
}
