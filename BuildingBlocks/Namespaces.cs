// Namespaces the parts import (`using`) while no type of them is used: each holds one internal
// marker so that the imports resolve without touching the importing files.

namespace BuildingBlocks.Services
{
    internal static class NamespaceMarker { }
}

namespace BuildingBlocks.Services.Navigation
{
    internal static class NamespaceMarker { }
}

namespace BuildingBlocks.Services.Language
{
    internal static class NamespaceMarker { }
}

namespace BuildingBlocks.Services.Messanger
{
    internal static class NamespaceMarker { }
}

namespace BuildingBlocks.DTO.CompanyCheck
{
    internal static class NamespaceMarker { }
}

namespace BuildingBlocks.Factories.Document
{
    internal static class NamespaceMarker { }
}

namespace BuildingBlocks.Layouts.Interfaces
{
    internal static class NamespaceMarker { }
}

namespace BuildingBlocks.Repositories.Extensions
{
    internal static class NamespaceMarker { }
}
