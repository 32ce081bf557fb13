/*
 * Shows the computers of a scan result in a read-only grid and reports the focused computer to a
 * parent page. LoadPanelData binds a list of Computer objects sorted by risk. It then calls the
 * focus handler itself, so the parent gets a selection even if the user clicks nothing. Two
 * columns have no data field, and the grid asks computersGridView_CustomUnboundColumnData for
 * their values, which it derives from each computer's scan, protection and agent flags. Framework
 * must be set before loading, or focus changes are sent nowhere.
 */
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using LandetroAppFramework;
using LandetroAppFramework.UI;
using LandetroLogging;
using OpCommon.Extensions;
using StatusRiskAssessment.Models;
using StatusRiskAssessment.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Drawing.Drawing2D;

namespace StatusRiskAssessment.Panels
{
    public class ComputersStatusPanel : DashboardPanel
    {
        #region Private Fields

        private IContainer components;

        #endregion

        /// <summary>
        /// Channel for SelectComputer requests; when null the focus handler sends nothing.
        /// </summary>
        public IFramework Framework { get; set; }
        /// <summary>
        /// Target page id passed with each SelectComputer request.
        /// </summary>
        public string ParentPageId { get; set; }

        public ComputersStatusPanel()
        {
            this.InitializeComponent();
            HideToolStrip();
            // Set after InitializeComponent so the resources it applies to pnlClient cannot undo
            // the fill docking.
            pnlClient.Dock = System.Windows.Forms.DockStyle.Fill;
        }

        #region Public Methods

        public void LoadPanelData(ScanResult scanResult)
        {
            if (scanResult != null)
            {
                // Highest RiskLevel first, ties by Name: computers X(3), B(7), A(7) show as A, B,
                // X.
                this.computersGridControl.DataSource =
                    scanResult.Results.NullGuard().Select(s => s.Computer)
                              .OrderByDescending(s => s.RiskLevel)
                              .ThenBy(s => s.Name)
                              .ToList();
            }
            else
            {
                // A null scanResult binds an empty list, which clears the grid.
                this.computersGridControl.DataSource = new List<Computer>();
            }

            // The arguments are previous handle -1 and focused handle 0, so after each load the
            // first row, or null for an empty list, is sent to the parent.
            computersGridView_FocusedRowChanged(this, new FocusedRowChangedEventArgs(-1, 0));
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Finds the row by its list-source index in the bound list, so this relies on DataSource
        /// being the IEnumerable&lt;Computer&gt; set by LoadPanelData.
        /// </summary>
        private void computersGridView_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            try
            {
                var dataSource = this.computersGridControl.DataSource as IEnumerable<Computer>;
                var computer = dataSource.ElementAt(e.ListSourceRowIndex);

                if (e.Column.AbsoluteIndex == this.typeGridColumn.AbsoluteIndex && e.IsGetData)
                {
                    // 0 when scanned, protected and on the latest agent; 1 when scanned otherwise;
                    // 2 when not scanned. Scanned and protected but with an old agent gives 1.
                    int devType = 2;

                    if (computer.IsScanned && computer.IsProtected && computer.IsLastVersionAgent)
                    {
                        devType = 0;
                    }
                    else if (computer.IsScanned)
                    {
                        devType = 1;
                    }

                    e.Value = devType;
                }

                if (e.Column.AbsoluteIndex == this.statusGridColumn.AbsoluteIndex && e.IsGetData)
                {
                    // Same conditions as the type value, given as text.
                    e.Value = computer.IsScanned ? (computer.IsProtected && computer.IsLastVersionAgent ? Resources.Protected : Resources.Unprotected) : Resources.Offline;
                }
            }
            catch (Exception ex)
            {
                // A failure is only logged, and the cell gets no value.
                LANDETROLog.LogError("Error occurred while parsing dataset. {0}", ex.Message);
            }
        }

        private void computersGridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // GetRow gives null for a handle without a row, so null can be sent as the selection.
            var computer = this.computersGridView.GetRow(e.FocusedRowHandle) as Computer;

            if (this.Framework != null)
                this.Framework.SendRequest(this.ParentPageId, "idMonitorRiskAssessment", "SelectComputer", false, computer);
        }

