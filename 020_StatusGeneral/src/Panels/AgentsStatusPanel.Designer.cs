namespace StatusGeneral.Panels
{
    public partial class AgentsStatusPanel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Dundas.Charting.WinControl.Chart chartStatus;
        private System.Windows.Forms.LinkLabel linkAgents;
        private System.Windows.Forms.Label lblNoValues;

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AgentsStatusPanel));
            Dundas.Charting.WinControl.ChartArea chartArea1 = new Dundas.Charting.WinControl.ChartArea();
            Dundas.Charting.WinControl.Legend legend1 = new Dundas.Charting.WinControl.Legend();
            Dundas.Charting.WinControl.Series series1 = new Dundas.Charting.WinControl.Series();
            this.chartStatus = new Dundas.Charting.WinControl.Chart();
            this.linkAgents = new System.Windows.Forms.LinkLabel();
            this.lblNoValues = new System.Windows.Forms.Label();
            this.pnlClient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartStatus)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlClient
            // 
            this.pnlClient.AccessibleDescription = null;
            this.pnlClient.AccessibleName = null;
            resources.ApplyResources(this.pnlClient, "pnlClient");
            this.pnlClient.BackgroundImage = null;
            this.pnlClient.Controls.Add(this.lblNoValues);
            this.pnlClient.Controls.Add(this.linkAgents);
            this.pnlClient.Controls.Add(this.chartStatus);
            this.pnlClient.Font = null;
            // 
            // chartStatus
            // 
            this.chartStatus.AccessibleDescription = null;
            this.chartStatus.AccessibleName = null;
            resources.ApplyResources(this.chartStatus, "chartStatus");
            chartArea1.Name = "Default";
            this.chartStatus.ChartAreas.Add(chartArea1);
            legend1.Name = "Default";
            this.chartStatus.Legends.Add(legend1);
            this.chartStatus.Name = "chartStatus";
            this.chartStatus.Palette = (Dundas.Charting.WinControl.ChartColorPalette)12;
            series1.ChartType = "Pie";
            series1.CustomAttributes = "PieDrawingStyle=Concave";
            series1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            series1.Name = "Default";
            series1.ShowLabelAsValue = true;
            this.chartStatus.Series.Add(series1);
            this.chartStatus.PrePaint += new Dundas.Charting.WinControl.PaintEventHandler(this.chartStatus_PrePaint);
            // 
            // linkAgents
            // 
            this.linkAgents.AccessibleDescription = null;
            this.linkAgents.AccessibleName = null;
            resources.ApplyResources(this.linkAgents, "linkAgents");
            this.linkAgents.Font = null;
            this.linkAgents.LinkColor = System.Drawing.Color.RoyalBlue;
            this.linkAgents.Name = "linkAgents";
            this.linkAgents.TabStop = true;
            this.linkAgents.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkAgents_LinkClicked);
            // 
            // lblNoValues
            // 
            this.lblNoValues.AccessibleDescription = null;
            this.lblNoValues.AccessibleName = null;
            resources.ApplyResources(this.lblNoValues, "lblNoValues");
            this.lblNoValues.AutoEllipsis = true;
            this.lblNoValues.Font = null;
            this.lblNoValues.Name = "lblNoValues";
            // 
            // AgentsStatusPanel
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Font = null;
            this.Name = "AgentsStatusPanel";
            this.Load += new System.EventHandler(this.AgentsStatusPanel_Load);
            this.pnlClient.ResumeLayout(false);
            this.pnlClient.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartStatus)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
