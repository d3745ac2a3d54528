using System;
using System.Collections.Generic;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Splat;

namespace Infrastructure.Services.Navigation
{
    /// <summary>
    /// Navigation between the screens configured by a derived service: the view model of a screen is
    /// resolved through the service locator (or created with its parameterless constructor) and its
    /// view is built by the view locator, or taken from the views kept with <see cref="AddToCache"/>.
    /// </summary>
    public class BaseAvaloniaNavigationService : IAvaloniaNavigationService
    {
        private readonly IDataTemplate viewLocator;

        /// <summary>
        /// View model factory of each configured view model type name.
        /// </summary>
        private readonly Dictionary<string, Func<object>> viewModels = new Dictionary<string, Func<object>>();

        /// <summary>
        /// Views kept for reuse, by the type name of the view model they showed.
        /// </summary>
        private readonly Dictionary<string, Control> cache = new Dictionary<string, Control>();

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseAvaloniaNavigationService"/> class.
        /// </summary>
        /// <param name="viewLocator">Builds the view of a view model.</param>
        public BaseAvaloniaNavigationService(IDataTemplate viewLocator)
        {
            this.viewLocator = viewLocator;
        }

        /// <summary>
        /// A view of the configured type: a kept view of that type with its view model when there is
        /// one, else a view built by the view locator (a view that resolves its own view model keeps it).
        /// </summary>
        /// <exception cref="InvalidOperationException">The type is not configured.</exception>
        public Control NavigateTo(string viewModelFullName)
        {
            if (viewModelFullName is null || !viewModels.TryGetValue(viewModelFullName, out Func<object> create))
            {
                throw new InvalidOperationException($"The view model \"{viewModelFullName}\" is not configured for navigation.");
            }

            if (cache.Remove(viewModelFullName, out Control view))
            {
                return view;
            }

            object viewModel = create();
            view = viewLocator.Build(viewModel);
            view.DataContext ??= viewModel;
            return view;
        }

        /// <summary>
        /// Keeps the view under the type name of its view model (a view without one is not kept).
        /// </summary>
        public void AddToCache(Control view)
        {
            string name = view?.DataContext?.GetType().FullName;
            if (name is not null && viewModels.ContainsKey(name))
            {
                cache[name] = view;
            }
        }

        /// <summary>
        /// Makes the screen of view model <typeparamref name="T"/> reachable.
        /// </summary>
        protected void Configure<T>() where T : class
        {
            viewModels[typeof(T).FullName!] = () => Locator.Current.GetService(typeof(T)) ?? Activator.CreateInstance(typeof(T));
        }
    }
}
