using System;
using BuildingBlocks.Enums;

namespace BuildingBlocks.Services.Document
{
    /// <summary>
    /// A header cell of a document table.
    /// </summary>
    public interface ITableCell
    {
        /// <summary>
        /// Text of the cell.
        /// </summary>
        string Value { get; }

        /// <summary>
        /// Type of the column's values.
        /// </summary>
        Type ValueType { get; }

        /// <summary>
        /// Horizontal alignment of the column.
        /// </summary>
        EHorizontalAlignments HorizontalAlignment { get; }

        /// <summary>
        /// A copy of the cell.
        /// </summary>
        ITableCell Clone();

        /// <summary>
        /// Takes over the data of another cell.
        /// </summary>
        void Copy(ITableCell data);
    }
}
