// Stand-in for the enumerations of Divelements.SandGrid (no registry serves the library):
// only the values the policies page (017) names, plus the default of RowHighlightType.
namespace Divelements.SandGrid
{
    /// <summary>
    /// What a left click on a column header does.
    /// </summary>
    public enum ColumnClickBehavior
    {
        /// <summary>
        /// Header clicks are ignored; no ColumnHeaderClick is raised.
        /// </summary>
        None,
        /// <summary>
        /// Header clicks raise ColumnHeaderClick; the application sorts its own data and rebinds.
        /// </summary>
        SortDataModelFlat
    }

    /// <summary>
    /// When a row's cells go into editing. The rows of this grid are drawn by the rows themselves
    /// and have no editors, so the value is kept only.
    /// </summary>
    public enum RowEditMode
    {
        EditOnKeyStroke
    }

    /// <summary>
    /// How a selected row is shown.
    /// </summary>
    public enum RowHighlightType
    {
        /// <summary>
        /// The grid fills the whole row in the highlight colour (the default).
        /// </summary>
        FullRow,
        /// <summary>
        /// The grid fills the cells of the other columns; the row draws the selection box of its
        /// primary cell itself.
        /// </summary>
        SelectedCells
    }
}
