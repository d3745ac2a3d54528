using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace BuildingBlocks.Services.Report
{
    /// <summary>
    /// Builds the data of the reports.
    /// </summary>
    public interface IReportsService
    {
        /// <summary>
        /// Reports offered, as a tree.
        /// </summary>
        ObservableCollection<IReportItemModel> SupportedReports { get; }

        /// <summary>
        /// Rows of the last report built.
        /// </summary>
        IEnumerable Source { get; }

        /// <summary>
        /// Summary row of the last report built.
        /// </summary>
        IEnumerable SummaryRowSource { get; }

        /// <summary>
        /// Columns of the last report built.
        /// </summary>
        ObservableCollection<IReportDataModel> ColumnsData { get; }

        /// <summary>
        /// Builds a report for the account range and period; false when there is no data.
        /// </summary>
        Task<bool> GenerateReportDataAsync(int reportKey, ulong acctFrom, ulong acctTo, DateTime dateFrom, DateTime dateTo);
    }
}
