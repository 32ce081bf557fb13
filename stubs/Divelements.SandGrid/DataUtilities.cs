// Stand-in for Divelements.SandGrid.DataUtilities (no registry serves the library): binding a grid
// to a list of objects, as the policies page (017) does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Divelements.SandGrid
{
    /// <summary>
    /// Fills grids from data objects.
    /// </summary>
    public static class DataUtilities
    {
        /// <summary>
        /// Replaces all rows of the grid with one row per item, created as rowType(item). The
        /// nested rows of each row come the same way from the item's property named
        /// childProperty (null means no children). Rebinding collapses every row and clears the
        /// selection.
        /// </summary>
        public static void BindToClassInstances(SandGrid grid, IEnumerable data, Type rowType, string childProperty)
        {
            List<GridRow> rows = new List<GridRow>();
            if (data != null)
            {
                foreach (object item in Snapshot(data))
                {
                    rows.Add(CreateRow(item, rowType, childProperty));
                }
            }
            grid.SetRows(rows);
        }

        /// <summary>
        /// Copies the items under the list's own lock, so a list another thread is filling is
        /// read whole.
        /// </summary>
        private static List<object> Snapshot(IEnumerable data)
        {
            List<object> items = new List<object>();
            lock (data)
            {
                foreach (object item in data)
                {
                    items.Add(item);
                }
            }
            return items;
        }

        private static GridRow CreateRow(object item, Type rowType, string childProperty)
        {
            GridRow row = (GridRow)Activator.CreateInstance(rowType, new object[] { item });
            if (item != null && !string.IsNullOrEmpty(childProperty))
            {
                PropertyInfo property = item.GetType().GetProperty(childProperty);
                if (property == null)
                    throw new ArgumentException("No property " + childProperty + " on " + item.GetType().FullName, "childProperty");
                IEnumerable children = property.GetValue(item, null) as IEnumerable;
                if (children != null)
                {
                    foreach (object child in Snapshot(children))
                    {
                        row.NestedRows.Add(CreateRow(child, rowType, childProperty));
                    }
                }
            }
            return row;
        }
    }
}
