using Avalonia.Markup.Xaml;
using AxisUnoUI.ViewModels;
using Infrastructure.Extensions;
using Splat;

namespace AxisUnoUI.Views
{
    /// <summary>
    /// Debit notes screen: the documents screen over <see cref="DebitNoteViewModel"/>.
    /// </summary>
    public class DebitNoteView : DocumentView
    {
        /// <summary>
        /// DebitNoteViewModel must be registered in Locator.Current before this view is created.
        /// </summary>
        public DebitNoteView() :
            base(Locator.Current.GetRequiredService<DebitNoteViewModel>())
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
