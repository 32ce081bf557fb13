using System;
using System.Drawing;
using System.Windows.Forms;
using CommonUtils;
using CommonUtils.PropertyPage;

namespace ConfigDatabase
{
    /// <summary>
    /// The database backend settings: the SQL Server (host, host,port or host\instance), the
    /// database and the SQL Server login (an empty user means Windows authentication). OK checks
    /// that a server and a database are given; the caller reads the values.
    /// </summary>
    public class ChangeDBProperty : PropertyPageBase
    {
        #region Fields

        private System.Windows.Forms.TabPage tabPageDatabase;
        private CommonUtils.PropertyPage.PropertyPageHeader propertyPageHeader;
        private System.Windows.Forms.Label lbServer;
        private System.Windows.Forms.TextBox edServer;
        private System.Windows.Forms.Label lbDatabase;
        private System.Windows.Forms.TextBox edDatabase;
        private System.Windows.Forms.Label lbUserName;
        private System.Windows.Forms.TextBox edUserName;
        private System.Windows.Forms.Label lbPassword;
        private System.Windows.Forms.TextBox edPassword;

        #endregion

        #region Constructor

        public ChangeDBProperty()
        {
            InitializeComponent();
            this.ValidateData += new ValidateDataDelegate(ChangeDBProperty_ValidateData);
        }

        #endregion

        #region Properties

        public string Server
        {
            get { return edServer.Text.Trim(); }
            set { edServer.Text = value; }
        }

        public string Database
        {
            get { return edDatabase.Text.Trim(); }
            set { edDatabase.Text = value; }
        }

        public string UserName
        {
            get { return edUserName.Text.Trim(); }
            set { edUserName.Text = value; }
        }

        public string Password
        {
            get { return edPassword.Text; }
            set { edPassword.Text = value; }
        }

        /// <summary>
        /// False: the server is given (the SQL Server that the Quick Start installs).
        /// </summary>
        public bool ServerEditable
        {
            get { return !edServer.ReadOnly; }
            set { edServer.ReadOnly = !value; }
        }

        #endregion

        #region Event Handlers

        private bool ChangeDBProperty_ValidateData()
        {
            if (Server.Length == 0)
            {
                MsgBox.Show("Enter the SQL Server that holds the database.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            if (Database.Length == 0)
            {
                MsgBox.Show("Enter the name of the database.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            return true;
        }

        private void edField_TextChanged(object sender, EventArgs e)
        {
            IsDirty = true;
        }

        #endregion

        #region Designer

        private void InitializeComponent()
        {
            this.tabPageDatabase = new System.Windows.Forms.TabPage();
            this.propertyPageHeader = new CommonUtils.PropertyPage.PropertyPageHeader();
            this.lbServer = new System.Windows.Forms.Label();
            this.edServer = new System.Windows.Forms.TextBox();
            this.lbDatabase = new System.Windows.Forms.Label();
            this.edDatabase = new System.Windows.Forms.TextBox();
            this.lbUserName = new System.Windows.Forms.Label();
            this.edUserName = new System.Windows.Forms.TextBox();
            this.lbPassword = new System.Windows.Forms.Label();
            this.edPassword = new System.Windows.Forms.TextBox();
            this.tabProperties.SuspendLayout();
            this.tabPageDatabase.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabProperties
            // 
            this.tabProperties.Controls.Add(this.tabPageDatabase);
            // 
            // tabPageDatabase
            // 
            this.tabPageDatabase.Controls.Add(this.edPassword);
            this.tabPageDatabase.Controls.Add(this.lbPassword);
            this.tabPageDatabase.Controls.Add(this.edUserName);
            this.tabPageDatabase.Controls.Add(this.lbUserName);
            this.tabPageDatabase.Controls.Add(this.edDatabase);
            this.tabPageDatabase.Controls.Add(this.lbDatabase);
            this.tabPageDatabase.Controls.Add(this.edServer);
            this.tabPageDatabase.Controls.Add(this.lbServer);
            this.tabPageDatabase.Controls.Add(this.propertyPageHeader);
            this.tabPageDatabase.Name = "tabPageDatabase";
            this.tabPageDatabase.Text = "Database backend";
            this.tabPageDatabase.UseVisualStyleBackColor = true;
            // 
            // propertyPageHeader
            // 
            this.propertyPageHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.propertyPageHeader.Name = "propertyPageHeader";
            this.propertyPageHeader.Title = "Database backend";
            this.propertyPageHeader.Description = "The SQL Server database that holds the events of the agents.";
            // 
            // lbServer
            // 
            this.lbServer.AutoSize = true;
            this.lbServer.Location = new System.Drawing.Point(16, 90);
            this.lbServer.Name = "lbServer";
            this.lbServer.Text = "SQL Server:";
            // 
            // edServer
            // 
            this.edServer.Location = new System.Drawing.Point(140, 87);
            this.edServer.Name = "edServer";
            this.edServer.Size = new System.Drawing.Size(240, 20);
            this.edServer.TextChanged += new System.EventHandler(this.edField_TextChanged);
            // 
            // lbDatabase
            // 
            this.lbDatabase.AutoSize = true;
            this.lbDatabase.Location = new System.Drawing.Point(16, 122);
            this.lbDatabase.Name = "lbDatabase";
            this.lbDatabase.Text = "Database:";
            // 
            // edDatabase
            // 
            this.edDatabase.Location = new System.Drawing.Point(140, 119);
            this.edDatabase.Name = "edDatabase";
            this.edDatabase.Size = new System.Drawing.Size(240, 20);
            this.edDatabase.TextChanged += new System.EventHandler(this.edField_TextChanged);
            // 
            // lbUserName
            // 
            this.lbUserName.AutoSize = true;
            this.lbUserName.Location = new System.Drawing.Point(16, 170);
            this.lbUserName.Name = "lbUserName";
            this.lbUserName.Text = "User name:";
            // 
            // edUserName
            // 
            this.edUserName.Location = new System.Drawing.Point(140, 167);
            this.edUserName.Name = "edUserName";
            this.edUserName.Size = new System.Drawing.Size(240, 20);
            this.edUserName.TextChanged += new System.EventHandler(this.edField_TextChanged);
            // 
            // lbPassword
            // 
            this.lbPassword.AutoSize = true;
            this.lbPassword.Location = new System.Drawing.Point(16, 202);
            this.lbPassword.Name = "lbPassword";
            this.lbPassword.Text = "Password:";
            // 
            // edPassword
            // 
            this.edPassword.Location = new System.Drawing.Point(140, 199);
            this.edPassword.Name = "edPassword";
            this.edPassword.Size = new System.Drawing.Size(240, 20);
            this.edPassword.UseSystemPasswordChar = true;
            this.edPassword.TextChanged += new System.EventHandler(this.edField_TextChanged);
            // 
            // ChangeDBProperty
            // 
            this.Name = "ChangeDBProperty";
            this.Text = "Database backend";
            this.tabProperties.ResumeLayout(false);
            this.tabPageDatabase.ResumeLayout(false);
            this.tabPageDatabase.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
