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
            // Each call replaces the whole dictionary. Entries from a previously initialised group
            // are dropped, and only the keys of the current group remain.
            serializationData = new Dictionary<ESerializationKeys, BuildingBlocks.Services.Serialization.ISerializationElement>();

            // Each case registers one key per persisted setting, with its default held as text.
            // Dictionary.Add throws ArgumentException on a repeated key, so a key may appear only
            // once within a case.
            switch (group)
            {
                // Sale mixes widths, a visibility flag and a sort column, all stored as strings.
                case ESerializationGroups.Sale:
                    #region Выписка товаров
                    // int.ToString() gives plain digits for non-negative integers, such as "35",
                    // whatever the culture.
                    serializationData.Add(ESerializationKeys.Column0Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column0Width, group, value: 0.ToString()));
                    // Visibility here is the literal "true", while IsVisible31 in other groups
                    // defaults to "0". The values stay text and are not normalised here.
                    serializationData.Add(ESerializationKeys.IsVisible1, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.IsVisible1, group, value: "true"));
                    serializationData.Add(ESerializationKeys.SortColumn2, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.SortColumn2, group, value: "-1"));
                    // Sale has no Column6Width or Column14Width entry. Its widths run 3–5, then
                    // 7–13, then 15–16.
                    serializationData.Add(ESerializationKeys.Column3Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column3Width, group, value: 35.ToString()));
                    serializationData.Add(ESerializationKeys.Column4Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column4Width, group, value: 70.ToString()));
                    serializationData.Add(ESerializationKeys.Column5Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column5Width, group, value: 110.ToString()));
                    serializationData.Add(ESerializationKeys.Column7Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column7Width, group, value: 80.ToString()));
                    serializationData.Add(ESerializationKeys.Column8Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column8Width, group, value: 80.ToString()));
                    serializationData.Add(ESerializationKeys.Column9Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column9Width, group, value: 80.ToString()));
                    serializationData.Add(ESerializationKeys.Column10Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column10Width, group, value: 80.ToString()));
                    serializationData.Add(ESerializationKeys.Column11Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column11Width, group, value: 80.ToString()));
                    serializationData.Add(ESerializationKeys.Column12Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column12Width, group, value: 80.ToString()));
                    serializationData.Add(ESerializationKeys.Column13Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column13Width, group, value: 80.ToString()));
                    serializationData.Add(ESerializationKeys.Column15Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column15Width, group, value: 145.ToString()));
                    serializationData.Add(ESerializationKeys.Column16Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column16Width, group, value: 100.ToString()));
                    // Only Sale registers SplitterPosition2.
                    serializationData.Add(ESerializationKeys.SplitterPosition2, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.SplitterPosition2, group, value: 0.ToString()));
                    #endregion
                    break;
                // These four groups share one block of defaults, so a change here alters all four
                // screens. Each still gets its own entries because group is passed to every
                // element.
                case ESerializationGroups.Invoice:
                case ESerializationGroups.Proform:
                case ESerializationGroups.DebitNote:
                case ESerializationGroups.CreditNote:
                    #region Приходная/Расходная накладная, Акт разногласия, Предварительный/Окончательный счет
                    // ColumnCompleteWidth through ColumnCashierWidth exist only in this shared
                    // block.
                    serializationData.Add(ESerializationKeys.ColumnCompleteWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColumnCompleteWidth, group, value: 75.ToString()));
                    serializationData.Add(ESerializationKeys.ColumnHistoryWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColumnHistoryWidth, group, value: 100.ToString()));
                    serializationData.Add(ESerializationKeys.Column17Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column17Width, group, value: 150.ToString()));
                    // Column19Width to Column21Width also appear in PartnersNomenclature with
                    // other defaults: 50/70/50 here against 100/150/75 there. The group argument
                    // keeps the two sets apart.
                    serializationData.Add(ESerializationKeys.Column19Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column19Width, group, value: 50.ToString()));
                    serializationData.Add(ESerializationKeys.Column20Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column20Width, group, value: 70.ToString()));
                    serializationData.Add(ESerializationKeys.Column21Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column21Width, group, value: 50.ToString()));
                    serializationData.Add(ESerializationKeys.ColumnHeadWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColumnHeadWidth, group, value: 66.ToString()));
                    serializationData.Add(ESerializationKeys.ColumnAccountantWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColumnAccountantWidth, group, value: 85.ToString()));
                    serializationData.Add(ESerializationKeys.ColumnCashierWidth, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColumnCashierWidth, group, value: 100.ToString()));
                    serializationData.Add(ESerializationKeys.Column0Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column0Width, group, value: 0.ToString()));
                    serializationData.Add(ESerializationKeys.Column32Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column32Width, group, value: 0.ToString()));
                    // Taken when this method runs and formatted with the current culture. The
                    // default therefore differs between calls, and its text depends on the
                    // machine's regional settings.
                    serializationData.Add(ESerializationKeys.Column33Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column33Width, group, value: DateTime.Now.ToString()));
                    serializationData.Add(ESerializationKeys.Column34Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column34Width, group, value: DateTime.Now.ToString()));
                    #endregion
                    break;
                case ESerializationGroups.Report:
                    #region Отчеты
                    // Report repeats IsVisible31 and Column32Width to Column34Width with the same
                    // defaults as other groups. The date defaults are again taken at call time.
                    serializationData.Add(ESerializationKeys.IsVisible31, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.IsVisible31, group, value: 0.ToString()));
                    serializationData.Add(ESerializationKeys.Column32Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column32Width, group, value: 0.ToString()));
                    serializationData.Add(ESerializationKeys.Column33Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column33Width, group, value: DateTime.Now.ToString()));
                    serializationData.Add(ESerializationKeys.Column34Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column34Width, group, value: DateTime.Now.ToString()));
                    #endregion
                    break;
                case ESerializationGroups.ItemsNomenclature:
                    #region Товары-номенклатура
                    // Column4Width, Column5Width, Column7Width and Column12Width reuse Sale keys
                    // with smaller defaults: 35/90/60/60 here against 70/110/80/80.
                    serializationData.Add(ESerializationKeys.Column0Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column0Width, group, value: 0.ToString()));
                    serializationData.Add(ESerializationKeys.IsVisible31, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.IsVisible31, group, value: 0.ToString()));
                    serializationData.Add(ESerializationKeys.Column4Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column4Width, group, value: 35.ToString()));
                    serializationData.Add(ESerializationKeys.Column5Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column5Width, group, value: 90.ToString()));
                    serializationData.Add(ESerializationKeys.Column7Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column7Width, group, value: 60.ToString()));
                    serializationData.Add(ESerializationKeys.Column12Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column12Width, group, value: 60.ToString()));
                    serializationData.Add(ESerializationKeys.Column14Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column14Width, group, value: 35.ToString()));
                    #endregion
                    break;
                case ESerializationGroups.PartnersNomenclature:
                    #region Товары-клиенты/поставщика
                    // Column18Width to Column25Width form an unbroken run. Widths 19–21 overlap
                    // the invoice keys, which default narrower.
                    serializationData.Add(ESerializationKeys.Column0Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column0Width, group, value: 0.ToString()));
                    serializationData.Add(ESerializationKeys.IsVisible31, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.IsVisible31, group, value: 0.ToString()));
                    serializationData.Add(ESerializationKeys.Column18Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column18Width, group, value: 90.ToString()));
                    serializationData.Add(ESerializationKeys.Column19Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column19Width, group, value: 100.ToString()));
                    serializationData.Add(ESerializationKeys.Column20Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column20Width, group, value: 150.ToString()));
                    serializationData.Add(ESerializationKeys.Column21Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column21Width, group, value: 75.ToString()));
                    serializationData.Add(ESerializationKeys.Column22Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column22Width, group, value: 75.ToString()));
                    serializationData.Add(ESerializationKeys.Column23Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column23Width, group, value: 65.ToString()));
                    serializationData.Add(ESerializationKeys.Column24Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column24Width, group, value: 80.ToString()));
                    serializationData.Add(ESerializationKeys.Column25Width, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Column25Width, group, value: 90.ToString()));
                    #endregion
                    break;
                case ESerializationGroups.Print:
                    // Print keeps only the PrintTemplate key.
                    serializationData.Add(ESerializationKeys.PrintTemplate, new Infrastructure.Services.Serialization.SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.PrintTemplate, group, value: string.Empty));
                    break;
                // Any other group leaves the dictionary empty, not null, so lookups find no key
                // instead of failing on a null reference.
                default:
                    break;
            }
        }

        #endregion
    }
}
