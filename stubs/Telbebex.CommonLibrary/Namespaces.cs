// Namespaces of the replaced common library that the parts import (`using`) while no type of them
// is used: each holds one internal marker so that the imports resolve without touching the importing files.

namespace Telbebex.CommonLibrary.Models
{
    internal static class NamespaceMarker { }
}

namespace Telbebex.CommonLibrary.Models.Databases
{
    internal static class NamespaceMarker { }
}

namespace Telbebex.CommonLibrary.EventParameters
{
    internal static class NamespaceMarker { }
}
