/*
 * Describes one line of an order as the user edits it. It holds codes, a chosen measure,
 * quantities as numbers and as text, a note, and change notifications. The storage and print
 * stages read this line: they convert Qty by SelectedMeasure.Multiplier, skip lines whose Id is
 * not above 0, and take the stored product through GetDomainModel.
 */
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Models;
using Telbebex.CommonLibrary.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace AxisInfrastructure.Interfaces
{
    public interface IAxisOrderItem : IBaseOperationDetails,
        ICasting<IAxisOrderItem>,
        INotifyPropertyChanged
    {
        string Code { get; }
        string Barcode { get; }
        string Name { get; set; }

        IReadOnlyList<IAxisItemCode> Measures { get; }
        /// <summary>
        /// The storage stages multiply Qty by this measure's Multiplier to get base units.
        /// </summary>
        IAxisItemCode SelectedMeasure { get; set; }

        EBarcodeTypes BarcodeType { get; }

        decimal Qty { get; set; }
        decimal BalanceQty { get; }
        /// <summary>
        /// QtyGap comes with the counted and balance quantities. The stock-taking storage stage
        /// works out its own gap from Qty and BalanceQty.
        /// </summary>
        decimal QtyGap { get; }

        string QtyString { get; set; }
        string BalanceQtyString { get; }
        string QtyGapString { get; }

        string Note { get; set; }

        event Action<IAxisOrderItem, string, object> InvalidProperty;

        void SetItem(IAxisItem item);

        void UpdatePrice(decimal newPrice);

        /// <summary>
        /// Gives the line the id its stored operation line got.
        /// </summary>
        /// <param name="id">Id of the stored operation line.</param>
        void UpdateId(int id);

        /// <summary>
        /// The stages call this with IAxisOperationProduct to reach the stored product behind the
        /// line.
        /// </summary>
        T GetDomainModel<T>();

        void InvokePropertyChangedEvent(string propertyName);

        /// <summary>
        /// Builds the line's print data asynchronously.
        /// </summary>
        Task<IAxisPrintItem> GetPrintViewData();
    }
}
