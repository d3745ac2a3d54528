/*
 * Static factories and helpers for nomenclature models: items, groups, partners, companies,
 * documents and order items for the configured domain type, plus discount validation and
 * translated item-type and measure lists. Only Axis10 is ever built; Axis11 and any other domain
 * value throw NotImplementedException in every factory. The public item factories switch on
 * configuration.DomainType and pass configuration.NomenclaturePriceMode to private overloads,
 * which switch on the domain a second time before building an ItemModel. The item-type list and
 * the culture are set once in the static constructor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

using AxisDomain.Enums;
using AxisDomain.Interfaces;
using AxisDomain.Operations.OperationElement;
using AxisInfrastructure.Enums;
using AxisInfrastructure.Interfaces;
using AxisInfrastructure.Models;
using AxisInfrastructure.Services.Configuration;
using AxisInfrastructure.Services.Nomenclatures;
using BuildingBlocks.Enums;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Infrastructure.Models.BaseModels;
using ItemModel = AxisInfrastructure.Models.ItemModel;
using PartnerModel = AxisInfrastructure.Models.PartnerModel;

using Telbebex.CommonLibrary.Enums;
using Telbebex.ExchangeDataService.Models;

namespace AxisInfrastructure.Helpers;

public static class NomenclatureHelper
{
    /// <summary>
    /// Pairs of key and EItemTypes value, built once and handed out as the same list instance by
    /// GetItemTypes.
    /// </summary>
    private static readonly List<IKeyValue> itemTypes;
    /// <summary>
    /// Read once in the static constructor, from the thread that first touches the class. Later
    /// changes to the current culture are not seen by discount parsing.
    /// </summary>
    private static readonly CultureInfo culture;

    static NomenclatureHelper()
    {
        // Entries stay in this order in the list callers receive, one per item type listed here.
        itemTypes = new()
        {
            new KeyValueModel
            {
                Key = "strItemType_Standard",
                Value = EItemTypes.Standard
            },
            new KeyValueModel
            {
                Key = "strItemType_Excise",
                Value = EItemTypes.Excise
            },
            new KeyValueModel
            {
                Key = "strItemType_Work",
                Value = EItemTypes.Work
            },
            new KeyValueModel
            {
                Key = "strItemType_Service",
                Value = EItemTypes.Service
            },
            new KeyValueModel
            {
                Key = "strItemType_LottaryTicket",
                Value = EItemTypes.LottaryTicket
            },
            new KeyValueModel
            {
                Key = "strItemType_Payment",
                Value = EItemTypes.Payment
            },
            new KeyValueModel
            {
                Key = "strItemType_Other",
                Value = EItemTypes.Other
            }
        };

        // Only the first character of this culture's NumberDecimalSeparator is used below.
        culture = CultureInfo.CurrentCulture;
    }

    /// <summary>
    /// Both ',' and '.' are replaced with the captured culture's decimal separator, then trailing
    /// separators are trimmed, so "7,5" and "7.5" both become 7.5 and "12." becomes 12 in any
    /// culture. A null string makes the ?. chain yield null and TryParse return false. Text with
    /// both a group and a decimal mark, such as "1.234,5", ends with two separators and fails to
    /// parse. The parsed value must also pass the range check below.
    /// </summary>
    public static bool IsDiscountValueValid(string discount)
    {
        return decimal.TryParse(discount?.ToString()?.Replace(
            ',',    culture.NumberFormat.NumberDecimalSeparator[0]).Replace(
            '.',    culture.NumberFormat.NumberDecimalSeparator[0]).TrimEnd(
                    culture.NumberFormat.NumberDecimalSeparator[0]),
            out decimal discountDecimal) && IsDiscountValueValid(discountDecimal);
    }

    /// <summary>
    /// The range is 0 up to but not including 100: 0 and 99.99 pass, while 100 and -0.01 fail.
    /// </summary>
    public static bool IsDiscountValueValid(decimal discount) => discount >= 0M && discount < 100M;

    /// <summary>
    /// Returns the shared static list itself, typed as read-only for callers.
    /// </summary>
    public static IReadOnlyList<IKeyValue> GetItemTypes() => itemTypes;

    /// <summary>
    /// Each call builds a new expanded root group with id 0, path "-2" and the caller's name.
    /// </summary>
    public static IAxisGroup GetTopLevelGroup(string groupName) => new
        GroupModel(new AxisDomain.Nomenclatures.AxisNomenclatureGroup(0, "-2", groupName))
    {
        IsExpanded = true
    };

    public static List<string> GetBaseMeasures(ITranslationService translation,
        string[]? measuresKey = null)
    {
        // With no keys given, the four default measure keys are used. The result holds one
        // localized string per key, in key order.
        measuresKey ??= new[] { "strMeasureItem", "strMeasureKilo", "strMeasureLiter", "strMeasureBox" };

        List<string> measures = new();

        foreach (string key in measuresKey)
        {
            measures.Add(translation.LocalizeInterface(key));
        }

        return measures;
    }

    public static IAxisOrderItem CreateDefaultOrderItem(
        IConfigurationService configuration,
        ISettingsService settingsService,
        EOperTypes operType,
        IValidationService validationService,
        INomenclatureHelper helper)
    {
        // Axis10 gets a blank order item around an empty standard product: id 0, empty texts, zero
        // prices, and an empty VAT group and group. It uses the price mode configured for this
        // operation type.
        return configuration.DomainType switch
        {
            EDomainTypes.Axis10 => new OrderItemModel(new ItemModel(
                new AxisDomain.Nomenclatures.AxisProduct(0, string.Empty, string.Empty, string.Empty, string.Empty, 0M,
                    new AxisDomain.Nomenclatures.AxisVATGroup(0, string.Empty, string.Empty, 0M),
                    new AxisDomain.Nomenclatures.AxisNomenclatureGroup(0, string.Empty, string.Empty, 0M),
                    EItemTypes.Standard),
                helper, configuration),
                operType, configuration.OperationsPriceMode[operType],
                settingsService, validationService,
                helper),
            EDomainTypes.Axis11 => throw new NotImplementedException(),
            _ => throw new NotImplementedException(),
        };
    }

    public static IAxisGroup CreateDefaultGroupInstance(EDomainTypes domainType)
    {
        switch (domainType)
        {
            // The default group comes from the parameterless AxisNomenclatureGroup constructor.
            case EDomainTypes.Axis10: return new GroupModel(
                    new AxisDomain.Nomenclatures.AxisNomenclatureGroup());
            case EDomainTypes.Axis11: throw new NotImplementedException();
            default: throw new NotImplementedException();
        }
    }

    public static IAxisGroup CreateGroupInstance(EDomainTypes domainType, uint id, string path, string name, decimal discount)
    {
        switch (domainType)
        {
            // The group is built straight from the given id, path, name and discount.
            case EDomainTypes.Axis10: return new GroupModel(
                    new AxisDomain.Nomenclatures.AxisNomenclatureGroup(id, path, name, discount));
            case EDomainTypes.Axis11: throw new NotImplementedException();
            default: throw new NotImplementedException();
        }
    }

    public static IAxisPartner CreatePartnerInstance(EDomainTypes domainType, IBasePartner basePartner)
    {
        return domainType switch
        {
            EDomainTypes.Axis10 => new PartnerModel(basePartner),
            EDomainTypes.Axis11 => throw new NotImplementedException(),
            _ => throw new NotImplementedException(),
        };
    }

    public static IAxisPartner CreateDefaultPartnerInstance(EDomainTypes domainType)
    {
        return domainType switch
        {
            EDomainTypes.Axis10 => new PartnerModel(new AxisDomain.Nomenclatures.AxisCompany(
                0, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                new AxisDomain.Nomenclatures.AxisNomenclatureGroup(), EPartnerTypes.Common)),
            EDomainTypes.Axis11 => throw new NotImplementedException(),
            _ => throw new NotImplementedException(),
        };
    }

    public static IAxisCompany CreateCompanyInctance(EDomainTypes domainType, int id, string name,
        string principal, string city, string address, string phone, string email, string taxNumber,
        string vATNumber, string bankName, string bankBIC, string iBAN, string discountCard, string onlineShopNumber,
        IKeyValue shopType, string onlineShopDomainName, IBaseGroup? group)
    {
        switch (domainType)
        {
            // The group is always rebuilt rather than reused: null gets a default group, otherwise
            // a new group is made from its id, path, name and discount, with Id cast to uint and
            // Discount to decimal.
            case EDomainTypes.Axis10: return new CompanyModel(id, name, principal, city, address,
                    phone, email, taxNumber, vATNumber, bankName, bankBIC, iBAN, discountCard,
                    onlineShopNumber, shopType, onlineShopDomainName, group == null
                    ? CreateDefaultGroupInstance(domainType)
                    : CreateGroupInstance(domainType, (uint)group.Id,
                        group.Path, group.Name, (decimal)group.Discount))
                {};
            case EDomainTypes.Axis11: throw new NotImplementedException();
            default: throw new NotImplementedException();
        }
    }

    /// <summary>
    /// The own company is built from the company and online-shop settings, each read through
    /// ParseTo. Id is 0, the discount card is empty, and a default group is attached.
    /// </summary>
    public static IAxisCompany CreateOurCompanyInstance(EDomainTypes domainType, ISettingsService settingsService)
    {
        return CreateCompanyInctance(domainType, 0,
            settingsService.AppSettings[ESettingKeys.COMPANY_NAME].ParseTo<string>(),
            settingsService.AppSettings[ESettingKeys.COMPANY_PRINCIPAL].ParseTo<string>(),
            settingsService.AppSettings[ESettingKeys.COMPANY_CITY].ParseTo<string>(),
            settingsService.AppSettings[ESettingKeys.COMPANY_ADDRESS].ParseTo<string>(),
            settingsService.AppSettings[ESettingKeys.COMPANY_PHONE].ParseTo<string>(),
            settingsService.AppSettings[ESettingKeys.COMPANY_EMAIL].ParseTo<string>(),
            settingsService.AppSettings[ESettingKeys.COMPANY_TAXNUMBER].ParseTo<string>(),
            settingsService.AppSettings[ESettingKeys.COMPANY_VATNUMBER].ParseTo<string>(),
            settingsService.AppSettings[ESettingKeys.COMPANY_BANK_NAME].ParseTo<string>(),
            settingsService.AppSettings[ESettingKeys.COMPANY_BANK_BIC].ParseTo<string>(),
            settingsService.AppSettings[ESettingKeys.COMPANY_IBAN].ParseTo<string>(),
            string.Empty,
            settingsService.AppSettings[ESettingKeys.OnlineShopNumber].ParseTo<string>(),
            new KeyValueModel(settingsService.AppSettings[ESettingKeys.OnlineShopType].ParseTo<EOnlineShopTypes>()),
            settingsService.AppSettings[ESettingKeys.OnlineShopDomainName].ParseTo<string>(),
            CreateDefaultGroupInstance(domainType));
    }

    public static async Task<IAxisItem> CreateDefaultItemInstanceAsync(IConfigurationService configuration,
        IItemsCodesRepository itemsCodesRepository, string measure, INomenclatureHelper nomenclatureHelper)
    {
        switch (configuration.DomainType)
        {
            case EDomainTypes.Axis10:
                // Forwards to the private overload with the configured nomenclature price mode,
                // which checks the domain type again.
                return await CreateDefaultItemInstanceAsync(configuration, itemsCodesRepository, measure,
                    nomenclatureHelper, configuration.NomenclaturePriceMode);
            case EDomainTypes.Axis11: throw new NotImplementedException();
            default: throw new NotImplementedException();
        }
    }

    public static IAxisItem CreateItemInstance(IBaseItem baseItem,
        IOperationHeaderRepository operationHeader, IConfigurationService configuration,
        INomenclatureHelper nomenclatureHelper)
    {
        switch (configuration.DomainType)
        {
            case EDomainTypes.Axis10:
                // Forwards to the private overload with the configured nomenclature price mode,
                // which also loads the item's price.
                return CreateItemInstance(baseItem, operationHeader, configuration,
                    nomenclatureHelper, configuration.NomenclaturePriceMode);
            case EDomainTypes.Axis11: throw new NotImplementedException();
            default: throw new NotImplementedException();
        }
    }

    public static IAxisDocument CreateDocumentInstance<SettingsParam>(IConfigurationService configuration,
        ISettingsService settingsService, IBaseOperationHeader operationHeader, EDocumentTypes documentType)
    {
        switch (configuration.DomainType)
        {
            // Builds a DocumentModel from settings, the operation header and the document type,
            // with no base document.
            case EDomainTypes.Axis10: return new DocumentModel(settingsService, operationHeader, documentType);
            case EDomainTypes.Axis11: throw new NotImplementedException();
            default: throw new NotImplementedException();
        }
    }

    public static IAxisDocument CreateDocumentInstance<SettingsParam>(IConfigurationService configuration,
        ISettingsService settingsService, IBaseOperationHeader operationHeader,
        EDocumentTypes documentType, IBaseDocument baseDocument)
    {
        switch (configuration.DomainType)
        {
            // Same as the overload above, but also hands an existing base document to
            // DocumentModel.
            case EDomainTypes.Axis10: return new DocumentModel(settingsService, operationHeader,
                    documentType, baseDocument);
            case EDomainTypes.Axis11: throw new NotImplementedException();
            default: throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Every country, listed or falling to the default arm, gets a BaseNomenclatureHelper over the
    /// given header repository.
    /// </summary>
    public static INomenclatureHelper CreateNomenclatureHelper(ECountries country, IOperationHeaderRepository headerRepository)
        => country.EnumValue switch
        {
            CountryEnums.ANY => new BaseNomenclatureHelper(headerRepository),
            CountryEnums.AM => new BaseNomenclatureHelper(headerRepository),
            CountryEnums.BG => new BaseNomenclatureHelper(headerRepository),
            CountryEnums.GE => new BaseNomenclatureHelper(headerRepository),
            CountryEnums.KG => new BaseNomenclatureHelper(headerRepository),
            CountryEnums.KZ => new BaseNomenclatureHelper(headerRepository),
            CountryEnums.MD => new BaseNomenclatureHelper(headerRepository),
            CountryEnums.RS => new BaseNomenclatureHelper(headerRepository),
            CountryEnums.RU => new BaseNomenclatureHelper(headerRepository),
            _ => new BaseNomenclatureHelper(headerRepository),
        };

    private static async Task<IAxisItem> CreateDefaultItemInstanceAsync(IConfigurationService configuration,
        IItemsCodesRepository itemsCodesRepository, string measure,
        INomenclatureHelper nomenclatureHelper, EPurchasePriceModes priceMode)
    {
        switch (configuration.DomainType)
        {
            case EDomainTypes.Axis10:
                // Each call asks the repository for the next item code and puts its text form into
                // the new product with the given measure. The rest of the product is empty or zero
                // and of type Standard.
                long id = await itemsCodesRepository.GetNextItemCodeAsync();

                ItemModel itemModel = new(new AxisDomain.Nomenclatures.AxisProduct(0, string.Empty,
                    id.ToString(), string.Empty, measure, 0M,
                    new AxisDomain.Nomenclatures.AxisVATGroup(0, string.Empty, string.Empty, 0M),
                    new AxisDomain.Nomenclatures.AxisNomenclatureGroup(0, string.Empty, string.Empty, 0M),
                    EItemTypes.Standard, nomenclatureHelper), nomenclatureHelper, configuration);

                // The price mode from the public overload is applied after construction, before
                // the model is returned.
                itemModel.UpdatePurchasePriceMode(priceMode);

                return itemModel;
            case EDomainTypes.Axis11: throw new NotImplementedException();
            default: throw new NotImplementedException();
        }
    }

    private static IAxisItem CreateItemInstance(IBaseItem baseItem,
        IOperationHeaderRepository operationHeader, IConfigurationService configuration,
        INomenclatureHelper nomenclatureHelper, EPurchasePriceModes priceMode)
    {
        switch (configuration.DomainType)
        {
            case EDomainTypes.Axis10:
                ItemModel itemModel = new(baseItem, nomenclatureHelper, configuration);

                // The mode is set first, then Price is replaced with what GetItemPrice reports for
                // this item's Id. SaveChanges is called only after both are set.
                itemModel.UpdatePurchasePriceMode(priceMode);
                itemModel.Price = operationHeader.GetItemPrice(baseItem.Id);
                itemModel.SaveChanges();

                return itemModel;
            case EDomainTypes.Axis11: throw new NotImplementedException();
            default: throw new NotImplementedException();
        }
    }
}
