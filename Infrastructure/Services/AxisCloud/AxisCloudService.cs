/*
 * Serves the phone application. Start reads the settings and, when the server is enabled, creates
 * an integration listener on the configured port with this object as its handler; Stop shuts that
 * listener down. The integration methods return their answers synchronously, so each one reaches
 * the repositories through Run, which blocks until the asynchronous call ends, and maps the
 * results to the transfer models. WriteSaleAsync records each written sale in the exchange table
 * under its transaction number, and CheckTransactionNumber looks sales up there. Status changes
 * update isConnected and statusDescription and are passed on through ConnectionStateChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BuildingBlocks.Enums;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.AxisCloud;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using Infrastructure.Services.Exchange;
using Telbebex.CommonLibrary.Enums;
using Telbebex.ExchangeDataService.Enums;
using Telbebex.IntegrationService;
using Telbebex.IntegrationService.Enums.AxisCloud;
using Telbebex.IntegrationService.Interfaces;
using Telbebex.IntegrationService.Models.AxisCloud;

namespace Infrastructure.Services.AxisCloud
{
    /// <summary>
    /// The server the phone application talks to on the local network. It answers the application's
    /// questions (company, user, partners, objects, items, payment types, last sale number) from the
    /// database and writes the sales the application sends; a sale sent twice is written once (the
    /// exchange repository keeps the hash of each one received). The server listens on the port of
    /// the settings and only while the settings say it is used.
    /// </summary>
    public class AxisCloudService : IAxisCloudService, IAxisCloudIntegration
    {
        #region Variables

        /// <summary>
        /// Port the server listens on when the settings give none.
        /// </summary>
        public const int DefaultPort = 8734;

        private readonly ISettingsService settingsService;
        private readonly ILoggerService loggerService;
        private readonly IItemRepository itemRepository;
        private readonly IItemsGroupRepository itemsGroupRepository;
        private readonly IPartnerRepository partnerRepository;
        private readonly IPartnersGroupRepository partnersGroupRepository;
        private readonly IOperationHeaderRepository operationHeaderRepository;
        private readonly IPaymentTypesRepository paymentTypesRepository;
        private readonly IExchangeRepository exchangeRepository;
        private readonly ITranslationService translationService;
        private readonly IModelsService modelsService;

        /// <summary>
        /// Not null only between Start creating a listener and Stop; Stop uses null to know there
        /// is nothing to stop.
        /// </summary>
        private AxisCloudIntegrationService listener;
        /// <summary>
        /// isConnected and statusDescription are written only by OnServiceStatusChanged.
        /// </summary>
        private bool isConnected;
        private string statusDescription;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisCloudService"/> class; the server does
        /// not listen until <see cref="Start"/>.
        /// </summary>
        public AxisCloudService(ISettingsService settingsService, ILoggerService loggerService, IItemRepository itemRepository,
            IItemsGroupRepository itemsGroupRepository, IPartnerRepository partnerRepository, IPartnersGroupRepository partnersGroupRepository,
            IOperationHeaderRepository operationHeaderRepository, IPaymentTypesRepository paymentTypesRepository,
            IExchangeRepository exchangeRepository, ITranslationService translationService, IModelsService modelsService)
        {
            this.settingsService = settingsService;
            this.loggerService = loggerService;
            this.itemRepository = itemRepository;
            this.itemsGroupRepository = itemsGroupRepository;
            this.partnerRepository = partnerRepository;
            this.partnersGroupRepository = partnersGroupRepository;
            this.operationHeaderRepository = operationHeaderRepository;
            this.paymentTypesRepository = paymentTypesRepository;
            this.exchangeRepository = exchangeRepository;
            this.translationService = translationService;
            this.modelsService = modelsService;
            // The status starts as stopped, matching the null listener until Start.
            statusDescription = Localize("strAxisCloudIsStopped");
        }

        #endregion

        #region IAxisCloudService

        /// <inheritdoc/>
        public event Action<bool> ConnectionStateChanged;

        /// <inheritdoc/>
        public bool IsConnected => isConnected;

        /// <inheritdoc/>
        public string StatusDescription => statusDescription;

        /// <summary>
        /// Port the server listens on (from the settings).
        /// </summary>
        public int Port => int.TryParse(Setting(ESettingKeys.AxisCloudPort), out int port) && port > 0 && port < 65536 ? port : DefaultPort;

        /// <inheritdoc/>
        public void Start()
        {
            // Stopping first makes Start a restart, and when the settings turn the server off the
            // old listener is still shut down before returning.
            Stop();
            // A missing settings store, an absent IsUsed key, a null element or a false value each
            // leave the server stopped.
            if (settingsService?.AppSettings is null || !settingsService.AppSettings.TryGetValue(ESettingKeys.AxisCloudIsUsed, out ISettingsElement isUsed)
                || isUsed is null || !isUsed.ParseTo<bool>())
            {
                return;
            }

            // The listener's constructor takes the handler by ref, so it is put in a local first.
            // The listener is started without awaiting and reports its status through
            // OnServiceStatusChanged.
            IAxisCloudIntegration integration = this;
            // Port falls back to DefaultPort when the stored value isn't a whole number from 1 to
            // 65535; for example both "70000" and "abc" give 8734.
            listener = new AxisCloudIntegrationService(ref integration, Port);
            listener.StartListenerAsync(OnServiceStatusChanged);
        }

        /// <inheritdoc/>
        public void Stop()
        {
            if (listener is null)
            {
                return;
            }

            // The stop is reported here through OnServiceStatusChanged, which clears IsConnected
            // and raises ConnectionStateChanged.
            listener.StopListener();
            listener = null;
            OnServiceStatusChanged(EServiceStatus.Stop);
        }

        #endregion

        #region IAxisCloudIntegration

        /// <summary>
        /// The one user of the server: the login of the settings.
        /// </summary>
        public CurrentUserModel GetCurrentUserData() => new CurrentUserModel { CurrentUser = CreateUser() };

        /// <summary>
        /// The company of the settings.
        /// </summary>
        public CompanyModel GetCompanyData()
        {
            // The company id is fixed at 1. Each field takes the first non-empty of its keys; for
            // example Name uses Company_Name and falls back to COMPANY_NAME when that is empty.
            var company = new CompanyModel();
            company.Company.Id = 1;
            company.Company.Name = Setting(ESettingKeys.Company_Name, ESettingKeys.COMPANY_NAME);
            company.Company.City = Setting(ESettingKeys.Company_City, ESettingKeys.COMPANY_CITY);
            company.Company.Address = Setting(ESettingKeys.Company_Address, ESettingKeys.COMPANY_ADDRESS);
            company.Company.ContactPerson = Setting(ESettingKeys.Company_ResponsiblePerson, ESettingKeys.COMPANY_PRINCIPAL);
            company.Company.TaxNumber = Setting(ESettingKeys.Company_RegistrationNumber, ESettingKeys.COMPANY_TAXNUMBER);
            company.Company.VATNumber = Setting(ESettingKeys.Company_VATNumber, ESettingKeys.COMPANY_VATNUMBER);
            company.Company.Phone = Setting(ESettingKeys.Company_Phone, ESettingKeys.COMPANY_PHONE);
            company.Company.E_Mail = Setting(ESettingKeys.COMPANY_EMAIL);
            // Any non-empty VAT number marks the company as VAT registered.
            company.Company.IsVatRegistred = !string.IsNullOrEmpty(company.Company.VATNumber);
            // The currency keeps the model's own default when the country or its currency is
            // unknown.
            company.Company.CurrencyCode = settingsService.Country?.Currency?.Name ?? company.Company.CurrencyCode;
            return company;
        }

        /// <summary>
        /// The partners of the database with their group's discount.
        /// </summary>
        public PartnersModel GetPartnersData()
        {
            var model = new PartnersModel();
            // A null list from the repository becomes an empty one, so the answer holds no
            // partners instead of failing. The other list requests below use the same guard.
            foreach (IBasePartner partner in Run(() => partnerRepository.GetPartnersAsync()) ?? new List<IBasePartner>())
            {
                // The tax number is sent as the partner code and the group discount as a float, 0
                // without a group. Null names and cards become empty strings.
                model.Partners.Add(new PartnerFields
                {
                    Id = partner.Id,
                    Name = partner.Name ?? string.Empty,
                    Code = partner.TaxNumber ?? string.Empty,
                    CardNumber = partner.DiscountCard ?? string.Empty,
                    Discount = (float)(partner.Group?.Discount ?? 0)
                });
            }

            return model;
        }

        /// <summary>
        /// The partners groups of the database.
        /// </summary>
        public PartnersGroupsModel GetPartnersGroupsData()
        {
            var model = new PartnersGroupsModel();
            foreach (IBaseGroup group in Run(() => partnersGroupRepository.GetGroupsAsync()) ?? new List<IBaseGroup>())
            {
                model.PartnersGroups.Add(new PartnerGroupFields { Id = group.Id, Name = group.Name, Path = group.Path });
            }

            return model;
        }

        /// <summary>
        /// The one object (shop) of the settings.
        /// </summary>
        public ObjectsModel GetObjectsData()
        {
            var model = new ObjectsModel();
            // There is one shop, id 1, named by the store name setting or, when that is empty, by
            // the company name keys.
            model.Objects.Add(new ObjectFields
            {
                Id = 1,
                Name = Setting(ESettingKeys.Company_StoreName, ESettingKeys.Company_Name, ESettingKeys.COMPANY_NAME),
                Address = Setting(ESettingKeys.Company_Address, ESettingKeys.COMPANY_ADDRESS)
            });
            return model;
        }

        /// <summary>
        /// The items of the database; the price is the item's last price with VAT, the codes are the
        /// barcode (primary) and the additional codes.
        /// </summary>
        public ProductsModel GetProductsData()
        {
            var model = new ProductsModel();
            foreach (IBaseItem item in Run(() => itemRepository.GetItemsAsync()) ?? new List<IBaseItem>())
            {
                // One price per item fills the purchase, wholesale and retail prices alike, and it
                // is flagged as including VAT.
                double price = (double)operationHeaderRepository.GetItemPrice(item.Id);
                var product = new ProductFields
                {
                    Id = item.Id,
                    Name = item.Name ?? string.Empty,
                    VatGroupId = item.VATGroup?.Id ?? 0,
                    VATValue = (double)(item.VATGroup?.Value ?? 0m),
                    PriceWithVAT = true,
                    PriceIn = price,
                    WholeSalePrice = price,
                    RetailPrice = price,
                    GroupId = item.Group?.Id ?? 0,
                    GroupPath = item.Group?.Path ?? string.Empty
                };
                // The barcode becomes the primary code with ratio 1 only when present; an item
                // without one sends just its additional codes, or none.
                if (!string.IsNullOrEmpty(item.Barcode))
                {
                    product.Codes.Add(new CodeFields { Code = item.Barcode, IsPrimary = true, Ratio = 1, MeasureName = item.Measure ?? string.Empty });
                }

                foreach (IBaseItemCode code in item.Codes ?? Enumerable.Empty<IBaseItemCode>())
                {
                    // Additional codes are never primary and carry the code's multiplier as their
                    // ratio.
                    product.Codes.Add(new CodeFields { Code = code.Code, IsPrimary = false, Ratio = code.Multiplier, MeasureName = code.Measure ?? string.Empty });
                }

                model.Products.Add(product);
            }

            return model;
        }

        /// <summary>
        /// The items groups of the database.
        /// </summary>
        public ProductsGroupsModel GetProductsGroupsData()
        {
            var model = new ProductsGroupsModel();
            foreach (IBaseGroup group in Run(() => itemsGroupRepository.GetGroupsAsync()) ?? new List<IBaseGroup>())
            {
                model.ProductsGroups.Add(new ProductGroupFields { Id = group.Id, Name = group.Name, Path = group.Path });
            }

            return model;
        }

        /// <summary>
        /// The one user of the server.
        /// </summary>
        public UsersModel GetUsersData()
        {
            var model = new UsersModel();
            // The list holds only the user that GetCurrentUserData also returns.
            model.Users.Add(CreateUser());
            return model;
        }

        /// <summary>
        /// The payment types of the database.
        /// </summary>
        public PaymentButtonsModel GetPaymentTypesData()
        {
            var model = new PaymentButtonsModel();
            foreach (IBasePaymentType paymentType in Run(() => paymentTypesRepository.GetPaymentTypesAsync()) ?? new List<IBasePaymentType>())
            {
                model.PaymentTypes.Add(new PaymentTypeFields { Id = paymentType.Id, PaymentName = paymentType.Name, PaymentMethod = paymentType.PaymentType });
            }

            return model;
        }

        /// <summary>
        /// The highest receipt number of the sales printed on the fiscal device (0 when none).
        /// </summary>
        public long GetLastSaleNumber(string fiscalDeviceSerialNumber)
        {
            // A null serial matches sales stored with no serial. The operations are read with the
            // widest date range and 0 account bounds and filtered here. With no matching sale,
            // DefaultIfEmpty makes Max return 0 instead of throwing.
            string serial = fiscalDeviceSerialNumber ?? string.Empty;
            return (Run(() => operationHeaderRepository.GetOperationsAsync(DateTime.MinValue, DateTime.MaxValue, 0, 0)) ?? new List<IBaseOperationHeader>())
                .Where(o => o.OperType == EOperTypes.Sale && (o.FiscalDeviceSerialNumber ?? string.Empty) == serial)
                .Select(o => o.ReceiptNumber).DefaultIfEmpty(0).Max();
        }

        /// <summary>
        /// True for the login and password of the settings; nobody passes while no login is set.
        /// </summary>
        public bool CheckUserData(string login, string password)
        {
            // Both comparisons are ordinal and case-sensitive. A null password counts as empty, so
            // it matches an empty stored password, while an empty stored login rejects everyone.
            string storedLogin = Setting(ESettingKeys.AxisCloudLogin);
            return !string.IsNullOrEmpty(storedLogin) && string.Equals(login, storedLogin, StringComparison.Ordinal)
                && string.Equals(password ?? string.Empty, Setting(ESettingKeys.AxisCloudPassword), StringComparison.Ordinal);
        }

        /// <summary>
        /// True when the sale with this hash was already written; gives its record id and number.
        /// </summary>
        public bool CheckTransactionNumber(string transactionNumber, out long recordId, out long acctNumber)
        {
            recordId = 0;
            acctNumber = 0;
            // Searches the phone-import exchange records for an AppKey equal to the transaction
            // number that WriteSaleAsync stored; the first match wins.
            IBaseExchange received = (Run(() => exchangeRepository.GetExchangesAsync((int)EExchanges.ImportFromAxisCloud, DateTime.MinValue, DateTime.MaxValue, 0, 0))
                ?? new List<IBaseExchange>()).FirstOrDefault(e => e.AppKey == transactionNumber);
            if (received is null)
            {
                return false;
            }

            // The exchange record holds the sale's number in AcctFrom, so the operation is found
            // by querying that single number. If no operation comes back, recordId stays 0 but
            // true is still returned.
            long acct = received.AcctFrom;
            acctNumber = acct;
            recordId = Run(() => operationHeaderRepository.GetOperationsAsync(DateTime.MinValue, DateTime.MaxValue, acct, acct))?.FirstOrDefault()?.Id ?? 0;
            return true;
        }

        /// <summary>
        /// Writes the operation sent by the phone application as a sale with the next number and
        /// records its hash; false when it has no lines or names an item the database doesn't hold.
        /// </summary>
        public bool WriteOperationToDataBase(OperationModel operationData, string transactionNumber, out long recordId, out long acctNumber)
        {
            recordId = 0;
            acctNumber = 0;
            OperationFields operation = operationData?.Operation;
            // A missing operation or an empty line list is refused before anything is read or
            // written.
            if (operation is null || operation.Items is null || operation.Items.Count == 0)
            {
                return false;
            }

            try
            {
                (int id, long acct) = Run(() => WriteSaleAsync(operation, transactionNumber));
                // WriteSaleAsync returns (0, 0) for an unknown item, so a zero id means nothing
                // was written. A storage exception is logged and also gives false, with both
                // outputs left at 0.
                recordId = id;
                acctNumber = acct;
                return id > 0;
            }
            catch (Exception ex)
            {
                loggerService?.RegisterError(this, ex, nameof(WriteOperationToDataBase));
                return false;
            }
        }

        #endregion

        #region Private methods

        private async Task<(int, long)> WriteSaleAsync(OperationFields operation, string transactionNumber)
        {
            // A default opening date is replaced by the current time, so a sale sent without a
            // date is dated when it arrives.
            DateTime date = (DateTime)operation.DateOpened == default ? DateTime.Now : (DateTime)operation.DateOpened;
            // The first payment's id wins over the operation's payment type id. An id that isn't a
            // defined EPaymentTypes member, or is 0 or below, becomes Cash; for example 0 gives
            // Cash.
            int paymentId = operation.Payments?.FirstOrDefault()?.PaymentId ?? operation.PaymentTypeId;
            var sale = new OperationRecord
            {
                OperType = EOperTypes.Sale,
                Date = date,
                PaymentType = Enum.IsDefined(typeof(EPaymentTypes), paymentId) && paymentId > 0 ? (EPaymentTypes)paymentId : EPaymentTypes.Cash,
                USN = operation.USN ?? string.Empty,
                ReceiptNumber = operation.ECReceipt?.ReceiptID ?? 0,
                FiscalMemoryNumber = operation.ECReceipt?.FMID ?? string.Empty,
                FiscalDeviceSerialNumber = string.IsNullOrEmpty(operation.FiscalDeviceSN) ? operation.ECReceipt?.ECRID ?? string.Empty : operation.FiscalDeviceSN,
                Note = string.Empty
            };
            // The partner is looked up only when an id above 0 is given, and only among active
            // partners; an id of 0 leaves the sale without one.
            if (operation.PartnerId > 0)
            {
                sale.Partner = await partnerRepository.GetPartnerByIdAsync(operation.PartnerId, new List<ENomenclatureStatuses> { ENomenclatureStatuses.Active });
            }

            foreach (OperationGoodsFields line in operation.Items)
            {
                // The first line whose item is not found aborts the whole sale before anything is
                // stored, so no sale is written with some of its lines dropped.
                IBaseItem item = await itemRepository.GetItemByIdAsync(line.ProductId);
                if (item is null)
                {
                    loggerService?.RegisterError(this, $"{Localize("msgItemIsNotFound")}: {line.ProductId} {line.ProductName}", nameof(WriteOperationToDataBase));
                    return (0, 0);
                }

                // Every line is added with the positive sign, and the discount is converted to
                // decimal.
                sale.AddLine(item, line.Qtty, line.Price, (decimal)line.Discount, EOperationSigns.PositiveOperationSign, line.Note);
            }

            // The number is taken just before adding the operation, and the exchange record is
            // written after it, so CheckTransactionNumber finds the sale only once both are
            // stored.
            sale.Acct = await operationHeaderRepository.GetNextAcctAsync();
            int id = await operationHeaderRepository.AddOperationAsync(sale);
            await exchangeRepository.AddExchangeAsync(new ExchangeRecord
            {
                ExchangeType = (int)EExchanges.ImportFromAxisCloud,
                DateFrom = date,
                DateTo = date,
                AcctFrom = sale.Acct,
                AcctTo = sale.Acct,
                AppName = EExchanges.ImportFromAxisCloud.ToString(),
                AppKey = transactionNumber ?? string.Empty
            });
            return (id, sale.Acct);
        }

        /// <summary>
        /// The user's id, code and group are fixed; only the name comes from the login setting.
        /// </summary>
        private UserFields CreateUser() => new UserFields { Id = 1, Name = Setting(ESettingKeys.AxisCloudLogin), Code = "1", GroupId = 1 };

        /// <summary>
        /// Called by the listener and by Stop. An error that isn't null is logged before the state
        /// changes.
        /// </summary>
        private void OnServiceStatusChanged(EServiceStatus status, Exception error = null)
        {
            if (error is not null)
            {
                loggerService?.RegisterError(this, error, nameof(OnServiceStatusChanged));
            }

            // Only Run counts as connected. Error puts the exception message after the localized
            // prefix, and any other status reads as stopped.
            isConnected = status == EServiceStatus.Run;
            statusDescription = status switch
            {
                EServiceStatus.Run => Localize("strAxisCloudIsRunning"),
                EServiceStatus.Error => $"{Localize("strAxisCloudError")}: {error?.Message}",
                _ => Localize("strAxisCloudIsStopped")
            };
            // Raised after both fields are set, so handlers that read IsConnected or
            // StatusDescription see the new values.
            ConnectionStateChanged?.Invoke(isConnected);
        }

        /// <summary>
        /// The first of the settings that is not empty (empty when none is).
        /// </summary>
        private string Setting(params ESettingKeys[] keys)
        {
            // Keys are tried in the order given; for example Setting(Company_StoreName,
            // Company_Name) returns the company name when the store name is empty.
            foreach (ESettingKeys key in keys)
            {
                if (settingsService?.AppSettings is not null && settingsService.AppSettings.TryGetValue(key, out ISettingsElement element)
                    && !string.IsNullOrEmpty(element?.Value))
                {
                    return element.Value;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// A missing translator or a null translation falls back to the key itself.
        /// </summary>
        private string Localize(string key) => translationService?.LocalizeInterface(key) ?? key;

        /// <summary>
        /// Runs a storage call to its end; the server's callbacks are synchronous.
        /// </summary>
        private static T Run<T>(Func<Task<T>> action) => Task.Run(action).GetAwaiter().GetResult();

        #endregion
    }
}
