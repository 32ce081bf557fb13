/*
 * Displays a service's state in a dashboard panel. Callers first set Status, UserName, StartTime
 * and StopTime, then call RefreshData, which turns those values into the status text and color,
 * the time label, the icon, and whether the start link is shown. The setters store values only and
 * do not update the display, so RefreshData must come after them. The product name is read from
 * Branding on the first refresh and then kept. A click on the start link raises StartService, and
 * the link is visible only after a refresh in the Stopped state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ServiceProcess;
using LandetroAppFramework.UI;
using ESECCrmi;
using StatusGeneral.Properties;

namespace StatusGeneral.Panels
{
    /// <summary>
    /// Service Status Panel class
    /// </summary>
    public class ServiceStatusPanel : DashboardPanel
    {
        #region Fields
        /// <summary>
        /// Service status
        /// </summary>
        private ServiceControllerStatus status;
        /// <summary>
        /// User that started the service
        /// </summary>
        private string userName;
        /// <summary>
        /// The service start time
        /// </summary>
        private DateTime startTime;
        /// <summary>
        /// The service stop time
        /// </summary>
        private DateTime stopTime;
        /// <summary>
        /// Product name short
        /// </summary>
        private string productName;
        #endregion

        #region Public properties
        /// <summary>
        /// Gets or sets the service code
        /// </summary>
        public ServiceControllerStatus Status
        {
            get
            {
                return status;
            }
            set
            {
                // Only stores the value; the labels change on the next RefreshData call.
                status = value;
            }
        }

        /// <summary>
        /// Gets or sets the user name that started the service
        /// </summary>
        public string UserName
        {
            get
            {
                return userName;
            }
            set
            {
                userName = value;
            }
        }

        /// <summary>
        /// Gets or sets the service start date and time
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                return startTime;
            }
            set
            {
                startTime = value;
            }
        }

        /// <summary>
        /// Gets or sets the service stop date and time
        /// </summary>
        public DateTime StopTime
        {
            get
            {
                return stopTime;
            }
            set
            {
                // A value left unset stays DateTime.MinValue, which RefreshData shows as the NA
                // text.
                stopTime = value;
            }
        }
        #endregion

        #region StartService Event
        /// <summary>
        /// Link clicked delegate method
        /// </summary>
        private EventHandler startService;
        /// <summary>
        /// Link clicked event handler
        /// </summary>
        public event EventHandler StartService
        {
            // Subscribers run when the start link is clicked, with this panel as sender and null
            // event arguments.
            add { startService += value; }
            remove { startService -= value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Class constructor
        /// </summary>
        public ServiceStatusPanel()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Service status data refresh
        /// </summary>
        public void RefreshData()
        {
            // If the product name hasn't been assigned
            if (string.IsNullOrEmpty(productName))
            {
                // Get product name short from Branding
                productName = new Branding().GetProperty("ProductNameShort");
            }

            // Only four states are handled. Paused, PausePending and ContinuePending match no
            // case, so the status, time and icon keep whatever the previous refresh set.
            switch (this.status)
            {
                // While starting, the panel shows the last stop time with the stopped-time
                // caption, because the new start time is not shown until the state becomes
                // Running.
                case ServiceControllerStatus.StartPending:
                    lblServiceStatus.Text = Resources.ServiceStarting;
                    lblServiceStatus.ForeColor = Color.Green;
                    lblStartTimeText.Text = Resources.StoppedTime;
                    // DateTime.MinValue means no time was given, so the NA text is shown instead
                    // of formatting it.
                    lblStartTime.Text = stopTime != DateTime.MinValue ? stopTime.ToString() : Resources.NA;
                    pictureBoxRun.Image = Resources.run;
                    linkStartService.Visible = false;
                    break;
                case ServiceControllerStatus.Running:
                    lblServiceStatus.Text = Resources.ServiceStarted;
                    lblServiceStatus.ForeColor = Color.Green;
                    lblStartTimeText.Text = Resources.StartedTime;
                    lblStartTime.Text = startTime != DateTime.MinValue ? startTime.ToString() : Resources.NA;
                    pictureBoxRun.Image = Resources.run;
                    linkStartService.Visible = false;
                    break;
                case ServiceControllerStatus.Stopped:
                    lblServiceStatus.Text = Resources.ServiceStopped;
                    lblServiceStatus.ForeColor = Color.Red;
                    lblStartTimeText.Text = Resources.StoppedTime;
                    lblStartTime.Text = stopTime != DateTime.MinValue ? stopTime.ToString() : Resources.NA;
                    pictureBoxRun.Image = Resources.error16xp;
                    // This is the only case that shows the link. Every other handled state hides
                    // it, so a running service can't be started twice from here.
                    linkStartService.Visible = true;
                    break;
                // While stopping, the panel still shows the start time, because the stop time is
                // only shown once the state reaches Stopped.
                case ServiceControllerStatus.StopPending:
                    lblServiceStatus.Text = Resources.ServiceStopping;
                    lblServiceStatus.ForeColor = Color.Red;
                    lblStartTimeText.Text = Resources.StartedTime;
                    lblStartTime.Text = startTime != DateTime.MinValue ? startTime.ToString() : Resources.NA;
                    pictureBoxRun.Image = Resources.error16xp;
                    linkStartService.Visible = false;
                    break;
            }

            // This runs after the switch, so whichever status text was chosen has its placeholder
            // filled. If productName is null, String.Replace removes the placeholder instead.
            lblServiceStatus.Text = lblServiceStatus.Text.Replace("[PRODUCT_NAME]", productName);

            // A null or empty user name shows the NA text.
            lblUserName.Text = (string.IsNullOrEmpty(userName)) ? Resources.NA : userName;
        }
        #endregion

        #region Button Events
        /// <summary>
        /// Method that handles the LinkClicked event of the linkStartService control
        /// </summary>
        /// <param name="sender">Source object</param>
        /// <param name="e">Event parameters</param>
        private void linkStartService_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The delegate is null when no handler is attached, and calling it then would throw.
            if (startService != null)
            {
                startService(this, null);
            }
        }
        #endregion

        #region Designer
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// These controls are created in InitializeComponent, so RefreshData must not run before
        /// the constructor finishes.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxRun;
        private System.Windows.Forms.Label lblStartTime;
        private System.Windows.Forms.Label lblStartTimeText;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.Label lblUserNameText;
        private System.Windows.Forms.Label lblServiceStatus;
        private System.Windows.Forms.LinkLabel linkStartService;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so this branch is skipped, and the
            // child controls are disposed through base.Dispose as members of the control tree.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServiceStatusPanel));
            this.lblServiceStatus = new System.Windows.Forms.Label();
            this.lblUserNameText = new System.Windows.Forms.Label();
            this.lblUserName = new System.Windows.Forms.Label();
            this.lblStartTimeText = new System.Windows.Forms.Label();
            this.lblStartTime = new System.Windows.Forms.Label();
            this.pictureBoxRun = new System.Windows.Forms.PictureBox();
            this.linkStartService = new System.Windows.Forms.LinkLabel();
            this.pnlClient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRun)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlClient
            // 
            this.pnlClient.AccessibleDescription = null;
            this.pnlClient.AccessibleName = null;
            resources.ApplyResources(this.pnlClient, "pnlClient");
            this.pnlClient.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(254)))));
            this.pnlClient.BackgroundImage = null;
            this.pnlClient.Controls.Add(this.linkStartService);
            this.pnlClient.Controls.Add(this.lblStartTime);
            this.pnlClient.Controls.Add(this.lblStartTimeText);
            this.pnlClient.Controls.Add(this.lblUserName);
            this.pnlClient.Controls.Add(this.lblUserNameText);
            this.pnlClient.Controls.Add(this.lblServiceStatus);
            this.pnlClient.Controls.Add(this.pictureBoxRun);
            this.pnlClient.Font = null;
            // 
            // lblServiceStatus
            // 
            this.lblServiceStatus.AccessibleDescription = null;
            this.lblServiceStatus.AccessibleName = null;
            resources.ApplyResources(this.lblServiceStatus, "lblServiceStatus");
            this.lblServiceStatus.ForeColor = System.Drawing.Color.Green;
            this.lblServiceStatus.Name = "lblServiceStatus";
            // 
            // lblUserNameText
            // 
            this.lblUserNameText.AccessibleDescription = null;
            this.lblUserNameText.AccessibleName = null;
            resources.ApplyResources(this.lblUserNameText, "lblUserNameText");
            this.lblUserNameText.Font = null;
            this.lblUserNameText.Name = "lblUserNameText";
            // 
            // lblUserName
            // 
            this.lblUserName.AccessibleDescription = null;
            this.lblUserName.AccessibleName = null;
            resources.ApplyResources(this.lblUserName, "lblUserName");
            this.lblUserName.AutoEllipsis = true;
            this.lblUserName.Font = null;
            this.lblUserName.Name = "lblUserName";
            // 
            // lblStartTimeText
            // 
            this.lblStartTimeText.AccessibleDescription = null;
            this.lblStartTimeText.AccessibleName = null;
            resources.ApplyResources(this.lblStartTimeText, "lblStartTimeText");
            this.lblStartTimeText.Font = null;
            this.lblStartTimeText.Name = "lblStartTimeText";
            // 
            // lblStartTime
            // 
            this.lblStartTime.AccessibleDescription = null;
            this.lblStartTime.AccessibleName = null;
            resources.ApplyResources(this.lblStartTime, "lblStartTime");
            this.lblStartTime.AutoEllipsis = true;
            this.lblStartTime.Font = null;
            this.lblStartTime.Name = "lblStartTime";
            // 
            // pictureBoxRun
            // 
            this.pictureBoxRun.AccessibleDescription = null;
            this.pictureBoxRun.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxRun, "pictureBoxRun");
            this.pictureBoxRun.BackgroundImage = null;
            this.pictureBoxRun.Font = null;
            this.pictureBoxRun.Image = global::StatusGeneral.Properties.Resources.run;
            this.pictureBoxRun.ImageLocation = null;
            this.pictureBoxRun.Name = "pictureBoxRun";
            this.pictureBoxRun.TabStop = false;
            // 
            // linkStartService
            // 
            this.linkStartService.AccessibleDescription = null;
            this.linkStartService.AccessibleName = null;
            resources.ApplyResources(this.linkStartService, "linkStartService");
            this.linkStartService.DisabledLinkColor = System.Drawing.Color.Gray;
            this.linkStartService.Font = null;
            this.linkStartService.LinkColor = System.Drawing.Color.RoyalBlue;
            this.linkStartService.Name = "linkStartService";
            this.linkStartService.TabStop = true;
            this.linkStartService.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkStartService_LinkClicked);
            // 
            // ServiceStatusPanel
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Font = null;
            this.Name = "ServiceStatusPanel";
            this.pnlClient.ResumeLayout(false);
            this.pnlClient.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRun)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
