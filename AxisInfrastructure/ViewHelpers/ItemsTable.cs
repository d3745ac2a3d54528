/*
 * Keeps the view state of an items table: three optional columns (barcode, measure, VAT group)
 * held as check-box flags, and the widths of five columns. The constructor parses the AddColumns
 * setting into a dictionary of flags, and the properties change that dictionary in memory.
 * SaveChanges folds the dictionary back into one integer mask and calls Update. Widths bypass the
 * dictionary and are read and written through the serialization service on each access.
 */
using BuildingBlocks.Services.Serialization;
using BuildingBlocks.Services.Settings;

using AxisInfrastructure.Enums;
using Telbebex.CommonLibrary;
using Telbebex.CommonLibrary.Enums;

using ReactiveUI;
using System;
using System.Collections.Generic;

namespace AxisInfrastructure.ViewHelpers;

public class ItemsTable<SG> : ReactiveObject where SG : Enum
{
    private readonly ISerializationService<SG, ESerializationKeys> serializationService;
    private readonly IDictionary<EAdditionalItemsTableColumns, bool> additionalColumns;

    public ItemsTable(ISerializationService<SG, ESerializationKeys> serializationService)
    {
        this.serializationService = serializationService;
        additionalColumns = new Dictionary<EAdditionalItemsTableColumns, bool>();
        // Each enum member, None included, gets an entry, so later lookups by column cannot fail.
        // The setting is re-read and re-parsed once for every member.
        foreach (EAdditionalItemsTableColumns column in Enum.GetValues(typeof(EAdditionalItemsTableColumns)))
            additionalColumns.Add(column, Contains(serializationService[ESerializationKeys.AddColumns].ParseTo<string>(), column));
    }

    // Properties: Public: Additional Columns - get; set;

    public bool IsBarcodeChecked
    {
        get => additionalColumns[EAdditionalItemsTableColumns.Barcode];
        set
        {
            additionalColumns[EAdditionalItemsTableColumns.Barcode] = value;
            // Notifies bindings only; the choice reaches the setting when SaveChanges is called.
            this.RaisePropertyChanged(nameof(IsBarcodeChecked));
        }
    }

    public bool IsMeasureChecked
    {
        get => additionalColumns[EAdditionalItemsTableColumns.Measure];
        set
        {
            additionalColumns[EAdditionalItemsTableColumns.Measure] = value;
            this.RaisePropertyChanged(nameof(IsMeasureChecked));
        }
    }

    public bool IsVATGroupChecked
    {
        get => additionalColumns[EAdditionalItemsTableColumns.VATGroup];
        set
        {
            additionalColumns[EAdditionalItemsTableColumns.VATGroup] = value;
            this.RaisePropertyChanged(nameof(IsVATGroupChecked));
        }
    }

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

    public double MeasureColumnWidth                              // Ед. изм.
    {
        get => serializationService[ESerializationKeys.ColMeasureWidth].ParseTo<double>();
        set => serializationService[ESerializationKeys.ColMeasureWidth].SetValue<double>(value);
    }

    public double PriceColumnWidth                              // Цена
    {
        get => serializationService[ESerializationKeys.ColPriceWidth].ParseTo<double>();
        set => serializationService[ESerializationKeys.ColPriceWidth].SetValue<double>(value);
    }

    public double VATGroupColumnWidth                           // Группа НДС
    {
        get => serializationService[ESerializationKeys.ColVATGroupWidth].ParseTo<double>();
        set => serializationService[ESerializationKeys.ColVATGroupWidth].SetValue<double>(value);
    }

    // Methods

    public void SaveChanges()
    {
        // Starting from None and ORing in each checked key yields the complete new mask, which
        // replaces the old one rather than merging with it.
        EAdditionalItemsTableColumns value = EAdditionalItemsTableColumns.None;
        foreach (var pair in additionalColumns)
        {
            if (pair.Value)
                value |= pair.Key;
        }
        serializationService[ESerializationKeys.AddColumns].SetValue<int>((int)value);
        serializationService.Update();
    }

    /// <summary>
    /// Tests one flag against the stored mask. With mask "5" and a flag worth 4, 5 &amp; 4 = 4 &gt;
    /// 0, so the column counts as checked; a flag worth 2 gives 0 and does not. int.Parse throws a
    /// FormatException if the stored text is not an integer, which stops the constructor.
    /// </summary>
    private bool Contains(string mask, EAdditionalItemsTableColumns value)
    {
        return (int.Parse(mask) & (int)value) > 0;
    }
}
