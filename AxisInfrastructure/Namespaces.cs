// Namespaces the parts import (`using`) while no type of them is used: each holds one internal
// marker so that the imports resolve without touching the importing files.

namespace AxisInfrastructure
{
    internal static class NamespaceMarker { }
}

namespace AxisInfrastructure.Events
{
    internal static class NamespaceMarker { }
}

namespace AxisInfrastructure.Services.ActivityObserver
{
    internal static class NamespaceMarker { }
}

namespace AxisInfrastructure.ViewModels.Workplaces
{
    internal static class NamespaceMarker { }
}

namespace AxisInfrastructure.ViewModels.Forms.Common
{
    internal static class NamespaceMarker { }
}

namespace AxisInfrastructure.ViewModels.AmountField
{
    internal static class NamespaceMarker { }
}

namespace AxisInfrastructure.ViewModels.Association
{
    internal static class NamespaceMarker { }
}

namespace AxisInfrastructure.ViewModels.Nomenclatures
{
    internal static class NamespaceMarker { }
}

namespace AxisInfrastructure.ViewModels.Vats
{
    internal static class NamespaceMarker { }
}

namespace AxisInfrastructure.Views.Operations
{
    internal static class NamespaceMarker { }
}

namespace Infrastructure.ViewModels.SwitchableViews.Pages.Settings
{
    internal static class NamespaceMarker { }
}
