using System;
using System.Windows.Forms;

namespace Computers
{
    /// <summary>
    /// Asks when a deployment runs; ScheduleData is the chosen time as an OLE date, the value the
    /// page writes to Computer.ScheduleDeployment.
    /// </summary>
    public class ScheduleDeployment : System.Windows.Forms.Form
    {
        #region Constructor

        public ScheduleDeployment()
        {
            InitializeComponent();

            // The next full hour is offered
            DateTime next = DateTime.Now.AddHours(1);
            next = new DateTime(next.Year, next.Month, next.Day, next.Hour, 0, 0);
            this.dtpDate.Value = next.Date;
            this.dtpTime.Value = next;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The chosen date and time as an OLE Automation date.
        /// </summary>
        public double ScheduleData
        {
            get
            {
                DateTime date = this.dtpDate.Value.Date;
                DateTime time = this.dtpTime.Value;
                return date.AddHours(time.Hour).AddMinutes(time.Minute).ToOADate();
            }
        }

        #endregion

        #region Windows Form Designer generated code

        private System.Windows.Forms.Label lblSchedule;
        private System.Windows.Forms.DateTimePicker dtpDate;
        private System.Windows.Forms.DateTimePicker dtpTime;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        private void InitializeComponent()
        {
            this.lblSchedule = new System.Windows.Forms.Label();
            this.dtpDate = new System.Windows.Forms.DateTimePicker();
            this.dtpTime = new System.Windows.Forms.DateTimePicker();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblSchedule
            // 
            this.lblSchedule.AutoSize = true;
            this.lblSchedule.Location = new System.Drawing.Point(12, 15);
            this.lblSchedule.Name = "lblSchedule";
            this.lblSchedule.Text = "Deploy the agents on:";
            // 
            // dtpDate
            // 
            this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDate.Location = new System.Drawing.Point(12, 35);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.Size = new System.Drawing.Size(130, 20);
            this.dtpDate.TabIndex = 0;
            // 
            // dtpTime
            // 
            this.dtpTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpTime.Location = new System.Drawing.Point(152, 35);
            this.dtpTime.Name = "dtpTime";
            this.dtpTime.ShowUpDown = true;
            this.dtpTime.Size = new System.Drawing.Size(110, 20);
            this.dtpTime.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(106, 70);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(187, 70);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            // 
            // ScheduleDeployment
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(274, 105);
            this.Controls.Add(this.lblSchedule);
            this.Controls.Add(this.dtpDate);
            this.Controls.Add(this.dtpTime);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScheduleDeployment";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Schedule deployment";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
