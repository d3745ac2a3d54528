using System.Collections.Generic;
using BuildingBlocks.Services.Report;
using ReactiveUI;

namespace Infrastructure.Services.Report.Bulgaria
{
    /// <summary>
    /// A report, or a group of reports (negative key), of the reports tree.
    /// </summary>
    public class ReportItemModel : ReactiveObject, IReportItemModel
    {
        private bool isExpanded;

        public ReportItemModel(int reportKey, string localizeReportNameKey, IEnumerable<IReportItemModel> subReports = null)
        {
            ReportKey = reportKey;
            LocalizeReportNameKey = localizeReportNameKey;
            SubReports = subReports;
        }

        /// <inheritdoc/>
        public int ReportKey { get; }

        /// <inheritdoc/>
        public string LocalizeReportNameKey { get; }

        /// <inheritdoc/>
        public bool IsExpanded { get => isExpanded; set => this.RaiseAndSetIfChanged(ref isExpanded, value); }

        /// <inheritdoc/>
        public IEnumerable<IReportItemModel> SubReports { get; }
    }
}
