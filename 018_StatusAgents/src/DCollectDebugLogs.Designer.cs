namespace StatusAgents
{
	partial class DCollectDebugLogs
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DCollectDebugLogs));
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblStatus = new System.Windows.Forms.Label();
			this.pbProgress = new System.Windows.Forms.ProgressBar();
			this.bgworkerCollectLogs = new System.ComponentModel.BackgroundWorker();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.AccessibleDescription = null;
			this.btnCancel.AccessibleName = null;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.BackgroundImage = null;
			this.btnCancel.Font = null;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lblStatus
			// 
			this.lblStatus.AccessibleDescription = null;
			this.lblStatus.AccessibleName = null;
			resources.ApplyResources(this.lblStatus, "lblStatus");
			this.lblStatus.AutoEllipsis = true;
			this.lblStatus.Font = null;
			this.lblStatus.Name = "lblStatus";
			// 
			// pbProgress
			// 
			this.pbProgress.AccessibleDescription = null;
			this.pbProgress.AccessibleName = null;
			resources.ApplyResources(this.pbProgress, "pbProgress");
			this.pbProgress.BackgroundImage = null;
			this.pbProgress.Font = null;
			this.pbProgress.Name = "pbProgress";
			// 
			// bgworkerCollectLogs
			// 
			this.bgworkerCollectLogs.WorkerReportsProgress = true;
			this.bgworkerCollectLogs.WorkerSupportsCancellation = true;
			this.bgworkerCollectLogs.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgworkerCollectLogs_DoWork);
			this.bgworkerCollectLogs.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgworkerCollectLogs_RunWorkerCompleted);
			this.bgworkerCollectLogs.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgworkerCollectLogs_ProgressChanged);
			// 
			// DCollectDebugLogs
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.pbProgress);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.btnCancel);
			this.Font = null;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = null;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DCollectDebugLogs";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.DCollectDebugLogs_Load);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.ProgressBar pbProgress;
		private System.ComponentModel.BackgroundWorker bgworkerCollectLogs;
	}
}
