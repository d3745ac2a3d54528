using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using AxisUnoUI.ViewModels;

namespace AxisUnoUI.Views
{
    /// <summary>
    /// Представление окна данных импорта/экспорта
    /// </summary>
    public partial class ExchangeView : UserControl
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public ExchangeView()
        {
            InitializeComponent();
            // The view model the navigation made (see ViewLocator), or a new one; all XAML bindings resolve against it.
            DataContext = Splat.Locator.Current.GetService(typeof(ExchangeViewModel)) ?? new ExchangeViewModel();
        }

        /// <summary>
        /// Loads the layout of this control.
        /// </summary>
        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
