using System.Globalization;
using Avalonia.Markup.Xaml;
using AvaloniaControls11.Controls.Extensions;
using AvaloniaControls11.Controls.MessageBox.Enums;
using AvaloniaControls11.Services.MainWindow;

namespace AvaloniaControls11.Controls.MessageBox
{
    /// <summary>
    /// A dialog that asks for the exchange rate between two currencies.
    /// </summary>
    public class CurrencyRateBox : Window
    {
        #region DependencyProperties

        public static readonly StyledProperty<string?> HeaderContentProperty =
            AvaloniaProperty.Register<CurrencyRateBox, string?>(nameof(HeaderContent));

        public static readonly StyledProperty<string?> MessageContentProperty =
            AvaloniaProperty.Register<CurrencyRateBox, string?>(nameof(MessageContent));

        public static readonly StyledProperty<string?> ButtonCancelContentProperty =
            AvaloniaProperty.Register<CurrencyRateBox, string?>(nameof(ButtonCancelContent), "Cancel");

        public static readonly StyledProperty<string?> ExchangeableCurrenciesProperty =
            AvaloniaProperty.Register<CurrencyRateBox, string?>(nameof(ExchangeableCurrencies));

        #endregion

        private readonly IMainWindowProvider? mainWindowProvider;
        private EButtonResults result = EButtonResults.Cancel;
        private decimal rate;

        internal AxisTextBox PART_Rate;

        /// <summary>
        /// Initializes a new instance of the <see cref="CurrencyRateBox"/> class.
        /// </summary>
        public CurrencyRateBox()
        {
            InitializeComponent();
            DataContext = this;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CurrencyRateBox"/> class owned by the main window.
        /// </summary>
        public CurrencyRateBox(IMainWindowProvider mainWindowProvider) : this()
        {
            this.mainWindowProvider = mainWindowProvider;
        }

        #region PublicProperties

        /// <summary>Gets or sets the header.</summary>
        public string? HeaderContent { get => GetValue(HeaderContentProperty); set => SetValue(HeaderContentProperty, value); }

        /// <summary>Gets or sets the message.</summary>
        public string? MessageContent { get => GetValue(MessageContentProperty); set => SetValue(MessageContentProperty, value); }

        /// <summary>Gets or sets the caption of the cancel button.</summary>
        public string? ButtonCancelContent { get => GetValue(ButtonCancelContentProperty); set => SetValue(ButtonCancelContentProperty, value); }

        /// <summary>Gets or sets the currency pair shown before the rate (e.g. "1 EUR = ? BGN").</summary>
        public string? ExchangeableCurrencies { get => GetValue(ExchangeableCurrenciesProperty); set => SetValue(ExchangeableCurrenciesProperty, value); }

        #endregion

        /// <summary>
        /// Shows the dialog; returns Ok with the entered rate, or Cancel with 0.
        /// </summary>
        public async Task<(EButtonResults result, decimal rate)> ShowDialog()
        {
            var taskSource = new TaskCompletionSource<(EButtonResults, decimal)>();
            Closed += (_, _) => taskSource.TrySetResult((result, rate));
            Window? owner = mainWindowProvider?.GetMainWindow();
            if (owner != null)
            {
                _ = ShowDialog(owner);
            }
            else
            {
                Show();
            }
            return await taskSource.Task;
        }

        private void Ok_Click(object? sender, RoutedEventArgs e)
        {
            // Both separators are accepted: "1,95583" and "1.95583" give the same rate.
            string text = (PART_Rate.Text ?? string.Empty).Replace(',', '.');
            if (decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal value) && value > 0)
            {
                result = EButtonResults.Ok;
                rate = value;
                Close();
            }
            else
            {
                PART_Rate.Focus();
                PART_Rate.SelectAll();
            }
        }

        private void Cancel_Click(object? sender, RoutedEventArgs e)
        {
            result = EButtonResults.Cancel;
            rate = 0;
            Close();
        }

        private void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }

            PART_Rate = this.FindControl<AxisTextBox>("PART_Rate")!;
        }
    }
}