        #endregion

        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// The type and status columns are unbound and filled by the handler. The risk column shows
        /// RiskLevel through an image combo that draws from riskImages.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComputersStatusPanel));
            this.computersGridControl = new DevExpress.XtraGrid.GridControl();
            this.computersGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.typeGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.typeRepositoryItemImageComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.computerIcons = new System.Windows.Forms.ImageList();
            this.nameGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.statusGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.riskGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.riskLevelRepositoryItemImageComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.riskImages = new System.Windows.Forms.ImageList();
            this.pnlClient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.computersGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.computersGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.typeRepositoryItemImageComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riskLevelRepositoryItemImageComboBox)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlClient
            // 
            resources.ApplyResources(this.pnlClient, "pnlClient");
            this.pnlClient.Controls.Add(this.computersGridControl);
            // 
            // computersGridControl
            // 
            resources.ApplyResources(this.computersGridControl, "computersGridControl");
            this.computersGridControl.EmbeddedNavigator.AccessibleDescription = resources.GetString("computersGridControl.EmbeddedNavigator.AccessibleDescription");
            this.computersGridControl.EmbeddedNavigator.AccessibleName = resources.GetString("computersGridControl.EmbeddedNavigator.AccessibleName");
            this.computersGridControl.EmbeddedNavigator.AllowHtmlTextInToolTip = ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("computersGridControl.EmbeddedNavigator.AllowHtmlTextInToolTip")));
            this.computersGridControl.EmbeddedNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("computersGridControl.EmbeddedNavigator.Anchor")));
            this.computersGridControl.EmbeddedNavigator.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("computersGridControl.EmbeddedNavigator.BackgroundImage")));
            this.computersGridControl.EmbeddedNavigator.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("computersGridControl.EmbeddedNavigator.BackgroundImageLayout")));
            this.computersGridControl.EmbeddedNavigator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("computersGridControl.EmbeddedNavigator.ImeMode")));
            this.computersGridControl.EmbeddedNavigator.TextLocation = ((DevExpress.XtraEditors.NavigatorButtonsTextLocation)(resources.GetObject("computersGridControl.EmbeddedNavigator.TextLocation")));
            this.computersGridControl.EmbeddedNavigator.ToolTip = resources.GetString("computersGridControl.EmbeddedNavigator.ToolTip");
            this.computersGridControl.EmbeddedNavigator.ToolTipIconType = ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("computersGridControl.EmbeddedNavigator.ToolTipIconType")));
            this.computersGridControl.EmbeddedNavigator.ToolTipTitle = resources.GetString("computersGridControl.EmbeddedNavigator.ToolTipTitle");
            this.computersGridControl.MainView = this.computersGridView;
            this.computersGridControl.Name = "computersGridControl";
            this.computersGridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.typeRepositoryItemImageComboBox,
            this.riskLevelRepositoryItemImageComboBox});
            this.computersGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.computersGridView});
            // 
            // computersGridView
            // 
            resources.ApplyResources(this.computersGridView, "computersGridView");
            this.computersGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.typeGridColumn,
            this.nameGridColumn,
            this.statusGridColumn,
            this.riskGridColumn});
            this.computersGridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.computersGridView.GridControl = this.computersGridControl;
            this.computersGridView.Name = "computersGridView";
            this.computersGridView.OptionsBehavior.Editable = false;
            this.computersGridView.OptionsDetail.ShowDetailTabs = false;
            this.computersGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.computersGridView.OptionsView.ShowGroupPanel = false;
            this.computersGridView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            this.computersGridView.OptionsView.ShowIndicator = false;
            this.computersGridView.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            this.computersGridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.computersGridView_FocusedRowChanged);
            this.computersGridView.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.computersGridView_CustomUnboundColumnData);
            // 
            // typeGridColumn
            // 
            this.typeGridColumn.AppearanceHeader.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("typeGridColumn.AppearanceHeader.GradientMode")));
            this.typeGridColumn.AppearanceHeader.Image = ((System.Drawing.Image)(resources.GetObject("typeGridColumn.AppearanceHeader.Image")));
            this.typeGridColumn.AppearanceHeader.Options.UseTextOptions = true;
            this.typeGridColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.typeGridColumn.AppearanceHeader.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            resources.ApplyResources(this.typeGridColumn, "typeGridColumn");
            this.typeGridColumn.ColumnEdit = this.typeRepositoryItemImageComboBox;
            this.typeGridColumn.FieldName = "{F89FA8F4-19EA-48EC-B9E2-8E83D9CB41E4}";
            this.typeGridColumn.Name = "typeGridColumn";
            this.typeGridColumn.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.typeGridColumn.OptionsColumn.AllowSize = false;
            this.typeGridColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.typeGridColumn.OptionsFilter.AllowFilter = false;
            this.typeGridColumn.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
            // 
            // typeRepositoryItemImageComboBox
            // 
            resources.ApplyResources(this.typeRepositoryItemImageComboBox, "typeRepositoryItemImageComboBox");
            this.typeRepositoryItemImageComboBox.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("typeRepositoryItemImageComboBox.Items"), resources.GetObject("typeRepositoryItemImageComboBox.Items1"), ((int)(resources.GetObject("typeRepositoryItemImageComboBox.Items2")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("typeRepositoryItemImageComboBox.Items3"), resources.GetObject("typeRepositoryItemImageComboBox.Items4"), ((int)(resources.GetObject("typeRepositoryItemImageComboBox.Items5")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("typeRepositoryItemImageComboBox.Items6"), resources.GetObject("typeRepositoryItemImageComboBox.Items7"), ((int)(resources.GetObject("typeRepositoryItemImageComboBox.Items8"))))});
            this.typeRepositoryItemImageComboBox.Name = "typeRepositoryItemImageComboBox";
            this.typeRepositoryItemImageComboBox.SmallImages = this.computerIcons;
            // 
            // computerIcons
            // 
            this.computerIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("computerIcons.ImageStream")));
            this.computerIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.computerIcons.Images.SetKeyName(0, "cprot.ico");
            this.computerIcons.Images.SetKeyName(1, "cnotprot.ico");
            this.computerIcons.Images.SetKeyName(2, "cnotscan.ico");
            this.computerIcons.Images.SetKeyName(3, "upArrow.ico");
            this.computerIcons.Images.SetKeyName(4, "downArrow.ico");
            // 
            // nameGridColumn
            // 
            resources.ApplyResources(this.nameGridColumn, "nameGridColumn");
            this.nameGridColumn.FieldName = "Name";
            this.nameGridColumn.Name = "nameGridColumn";
            // 
            // statusGridColumn
            // 
            resources.ApplyResources(this.statusGridColumn, "statusGridColumn");
            this.statusGridColumn.FieldName = "{53BDB545-3CA0-46A7-8E1F-ED15CC1617BA}";
            this.statusGridColumn.Name = "statusGridColumn";
            this.statusGridColumn.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // riskGridColumn
            // 
            this.riskGridColumn.AppearanceHeader.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("riskGridColumn.AppearanceHeader.GradientMode")));
            this.riskGridColumn.AppearanceHeader.Image = ((System.Drawing.Image)(resources.GetObject("riskGridColumn.AppearanceHeader.Image")));
            this.riskGridColumn.AppearanceHeader.Options.UseTextOptions = true;
            this.riskGridColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.riskGridColumn, "riskGridColumn");
            this.riskGridColumn.ColumnEdit = this.riskLevelRepositoryItemImageComboBox;
            this.riskGridColumn.FieldName = "RiskLevel";
            this.riskGridColumn.Name = "riskGridColumn";
            this.riskGridColumn.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.riskGridColumn.OptionsColumn.AllowSize = false;
            this.riskGridColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.riskGridColumn.OptionsFilter.AllowFilter = false;
            // 
            // riskLevelRepositoryItemImageComboBox
            // 
            resources.ApplyResources(this.riskLevelRepositoryItemImageComboBox, "riskLevelRepositoryItemImageComboBox");
            this.riskLevelRepositoryItemImageComboBox.Appearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("riskLevelRepositoryItemImageComboBox.Appearance.GradientMode")));
            this.riskLevelRepositoryItemImageComboBox.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("riskLevelRepositoryItemImageComboBox.Appearance.Image")));
            this.riskLevelRepositoryItemImageComboBox.Appearance.Options.UseTextOptions = true;
            this.riskLevelRepositoryItemImageComboBox.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.riskLevelRepositoryItemImageComboBox.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.riskLevelRepositoryItemImageComboBox.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("riskLevelRepositoryItemImageComboBox.Items"), resources.GetObject("riskLevelRepositoryItemImageComboBox.Items1"), ((int)(resources.GetObject("riskLevelRepositoryItemImageComboBox.Items2")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("riskLevelRepositoryItemImageComboBox.Items3"), resources.GetObject("riskLevelRepositoryItemImageComboBox.Items4"), ((int)(resources.GetObject("riskLevelRepositoryItemImageComboBox.Items5")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("riskLevelRepositoryItemImageComboBox.Items6"), resources.GetObject("riskLevelRepositoryItemImageComboBox.Items7"), ((int)(resources.GetObject("riskLevelRepositoryItemImageComboBox.Items8")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("riskLevelRepositoryItemImageComboBox.Items9"), resources.GetObject("riskLevelRepositoryItemImageComboBox.Items10"), ((int)(resources.GetObject("riskLevelRepositoryItemImageComboBox.Items11")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("riskLevelRepositoryItemImageComboBox.Items12"), resources.GetObject("riskLevelRepositoryItemImageComboBox.Items13"), ((int)(resources.GetObject("riskLevelRepositoryItemImageComboBox.Items14")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("riskLevelRepositoryItemImageComboBox.Items15"), resources.GetObject("riskLevelRepositoryItemImageComboBox.Items16"), ((int)(resources.GetObject("riskLevelRepositoryItemImageComboBox.Items17")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("riskLevelRepositoryItemImageComboBox.Items18"), resources.GetObject("riskLevelRepositoryItemImageComboBox.Items19"), ((int)(resources.GetObject("riskLevelRepositoryItemImageComboBox.Items20")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("riskLevelRepositoryItemImageComboBox.Items21"), resources.GetObject("riskLevelRepositoryItemImageComboBox.Items22"), ((int)(resources.GetObject("riskLevelRepositoryItemImageComboBox.Items23")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("riskLevelRepositoryItemImageComboBox.Items24"), resources.GetObject("riskLevelRepositoryItemImageComboBox.Items25"), ((int)(resources.GetObject("riskLevelRepositoryItemImageComboBox.Items26")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("riskLevelRepositoryItemImageComboBox.Items27"), resources.GetObject("riskLevelRepositoryItemImageComboBox.Items28"), ((int)(resources.GetObject("riskLevelRepositoryItemImageComboBox.Items29")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("riskLevelRepositoryItemImageComboBox.Items30"), resources.GetObject("riskLevelRepositoryItemImageComboBox.Items31"), ((int)(resources.GetObject("riskLevelRepositoryItemImageComboBox.Items32"))))});
            this.riskLevelRepositoryItemImageComboBox.Name = "riskLevelRepositoryItemImageComboBox";
            this.riskLevelRepositoryItemImageComboBox.SmallImages = this.riskImages;
            // 
            // riskImages
            // 
            this.riskImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("riskImages.ImageStream")));
            this.riskImages.TransparentColor = System.Drawing.Color.Transparent;
            this.riskImages.Images.SetKeyName(0, "rlevel0.gif");
            this.riskImages.Images.SetKeyName(1, "rlevel10.gif");
            this.riskImages.Images.SetKeyName(2, "rlevel9.gif");
            this.riskImages.Images.SetKeyName(3, "rlevel8.gif");
            this.riskImages.Images.SetKeyName(4, "rlevel7.gif");
            this.riskImages.Images.SetKeyName(5, "rlevel6.gif");
            this.riskImages.Images.SetKeyName(6, "rlevel5.gif");
            this.riskImages.Images.SetKeyName(7, "rlevel4.gif");
            this.riskImages.Images.SetKeyName(8, "rlevel3.gif");
            this.riskImages.Images.SetKeyName(9, "rlevel2.gif");
            this.riskImages.Images.SetKeyName(10, "rlevel1.gif");
            // 
            // ComputersStatusPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ComputersStatusPanel";
            this.pnlClient.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.computersGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.computersGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.typeRepositoryItemImageComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riskLevelRepositoryItemImageComboBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Private Properties and Fields

        private DevExpress.XtraGrid.GridControl computersGridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView computersGridView;
        private GridColumn typeGridColumn;
        private GridColumn nameGridColumn;
        private GridColumn statusGridColumn;
        private System.Windows.Forms.ImageList computerIcons;
        private GridColumn riskGridColumn;
        private System.Windows.Forms.ImageList riskImages;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox typeRepositoryItemImageComboBox;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox riskLevelRepositoryItemImageComboBox;

        #endregion
    }
}
