namespace ImportExport
{
    partial class DConflict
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
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblQuestion = new System.Windows.Forms.Label();
            this.btnOverwrite = new System.Windows.Forms.Button();
            this.btnKeep = new System.Windows.Forms.Button();
            this.btnMerge = new System.Windows.Forms.Button();
            this.chkApplyToAll = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lblDescription
            // 
            this.lblDescription.Location = new System.Drawing.Point(12, 12);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(366, 32);
            this.lblDescription.TabIndex = 0;
            // 
            // lblQuestion
            // 
            this.lblQuestion.Location = new System.Drawing.Point(12, 48);
            this.lblQuestion.Name = "lblQuestion";
            this.lblQuestion.Size = new System.Drawing.Size(366, 32);
            this.lblQuestion.TabIndex = 1;
            this.lblQuestion.Text = "Overwrite the existing policy with the imported one, keep the existing policy, or merge the two?";
            // 
            // btnOverwrite
            // 
            this.btnOverwrite.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnOverwrite.Location = new System.Drawing.Point(60, 112);
            this.btnOverwrite.Name = "btnOverwrite";
            this.btnOverwrite.Size = new System.Drawing.Size(100, 23);
            this.btnOverwrite.TabIndex = 3;
            this.btnOverwrite.Text = "&Overwrite";
            this.btnOverwrite.UseVisualStyleBackColor = true;
            // 
            // btnKeep
            // 
            this.btnKeep.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnKeep.Location = new System.Drawing.Point(166, 112);
            this.btnKeep.Name = "btnKeep";
            this.btnKeep.Size = new System.Drawing.Size(100, 23);
            this.btnKeep.TabIndex = 4;
            this.btnKeep.Text = "&Keep existing";
            this.btnKeep.UseVisualStyleBackColor = true;
            // 
            // btnMerge
            // 
            this.btnMerge.DialogResult = System.Windows.Forms.DialogResult.Retry;
            this.btnMerge.Location = new System.Drawing.Point(272, 112);
            this.btnMerge.Name = "btnMerge";
            this.btnMerge.Size = new System.Drawing.Size(100, 23);
            this.btnMerge.TabIndex = 5;
            this.btnMerge.Text = "&Merge";
            this.btnMerge.UseVisualStyleBackColor = true;
            // 
            // chkApplyToAll
            // 
            this.chkApplyToAll.AutoSize = true;
            this.chkApplyToAll.Location = new System.Drawing.Point(15, 86);
            this.chkApplyToAll.Name = "chkApplyToAll";
            this.chkApplyToAll.TabIndex = 2;
            this.chkApplyToAll.Text = "&Apply to all conflicting policies";
            this.chkApplyToAll.UseVisualStyleBackColor = true;
            // 
            // DConflict
            // 
            this.AcceptButton = this.btnKeep;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(390, 172);
            this.ControlBox = false;
            this.Controls.Add(this.chkApplyToAll);
            this.Controls.Add(this.btnMerge);
            this.Controls.Add(this.btnKeep);
            this.Controls.Add(this.btnOverwrite);
            this.Controls.Add(this.lblQuestion);
            this.Controls.Add(this.lblDescription);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DConflict";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Label lblQuestion;
        private System.Windows.Forms.Button btnOverwrite;
        private System.Windows.Forms.Button btnKeep;
        private System.Windows.Forms.Button btnMerge;
        private System.Windows.Forms.CheckBox chkApplyToAll;
    }
}
