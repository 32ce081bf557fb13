// Stand-in for DevExpress.Data (UnboundColumnType). Written from the callers; not the vendor's code.

namespace DevExpress.Data
{
    /// <summary>
    /// Where a grid column takes its values: Bound reads the row object's property named by the
    /// column's FieldName; any other value makes the column unbound, filled by the view's
    /// CustomUnboundColumnData event.
    /// </summary>
    public enum UnboundColumnType
    {
        Bound,
        Integer,
        String
    }
}
