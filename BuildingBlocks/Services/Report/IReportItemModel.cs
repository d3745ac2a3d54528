using System.Collections.Generic;

namespace BuildingBlocks.Services.Report
{
    /// <summary>
    /// A report, or a group of reports, in the reports tree.
    /// </summary>
    public interface IReportItemModel
    {
        /// <summary>
        /// Key of the report; negative for a group.
        /// </summary>
        int ReportKey { get; }

        /// <summary>
        /// Translation key of the report's name.
        /// </summary>
        string LocalizeReportNameKey { get; }

        /// <summary>
        /// Whether the group is expanded in the tree.
        /// </summary>
        bool IsExpanded { get; set; }

        /// <summary>
        /// Reports of a group; null for a report.
        /// </summary>
        IEnumerable<IReportItemModel>? SubReports { get; }
    }
}
