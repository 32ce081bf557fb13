using System;
using System.Data;
using System.Windows.Forms;
using ESECDbOperations;
using LandetroAppFramework;
using LandetroAppFramework.UI;
using LandetroLogging;

namespace ActivityLog
{
    /// <summary>
    /// Page that lists the latest events logged by the agents, each with its one-line summary, and
    /// shows the detailed description of the selected one. The list is read again when the
    /// database status changes.
    /// </summary>
    [Page]
    public class ActivityLogPage : PageControl
    {
        #region Constants

        /// <summary>
        /// The number of events listed.
        /// </summary>
        private const int latestEventsCount = 100;

        /// <summary>
        /// The latest events, newest first: the paging query of the logs browser (its joins and
        /// fields, which the event descriptions read), first page, no filter.
        /// </summary>
        private const string latestEventsString =
            " exec Paging_Cursor @Tables = 'AGENT_LOGS " +
                "LEFT OUTER JOIN DEVICE_CLASSES ON AGENT_LOGS.DEVICE_CLASS = DEVICE_CLASSES.ID " +
                "LEFT OUTER JOIN PRODUCTS ON AGENT_LOGS.PRODUCT_ID = PRODUCTS.ID " +
                "LEFT OUTER JOIN ESEC_CONN_PORTS ON AGENT_LOGS.CONN_PORT = ESEC_CONN_PORTS.ID " +
                "LEFT OUTER JOIN VENDORS ON PRODUCTS.VENDOR_ID = VENDORS.ID ', " +
                " @PK = 'AGENT_LOGS.ID', " +
                " @Sort = 'MESSAGE_TIMESTAMP DESC', " +
                " @PageSize  = {0}, " +
                " @Filter = '1=1', " +
                " @PageNumber = 1, " +
                " @Fields  = 'AGENT_LOGS.ID, MESSAGE_TIMESTAMP, MESSAGE_TYPE, COMPUTER_NAME, USERNAME, DEVICE_PATH, " +
                "REQUESTED_ACCESS, APPLICATION_NAME, PROCESS_ID, DEVICE_CLASS, DEVICE_DESCR, CONN_PORT, " +
                "AGENT_LOGS.PRODUCT_ID , CLASS_NAME, ESEC_CATEGORY_ID, PRODUCTS.PRODUCT_ID AS PROD_ID,  " +
                "PRODUCTS.NAME AS PRODUCT_NAME, PRODUCTS.SERIAL AS PRODUCT_SERIAL, VENDORS.NAME AS VENDOR_NAME, " +
                "REAL_FILE_TYPE, CONTENT_MATCH, LARGE_FILE'";

        #endregion

        #region Private Members

        private DbOperationsPlugin dbOperationsPlugin = new DbOperationsPlugin();

        #endregion

        public ActivityLogPage()
        {
            InitializeComponent();
        }

        #region Loading of events

        /// <summary>
        /// Lists the latest events; the list stays empty when the database cannot be read.
        /// </summary>
        private void LoadEvents()
        {
            LANDETROLog.LogInfo("ActivityLog LoadEvents >>");

            lvEvents.Items.Clear();
            edDetailedEvent.Text = "";

            if (!EventDescription.IsInitialized())
            {
                DataTable categoriesTable = new DataTable();
                DataTable portsTable = new DataTable();
                if (dbOperationsPlugin.ExecuteSelectQuery("SELECT * FROM ESEC_CATEGORIES", ref categoriesTable) == returnCodes.Ok &&
                    dbOperationsPlugin.ExecuteSelectQuery("SELECT * FROM ESEC_CONN_PORTS", ref portsTable) == returnCodes.Ok)
                {
                    EventDescription.InitializeDeviceCategories(categoriesTable);
                    EventDescription.InitializePorts(portsTable);
                }
            }

            DataTable eventsTable = new DataTable();
            returnCodes status = dbOperationsPlugin.ExecuteSelectQuery(string.Format(latestEventsString, latestEventsCount), ref eventsTable);
            if (eventsTable == null || status != returnCodes.Ok)
            {
                LANDETROLog.LogInfo("ActivityLog: the events could not be read ({0})", status);
                LANDETROLog.LogInfo("ActivityLog LoadEvents <<");
                return;
            }

            lvEvents.BeginUpdate();
            for (int i = 0; i < eventsTable.Rows.Count; i++)
            {
                DataRow row = eventsTable.Rows[i];
                try
                {
                    ListViewItem item = new ListViewItem(row.IsNull("MESSAGE_TIMESTAMP") ? "" : row["MESSAGE_TIMESTAMP"].ToString());
                    item.SubItems.Add(EventShortDescription.FormatEventShortDescription(row));
                    item.Tag = row;
                    lvEvents.Items.Add(item);
                }
                catch (Exception ex)
                {
                    LANDETROLog.LogError("ActivityLog: the event {0} cannot be shown: {1}", row["ID"], ex.Message);
                }
            }
            lvEvents.EndUpdate();

            LANDETROLog.LogInfo("ActivityLog LoadEvents <<");
        }

