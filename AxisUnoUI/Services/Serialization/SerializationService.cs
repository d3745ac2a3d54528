/*
 * Builds the set of stored settings values for one screen group. InitSerializationData picks the
 * group and creates one element per key. Each element is bound to the inherited storage and to
 * that group, and gets a starting text value. The result goes into the inherited
 * serializationData; the constructor only hands the repository to the base class. The same key can
 * sit in several groups with a different starting value: ColCodeWidth is 70 in Sale but 35 in
 * ItemsNomenclature. The dictionary holds only what the latest call built.
 */
using AxisInfrastructure.Enums;
using BuildingBlocks.Repositories;
using BuildingBlocks.Services.Serialization;
using Infrastructure.Services.Serialization;
using System;
using System.Collections.Generic;

using ESerializationGroups = AxisUnoUI.Enums.ESerializationGroups;

namespace AxisUnoUI.Services.Serialization
{
    /// <summary>
    /// Серилизация данных таблиц.
    /// </summary>
    public class SerializationService : AbstractSerializationService<ESerializationGroups, ESerializationKeys>
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="storage">Хранилище.</param>
        public SerializationService(ISerializationRepository storage) : base(storage)
        {
        }

        #region Методы

        /// <inheritdoc/>
        public override void InitSerializationData(ESerializationGroups group)
        {
            // Each call creates a new dictionary and drops the elements built for the previous
            // group, so only the latest group's keys can be found. Calling twice for the same
            // group therefore never meets a key that is already present. A group that reaches the
            // default branch leaves this dictionary empty instead of keeping old entries.
            serializationData = new Dictionary<ESerializationKeys, BuildingBlocks.Services.Serialization.ISerializationElement>();

            // Each case adds each of its keys once. Dictionary.Add throws ArgumentException on a
            // repeated key, so listing a key twice in one case would stop the build at the second
            // Add.
            switch (group)
            {
                // Sale holds the largest set, 18 keys: table layout (added columns, visibility,
                // sort, 12 widths), the partner choice pair and a splitter position.
                case ESerializationGroups.Sale:
                    #region Выписка товаров
                    // All values are passed as strings, whatever they mean. 0.ToString() gives the
                    // text "0", and AddColumns starts at "0" in every group that has it: Sale, the
                    // four document groups, ItemsNomenclature and PartnersNomenclature.
                    serializationData.Add(ESerializationKeys.AddColumns, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.AddColumns, group, value: 0.ToString()));
                    // IsVisible1 is given the lower-case text "true". ChoiceOfPartnerIsEnabled
                    // below uses bool.FalseString, which is "False", and IsVisible31 elsewhere
                    // uses "0". bool.Parse ignores case, so it reads the first two forms but not
                    // "0".
                    serializationData.Add(ESerializationKeys.IsVisible1, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.IsVisible1, group, value: "true"));
                    // SortColumn2 starts at "-1", the only negative starting value in this method.
                    serializationData.Add(ESerializationKeys.SortColumn2, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.SortColumn2, group, value: "-1"));
                    // The widths are the ones the orders table (OdersTable) reads; Column3Width is
                    // not read by it.
                    serializationData.Add(ESerializationKeys.Column3Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column3Width, group, value: 35.ToString()));
                    // Widths are integer text, so 70.ToString() yields "70". From here to
                    // ColDiscountWidth, the seven columns from measure to discount all start at
                    // 80.
                    serializationData.Add(ESerializationKeys.ColCodeWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColCodeWidth, group, value: 70.ToString()));
                    serializationData.Add(ESerializationKeys.ColBarcodeWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColBarcodeWidth, group, value: 110.ToString()));
                    serializationData.Add(ESerializationKeys.ColMeasureWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColMeasureWidth, group, value: 80.ToString()));
                    serializationData.Add(ESerializationKeys.ColStoreQuantityWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColStoreQuantityWidth, group, value: 80.ToString()));
                    serializationData.Add(ESerializationKeys.ColQuantityWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColQuantityWidth, group, value: 80.ToString()));
                    serializationData.Add(ESerializationKeys.ColQuantityGapWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColQuantityGapWidth, group, value: 80.ToString()));
                    serializationData.Add(ESerializationKeys.ColBalancePriceWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColBalancePriceWidth, group, value: 80.ToString()));
                    serializationData.Add(ESerializationKeys.ColPriceWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColPriceWidth, group, value: 80.ToString()));
                    serializationData.Add(ESerializationKeys.ColDiscountWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColDiscountWidth, group, value: 80.ToString()));
                    // At 145, the amount column is the widest starting width in Sale.
                    serializationData.Add(ESerializationKeys.ColAmountWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColAmountWidth, group, value: 145.ToString()));
                    serializationData.Add(ESerializationKeys.ColNoteWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColNoteWidth, group, value: 100.ToString()));
                    // Whether the customer stays chosen between sales, and the last customer.
                    serializationData.Add(ESerializationKeys.ChoiceOfPartnerIsEnabled, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ChoiceOfPartnerIsEnabled, group, value: bool.FalseString));
                    // LastPartnerID starts at "0". It is added only in Sale, so no other group
                    // keeps a last partner.
                    serializationData.Add(ESerializationKeys.LastPartnerID, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.LastPartnerID, group, value: 0.ToString()));
                    // SplitterPosition2 also starts at "0" and, like LastPartnerID, exists only in
                    // this group.
                    serializationData.Add(ESerializationKeys.SplitterPosition2, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.SplitterPosition2, group, value: 0.ToString()));
                    #endregion
                    break;
                // The four document groups fall through to one shared block. Each passes its own
                // group value to the elements, so an invoice and a credit note keep separate
                // copies of the same 13 keys.
                case ESerializationGroups.Invoice:
                case ESerializationGroups.Proform:
                case ESerializationGroups.DebitNote:
                case ESerializationGroups.CreditNote:
                    #region Приходная/Расходная накладная, Акт разногласия, Предварительный/Окончательный счет
                    // The widths are the ones the documents table (DocumentsTable) reads;
                    // Column17Width is not read by it.
                    serializationData.Add(ESerializationKeys.ColAcctWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColAcctWidth, group, value: 75.ToString()));
                    // The document list's starting widths add up as 75 + 100 + 150 + 50 + 70 + 50
                    // + 66 + 85 + 100 = 746.
                    serializationData.Add(ESerializationKeys.ColDateWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColDateWidth, group, value: 100.ToString()));
                    serializationData.Add(ESerializationKeys.Column17Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column17Width, group, value: 150.ToString()));
                    // City, address and phone also appear in PartnersNomenclature with other
                    // defaults: 50/70/50 here against 150/75/100 there. The group argument keeps
                    // the two sets apart.
                    serializationData.Add(ESerializationKeys.ColCityWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColCityWidth, group, value: 50.ToString()));
                    serializationData.Add(ESerializationKeys.ColAddressWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColAddressWidth, group, value: 70.ToString()));
                    serializationData.Add(ESerializationKeys.ColPhoneWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColPhoneWidth, group, value: 50.ToString()));
                    serializationData.Add(ESerializationKeys.ColSumWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColSumWidth, group, value: 66.ToString()));
                    serializationData.Add(ESerializationKeys.ColDocumentNumberWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColDocumentNumberWidth, group, value: 85.ToString()));
                    serializationData.Add(ESerializationKeys.ColDocumentDateWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColDocumentDateWidth, group, value: 100.ToString()));
                    // AddColumns and SelectedPeriod both start at "0" here. SelectedPeriod and the
                    // two dates below are the period keys that Report also carries.
                    serializationData.Add(ESerializationKeys.AddColumns, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.AddColumns, group, value: 0.ToString()));
                    serializationData.Add(ESerializationKeys.SelectedPeriod, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.SelectedPeriod, group, value: 0.ToString()));
                    // DateTime.Now is read every time this line runs, so the starting date is the
                    // moment of the call, not a fixed value. ToString() with no format writes it
                    // in the current culture's default date and time pattern.
                    serializationData.Add(ESerializationKeys.DateFrom, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.DateFrom, group, value: DateTime.Now.ToString()));
                    // DateTo reads the clock on its own call, so it can land one second after
                    // DateFrom if the two reads straddle a second boundary.
                    serializationData.Add(ESerializationKeys.DateTo, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.DateTo, group, value: DateTime.Now.ToString()));
                    #endregion
                    break;
                // Report has only four keys: one visibility flag and the three period keys.
                case ESerializationGroups.Report:
                    #region Отчеты
                    // Report repeats IsVisible31 and the period keys with the same defaults as
                    // other groups. The date defaults are again taken at call time.
                    serializationData.Add(ESerializationKeys.IsVisible31, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.IsVisible31, group, value: 0.ToString()));
                    serializationData.Add(ESerializationKeys.SelectedPeriod, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.SelectedPeriod, group, value: 0.ToString()));
                    serializationData.Add(ESerializationKeys.DateFrom, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.DateFrom, group, value: DateTime.Now.ToString()));
                    serializationData.Add(ESerializationKeys.DateTo, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.DateTo, group, value: DateTime.Now.ToString()));
                    #endregion
                    break;
                // ItemsNomenclature has seven keys, so it is smaller than Sale but shares five of
                // Sale's keys under this group.
                case ESerializationGroups.ItemsNomenclature:
                    #region Товары-номенклатура
                    // Code, barcode, measure and price reuse Sale keys with smaller defaults:
                    // 35/90/60/60 here against 70/110/80/80 (ItemsTable reads these).
                    serializationData.Add(ESerializationKeys.AddColumns, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.AddColumns, group, value: 0.ToString()));
                    // IsVisible31 starts as "0" here, as it does in Report and
                    // PartnersNomenclature.
                    serializationData.Add(ESerializationKeys.IsVisible31, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.IsVisible31, group, value: 0.ToString()));
                    serializationData.Add(ESerializationKeys.ColCodeWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColCodeWidth, group, value: 35.ToString()));
                    serializationData.Add(ESerializationKeys.ColBarcodeWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColBarcodeWidth, group, value: 90.ToString()));
                    serializationData.Add(ESerializationKeys.ColMeasureWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColMeasureWidth, group, value: 60.ToString()));
                    serializationData.Add(ESerializationKeys.ColPriceWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColPriceWidth, group, value: 60.ToString()));
                    // ColVATGroupWidth is added in no other group. It starts at 35, the same as
                    // the code column above.
                    serializationData.Add(ESerializationKeys.ColVATGroupWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColVATGroupWidth, group, value: 35.ToString()));
                    #endregion
                    break;
                // PartnersNomenclature has ten keys. Principal, tax number, VAT number, e-mail and
                // discount card widths appear only in this group.
                case ESerializationGroups.PartnersNomenclature:
                    #region Товары-клиенты/поставщика
                    // The widths PartnersTable reads. City, address and phone overlap the invoice
                    // keys, which default narrower.
                    serializationData.Add(ESerializationKeys.AddColumns, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.AddColumns, group, value: 0.ToString()));
                    // As in ItemsNomenclature, AddColumns and IsVisible31 both start at "0" before
                    // the widths.
                    serializationData.Add(ESerializationKeys.IsVisible31, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.IsVisible31, group, value: 0.ToString()));
                    serializationData.Add(ESerializationKeys.ColPrincipalWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColPrincipalWidth, group, value: 90.ToString()));
                    serializationData.Add(ESerializationKeys.ColPhoneWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColPhoneWidth, group, value: 100.ToString()));
                    serializationData.Add(ESerializationKeys.ColCityWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColCityWidth, group, value: 150.ToString()));
                    serializationData.Add(ESerializationKeys.ColAddressWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColAddressWidth, group, value: 75.ToString()));
                    serializationData.Add(ESerializationKeys.ColTaxNumberWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColTaxNumberWidth, group, value: 75.ToString()));
                    serializationData.Add(ESerializationKeys.ColVATNumberWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColVATNumberWidth, group, value: 65.ToString()));
                    serializationData.Add(ESerializationKeys.ColEMailWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColEMailWidth, group, value: 80.ToString()));
                    // The discount card column starts at 90, the same as the principal column.
                    serializationData.Add(ESerializationKeys.ColDiscountCardWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColDiscountCardWidth, group, value: 90.ToString()));
                    #endregion
                    break;
                // Print has a single key and no layout values.
                case ESerializationGroups.Print:
                    // Print keeps only the printer last chosen in the print view.
                    serializationData.Add(ESerializationKeys.LastSelectedPrinter, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.LastSelectedPrinter, group, value: string.Empty));
                    break;
                // Any group without a case, for example one outside the six handled here, ends
                // with the empty dictionary created above and throws nothing.
                default:
                    break;
            }
        }

        #endregion
    }
}
