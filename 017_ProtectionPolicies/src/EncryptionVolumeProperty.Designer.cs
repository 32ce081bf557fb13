namespace ProtectionPolicies
{
    partial class EncryptionVolumeProperty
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
            this.lblRecoveryPassword = new System.Windows.Forms.Label();
            this.tbRecoveryPassword = new System.Windows.Forms.TextBox();
            this.lblConfirmPassword = new System.Windows.Forms.Label();
            this.tbConfirmPassword = new System.Windows.Forms.TextBox();
            this.chkPasswordSecurity = new System.Windows.Forms.CheckBox();
            this.lblMinimumLength = new System.Windows.Forms.Label();
            this.nudMinimumLength = new System.Windows.Forms.NumericUpDown();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinimumLength)).BeginInit();
            this.SuspendLayout();
            // 
            // lblRecoveryPassword
            // 
            this.lblRecoveryPassword.AutoSize = true;
            this.lblRecoveryPassword.Location = new System.Drawing.Point(12, 18);
            this.lblRecoveryPassword.Name = "lblRecoveryPassword";
            this.lblRecoveryPassword.Text = "Recovery password:";
            // 
            // tbRecoveryPassword
            // 
            this.tbRecoveryPassword.Location = new System.Drawing.Point(140, 15);
            this.tbRecoveryPassword.Name = "tbRecoveryPassword";
            this.tbRecoveryPassword.Size = new System.Drawing.Size(200, 20);
            this.tbRecoveryPassword.TabIndex = 0;
            this.tbRecoveryPassword.UseSystemPasswordChar = true;
            // 
            // lblConfirmPassword
            // 
            this.lblConfirmPassword.AutoSize = true;
            this.lblConfirmPassword.Location = new System.Drawing.Point(12, 46);
            this.lblConfirmPassword.Name = "lblConfirmPassword";
            this.lblConfirmPassword.Text = "Confirm password:";
            // 
            // tbConfirmPassword
            // 
            this.tbConfirmPassword.Location = new System.Drawing.Point(140, 43);
            this.tbConfirmPassword.Name = "tbConfirmPassword";
            this.tbConfirmPassword.Size = new System.Drawing.Size(200, 20);
            this.tbConfirmPassword.TabIndex = 1;
            this.tbConfirmPassword.UseSystemPasswordChar = true;
            // 
            // chkPasswordSecurity
            // 
            this.chkPasswordSecurity.AutoSize = true;
            this.chkPasswordSecurity.Location = new System.Drawing.Point(15, 80);
            this.chkPasswordSecurity.Name = "chkPasswordSecurity";
            this.chkPasswordSecurity.TabIndex = 2;
            this.chkPasswordSecurity.Text = "Require a minimum length for passwords";
            this.chkPasswordSecurity.CheckedChanged += new System.EventHandler(this.chkPasswordSecurity_CheckedChanged);
            // 
            // lblMinimumLength
            // 
            this.lblMinimumLength.AutoSize = true;
            this.lblMinimumLength.Location = new System.Drawing.Point(32, 110);
            this.lblMinimumLength.Name = "lblMinimumLength";
            this.lblMinimumLength.Text = "Minimum password length:";
            // 
            // nudMinimumLength
            // 
            this.nudMinimumLength.Location = new System.Drawing.Point(200, 108);
            this.nudMinimumLength.Name = "nudMinimumLength";
            this.nudMinimumLength.Size = new System.Drawing.Size(60, 20);
            this.nudMinimumLength.TabIndex = 3;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(184, 150);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(265, 150);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            // 
            // EncryptionVolumeProperty
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(354, 186);
            this.Controls.Add(this.lblRecoveryPassword);
            this.Controls.Add(this.tbRecoveryPassword);
            this.Controls.Add(this.lblConfirmPassword);
            this.Controls.Add(this.tbConfirmPassword);
            this.Controls.Add(this.chkPasswordSecurity);
            this.Controls.Add(this.lblMinimumLength);
            this.Controls.Add(this.nudMinimumLength);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EncryptionVolumeProperty";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Volume encryption";
            ((System.ComponentModel.ISupportInitialize)(this.nudMinimumLength)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblRecoveryPassword;
        private System.Windows.Forms.TextBox tbRecoveryPassword;
        private System.Windows.Forms.Label lblConfirmPassword;
        private System.Windows.Forms.TextBox tbConfirmPassword;
        private System.Windows.Forms.CheckBox chkPasswordSecurity;
        private System.Windows.Forms.Label lblMinimumLength;
        private System.Windows.Forms.NumericUpDown nudMinimumLength;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
