/*
 * Avalonia view that takes its ReportsViewModel from the Splat locator, listens to the view
 * model's events and rebuilds the columns of a report grid and a summary-row grid whenever
 * ColumnsData changes. A placeholder stays visible until the first column set arrives. The view
 * model can ask for the report grid's rendered column widths through the GetRealColumnsWidth
 * callback. On ViewClosing the view drops its ViewClosing and PropertyChanged handlers.
 */
using Splat;

namespace My100R_Avalonia11.Views
{
    using Avalonia;
    using AvaloniaControls11.Controls.Extensions;
    using AvaloniaControls11.Extensions;
    using Avalonia.Controls;
    using Avalonia.Data;
    using Avalonia.Markup.Xaml;
    using AxisInfrastructure.ViewModels;
    using Infrastructure.Extensions;
    using My100R_Avalonia11.ViewModels;

    public class ReportsView : UserControl
    {
        /// <summary>
        /// One-way by default, so bindings follow the view's value; the constructor sets it true
        /// and it becomes false once columns arrive.
        /// </summary>
        public static readonly StyledProperty<bool> IsPlaceholderVisibleProperty =
            AvaloniaProperty.Register<ReportsView, bool>(
                nameof(IsPlaceholderVisible),
                defaultBindingMode: BindingMode.OneWay);

        private readonly ReportsViewModel? dataContext;

        internal AxisDataGrid PART_ReportGrid;
        internal DataGrid PART_SummaryRowGrid;

        public ReportsView()
        {
            // Runs before the handlers are attached, so the part fields are set before
            // DataContext_PropertyChanged can use them.
            this.InitializeComponent();

            this.dataContext = Locator.Current.GetRequiredService<ReportsViewModel>();
            this.dataContext.ViewClosing += this.ReportsView_ViewClosing;
            this.dataContext.PropertyChanged += this.DataContext_PropertyChanged;
            this.dataContext.GetRealColumnsWidth += this.GetReportGridColumnsWidth;
            this.DataContext = this.dataContext;

            this.IsPlaceholderVisible = true;
        }

        public bool IsPlaceholderVisible
        {
            get => this.GetValue(IsPlaceholderVisibleProperty);
            set => this.SetValue(IsPlaceholderVisibleProperty, value);
        }

        /// <summary>
        /// With loadXaml false the markup is not loaded, and the part fields are filled only if the
        /// named controls already exist.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }

            this.PART_ReportGrid = this.FindControl<AxisDataGrid>("PART_ReportGrid");
            this.PART_SummaryRowGrid = this.FindControl<DataGrid>("PART_SummaryRowGrid");
        }

        private void ReportsView_ViewClosing(string viewId)
        {
            // Unsubscribes through DataContext, so nothing is detached if DataContext is no longer
            // a ReportsViewModel.
            if (this.DataContext is ReportsViewModel dataContext)
            {
                dataContext.ViewClosing -= this.ReportsView_ViewClosing;
                dataContext.PropertyChanged -= this.DataContext_PropertyChanged;
            }
        }

        private void DataContext_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ReportsViewModel.ColumnsData))
            {
                this.IsPlaceholderVisible = false;
                // Both grids are cleared and refilled together, so column i of the summary grid
                // lines up with column i of the report grid.
                this.PART_ReportGrid.Columns.Clear();
                this.PART_SummaryRowGrid.Columns.Clear();
                if (this.DataContext is ReportsViewModel reportsViewModel)
                {
                    var columns = AxisInfrastructure.Helpers.ReportsHelper.GenerateDataGridColumns(reportsViewModel.ColumnsData, false);
                    // A header control has one parent, so the summary grid's columns are generated
                    // again rather than cloned (a clone would take the header away from the report grid).
                    var summaryColumns = AxisInfrastructure.Helpers.ReportsHelper.GenerateDataGridColumns(reportsViewModel.ColumnsData, false);
                    for (var i = 0; i < columns.Count; i++)
                    {
                        this.PART_ReportGrid.Columns.Add(columns[i]);
                        this.PART_SummaryRowGrid.Columns.Add(summaryColumns[i]);
                    }
                }
            }
        }

        private double[] GetReportGridColumnsWidth()
        {
            // Leaves out the last column: with 5 columns it returns 4 widths for indices 0 to 3.
            // With no columns the size is -1, and creating the array throws OverflowException.
            var columnsWidth = new double[this.PART_ReportGrid.Columns.Count - 1];
            for (var i = 0; i < this.PART_ReportGrid.Columns.Count - 1; i++)
            {
                columnsWidth[i] = this.PART_ReportGrid.Columns[i].ActualWidth;
            }
            return columnsWidth;
        }
    }
}
