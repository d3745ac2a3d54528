using BuildingBlocks.Enums;
using BuildingBlocks.Services.Document;

namespace Infrastructure.Models.Document
{
    /// <summary>
    /// Single table cell; a left alignment means the cell was made with the value-type constructor.
    /// </summary>
    public class TableCellModel : ITableCell
    {
        /// <summary>
        /// Create new instance of Document Table cell model
        /// </summary>         
        public TableCellModel(string value, Type valueType)
        {
            Value = value;
            ValueType = valueType;
            HorizontalAlignment = EHorizontalAlignments.Left;
        }

        /// <summary>
        /// Create new instance of Document Table cell model
        /// </summary> 
        public TableCellModel(string value, EHorizontalAlignments horizontalAlignment)
        {
            Value = value;
            // The alignment-based constructor does not track the value type, so it uses object.
            ValueType = typeof(object);
            HorizontalAlignment = horizontalAlignment;
        }


        public string Value { get; private set; }

        public Type ValueType { get; private set; }

        public EHorizontalAlignments HorizontalAlignment { get; private set; }

        /// <summary>
        /// Clone the data from an instance
        /// </summary>
        public ITableCell Clone()
        {
            // Clone picks the constructor from the alignment, so a left-aligned cell keeps its
            // type while any other cell gets object as its type.
            if (HorizontalAlignment == EHorizontalAlignments.Left)
            {
                return new TableCellModel(Value, ValueType);
            }

            return new TableCellModel(Value, HorizontalAlignment);
        }

        /// <summary>
        /// Copy the data from an instance
        /// </summary>
        /// <param name="data">An instance of the table cell</param>
        public void Copy(ITableCell data)
        {
            // Copy, unlike Clone, keeps alignment and value type together, whatever their values.
            Value = data.Value;
            ValueType = data.ValueType;
            HorizontalAlignment = data.HorizontalAlignment;
        }
    }
}
