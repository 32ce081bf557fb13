namespace Nagware
{
    partial class StartupDialog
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
            this.panelEvalKey = new System.Windows.Forms.Panel();
            this.pictureShield = new System.Windows.Forms.PictureBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblSubtitle = new System.Windows.Forms.Label();
            this.lblText = new System.Windows.Forms.Label();
            this.btnEnterKey = new System.Windows.Forms.Button();
            this.btnBuyNow = new System.Windows.Forms.Button();
            this.btnExtend = new System.Windows.Forms.Button();
            this.btnContinue = new System.Windows.Forms.Button();
            this.panelEvalKey.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureShield)).BeginInit();
            this.SuspendLayout();
            // 
            // panelEvalKey
            // 
            this.panelEvalKey.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.panelEvalKey.Controls.Add(this.pictureShield);
            this.panelEvalKey.Controls.Add(this.lblTitle);
            this.panelEvalKey.Controls.Add(this.lblSubtitle);
            this.panelEvalKey.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelEvalKey.Name = "panelEvalKey";
            this.panelEvalKey.Size = new System.Drawing.Size(480, 80);
            // 
            // pictureShield
            // 
            this.pictureShield.Image = global::General.Properties.Resources.shield;
            this.pictureShield.Location = new System.Drawing.Point(12, 12);
            this.pictureShield.Name = "pictureShield";
            this.pictureShield.Size = new System.Drawing.Size(48, 48);
            this.pictureShield.TabStop = false;
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold);
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(70, 10);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(400, 24);
            // 
            // lblSubtitle
            // 
            this.lblSubtitle.ForeColor = System.Drawing.Color.White;
            this.lblSubtitle.Location = new System.Drawing.Point(70, 36);
            this.lblSubtitle.Name = "lblSubtitle";
            this.lblSubtitle.Size = new System.Drawing.Size(400, 36);
            // 
            // lblText
            // 
            this.lblText.Location = new System.Drawing.Point(12, 92);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(456, 40);
            // 
            // btnEnterKey
            // 
            this.btnEnterKey.Location = new System.Drawing.Point(12, 142);
            this.btnEnterKey.Name = "btnEnterKey";
            this.btnEnterKey.Size = new System.Drawing.Size(130, 25);
            this.btnEnterKey.TabIndex = 0;
            this.btnEnterKey.Text = "Enter licence key...";
            this.btnEnterKey.Click += new System.EventHandler(this.btnEnterKey_Click);
            // 
            // btnBuyNow
            // 
            this.btnBuyNow.Location = new System.Drawing.Point(148, 142);
            this.btnBuyNow.Name = "btnBuyNow";
            this.btnBuyNow.Size = new System.Drawing.Size(100, 25);
            this.btnBuyNow.TabIndex = 1;
            this.btnBuyNow.Click += new System.EventHandler(this.btnBuyNow_Click);
            // 
            // btnExtend
            // 
            this.btnExtend.Location = new System.Drawing.Point(254, 142);
            this.btnExtend.Name = "btnExtend";
            this.btnExtend.Size = new System.Drawing.Size(130, 25);
            this.btnExtend.TabIndex = 2;
            this.btnExtend.Click += new System.EventHandler(this.btnExtend_Click);
            // 
            // btnContinue
            // 
            this.btnContinue.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnContinue.Location = new System.Drawing.Point(393, 142);
            this.btnContinue.Name = "btnContinue";
            this.btnContinue.Size = new System.Drawing.Size(75, 25);
            this.btnContinue.TabIndex = 3;
            this.btnContinue.Text = "Continue";
            // 
            // StartupDialog
            // 
            this.AcceptButton = this.btnContinue;
            this.CancelButton = this.btnContinue;
            this.ClientSize = new System.Drawing.Size(480, 180);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.btnEnterKey);
            this.Controls.Add(this.btnBuyNow);
            this.Controls.Add(this.btnExtend);
            this.Controls.Add(this.btnContinue);
            this.Controls.Add(this.panelEvalKey);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StartupDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.StartupDialog_Load);
            this.panelEvalKey.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureShield)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelEvalKey;
        private System.Windows.Forms.PictureBox pictureShield;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblSubtitle;
        private System.Windows.Forms.Label lblText;
        private System.Windows.Forms.Button btnEnterKey;
        private System.Windows.Forms.Button btnBuyNow;
        private System.Windows.Forms.Button btnExtend;
        private System.Windows.Forms.Button btnContinue;
    }
}
