namespace General
{
	partial class LicensingPage
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose() ;
			}
			base.Dispose( disposing ) ;
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicensingPage));
			this.taskPadHeader1 = new LandetroAppFramework.UI.TaskPadHeader();
			this.borderedPanel = new LandetroAppFramework.UI.BorderedPanel();
			this.contactReseller = new System.Windows.Forms.Label();
			this.panelEvalKey = new System.Windows.Forms.Panel();
			this.redSubtitle = new System.Windows.Forms.Label();
			this.redTitle = new System.Windows.Forms.Label();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.licenseInfoPanel = new System.Windows.Forms.Panel();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.licenseKeyLabel = new System.Windows.Forms.Label();
			this.editKey = new System.Windows.Forms.LinkLabel();
			this.licenseKey = new System.Windows.Forms.Label();
			this.licenseUsage = new System.Windows.Forms.Label();
			this.licenseTypeLabel = new System.Windows.Forms.Label();
			this.licenseUsageLabel = new System.Windows.Forms.Label();
			this.licenseLimitsLabel = new System.Windows.Forms.Label();
			this.licenseLimits = new System.Windows.Forms.Label();
			this.licenseType = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.btnExtendEval = new System.Windows.Forms.Button();
			this.btnBuyNow = new System.Windows.Forms.Button();
			this.borderedPanel.SuspendLayout();
			this.panelEvalKey.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
			this.licenseInfoPanel.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// taskPadHeader1
			// 
			this.taskPadHeader1.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.taskPadHeader1, "taskPadHeader1");
			this.taskPadHeader1.MinimumSize = new System.Drawing.Size(676, 0);
			this.taskPadHeader1.Name = "taskPadHeader1";
			this.taskPadHeader1.TabStop = false;
			// 
			// borderedPanel
			// 
			resources.ApplyResources(this.borderedPanel, "borderedPanel");
			this.borderedPanel.Border = LandetroAppFramework.UI.BorderType.LightBorder;
			this.borderedPanel.Controls.Add(this.contactReseller);
			this.borderedPanel.Controls.Add(this.panelEvalKey);
			this.borderedPanel.Controls.Add(this.licenseInfoPanel);
			this.borderedPanel.Controls.Add(this.panel2);
			this.borderedPanel.MinimumSize = new System.Drawing.Size(650, 0);
			this.borderedPanel.Name = "borderedPanel";
			this.borderedPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.borderedPanel_Paint);
			// 
			// contactReseller
			// 
			resources.ApplyResources(this.contactReseller, "contactReseller");
			this.contactReseller.Name = "contactReseller";
			// 
			// panelEvalKey
			// 
			resources.ApplyResources(this.panelEvalKey, "panelEvalKey");
			this.panelEvalKey.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.panelEvalKey.Controls.Add(this.redSubtitle);
			this.panelEvalKey.Controls.Add(this.redTitle);
			this.panelEvalKey.Controls.Add(this.pictureBox3);
			this.panelEvalKey.Name = "panelEvalKey";
			// 
			// redSubtitle
			// 
			resources.ApplyResources(this.redSubtitle, "redSubtitle");
			this.redSubtitle.ForeColor = System.Drawing.Color.White;
			this.redSubtitle.Name = "redSubtitle";
			// 
			// redTitle
			// 
			resources.ApplyResources(this.redTitle, "redTitle");
			this.redTitle.ForeColor = System.Drawing.Color.White;
			this.redTitle.Name = "redTitle";
			// 
			// pictureBox3
			// 
			this.pictureBox3.Image = global::General.Properties.Resources.shield;
			resources.ApplyResources(this.pictureBox3, "pictureBox3");
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.TabStop = false;
			// 
			// licenseInfoPanel
			// 
			this.licenseInfoPanel.Controls.Add(this.linkLabel1);
			this.licenseInfoPanel.Controls.Add(this.licenseKeyLabel);
			this.licenseInfoPanel.Controls.Add(this.editKey);
			this.licenseInfoPanel.Controls.Add(this.licenseKey);
			this.licenseInfoPanel.Controls.Add(this.licenseUsage);
			this.licenseInfoPanel.Controls.Add(this.licenseTypeLabel);
			this.licenseInfoPanel.Controls.Add(this.licenseUsageLabel);
			this.licenseInfoPanel.Controls.Add(this.licenseLimitsLabel);
			this.licenseInfoPanel.Controls.Add(this.licenseLimits);
			this.licenseInfoPanel.Controls.Add(this.licenseType);
			resources.ApplyResources(this.licenseInfoPanel, "licenseInfoPanel");
			this.licenseInfoPanel.Name = "licenseInfoPanel";
			// 
			// linkLabel1
			// 
			resources.ApplyResources(this.linkLabel1, "linkLabel1");
			this.linkLabel1.LinkColor = System.Drawing.Color.RoyalBlue;
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.TabStop = true;
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// licenseKeyLabel
			// 
			resources.ApplyResources(this.licenseKeyLabel, "licenseKeyLabel");
			this.licenseKeyLabel.Name = "licenseKeyLabel";
			// 
			// editKey
			// 
			resources.ApplyResources(this.editKey, "editKey");
			this.editKey.LinkColor = System.Drawing.Color.RoyalBlue;
			this.editKey.Name = "editKey";
			this.editKey.TabStop = true;
			this.editKey.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.editKey_LinkClicked);
			// 
			// licenseKey
			// 
			resources.ApplyResources(this.licenseKey, "licenseKey");
			this.licenseKey.Name = "licenseKey";
			// 
			// licenseUsage
			// 
			resources.ApplyResources(this.licenseUsage, "licenseUsage");
			this.licenseUsage.Name = "licenseUsage";
			// 
			// licenseTypeLabel
			// 
			resources.ApplyResources(this.licenseTypeLabel, "licenseTypeLabel");
			this.licenseTypeLabel.Name = "licenseTypeLabel";
			// 
			// licenseUsageLabel
			// 
			resources.ApplyResources(this.licenseUsageLabel, "licenseUsageLabel");
			this.licenseUsageLabel.Name = "licenseUsageLabel";
			// 
			// licenseLimitsLabel
			// 
			resources.ApplyResources(this.licenseLimitsLabel, "licenseLimitsLabel");
			this.licenseLimitsLabel.Name = "licenseLimitsLabel";
			// 
			// licenseLimits
			// 
			resources.ApplyResources(this.licenseLimits, "licenseLimits");
			this.licenseLimits.Name = "licenseLimits";
			// 
			// licenseType
			// 
			resources.ApplyResources(this.licenseType, "licenseType");
			this.licenseType.Name = "licenseType";
			// 
			// panel2
			// 
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Controls.Add(this.btnExtendEval);
			this.panel2.Controls.Add(this.btnBuyNow);
			this.panel2.Name = "panel2";
			// 
			// btnExtendEval
			// 
			this.btnExtendEval.BackColor = System.Drawing.SystemColors.Control;
			this.btnExtendEval.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnExtendEval.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
			this.btnExtendEval.FlatAppearance.BorderSize = 0;
			this.btnExtendEval.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
			this.btnExtendEval.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
			this.btnExtendEval.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.btnExtendEval, "btnExtendEval");
			this.btnExtendEval.Name = "btnExtendEval";
			this.btnExtendEval.UseVisualStyleBackColor = true;
			this.btnExtendEval.Click += new System.EventHandler(this.btnExtendEval_Click);
			// 
			// btnBuyNow
			// 
			this.btnBuyNow.BackColor = System.Drawing.SystemColors.Control;
			this.btnBuyNow.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnBuyNow.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
			this.btnBuyNow.FlatAppearance.BorderSize = 0;
			this.btnBuyNow.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
			this.btnBuyNow.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
			this.btnBuyNow.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.btnBuyNow, "btnBuyNow");
			this.btnBuyNow.Name = "btnBuyNow";
			this.btnBuyNow.UseVisualStyleBackColor = true;
			this.btnBuyNow.Click += new System.EventHandler(this.btnBuyNow_Click);
			// 
			// LicensingPage
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.borderedPanel);
			this.Controls.Add(this.taskPadHeader1);
			this.Name = "LicensingPage";
			this.Load += new System.EventHandler(this.LicensingPage_Load);
			this.borderedPanel.ResumeLayout(false);
			this.borderedPanel.PerformLayout();
			this.panelEvalKey.ResumeLayout(false);
			this.panelEvalKey.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
			this.licenseInfoPanel.ResumeLayout(false);
			this.licenseInfoPanel.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private LandetroAppFramework.UI.TaskPadHeader taskPadHeader1;
		private LandetroAppFramework.UI.BorderedPanel borderedPanel;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button btnExtendEval;
		private System.Windows.Forms.Button btnBuyNow;
		private System.Windows.Forms.Label licenseLimitsLabel;
		private System.Windows.Forms.Label licenseTypeLabel;
		private System.Windows.Forms.Label licenseKey;
		private System.Windows.Forms.Label licenseKeyLabel;
		private System.Windows.Forms.Label licenseLimits;
		private System.Windows.Forms.Label licenseType;
		private System.Windows.Forms.Label licenseUsage;
		private System.Windows.Forms.Label licenseUsageLabel;
		private System.Windows.Forms.LinkLabel editKey;
		private System.Windows.Forms.Panel licenseInfoPanel;
		private System.Windows.Forms.Panel panelEvalKey;
		private System.Windows.Forms.Label redSubtitle;
		private System.Windows.Forms.Label redTitle;
		private System.Windows.Forms.PictureBox pictureBox3;
		private System.Windows.Forms.Label contactReseller;
		private System.Windows.Forms.LinkLabel linkLabel1;

	}
}
