using System;
using System.Windows.Forms;

namespace StatusGeneral.Panels
{
    /// <summary>
    /// Dashboard panel that shows the database status.
    /// </summary>
    public partial class DatabaseStatusPanel : LandetroAppFramework.UI.DashboardPanel
    {
        private DatabaseStatus databaseStatus;

        /// <summary>
        /// Gets or sets the DatabaseStatus.
        /// </summary>
        /// <value>The DatabaseStatus.</value>
        public DatabaseStatus DatabaseStatus
        {
            get { return this.databaseStatus; }
            // Setting the status, server or database name changes nothing on screen until
            // RefreshData is called.
            set { this.databaseStatus = value; }
        }

        private string serverName;

        private string databaseName;

        /// <summary>
        /// Gets or sets the ServerName.
        /// </summary>
        /// <value>The ServerName.</value>
        public string ServerName
        {
            get { return this.serverName; }
            set { this.serverName = value; }
        }

        /// <summary>
        /// Gets or sets the DatabaseName.
        /// </summary>
        /// <value>The DatabaseName.</value>
        public string DatabaseName
        {
            get { return this.databaseName; }
            set { this.databaseName = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseStatusPanel"/> class.
        /// </summary>
        public DatabaseStatusPanel()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The Refresh Data used to refresh all the data.
        /// </summary>
        public void RefreshData()
        {
            switch (this.databaseStatus)
            {
                // Verifing is shown in green with the running icon, the same as Online, not as an
                // error.
                case DatabaseStatus.Verifing :
                    this.lblDatabaseStatus.Text = Properties.Resources.DatabaseVerifing;
                    this.lblDatabaseStatus.ForeColor = System.Drawing.Color.Green;
                    this.pictureBoxStatus.Image = Properties.Resources.run;
                    break;
                case DatabaseStatus.NotConfigured:
                    this.lblDatabaseStatus.Text = Properties.Resources.DatabaseNotConfigured;
                    this.lblDatabaseStatus.ForeColor = System.Drawing.Color.Red;
                    this.pictureBoxStatus.Image = Properties.Resources.error16xp;
                    break;
                case DatabaseStatus.Offline :
                    this.lblDatabaseStatus.Text = Properties.Resources.DatabaseNotReachable;
                    this.lblDatabaseStatus.ForeColor = System.Drawing.Color.Red;
                    this.pictureBoxStatus.Image = Properties.Resources.error16xp;
                    break;
                case DatabaseStatus.Online :
                    this.lblDatabaseStatus.Text = Properties.Resources.DatabaseRunning;
                    this.lblDatabaseStatus.ForeColor = System.Drawing.Color.Green;
                    this.pictureBoxStatus.Image = Properties.Resources.run;
                    break;
                // Any other value leaves the text, color and icon from the last refresh, or the
                // designer's red error state if none has run.
                default:
                    break;
            }

            // Without a server name, the database name is also shown as NA, even when one is set.
            // The database name is displayed only alongside a server.
            if (string.IsNullOrEmpty(this.serverName))
            {
                this.lblServerName.Text = Properties.Resources.NA;
                this.lblDatabaseName.Text = Properties.Resources.NA;
            }
            else
            {
                this.lblServerName.Text = this.serverName;
                if (string.IsNullOrEmpty(this.databaseName))
                {
                    this.lblDatabaseName.Text = Properties.Resources.NA;
                }
                else
                {
                    this.lblDatabaseName.Text = this.databaseName;
                }
            }
        }

        /// <summary>
        /// Occurs when [configure database].
        /// </summary>
        public event EventHandler ConfigureDatabase;

        /// <summary>
        /// Linkeds the configure database_ link clicked.
        /// when the configure database link clicked, fires the event
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.LinkLabelLinkClickedEventArgs"/> instance containing the event data.</param>
        private void linkConfigureDatabase_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (this.ConfigureDatabase != null)
            {
                // Handlers receive null as the event data, so they must not read it.
                this.ConfigureDatabase(this, null);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
