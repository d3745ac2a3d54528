/*
 * Provides the help screen's view model. The constructor passes five services from the Splat
 * locator to AbstractHelpViewModel and then turns IsCached off. InitHelpsData overrides the base
 * hook to return the help content as a fixed, in-code list of sections. Each section pairs a
 * str-prefixed title identifier with keyboard shortcut entries.
 */
using AxisInfrastructure.Models;
using AxisInfrastructure.ViewModels.Settings;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Infrastructure.Extensions;
using System.Collections.Generic;
using Splat;

namespace My100R_Avalonia11.ViewModels.Settings;

/// <summary>
/// Adds to the help base only a caching flag value and the data the base asks for through
/// InitHelpsData.
/// </summary>
public class HelpViewModel : AbstractHelpViewModel
{
    /// <summary>
    /// Passes only the five shared services, since this screen needs no configuration, dialog or
    /// repository services.
    /// </summary>
    public HelpViewModel() :
        base(Locator.Current.GetRequiredService<ISettingsService>(),
            Locator.Current.GetRequiredService<ILoggerService>(),
            Locator.Current.GetRequiredService<IValidationService>(),
            Locator.Current.GetRequiredService<ITranslationService>(),
            Locator.Current.GetRequiredService<IEventsAggregator>())
    {
        // This assignment runs after the base constructor has finished, so any base logic that
        // reads IsCached during construction still sees its earlier value.
        IsCached = false;
    }

    /// <summary>
    /// Builds a fresh list on every call, so callers never share one instance. The method only
    /// describes shortcuts and binds no keys. If a key binding is changed elsewhere, the matching
    /// entry here has to be edited by hand.
    /// </summary>
    protected override List<HelpModel> InitHelpsData()
    {
        // Eight sections, in this order: Common with 14 entries, Sale with 9, Operations with 3,
        // Nomenclatures with 14, Invoices with 1, CashRegister with 9, Reports with 2 and Settings
        // with 1. Each HelpItemModel takes the shortcut as written text first and a str-prefixed
        // identifier second. The same key combination may appear in different sections with
        // different meanings. For example, Ctrl + P maps to strCreateNewPartner under
        // Nomenclatures, strDocumentPreview under Invoices and strPrintPreviousMonthReport under
        // CashRegister.
        return new List<HelpModel>
        {
            new HelpModel("strCommon", new List<HelpItemModel>
            {
                new HelpItemModel("Ctrl + F1", "strCreateNewPurchase"),
                new HelpItemModel("Ctrl + F2", "strCreateNewSale"),
                new HelpItemModel("Ctrl + F3", "strCreateNewRefund"),
                new HelpItemModel("Ctrl + F4", "strCreateNewStockTaking"),
                new HelpItemModel("Ctrl + F5", "strOpenPOSScreen"),
                new HelpItemModel("Ctrl + F6", "strOpenInvoices"),
                new HelpItemModel("Ctrl + F7", "strOpenCashRegister"),
                new HelpItemModel("Ctrl + F8", "strOpenExchange"),
                new HelpItemModel("Ctrl + F9", "strOpenReports"),
                new HelpItemModel("Ctrl + F10", "strOpenSettings"),
                new HelpItemModel("Shift + F1...F5", "strOpenActiveOperation"),
                new HelpItemModel("Ctrl + W", "strCloseActiveWindow"),
                new HelpItemModel("Ctrl + Back", "strBackToPreviousWindow"),
                new HelpItemModel("F4", "strExpandList")
            }),
            new HelpModel("strSale", new List<HelpItemModel>
            {
                new HelpItemModel("Ctrl + T", "strChangeSaleTitle"),
                new HelpItemModel("Ctrl + L", "strSetAsDefaultPartner"),
                new HelpItemModel("Ctrl + Enter", "strOpenPaymentPanel"),
                new HelpItemModel("Alt + V", "strPayVoucher"),
                new HelpItemModel("Alt + E", "strPayPoints"),
                new HelpItemModel("Alt + O", "strPayOtherPaymentType"),
                new HelpItemModel("Alt + M", "strPayCard"),
                new HelpItemModel("Alt + B", "strPayAccount"),
                new HelpItemModel("Alt + С", "strPayCash")
            }),
            new HelpModel("strOperations", new List<HelpItemModel>
            {
                new HelpItemModel("Ctrl + T", "strChangeWindowTitle"),
                new HelpItemModel("Ctrl + L", "strSetAsDefaultPartner"),
                new HelpItemModel("Ctrl + Enter", "strCompleteAndSaveOperation")
            }),
            new HelpModel("strNomenclatures", new List<HelpItemModel>
            {
                new HelpItemModel("Ctrl + I", "strCreateNewItem"),
                new HelpItemModel("Alt + I", "strUpdateItem"),
                new HelpItemModel("Alt + Ctrl+ I", "strDeleteItem"),
                new HelpItemModel("Ctrl + G", "strCreateNewItemsGroup"),
                new HelpItemModel("Alt + G", "strUpdateItemsGroup"),
                new HelpItemModel("Alt + Ctrl + G", "strDeleteItemsGroup"),
                new HelpItemModel("Ctrl + P", "strCreateNewPartner"),
                new HelpItemModel("Alt + P", "strUpdatePartner"),
                new HelpItemModel("Alt + Ctrl + P", "strDeletePartner"),
                new HelpItemModel("Ctrl + D", "strCreateNewPartnersGroup"),
                new HelpItemModel("Alt + D", "strUpdatePartnersGroup"),
                new HelpItemModel("Alt + Ctrl + D", "strDeletePartnersGroup"),
                new HelpItemModel("F12", "strSaveNomenclature"),
                new HelpItemModel("Esc", "strCancelEditingNomenclature")
            }),
            new HelpModel("strInvoices", new List<HelpItemModel>
            {
                new HelpItemModel("Ctrl + P", "strDocumentPreview")
            }),
            new HelpModel("strCashRegister", new List<HelpItemModel>
            {
                new HelpItemModel("Ctrl + X", "strPrintXReport"),
                new HelpItemModel("Ctrl + Z", "strPrintZReport"),
                new HelpItemModel("Ctrl + D", "strPrintDuplicateCheck"),
                new HelpItemModel("Ctrl + I", "strDepositMoney"),
                new HelpItemModel("Ctrl + O", "strWithdrawalMoney"),
                new HelpItemModel("Ctrl + C", "strPrintCurrentMonthReport"),
                new HelpItemModel("Ctrl + P", "strPrintPreviousMonthReport"),
                new HelpItemModel("Ctrl + R", "strResetPOSTerminal"),
                new HelpItemModel("Ctrl + E", "strClearCashRegisterHistory")
            }),
            new HelpModel("strReports", new List<HelpItemModel>
            {
                new HelpItemModel("Ctrl + Enter", "strCreateReport"),
                new HelpItemModel("Ctrl + P", "strPrintReport")
            }),
            new HelpModel("strSettings", new List<HelpItemModel>
            {
                new HelpItemModel("Ctrl + Enter", "strSaveSettings")
            })
        };
    }
}
