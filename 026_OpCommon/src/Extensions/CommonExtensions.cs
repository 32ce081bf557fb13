using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace OpCommon.Extensions
{
    /// <summary>
    /// Extension methods of sequences and XML elements.
    /// </summary>
    public static class CommonExtensions
    {
        /// <summary>
        /// The sequence, or an empty one when it is null.
        /// </summary>
        public static IEnumerable<T> NullGuard<T>(this IEnumerable<T> source)
        {
            return source ?? Enumerable.Empty<T>();
        }

        /// <summary>
        /// True when the sequence is null or has no element.
        /// </summary>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
        {
            return source == null || !source.Any();
        }

        /// <summary>
        /// Runs an action on every element.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
                action(item);
        }

        /// <summary>
        /// An attribute of the element, null when the element or the attribute is missing.
        /// </summary>
        public static XAttribute GetAttributeByName(this XElement element, string name)
        {
            if (element == null)
                return null;
            return element.Attribute(name);
        }
    }
}
