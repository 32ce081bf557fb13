namespace ProtectionPolicies
{
    partial class TemporaryAccess
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblRequestCode = new System.Windows.Forms.Label();
            this.tbRequestCode = new System.Windows.Forms.TextBox();
            this.lblAccess = new System.Windows.Forms.Label();
            this.lvAccess = new System.Windows.Forms.ListView();
            this.chAccess = new System.Windows.Forms.ColumnHeader();
            this.lblDays = new System.Windows.Forms.Label();
            this.tbDays = new System.Windows.Forms.TextBox();
            this.btnGenerate = new System.Windows.Forms.Button();
            this.lblUnlockCode = new System.Windows.Forms.Label();
            this.tbUnlockCode = new System.Windows.Forms.TextBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblRequestCode
            // 
            this.lblRequestCode.AutoSize = true;
            this.lblRequestCode.Location = new System.Drawing.Point(12, 15);
            this.lblRequestCode.Name = "lblRequestCode";
            this.lblRequestCode.Text = "Request code:";
            // 
            // tbRequestCode
            // 
            this.tbRequestCode.Location = new System.Drawing.Point(110, 12);
            this.tbRequestCode.Name = "tbRequestCode";
            this.tbRequestCode.Size = new System.Drawing.Size(262, 20);
            this.tbRequestCode.TabIndex = 0;
            // 
            // lblAccess
            // 
            this.lblAccess.AutoSize = true;
            this.lblAccess.Location = new System.Drawing.Point(12, 42);
            this.lblAccess.Name = "lblAccess";
            this.lblAccess.Text = "Allow access to:";
            // 
            // lvAccess
            // 
            this.lvAccess.CheckBoxes = true;
            this.lvAccess.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chAccess});
            this.lvAccess.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvAccess.Location = new System.Drawing.Point(12, 60);
            this.lvAccess.Name = "lvAccess";
            this.lvAccess.Size = new System.Drawing.Size(360, 180);
            this.lvAccess.TabIndex = 1;
            this.lvAccess.View = System.Windows.Forms.View.Details;
            // 
            // chAccess
            // 
            this.chAccess.Width = 330;
            // 
            // lblDays
            // 
            this.lblDays.AutoSize = true;
            this.lblDays.Location = new System.Drawing.Point(12, 252);
            this.lblDays.Name = "lblDays";
            this.lblDays.Text = "Days:";
            // 
            // tbDays
            // 
            this.tbDays.Location = new System.Drawing.Point(110, 249);
            this.tbDays.Name = "tbDays";
            this.tbDays.Size = new System.Drawing.Size(60, 20);
            this.tbDays.TabIndex = 2;
            // 
            // btnGenerate
            // 
            this.btnGenerate.Location = new System.Drawing.Point(272, 247);
            this.btnGenerate.Name = "btnGenerate";
            this.btnGenerate.Size = new System.Drawing.Size(100, 23);
            this.btnGenerate.TabIndex = 3;
            this.btnGenerate.Text = "&Generate code";
            this.btnGenerate.Click += new System.EventHandler(this.btnGenerate_Click);
            // 
            // lblUnlockCode
            // 
            this.lblUnlockCode.AutoSize = true;
            this.lblUnlockCode.Location = new System.Drawing.Point(12, 285);
            this.lblUnlockCode.Name = "lblUnlockCode";
            this.lblUnlockCode.Text = "Unlock code:";
            // 
            // tbUnlockCode
            // 
            this.tbUnlockCode.Location = new System.Drawing.Point(110, 282);
            this.tbUnlockCode.Name = "tbUnlockCode";
            this.tbUnlockCode.ReadOnly = true;
            this.tbUnlockCode.Size = new System.Drawing.Size(262, 20);
            this.tbUnlockCode.TabIndex = 4;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(297, 318);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "Close";
            // 
            // TemporaryAccess
            // 
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(384, 353);
            this.Controls.Add(this.lblRequestCode);
            this.Controls.Add(this.tbRequestCode);
            this.Controls.Add(this.lblAccess);
            this.Controls.Add(this.lvAccess);
            this.Controls.Add(this.lblDays);
            this.Controls.Add(this.tbDays);
            this.Controls.Add(this.btnGenerate);
            this.Controls.Add(this.lblUnlockCode);
            this.Controls.Add(this.tbUnlockCode);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TemporaryAccess";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Grant temporary access";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblRequestCode;
        private System.Windows.Forms.TextBox tbRequestCode;
        private System.Windows.Forms.Label lblAccess;
        private System.Windows.Forms.ListView lvAccess;
        private System.Windows.Forms.ColumnHeader chAccess;
        private System.Windows.Forms.Label lblDays;
        private System.Windows.Forms.TextBox tbDays;
        private System.Windows.Forms.Button btnGenerate;
        private System.Windows.Forms.Label lblUnlockCode;
        private System.Windows.Forms.TextBox tbUnlockCode;
        private System.Windows.Forms.Button btnClose;
    }
}
