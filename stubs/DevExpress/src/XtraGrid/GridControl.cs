// Stand-in for DevExpress.XtraGrid.GridControl: a UserControl holding a DataGridView that the
// MainView fills. Written from the callers; not the vendor's code.

using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// Grid control: shows the rows of DataSource through its MainView.
    /// </summary>
    public class GridControl : UserControl, ISupportInitialize
    {
        #region Private Members

        private readonly GridSurface surface;
        private readonly GridEmbeddedNavigator embeddedNavigator = new GridEmbeddedNavigator();
        private readonly ViewCollection viewCollection = new ViewCollection();
        private readonly RepositoryItemCollection repositoryItems = new RepositoryItemCollection();
        private object dataSource;
        private BaseView mainView;

        #endregion

        #region Constructors

        public GridControl()
        {
            surface = new GridSurface();
            surface.Dock = DockStyle.Fill;
            Controls.Add(surface);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The rows: any IEnumerable (a list is read in its own order).
        /// </summary>
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                if (ReferenceEquals(dataSource, value))
                {
                    return;
                }
                dataSource = value;
                if (mainView != null)
                {
                    mainView.OnDataSourceChanged();
                }
            }
        }

        /// <summary>
        /// The view that shows the rows.
        /// </summary>
        public BaseView MainView
        {
            get { return mainView; }
            set
            {
                mainView = value;
                GridView gridView = value as GridView;
                if (gridView != null && gridView.GridControl != this)
                {
                    gridView.GridControl = this;
                }
            }
        }

        public ViewCollection ViewCollection
        {
            get { return viewCollection; }
        }

        public RepositoryItemCollection RepositoryItems
        {
            get { return repositoryItems; }
        }

        public GridEmbeddedNavigator EmbeddedNavigator
        {
            get { return embeddedNavigator; }
        }

        /// <summary>
        /// The WinForms grid the view draws in.
        /// </summary>
        internal GridSurface Surface
        {
            get { return surface; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Reads the rows of DataSource again (after the list was changed in place).
        /// </summary>
        public void RefreshDataSource()
        {
            if (mainView != null)
            {
                mainView.RefreshData();
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            if (mainView != null)
            {
                mainView.RefreshData();
            }
        }

        #endregion
    }

    /// <summary>
    /// The views of a grid control.
    /// </summary>
    public class ViewCollection : List<BaseView>
    {
    }

    /// <summary>
    /// The editor settings used by a grid control's columns.
    /// </summary>
    public class RepositoryItemCollection : List<RepositoryItem>
    {
    }

    /// <summary>
    /// Settings of the record navigator a grid can show at its bottom (not shown by the stand-in).
    /// </summary>
    public class GridEmbeddedNavigator
    {
        public string AccessibleDescription { get; set; }

        public string AccessibleName { get; set; }

        public DefaultBoolean AllowHtmlTextInToolTip { get; set; }

        public AnchorStyles Anchor { get; set; }

        public Image BackgroundImage { get; set; }

        public ImageLayout BackgroundImageLayout { get; set; }

        public ImeMode ImeMode { get; set; }

        public NavigatorButtonsTextLocation TextLocation { get; set; }

        public string ToolTip { get; set; }

        public ToolTipIconType ToolTipIconType { get; set; }

        public string ToolTipTitle { get; set; }
    }
}
