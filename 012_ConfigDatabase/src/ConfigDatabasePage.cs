using System;
using System.Drawing;
using System.Windows.Forms;
using ESECCrmi;
using LandetroAppFramework;
using LandetroAppFramework.UI;
using LandetroLogging;

namespace ConfigDatabase
{
    /// <summary>
    /// The database backend page (idConfigDatabase): shows the configured database and changes
    /// it. Answers "ConfigureDatabase" (the status pages' link: the settings dialog, then the
    /// change-database dialog; the settings are saved when the database is ready and the pages
    /// are told with "refreshConnection" and "DatabaseSettingsChanged"),
    /// "DatabaseBackendDialog" [DatabaseSettings, bool notInstalled] (the Quick Start: the
    /// settings dialog on the wizard's settings, returns its DialogResult) and
    /// "ConfigureDatabaseFromQuickStart" [DatabaseSettings, bool notInstalled, Form owner] (the
    /// change-database dialog on the wizard's settings, returns true when the database and its
    /// backup are ready; the wizard saves the settings).
    /// </summary>
    [Page]
    public class ConfigDatabasePage : PageControl
    {
        #region Private Members

        private PageHeader pageHeader;
        private Label labelDatabase;
        private ActionLinkLabel actionChangeDatabase;

        #endregion

        #region Constructor

        public ConfigDatabasePage()
        {
            InitializeComponent();
        }

        #endregion

        #region Page Overrides

        public override object OnRequest(string senderId, string method, params object[] list)
        {
            LANDETROLog.LogInfo("ConfigDatabasePage: request {0} from {1}", method, senderId);

            switch (method)
            {
                case "ConfigureDatabase":
                    return ConfigureDatabase();

                case "DatabaseBackendDialog":
                    return DatabaseBackendDialog((DatabaseSettings)list[0], (bool)list[1]);

                case "ConfigureDatabaseFromQuickStart":
                    return ConfigureDatabaseFromQuickStart((DatabaseSettings)list[0], list[2] as IWin32Window);
            }

            return null;
        }

        public override void OnSelect()
        {
            base.OnSelect();
            ShowSettings();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Asks for the database, then checks, creates or updates it and its backup; the settings
        /// name the new database once it is ready.
        /// </summary>
        /// <returns>True when the database was changed.</returns>
        public bool ConfigureDatabase()
        {
            DatabaseSettings settings = new DatabaseSettings();
            using (ChangeDBProperty dialog = CreateSettingsDialog(settings))
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return false;

                string database;
                if (!ChangeDatabase(dialog, this, out database))
                    return false;

                settings.Begin();
                SetSettings(settings, dialog, database);
                settings.Commit();
            }
            ShowSettings();
            Framework.BroadcastRequest(ID, "refreshConnection");
            Framework.BroadcastRequest(ID, "DatabaseSettingsChanged");
            return true;
        }

        /// <summary>
        /// The settings dialog on the Quick Start's settings: OK writes the values into them.
        /// </summary>
        public DialogResult DatabaseBackendDialog(DatabaseSettings settings, bool notInstalled)
        {
            using (ChangeDBProperty dialog = CreateSettingsDialog(settings))
            {
                // the SQL Server that the Quick Start installs is given
                dialog.ServerEditable = !notInstalled;
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                    SetSettings(settings, dialog, dialog.Database);
                return result;
            }
        }

        /// <summary>
        /// The change-database dialog on the Quick Start's settings; they get the name of the
        /// database that was made ready.
        /// </summary>
        public bool ConfigureDatabaseFromQuickStart(DatabaseSettings settings, IWin32Window owner)
        {
            using (ChangeDBProperty dialog = CreateSettingsDialog(settings))
            {
                string database;
                if (!ChangeDatabase(dialog, owner, out database))
                    return false;
                settings.SetProperty("Database", database);
                return true;
            }
        }

        #endregion

        #region Private Methods

        private static ChangeDBProperty CreateSettingsDialog(DatabaseSettings settings)
        {
            ChangeDBProperty dialog = new ChangeDBProperty();
            dialog.Server = settings.GetProperty("Server");
            dialog.Database = settings.GetProperty("Database");
            dialog.UserName = settings.GetProperty("User");
            dialog.Password = settings.GetProperty("Pass");
            dialog.IsDirty = false;
            return dialog;
        }

