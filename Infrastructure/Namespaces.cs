// Namespaces the files import while none of their types is used (the interfaces they use from
// Infrastructure.Helpers.Interfaces stand in BuildingBlocks): each holds one internal marker so that
// the imports resolve without touching the importing files.

namespace Infrastructure.Helpers.Interfaces
{
    internal static class NamespaceMarker { }
}

namespace Infrastructure.Factories.Document
{
    internal static class NamespaceMarker { }
}

namespace Infrastructure.Models.SettingsModel
{
    internal static class NamespaceMarker { }
}
