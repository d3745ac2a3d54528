using Avalonia.Controls;
using AxisInfrastructure.ViewHelpers;
using AxisInfrastructure.ViewModels;
using AxisInfrastructure.ViewModels.Association;
using AxisInfrastructure.ViewModels.Documents;
using AxisInfrastructure.ViewModels.Vats;
using AxisUnoUI.Enums;
using AxisInfrastructure.ViewModels.Nomenclatures;
using AxisInfrastructure.ViewModels.AmountField;

namespace AxisUnoUI.Views;

public partial class DocumentView : UserControl
{
    private readonly AbstractDocumentViewModel<ESerializationGroups> dataContext;

    public DocumentFields DocumentFieldsData { get; } = new DocumentFields();
    public DocumentView()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// DocumentsTableView is made before InitializeComponent, because the column and menu bindings
    /// read it once when they are built; the parameterless constructor leaves it null.
    /// </summary>
    public DocumentView(AbstractDocumentViewModel<ESerializationGroups> dataContext)
    {
        this.dataContext = dataContext;
        DocumentsTableView = new(dataContext.SerializationService);
        this.InitializeComponent();
        // The base DataContext drives XAML bindings; the field keeps the typed view model.
        this.DataContext = dataContext;
    }

    public DocumentsTable<ESerializationGroups> DocumentsTableView { get; private set; } 
}
