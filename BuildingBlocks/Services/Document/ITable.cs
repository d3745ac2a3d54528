using System.Collections.Generic;

namespace BuildingBlocks.Services.Document
{
    /// <summary>
    /// The items table of a document.
    /// </summary>
    public interface ITable
    {
        /// <summary>
        /// Header cells.
        /// </summary>
        IReadOnlyList<ITableCell> Columns { get; }

        /// <summary>
        /// Rows.
        /// </summary>
        IReadOnlyList<string[]> Rows { get; }

        /// <summary>
        /// Adds a column.
        /// </summary>
        void AddColumn(ITableCell headerCell);

        /// <summary>
        /// Adds a row.
        /// </summary>
        void AddRow(string[] content);

        /// <summary>
        /// Removes every column and row.
        /// </summary>
        void Refresh();

        /// <summary>
        /// A copy of the table.
        /// </summary>
        ITable Clone();

        /// <summary>
        /// Takes over the data of another table.
        /// </summary>
        void Copy(ITable data);
    }
}
