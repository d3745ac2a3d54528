using Avalonia.Controls;
using Axis.Luna.Extensions;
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
    /// Chains to this() so InitializeComponent runs before the view model is assigned; the
    /// parameterless constructor leaves DocumentsTableView null.
    /// </summary>
    public DocumentView(AbstractDocumentViewModel<ESerializationGroups> dataContext):this()
    {
        this.dataContext = dataContext;
        // The base DataContext drives XAML bindings; the field keeps the typed view model.
        this.DataContext = dataContext;

        DocumentsTableView = new(dataContext.SerializationService);
    }

    public DocumentsTable<ESerializationGroups> DocumentsTableView { get; private set; } 
}
