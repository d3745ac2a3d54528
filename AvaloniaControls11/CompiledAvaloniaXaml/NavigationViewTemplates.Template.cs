using System;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using NavigationViewControl = AvaloniaControls11.Controls.NavigationView.NavigationView;

namespace CompiledAvaloniaXaml
{
    internal partial class NavigationViewTemplates
    {
        /// <summary>
        /// The control template of <see cref="NavigationViewControl"/>, built by <see cref="NavigationViewBuilder"/>
        /// with the template's name scope, so PART_ContentPresenter and PART_Menu can be found by name.
        /// </summary>
        internal static IControlTemplate NavigationViewTemplate { get; } =
            new FuncControlTemplate<NavigationViewControl>((_, scope) => (Control)NavigationViewBuilder.Build(new NameScopeProvider(scope)));

        /// <summary>
        /// Hands the template's name scope to the builder.
        /// </summary>
        private sealed class NameScopeProvider : IServiceProvider
        {
            private readonly INameScope scope;

            public NameScopeProvider(INameScope scope) => this.scope = scope;

            public object? GetService(Type serviceType) => serviceType == typeof(INameScope) ? scope : null;
        }
    }
}
