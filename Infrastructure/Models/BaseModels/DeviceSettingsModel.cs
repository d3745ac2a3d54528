/*
 * Holds one device's connection settings for a settings page and validates them property by
 * property. Each setter raises PropertyChanged through ReactiveUI, and the constructor's handler
 * passes that property name to Validate. A rule registered with RegisterValidationData is
 * therefore checked again whenever its property changes. Validate keeps at most one message per
 * property, and ErrorsChanged tells bindings to call GetErrors again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ReactiveUI;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using Infrastructure.Extensions;

namespace Infrastructure.Models.BaseModels
{
    /// <summary>
    /// Connection settings of a device as edited on a settings page: manufacturer, model, protocol
    /// and the serial or network parameters. Validation rules registered per property are checked
    /// whenever that property changes and reported through <see cref="INotifyDataErrorInfo"/>.
    /// </summary>
    public class DeviceSettingsModel : ReactiveObject, IDeviceExtendedSettings, IDeviceSettings, INotifyDataErrorInfo
    {
        #region Private fields
        private readonly ITranslationService translationService;
        /// <summary>
        /// For each property name: the rule that says whether the current value is invalid, and the
        /// translation key of its message.
        /// </summary>
        private readonly Dictionary<string, (Func<bool> isInvalid, string messageKey)> validationData = new();
        /// <summary>
        /// Holds at most one localized message per property; its count decides HasErrors.
        /// </summary>
        private readonly Dictionary<string, string> errors = new();
        private bool isUsed;
        private IKeyValue manufacturer;
        private IKeyValue model;
        private IKeyValue protocol;
        private string serialPort;
        private int baudRate;
        private string iPAddress;
        private int iPPort;
        private string login;
        private string password;
        private int operatorCode;
        #endregion

        public DeviceSettingsModel(ITranslationService translationService)
        {
            this.translationService = translationService;
            serialPort = string.Empty;
            iPAddress = string.Empty;
            // Every change notification reaches Validate, including the extra ones raised for the
            // derived flags; names with no registered rule return at once.
            PropertyChanged += (_, e) => Validate(e.PropertyName);
        }

        #region Properties
        /// <summary>True when the device is used at all.</summary>
        public bool IsUsed { get => isUsed; set => this.RaiseAndSetIfChanged(ref isUsed, value); }

        public IKeyValue Manufacturer
        {
            get => manufacturer;
            set
            {
                this.RaiseAndSetIfChanged(ref manufacturer, value);
                // IsManufacturerSelected is computed from Manufacturer, so it is raised by hand,
                // even when the value did not change.
                this.RaisePropertyChanged(nameof(IsManufacturerSelected));
            }
        }

        public IKeyValue Model
        {
            get => model;
            set
            {
                this.RaiseAndSetIfChanged(ref model, value);
                this.RaisePropertyChanged(nameof(IsModelSelected));
            }
        }

        public IKeyValue Protocol
        {
            get => protocol;
            set
            {
                this.RaiseAndSetIfChanged(ref protocol, value);
                this.RaisePropertyChanged(nameof(IsProtocolSet));
                // Both flags are computed from Protocol, so both are raised after it.
                this.RaisePropertyChanged(nameof(IsSerialProtocol));
            }
        }

        public string SerialPort { get => serialPort; set => this.RaiseAndSetIfChanged(ref serialPort, value); }

        public int BaudRate { get => baudRate; set => this.RaiseAndSetIfChanged(ref baudRate, value); }

        public string IPAddress { get => iPAddress; set => this.RaiseAndSetIfChanged(ref iPAddress, value); }

        public int IPPort { get => iPPort; set => this.RaiseAndSetIfChanged(ref iPPort, value); }

        public string Login { get => login; set => this.RaiseAndSetIfChanged(ref login, value); }

        public string Password { get => password; set => this.RaiseAndSetIfChanged(ref password, value); }

        public int OperatorCode { get => operatorCode; set => this.RaiseAndSetIfChanged(ref operatorCode, value); }

        /// <summary>
        /// An item with a null Value counts as not selected, the same as no item.
        /// </summary>
        public bool IsManufacturerSelected => Manufacturer?.Value is not null;

        public bool IsModelSelected => Model?.Value is not null;

        public bool IsProtocolSet => Protocol?.Value is not null;

        /// <summary>True when the chosen protocol is a serial (COM port) connection.</summary>
        public bool IsSerialProtocol => Protocol.IsSerialProtocol();

        public bool HasErrors => errors.Count > 0;
        #endregion

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        #region Public methods
        /// <summary>
        /// Registers a rule for <paramref name="propertyName"/>: while <paramref name="isInvalid"/>
        /// returns true the property carries the message of <paramref name="messageKey"/>.
        /// </summary>
        public void RegisterValidationData<TOwner, TValue>(string propertyName, Func<bool> isInvalid, string messageKey)
        {
            // Assigning through the indexer lets a second registration for the same property
            // replace the first rather than throw.
            validationData[propertyName] = (isInvalid, messageKey);
            // The rule is checked at once, so a value that is already invalid shows its message
            // without waiting for a change.
            Validate(propertyName);
        }

        public IEnumerable GetErrors(string propertyName)
        {
            // A null name, which asks for whole-object errors, gives an empty sequence, as does a
            // property with no error; otherwise the one stored message is returned.
            return propertyName is not null && errors.TryGetValue(propertyName, out string error) ? new[] { error } : Enumerable.Empty<string>();
        }
        #endregion

        private void Validate(string propertyName)
        {
            if (propertyName is null || !validationData.TryGetValue(propertyName, out var rule))
                return;

            // The old message is removed first, so a rule that now passes clears it; hadError
            // records whether there was one.
            bool hadError = errors.Remove(propertyName);
            // The message is the localized text, or the key itself when there is no translation
            // service or it returns null.
            if (rule.isInvalid())
                errors[propertyName] = translationService?.LocalizeInterface(rule.messageKey) ?? rule.messageKey;

            // Raised when an error existed before or exists now: valid to invalid, invalid to
            // valid, and invalid to invalid are all reported, while valid to valid raises nothing.
            if (hadError || errors.ContainsKey(propertyName))
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }
    }
}
