using Avalonia.Markup.Xaml;
using AxisUnoUI.ViewModels;
using Infrastructure.Extensions;
using Splat;

namespace AxisUnoUI.Views
{
    /// <summary>
    /// Credit notes screen: the documents screen over <see cref="CreditNoteViewModel"/>.
    /// </summary>
    public class CreditNoteView : DocumentView
    {
        /// <summary>
        /// CreditNoteViewModel must be registered in Locator.Current before this view is created.
        /// </summary>
        public CreditNoteView() :
            base(Locator.Current.GetRequiredService<CreditNoteViewModel>())
        {
            // Loads the .axaml whose x:Class names this type.
            this.InitializeComponent();
        }

        /// <summary>
        /// Loads the layout of this control.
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
