/*
 * Loads this control's XAML markup, then gives it a new ExchangeViewModel as the data context for
 * its bindings.
 */
using Avalonia.Markup.Xaml;
using Avalonia.Controls;
using My100R_Avalonia11.ViewModels;

namespace My100R_Avalonia11.Views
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
            // Each view instance creates its own view model, so instances share no state.
            DataContext = new ExchangeViewModel();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
