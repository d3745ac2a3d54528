using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Splat;
using System;

namespace AxisUnoUI
{
    /// <summary>
    /// Finds the view of a view model by name: <c>…ViewModels.XViewModel</c> → <c>…Views.XView</c>.
    /// </summary>
    public class ViewLocator : IDataTemplate
    {
        /// <summary>
        /// Builds the view. The views resolve their view model in their constructor, so while the view is made the
        /// given view model is what the locator hands out for its type: view and navigation share one instance.
        /// </summary>
        public Control Build(object data)
        {
            string name = data.GetType().FullName!.Replace("ViewModel", "View");
            Type type = Type.GetType(name);
            if (type is null)
            {
                return new TextBlock { Text = "Not Found: " + name };
            }

            Locator.CurrentMutable.RegisterConstant(data, data.GetType());
            try
            {
                return (Control)Activator.CreateInstance(type)!;
            }
            finally
            {
                Locator.CurrentMutable.UnregisterCurrent(data.GetType());
            }
        }

        /// <inheritdoc/>
        public bool Match(object data) => data is ReactiveUI.ReactiveObject;
    }
}