        #endregion

        #region Event handlers

        private void ActivityLogPage_Load(object sender, EventArgs e)
        {
            LoadEvents();
        }

        private void lvEvents_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvEvents.SelectedItems.Count == 0)
            {
                edDetailedEvent.Text = "";
                return;
            }

            try
            {
                edDetailedEvent.Text = EventDescription.FormatEventDescription((DataRow)lvEvents.SelectedItems[0].Tag);
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("ActivityLog: the event cannot be described: {0}", ex.Message);
                edDetailedEvent.Text = "";
            }
        }

        #endregion

        private delegate void LoadEventsDelegate();

        public override object OnRequest(string senderId, string method, params object[] list)
        {
            LANDETROLog.LogInfo("ActivityLog received {0} event", method);

            if (method == "DatabaseStatusChanged")
            {
                if (InvokeRequired)
                {
                    Invoke(new LoadEventsDelegate(LoadEvents));
                }
                else
                {
                    LoadEvents();
                }
            }
            return null;
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ListView lvEvents;
        private System.Windows.Forms.ColumnHeader columnTime;
        private System.Windows.Forms.ColumnHeader columnDescription;
        private System.Windows.Forms.TextBox edDetailedEvent;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lvEvents = new System.Windows.Forms.ListView();
            this.columnTime = new System.Windows.Forms.ColumnHeader();
            this.columnDescription = new System.Windows.Forms.ColumnHeader();
            this.edDetailedEvent = new System.Windows.Forms.TextBox();
            this.panelPageContent.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelPageContent
            // 
            this.panelPageContent.Controls.Add(this.splitContainer1);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lvEvents);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.edDetailedEvent);
            // 
            // lvEvents
            // 
            this.lvEvents.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnTime,
            this.columnDescription});
            this.lvEvents.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvEvents.FullRowSelect = true;
            this.lvEvents.HideSelection = false;
            this.lvEvents.MultiSelect = false;
            this.lvEvents.Name = "lvEvents";
            this.lvEvents.UseCompatibleStateImageBehavior = false;
            this.lvEvents.View = System.Windows.Forms.View.Details;
            this.lvEvents.SelectedIndexChanged += new System.EventHandler(this.lvEvents_SelectedIndexChanged);
            // 
            // columnTime
            // 
            this.columnTime.Text = "Time";
            this.columnTime.Width = 140;
            // 
            // columnDescription
            // 
            this.columnDescription.Text = "Event";
            this.columnDescription.Width = 600;
            // 
            // edDetailedEvent
            // 
            this.edDetailedEvent.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.edDetailedEvent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.edDetailedEvent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.edDetailedEvent.Multiline = true;
            this.edDetailedEvent.Name = "edDetailedEvent";
            this.edDetailedEvent.ReadOnly = true;
            this.edDetailedEvent.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            // 
            // ActivityLogPage
            // 
            this.Name = "ActivityLogPage";
            this.Load += new System.EventHandler(this.ActivityLogPage_Load);
            this.panelPageContent.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
