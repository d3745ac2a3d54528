/*
 * Holds the view state of an order lines table, shaped by the operation type passed in. For an
 * AssessmentSale, the store quantity context menu item is disabled and the balance price and
 * quantity gap columns are shown; for any other type it is the reverse. Four optional columns
 * (code, barcode, store quantity, note) are loaded from the AddColumns bit mask into a dictionary,
 * toggled in memory and written back by SaveChanges. Column widths go straight to the
 * serialization service, and quantity input has a fixed 12-character limit with a Decimal checker.
 */
using AvaloniaControls11.Enums;
using AxisInfrastructure.Enums;
using BuildingBlocks.Services.Serialization;
using BuildingBlocks.Services.Settings;
using Telbebex.CommonLibrary;
using Telbebex.CommonLibrary.Enums;
using ReactiveUI;
using System;
using System.Collections.Generic;

namespace AxisInfrastructure.ViewHelpers;

public class OdersTable<SG> : ReactiveObject where SG : Enum
{
    private readonly ISerializationService<SG, ESerializationKeys> serializationService;
    private readonly IDictionary<EAdditionalOrdersTableColumns, bool> additionalColumns;

    public OdersTable(ISerializationService<SG, ESerializationKeys> serializationService, EOperTypes operType)
    {
        this.serializationService = serializationService;
        // These three flags are set only here, and their private setters raise no PropertyChanged.
        // They stay fixed for the life of the instance, so another operation type needs a new
        // instance.
        IsStoreQtyContextMenuItemEnabled = operType != EOperTypes.AssessmentSale;
        IsBalancePriceColumnVisible = operType == EOperTypes.AssessmentSale;
        IsQtyGapColumnVisible = operType == EOperTypes.AssessmentSale;
        // AllowedQtyCharacters has a private setter and is assigned only here, so quantity input
        // keeps the Decimal checker flag.
        AllowedQtyCharacters = EInputDataCheckers.Decimal;
        additionalColumns = new Dictionary<EAdditionalOrdersTableColumns, bool>();
        // Builds one entry per enum member, None included, by testing each flag against the stored
        // mask with Contains below. A non-integer stored value makes int.Parse throw at this
        // point.
        foreach (EAdditionalOrdersTableColumns column in Enum.GetValues(typeof(EAdditionalOrdersTableColumns)))
            additionalColumns.Add(column, Contains(serializationService[ESerializationKeys.AddColumns].ParseTo<string>(), column));
    }

    // Properties: Public: IsStoreQtyContextMenuItemEnabled - get;

    public bool IsStoreQtyContextMenuItemEnabled { get; private set; }

    // Properties: Public: Additional Columns - get; set;

    public bool IsCodeChecked
    {
        get => additionalColumns[EAdditionalOrdersTableColumns.Code];
        set
        {
            additionalColumns[EAdditionalOrdersTableColumns.Code] = value;
            this.RaisePropertyChanged(nameof(IsCodeChecked));
        }
    }

    public bool IsBarcodeChecked
    {
        get => additionalColumns[EAdditionalOrdersTableColumns.Barcode];
        set
        {
            additionalColumns[EAdditionalOrdersTableColumns.Barcode] = value;
            this.RaisePropertyChanged(nameof(IsBarcodeChecked));
        }
    }

    public bool IsStoreQtyChecked
    {
        get => additionalColumns[EAdditionalOrdersTableColumns.StoreQty];
        set
        {
            // The store quantity choice is kept even for an AssessmentSale, where its context menu
            // item is disabled; the constructor does not force it off.
            additionalColumns[EAdditionalOrdersTableColumns.StoreQty] = value;
            this.RaisePropertyChanged(nameof(IsStoreQtyChecked));
        }
    }

    public bool IsNoteChecked
    {
        get => additionalColumns[EAdditionalOrdersTableColumns.Note];
        set
        {
            additionalColumns[EAdditionalOrdersTableColumns.Note] = value;
            this.RaisePropertyChanged(nameof(IsNoteChecked));
        }
    }

    // Properties: Public: Visible - get;

    public bool IsBalancePriceColumnVisible { get; private set; }

    public bool IsQtyGapColumnVisible { get; private set; }

    // Properties: Public: Column Width - get; set;

