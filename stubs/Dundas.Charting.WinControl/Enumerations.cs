// Stand-in for the enumerations and paint event of Dundas.Charting.WinControl (no registry serves
// the library): the values and handler the general dashboard (020) names.
using System;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// How a series is drawn. Designer code sets the same setting as a string
    /// (Series.ChartType = "Pie").
    /// </summary>
    public enum SeriesChartType
    {
        /// <summary>
        /// Columns side by side (the default).
        /// </summary>
        Column,
        /// <summary>
        /// Columns stacked on the columns of the series before it at the same X value.
        /// </summary>
        StackedColumn,
        /// <summary>
        /// A filled line from the X axis.
        /// </summary>
        Area,
        /// <summary>
        /// One slice per point.
        /// </summary>
        Pie
    }

    /// <summary>
    /// Type of the X or Y values of a series. DateTime X values are stored as OLE Automation dates
    /// and labelled through the axis label format.
    /// </summary>
    public enum ChartValueTypes
    {
        Auto,
        Int,
        DateTime
    }

    /// <summary>
    /// Fill of columns and areas.
    /// </summary>
    public enum GradientType
    {
        None,
        /// <summary>
        /// From the series colour at the top to a lighter shade at the bottom.
        /// </summary>
        TopBottom
    }

    /// <summary>
    /// Interval units of axis labels, grids and tick marks; set by designer code only.
    /// </summary>
    public enum DateTimeIntervalType
    {
        Auto
    }

    /// <summary>
    /// Set by designer code only (as a number). Points without a custom colour take the colours of
    /// the stand-in's one built-in palette.
    /// </summary>
    public enum ChartColorPalette
    {
        None
    }

    /// <summary>
    /// Arguments of Chart.PrePaint.
    /// </summary>
    public class ChartPaintEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Handler of Chart.PrePaint.
    /// </summary>
    public delegate void PaintEventHandler(object sender, ChartPaintEventArgs e);
}
