using System.Collections.Generic;
using System.Linq;
using BuildingBlocks.Repositories.Models;
using Telbebex.CommonLibrary.Enums;

namespace Infrastructure.Models.BaseModels
{
    /// <summary>
    /// A line of an operation as read back from a fiscal device: item, quantity, price and discount
    /// (percent); the amount is the discounted value.
    /// </summary>
    public class OperationItemModel : IBaseOperationDetails
    {
        public OperationItemModel()
        {
            Item = new OperationItem();
            Name = string.Empty;
            Note = string.Empty;
        }

        public int Id { get; set; }

        /// <summary>Name of the line as printed.</summary>
        public string Name { get; set; }

        /// <summary>The line's item; created with the line so its fields can be set directly.</summary>
        public OperationItem Item { get; }

        IBaseItem IBaseOperationDetails.Item => Item;

        public decimal Qty { get; set; }
        public EOperationSigns Sign { get; set; }
        public decimal BalancePrice { get; set; }
        public decimal Price { get; set; }
        public decimal BalanceVAT { get; set; }
        public decimal VAT { get; set; }
        public decimal Discount { get; set; }
        public decimal Amount => Qty * Price * (100 - Discount) / 100;
        public string Note { get; set; }

        /// <summary>The item of an operation line.</summary>
        public class OperationItem : IBaseItem
        {
            public int Id { get; set; }
            public string Code { get; set; } = string.Empty;
            public string Barcode { get; set; } = string.Empty;
            public string Name { get; set; } = string.Empty;
            public string Measure { get; set; } = string.Empty;
            public IEnumerable<IBaseItemCode> Codes { get; set; } = Enumerable.Empty<IBaseItemCode>();
            public IBaseGroup Group { get; set; }

            /// <summary>The item's VAT group; created with the item so its fields can be set directly.</summary>
            public OperationVATGroup VATGroup { get; } = new OperationVATGroup();

            IBaseVATGroup IBaseItem.VATGroup => VATGroup;
        }

        /// <summary>The VAT group of an operation line's item.</summary>
        public class OperationVATGroup : IBaseVATGroup
        {
            public int Id { get; set; }
            public string Name { get; set; } = string.Empty;
            public string Code { get; set; } = string.Empty;
            public decimal Value { get; set; }
        }
    }
}
