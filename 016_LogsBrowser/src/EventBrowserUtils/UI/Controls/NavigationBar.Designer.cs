using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;




namespace EventBrowserUtils.UI.Controls
{
	partial class NavigationBar
	{
		/// <summary any="hide">
		/// Required designer variable.
		/// </summary>
		private Container components = null;

		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripButton btnFirst;
		private System.Windows.Forms.ToolStripButton btnPreviouse;
		private System.Windows.Forms.ToolStripSeparator separator1;
		private System.Windows.Forms.ToolStripLabel lblPage;
		private System.Windows.Forms.ToolStripTextBox edPage;
		private System.Windows.Forms.ToolStripLabel lblTotalPagesNo;
		private System.Windows.Forms.ToolStripSeparator separator2;
		private System.Windows.Forms.ToolStripButton btnNext;
		private System.Windows.Forms.ToolStripButton btnLast;
		private System.Windows.Forms.ToolStripLabel lblOf;
		private System.Windows.Forms.ToolStripLabel toolStripLabelCount;

		/// <summary any="hide">
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if(components != null)
					components.Dispose();
			}

			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(NavigationBar));
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.btnFirst = new System.Windows.Forms.ToolStripButton();
			this.btnPreviouse = new System.Windows.Forms.ToolStripButton();
			this.separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.lblPage = new System.Windows.Forms.ToolStripLabel();
			this.edPage = new System.Windows.Forms.ToolStripTextBox();
			this.lblOf = new System.Windows.Forms.ToolStripLabel();
			this.lblTotalPagesNo = new System.Windows.Forms.ToolStripLabel();
			this.separator2 = new System.Windows.Forms.ToolStripSeparator();
			this.btnNext = new System.Windows.Forms.ToolStripButton();
			this.btnLast = new System.Windows.Forms.ToolStripButton();
			this.toolStripLabelCount = new System.Windows.Forms.ToolStripLabel();
			this.toolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip
			// 
			resources.ApplyResources(this.toolStrip, "toolStrip");
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnFirst,
            this.btnPreviouse,
            this.separator1,
            this.lblPage,
            this.edPage,
            this.lblOf,
            this.lblTotalPagesNo,
            this.separator2,
            this.btnNext,
            this.btnLast,
            this.toolStripLabelCount});
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			// 
			// btnFirst
			// 
			this.btnFirst.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.btnFirst, "btnFirst");
			this.btnFirst.Name = "btnFirst";
			this.btnFirst.Click += new System.EventHandler(this.btnFirst_Click);
			// 
			// btnPreviouse
			// 
			this.btnPreviouse.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.btnPreviouse, "btnPreviouse");
			this.btnPreviouse.Name = "btnPreviouse";
			this.btnPreviouse.Click += new System.EventHandler(this.btnPreviouse_Click);
			// 
			// separator1
			// 
			this.separator1.Name = "separator1";
			resources.ApplyResources(this.separator1, "separator1");
			// 
			// lblPage
			// 
			this.lblPage.Name = "lblPage";
			resources.ApplyResources(this.lblPage, "lblPage");
			// 
			// edPage
			// 
			resources.ApplyResources(this.edPage, "edPage");
			this.edPage.Name = "edPage";
			this.edPage.Leave += new System.EventHandler(this.edPage_Leave);
			this.edPage.KeyDown += new System.Windows.Forms.KeyEventHandler(this.edPage_KeyDown);
			// 
			// lblOf
			// 
			this.lblOf.Name = "lblOf";
			resources.ApplyResources(this.lblOf, "lblOf");
			// 
			// lblTotalPagesNo
			// 
			this.lblTotalPagesNo.Name = "lblTotalPagesNo";
			resources.ApplyResources(this.lblTotalPagesNo, "lblTotalPagesNo");
			// 
			// separator2
			// 
			this.separator2.Name = "separator2";
			resources.ApplyResources(this.separator2, "separator2");
			// 
			// btnNext
			// 
			this.btnNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.btnNext, "btnNext");
			this.btnNext.Name = "btnNext";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnLast
			// 
			this.btnLast.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.btnLast, "btnLast");
			this.btnLast.Name = "btnLast";
			this.btnLast.Click += new System.EventHandler(this.btnLast_Click);
			// 
			// toolStripLabelCount
			// 
			this.toolStripLabelCount.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripLabelCount.Name = "toolStripLabelCount";
			resources.ApplyResources(this.toolStripLabelCount, "toolStripLabelCount");
			this.toolStripLabelCount.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
			// 
			// NavigationBar
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.toolStrip);
			this.Name = "NavigationBar";
			this.Load += new System.EventHandler(this.NavigationBar_Load);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
