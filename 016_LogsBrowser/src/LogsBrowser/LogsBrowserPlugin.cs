/*
 * Shows agent log events from the database as a paged, sortable virtual list, with a tree of saved
 * filter queries beside it and a detail pane for the selected event. Selecting a tree node turns
 * its Query into a SQL WHERE clause in currentFilter. LoadEvents then starts a worker that counts
 * the matching rows, and OnLoadEventsFinished, back on the UI thread, sets the paging bar so that
 * OnPositionChanged starts a second worker, LoadPage, which fetches one page through the
 * Paging_Cursor procedure. That page is published as a new EventsList, which the list view reads
 * only through its QueryItem handlers. Only one worker runs at a time: EventsThreadIsRunning is
 * polled before a new one starts, and EventsCancelThreadUpdate asks a running page load to quit.
 */
using CommonUtils;
using CommonUtils.PropertyPage;

using ESECDbOperations;
using ESECCrmi;
using EventBrowserUtils.UI.Controls;
using LandetroAppFramework;
using LandetroAppFramework.UI;
using LandetroAppFramework.UI_Controls;

using LandetroLogging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace LogsBrowser
{
    /// <summary>
    /// Page plugin that browses the events logged by the agents.
    /// </summary>

    [Page]
    public class LogsBrowserPlugin : PageControl
    {        
        #region Constants

        private const string counterString = "exec ('SELECT COUNT(*) AS CNT" +
            " FROM AGENT_LOGS LEFT OUTER JOIN DEVICE_CLASSES ON AGENT_LOGS.DEVICE_CLASS =  DEVICE_CLASSES.ID " +
            " LEFT OUTER JOIN PRODUCTS ON AGENT_LOGS.PRODUCT_ID = PRODUCTS.ID " +
            " LEFT OUTER JOIN ESEC_CONN_PORTS ON AGENT_LOGS.CONN_PORT = ESEC_CONN_PORTS.ID " +
            " LEFT OUTER JOIN VENDORS ON PRODUCTS.VENDOR_ID = VENDORS.ID" +
            " WHERE {0}')";

        private const int pageSize = 1000;

        private const string pagingCursorString =
            " exec Paging_Cursor @Tables = 'AGENT_LOGS LEFT OUTER JOIN DEVICE_CLASSES ON AGENT_LOGS.DEVICE_CLASS = DEVICE_CLASSES.ID LEFT OUTER JOIN PRODUCTS ON AGENT_LOGS.PRODUCT_ID = PRODUCTS.ID LEFT OUTER JOIN ESEC_CONN_PORTS ON AGENT_LOGS.CONN_PORT = ESEC_CONN_PORTS.ID LEFT OUTER JOIN VENDORS ON PRODUCTS.VENDOR_ID = VENDORS.ID ', " +
                " @PK = 'AGENT_LOGS.ID', " +
                " @Sort = {0}, " +
                " @PageSize  = 1000, " +
                " @Filter = {1}, " +
                " @PageNumber = {2}, " +
                " @Fields  = 'AGENT_LOGS.ID, MESSAGE_TIMESTAMP, MESSAGE_TYPE, COMPUTER_NAME, USERNAME, DEVICE_PATH, REQUESTED_ACCESS, APPLICATION_NAME, PROCESS_ID, DEVICE_CLASS, DEVICE_DESCR, CONN_PORT, AGENT_LOGS.PRODUCT_ID , CLASS_NAME, ESEC_CATEGORY_ID, PRODUCTS.PRODUCT_ID AS PROD_ID,  PRODUCTS.NAME AS PRODUCT_NAME, PRODUCTS.SERIAL AS PRODUCT_SERIAL, VENDORS.NAME AS VENDOR_NAME, REAL_FILE_TYPE, CONTENT_MATCH, LARGE_FILE'";
        #endregion

        /// <summary>
        /// Rows of the page now shown. LoadPage replaces the whole list and never edits it in
        /// place.
        /// </summary>
        private List<EventsRow> eventsList; //list with events details

        /// <summary>
        /// Lock-guarded access to eventsList. The lock only covers swapping the reference, and
        /// readers get the list object itself. That list stays unchanged because LoadPage fills a
        /// separate local list and assigns it only when done.
        /// </summary>
        private List<EventsRow> EventsList
        {
            get
            {
                List<EventsRow> result = null;
                lock (eventsListObject)                
                {
                    result = eventsList;
                }
                return result;
            }
            set
            {
                lock (eventsListObject)   
                {
                    eventsList = value;
                }
            }
        }


        /// <summary>
        /// Lock object used only by EventsList.
        /// </summary>
        private object eventsListObject = new object();
        /// <summary>
        /// Runs the SELECT and exec commands against the configured database and reports a
        /// returnCodes status.
        /// </summary>
        private DbOperationsPlugin dbOperationsPlugin;
        /// <summary>
        /// Category id to name, filled by LoadCategoriesAnPorts. It also holds the key -1, with an
        /// empty name, for events that have no category.
        /// </summary>
        private Dictionary<int, string> deviceCategories = new Dictionary<int, string>();
        /// <summary>
        /// Connection port id to name, filled together with deviceCategories and read for list
        /// column 9 and the detail pane.
        /// </summary>
        private Dictionary<int, string> connectionPorts = new Dictionary<int, string>();
        /// <summary>
        /// Set to lvEvents by an F5 press so that OnLoadFinished can give focus back to the list
        /// after the reload.
        /// </summary>
        private Control focusedControl;

        #region Fields for building queries

        /// <summary>
        /// Maps a query field's description to its index in fieldsList. Both are filled by
        /// LoadFieldsConfiguration and handed to Query.GetQuery and to the query builder.
        /// </summary>
        private Dictionary<string, int> fieldsDictionary = new Dictionary<string, int>();
        private List<QueryField> fieldsList = new List<QueryField>();
        /// <summary>
        /// WHERE clause used by both the count and the page command. 1=1 selects all events and is
        /// used for the root node.
        /// </summary>
        private string currentFilter = "1=1";

        #endregion
        #region Sort
        /// <summary>
        /// Index of the sort column. 2 is columnTime, whose Tag MESSAGE_TIMESTAMP becomes the sort
        /// field, so the list opens newest first.
        /// </summary>
        private int currentSelectedColumn = 2;
        /// <summary>
        /// Direction for currentSelectedColumn: true gives DESC in LoadPage and the down-arrow
        /// header image.
        /// </summary>
        private bool sortedDescending = true;//Time
        #endregion
        #region events selection
        /// <summary>
        /// List index and page saved when F5 is pressed, so OnLoadFinished can select the same row
        /// again.
        /// </summary>
        private int selectedIndex = -1;
        private int selectedPage = 1;
        #endregion
        #region ESEC Crmi
        /// <summary>
        /// Store of the saved queries that fills the tree. It also acts as a cursor (MoveFirst,
        /// MoveNext, MoveTo), so any walk over it moves one shared position.
        /// </summary>
        private ESECCrmi.QueryFilter queryFilter = new QueryFilter();
        /// <summary>
        /// Source of the long event descriptions read in LoadModuleStrings.
        /// </summary>
        private ESECCrmi.ModuleStrings moduleStrings = new ModuleStrings();
        #endregion

        #region data used for detailed event

        /// <summary>
        /// Message type to the long description format string shown in the detail pane.
        /// </summary>
        private Dictionary<int, string> eventDescriptions = new Dictionary<int, string>();
        /// <summary>
        /// Message type to the short text shown in the first list column.
        /// </summary>
        private Dictionary<int, string> eventShortDescriptions = new Dictionary<int, string>();

        #endregion

        /// <summary>
        /// Ids of queries already placed in the tree during LoadQueries. A query loaded early as
        /// another query's parent is therefore not added twice.
        /// </summary>
        private List<string> loadedQueries = new List<string>();


        #region Objects that are lockable

        /// <summary>
        /// One lock object per flag pair below, so each flag is read and written whole across the
        /// UI thread and the workers.
        /// </summary>
        private object lockThreadIsRunning = new object();
        private object lockCancelThreadUpdate = new object();
        private object lockObject = new object();

        #endregion

        
        private int totalEventsCount;

        public int TotalEventsCount
        {
            get { return totalEventsCount; }
            set { totalEventsCount = value; }
        }

        /// <summary>
        /// True while OnPositionChanged is stopping the previous page load. LoadPage waits at its
        /// start until it is cleared.
        /// </summary>
        private bool signalStop;
        /// <summary>
        /// When true, LoadPage does not call OnLoadFinished at the end.
        /// </summary>
        private bool pluginIsClosing;
        private bool eventsThreadIsRunning;
        private bool eventsCancelThreadUpdate;
        /// <summary>
        /// Set when database settings change while the page is hidden. OnSelect then reloads once.
        /// </summary>
        private bool dbSettingsWhereChangedInAbsence;
        /// <summary>
        /// True between OnSelect and Leave. OnRequest uses it to decide whether to react to
        /// database changes at once.
        /// </summary>
        private bool pluginIsShowing;

        /// <summary>
        /// True from the start of a worker (count or page) until it has stored its results.
        /// LoadEvents and StopLoadPage poll it so that only one worker runs.
        /// </summary>
        public bool EventsThreadIsRunning
        {
            get
            {
                bool result;
                lock (lockThreadIsRunning)
                {
                    result = eventsThreadIsRunning;
                }
                return result;
            }
            set
            {
                lock (lockThreadIsRunning)
                {
                    eventsThreadIsRunning = value;
                }
            }
        }

        /// <summary>
        /// Request from StopLoadPage for a running LoadPage to quit. LoadPage checks it before each
        /// row and clears it when it stops or finishes.
        /// </summary>
        public bool EventsCancelThreadUpdate
        {
            get
            {
                bool result;
                lock (lockCancelThreadUpdate)
                {
                    result = eventsCancelThreadUpdate;
                }
                return result;
            }
            set
            {
                lock (lockCancelThreadUpdate)
                {
                    eventsCancelThreadUpdate = value;
                }
            }
        }

        public bool DbSettingsWhereChangedInAbsence
        {
            get
            {
                bool result;
                lock (lockObject)
                {
                    result = dbSettingsWhereChangedInAbsence;
                }
                return result;
            }
            set
            {
                lock (lockObject)
                {
                    dbSettingsWhereChangedInAbsence = value;
                }
            }
        }


        /// <summary>
        /// Set by ToggleTreeNavigationQuery while it focuses the tree. This makes
        /// treeNavQueries_AfterSelect ignore selections raised by that focus instead of starting
        /// another load.
        /// </summary>
        private bool doNotSelect;

        /// <summary>
        /// Results of the count worker, read by OnLoadEventsFinished on the UI thread: the row
        /// total, whether a query failed and whether the database could not be reached.
        /// </summary>
        private int countThreadFinished;
        private bool interogationFailed;
        private bool failedToConnect;
        /// <summary>
        /// Page number captured on the UI thread by StartLoadPage for the LoadPage worker.
        /// </summary>
        private int pageInThread;
        /// <summary>
        /// Help file path and topic id, read once by LoadHelpTopics.
        /// </summary>
        private string helpFile;
        private string topicIdLogsBrowser;
        private string productName;
        /// <summary>
        /// Node text before a label edit, compared in treeNavQueries_AfterLabelEdit.
        /// </summary>
        private string beforeQueryName;
        /// <summary>
        /// UI culture of the thread that creates the page. Workers copy it so that resource texts
        /// they produce match the UI language.
        /// </summary>
        private System.Globalization.CultureInfo mainCultureInfo = System.Threading.Thread.CurrentThread.CurrentUICulture;


        #region LoadEvents lock
        /// <summary>
        /// Serializes calls to LoadEvents.
        /// </summary>
        private object lockLoadEvents = new object();

        #endregion

        /// <summary>
        /// Query builder dialog reused for both create and edit. Its SaveData event is wired in the
        /// constructor.
        /// </summary>
        private QueryBuilderProperty queryBuilder = new QueryBuilderProperty();

        /// <summary>
        /// Set-up order matters. Controls must exist before they are used, and productName must be
        /// read before LoadModuleStrings puts it into the descriptions. The page size set here
        /// replaces the 50 given to navigationBar1 by InitializeComponent.
        /// </summary>
        public LogsBrowserPlugin()
        {
            InitializeComponent();

            ResourceStructures.InitializeResourceStructures();

            EventsList = new List<EventsRow>();

            dbOperationsPlugin = new DbOperationsPlugin();

            // productName replaces [PRODUCT_NAME] in event and query descriptions.
            productName = new Branding().GetProperty("ProductNameShort");

            // The bar's PositionChanged drives every page load through OnPositionChanged.
            navigationBar1.PageSize = pageSize;
            navigationBar1.PositionChanged += new EventHandler(OnPositionChanged);

            LoadModuleStrings();

            LoadHelpTopics();

            splitContainer1.Panel1MinSize = 120;
            splitContainer1.Panel2MinSize = 120;
            
            ListViewUtils.Initialize(this.lvEvents, this.devicesIcons);
            // Shows the descending arrow (image 10, downArrow.ico in devicesIcons) on the default
            // sort column, matching sortedDescending = true.
            ListViewUtils.SetHeaderImage(lvEvents.Columns[currentSelectedColumn], 10);

            // Edits saved in the dialog reach the tree through QueryBuilder_SaveData.
            queryBuilder.SaveData += new PropertyPageBase.SaveDataDelegate(QueryBuilder_SaveData);
        }

        /// <summary>
        /// Builds helpFile by appending the configured HelpFile text directly to the assembly
        /// folder. Path.GetDirectoryName returns the folder without a trailing separator, so that
        /// text supplies its own.
        /// </summary>
        private void LoadHelpTopics()
        {
            // get the help file from the rdf file
            string assemblyLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            ESECCrmi.HelpTopics helpTopics = new HelpTopics();
            helpFile = assemblyLocation + helpTopics.GetText("HelpFile");

            topicIdLogsBrowser = helpTopics.GetText("LogsBrowserTopicId");
        }

        /// <summary>
        /// Chooses the Help.ShowHelp overload by the id's form. An id that converts to an integer,
        /// such as "120", opens with HelpNavigator.TopicId; any other text is passed as the keyword
        /// argument. Convert.ToInt32 returns 0 for null, so a null id takes the numeric branch.
        /// </summary>
        private void LaunchHelp(string topicId)
        {
            bool isNumeric = true;

            try
            {
                Convert.ToInt32(topicId);
            }
            catch
            {
                isNumeric = false;
            }

            if (isNumeric)
            {
                Help.ShowHelp(this, helpFile, HelpNavigator.TopicId, topicId);
            }
            else
            {
                Help.ShowHelp(this, helpFile, topicId);
            }
        }

        /// <summary>
        /// Fills both description tables keyed by message type. The long texts come from the
        /// idBrowser module, and only those for 1000 to 1003 get [PRODUCT_NAME] replaced; the short
        /// texts come from the resources. A message type missing here shows the NotAvailable text
        /// in the first column.
        /// </summary>
        private void LoadModuleStrings()
        {
            // The module must be selected before any GetString call.
            moduleStrings.SetModule("idBrowser");

            eventDescriptions.Add(1000, moduleStrings.GetString("IDS_Event1000").Replace("[PRODUCT_NAME]", productName));
            eventDescriptions.Add(1001, moduleStrings.GetString("IDS_Event1001").Replace("[PRODUCT_NAME]", productName));
            eventDescriptions.Add(1002, moduleStrings.GetString("IDS_Event1002").Replace("[PRODUCT_NAME]", productName));
            eventDescriptions.Add(1003, moduleStrings.GetString("IDS_Event1003").Replace("[PRODUCT_NAME]", productName));
            eventDescriptions.Add(2000, moduleStrings.GetString("IDS_Event2000"));
            eventDescriptions.Add(2001, moduleStrings.GetString("IDS_Event2001"));
            eventDescriptions.Add(2002, moduleStrings.GetString("IDS_Event2002"));
            eventDescriptions.Add(2003, moduleStrings.GetString("IDS_Event2003"));
            eventDescriptions.Add(3000, moduleStrings.GetString("IDS_Event3000"));
            eventDescriptions.Add(3001, moduleStrings.GetString("IDS_Event3001"));
            eventDescriptions.Add(4000, moduleStrings.GetString("IDS_Event4000"));
            eventDescriptions.Add(4001, moduleStrings.GetString("IDS_Event4001"));

            eventShortDescriptions.Add(1000, Properties.Resources.EventTypeAgentStarted1000);
            eventShortDescriptions.Add(1001, Properties.Resources.EventTypeAgentStopped1001);
            eventShortDescriptions.Add(1002, Properties.Resources.EventTypeAgentStopped1002);
            eventShortDescriptions.Add(1003, Properties.Resources.EventTypeAgentStopped1003);
            eventShortDescriptions.Add(2000, Properties.Resources.EventTypeReadOnlyAllowed2000);
            eventShortDescriptions.Add(2001, Properties.Resources.EventTypeReadOnlyDenied2001);
            eventShortDescriptions.Add(2002, Properties.Resources.EventTypeFullAccessAllowed2002);
            eventShortDescriptions.Add(2003, Properties.Resources.EventTypeFullAccessDenied2003);
            eventShortDescriptions.Add(3000, Properties.Resources.EventTypeConnected3000);
            eventShortDescriptions.Add(3001, Properties.Resources.EventTypeDisconnected3001);
            eventShortDescriptions.Add(4000, Properties.Resources.EventTypeInvalidPassword4000);
            eventShortDescriptions.Add(4001, Properties.Resources.EventTypeEncryptedDeviceMounted4001);
        }

        #region Building query structures
        /// <summary>
        /// Reads the query builder configuration as three nested cursors into fieldsList and
        /// fieldsDictionary: fields, then each field's operators, then each operator's values. At
        /// each level an empty localized description, or one that throws when read, falls back to
        /// the plain description. A field type that is missing or not a number leaves FieldIconType
        /// at its default. Two fields with the same description make fieldsDictionary.Add throw.
        /// </summary>
        private void LoadFieldsConfiguration()
        {
            ESECCrmi.QueryBuilder queryBuilder = new ESECCrmi.QueryBuilder();

            bool hasMoreFields = queryBuilder.MoveFirstField();
            while (hasMoreFields)
            {
                QueryField queryField = new QueryField();
                queryField.Description = queryBuilder.GetFieldProperty("description");
                queryField.FieldName = queryBuilder.GetFieldProperty("fieldName");

                try
                {
                    queryField.LocalizedDescription = queryBuilder.GetFieldProperty("localizedDescription");

                    if (queryField.LocalizedDescription == "")
                    {
                        queryField.LocalizedDescription = queryField.Description;
                    }
                }
                catch (Exception)
                {
                    queryField.LocalizedDescription = queryField.Description;
                }

                FieldType _fieldType;
                try
                {
                    _fieldType = (FieldType)Convert.ToInt16(queryBuilder.GetFieldProperty("fieldType"));
                    queryField.FieldIconType = _fieldType;
                }
                catch
                {
                }

                // The index is taken before Add, so for the third field fieldIndex is 2, its
                // position in fieldsList.
                int fieldIndex = fieldsList.Count;
                fieldsDictionary.Add(queryField.Description, fieldIndex);
                fieldsList.Add(queryField);

                bool hasMoreOperators = queryBuilder.MoveFirstOperator();
                while (hasMoreOperators)
                {
                    FieldOperator queryOperator = new FieldOperator();

                    queryOperator.Description = queryBuilder.GetOperatorProperty("description");
                    queryOperator.Operator = queryBuilder.GetOperatorProperty("value");

                    try
                    {
                        queryOperator.LocalizedDescription = queryBuilder.GetOperatorProperty("localizedDescription");

                        if (queryOperator.LocalizedDescription == "")
                        {
                            queryOperator.LocalizedDescription = queryOperator.Description;
                        }
                    }
                    catch (Exception)
                    {
                        queryOperator.LocalizedDescription = queryOperator.Description;
                    }


                    // Operators are keyed by their unlocalized description, as are values below;
                    // the localized text is only for display.
                    queryField.AddOperator(queryOperator.Description, queryOperator);

                    bool hasMoreValues = queryBuilder.MoveFirstValue();
                    while (hasMoreValues)
                    {
                        CustomValues queryValue = new CustomValues();
                        queryValue.Description = queryBuilder.GetValueProperty("description");
                        queryValue.Operator = queryBuilder.GetValueProperty("operator");
                        queryValue.Value = queryBuilder.GetValueProperty("value");

                        try
                        {
                            queryValue.LocalizedDescription = queryBuilder.GetValueProperty("localizedDescription");

                            if (queryValue.LocalizedDescription == "")
                            {
                                queryValue.LocalizedDescription = queryValue.Description;
                            }
                        }
                        catch (Exception)
                        {
                            queryValue.LocalizedDescription = queryValue.Description;
                        }

                        queryOperator.AddValue(queryValue.Description, queryValue);

                        hasMoreValues = queryBuilder.MoveNextValue();
                    }

                    hasMoreOperators = queryBuilder.MoveNextOperator();
                }

                hasMoreFields = queryBuilder.MoveNextField();
            }
        }
        #endregion
        #region User interface resizing

        /// <summary>
        /// Keeps the query tree between 200 pixels and the room the action panels leave (see
        /// GetTreeMaxSize).
        /// </summary>
        private void LogsBrowserPlugin_Resize(object sender, EventArgs e)
        {
            treeNavQueries.AutoResize(GetTreeMinSize(), Math.Max(GetTreeMinSize(), GetTreeMaxSize()));            
        }

        /// <summary>
        /// Height left for the tree: the control's height minus the three action panels and a 50
        /// pixel margin, capped at 800. Example: 900 - (100 + 80 + 60) - 50 = 610. For a 400 pixel
        /// control the result is 110; callers raise it to GetTreeMinSize, so both limits become
        /// 200.
        /// </summary>
        private int GetTreeMaxSize()
        {           
            return Math.Min(navigationControl.Height - actionsNavCommonTasks.Height - actionsNavActions.Height - actionsNavHelp.Height - 50, 800);
        }

        private int GetTreeMinSize()
        {
            return 200;
        }
        #endregion

        #region QueryTree navigation events
        /// <summary>
        /// Turns the selected node into currentFilter and reloads. The root node, Nodes[0], means
        /// all events. Any other node's Tag is a Query whose GetQuery builds the WHERE clause from
        /// the field tables. Edit and delete are offered only for nodes other than the root.
        /// </summary>
        private void treeNavQueries_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Ignores selections caused by ToggleTreeNavigationQuery focusing the tree.
            if (doNotSelect)
            {
                return;
            }

            this.actionLinkEditQuery.Enabled = (treeNavQueries.SelectedNode == null || treeNavQueries.SelectedNode == treeNavQueries.Nodes[0]) ? false : true;
            this.actionLinkDeleteQuery.Enabled = (treeNavQueries.SelectedNode == null || treeNavQueries.SelectedNode == treeNavQueries.Nodes[0]) ? false : true;


            if ((treeNavQueries.SelectedNode == treeNavQueries.Nodes[0] || treeNavQueries.SelectedNode == null))
            {
                currentFilter = "1=1";
                pageHeaderBrowser.Description = "";
            }
            else
            {
                Query selectedQuery = (Query)treeNavQueries.SelectedNode.Tag;
                pageHeaderBrowser.Description = selectedQuery.Description;
                currentFilter = selectedQuery.GetQuery(fieldsDictionary, fieldsList);
            }

            // Clears the old selection and detail text, because their row indexes belong to the
            // previous result.
            lvEvents.SelectedIndices.Clear();
            edDetailedEvent.Text = "";

            LoadEvents();
        }

        #endregion

        #region Loading of events
        /// <summary>
        /// Starts a reload for currentFilter. It checks that a server and database are configured,
        /// waits for any running worker and empties the list. It then disables the tree and paging
        /// bar and starts LoadEventsInThread. The tree is enabled again by OnLoadFinished, or by
        /// OnLoadEventsFinished when the count fails.
        /// </summary>
        private void LoadEvents()
        {
            lock (lockLoadEvents)
            {
                LANDETROLog.LogInfo("LoadEvents >>");

                if (!IsDatabaseConfigured())
                {
                    LANDETROLog.LogInfo("Database is not configured");
                    UpdateConfigurationStatusInformation(returnCodes.DatabaseNotConfigured);
                    LANDETROLog.LogInfo("LoadEvents <<");
                    return;
                }

                // Polls every 25 ms on the calling thread until the running worker clears the
                // flag.
                while (EventsThreadIsRunning)
                {
                    //while another loading thread is running we cannot start loading a new page
                    Thread.Sleep(25);
                    LANDETROLog.LogInfo("Waiting for the other thread to stop....");
                }

                Thread tEventsLoad = new Thread(LoadEventsInThread);
                tEventsLoad.IsBackground = true;

                this.Cursor = Cursors.WaitCursor;
                // Empties the virtual list before the count starts, so the handlers are not asked
                // for rows of the previous result.
                lvEvents.VirtualListSize = 0;
                lvEvents.Refresh();
                labelNoEvents.Visible = true;
                // With null arguments and an empty list, the handler shows the no-description
                // label and clears the detail text.
                lvEvents_SelectedIndexChanged(null, null);

                LANDETROLog.LogInfo("Disabling query tree, starting a new query");
                ToggleTreeNavigationQuery(false);

                tEventsLoad.Start();
                LANDETROLog.LogInfo("LoadEvents <<");
            }
        }

        /// <summary>
        /// Loads the categories and connection ports
        /// </summary>
        /// <returns></returns>
        private bool LoadCategoriesAnPorts()
        {
            // Runs on the count worker, and only while deviceCategories is empty. It reads the
            // categories table and then the ports table into the id-to-name tables. On either
            // failure it empties the list through BeginInvoke, because it is off the UI thread,
            // reports the status and returns false; LoadEventsInThread stores that as
            // failedToConnect.
            DataTable resultsTable = null;

            LANDETROLog.LogInfo("DeviceCategories list is empty");

            resultsTable = new DataTable();
            QueryFilter queryFilter = new QueryFilter();
            returnCodes status = this.dbOperationsPlugin.ExecuteSelectQuery("SELECT * FROM ESEC_CATEGORIES", ref resultsTable, queryFilter);

            if (resultsTable == null || status != returnCodes.Ok)
            {
                LANDETROLog.LogInfo("Query (ESEC_CATEGORIES) returned null, or query failed");
                BeginInvoke((MethodInvoker)delegate { lvEvents.VirtualListSize = 0; lvEvents.Refresh(); });

                UpdateConfigurationStatusInformation(status);

                LANDETROLog.LogInfo("LoadEvents <<");
                return false;
            }
            else
            {
                // Key -1 stands for an event with no category. LoadPage uses -1 when the category
                // column is null, so the lookups in lvEvents_QueryItemText and the detail pane
                // find an empty name.
                deviceCategories.Add(-1, ""); //no device available
                for (int i = 0; i < resultsTable.Rows.Count; i++)
                {
                    DataRow dataRow = resultsTable.Rows[i];

                    // Columns are found by name, so the column order of the table does not matter.
                    int id = Convert.ToInt32(dataRow.ItemArray.GetValue(resultsTable.Columns.IndexOf("ID")));
                    string categoryName = dataRow.ItemArray.GetValue(resultsTable.Columns.IndexOf("CATEGORY_NAME")).ToString();

                    deviceCategories.Add(id, categoryName);
                }
            }

            resultsTable = new DataTable();

            queryFilter = new QueryFilter();
            status = this.dbOperationsPlugin.ExecuteSelectQuery("SELECT * FROM ESEC_CONN_PORTS", ref resultsTable, queryFilter);

            if (resultsTable == null || status != returnCodes.Ok)
            {
                LANDETROLog.LogInfo("Query (ESEC_CONN_PORTS) returned null, or query failed");
                BeginInvoke((MethodInvoker)delegate { lvEvents.VirtualListSize = 0; lvEvents.Refresh(); });

                UpdateConfigurationStatusInformation(status);
                LANDETROLog.LogInfo("LoadEvents <<");
                return false;
            }
            else
            {
                for (int i = 0; i < resultsTable.Rows.Count; i++)
                {
                    DataRow dataRow = resultsTable.Rows[i];

                    int id = Convert.ToInt32(dataRow.ItemArray.GetValue(resultsTable.Columns.IndexOf("ID")));
                    string portName = dataRow.ItemArray.GetValue(resultsTable.Columns.IndexOf("PORT_NAME")).ToString();

                    connectionPorts.Add(id, portName);
                }
            }

            return true;
        }

        //CALLED BY THREAD
        private void LoadEventsInThread()
        {
            // Count worker. It loads the category and port tables on first use, runs counterString
            // with currentFilter and stores the total in countThreadFinished, or 0 with
            // interogationFailed set when the query throws or returns no row. It then clears
            // EventsThreadIsRunning and runs OnLoadEventsFinished on the UI thread. Copying the UI
            // culture first keeps resource texts made here in the user's language.
            Thread.CurrentThread.CurrentUICulture = (System.Globalization.CultureInfo)mainCultureInfo.Clone();
            EventsThreadIsRunning = true;

            DataTable resultsTable = new DataTable();

            // With the root node selected this gives exec ('SELECT COUNT(*) AS CNT FROM ... WHERE
            // 1=1').
            string queryCount = string.Format(counterString, currentFilter);

            returnCodes status;

            try
            {
                failedToConnect = false;
                // The tables are read only while no category has been stored.
                if (deviceCategories.Count == 0)
                {
                    failedToConnect = !LoadCategoriesAnPorts();
                }

                status = this.dbOperationsPlugin.ExecuteSelectQuery(queryCount, ref resultsTable, new QueryFilter());
                // A connection failure is shown in the header at once and remembered, so
                // OnLoadEventsFinished does not replace it with the event total.
                if (status == returnCodes.FailedToConnect)
                {
                    UpdateConfigurationStatusInformation(status);
                    failedToConnect = true;
                }
            }
            catch (Exception e)
            {
                // The log records whether the table was null (shown as -1 rows) or how many rows
                // came back, with the filter, the query and the exception.
                countThreadFinished = 0;
                interogationFailed = true;
                string info;
                bool isTableNull = (resultsTable == null);
                int rowcnt;

                if (isTableNull)
                {
                    rowcnt = -1;
                }
                else
                {
                    rowcnt = resultsTable.Rows.Count;
                }


                info = "Exception caught in ExecuteSelectQuery events because: returned datatable was null = {0} or Returned rows = {1} , current filter is '{2}' \n current query: {3}\n exception description:{4} ";

                LANDETROLog.LogError(info, isTableNull, rowcnt, currentFilter, queryCount, e);
            }

            // A usable result has one row whose CNT column is the total. Anything else is treated
            // as a failed count of 0.
            if (resultsTable != null && resultsTable.Rows.Count > 0)
            {
                countThreadFinished = Convert.ToInt32(resultsTable.Rows[0].ItemArray.GetValue(resultsTable.Columns.IndexOf("CNT")));
                interogationFailed = false;
            }
            else
            {
                countThreadFinished = 0;
                interogationFailed = true;
                string info;
                bool isTableNull = (resultsTable == null);
                int rowcnt;

                if (isTableNull)
                {
                    rowcnt = -1;
                }
                else
                {
                    rowcnt = resultsTable.Rows.Count;
                }


                info = "Failed to count events because: returned datatable was null = {0} or Returned rows = {1} , current filter is '{2}' \n current query: {3} ";

                LANDETROLog.LogError(info, isTableNull, rowcnt, currentFilter, queryCount);
            }

            // Cleared before Invoke. If the UI thread is waiting on this flag in LoadEvents or
            // StopLoadPage, it can only leave that wait, and then run the callback, once the flag
            // is false.
            EventsThreadIsRunning = false;

            ThreadFinished ev = new ThreadFinished(OnLoadEventsFinished);
            // Invoke also blocks this worker until OnLoadEventsFinished has returned.
            Invoke(ev); //invoke the events finished event on the main GUI thread

        }
        #endregion

        #region Allow/disallow tree navigation when database is down/starting/was reconfigured
        /// <summary>
        /// Enables or disables the tree, the paging bar and the create link together while a worker
        /// runs. Focusing the tree on enable is wrapped in doNotSelect, so it cannot trigger a
        /// reload. Edit and delete follow the same root-node rule as treeNavQueries_AfterSelect.
        /// </summary>
        private void ToggleTreeNavigationQuery(bool enabled)
        {
            treeNavQueries.Enabled = enabled;
            navigationBar1.Enabled = enabled;

            doNotSelect = true;
            if (enabled)
            {
                treeNavQueries.Focus();

            }
            doNotSelect = false;

            actionCreateQuery.Enabled = enabled;

            actionLinkEditQuery.Enabled = (treeNavQueries.SelectedNode == null || treeNavQueries.SelectedNode == treeNavQueries.Nodes[0]) ? false : true;
            actionLinkDeleteQuery.Enabled = (treeNavQueries.SelectedNode == null || treeNavQueries.SelectedNode == treeNavQueries.Nodes[0]) ? false : true;
        }

        #endregion

        #region Threaded Events
        /// <summary>
        /// Signature for the UI callbacks that the workers run through Invoke.
        /// </summary>
        public delegate void ThreadFinished();
        /// <summary>
        /// UI-thread end of the count. It shows the total, reports Ok unless the connection failed,
        /// and enables the paging bar. It then moves the bar to page 1 so the first page of the new
        /// result is fetched. On a failed count it enables the tree again and leaves the list
        /// empty, because no page load follows to do that.
        /// </summary>
        public void OnLoadEventsFinished()
        {
            LANDETROLog.LogInfo("Counting of events has finished, Rows: {0}", countThreadFinished);
            this.Cursor = Cursors.Default;

            navigationBar1.Count = countThreadFinished;

            if (!failedToConnect)
            {
                UpdateConfigurationStatusInformation(returnCodes.Ok);
            }

            labelNoEvents.Visible = (navigationBar1.Count == 0);

            navigationBar1.CanBeModified = true;
            navigationBar1.IsEnabled = true;

            // Saved so the code can tell whether setting page 1 changed the position.
            int currentPosition = navigationBar1.Position;

            if (!interogationFailed)
            {
                LANDETROLog.LogInfo("Starting loading the page...");
                navigationBar1.Position = 1;

                // When the position was already 1 before the assignment, the page load is started
                // here directly instead of through PositionChanged. A count of 0 loads no page.
                if (currentPosition == navigationBar1.Position && navigationBar1.Count > 0) //Position has not been changed, do a manual load of the page
                {
                    OnPositionChanged(null, null);
                }
            }
            else
            {
                LANDETROLog.LogInfo("Query failed");
                ToggleTreeNavigationQuery(true);
                lvEvents.VirtualListSize = 0;
                lvEvents.Refresh();
            }
        }
        #endregion
        #region Loading of pages
        /// <summary>
        /// Handler for the paging bar and for sort changes. It stops any running page load, then
        /// starts one for the bar's current position. signalStop is true only during the stop.
        /// </summary>
        public void OnPositionChanged(object sender, EventArgs e)
        {
            signalStop = true;
            StopLoadPage();
            signalStop = false;
            StartLoadPage();
        }

        /// <summary>
        /// Asks a running LoadPage to quit through EventsCancelThreadUpdate. It then polls every 25
        /// ms, blocking the calling thread, until EventsThreadIsRunning is false.
        /// </summary>
        private void StopLoadPage()
        {
            // Snapshot used only to decide whether to log the stop.
            bool isEventsRunning = EventsThreadIsRunning;

            if (EventsThreadIsRunning)
            {
                LANDETROLog.LogInfo("Page load thread is running, signalling to stop");
                EventsCancelThreadUpdate = true;
            }

            while (EventsThreadIsRunning)
            {
                //wait for the thread to stop
                Thread.Sleep(25);
                LANDETROLog.LogInfo("Waiting for the other thread to stop....");
            }

            if (isEventsRunning)
            {
                LANDETROLog.LogInfo("events thread stopped");
            }
        }

        /// <summary>
        /// Captures the page number here, on the UI thread, so the worker does not read the bar
        /// itself. It also disables the tree until OnLoadFinished.
        /// </summary>
        private void StartLoadPage()
        {
            pageInThread = navigationBar1.Position;
            ToggleTreeNavigationQuery(false);

            Thread t = new Thread(LoadPage);
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>
        /// Page worker. It runs the paging command for pageInThread with the current sort and
        /// filter and turns each result row into an EventsRow. It then publishes the list as
        /// EventsList and lets OnLoadFinished size the virtual list. A row whose conversion throws
        /// is logged and left out, so a page can hold fewer rows than were returned.
        /// </summary>
        private void LoadPage()
        {
            // Waits while OnPositionChanged is still in its stop phase. That method clears
            // signalStop before starting this thread, so normally no wait happens.
            while (signalStop)
            {
                Thread.Sleep(5);
            }

            Thread.CurrentThread.CurrentUICulture = (System.Globalization.CultureInfo)mainCultureInfo.Clone();

            List<EventsRow> localEventsList = new List<EventsRow>();

            EventsThreadIsRunning = true;

            DataTable resultsTable = new DataTable();

            string listviewSortOrder = "DESC";

            if (!sortedDescending)
            {
                listviewSortOrder = "ASC";
            }

            // Example with the defaults: @Sort = 'MESSAGE_TIMESTAMP DESC', @Filter = '1=1',
            // @PageNumber = pageInThread. The sort field is the Tag of the sorted column, such as
            // PRODUCTS.NAME for columnProductName.
            string command = string.Format(pagingCursorString, string.Format("'{0} {1}'", lvEvents.Columns[currentSelectedColumn].Tag.ToString(), listviewSortOrder), "'" + currentFilter + "'", pageInThread);

            QueryFilter queryFilter = new QueryFilter();

            returnCodes status = returnCodes.Ok;
            try
            {
                // An exception here is only logged and status stays Ok, so the check below decides
                // whether the page failed.
                status = this.dbOperationsPlugin.ExecuteSelectQuery(command, ref resultsTable, queryFilter);
            }
            catch (Exception ee)
            {
                LANDETROLog.LogError("Query failed with error: {0}, on query :\n{1}", ee.Message, command);
            }

            // On failure an empty list is published, so the view shows no rows, and the tree is
            // enabled again through OnLoadFinished.
            if (resultsTable == null || status != returnCodes.Ok)
            {
                LANDETROLog.LogError("Query failed : {0}", command);
                interogationFailed = true;
                EventsList = localEventsList;
                EventsThreadIsRunning = false;

                if (!pluginIsClosing)
                {
                    ThreadFinished ev = new ThreadFinished(OnLoadFinished);
                    Invoke(ev); //invoke the events finished event on the main GUI thread
                }
                return;
            }
            else
            {
                interogationFailed = false;
                for (int i = 0; i < resultsTable.Rows.Count; i++)
                {
                    // A cancel from StopLoadPage ends the load before publishing, so EventsList
                    // keeps the previous page. The flag is cleared so it does not cancel the next
                    // load.
                    if (EventsCancelThreadUpdate)
                    {
                        LANDETROLog.LogInfo("Received the cancel Thread event, exiting");
                        EventsCancelThreadUpdate = false;
                        EventsThreadIsRunning = false;
                        ThreadFinished ev = new ThreadFinished(OnLoadFinished);
                        Invoke(ev); //invoke the events finished event on the main GUI thread
                        return;
                    }

                    DataRow dataRow = resultsTable.Rows[i];
                    EventsRow eventReceived = new EventsRow();

                    // Tracks the column and row id being read, for the error log if a conversion
                    // throws.
                    string currentColumnName = "";
                    int currentRow = 0;
                    try
                    {
                        currentColumnName = "ID";
                        eventReceived.Id = Convert.ToInt32(dataRow.ItemArray.GetValue(resultsTable.Columns.IndexOf(currentColumnName)));
                        currentRow = eventReceived.Id;

                        currentColumnName = "DEVICE_DESCR";
                        eventReceived.DeviceDescription = dataRow.ItemArray.GetValue(resultsTable.Columns.IndexOf(currentColumnName)).ToString();

                        currentColumnName = "MESSAGE_TIMESTAMP";
                        // ID and timestamp are converted without a null check, so a null in either
                        // throws and the row is skipped.
                        eventReceived.Timestamp = (DateTime)dataRow.ItemArray.GetValue(resultsTable.Columns.IndexOf(currentColumnName));
                        currentColumnName = "MESSAGE_TYPE";
                        object itemArrValueMT = dataRow.ItemArray.GetValue(resultsTable.Columns.IndexOf(currentColumnName));
                        // A null message type leaves the EventsRow default.
                        if (itemArrValueMT != null && !(itemArrValueMT is DBNull))
                        {
                            eventReceived.MessageType = Convert.ToInt32(itemArrValueMT);
                        }

                        currentColumnName = "ESEC_CATEGORY_ID";
                        itemArrValueMT = dataRow.ItemArray.GetValue(resultsTable.Columns.IndexOf(currentColumnName));
                        // A null category becomes -1, which deviceCategories maps to an empty
                        // name.
                        if (itemArrValueMT == null || itemArrValueMT is DBNull)
                        {
                            eventReceived.CategoryId = -1;
                        }
                        else
                        {
                            eventReceived.CategoryId = Convert.ToInt32(itemArrValueMT);
                        }
                        currentColumnName = "COMPUTER_NAME";
                        eventReceived.Computer = dataRow.ItemArray.GetValue(resultsTable.Columns.IndexOf(currentColumnName)).ToString();
                        currentColumnName = "USERNAME";
                        eventReceived.Username = dataRow.ItemArray.GetValue(resultsTable.Columns.IndexOf(currentColumnName)).ToString();
                        currentColumnName = "DEVICE_PATH";
                        eventReceived.DevicePath = dataRow.ItemArray.GetValue(resultsTable.Columns.IndexOf(currentColumnName)).ToString();
                        currentColumnName = "REAL_FILE_TYPE";
                        eventReceived.RealFileType = dataRow.ItemArray.GetValue(resultsTable.Columns.IndexOf(currentColumnName)).ToString();
                        currentColumnName = "CONTENT_MATCH";
                        eventReceived.ContentMatch = dataRow.ItemArray.GetValue(resultsTable.Columns.IndexOf(currentColumnName)).ToString();
                        currentColumnName = "LARGE_FILE";
                        // Defaults to false. A DBNull turns into an empty string, which
                        // Boolean.Parse rejects, so such rows stay false.
                        eventReceived.LargeFile = false;
                        try
                        {
                            eventReceived.LargeFile = Boolean.Parse(dataRow.ItemArray.GetValue(resultsTable.Columns.IndexOf(currentColumnName)).ToString());
                        }
                        catch (Exception)
                        {
                            //No action required, we use the default
                        }
                        currentColumnName = "APPLICATION_NAME";
                        eventReceived.ApplicationName = dataRow.ItemArray.GetValue(resultsTable.Columns.IndexOf(currentColumnName)).ToString();
                        currentColumnName = "PROCESS_ID";

                        object itemArrValue = dataRow.ItemArray.GetValue(resultsTable.Columns.IndexOf(currentColumnName));
                        if (itemArrValue != null && !(itemArrValue is DBNull))
                        {
                            eventReceived.ProcessId = Convert.ToInt32(itemArrValue);
                        }
                        currentColumnName = "CONN_PORT";

                        itemArrValueMT = dataRow.ItemArray.GetValue(resultsTable.Columns.IndexOf(currentColumnName));
                        // As with the category, a null port becomes -1.
                        if (itemArrValueMT == null || itemArrValueMT is DBNull)
                        {
                            eventReceived.ConnPort = -1;
                        }
                        else
                        {
                            eventReceived.ConnPort = Convert.ToInt32(itemArrValueMT);
                        }
                        currentColumnName = "PROD_ID";
                        eventReceived.ProductId = dataRow.ItemArray.GetValue(resultsTable.Columns.IndexOf(currentColumnName)).ToString();
                        currentColumnName = "PRODUCT_NAME";
                        eventReceived.ProductName = dataRow.ItemArray.GetValue(resultsTable.Columns.IndexOf(currentColumnName)).ToString();
                        currentColumnName = "PRODUCT_SERIAL";
                        eventReceived.ProductSerial = dataRow.ItemArray.GetValue(resultsTable.Columns.IndexOf(currentColumnName)).ToString();
                        currentColumnName = "VENDOR_NAME";
                        eventReceived.VendorName = dataRow.ItemArray.GetValue(resultsTable.Columns.IndexOf(currentColumnName)).ToString();
                        currentColumnName = "CLASS_NAME";
                        eventReceived.ClassName = dataRow.ItemArray.GetValue(resultsTable.Columns.IndexOf(currentColumnName)).ToString();


                        currentColumnName = "ESEC_CATEGORY_ID";

                        // The category id also selects the device icon: the enum value is the id
                        // minus 1, so category 3 becomes value 2. A null category uses
                        // OtherDevices.
                        itemArrValueMT = dataRow.ItemArray.GetValue(resultsTable.Columns.IndexOf(currentColumnName));
                        if (itemArrValueMT == null || itemArrValueMT is DBNull)
                        {
                            eventReceived.DeviceType = ResourceStructures.DeviceCategories.OtherDevices;
                        }
                        else
                        {
                            eventReceived.DeviceType = (ResourceStructures.DeviceCategories)(Convert.ToInt32(itemArrValueMT) - 1);
                        }

                        currentColumnName = "REQUESTED_ACCESS";

                        // A null access mask leaves the EventsRow default.
                        object itemArrValueInt = dataRow.ItemArray.GetValue(resultsTable.Columns.IndexOf(currentColumnName));
                        if (itemArrValueInt != null && !(itemArrValueInt is DBNull))
                        {
                            eventReceived.RequestedAccess = Convert.ToInt32(itemArrValueInt);
                        }

                        localEventsList.Add(eventReceived);
                    }
                    catch (Exception ex)
                    {
                        LANDETROLog.LogError("Exception caught in the row:{0} on the column {1}.Exception description: {2}", currentRow, currentColumnName, ex.Message);
                    }

                }

                // Published only after every row is read, so the UI never sees a half-built page.
                EventsList = localEventsList;
                // Cleared before Invoke for the same reason as in LoadEventsInThread: a UI thread
                // waiting in StopLoadPage must see it change before it can run the callback.
                EventsThreadIsRunning = false;

                if (!pluginIsClosing)
                {
                    ThreadFinished ev = new ThreadFinished(OnLoadFinished);
                    Invoke(ev); //invoke the events finished event on the main GUI thread
                }

                // A cancel that arrives after the last row check is cleared here, so it does not
                // stop the next load at its first row.
                if (EventsCancelThreadUpdate) //the thread has completed before we got the signal to stop
                {
                    LANDETROLog.LogInfo("Received the cancel Thread event, thread has already finished execution.");
                    EventsCancelThreadUpdate = false;
                }
            }
        }

        /// <summary>
        /// UI-thread end of a page load. It enables the tree, reports Ok on success and sizes the
        /// virtual list to EventsList. After an F5 it gives focus back to the list and selects the
        /// saved row again. It does this only when the user was on page 1, because a refresh
        /// restarts at page 1 and the index would otherwise belong to another page.
        /// </summary>
        public void OnLoadFinished()
        {
            LANDETROLog.LogInfo("Page finished loading, enabling query tree");

            ToggleTreeNavigationQuery(true);

            if (!interogationFailed)
            {
                UpdateConfigurationStatusInformation(returnCodes.Ok);
            }

            lvEvents.VirtualListSize = EventsList.Count;
            lvEvents.Refresh();

            // With no rows, the detail pane is cleared and its placeholder shown.
            if (lvEvents.VirtualListSize == 0)
            {
                lvEvents_SelectedIndexChanged(null, null);
            }

            if (focusedControl == lvEvents)
            {
                focusedControl = null;
                lvEvents.Focus();

                if (selectedPage == 1)
                {
                    lvEvents.SelectItem(selectedIndex, true);
                }
            }         
        }
        #endregion
        
         /// <summary>
         /// Writes the selected query's name and the database status into the page header. It moves
         /// itself to the UI thread with BeginInvoke, so workers may call it, and it empties the
         /// list when the database is not configured or cannot be reached. Otherwise the count is
         /// formatted with #,###;-#,###;0, so 12345 becomes 12,345 in an English culture while 0
         /// stays 0, and fills the TotalEvents format.
         /// </summary>
         private void UpdateConfigurationStatusInformation(returnCodes status)
         {
             if (InvokeRequired)
             {
                 BeginInvoke(new Action<returnCodes>(UpdateConfigurationStatusInformation), status);
                 return;
             }

             // Applies the saved UI culture again so the resource texts below come out in the
             // user's language.
             if (System.Threading.Thread.CurrentThread.CurrentUICulture.LCID != mainCultureInfo.LCID)
             {
                 System.Threading.Thread.CurrentThread.CurrentUICulture = (System.Globalization.CultureInfo)mainCultureInfo.Clone();
             }

             string queryInformation = "";
             if (treeNavQueries.SelectedNode != null)
             {
                 queryInformation = treeNavQueries.SelectedNode.Text;
             }

             switch (status)
             {
                 case returnCodes.DatabaseNotConfigured:
                     pageHeaderBrowser.Title = string.Format("{0} ({1})", queryInformation, Properties.Resources.DatabaseNotConfigured);

                     lvEvents.VirtualListSize = 0;
                     lvEvents.Refresh();
                     break;
                 case returnCodes.FailedToConnect:
                     pageHeaderBrowser.Title = string.Format("{0} ({1})", queryInformation, Properties.Resources.FailedToConnect);

                     lvEvents.VirtualListSize = 0;
                     lvEvents.Refresh();
                     break;

                 default:
                     System.Globalization.NumberFormatInfo numberInfo = new System.Globalization.NumberFormatInfo();
                     numberInfo.NumberGroupSeparator = ",";

                     pageHeaderBrowser.Title = queryInformation + string.Format(Properties.Resources.TotalEvents, navigationBar1.Count.ToString("#,###;-#,###;0"));
                     break;
             }
         }

        /// <summary>
        /// A database counts as configured when both the Server and Database settings are
        /// non-empty; no connection is made here.
        /// </summary>
        private bool IsDatabaseConfigured()
        {
            DatabaseSettings dbSettings = new DatabaseSettings();

            return !string.IsNullOrEmpty(dbSettings.GetProperty("Server")) && !string.IsNullOrEmpty(dbSettings.GetProperty("Database"));
        }

        #region Queries (tabs, loading, creating, deleting)
        /// <summary>
        /// Loads the queries
        /// </summary>
        private void LoadQueries()
        {
            // Adds every stored query to the tree under the root, placing parents before children
            // through LoadParent. LoadParent moves the queryFilter cursor, so the loop moves it
            // back to the visited query before MoveNextQuery. Without that, the walk would
            // continue from wherever the recursion stopped.
            LANDETROLog.LogInfo("LoadQueries >>");

            TreeNode rootNode = treeNavQueries.Nodes[0];

            bool hasMoreQueries = queryFilter.MoveFirstQuery();
            loadedQueries.Clear();
            while (hasMoreQueries)
            {
                string tempQueryId = queryFilter.GetQueryProperty("id");
                // A query already added as another query's parent is skipped.
                if (!loadedQueries.Contains(tempQueryId))
                {
                    LoadParent(queryFilter.GetQueryProperty("id"), queryFilter);
                }

                queryFilter.MoveToQuery(tempQueryId);
                hasMoreQueries = queryFilter.MoveNextQuery();
            }

            rootNode.ExpandAll();

            LANDETROLog.LogInfo("LoadQueries <<");
        }

        /// <summary>
        /// Builds one query's node and attaches it to its parent, loading the parent first through
        /// recursion when it is not yet in the tree. Example: if child B comes before its parent A,
        /// LoadParent(B) calls LoadParent(A); A goes under the root, B under A, and both ids enter
        /// loadedQueries. It returns null and adds nothing for a query with no lines, one naming
        /// itself as parent, or one whose parent cannot be found.
        /// </summary>
        private TreeNode LoadParent(string id, QueryFilter queryFilter)
        {
            if (!queryFilter.MoveToQuery(id)) return null;

            Query tempQuery = new Query();
            tempQuery.Description = queryFilter.GetQueryProperty("description").Replace("[PRODUCT_NAME]", productName);
            tempQuery.Name = queryFilter.GetQueryProperty("name"); 
            tempQuery.Id = queryFilter.GetQueryProperty("id");

            bool hasMoreLines = queryFilter.MoveFirstLine();

            if (!hasMoreLines)
            {
                LANDETROLog.LogError("Query {0} does not have lines.", tempQuery.Name);
                return null;
            }

            while (hasMoreLines)
            {
                QueryLine queryLine = new QueryLine();
                tempQuery.queryLines.Add(queryLine);

                // A bad position or bracket value ends this block early, so the later numbers on
                // that line keep their defaults.
                try
                {
                    queryLine.Position = Convert.ToInt16(queryFilter.GetLineProperty("position"));
                    queryLine.LeftBrackets = Convert.ToInt16(queryFilter.GetLineProperty("leftBrackets"));
                    queryLine.RightBrackets = Convert.ToInt16(queryFilter.GetLineProperty("rightBrackets"));
                }
                catch
                {
                }

                queryLine.LogicalLink = queryFilter.GetLineProperty("logicalLink");
                // Only the text true, in any letter case, marks the line as negated.
                queryLine.Negated = (string.Compare(queryFilter.GetLineProperty("negated"), "true", true) == 0);

                queryLine.FieldDescription = queryFilter.GetLineProperty("fieldDescription");
                queryLine.Operator = queryFilter.GetLineProperty("operator");
                queryLine.Value = queryFilter.GetLineProperty("value");

                hasMoreLines = queryFilter.MoveNextLine();
            }
            TreeNode newNode = new TreeNode(tempQuery.Name);

            //default icon
            newNode.ImageIndex = 0;
                    
            newNode.Tag = tempQuery;

            string parentId = queryFilter.GetQueryProperty("parent");
            // A query that names itself as its parent is rejected.
            if (parentId == tempQuery.Id)
            {
                 LANDETROLog.LogError("Circular Reference in queries, {0}", parentId);
                return null;
            }

            // An empty parent id means a top-level query, placed under the root node.
            if (parentId == "")
            {
                treeNavQueries.Nodes[0].Nodes.Add(newNode);
                loadedQueries.Add(id);
                return newNode;
            }

            TreeNode parentNode = GetNodeById(null, parentId);
            if (parentNode != null)
            {
                parentNode.Nodes.Add(newNode);
                loadedQueries.Add(id);
                return newNode;
            }
            else
            {
                parentNode = LoadParent(parentId, queryFilter);
                if (parentNode != null)
                {
                    parentNode.Nodes.Add(newNode);
                    loadedQueries.Add(id);
                    return newNode;
                }
                else
                {
                    LANDETROLog.LogError("Parent query {0} was not found", parentId);
                }
            }

            return null;
        }

        /// <summary>
        /// Depth-first search for the node whose Query has the given id, starting at the root when
        /// parentNode is null. Returns null when nothing matches.
        /// </summary>
        private TreeNode GetNodeById(TreeNode parentNode, string id)
        {
            if (parentNode == null)
            {
                parentNode = treeNavQueries.Nodes[0];
            }

            for (int i = 0; i < parentNode.Nodes.Count; i++)
            {
                TreeNode currentChildNode = parentNode.Nodes[i];

                // Nodes without a Tag are not compared, but their children are still searched.
                if (currentChildNode.Tag != null)
                {
                    if (((Query)currentChildNode.Tag).Id == id)
                    {
                        return currentChildNode;
                    }
                }

                if (currentChildNode.Nodes.Count > 0)
                {
                    TreeNode childNode = GetNodeById(currentChildNode, id);
                    if (childNode != null)
                    {
                        return childNode;
                    }
                }
            }

            return null;
        }
        #endregion

        #region Column selector
        /// <summary>
        /// Supplies the text of one cell, from the current EventsList, whenever the virtual list
        /// draws it. Column 0 shows the message type's short text, column 3 the category name and
        /// column 9 the port name; other columns come from EventsRow.GetColumnText. An empty result
        /// shows the NotAvailable text, while an index past the end gives an empty cell.
        /// </summary>
        private void lvEvents_QueryItemText(int item, int subItem, out string text)
        {
            text = "";
            // The list may have been replaced by a shorter page while the view still asks for old
            // indexes.
            if (EventsList.Count <= item) return;

            EventsRow eventsRow = EventsList[item];

            if (subItem == 0)
            {
                text = eventShortDescriptions.ContainsKey(eventsRow.MessageType) ? eventShortDescriptions[eventsRow.MessageType] : "";
            }
            else if (subItem == 3)
            {
                text = deviceCategories[eventsRow.CategoryId];
            }
            else if (subItem == 9)
            {

                if (connectionPorts.ContainsKey(eventsRow.ConnPort))
                {
                    text = connectionPorts[eventsRow.ConnPort];
                }
            }
            else
            {
                // The subitem index is cast straight to DeviceChildColumn, so that enum's values
                // must follow the column order of lvEvents.
                text = eventsRow.GetColumnText((DeviceChildColumn)subItem);
            }

            if (text == "")
            {
                text = Properties.Resources.NotAvailable;
            }
        }

        /// <summary>
        /// Picks the small icon for column 0. Messages below 1500, the types 1000 to 1003, get
        /// none. All others get the icon for their DeviceType from deviceCategoryImageIndexes.
        /// </summary>
        private void lvEvents_QueryItemImage(int item, int subItem, out int imageIndex)
        {
            imageIndex = -1;

            if (EventsList.Count <= item) return;

            EventsRow eventsRow = EventsList[item];

            if (subItem == 0)
            {
                if (eventsRow.MessageType < 1500)
                {
                    imageIndex = -1;
                    return;
                }
                else
                {
                    imageIndex = ResourceStructures.deviceCategoryImageIndexes[eventsRow.DeviceType];
                }
            }

        }
        #endregion

        #region Header column click
        /// <summary>
        /// Clicking the sorted column reverses its order, and clicking another column sorts by it
        /// descending. The header shows image 10 (downArrow.ico) for descending and 11
        /// (upArrow.ico) for ascending. The current page number is then reloaded in the new order.
        /// </summary>
        private void lvEvents_ColumnClick(object sender, ColumnClickEventArgs e)
        {

            if (currentSelectedColumn == e.Column)
            {
                sortedDescending = !sortedDescending;

                if (sortedDescending)
                {
                    ListViewUtils.SetHeaderImage(lvEvents.Columns[e.Column], 10);
                }
                else
                {
                    ListViewUtils.SetHeaderImage(lvEvents.Columns[e.Column], 11);
                }

                OnPositionChanged(null, null);
            }
            else
            {
                sortedDescending = true;
                CommonUtils.ListViewUtils.ClearHeaderImages(this.lvEvents);
                // All header images are cleared first, so only the clicked column gets the arrow.
                for (int i = 0; i < lvEvents.Columns.Count; i++)
                {
                    if (i == e.Column)
                    {
                        ListViewUtils.SetHeaderImage(lvEvents.Columns[i], 10);
                    }
                }
                currentSelectedColumn = e.Column;

                OnPositionChanged(null, null);
            }
        }
        #endregion
        #region Item selected

        /// <summary>
        /// Fills the detail pane for the selected row, or clears it and shows the placeholder when
        /// the list is empty or nothing is selected. The long description is a format string whose
        /// placeholders get the row's fields in a fixed order that depends on the message type. The
        /// selected index is also saved for F5.
        /// </summary>
        private void lvEvents_SelectedIndexChanged(object sender, EventArgs e)
        {
            labelNoEventDescription.Visible = (lvEvents.VirtualListSize == 0 || lvEvents.SelectedIndices.Count == 0);

            if (labelNoEventDescription.Visible)
            {
                edDetailedEvent.Text = "";
                return;
            }

            // Builds the list of requested access rights in the order of the checks below, not in
            // bit order. Example: mask 0x3 sets 0x1 and 0x2 and gives the ListRead text, then the
            // CreateWrite text, separated by a comma.
            string accessesText = "";
            EventsRow eventRow = EventsList[lvEvents.SelectedIndices[0]];

            if ((eventRow.RequestedAccess & 0x20) == 0x20)
            {
                accessesText += Properties.Resources.AccessMaskTraverseExecute + ", ";
            }
            if ((eventRow.RequestedAccess & 0x1) == 0x1)
            {
                accessesText += Properties.Resources.AccessMaskListRead + ", ";
            }
            if ((eventRow.RequestedAccess & 0x80) == 0x80)
            {
                accessesText += Properties.Resources.AccessMaskReadAttributes + ", ";
            }
            if ((eventRow.RequestedAccess & 0x8) == 0x8)
            {
                accessesText += Properties.Resources.AccessMaskReadExtended + ", ";
            }
            if ((eventRow.RequestedAccess & 0x2) == 0x2)
            {
                accessesText += Properties.Resources.AccessMaskCreateWrite + ", ";
            }
            if ((eventRow.RequestedAccess & 0x4) == 0x4)
            {
                accessesText += Properties.Resources.AccessMaskCreateAppend + ", ";
            }
            if ((eventRow.RequestedAccess & 0x100) == 0x100)
            {
                accessesText += Properties.Resources.AccessMaskWriteAttributes + ", ";
            }
            if ((eventRow.RequestedAccess & 0x10) == 0x10)
            {
                accessesText += Properties.Resources.AccessMaskWriteExtended + ", ";
            }
            if ((eventRow.RequestedAccess & 0x40) == 0x40)
            {
                accessesText += Properties.Resources.AccessMaskDeleteSubfolders + ", ";
            }
            if ((eventRow.RequestedAccess & 0x10000) == 0x10000)
            {
                accessesText += Properties.Resources.AccessMaskDelete + ", ";
            }
            if ((eventRow.RequestedAccess & 0x20000) == 0x20000)
            {
                accessesText += Properties.Resources.AccessMaskReadPermissions + ", ";
            }
            if ((eventRow.RequestedAccess & 0x40000) == 0x40000)
            {
                accessesText += Properties.Resources.AccessMaskChangePermissions + ", ";
            }
            if ((eventRow.RequestedAccess & 0x80000) == 0x80000)
            {
                accessesText += Properties.Resources.AccessMaskTakeOwnership + ", ";
            }

            // Drops the trailing comma and space; an empty list stays empty.
            if (accessesText.Length > 3)
                accessesText = accessesText.Substring(0, accessesText.Length - 2);

            // Message types without a long description leave the detail text as it was.
            if (eventDescriptions.ContainsKey(eventRow.MessageType))
            {
                string description = eventDescriptions[eventRow.MessageType];

                if (eventRow.MessageType == 1000 || eventRow.MessageType == 1001)
                {
                    edDetailedEvent.Text = description;
                }
                else if (eventRow.MessageType == 1002)
                {
                    // For 1002 the only argument is the timestamp, {0}.
                    edDetailedEvent.Text = String.Format(description, eventRow.Timestamp);
                }
                else if (eventRow.MessageType == 1003)
                {
                    edDetailedEvent.Text = description;
                }
                else if (eventRow.MessageType == 2000 || eventRow.MessageType == 2001 || eventRow.MessageType == 2002 || eventRow.MessageType == 2003)
                {
                    // File details are added only when the event has a device path. Each extra
                    // line is indented under the path line.
                    string extraData = "";
                    string labelToDisplay;
                    if (eventRow.DevicePath != "")
                    {
                        extraData = String.Format(Properties.Resources.FilePathEventDescription, eventRow.DevicePath);

                        if (eventRow.RealFileType != "")
                        {
                            labelToDisplay = "";
                            labelToDisplay = string.Format(Properties.Resources.RealFileTypeEventDescription, eventRow.RealFileType);
                            extraData += "\r\n        " + labelToDisplay;
                        }
                        if (eventRow.ContentMatch != "")
                        {
                            labelToDisplay = "";
                            labelToDisplay = string.Format(Properties.Resources.ContentMatchEventDescription, eventRow.ContentMatch);
                            extraData += "\r\n        " + labelToDisplay;
                        }
                        if (eventRow.LargeFile)
                        {
                            labelToDisplay = "";
                            labelToDisplay = string.Format(Properties.Resources.FileSizeEventDescription, Properties.Resources.LargeFileEventDescription);
                            extraData += "\r\n        " + labelToDisplay;
                        }
                    }

                    // Arguments by position: {0} user, {1} product, {2} file details, {3} device,
                    // {4} category, {5} class, {6} port (empty if unknown), {7} vendor, {8}
                    // product id, {9} serial, {10} application, {11} process id, {12} access list.
                    edDetailedEvent.Text = String.Format(description, eventRow.Username, eventRow.ProductName, extraData,
                    eventRow.DeviceDescription, deviceCategories[eventRow.CategoryId], eventRow.ClassName,
                    (connectionPorts.ContainsKey(eventRow.ConnPort) ? connectionPorts[eventRow.ConnPort] : ""), eventRow.VendorName, eventRow.ProductId, eventRow.ProductSerial,
                    eventRow.ApplicationName, eventRow.ProcessId, accessesText);
                }
                else if (eventRow.MessageType == 3000 || eventRow.MessageType == 3001 || eventRow.MessageType == 4000 || eventRow.MessageType == 4001)
                {
                    // Same order without the file details, so {2} is the device and the list ends
                    // at {8}, the serial.
                    edDetailedEvent.Text = String.Format(description, eventRow.Username, eventRow.ProductName,
                        eventRow.DeviceDescription, deviceCategories[eventRow.CategoryId], eventRow.ClassName,
                        (connectionPorts.ContainsKey(eventRow.ConnPort) ? connectionPorts[eventRow.ConnPort] : ""), eventRow.VendorName, eventRow.ProductId, eventRow.ProductSerial);
                }          
            }
            // Saved so an F5 refresh can select the same row again.
            if (lvEvents.SelectedIndices.Count > 0)
            {
                selectedIndex = lvEvents.SelectedIndices[0];
            }
            else
            {
                selectedIndex = -1;
            }
        }
        #endregion

        #region Plugin Controls Events (query tree buttons)
        /// <summary>
        /// Creates a query under the selected node. Under a non-root parent, the new query starts
        /// as a copy of the parent's lines with an empty name and description. Its fresh id is read
        /// before CopyFrom and put back afterwards, because CopyFrom overwrites it. After OK the
        /// node is added and selected, and AddNewQuery stores the query with the parent id (empty
        /// under the root) on a new QueryFilter instance.
        /// </summary>
        private void actionCreateQuery_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            queryBuilder.FieldsDictionary = fieldsDictionary;
            queryBuilder.FieldsList = fieldsList;
            queryBuilder.QueryInformation = new Query();
            string id = queryBuilder.QueryInformation.Id;
            string parentId = "";
            // With nothing selected the root is used, giving a top-level query.
            if (treeNavQueries.SelectedNode == null) treeNavQueries.SelectedNode = treeNavQueries.Nodes[0];

            if (treeNavQueries.Nodes[0] != treeNavQueries.SelectedNode)
            {
                parentId = ((Query)(treeNavQueries.SelectedNode.Tag)).Id;
                queryBuilder.QueryInformation.CopyFrom((Query)(treeNavQueries.SelectedNode.Tag));
                queryBuilder.QueryInformation.Description = "";
                queryBuilder.QueryInformation.Name = "";
                queryBuilder.QueryInformation.Id = id;
            }
            queryBuilder.IsAddOperation = true;
            queryBuilder.QueryFilter = queryFilter;
            queryBuilder.Initialize(true, null);

            DialogResult dialogResult = queryBuilder.ShowDialog(this);

            if (dialogResult == DialogResult.OK)
            {
                queryFilter = new ESECCrmi.QueryFilter();

                TreeNode parentNode = treeNavQueries.SelectedNode;

                Query parentQuery = (Query)parentNode.Tag;

                TreeNode newNode = new TreeNode(queryBuilder.QueryInformation.Name);

                newNode.Tag = queryBuilder.QueryInformation;

                parentNode.Nodes.Add(newNode);

                treeNavQueries.SelectedNode = newNode;

                queryBuilder.QueryInformation.AddNewQuery(queryFilter, parentId);

                // The tree's height is worked out again because it gained a node.
                treeNavQueries.AutoResize(GetTreeMinSize(), Math.Max(GetTreeMinSize(), GetTreeMaxSize()));
                treeNavQueries.Focus();
            }
        }
        #endregion

        /// <summary>
        /// Saves data for queries
        /// </summary>
        /// <param name="parentId">id of parent </param>
        /// <param name="queryFilter">queryObject to save into</param>
        private void SaveFilter(string parentId, QueryFilter queryFilter)
        {
        }

        #region ListView - StateImages (connected/disconnected/stopped/started)
        /// <summary>
        /// State icon from accessIcons by message type: 1000 gets run, 1001 and 1002 stopped, and
        /// 2000, 2002, 2004 and 2005 image 1. 2001 and 2003 get denied, 3000 and 3001 the two
        /// shell32_27 images, and 4000 and 4001 app. Any other type, 1003 included, gets no state
        /// icon.
        /// </summary>
        private void lvEvents_QueryItemStateImage(int item, int subItem, out int imageIndex)
        {
            imageIndex = -1;

            if (EventsList.Count <= item) return;

            EventsRow eventsRow = EventsList[item];


            if (eventsRow.MessageType == 1000)
            {
                imageIndex = 2;
                return;
            }

            if (eventsRow.MessageType == 1001 || eventsRow.MessageType == 1002)
            {
                imageIndex = 3;
                return;
            }

            if (eventsRow.MessageType == 2000 || eventsRow.MessageType == 2002 || eventsRow.MessageType == 2004 || eventsRow.MessageType == 2005)
            {
                imageIndex = 1;
                return;
            }

            if (eventsRow.MessageType == 2001 || eventsRow.MessageType == 2003)
            {
                imageIndex = 0;
                return;
            }

            if (eventsRow.MessageType == 3000)
            {
                imageIndex = 4;
                return;
            }

            if (eventsRow.MessageType == 3001)
            {
                imageIndex = 5;
                return;
            }

            if (eventsRow.MessageType == 4000)
            {
                imageIndex = 6;
                return;
            }

            if (eventsRow.MessageType == 4001)
            {
                imageIndex = 6;
                return;
            }
        }
        #endregion

        #region Right click on the Listview-Refresh
        /// <summary>
        /// Reloads the count and the first page for the current filter.
        /// </summary>
        private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LoadEvents();
        }
        #endregion 

        #region QueryBuilder Via treeview context menu
        /// <summary>
        /// Opens the builder on a copy of the selected query, so edits reach the tree node only
        /// through QueryBuilder_SaveData.
        /// </summary>
        private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            queryBuilder.FieldsDictionary = fieldsDictionary;
            queryBuilder.FieldsList = fieldsList;
            queryBuilder.QueryInformation = new Query();
            queryBuilder.QueryInformation.CopyFrom((Query)(treeNavQueries.SelectedNode.Tag));

            queryBuilder.IsAddOperation = false;
            queryBuilder.QueryFilter = queryFilter;
            queryBuilder.Initialize(false, null);

            DialogResult dialogResult = queryBuilder.ShowDialog(this);
        }

        /// <summary>
        /// Called when data is saved in the query builder dialog.
        /// </summary>
        private void QueryBuilder_SaveData(bool isNew, PropertyPageBase sender)
        {
            // New queries are added by actionCreateQuery_LinkClicked after the dialog closes, so
            // only edits are handled here.
            if (!isNew)
            {
                UpdateQueryResults();
            }
        }

        /// <summary>
        /// Updates the selected query with the data from the query builder.
        /// </summary>
        public void UpdateQueryResults()
        {
            ((Query)treeNavQueries.SelectedNode.Tag).CopyFrom(queryBuilder.QueryInformation);
            // The selected node's Query has just taken the builder's data. The node is now
            // renamed, AfterSelect runs again with null arguments to rebuild currentFilter and
            // reload, and the query is stored with its parent's id, which is empty when the parent
            // is the root.
            treeNavQueries.SelectedNode.Text = queryBuilder.QueryInformation.Name;

            treeNavQueries_AfterSelect(null, null);

            string parentId = "";

            if (treeNavQueries.SelectedNode.Parent != treeNavQueries.Nodes[0])
            {
                parentId = ((Query)(treeNavQueries.SelectedNode.Parent.Tag)).Id;
            }

            queryBuilder.QueryInformation.EditQuery(queryFilter, parentId);
        }
        #endregion 

        #region ContextMenuStrip - Query tree

        private void createQueryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actionCreateQuery_LinkClicked(null, null);
        }

        /// <summary>
        /// The root node cannot be renamed.
        /// </summary>
        private void renameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeNavQueries.SelectedNode != treeNavQueries.Nodes[0])
            {
                treeNavQueries.Focus();
                treeNavQueries.SelectedNode.BeginEdit();
            }
        }
        #endregion 

        #region DataStatusChangedEvent 
        private delegate void UpdateStatusInfo();

        /// <summary>
        /// Reacts to a database change: it shows the not-configured status, or reports Ok and
        /// reloads the events.
        /// </summary>
        private void DataStatusChangedEvent()
        {
            if (!IsDatabaseConfigured())
            {
                UpdateConfigurationStatusInformation(returnCodes.DatabaseNotConfigured);
            }
            else
            {
                UpdateConfigurationStatusInformation(returnCodes.Ok);
                LoadEvents();
            }
        }

        #endregion

        #region RefreshAllEvent 
        /// <summary>
        /// Rebuilds everything. It clears the tree below the root, loads the saved queries again
        /// from a new QueryFilter, and reloads all events with the 1=1 filter when a database is
        /// configured. The edit and delete links are disabled because the old query nodes are gone.
        /// </summary>
        private void RefreshAllEvent()
        {
            LANDETROLog.LogInfo("RefreshAllEvent >>");

            treeNavQueries.Nodes[0].Nodes.Clear();
            queryFilter = new ESECCrmi.QueryFilter();

            LoadQueries();

            if (IsDatabaseConfigured())
            {
                UpdateConfigurationStatusInformation(returnCodes.Ok);
                currentFilter = "1=1";
                LoadEvents();
            }
            else
            {
                UpdateConfigurationStatusInformation(returnCodes.DatabaseNotConfigured);
            }

            this.actionLinkEditQuery.Enabled = false;
            this.actionLinkDeleteQuery.Enabled = false;
            LANDETROLog.LogInfo("RefreshAllEvent <<");
        }
        #endregion

        /// <summary>
        /// Entry point for messages from the host. DatabaseSettingsChanged is handled at once while
        /// the page is showing; otherwise it is deferred through DbSettingsWhereChangedInAbsence to
        /// OnSelect. DatabaseStatusChanged is handled only while showing, and RefreshAll always
        /// runs. These two go to the UI thread with Invoke and run directly if Invoke throws.
        /// Always returns null.
        /// </summary>
        public override object OnRequest(string senderId, string method, params object[] list)
        {
            LANDETROLog.LogInfo("Received {0} event", method);

            if (method == "DatabaseSettingsChanged")
            {
                if (pluginIsShowing)
                {
                    LANDETROLog.LogInfo("Plugin is visible, calling DataStatusChangedEvent");
                    DataStatusChangedEvent();
                }
                else
                {
                    DbSettingsWhereChangedInAbsence = true;
                }
            }
            else if (method == "DatabaseStatusChanged")
            {
                if (pluginIsShowing)
                {
                    try
                    {
                        LANDETROLog.LogInfo("Plugin is visible, invoking DataStatusChangedEvent");
                        UpdateStatusInfo ev = new UpdateStatusInfo(DataStatusChangedEvent);
                        Invoke(ev); //invoke the DataStatusChangedEvent on the main GUI thread
                    }
                    catch (Exception)
                    {
                        DataStatusChangedEvent();
                    }
                }
            }
            else if (method == "RefreshAll")
            {
                try
                {
                    LANDETROLog.LogInfo("Invoking RefreshAllEvent");
                    UpdateStatusInfo ev = new UpdateStatusInfo(RefreshAllEvent);
                    Invoke(ev); //invoke the RefreshAllEvent on the main GUI thread
                }
                catch (Exception)
                {
                    RefreshAllEvent();
                }
            }
            return null;
        }

        /// <summary>
        /// Field definitions are read once per instance, while queries are loaded each time this
        /// handler runs.
        /// </summary>
        private void LogsBrowserPlugin_Load(object sender, EventArgs e)
        {
            if (fieldsDictionary.Count == 0)
            {
                LoadFieldsConfiguration();
            }
            LoadQueries();
        }

        /// <summary>
        /// Deletes the selected query and every query below it after confirmation. The query and
        /// its descendants are removed from queryFilter and the store is saved; then the node is
        /// removed from the tree. The root cannot be deleted.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeNavQueries.SelectedNode == treeNavQueries.Nodes[0])
            {
                return;
            }

            DialogResult dialogResult = MsgBox.Show(Properties.Resources.QueryDeleteConfirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (dialogResult != DialogResult.Yes)
            {
                return;
            }

            queryFilter.RemoveQuery(((Query)(treeNavQueries.SelectedNode.Tag)).Id);

            DeleteQueryNode(treeNavQueries.SelectedNode);

            queryFilter.Save();

            treeNavQueries.SelectedNode.Parent.Nodes.Remove(treeNavQueries.SelectedNode);
        }

        /// <summary>
        /// Removes the ids of all descendants of tn, depth first. The caller removes tn's own id.
        /// </summary>
        private void DeleteQueryNode(TreeNode tn)
        {
            for (int i = 0; i < tn.Nodes.Count; i++)
            {
                Query query = (Query)tn.Nodes[i].Tag;
                queryFilter.RemoveQuery(query.Id);

                if (tn.Nodes[i].Nodes.Count > 0)
                {
                    DeleteQueryNode(tn.Nodes[i]);
                }
            }
        }

        /// <summary>
        /// Delete, rename and properties apply only to real queries, not to the root.
        /// </summary>
        private void contextMenuQuery_Opening(object sender, CancelEventArgs e)
        {
            deleteToolStripMenuItem.Enabled = (treeNavQueries.SelectedNode != treeNavQueries.Nodes[0]) ? true : false;
            renameToolStripMenuItem.Enabled = (treeNavQueries.SelectedNode != treeNavQueries.Nodes[0]) ? true : false;
            propertiesToolStripMenuItem.Enabled = (treeNavQueries.SelectedNode != treeNavQueries.Nodes[0]) ? true : false;
        }

        private void actionLinkEditQuery_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            propertiesToolStripMenuItem_Click(null, null);
        }

        private void actionLinkDeleteQuery_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            deleteToolStripMenuItem_Click(null, null);
        }

        /// <summary>
        /// Compares every stored query name with the new name, ignoring letter case. This walk
        /// moves the queryFilter cursor.
        /// </summary>
        private bool QueryNameExists(string newQueryName)
        {
            bool hasMoreQueries = queryFilter.MoveFirstQuery();
            while (hasMoreQueries)
            {
                if (string.Compare(queryFilter.GetQueryProperty("name"), newQueryName, true) == 0)
                {
                    return true;
                }
                hasMoreQueries = queryFilter.MoveNextQuery();
            }
            return false;
        }

        /// <summary>
        /// Checks and stores a renamed query. A null label means the edit ended without a change,
        /// an empty name reopens editing, and a name used by another query is refused. A name that
        /// differs from the old one only in letter case skips the duplicate check, so its case can
        /// be changed.
        /// </summary>
        private void treeNavQueries_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (e.Label == null)
            {
                e.CancelEdit = true;
                return;
            }

            string queryLabel = e.Label.Trim();

            bool renamed = false;
            if (string.Compare(beforeQueryName, queryLabel, true) == 0)
            {
                renamed = true;
            }

            if (queryLabel == "")
            {
                e.CancelEdit = true;
                treeNavQueries.SelectedNode.BeginEdit();
                return;
            }

            if (!renamed && QueryNameExists(queryLabel))
            {
                MsgBox.Show(Properties.Resources.DuplicateQueryName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.CancelEdit = true;
                treeNavQueries.SelectedNode.BeginEdit();
                return;
            }

            // Names are cut to 35 characters, so a 40 character name keeps its first 35. The edit
            // is cancelled so the control does not apply the long label, and the short text is set
            // instead.
            if (queryLabel.Length > 35)
            {            
                queryLabel = queryLabel.Substring(0, 35);
                e.CancelEdit = true;
                e.Node.Text = queryLabel;
            }
            else
            {
                treeNavQueries.SelectedNode.Text = queryLabel;
            }

            ((Query)treeNavQueries.SelectedNode.Tag).Name = queryLabel;

            string parentId = "";

            // A top-level query's parent is the root, whose Tag is null, so its parent id stays
            // empty.
            if (treeNavQueries.SelectedNode.Parent.Tag != null)
            {
                parentId = ((Query)(treeNavQueries.SelectedNode.Parent.Tag)).Id;
            }

            ((Query)(treeNavQueries.SelectedNode.Tag)).EditQuery(queryFilter, parentId);
            // The header shows the node's text, so it is redrawn with the new name.
            UpdateConfigurationStatusInformation(returnCodes.Ok);
        }

        /// <summary>
        /// The root cannot be renamed. For other nodes the old name is saved for the duplicate
        /// check.
        /// </summary>
        private void treeNavQueries_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (treeNavQueries.SelectedNode == treeNavQueries.Nodes[0])
            {
                e.CancelEdit = true;
                return;
            }

            beforeQueryName = treeNavQueries.SelectedNode.Text;
        }

        private void actionLinkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            LaunchHelp(topicIdLogsBrowser);
        }

        /// <summary>
        /// Called when the page is shown. It marks the page visible, selects the root if nothing is
        /// selected, runs a database change that arrived while hidden and redraws the detail pane
        /// for the current selection.
        /// </summary>
        public override void OnSelect()
        {
            pluginIsShowing = true;

            if (treeNavQueries.SelectedNode == null)
            {
                treeNavQueries.SelectedNode = treeNavQueries.Nodes[0];
            }

            edDetailedEvent.Text = "";

            if (DbSettingsWhereChangedInAbsence)
            {
                DbSettingsWhereChangedInAbsence = false; //to avoid double refresh
                DataStatusChangedEvent();
            }

            if (EventsList.Count > 0)
            {
                lvEvents_SelectedIndexChanged(null, null);
            }
        }

        /// <summary>
        /// F2 starts renaming the selected node. Delete removes its query unless the label is being
        /// edited, in which case the key only edits text.
        /// </summary>
        private void treeNavQueries_TreeKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2)
            {
                treeNavQueries.SelectedNode.BeginEdit();
            }
            else if (e.KeyCode == Keys.Delete)
            {
                if (!treeNavQueries.SelectedNode.IsEditing)
                {
                    deleteToolStripMenuItem_Click(null, null);
                }
            }
        }

        /// <summary>
        /// F5 on any action link refreshes the events.
        /// </summary>
        private void actionCreateQuery_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                refreshToolStripMenuItem_Click(null, null);
            }
        }

        /// <summary>
        /// Shared F5 handler for the list, the detail box, the tree and the action panels. It
        /// always marks the list as the control to focus, whichever of these raised it. It saves
        /// the selected row and page before refreshing so OnLoadFinished can restore the selection.
        /// </summary>
        private void lvEvents_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                focusedControl = lvEvents;

                if (lvEvents.SelectedIndices.Count > 0)
                {
                    selectedIndex = lvEvents.SelectedIndices[0];
                }
                else
                {
                    selectedIndex = -1;
                }

                selectedPage = navigationBar1.Position;
                refreshToolStripMenuItem_Click(null, null);
            }
        }

        /// <summary>
        /// While the page is not active, database settings changes are deferred.
        /// </summary>
        private void LogsBrowserPlugin_Leave(object sender, EventArgs e)
        {
            pluginIsShowing = false;
        }

        private void treeNavQueries_AfterExpand(object sender, TreeViewEventArgs e)
        {
            treeNavQueries.AutoResize(GetTreeMinSize(), Math.Max(GetTreeMinSize(), GetTreeMaxSize()));
        }

        private void treeNavQueries_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            treeNavQueries.AutoResize(GetTreeMinSize(), Math.Max(GetTreeMinSize(), GetTreeMaxSize()));
        }

        /// <summary>
        /// Example: a list width of 600 and a label width of 200 put the label 200 pixels from the
        /// list's left edge.
        /// </summary>
        private void lvEvents_Resize(object sender, EventArgs e)
        {
            //keep the no events label in the middle
            labelNoEvents.Left = lvEvents.Left + (lvEvents.Width - labelNoEvents.Width) / 2;
            labelNoEvents.Top = 26;
        }

        private void edDetailedEvent_Resize(object sender, EventArgs e)
        {
            //keep the event details label in the middle
            labelNoEventDescription.Left = edDetailedEvent.Left + (edDetailedEvent.Width - labelNoEventDescription.Width) / 2;
            labelNoEventDescription.Top = 6;
        }

        #region Component Designer generated code

        /// <summary>
        /// Controls of the page, created and wired in InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private LandetroAppFramework.UI.TreeNavigationPanel treeNavQueries;
        private LandetroAppFramework.UI_Controls.ActionsNavigationPanelEx actionsNavHelp;
        private LandetroAppFramework.UI.ActionsNavigationPanel actionsNavActions;
        private LandetroAppFramework.UI.ActionsNavigationPanel actionsNavCommonTasks;
        private System.Windows.Forms.ImageList globalImages;
        private LandetroAppFramework.UI.PageHeader pageHeaderBrowser;
        private System.Windows.Forms.SplitContainer splitContainer1;
        /// <summary>
        /// Virtual list: it stores only its size and asks the QueryItem handlers for each visible
        /// cell.
        /// </summary>
        private CommonUtils.VirtualListView lvEvents;
        private System.Windows.Forms.TextBox edDetailedEvent;
        private System.Windows.Forms.ColumnHeader columnDevice;
        private System.Windows.Forms.ColumnHeader columnTime;
        private System.Windows.Forms.ColumnHeader columnType;
        private System.Windows.Forms.ColumnHeader columnComputer;
        private System.Windows.Forms.ColumnHeader columnUsername;
        private System.Windows.Forms.ColumnHeader columnPath;
        /// <summary>
        /// Paging bar whose Position is the page number passed to the paging command.
        /// </summary>
        private EventBrowserUtils.UI.Controls.NavigationBar navigationBar1;
        /// <summary>
        /// Device icons for column 0, plus the sort arrows for the header at indexes 10 and 11.
        /// </summary>
        private System.Windows.Forms.ImageList devicesIcons;
        private LandetroAppFramework.UI.ActionLinkLabel actionCreateQuery;
        private System.Windows.Forms.ColumnHeader columnApplicationName;
        private System.Windows.Forms.ColumnHeader columnProcessId;
        private System.Windows.Forms.ColumnHeader columnConnPort;
        private System.Windows.Forms.ColumnHeader columnProductId;
        private System.Windows.Forms.ColumnHeader columnProductName;
        private System.Windows.Forms.ColumnHeader columnVendor;
        private System.Windows.Forms.ContextMenuStrip contextMenuQuery;
        private System.Windows.Forms.ToolStripMenuItem createQueryToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem renameToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem refreshToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem;
        private System.Windows.Forms.Label labelNoEvents;
        private System.Windows.Forms.Label labelNoEventDescription;
        private LandetroAppFramework.UI.ActionLinkLabel actionLinkEditQuery;
        private LandetroAppFramework.UI.ActionLinkLabel actionLinkDeleteQuery;
        private System.Windows.Forms.ColumnHeader columnMessageType;
        private LandetroAppFramework.UI.ActionLinkLabel actionLinkLabel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ColumnHeader columnRealFileType;
        /// <summary>
        /// State images by message type, chosen in lvEvents_QueryItemStateImage.
        /// </summary>
        private System.Windows.Forms.ImageList accessIcons;
        private System.Windows.Forms.ColumnHeader columnSerial;

        /// <summary>
        /// Disposes the container that owns the image lists and the context menu, then the base
        /// page.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and wires their events. The column order set here fixes the subitem
        /// numbers used elsewhere: 0 message type, 2 time, 3 category, 9 port. Each column's Tag is
        /// the SQL field used for sorting. The paging bar starts with a page size of 50, which the
        /// constructor replaces.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogsBrowserPlugin));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.labelNoEvents = new System.Windows.Forms.Label();
            this.lvEvents = new CommonUtils.VirtualListView();
            this.columnMessageType = new System.Windows.Forms.ColumnHeader();
            this.columnDevice = new System.Windows.Forms.ColumnHeader();
            this.columnTime = new System.Windows.Forms.ColumnHeader();
            this.columnType = new System.Windows.Forms.ColumnHeader();
            this.columnComputer = new System.Windows.Forms.ColumnHeader();
            this.columnUsername = new System.Windows.Forms.ColumnHeader();
            this.columnPath = new System.Windows.Forms.ColumnHeader();
            this.columnApplicationName = new System.Windows.Forms.ColumnHeader();
            this.columnProcessId = new System.Windows.Forms.ColumnHeader();
            this.columnConnPort = new System.Windows.Forms.ColumnHeader();
            this.columnProductId = new System.Windows.Forms.ColumnHeader();
            this.columnProductName = new System.Windows.Forms.ColumnHeader();
            this.columnSerial = new System.Windows.Forms.ColumnHeader();
            this.columnVendor = new System.Windows.Forms.ColumnHeader();
            this.columnRealFileType = new System.Windows.Forms.ColumnHeader();
            this.devicesIcons = new System.Windows.Forms.ImageList(this.components);
            this.accessIcons = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelNoEventDescription = new System.Windows.Forms.Label();
            this.edDetailedEvent = new System.Windows.Forms.TextBox();
            this.navigationBar1 = new EventBrowserUtils.UI.Controls.NavigationBar();
            this.treeNavQueries = new LandetroAppFramework.UI.TreeNavigationPanel();
            this.contextMenuQuery = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.createQueryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.globalImages = new System.Windows.Forms.ImageList(this.components);
            this.actionsNavCommonTasks = new LandetroAppFramework.UI.ActionsNavigationPanel();
            this.actionCreateQuery = new LandetroAppFramework.UI.ActionLinkLabel();
            this.actionsNavActions = new LandetroAppFramework.UI.ActionsNavigationPanel();
            this.actionLinkEditQuery = new LandetroAppFramework.UI.ActionLinkLabel();
            this.actionLinkDeleteQuery = new LandetroAppFramework.UI.ActionLinkLabel();
            this.actionsNavHelp = new LandetroAppFramework.UI_Controls.ActionsNavigationPanelEx();
            this.actionLinkLabel1 = new LandetroAppFramework.UI.ActionLinkLabel();
            this.pageHeaderBrowser = new LandetroAppFramework.UI.PageHeader();
            this.navigationControl.SuspendLayout();
            this.panelPageContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.contextMenuQuery.SuspendLayout();
            this.SuspendLayout();
            // 
            // navigationControl
            // 
            resources.ApplyResources(this.navigationControl, "navigationControl");
            this.navigationControl.Controls.Add(this.actionsNavHelp);
            this.navigationControl.Controls.Add(this.actionsNavActions);
            this.navigationControl.Controls.Add(this.actionsNavCommonTasks);
            this.navigationControl.Controls.Add(this.treeNavQueries);
            this.navigationControl.Controls.SetChildIndex(this.panelPlaceHolder, 0);
            this.navigationControl.Controls.SetChildIndex(this.treeNavQueries, 0);
            this.navigationControl.Controls.SetChildIndex(this.actionsNavCommonTasks, 0);
            this.navigationControl.Controls.SetChildIndex(this.actionsNavActions, 0);
            this.navigationControl.Controls.SetChildIndex(this.actionsNavHelp, 0);
            // 
            // panelPageContent
            // 
            resources.ApplyResources(this.panelPageContent, "panelPageContent");
            this.panelPageContent.Controls.Add(this.splitContainer1);
            this.panelPageContent.Controls.Add(this.pageHeaderBrowser);
            // 
            // panelPlaceHolder
            // 
            resources.ApplyResources(this.panelPlaceHolder, "panelPlaceHolder");
            // 
            // splitter
            // 
            resources.ApplyResources(this.splitter, "splitter");
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.Controls.Add(this.labelNoEvents);
            this.splitContainer1.Panel1.Controls.Add(this.lvEvents);
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            // 
            // labelNoEvents
            // 
            resources.ApplyResources(this.labelNoEvents, "labelNoEvents");
            this.labelNoEvents.Name = "labelNoEvents";
            // 
            // lvEvents
            // 
            resources.ApplyResources(this.lvEvents, "lvEvents");
            this.lvEvents.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvEvents.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnMessageType,
            this.columnDevice,
            this.columnTime,
            this.columnType,
            this.columnComputer,
            this.columnUsername,
            this.columnPath,
            this.columnApplicationName,
            this.columnProcessId,
            this.columnConnPort,
            this.columnProductId,
            this.columnProductName,
            this.columnSerial,
            this.columnVendor,
            this.columnRealFileType});
            this.lvEvents.DoubleBuffered = true;
            this.lvEvents.FullRowSelect = true;
            this.lvEvents.HideSelection = false;
            this.lvEvents.MultiSelect = false;
            this.lvEvents.Name = "lvEvents";
            this.lvEvents.SmallImageList = this.devicesIcons;
            this.lvEvents.StateImageList = this.accessIcons;
            this.lvEvents.UseCompatibleStateImageBehavior = false;
            this.lvEvents.View = System.Windows.Forms.View.Details;
            this.lvEvents.VirtualMode = true;
            this.lvEvents.QueryItemText += new CommonUtils.QueryItemTextHandler(this.lvEvents_QueryItemText);
            this.lvEvents.QueryItemImage += new CommonUtils.QueryItemImageHandler(this.lvEvents_QueryItemImage);
            this.lvEvents.QueryItemStateImage += new CommonUtils.QueryItemImageHandler(this.lvEvents_QueryItemStateImage);
            this.lvEvents.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvEvents_ColumnClick);
            this.lvEvents.SelectedIndexChanged += new System.EventHandler(this.lvEvents_SelectedIndexChanged);
            this.lvEvents.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvEvents_KeyDown);
            this.lvEvents.Resize += new System.EventHandler(this.lvEvents_Resize);
            // 
            // columnMessageType
            // 
            this.columnMessageType.Tag = "MESSAGE_TYPE";
            resources.ApplyResources(this.columnMessageType, "columnMessageType");
            // 
            // columnDevice
            // 
            resources.ApplyResources(this.columnDevice, "columnDevice");
            this.columnDevice.Tag = "DEVICE_DESCR";
            // 
            // columnTime
            // 
            this.columnTime.Tag = "MESSAGE_TIMESTAMP";
            resources.ApplyResources(this.columnTime, "columnTime");
            // 
            // columnType
            // 
            this.columnType.Tag = "ESEC_CATEGORY_ID";
            resources.ApplyResources(this.columnType, "columnType");
            // 
            // columnComputer
            // 
            resources.ApplyResources(this.columnComputer, "columnComputer");
            this.columnComputer.Tag = "COMPUTER_NAME";
            // 
            // columnUsername
            // 
            resources.ApplyResources(this.columnUsername, "columnUsername");
            this.columnUsername.Tag = "USERNAME";
            // 
            // columnPath
            // 
            resources.ApplyResources(this.columnPath, "columnPath");
            this.columnPath.Tag = "DEVICE_PATH";
            // 
            // columnApplicationName
            // 
            resources.ApplyResources(this.columnApplicationName, "columnApplicationName");
            this.columnApplicationName.Tag = "APPLICATION_NAME";
            // 
            // columnProcessId
            // 
            resources.ApplyResources(this.columnProcessId, "columnProcessId");
            this.columnProcessId.Tag = "PROCESS_ID";
            // 
            // columnConnPort
            // 
            resources.ApplyResources(this.columnConnPort, "columnConnPort");
            this.columnConnPort.Tag = "ESEC_CONN_PORTS.PORT_NAME";
            // 
            // columnProductId
            // 
            resources.ApplyResources(this.columnProductId, "columnProductId");
            this.columnProductId.Tag = "PRODUCTS.PRODUCT_ID";
            // 
            // columnProductName
            // 
            resources.ApplyResources(this.columnProductName, "columnProductName");
            this.columnProductName.Tag = "PRODUCTS.NAME";
            // 
            // columnSerial
            // 
            resources.ApplyResources(this.columnSerial, "columnSerial");
            this.columnSerial.Tag = "PRODUCTS.SERIAL";
            // 
            // columnVendor
            // 
            resources.ApplyResources(this.columnVendor, "columnVendor");
            this.columnVendor.Tag = "VENDORS.NAME";
            // 
            // columnRealFileType
            // 
            resources.ApplyResources(this.columnRealFileType, "columnRealFileType");
            this.columnRealFileType.Tag = "REAL_FILE_TYPE";
            // 
            // devicesIcons
            // 
            this.devicesIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("devicesIcons.ImageStream")));
            this.devicesIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.devicesIcons.Images.SetKeyName(0, "imagDevice_116x256.ico");
            this.devicesIcons.Images.SetKeyName(1, "imagDevice_216x256.ico");
            this.devicesIcons.Images.SetKeyName(2, "imagDevice_316x256.ico");
            this.devicesIcons.Images.SetKeyName(3, "imagDevice_416x256.ico");
            this.devicesIcons.Images.SetKeyName(4, "imagDevice_516x256.ico");
            this.devicesIcons.Images.SetKeyName(5, "imagDevice_616x256.ico");
            this.devicesIcons.Images.SetKeyName(6, "imagDevice_716x256.ico");
            this.devicesIcons.Images.SetKeyName(7, "imagDevice_816x256.ico");
            this.devicesIcons.Images.SetKeyName(8, "imagDevice_916x256.ico");
            this.devicesIcons.Images.SetKeyName(9, "imagDevice_1016x256.ico");
            this.devicesIcons.Images.SetKeyName(10, "downArrow.ico");
            this.devicesIcons.Images.SetKeyName(11, "upArrow.ico");
            // 
            // accessIcons
            // 
            this.accessIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("accessIcons.ImageStream")));
            this.accessIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.accessIcons.Images.SetKeyName(0, "denied16.ico");
            this.accessIcons.Images.SetKeyName(1, "imageres_82.ico");
            this.accessIcons.Images.SetKeyName(2, "run.ico");
            this.accessIcons.Images.SetKeyName(3, "stopped.ico");
            this.accessIcons.Images.SetKeyName(4, "shell32_27.ico");
            this.accessIcons.Images.SetKeyName(5, "shell32_27_reverse.ico");
            this.accessIcons.Images.SetKeyName(6, "app.ico");
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.labelNoEventDescription);
            this.panel1.Controls.Add(this.edDetailedEvent);
            this.panel1.Controls.Add(this.navigationBar1);
            this.panel1.Name = "panel1";
            // 
            // labelNoEventDescription
            // 
            resources.ApplyResources(this.labelNoEventDescription, "labelNoEventDescription");
            this.labelNoEventDescription.Name = "labelNoEventDescription";
            // 
            // edDetailedEvent
            // 
            resources.ApplyResources(this.edDetailedEvent, "edDetailedEvent");
            this.edDetailedEvent.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.edDetailedEvent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.edDetailedEvent.Name = "edDetailedEvent";
            this.edDetailedEvent.ReadOnly = true;
            this.edDetailedEvent.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvEvents_KeyDown);
            this.edDetailedEvent.Resize += new System.EventHandler(this.edDetailedEvent_Resize);
            // 
            // navigationBar1
            // 
            resources.ApplyResources(this.navigationBar1, "navigationBar1");
            this.navigationBar1.CanBeModified = false;
            this.navigationBar1.Count = 0;
            this.navigationBar1.IsEnabled = false;
            this.navigationBar1.Name = "navigationBar1";
            this.navigationBar1.PageSize = 50;
            this.navigationBar1.Position = 0;
            this.navigationBar1.ShowCount = true;
            // 
            // treeNavQueries
            // 
            resources.ApplyResources(this.treeNavQueries, "treeNavQueries");
            this.treeNavQueries.BackColor = System.Drawing.SystemColors.Window;
            this.treeNavQueries.ContextMenuStrip = this.contextMenuQuery;
            this.treeNavQueries.HotTracking = true;
            this.treeNavQueries.Images = this.globalImages;
            this.treeNavQueries.LabelEdit = true;
            this.treeNavQueries.Name = "treeNavQueries";
            this.treeNavQueries.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeNavQueries.Nodes")))});
            this.treeNavQueries.NodeSorter = null;
            this.treeNavQueries.SelectedNode = null;
            this.treeNavQueries.ShowLines = true;
            this.treeNavQueries.ShowRootLines = true;
            this.treeNavQueries.TreeContextMenu = null;
            this.treeNavQueries.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeNavQueries_AfterSelect);
            this.treeNavQueries.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeNavQueries_BeforeLabelEdit);
            this.treeNavQueries.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeNavQueries_AfterLabelEdit);
            this.treeNavQueries.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeNavQueries_AfterExpand);
            this.treeNavQueries.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeNavQueries_AfterCollapse);
            this.treeNavQueries.TreeKeyDown += new System.Windows.Forms.KeyEventHandler(this.treeNavQueries_TreeKeyDown);
            this.treeNavQueries.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvEvents_KeyDown);
            // 
            // contextMenuQuery
            // 
            resources.ApplyResources(this.contextMenuQuery, "contextMenuQuery");
            this.contextMenuQuery.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createQueryToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.renameToolStripMenuItem,
            this.toolStripSeparator1,
            this.refreshToolStripMenuItem,
            this.toolStripSeparator2,
            this.propertiesToolStripMenuItem});
            this.contextMenuQuery.Name = "contextMenuQuery";
            this.contextMenuQuery.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuQuery_Opening);
            // 
            // createQueryToolStripMenuItem
            // 
            resources.ApplyResources(this.createQueryToolStripMenuItem, "createQueryToolStripMenuItem");
            this.createQueryToolStripMenuItem.Name = "createQueryToolStripMenuItem";
            this.createQueryToolStripMenuItem.Click += new System.EventHandler(this.createQueryToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // renameToolStripMenuItem
            // 
            resources.ApplyResources(this.renameToolStripMenuItem, "renameToolStripMenuItem");
            this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            this.renameToolStripMenuItem.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // refreshToolStripMenuItem
            // 
            resources.ApplyResources(this.refreshToolStripMenuItem, "refreshToolStripMenuItem");
            this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            this.refreshToolStripMenuItem.Click += new System.EventHandler(this.refreshToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // propertiesToolStripMenuItem
            // 
            resources.ApplyResources(this.propertiesToolStripMenuItem, "propertiesToolStripMenuItem");
            this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            this.propertiesToolStripMenuItem.Click += new System.EventHandler(this.propertiesToolStripMenuItem_Click);
            // 
            // globalImages
            // 
            this.globalImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("globalImages.ImageStream")));
            this.globalImages.TransparentColor = System.Drawing.Color.Transparent;
            this.globalImages.Images.SetKeyName(0, "events16x256.ico");
            // 
            // actionsNavCommonTasks
            // 
            resources.ApplyResources(this.actionsNavCommonTasks, "actionsNavCommonTasks");
            this.actionsNavCommonTasks.ActionsList.Add(this.actionCreateQuery);
            this.actionsNavCommonTasks.BackColor = System.Drawing.SystemColors.Window;
            this.actionsNavCommonTasks.Name = "actionsNavCommonTasks";
            this.actionsNavCommonTasks.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvEvents_KeyDown);
            // 
            // actionCreateQuery
            // 
            resources.ApplyResources(this.actionCreateQuery, "actionCreateQuery");
            this.actionCreateQuery.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.actionCreateQuery.LinkColor = System.Drawing.Color.RoyalBlue;
            this.actionCreateQuery.Name = "actionCreateQuery";
            this.actionCreateQuery.StartsGroup = false;
            this.actionCreateQuery.TabStop = true;
            this.actionCreateQuery.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.actionCreateQuery.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.actionCreateQuery_LinkClicked);
            this.actionCreateQuery.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.actionCreateQuery_PreviewKeyDown);
            // 
            // actionsNavActions
            // 
            resources.ApplyResources(this.actionsNavActions, "actionsNavActions");
            this.actionsNavActions.ActionsList.Add(this.actionLinkEditQuery);
            this.actionsNavActions.ActionsList.Add(this.actionLinkDeleteQuery);
            this.actionsNavActions.BackColor = System.Drawing.SystemColors.Window;
            this.actionsNavActions.Name = "actionsNavActions";
            this.actionsNavActions.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvEvents_KeyDown);
            // 
            // actionLinkEditQuery
            // 
            resources.ApplyResources(this.actionLinkEditQuery, "actionLinkEditQuery");
            this.actionLinkEditQuery.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.actionLinkEditQuery.LinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkEditQuery.Name = "actionLinkEditQuery";
            this.actionLinkEditQuery.StartsGroup = false;
            this.actionLinkEditQuery.TabStop = true;
            this.actionLinkEditQuery.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkEditQuery.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.actionLinkEditQuery_LinkClicked);
            this.actionLinkEditQuery.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.actionCreateQuery_PreviewKeyDown);
            // 
            // actionLinkDeleteQuery
            // 
            resources.ApplyResources(this.actionLinkDeleteQuery, "actionLinkDeleteQuery");
            this.actionLinkDeleteQuery.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.actionLinkDeleteQuery.LinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkDeleteQuery.Name = "actionLinkDeleteQuery";
            this.actionLinkDeleteQuery.StartsGroup = false;
            this.actionLinkDeleteQuery.TabStop = true;
            this.actionLinkDeleteQuery.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkDeleteQuery.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.actionLinkDeleteQuery_LinkClicked);
            this.actionLinkDeleteQuery.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.actionCreateQuery_PreviewKeyDown);
            // 
            // actionsNavHelp
            // 
            resources.ApplyResources(this.actionsNavHelp, "actionsNavHelp");
            this.actionsNavHelp.ActionsList.Add(this.actionLinkLabel1);
            this.actionsNavHelp.BackColor = System.Drawing.SystemColors.Window;
            this.actionsNavHelp.Image = ((System.Drawing.Image)(resources.GetObject("actionsNavHelp.Image")));
            this.actionsNavHelp.Name = "actionsNavHelp";
            this.actionsNavHelp.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvEvents_KeyDown);
            // 
            // actionLinkLabel1
            // 
            resources.ApplyResources(this.actionLinkLabel1, "actionLinkLabel1");
            this.actionLinkLabel1.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.actionLinkLabel1.LinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkLabel1.Name = "actionLinkLabel1";
            this.actionLinkLabel1.StartsGroup = false;
            this.actionLinkLabel1.TabStop = true;
            this.actionLinkLabel1.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.actionLinkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.actionLinkLabel1_LinkClicked);
            this.actionLinkLabel1.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.actionCreateQuery_PreviewKeyDown);
            // 
            // pageHeaderBrowser
            // 
            resources.ApplyResources(this.pageHeaderBrowser, "pageHeaderBrowser");
            this.pageHeaderBrowser.BackColor = System.Drawing.Color.White;
            this.pageHeaderBrowser.DescriptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.pageHeaderBrowser.ImageMain = Properties.Resources.FXSRESM_3303;
            this.pageHeaderBrowser.Name = "pageHeaderBrowser";
            this.pageHeaderBrowser.TitleColor = System.Drawing.SystemColors.ControlText;
            this.pageHeaderBrowser.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            // 
            // LogsBrowserPlugin
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "LogsBrowserPlugin";
            this.SplitterPosition = 197;
            this.Load += new System.EventHandler(this.LogsBrowserPlugin_Load);
            this.Leave += new System.EventHandler(this.LogsBrowserPlugin_Leave);
            this.Resize += new System.EventHandler(this.LogsBrowserPlugin_Resize);
            this.Controls.SetChildIndex(this.navigationControl, 0);
            this.Controls.SetChildIndex(this.splitter, 0);
            this.Controls.SetChildIndex(this.panelPageContent, 0);
            this.navigationControl.ResumeLayout(false);
            this.panelPageContent.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.contextMenuQuery.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
