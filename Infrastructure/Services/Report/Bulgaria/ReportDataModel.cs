using System;
using BuildingBlocks.Services.Report;

namespace Infrastructure.Services.Report.Bulgaria
{
    /// <summary>
    /// A column of a report: the <see cref="ReportRowModel"/> property it shows.
    /// </summary>
    public class ReportDataModel : IReportDataModel
    {
        public ReportDataModel(string headerKey, string dataKey, Type contentType, double columnWidth = double.NaN)
        {
            HeaderKey = headerKey;
            DataKey = dataKey;
            ContentType = contentType;
            ColumnWidth = columnWidth;
            SortedPropertyName = dataKey;
        }

        /// <inheritdoc/>
        public string HeaderKey { get; }

        /// <inheritdoc/>
        public string DataKey { get; }

        /// <inheritdoc/>
        public Type ContentType { get; }

        /// <inheritdoc/>
        public double ColumnWidth { get; }

        /// <inheritdoc/>
        public string SortedPropertyName { get; }
    }
}
