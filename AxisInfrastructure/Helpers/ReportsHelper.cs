/*
 * Turns report column descriptions into Avalonia DataGrid text columns, one per report item in
 * list order, optionally followed by a narrow empty buffer column.
 */
using System;
using System.Collections.Generic;

using Avalonia.Controls;
using Avalonia.Data;

using AvaloniaControls11.Controls.Extensions;

using AxisInfrastructure.Extensions;

using BuildingBlocks.Services.Report;

namespace AxisInfrastructure.Helpers;

public static class ReportsHelper
{
    public static IList<DataGridTextColumn> GenerateDataGridColumns(IList<IReportDataModel> reportItems,
        bool withBufferColumn = false)
    {
        IList<DataGridTextColumn> columns = new List<DataGridTextColumn>();

        for (int index = 0; index < reportItems.Count; index++)
        {
            AxisDataGridTextColumn column = new()
            {
                Header = new AxisTextBlock()
                {
                    LocalizeTextKey = reportItems[index].HeaderKey
                },
                Binding = new Binding(reportItems[index].DataKey, BindingMode.Default),
                MinWidth = 80D,
                DisplayIndex = index,
                CellStyleClasses = { reportItems[index].ContentType.GetHorizontalAlignment().
                        ToString().ToLower() + "TextAligment" },
                SortMemberPath = string.IsNullOrEmpty(reportItems[index].SortedPropertyName)
                ? null : reportItems[index].SortedPropertyName
            };

            // A set ColumnWidth replaces the 80 default as the minimum width. A NaN width makes
            // the column star-sized, taking the current Width value as its star factor.
            if (!double.IsNaN(reportItems[index].ColumnWidth))
            {
                column.MinWidth = reportItems[index].ColumnWidth;
            }
            else
            {
                column.Width = new DataGridLength(column.Width.Value, DataGridLengthUnitType.Star);
            }

            columns.Add(column);
        }

        if (withBufferColumn)
        {
            columns.Add(new()
            {
                Header = new AxisTextBlock(),
                MinWidth = 40D
            });
        }

        return columns;
    }
}
