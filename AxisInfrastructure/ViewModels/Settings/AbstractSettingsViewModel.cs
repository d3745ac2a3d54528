/*
 * Runs a settings screen made of sections, each of which names a view model by its full type name;
 * the navigation service turns that name into the control shown as SettingsContent. A section can
 * be selected by the user, by the lazy default in the SelectedSection getter, by a license change
 * or by a settings-parameter event. Each selection fires PropertyChanged, whose handler navigates,
 * sets the title, hooks the content's status event and may expand a device subsection. The
 * PropertyChanging handler caches the outgoing content and unhooks it. Status messages from the
 * content and from device connection events are prepended to a running log, and CloseView detaches
 * everything and disposes the sections' view models.
 */
using AxisInfrastructure.Enums;
using AxisInfrastructure.Models;
using AxisInfrastructure.Services.GlobalEvents.EventsArgs;
using Avalonia.Controls;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Navigation;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Infrastructure.Services.Navigation;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace AxisInfrastructure.ViewModels.Settings
{
    /// <summary>
    /// ViewModel used to manage selected installation settings.
    /// </summary>
    public abstract class AbstractSettingsViewModel : ViewModelBase
    {
        private readonly IAvaloniaNavigationService navigationService;
        /// <summary>
        /// Built once by the derived class's InitSections and never replaced.
        /// </summary>
        private readonly List<SettingsSectionModel<IList<ESettingsParameters>, IKeyValue>> sections;

        private SettingsSectionModel<IList<ESettingsParameters>, IKeyValue> selectedSection;
        private bool settingsMenuIsEnabled;
        private Control settingsContent;
        /// <summary>
        /// Set together with settingsParameter when a device section is opened through a
        /// settings-parameter event, and cleared by PrepareViewModel once the subsection is
        /// expanded.
        /// </summary>
        private bool isRemoteActivation;
        private ESettingsParameters settingsParameter;
        /// <summary>
        /// Newest-first log that backs Status. Only UpdateStatus and ClearStatus change it, and
        /// they raise the change notification by hand.
        /// </summary>
        private string status;

        /// <summary>
        /// Creates a new ViewModel for managing the selected settings section.
        /// </summary>
        public AbstractSettingsViewModel(ISettingsService settingsService,
                                 ILoggerService loggerService,
                                 IValidationService validationService,
                                 ITranslationService translationService,
                                 IEventsAggregator eventsAggregator,
                                 IAvaloniaNavigationService navigationService)
                : base(settingsService, loggerService, validationService, translationService, eventsAggregator)
        {
            this.navigationService = navigationService;
            // InitSections is abstract and runs inside this constructor, before the derived
            // constructor body, so an override can use only state that already exists at this
            // point.
            sections = InitSections();
            status = string.Empty;

            settingsService.LicenseDataChanged += LicenseDataChanged;
            translationService.LanguageChanged += LanguageChanged;
            // Each subscription made here is undone in CloseView.
            eventsAggregator.AddCallBack<SettingsParameterChangedEventArgs>(ActivateSettingsSection);
            eventsAggregator.AddCallBack<DeviceConnectionEventArgs>(DeviceConnectionStatus);
            // Both handlers are attached before LicenseDataChanged runs below, so a section chosen
            // there already navigates to its content.
            PropertyChanging += SettingsViewModel_PropertyChanging;
            PropertyChanged += SettingsViewModel_PropertyChanged;

            Title = translationService.LocalizeInterface("strSettings");
            // Sets the initial menu state. With an inactive license this also selects the License
            // section.
            LicenseDataChanged();
        }

        /// <summary>
        /// Gets or sets a value indicating whether the settings menu is enabled.
        /// </summary>
        public bool SettingsMenuIsEnabled
        {
            get => settingsMenuIsEnabled;
            set
            {
                _ = this.RaiseAndSetIfChanged(ref settingsMenuIsEnabled, value);

                // This branch runs even when the value did not change, so assigning false while
                // the field is already false, as happens at start-up with an inactive license,
                // still moves to the License section. When no section contains License,
                // FirstOrDefault gives null and the next read of SelectedSection substitutes the
                // first section.
                if (!value)
                {
                    SelectedSection = Sections.FirstOrDefault(s => s.SectionType.Contains(ESettingsParameters.License));
                }
            }
        }

        /// <summary>
        /// Gets all the installation settings sections.
        /// </summary>
        public IReadOnlyList<SettingsSectionModel<IList<ESettingsParameters>, IKeyValue>> Sections => sections;

        /// <summary>
        /// Gets or sets the currently selected installation settings section.
        /// </summary>
        public SettingsSectionModel<IList<ESettingsParameters>, IKeyValue> SelectedSection
        {
            get
            {
                if (selectedSection == null)
                {
                    // A null selection, whether from the initial state or from a FirstOrDefault
                    // with no match, is replaced by the first section on read. Raising
                    // PropertyChanged here makes the handler navigate to that section. An empty
                    // Sections list would throw at this index.
                    selectedSection = Sections[0];
                    this.RaisePropertyChanged();
                }

                return selectedSection;
            }
            set => _ = this.RaiseAndSetIfChanged(ref selectedSection, value);
        }

        /// <summary>
        /// Gets or sets the content of the currently selected installation settings section.
        /// </summary>
        public Control SettingsContent
        {
            get => settingsContent;
            set => _ = this.RaiseAndSetIfChanged(ref settingsContent, value);
        }

        /// <summary>
        /// Gets a status message.
        /// </summary>
        public string Status => status;


        #region Methods

        /// <summary>
        /// Method used to initialize the installation settings sections.
        /// </summary>
        /// <returns>Returns a list of installation settings sections.</returns>
        protected abstract List<SettingsSectionModel<IList<ESettingsParameters>, IKeyValue>> InitSections();

        /// <inheritdoc/>
        protected override void CloseView()
        {
            settingsService.LicenseDataChanged -= LicenseDataChanged;
            translationService.LanguageChanged -= LanguageChanged;
            eventsAggregator.RemoveCallBack<SettingsParameterChangedEventArgs>(ActivateSettingsSection);
            eventsAggregator.RemoveCallBack<DeviceConnectionEventArgs>(DeviceConnectionStatus);
            PropertyChanging -= SettingsViewModel_PropertyChanging;
            PropertyChanged -= SettingsViewModel_PropertyChanged;

            foreach (SettingsSectionModel<IList<ESettingsParameters>, IKeyValue> section in Sections)
            {
                if (section.Section.Value == null)
                {
                    continue;
                }

                // Value holds a view model's full type name, the same string that is compared with
                // the DataContext type below and passed to NavigateTo.
                if (section.Section.Value is not string viewModelTypeFullName)
                {
                    continue;
                }

                // The content on screen is reused when its DataContext has the section's type.
                // Every other section's control comes from NavigateTo, so each section's view
                // model is reached for disposal, not only the one shown.
                Control sectionContent = SettingsContent != null && SettingsContent.DataContext != null && SettingsContent.DataContext.GetType().FullName == viewModelTypeFullName ?
                                      SettingsContent : navigationService.NavigateTo(viewModelTypeFullName);

                if (sectionContent.DataContext != null)
                {
                    if (sectionContent.DataContext is IDisposable disposableDataContext)
                    {
                        // After disposal the control is handed back to the navigation cache.
                        disposableDataContext.Dispose();
                        navigationService.AddToCache(sectionContent);
                    }

                    if (sectionContent.DataContext is IStatus statusViewModel)
                    {
                        statusViewModel.StatusChanged -= SelectedSection_StatusChanged;
                    }
                }
            }

            base.CloseView();
        }

        private void LicenseDataChanged()
        {
            SettingsMenuIsEnabled = settingsService.IsActiveLicense;
        }

        private void LanguageChanged()
        {
            // Rebuilds both parts of the title, the localized settings word and the section's
            // localized Key, so a language switch updates them the same way a section change does.
            if (SelectedSection != null && SelectedSection.Section.Value != null && SelectedSection.Section.Key != null)
            {
                Title = $"{translationService.LocalizeInterface("strSettings")} | " +
                        $"{translationService.LocalizeInterface(SelectedSection.Section.Key)}";
            }
        }

        private void SettingsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SelectedSection))
            {
                if (SelectedSection != null && SelectedSection.Section.Value != null && SelectedSection.Section.Key != null)
                {
                    // Assigning SettingsContent first triggers the PropertyChanging handler, which
                    // caches the old control and detaches its status handler before the new
                    // control replaces it.
                    SettingsContent = navigationService.NavigateTo((SelectedSection.Section.Value as string)!);
                    Title = $"{translationService.LocalizeInterface("strSettings")} | " +
                                $"{translationService.LocalizeInterface(SelectedSection.Section.Key)}";

                    if (SettingsContent != null && SettingsContent.DataContext != null)
                    {
                        // Both steps need the new content to have a DataContext.
                        SubscribeToStatusChangedEvent();
                        PrepareViewModel();
                    }
                }
            }

        }

        private void SelectedSection_StatusChanged(string updatedStatus) => UpdateStatus(updatedStatus);

        private void DeviceConnectionStatus(DeviceConnectionEventArgs connectionEventArgs)
        {
            string message = connectionEventArgs.IsConnected ?
                             translationService.LocalizeInterface("msgSuccessfulConnection") : connectionEventArgs.Description;

            // The device name becomes a translation key by prefixing str, so a device X looks up
            // strX. A failed connection shows the event's Description instead of the success text.
            UpdateStatus($"{translationService.LocalizeInterface("str" + connectionEventArgs.Device)}: " +
                         $"{message}");

            connectionEventArgs.Handled = true;
        }

        private void SettingsViewModel_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName == nameof(SettingsContent))
            {
                if (SettingsContent != null && SelectedSection != null && SelectedSection.Section.Value != null)
                {
                    // Runs before SettingsContent changes, so the outgoing control is cached and
                    // stops reporting status while it is still the current value.
                    navigationService.AddToCache(SettingsContent);
                    if (SettingsContent.DataContext != null)
                    {
                        if (SettingsContent.DataContext is IStatus statusViewModel)
                        {
                            statusViewModel.StatusChanged -= SelectedSection_StatusChanged;
                        }
                    }
                }
            }
        }

        private void ActivateSettingsSection(SettingsParameterChangedEventArgs settingsParameterChangedEventArgs)
        {
            // Device-related parameters also record the parameter so PrepareViewModel can expand
            // its subsection once the section loads. The flag is set before SelectedSection
            // because that assignment navigates at once through the PropertyChanged handler. The
            // other listed parameters only switch the section, and parameters not listed are
            // ignored.
            switch (settingsParameterChangedEventArgs.Parameter)
            {
                case ESettingsParameters.FiscalDevice:
                case ESettingsParameters.POSTerminal:
                case ESettingsParameters.Scales:
                case ESettingsParameters.Scanner:
                case ESettingsParameters.AxisCloud:
                    isRemoteActivation = true;
                    settingsParameter = settingsParameterChangedEventArgs.Parameter;
                    SelectedSection = Sections.FirstOrDefault(s => s.SectionType.Contains(settingsParameterChangedEventArgs.Parameter));
                    break;

                case ESettingsParameters.BackUpOption:
                case ESettingsParameters.License:
                case ESettingsParameters.AppLanguage:
                    SelectedSection = Sections.FirstOrDefault(s => s.SectionType.Contains(settingsParameterChangedEventArgs.Parameter));
                    break;
            }
        }

        private void SubscribeToStatusChangedEvent()
        {
            if (SettingsContent != null)
            {
                if (SettingsContent.DataContext is IStatus statusViewModel)
                {
                    // A non-empty current status is copied into the log as soon as the section
                    // opens.
                    if (!string.IsNullOrEmpty(statusViewModel.Status))
                    {
                        UpdateStatus(statusViewModel.Status);
                    }

                    // Removing the handler before adding it keeps a single subscription of this
                    // handler when a cached view model is shown again.
                    statusViewModel.StatusChanged -= SelectedSection_StatusChanged;
                    statusViewModel.StatusChanged += SelectedSection_StatusChanged;

                    return;
                }
            }

            // Content without IStatus clears the log, while content with it keeps the existing
            // entries.
            ClearStatus();
        }

        private void PrepareViewModel()
        {
            if (SettingsContent != null)
            {
                if (SettingsContent.DataContext is AbstractDeviceSettingsViewModel deviceSettingsViewModel)
                {
                    // The flag is cleared after one use, so later visits to the section do not
                    // expand it again.
                    if (isRemoteActivation)
                    {
                        deviceSettingsViewModel.ExpandSection(settingsParameter);
                        isRemoteActivation = false;
                    }
                }
            }
        }

        /// <summary>
        /// Updates the status message.
        /// </summary>
        /// <param name="newStatus">Contains the new status message.</param>
        private void UpdateStatus(string newStatus)
        {
            // Each entry is a timestamp line, the message and a blank line, placed before the
            // older text. With entries A and then B, the log reads B's timestamp, B, a blank line,
            // A's timestamp, A and a blank line.
            status = $"{DateTime.Now.ToLocalTime()}\n" +
                     $"{newStatus}\n\n" +
                     $"{status}";
            // Status has no setter, so the change has to be announced by hand.
            this.RaisePropertyChanged("Status");
        }

        /// <summary>
        /// Clears the status message.
        /// </summary>
        private void ClearStatus()
        {
            status = string.Empty;
            this.RaisePropertyChanged("Status");
        }

        #endregion
    }
}
