/*
 * Builds the per-group sets of stored settings: InitSerializationData replaces the inherited
 * serializationData dictionary and fills it, group by group, with SerializationElement entries,
 * each bound to the shared storage, its key, the group and a starting value given as a string. It
 * then hands the same group to AddViewHelpersData, which adds a second set of keys to that
 * dictionary. Both methods write with Dictionary.Add, so a key added twice for one group would
 * throw ArgumentException; the two key sets shown for each group do not overlap. A group matched
 * by no case ends up with an empty dictionary.
 */
using System;
using System.Collections.Generic;

using AxisInfrastructure.Enums;
using BuildingBlocks.Repositories;
using BuildingBlocks.Services.Serialization;
using Infrastructure.Services.Serialization;
using My100R_Avalonia11.Enums;

namespace My100R_Avalonia11.Services.Serialization
{
	/// <summary>
	/// Represents service for serialization
	/// </summary>
	public class SerializationService : AbstractSerializationService<ESerializationGroups, ESerializationKeys>
	{
		/// <summary>
		/// Initialize base serialization service
		/// </summary>
		/// <param name="storage">Serialization repository</param>
		public SerializationService(ISerializationRepository storage) : base(storage)
		{
		}

		/// <summary>
		/// Init serialization data
		/// </summary>
		/// <param name="group">Serialization group</param>
		public override void InitSerializationData(ESerializationGroups group)
		{
			// A new dictionary on every call drops the elements of any group loaded before, so
			// only the last group passed in is held at a time.
			serializationData = new Dictionary<ESerializationKeys, ISerializationElement>();

			// Each case adds the keys that group uses; the same key, such as PartnerName, can
			// appear in several groups with a different starting value, because every element also
			// carries its group.
			switch (group)
			{
				// Наименования
				case ESerializationGroups.ItemsNomenclature:
					// ColumnsWidth and SortColumn start at "0"; the remaining entries here are
					// column-width style numbers kept as strings, for example Code at "35" and
					// Name at "90".
					serializationData.Add(ESerializationKeys.ColumnsWidth, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColumnsWidth, group, "0"));
					serializationData.Add(ESerializationKeys.SortColumn, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.SortColumn, group, "0"));
					serializationData.Add(ESerializationKeys.Code, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Code, group, "35"));
					serializationData.Add(ESerializationKeys.Name, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Name, group, "90"));
					serializationData.Add(ESerializationKeys.ItemPrice, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ItemPrice, group, "60"));
					serializationData.Add(ESerializationKeys.Quantity, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Quantity, group, "60"));
					serializationData.Add(ESerializationKeys.MeasureName, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.MeasureName, group, "35"));
					break;

				// Партнеры
				case ESerializationGroups.PartnersNomenclature:
					// The partners list uses its own widths, so PartnerName starts at "100" here
					// but at "50" in the Invoice group.
					serializationData.Add(ESerializationKeys.ColumnsWidth, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColumnsWidth, group, "0"));
					serializationData.Add(ESerializationKeys.SortColumn, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.SortColumn, group, "0"));
					serializationData.Add(ESerializationKeys.PartnerCode, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.PartnerCode, group, "90"));
					serializationData.Add(ESerializationKeys.PartnerName, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.PartnerName, group, "100"));
					serializationData.Add(ESerializationKeys.PartnerFullName, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.PartnerFullName, group, "150"));
					serializationData.Add(ESerializationKeys.Telephone, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Telephone, group, "75"));
					serializationData.Add(ESerializationKeys.DiscountCard, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.DiscountCard, group, "75"));
					serializationData.Add(ESerializationKeys.EDPNumber, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.EDPNumber, group, "65"));
					serializationData.Add(ESerializationKeys.Address, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Address, group, "80"));
					serializationData.Add(ESerializationKeys.Website, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Website, group, "90"));
					break;

				// Накладные
				case ESerializationGroups.Invoice:
					// Invoice keys mix column widths with SortDirection and a date filter, and it
					// has no SortColumn entry.
					serializationData.Add(ESerializationKeys.Date, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Date, group, "75"));
					serializationData.Add(ESerializationKeys.DocumentNumber, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.DocumentNumber, group, "100"));
					serializationData.Add(ESerializationKeys.OperationName, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.OperationName, group, "150"));
					serializationData.Add(ESerializationKeys.PartnerName, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.PartnerName, group, "50"));
					serializationData.Add(ESerializationKeys.PartnerFullName, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.PartnerFullName, group, "70"));
					serializationData.Add(ESerializationKeys.Telephone, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Telephone, group, "50"));
					serializationData.Add(ESerializationKeys.ColumnsDiscAdd, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColumnsDiscAdd, group, "66"));
					serializationData.Add(ESerializationKeys.NomenclatureName, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.NomenclatureName, group, "85"));
					serializationData.Add(ESerializationKeys.Note, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Note, group, "100"));
					serializationData.Add(ESerializationKeys.ColumnsWidth, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColumnsWidth, group, "0"));
					serializationData.Add(ESerializationKeys.SortDirection, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.SortDirection, group, "0"));
					// StartFilter and EndFilter both start as the moment of this call, formatted
					// by DateTime.ToString with the current culture, so until they are changed the
					// filter covers a single point in time.
					serializationData.Add(ESerializationKeys.StartFilter, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.StartFilter, group, DateTime.Now.ToString()));
					serializationData.Add(ESerializationKeys.EndFilter, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.EndFilter, group, DateTime.Now.ToString()));
					break;

				// Отчеты
				case ESerializationGroups.Report:
					// Reports get sorting and date filter keys only, with no column widths.
					serializationData.Add(ESerializationKeys.SortColumn, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.SortColumn, group, "0"));
					serializationData.Add(ESerializationKeys.SortDirection, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.SortDirection, group, "0"));
					serializationData.Add(ESerializationKeys.StartFilter, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.StartFilter, group, DateTime.Now.ToString()));
					serializationData.Add(ESerializationKeys.EndFilter, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.EndFilter, group, DateTime.Now.ToString()));
					break;

				// Работа на кассе
				case ESerializationGroups.POSScreen:
					// The cash register screen starts with TouchPanelMode "1" and
					// ColumnsSortingType "false", the same values the Revision group gets below.
					serializationData.Add(ESerializationKeys.ColumnsWidth, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColumnsWidth, group, "0"));
					serializationData.Add(ESerializationKeys.ColumnsSortingType, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColumnsSortingType, group, "false"));
					serializationData.Add(ESerializationKeys.TouchPanelMode, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.TouchPanelMode, group, "1"));
					serializationData.Add(ESerializationKeys.SortColumn, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.SortColumn, group, "0"));
					break;

				// Печать
				case ESerializationGroups.Print:
					// Print holds only the template name, starting as an empty string.
					serializationData.Add(ESerializationKeys.TemplateName, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.TemplateName, group, string.Empty));
					break;

				// Операции
				case ESerializationGroups.Sale:
				// Sale, Purchase, Refund and Revision share one case and one key set; only the
				// first three values differ, and only for Revision.
				case ESerializationGroups.Purchase:
				case ESerializationGroups.Refund:
				case ESerializationGroups.Revision:
					// Each ternary gives Revision its own value: Revision gets ColumnsWidth "8",
					// ColumnsSortingType "false" and TouchPanelMode "1", while Sale, Purchase and
					// Refund get "0", "true" and "-1".
					serializationData.Add(ESerializationKeys.ColumnsWidth, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColumnsWidth, group, group == ESerializationGroups.Revision ? "8" : "0"));
					serializationData.Add(ESerializationKeys.ColumnsSortingType, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ColumnsSortingType, group, group == ESerializationGroups.Revision ? "false" : "true"));
					serializationData.Add(ESerializationKeys.TouchPanelMode, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.TouchPanelMode, group, group == ESerializationGroups.Revision ? "1" : "-1"));
					// From Price onwards all four operation groups share the same starting widths,
					// for example Name "110" and PriceAndSum "145".
					serializationData.Add(ESerializationKeys.Price, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Price, group, "35"));
					serializationData.Add(ESerializationKeys.Code, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Code, group, "70"));
					serializationData.Add(ESerializationKeys.Name, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Name, group, "110"));
					serializationData.Add(ESerializationKeys.ItemPrice, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.ItemPrice, group, "80"));
					serializationData.Add(ESerializationKeys.PurchasePrice, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.PurchasePrice, group, "80"));
					serializationData.Add(ESerializationKeys.Sum, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Sum, group, "80"));
					serializationData.Add(ESerializationKeys.SumDiscAdd, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.SumDiscAdd, group, "80"));
					serializationData.Add(ESerializationKeys.PurchaseInFiats, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.PurchaseInFiats, group, "80"));
					serializationData.Add(ESerializationKeys.Quantity, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.Quantity, group, "80"));
					serializationData.Add(ESerializationKeys.SumByFiatCurrency, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.SumByFiatCurrency, group, "80"));
					serializationData.Add(ESerializationKeys.PriceAndSum, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.PriceAndSum, group, "145"));
					serializationData.Add(ESerializationKeys.NumberDE, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.NumberDE, group, "100"));
					serializationData.Add(ESerializationKeys.AutoRepricingMode, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, ESerializationKeys.AutoRepricingMode, group, "0"));
					break;

				// Any other group adds nothing here; it still passes through AddViewHelpersData,
				// which has no case for it either.
				default:
					break;
			}

			// Runs after the switch so the helper keys go into the same dictionary just filled,
			// not into a replaced one.
			AddViewHelpersData(group);
		}

		/// <summary>
		/// Adds the keys the shared tables and view models (orders, items, partners and documents tables,
		/// operations, reports, print view) read for the group, with their starting values.
		/// </summary>
		/// <param name="group">Serialization group</param>
		private void AddViewHelpersData(ESerializationGroups group)
		{
			// The local Add captures group and builds the same SerializationElement as the calls
			// in InitSerializationData, so each line below needs only a key and its starting
			// value.
			void Add(ESerializationKeys key, string value) =>
				serializationData.Add(key, new SerializationElement<ESerializationGroups, ESerializationKeys>(storage, key, group, value));

			// No default branch: a group not listed gets no helper keys.
			switch (group)
			{
				case ESerializationGroups.Sale:
				case ESerializationGroups.Purchase:
				case ESerializationGroups.Refund:
				case ESerializationGroups.Revision:
				// POSScreen shares the operation groups' helper set even though
				// InitSerializationData gives it a smaller key set.
				case ESerializationGroups.POSScreen:
					Add(ESerializationKeys.AddColumns, "0");
					Add(ESerializationKeys.ColCodeWidth, "70");
					Add(ESerializationKeys.ColBarcodeWidth, "110");
					Add(ESerializationKeys.ColMeasureWidth, "80");
					Add(ESerializationKeys.ColStoreQuantityWidth, "80");
					Add(ESerializationKeys.ColQuantityWidth, "80");
					Add(ESerializationKeys.ColQuantityGapWidth, "80");
					Add(ESerializationKeys.ColBalancePriceWidth, "80");
					Add(ESerializationKeys.ColPriceWidth, "80");
					Add(ESerializationKeys.ColDiscountWidth, "80");
					Add(ESerializationKeys.ColAmountWidth, "145");
					Add(ESerializationKeys.ColNoteWidth, "100");
					// The flag is stored as bool.FalseString, the text "False", and not as the
					// lowercase "false" used for ColumnsSortingType.
					Add(ESerializationKeys.ChoiceOfPartnerIsEnabled, bool.FalseString);
					// LastPartnerID starts at "0".
					Add(ESerializationKeys.LastPartnerID, "0");
					break;
				// Invoice adds its own column widths plus a selected period and a date range.
				case ESerializationGroups.Invoice:
					Add(ESerializationKeys.ColAcctWidth, "75");
					Add(ESerializationKeys.ColDateWidth, "100");
					Add(ESerializationKeys.ColCityWidth, "50");
					Add(ESerializationKeys.ColAddressWidth, "70");
					Add(ESerializationKeys.ColPhoneWidth, "50");
					Add(ESerializationKeys.ColSumWidth, "66");
					Add(ESerializationKeys.ColDocumentNumberWidth, "85");
					Add(ESerializationKeys.ColDocumentDateWidth, "100");
					Add(ESerializationKeys.AddColumns, "0");
					Add(ESerializationKeys.SelectedPeriod, "0");
					// DateFrom and DateTo are set, like StartFilter and EndFilter, to the
					// culture-formatted time of this call.
					Add(ESerializationKeys.DateFrom, DateTime.Now.ToString());
					Add(ESerializationKeys.DateTo, DateTime.Now.ToString());
					break;
				case ESerializationGroups.Report:
					// The report group starts with group id "0", period "0" and the same
					// current-time date range.
					Add(ESerializationKeys.SelectedGroupId, "0");
					Add(ESerializationKeys.SelectedPeriod, "0");
					Add(ESerializationKeys.DateFrom, DateTime.Now.ToString());
					Add(ESerializationKeys.DateTo, DateTime.Now.ToString());
					break;
				// The item list's helper widths match its first-set widths, such as code "35" and
				// price "60".
				case ESerializationGroups.ItemsNomenclature:
					Add(ESerializationKeys.AddColumns, "0");
					Add(ESerializationKeys.ColCodeWidth, "35");
					Add(ESerializationKeys.ColBarcodeWidth, "90");
					Add(ESerializationKeys.ColMeasureWidth, "60");
					Add(ESerializationKeys.ColPriceWidth, "60");
					Add(ESerializationKeys.ColVATGroupWidth, "35");
					break;
				// The partner list gets its own column-width keys, starting from "65" to "150".
				case ESerializationGroups.PartnersNomenclature:
					Add(ESerializationKeys.AddColumns, "0");
					Add(ESerializationKeys.ColPrincipalWidth, "90");
					Add(ESerializationKeys.ColPhoneWidth, "100");
					Add(ESerializationKeys.ColCityWidth, "150");
					Add(ESerializationKeys.ColAddressWidth, "75");
					Add(ESerializationKeys.ColTaxNumberWidth, "75");
					Add(ESerializationKeys.ColVATNumberWidth, "65");
					Add(ESerializationKeys.ColEMailWidth, "80");
					Add(ESerializationKeys.ColDiscountCardWidth, "90");
					break;
				// The last selected printer starts as an empty string.
				case ESerializationGroups.Print:
					Add(ESerializationKeys.LastSelectedPrinter, string.Empty);
					break;
			}
		}
	}
}
