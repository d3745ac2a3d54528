namespace My100R_Avalonia11.Views
{
    using Avalonia.Controls;
    using Avalonia.Data;
    using Avalonia.Controls.Templates;
    using AvaloniaControls11.Controls.Extensions;

    // The touch screen has no XAML: InitializeComponent builds the layout in code (TouchScreenView.cs) and these
    // factories wrap the cell and item builders of TouchScreenView.OrderRowTemplates.axaml.cs and TouchScreenView.ItemTemplates.axaml.cs.
    public partial class TouchScreenView : UserControl
    {
        /// <summary>
        /// Orders table of the view (built by <see cref="InitializeLayout"/>).
        /// </summary>
        private AxisDataGrid PART_OrdersDataGrid;

        private void InitializeComponent()
        {
            InitializeLayout();
            PART_OrdersDataGrid = this.FindControl<AxisDataGrid>("PART_OrdersDataGrid");
            // Row numbers come on top of the column headers (IsRowNumbersEnabled alone leaves only the row headers).
            PART_OrdersDataGrid.HeadersVisibility = DataGridHeadersVisibility.All;
        }

        /// <summary>
        /// Binding to a property of this view for objects outside the visual tree (behaviours, grid columns), which
        /// cannot look for their parent view.
        /// </summary>
        private Binding ViewBinding(string path, BindingMode mode = BindingMode.Default) => new Binding(path) { Mode = mode, Source = this };

        /// <summary>Measure column: the selected measure.</summary>
        private static IDataTemplate CreateMeasureCellTemplate() => new FuncDataTemplate<object>((item, scope) => BuildSelectedMeasureText());

        /// <summary>Measure column in edit mode: the measures of the item.</summary>
        private static IDataTemplate CreateMeasureCellEditingTemplate() => new FuncDataTemplate<object>((item, scope) => BuildMeasureComboBox());

        /// <summary>Column 2: decreases the quantity of the row.</summary>
        private static IDataTemplate CreateColumn2CellTemplate() => new FuncDataTemplate<object>((item, scope) => BuildDecreaseQtyButton());

        /// <summary>Column 4: increases the quantity of the row.</summary>
        private static IDataTemplate CreateColumn4CellTemplate() => new FuncDataTemplate<object>((item, scope) => BuildIncreaseQtyButton());

        /// <summary>Column 8: deletes the row.</summary>
        private static IDataTemplate CreateColumn8CellTemplate() => new FuncDataTemplate<object>((item, scope) => BuildDeleteItemButton());

        /// <summary>Entry of the items groups list.</summary>
        private IDataTemplate CreateItemsGroupTemplate() => new FuncDataTemplate<object>((item, scope) => BuildItemsGroupTemplate());

        /// <summary>Tile of an item.</summary>
        private IDataTemplate CreateGoodsItemTemplate() => new FuncDataTemplate<object>((item, scope) => BuildItemTemplate());

        /// <summary>Panel of the item tiles.</summary>
        private ITemplate<Panel> CreateGoodsItemsPanelTemplate() => new FuncTemplate<Panel>(BuildItemsPanelTemplate);
    }
}
