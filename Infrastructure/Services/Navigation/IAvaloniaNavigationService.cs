using Avalonia.Controls;

namespace Infrastructure.Services.Navigation
{
    /// <summary>
    /// Gives the view of a screen from the full type name of its view model.
    /// </summary>
    public interface IAvaloniaNavigationService
    {
        /// <summary>
        /// A view showing a new view model of the type.
        /// </summary>
        /// <param name="viewModelFullName">Full type name of the view model.</param>
        Control NavigateTo(string viewModelFullName);

        /// <summary>
        /// Keeps a view that is no longer shown, so the next navigation to its view model type reuses it.
        /// </summary>
        void AddToCache(Control view);
    }
}
