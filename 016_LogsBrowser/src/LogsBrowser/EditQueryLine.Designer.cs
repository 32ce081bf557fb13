namespace LogsBrowser
{
    partial class EditQueryLine
    {
        private System.ComponentModel.IContainer components = null;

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
            this.labelField = new System.Windows.Forms.Label();
            this.cbField = new System.Windows.Forms.ComboBox();
            this.labelOperator = new System.Windows.Forms.Label();
            this.cbOperator = new System.Windows.Forms.ComboBox();
            this.labelValue = new System.Windows.Forms.Label();
            this.edValue = new System.Windows.Forms.TextBox();
            this.cbValue = new System.Windows.Forms.ComboBox();
            this.dtValue = new System.Windows.Forms.DateTimePicker();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelField
            // 
            this.labelField.AutoSize = true;
            this.labelField.Location = new System.Drawing.Point(12, 15);
            this.labelField.Name = "labelField";
            this.labelField.Text = "Field:";
            // 
            // cbField
            // 
            this.cbField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbField.Location = new System.Drawing.Point(90, 12);
            this.cbField.Name = "cbField";
            this.cbField.Size = new System.Drawing.Size(250, 21);
            this.cbField.TabIndex = 0;
            this.cbField.SelectedIndexChanged += new System.EventHandler(this.cbField_SelectedIndexChanged);
            // 
            // labelOperator
            // 
            this.labelOperator.AutoSize = true;
            this.labelOperator.Location = new System.Drawing.Point(12, 45);
            this.labelOperator.Name = "labelOperator";
            this.labelOperator.Text = "Operator:";
            // 
            // cbOperator
            // 
            this.cbOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOperator.Location = new System.Drawing.Point(90, 42);
            this.cbOperator.Name = "cbOperator";
            this.cbOperator.Size = new System.Drawing.Size(250, 21);
            this.cbOperator.TabIndex = 1;
            this.cbOperator.SelectedIndexChanged += new System.EventHandler(this.cbOperator_SelectedIndexChanged);
            // 
            // labelValue
            // 
            this.labelValue.AutoSize = true;
            this.labelValue.Location = new System.Drawing.Point(12, 75);
            this.labelValue.Name = "labelValue";
            this.labelValue.Text = "Value:";
            // 
            // edValue
            // 
            this.edValue.Location = new System.Drawing.Point(90, 72);
            this.edValue.MaxLength = 255;
            this.edValue.Name = "edValue";
            this.edValue.Size = new System.Drawing.Size(250, 20);
            this.edValue.TabIndex = 2;
            this.edValue.TextChanged += new System.EventHandler(this.edValue_TextChanged);
            // 
            // cbValue
            // 
            this.cbValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbValue.Location = new System.Drawing.Point(90, 72);
            this.cbValue.Name = "cbValue";
            this.cbValue.Size = new System.Drawing.Size(250, 21);
            this.cbValue.TabIndex = 3;
            this.cbValue.Visible = false;
            // 
            // dtValue
            // 
            this.dtValue.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtValue.Location = new System.Drawing.Point(90, 72);
            this.dtValue.Name = "dtValue";
            this.dtValue.Size = new System.Drawing.Size(250, 20);
            this.dtValue.TabIndex = 4;
            this.dtValue.Visible = false;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(184, 110);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(265, 110);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // EditQueryLine
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(354, 145);
            this.Controls.Add(this.labelField);
            this.Controls.Add(this.cbField);
            this.Controls.Add(this.labelOperator);
            this.Controls.Add(this.cbOperator);
            this.Controls.Add(this.labelValue);
            this.Controls.Add(this.edValue);
            this.Controls.Add(this.cbValue);
            this.Controls.Add(this.dtValue);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditQueryLine";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Condition";
            this.Load += new System.EventHandler(this.EditQueryLine_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelField;
        private System.Windows.Forms.ComboBox cbField;
        private System.Windows.Forms.Label labelOperator;
        private System.Windows.Forms.ComboBox cbOperator;
        private System.Windows.Forms.Label labelValue;
        private System.Windows.Forms.TextBox edValue;
        private System.Windows.Forms.ComboBox cbValue;
        private System.Windows.Forms.DateTimePicker dtValue;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
