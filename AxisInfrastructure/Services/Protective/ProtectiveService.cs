using System;
using System.Globalization;
using System.Net;
using System.Threading.Tasks;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.Activation;
using BuildingBlocks.Services.Crypto;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Network;
using BuildingBlocks.Services.Protective;
using BuildingBlocks.Services.Settings;

namespace AxisInfrastructure.Services.Protective
{
    /// <summary>
    /// The licence guard: the licence is active while the expiration date the settings keep is not
    /// past. That date changes only when the activation server confirms a licence (its status at
    /// start, or an activation with a key); nothing else sets it.
    /// </summary>
    public class ProtectiveService : IProtectiveService
    {
        private readonly ISettingsService settingsService;
        private readonly INetworkService networkService;
        private readonly IActivationService activationService;
        private readonly IEventsAggregator eventsAggregator;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProtectiveService"/> class.
        /// </summary>
        public ProtectiveService(ISettingsService settingsService, INetworkService networkService, ICryptoService cryptoService,
            IActivationService activationService, IEventsAggregator eventsAggregator)
        {
            this.settingsService = settingsService;
            this.networkService = networkService;
            this.activationService = activationService;
            this.eventsAggregator = eventsAggregator;
            ProtectiveModel.InitCryptoService(cryptoService);
            settingsService.LicenseDataChanged += () => LicenseStateChanged?.Invoke();
        }

        /// <inheritdoc/>
        public event Action LicenseStateChanged;

        /// <inheritdoc/>
        public bool IsActiveLicense => settingsService.IsActiveLicense;

        /// <inheritdoc/>
        public DateTime ExpirationDate => settingsService.ExpirationDate;

        /// <inheritdoc/>
        public async Task<bool> CheckLicenseAsync()
        {
            try
            {
                if (await networkService.CheckConnectionAsync())
                {
                    Accept(await activationService.GetStatusAsync(SerialNumber));
                }
            }
            catch (Exception)
            {
                // Without an answer the stored state stays as it is.
            }

            return IsActiveLicense;
        }

        private string SerialNumber => settingsService.AppSettings.TryGetValue(ESettingKeys.SerialNumber, out ISettingsElement element)
            ? element?.ParseTo<string>() ?? string.Empty : string.Empty;

        private void Accept(IActivationResponse response)
        {
            if (response is not null && response.StatusCode == HttpStatusCode.OK && response.ErrorType == EActivationErrors.NoError
                && DateTime.TryParse(response.ExpirationDate, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime expirationDate))
            {
                settingsService.ExpirationDate = expirationDate;
            }
        }
    }
}