    public double CodeColumnWidth                               // Код
    {
        get => serializationService[ESerializationKeys.ColCodeWidth].ParseTo<double>();
        set => serializationService[ESerializationKeys.ColCodeWidth].SetValue<double>(value);
    }

    public double BarcodeColumnWidth                            // Штрихкод
    {
        get => serializationService[ESerializationKeys.ColBarcodeWidth].ParseTo<double>();
        set => serializationService[ESerializationKeys.ColBarcodeWidth].SetValue<double>(value);
    }

    public double MeasureColumnWidth                            // Ед. изм.
    {
        get => serializationService[ESerializationKeys.ColMeasureWidth].ParseTo<double>();
        set => serializationService[ESerializationKeys.ColMeasureWidth].SetValue<double>(value);
    }

    /// <summary>
    /// Each width getter parses the service entry on every read. Setters raise no PropertyChanged
    /// and do not call Update.
    /// </summary>
    public double StoreQtyColumnWidth                           // Основной
    {
        get => serializationService[ESerializationKeys.ColStoreQuantityWidth].ParseTo<double>();
        set => serializationService[ESerializationKeys.ColStoreQuantityWidth].SetValue<double>(value);
    }

    public double QtyColumnWidth                                // Количество
    {
        get => serializationService[ESerializationKeys.ColQuantityWidth].ParseTo<double>();
        set => serializationService[ESerializationKeys.ColQuantityWidth].SetValue<double>(value);
    }
    /// <summary>
    /// Constant 12-character cap for quantity input, paired with the Decimal checker flag below.
    /// </summary>
    public int QtyMaxLength => 12;

    public EInputDataCheckers AllowedQtyCharacters { get; private set; }

    public double QtyGapColumnWidth                             // Разница
    {
        get => serializationService[ESerializationKeys.ColQuantityGapWidth].ParseTo<double>();
        set => serializationService[ESerializationKeys.ColQuantityGapWidth].SetValue<double>(value);
    }

    public double BalancePriceColumnWidth                       // Балансовая цена
    {
        get => serializationService[ESerializationKeys.ColBalancePriceWidth].ParseTo<double>();
        set => serializationService[ESerializationKeys.ColBalancePriceWidth].SetValue<double>(value);
    }

    public double PriceColumnWidth                              // Цена
    {
        get => serializationService[ESerializationKeys.ColPriceWidth].ParseTo<double>();
        set => serializationService[ESerializationKeys.ColPriceWidth].SetValue<double>(value);
    }

    public double DiscountColumnWidth                           // Скидка (%)
    {
        get => serializationService[ESerializationKeys.ColDiscountWidth].ParseTo<double>();
        set => serializationService[ESerializationKeys.ColDiscountWidth].SetValue<double>(value);
    }

    public double AmountColumnWidth                             // Стоимость
    {
        get => serializationService[ESerializationKeys.ColAmountWidth].ParseTo<double>();
        set => serializationService[ESerializationKeys.ColAmountWidth].SetValue<double>(value);
    }

    public double NoteColumnWidth                               // Примечание
    {
        get => serializationService[ESerializationKeys.ColNoteWidth].ParseTo<double>();
        set => serializationService[ESerializationKeys.ColNoteWidth].SetValue<double>(value);
    }

    // Methods

    public void SaveChanges()
    {
        // Folds the dictionary back into one mask: with Code and Note checked, the result is Code
        // | Note. Any unchecked column loses its bit because the mask starts from None.
        EAdditionalOrdersTableColumns value = EAdditionalOrdersTableColumns.None;
        foreach (var pair in additionalColumns)
        {
            if (pair.Value)
                value |= pair.Key;
        }
        serializationService[ESerializationKeys.AddColumns].SetValue<int>((int)value);
        // Runs after the mask is set, so the new mask and any widths set earlier are already in
        // the service when Update is called.
        serializationService.Update();
    }

    /// <summary>
    /// Returns true when the flag shares any bit with the parsed mask. With mask "12" and a flag
    /// worth 8, 12 &amp; 8 = 8 &gt; 0, so the column is checked; a flag worth 1 gives 0, so it is
    /// not.
    /// </summary>
    private bool Contains(string mask, EAdditionalOrdersTableColumns value)
    {
        return (int.Parse(mask) & (int)value) > 0;
    }
}
