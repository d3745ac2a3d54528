using System;

namespace BuildingBlocks.Services.Report
{
    /// <summary>
    /// A column of a report.
    /// </summary>
    public interface IReportDataModel
    {
        /// <summary>
        /// Translation key of the header.
        /// </summary>
        string HeaderKey { get; }

        /// <summary>
        /// Name of the row property shown.
        /// </summary>
        string DataKey { get; }

        /// <summary>
        /// Type of the values.
        /// </summary>
        Type ContentType { get; }

        /// <summary>
        /// Width of the column; NaN takes the remaining space.
        /// </summary>
        double ColumnWidth { get; }

        /// <summary>
        /// Name of the property the column sorts by.
        /// </summary>
        string SortedPropertyName { get; }
    }
}