        private static void SetSettings(DatabaseSettings settings, ChangeDBProperty dialog, string database)
        {
            settings.SetProperty("Server", dialog.Server);
            settings.SetProperty("Database", database);
            settings.SetProperty("User", dialog.UserName);
            settings.SetProperty("Pass", dialog.Password);
        }

        /// <summary>
        /// Runs the change-database dialog on the database the settings dialog names.
        /// </summary>
        /// <param name="database">The database made ready: the name given, or the free name the
        /// user accepted instead.</param>
        private static bool ChangeDatabase(ChangeDBProperty dialog, IWin32Window owner, out string database)
        {
            ESECDataProtocols.CheckDatabase checkDatabase = new ESECDataProtocols.CheckDatabase();
            checkDatabase.ServerName = dialog.Server;
            checkDatabase.DatabaseName = dialog.Database;
            checkDatabase.UserName = dialog.UserName;
            checkDatabase.Password = dialog.Password;
            checkDatabase.AuthenticationType = dialog.UserName.Length > 0
                ? AuthenticationType.AUTHENTICATION_SQL : AuthenticationType.AUTHENTICATION_WINDOWS;

            using (DChangeDatabase changeDatabase = new DChangeDatabase(checkDatabase))
            {
                changeDatabase.ChangeDBDialog = dialog;
                changeDatabase.ShowDialog(owner);

                database = changeDatabase.canditateDatabaseName.Length > 0 ? changeDatabase.canditateDatabaseName : dialog.Database;
                LANDETROLog.LogInfo("ConfigDatabasePage: database {0} {1}.", database, changeDatabase.Result ? "is ready" : "was not changed");
                return changeDatabase.Result;
            }
        }

        private void ShowSettings()
        {
            DatabaseSettings settings = new DatabaseSettings();
            string server = settings.GetProperty("Server");
            string database = settings.GetProperty("Database");
            this.labelDatabase.Text = server.Length == 0 || database.Length == 0
                ? "The database backend is not configured."
                : string.Format("Database {0} on the SQL Server {1}.", database, server);
        }

        private void actionChangeDatabase_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ConfigureDatabase();
        }

        private void ConfigDatabasePage_Load(object sender, EventArgs e)
        {
            this.pageHeader.Title = this.Caption.Replace("&", "");
            ShowSettings();
        }

        private void InitializeComponent()
        {
            this.pageHeader = new PageHeader();
            this.labelDatabase = new Label();
            this.actionChangeDatabase = new ActionLinkLabel();
            this.panelPageContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // pageHeader
            // 
            this.pageHeader.Dock = DockStyle.Top;
            this.pageHeader.Name = "pageHeader";
            this.pageHeader.Description = "The SQL Server database that holds the events of the agents and its backup database.";
            // 
            // labelDatabase
            // 
            this.labelDatabase.Dock = DockStyle.Top;
            this.labelDatabase.Name = "labelDatabase";
            this.labelDatabase.Height = 24;
            this.labelDatabase.Padding = new Padding(8, 0, 0, 0);
            // 
            // actionChangeDatabase
            // 
            this.actionChangeDatabase.Dock = DockStyle.Top;
            this.actionChangeDatabase.Name = "actionChangeDatabase";
            this.actionChangeDatabase.Height = 24;
            this.actionChangeDatabase.Text = "Change the database backend...";
            this.actionChangeDatabase.LinkClicked += new LinkLabelLinkClickedEventHandler(this.actionChangeDatabase_LinkClicked);
            // 
            // panelPageContent: docked from the last one added
            // 
            this.panelPageContent.Controls.Add(this.actionChangeDatabase);
            this.panelPageContent.Controls.Add(this.labelDatabase);
            this.panelPageContent.Controls.Add(this.pageHeader);
            // 
            // ConfigDatabasePage
            // 
            this.ID = "idConfigDatabase";
            this.Name = "ConfigDatabasePage";
            this.Load += new EventHandler(this.ConfigDatabasePage_Load);
            this.panelPageContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
