/*
 * Holds the view state of a documents table: which optional columns (city, address, phone) are
 * shown and how wide each column is. The constructor reads the optional-column choices once from
 * the AddColumns setting into a dictionary. The check-box properties change them in memory, and
 * SaveChanges writes them back as one bit mask. Column widths are not cached: each get and set
 * goes straight to that column's serialization service entry.
 */
using BuildingBlocks.Services.Serialization;
using BuildingBlocks.Services.Settings;

using AxisInfrastructure.Enums;
using AxisInfrastructure.Extensions;
using Telbebex.CommonLibrary;
using Telbebex.CommonLibrary.Enums;
using Telbebex.CommonLibrary.Models.Databases;

using ReactiveUI;
using System;
using System.Collections.Generic;

namespace AxisInfrastructure.ViewHelpers;

public class DocumentsTable<SG> : ReactiveObject where SG : Enum
{
    private readonly ISerializationService<SG, ESerializationKeys> serializationService;
    /// <summary>
    /// Holds one entry per member of EAdditionalDocumentColumns, filled in the constructor, so the
    /// check-box lookups never miss a key. It is the only record of the current choices until
    /// SaveChanges runs.
    /// </summary>
    private readonly IDictionary<EAdditionalDocumentColumns, bool> additionalColumns;

    public DocumentsTable(ISerializationService<SG, ESerializationKeys> serializationService)
    {
        this.serializationService = serializationService;
        additionalColumns = new Dictionary<EAdditionalDocumentColumns, bool>();
        // Enum.GetValues also yields None, so None gets an entry too. Each member is tested
        // against the stored setting, read as a string, by the Contains extension from
        // AxisInfrastructure.Extensions.
        foreach (EAdditionalDocumentColumns column in Enum.GetValues(typeof(EAdditionalDocumentColumns)))
            additionalColumns.Add(column, column.Contains(serializationService[ESerializationKeys.AddColumns].ParseTo<string>()));
    }

    // Properties: Public: Additional Columns - get; set;

    public bool IsCityChecked
    {
        get => additionalColumns[EAdditionalDocumentColumns.City];
        set
        {
            additionalColumns[EAdditionalDocumentColumns.City] = value;
            // Raising PropertyChanged lets bound check boxes refresh; the choice is not written to
            // the setting here, only in SaveChanges.
            this.RaisePropertyChanged(nameof(IsCityChecked));
        }
    }

    public bool IsAddressChecked
    {
        get => additionalColumns[EAdditionalDocumentColumns.Address];
        set
        {
            additionalColumns[EAdditionalDocumentColumns.Address] = value;
            this.RaisePropertyChanged(nameof(IsAddressChecked));
        }
    }

    public bool IsPhoneChecked
    {
        get => additionalColumns[EAdditionalDocumentColumns.Phone];
        set
        {
            additionalColumns[EAdditionalDocumentColumns.Phone] = value;
            this.RaisePropertyChanged(nameof(IsPhoneChecked));
        }
    }

    // Properties: Public: Column Width - get; set;

    public double AcctColumnWidth                               // Аккаунт
    {
        // Reads through the service on every access. Width setters call SetValue but not Update,
        // which this class calls only in SaveChanges. Width properties raise no PropertyChanged.
        get => serializationService[ESerializationKeys.ColAcctWidth].ParseTo<double>();
        set => serializationService[ESerializationKeys.ColAcctWidth].SetValue<double>(value);
    }

    public double DateColumnWidth                               // Дата
    {
        get => serializationService[ESerializationKeys.ColDateWidth].ParseTo<double>();
        set => serializationService[ESerializationKeys.ColDateWidth].SetValue<double>(value);
    }

    public double CityColumnWidth                               // Город
    {
        get => serializationService[ESerializationKeys.ColCityWidth].ParseTo<double>();
        set => serializationService[ESerializationKeys.ColCityWidth].SetValue<double>(value);
    }

    public double AddressColumnWidth                            // Адрес
    {
        get => serializationService[ESerializationKeys.ColAddressWidth].ParseTo<double>();
        set => serializationService[ESerializationKeys.ColAddressWidth].SetValue<double>(value);
    }

    public double PhoneColumnWidth                              // Телефон
    {
        get => serializationService[ESerializationKeys.ColPhoneWidth].ParseTo<double>();
        set => serializationService[ESerializationKeys.ColPhoneWidth].SetValue<double>(value);
    }

    public double AmountColumnWidth                             // Сумма
    {
        get => serializationService[ESerializationKeys.ColSumWidth].ParseTo<double>();
        set => serializationService[ESerializationKeys.ColSumWidth].SetValue<double>(value);
    }

    public double DocumentNumberColumnWidth                     // Номер документа
    {
        get => serializationService[ESerializationKeys.ColDocumentNumberWidth].ParseTo<double>();
        set => serializationService[ESerializationKeys.ColDocumentNumberWidth].SetValue<double>(value);
    }

    public double DocumentDateColumnWidth                       // Дата документа
    {
        get => serializationService[ESerializationKeys.ColDocumentDateWidth].ParseTo<double>();
        set => serializationService[ESerializationKeys.ColDocumentDateWidth].SetValue<double>(value);
    }

    // Methods

    public void SaveChanges()
    {
        // Builds the mask from scratch, so unchecked columns drop out: if City and Phone are
        // checked, the result is City | Phone and Address's bit is absent.
        EAdditionalDocumentColumns value = EAdditionalDocumentColumns.None;
        foreach (var pair in additionalColumns)
        {
            if (pair.Value)
                value |= pair.Key;
        }
        // Stores the mask as an int, while the constructor reads the same key back as a string.
        serializationService[ESerializationKeys.AddColumns].SetValue<int>((int)value);
        serializationService.Update();
    }
}
