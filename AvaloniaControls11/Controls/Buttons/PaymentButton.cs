using Avalonia.Layout;
using Avalonia.Media;
using AvaloniaControls11.Controls.Extensions;
using Telbebex.CommonLibrary.Enums;

namespace AvaloniaControls11.Controls.Buttons
{
    /// <summary>
    /// A payment button of the touch sale screen: an image over a translated caption, for one payment type.
    /// </summary>
    public class PaymentButton : Button
    {
        /// <summary>
        /// Defines the <see cref="ImageSource"/> property.
        /// </summary>
        public static readonly StyledProperty<IImage?> ImageSourceProperty =
            AvaloniaProperty.Register<PaymentButton, IImage?>(nameof(ImageSource));

        /// <summary>
        /// Defines the <see cref="LocalizeTextKey"/> property.
        /// </summary>
        public static readonly StyledProperty<string?> LocalizeTextKeyProperty =
            AvaloniaProperty.Register<PaymentButton, string?>(nameof(LocalizeTextKey));

        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentButton"/> class.
        /// </summary>
        public PaymentButton()
        {
            var image = new Image { [!Image.SourceProperty] = this[!ImageSourceProperty] };
            var caption = new AxisTextBlock { HorizontalAlignment = HorizontalAlignment.Center, [!AxisTextBlock.LocalizeTextKeyProperty] = this[!LocalizeTextKeyProperty] };
            Content = new StackPanel { Children = { image, caption } };
        }

        /// <inheritdoc />
        protected override Type StyleKeyOverride => typeof(Button);

        /// <summary>
        /// Gets or sets the payment type the button stands for.
        /// </summary>
        public EPaymentTypes PaymentType { get; set; }

        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        public IImage? ImageSource
        {
            get => GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        /// <summary>
        /// Gets or sets the translation key of the caption.
        /// </summary>
        public string? LocalizeTextKey
        {
            get => GetValue(LocalizeTextKeyProperty);
            set => SetValue(LocalizeTextKeyProperty, value);
        }
    }
}
