using System;
using System.Collections.Generic;
using System.Xml;

namespace ESECCrmi
{
    /// <summary>
    /// The dashboards' layouts (toolcfg_statusMonitor.xml, read-only): for each status page id a
    /// Page of Columns (id, sizeType as a SizeType number, width), each holding its Panels (id,
    /// height, columnSpan, collapsed "1"/"0", dependencies as comma-separated panel ids).
    /// </summary>
    public class StatusMonitor : SettingsFile
    {
        #region Private Members

        private XmlElement page;
        private XmlElement column;
        private XmlElement panel;

        #endregion

        #region Constructors

        public StatusMonitor() : base("toolcfg_statusMonitor.xml")
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Selects the layout of a status page (e.g. "idMonitorGeneral").
        /// </summary>
        public void SelectPage(string pageId)
        {
            page = StoreXml.Children(document.DocumentElement, "Page").Find(
                p => String.Equals(StoreXml.GetAttribute(p, "id"), pageId, StringComparison.OrdinalIgnoreCase));
            column = null;
            panel = null;
        }

        public bool MoveFirstColumn()
        {
            List<XmlElement> columns = StoreXml.Children(page, "Column");
            column = columns.Count > 0 ? columns[0] : null;
            panel = null;
            return column != null;
        }

        public bool MoveNextColumn()
        {
            column = StoreXml.NextSibling(column);
            panel = null;
            return column != null;
        }

        /// <summary>
        /// Moves to the first panel of the current column.
        /// </summary>
        public bool MoveFirstPanel()
        {
            List<XmlElement> panels = StoreXml.Children(column, "Panel");
            panel = panels.Count > 0 ? panels[0] : null;
            return panel != null;
        }

        public bool MoveNextPanel()
        {
            panel = StoreXml.NextSibling(panel);
            return panel != null;
        }

        public string GetColumnProperty(string name)
        {
            return StoreXml.GetAttribute(column, name);
        }

        public string GetPanelProperty(string name)
        {
            return StoreXml.GetAttribute(panel, name);
        }

        public override void Reload()
        {
            base.Reload();
            page = null;
            column = null;
            panel = null;
        }

        #endregion

        #region Protected Methods

        protected override string RootName
        {
            get { return "StatusMonitor"; }
        }

        #endregion
    }
}
