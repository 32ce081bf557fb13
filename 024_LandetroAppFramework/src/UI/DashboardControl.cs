using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LandetroAppFramework.UI
{
    /// <summary>
    /// A dashboard: columns sized like table layout columns, each holding dashboard panels
    /// stacked in the order they are added; a panel may span several columns.
    /// </summary>
    public class DashboardControl : UserControl
    {
        #region Private Classes

        private class DashboardColumn
        {
            public string Id;
            public SizeType SizeType;
            public int Width;
        }

        private class DashboardItem
        {
            public DashboardPanel Panel;
            public int Column;
            public int Height;
            public int ColumnSpan;
        }

        #endregion

        #region Private Members

        private const int PanelSpacing = 6;

        private readonly List<DashboardColumn> columns = new List<DashboardColumn>();
        private readonly List<DashboardItem> items = new List<DashboardItem>();
        private bool layingOut;

        #endregion

        #region Constructor

        public DashboardControl()
        {
            this.Dock = DockStyle.Fill;
            this.AutoScroll = true;
            this.Padding = new Padding(PanelSpacing);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds a column; a column id already added is ignored.
        /// </summary>
        /// <param name="id">Column id.</param>
        /// <param name="sizeType">Absolute: width in pixels; Percent: share of the width left by
        /// the absolute columns; AutoSize: an equal share of it</param>
        /// <param name="width">Pixels or percent.</param>
        public void AddColumn(string id, SizeType sizeType, int width)
        {
            if (columns.Exists(delegate(DashboardColumn c) { return c.Id == id; }))
                return;

            DashboardColumn column = new DashboardColumn();
            column.Id = id;
            column.SizeType = sizeType;
            column.Width = width;
            columns.Add(column);
            PerformLayout();
        }

        /// <summary>
        /// Adds a panel below the panels already in the column; a panel already added is ignored.
        /// </summary>
        /// <param name="columnId">Column id; an unknown id puts the panel in the first column.</param>
        /// <param name="panel">The panel.</param>
        /// <param name="height">Height in pixels, 0 for the panel's own height.</param>
        /// <param name="columnSpan">Number of columns the panel spans, at least 1.</param>
        public void AddPanel(string columnId, DashboardPanel panel, int height, int columnSpan)
        {
            if (panel == null || items.Exists(delegate(DashboardItem i) { return i.Panel == panel; }))
                return;

            DashboardItem item = new DashboardItem();
            item.Panel = panel;
            item.Column = Math.Max(0, columns.FindIndex(delegate(DashboardColumn c) { return c.Id == columnId; }));
            item.Height = (height > 0) ? height : panel.Height;
            item.ColumnSpan = Math.Max(1, columnSpan);
            items.Add(item);

            panel.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            panel.Dock = DockStyle.None;
            Controls.Add(panel);
            PerformLayout();
        }

        #endregion

        #region Layout

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (layingOut)
                return;

            layingOut = true;
            try
            {
                // the panels' heights do not depend on the widths: once they are taller than the
                // client area, the widths leave room for the vertical scroll bar, which Mono keeps
                // inside ClientSize
                if (LayoutPanels(ClientSize.Width) > ClientSize.Height)
                    LayoutPanels(Math.Min(ClientSize.Width, Width - SystemInformation.VerticalScrollBarWidth));
            }
            finally
            {
                layingOut = false;
            }
        }

        private int LayoutPanels(int clientWidth)
        {
            int columnCount = Math.Max(1, columns.Count);
            int[] widths = GetColumnWidths(columnCount, clientWidth);
            int[] lefts = new int[columnCount];
            int[] bottoms = new int[columnCount];
            int x = Padding.Left;
            for (int i = 0; i < columnCount; i++)
            {
                lefts[i] = x;
                bottoms[i] = Padding.Top;
                x += widths[i];
            }

            Point scroll = AutoScrollPosition;
            int contentHeight = 0;
            foreach (DashboardItem item in items)
            {
                int first = Math.Min(item.Column, columnCount - 1);
                int last = Math.Min(first + item.ColumnSpan, columnCount) - 1;
                int top = 0;
                int width = 0;
                for (int i = first; i <= last; i++)
                {
                    top = Math.Max(top, bottoms[i]);
                    width += widths[i];
                }

                int height = item.Panel.Expanded ? item.Height : item.Panel.CaptionHeight;
                item.Panel.SetBounds(lefts[first] + scroll.X, top + scroll.Y, Math.Max(0, width - PanelSpacing), height);
                for (int i = first; i <= last; i++)
                    bottoms[i] = top + height + PanelSpacing;
                contentHeight = Math.Max(contentHeight, top + height + Padding.Bottom);
            }
            AutoScrollMinSize = new Size(0, contentHeight);
            return contentHeight;
        }

        private int[] GetColumnWidths(int columnCount, int clientWidth)
        {
            int[] widths = new int[columnCount];
            int available = Math.Max(0, clientWidth - Padding.Horizontal);
            if (columns.Count == 0)
            {
                widths[0] = available;
                return widths;
            }

            int remaining = available;
            int percentTotal = 0;
            int autoCount = 0;
            foreach (DashboardColumn column in columns)
            {
                if (column.SizeType == SizeType.Absolute)
                    remaining -= column.Width;
                else if (column.SizeType == SizeType.Percent)
                    percentTotal += column.Width;
                else
                    autoCount++;
            }
            remaining = Math.Max(0, remaining);
            // the automatic columns count as much as the average percent column
            int autoShare = (columns.Count - autoCount > 0 && percentTotal > 0) ? percentTotal / (columns.Count - autoCount) : 100;
            int shares = percentTotal + autoCount * autoShare;

            for (int i = 0; i < columns.Count; i++)
            {
                DashboardColumn column = columns[i];
                if (column.SizeType == SizeType.Absolute)
                    widths[i] = column.Width;
                else if (shares > 0)
                    widths[i] = remaining * (column.SizeType == SizeType.Percent ? column.Width : autoShare) / shares;
            }
            return widths;
        }

        #endregion
    }
}
