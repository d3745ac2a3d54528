/*
 * Fills the help page with this program's keyboard shortcuts. The common settings-page services
 * from the locator go to the abstract base, and the shortcut list comes from the InitHelpsData
 * override. The constructor then turns off IsCached for this page.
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

namespace AxisUnoUI.ViewModels.Settings
{
    /// <summary>
    /// ViewModel of <see cref="Views.Settings.HelpView"/> view: the keyboard shortcuts of this program's screens.
    /// </summary>
    public class HelpViewModel : AbstractHelpViewModel
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpViewModel"/> class.
        /// </summary>
        public HelpViewModel() :
            base(Locator.Current.GetRequiredService<ISettingsService>(),
                Locator.Current.GetRequiredService<ILoggerService>(),
                Locator.Current.GetRequiredService<IValidationService>(),
                Locator.Current.GetRequiredService<ITranslationService>(),
                Locator.Current.GetRequiredService<IEventsAggregator>())
        {
            // This is set after the base constructor has run, so it replaces whatever value the
            // base assigned.
            IsCached = false;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The groups follow the main menu (Ctrl + F1…F8 in its order) and the screens' own keys.
        /// </summary>
        protected override List<HelpModel> InitHelpsData()
        {
            // Builds five groups. Each has a title translation key and pairs of gesture text and
            // description key. The gesture texts are display strings only, not bindings. They are
            // not read from the menu items that MainWindow binds, so a changed menu key must also
            // be edited here. "Shift + F1...F5" is one entry that stands for a range of keys. Ctrl
            // + Enter appears twice because it does different things on the sale and settings
            // screens.
            return new List<HelpModel>
            {
                new HelpModel("strCommon", new List<HelpItemModel>
                {
                    new HelpItemModel("Ctrl + F1", "strOpenInvoices"),
                    new HelpItemModel("Ctrl + F2", "strOpenProformInvoices"),
                    new HelpItemModel("Ctrl + F3", "strOpenDebitNotes"),
                    new HelpItemModel("Ctrl + F4", "strOpenCreditNotes"),
                    new HelpItemModel("Ctrl + F5", "strCreateNewSale"),
                    new HelpItemModel("Ctrl + F6", "strOpenCashRegister"),
                    new HelpItemModel("Ctrl + F7", "strOpenExchange"),
                    new HelpItemModel("Ctrl + F8", "strOpenSettings"),
                    new HelpItemModel("Shift + F1...F5", "strOpenActiveOperation"),
                    new HelpItemModel("Ctrl + W", "strCloseActiveWindow"),
                    new HelpItemModel("F4", "strExpandList")
                }),
                new HelpModel("strSale", new List<HelpItemModel>
                {
                    new HelpItemModel("Ctrl + T", "strChangeSaleTitle"),
                    new HelpItemModel("Ctrl + L", "strSetAsDefaultPartner"),
                    new HelpItemModel("Ctrl + Enter", "strOpenPaymentPanel")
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
                    new HelpItemModel("Ctrl + O", "strWithdrawalMoney")
                }),
                new HelpModel("strSettings", new List<HelpItemModel>
                {
                    new HelpItemModel("Ctrl + Enter", "strSaveSettings")
                })
            };
        }

        #endregion
    }
}
