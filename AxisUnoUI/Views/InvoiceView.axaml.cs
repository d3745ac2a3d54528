/*
 * Creates the invoice view by resolving its view model from Splat's locator for the DocumentView
 * base, then loading its XAML markup.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using AxisInfrastructure.ViewModels.Documents;
using AxisUnoUI.Enums;
using AxisUnoUI.ViewModels;
using Infrastructure.Extensions;
using Splat;

namespace AxisUnoUI.Views
{
    public class InvoiceView : DocumentView
    {
        public InvoiceView() :
            base(Locator.Current.GetRequiredService<InvoiceViewModel>())
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Passing false skips loading the XAML.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
        }
    }
}
