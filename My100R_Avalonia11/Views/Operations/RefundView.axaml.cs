using AxisInfrastructure.ViewHelpers;
using AxisInfrastructure.ViewModels.Operations;
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.VisualTree;
using Telbebex.CommonLibrary.Enums;
using Telbebex.DeviceService.Enums;
using My100R_Avalonia11.Enums;
using My100R_Avalonia11.ViewModels.Operations;
using Splat;


namespace My100R_Avalonia11.Views.Operations
{
    /// <summary>
    /// Интерфейс пользователя для ввода характеристик возвратного чека.
    /// </summary>
    public class RefundView : BaseOperationView
    {
        #region Fields Declarations

        /// <summary>
        /// Определяет интерфейс пользователя для ввода характеристик возвратного чека.
        /// </summary>
        public static readonly StyledProperty<object> OperationContentProperty =
            AvaloniaProperty
                .Register<RefundView, object>(nameof(OperationContent));

        /// <summary>
        /// Null until InitializeComponent finds it by name.
        /// </summary>
        internal AvaloniaControls11.Controls.Extensions.AxisTextBox PART_FiscalMemoryNumberTextBox;

        #endregion

        #region Constructors

        /// <summary>
        /// Инициализирует экземпляр класса.
        /// </summary>
        public RefundView()
            : base(Infrastructure.Extensions.DependencyResolverExtensions
                   .GetRequiredService<RefundViewModel>(Locator.Current))
        {
            // Added before XAML loading so the resource exists when the markup is loaded.
            Resources.Add("SaleNumberFormat", OperationFieldsData.USNFormat);
            // Captures the content set by the base constructor before XAML loading replaces
            // Content with this view's grid; the grid's ContentPresenter shows it under the refund
            // overlay. Swapping these two lines would make the grid present itself.
            OperationContent = Content;
            InitializeComponent();
            IsUSNVisible = false;
            IsOperationPartnerVisible = true;
            OdersTableView = new OdersTable<ESerializationGroups>
                (ViewModel.SerializationService, EOperTypes.Invoice);

            QuantityColumnHeaderKey = "strQty";
            IsPriceColumnEnabled = true;
            IsDiscountColumnVisible = true;
            PerformButtonKey = "strSave";
        }

        #endregion

        #region Properties

        /// <summary>
        /// Получает (устанавливает приватно) дочернее содержимое представления операции.
        /// </summary>
        public object OperationContent
        {
            get => GetValue(OperationContentProperty);
            // Only the constructor sets this, once.
            private set => SetValue(OperationContentProperty, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Вызывается после того, как элемент управления добавляется в визуальное дерево.
        /// </summary>
        /// <param name="e">Аргументы события добавления элемента управления в визуальное дерево.</param>
        protected override void OnAttachedToVisualTree(VisualTreeAttachmentEventArgs e)
        {
            base.OnAttachedToVisualTree(e);
            // The field sits inside the refund-parameters overlay, shown only while
            // IsRefundParametersVisible is true, so focus is taken only when the overlay is
            // actually visible.
            if (PART_FiscalMemoryNumberTextBox.IsEffectivelyVisible)
            {
                PART_FiscalMemoryNumberTextBox.Focus();
            }
        }

        /// <summary>
        /// Выполняет инициализацию интерфейса пользователя.
        /// </summary>
        /// <param name="loadXaml">Отражает необходимость использования XAML.</param>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
            PART_FiscalMemoryNumberTextBox = this.FindControl<AvaloniaControls11.Controls.Extensions.AxisTextBox>(nameof(PART_FiscalMemoryNumberTextBox));
        }

        #endregion
    }
}
