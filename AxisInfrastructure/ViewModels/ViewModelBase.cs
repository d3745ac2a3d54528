using System;
using System.Collections;
using System.ComponentModel;
using System.Reactive;
using Avalonia.Controls;
using AxisInfrastructure.Helpers;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using ReactiveUI;

namespace AxisInfrastructure.ViewModels
{
    /// <summary>
    /// Base of every screen's view model: the common services, the title, the print preview shown
    /// over the screen, validation of properties (<see cref="INotifyDataErrorInfo"/>) and closing.
    /// </summary>
    public abstract class ViewModelBase : ReactiveObject, INotifyDataErrorInfo, IDisposable
    {
        #region Protected fields

        protected readonly ISettingsService settingsService;
        protected readonly ILoggerService loggerService;
        protected readonly IValidationService validationService;
        protected readonly ITranslationService translationService;
        protected readonly IEventsAggregator eventsAggregator;

        #endregion

        private readonly ValidationRules validation;
        private string title;
        private Control? printView;
        private bool isDisposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewModelBase"/> class.
        /// </summary>
        protected ViewModelBase(ISettingsService settingsService, ILoggerService loggerService, IValidationService validationService,
            ITranslationService translationService, IEventsAggregator eventsAggregator)
        {
            this.settingsService = settingsService;
            this.loggerService = loggerService;
            this.validationService = validationService;
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            title = string.Empty;
            validation = new ValidationRules(this, key => translationService?.LocalizeInterface(key) ?? key);
            validation.ErrorsChanged += (s, e) => ErrorsChanged?.Invoke(this, e);
            CloseViewCommand = ReactiveCommand.Create(CloseView);
        }

        /// <summary>
        /// Occurs when the screen closes; the argument is the view model's full type name.
        /// </summary>
        public event Action<string> ViewClosing;

        /// <inheritdoc/>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        #region Properties

        /// <summary>Gets or sets the title of the screen.</summary>
        public string Title
        {
            get => title;
            set => this.RaiseAndSetIfChanged(ref title, value);
        }

        /// <summary>Gets or sets the print preview shown over the screen (null when none).</summary>
        public Control? PrintView
        {
            get => printView;
            set => this.RaiseAndSetIfChanged(ref printView, value);
        }

        /// <summary>Gets or sets a value indicating whether the screen's view is kept for reuse after closing.</summary>
        public bool IsCached { get; set; }

        /// <summary>Gets the command that closes the screen.</summary>
        public ReactiveCommand<Unit, Unit> CloseViewCommand { get; }

        /// <inheritdoc/>
        public bool HasErrors => validation.HasErrors;

        #endregion

        /// <inheritdoc/>
        public IEnumerable GetErrors(string? propertyName) => validation.GetErrors(propertyName);

        /// <summary>
        /// Registers a check of a property: while <paramref name="isInvalid"/> is true, the property
        /// has the error of <paramref name="errorKey"/> (localized).
        /// </summary>
        /// <typeparam name="TObj">Type of the view model.</typeparam>
        /// <typeparam name="TProp">Type of the property.</typeparam>
        /// <param name="owner">The view model.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="isInvalid">Tells whether the current value is invalid.</param>
        /// <param name="errorKey">Localization key of the error.</param>
        public void RegisterValidationData<TObj, TProp>(TObj owner, string propertyName, Func<bool> isInvalid, string errorKey)
            where TObj : ViewModelBase
            => validation.Register(propertyName, isInvalid, errorKey);

        /// <summary>
        /// Closes the screen: raises <see cref="ViewClosing"/>. Derived screens release their
        /// subscriptions first and then call this.
        /// </summary>
        protected virtual void CloseView() => ViewClosing?.Invoke(GetType().FullName);

        /// <inheritdoc/>
        public void Dispose()
        {
            if (!isDisposed)
            {
                isDisposed = true;
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>Releases what the screen holds; derived screens override it.</summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
