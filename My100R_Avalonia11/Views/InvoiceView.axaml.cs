/*
 * Sets up an invoice screen: the constructor builds the document fields, resolves the view model
 * and a documents table, and hooks closing and key events, and detaching hides the selected item's
 * details.
 */
using Avalonia.Interactivity;
using AvaloniaControls11.Controls.Containers;
using Avalonia.Controls;
using Avalonia.LogicalTree;
using AxisInfrastructure.ViewHelpers;
using Infrastructure.Extensions;
using My100R_Avalonia11.Enums;
using My100R_Avalonia11.ViewModels;
using Splat;

namespace My100R_Avalonia11.Views;

public partial class InvoiceView : UserControl
{
    private readonly InvoiceViewModel dataContext;

    public InvoiceView()
    {
        // Assigned before InitializeComponent, so it is already non-null while the markup loads.
        DocumentFieldsData = new DocumentFields();
        InitializeComponent();
        dataContext = Locator.Current.GetRequiredService<InvoiceViewModel>();
        DataContext = dataContext;
        // Needs dataContext assigned first, since it takes the view model's serialization service.
        DocumentsTableView = new DocumentsTable<ESerializationGroups>(dataContext.SerializationService);
        AddHandler(OperationContainer.ClosingViewEvent, OperationContainer_ClosingViewEvent);
        // Tunnel routing delivers key presses here before the child controls receive them.
        AddHandler(KeyDownEvent, InvoiceView_KeyDownEvent, RoutingStrategies.Tunnel);
    }

    public DocumentsTable<ESerializationGroups> DocumentsTableView { get; private set; }
    
    public DocumentFields DocumentFieldsData { get; }

    protected override void OnDetachedFromLogicalTree(LogicalTreeAttachmentEventArgs e)
    {
        // With no selected item there are no details to hide.
        if (dataContext.SelectedItem is not null)
        {
            dataContext.SelectedItem.IsDetailsVisible = false;
        }

        base.OnDetachedFromLogicalTree(e);
    }
}
