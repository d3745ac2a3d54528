using BuildingBlocks.Services.Document;

namespace Infrastructure.Models.Document
{
    /// <summary>
    /// Printable table whose rows must match the column count at the time they are added.
    /// </summary>
    public class TableModel : ITable
    {
        private List<ITableCell> columns;
        private List<string[]> rows;


        /// <summary>
        /// Create new instance of Document Table model
        /// </summary>
        public TableModel()
        {
            columns = new List<ITableCell>();
            rows = new List<string[]>();
        }


        public IReadOnlyList<ITableCell> Columns => columns;

        /// <summary>
        /// The row arrays are shared, not copied; changing one affects every table that holds it.
        /// </summary>
        public IReadOnlyList<string[]> Rows => rows;


        /// <summary>
        /// Add a column to the table
        /// </summary>
        /// <param name="headerCell">Add a column</param>
        public void AddColumn(ITableCell headerCell)
        {
            columns.Add(headerCell);
        }

        /// <summary>
        /// Add rows to the table
        /// </summary>
        /// <exception cref="Exception">The exception is found in the method. Message - The number of row elements does not match the number of columns!</exception>
        public void AddRow(string[] content)
        {
            // Add every column before any row, since each row is checked against the current
            // column count.
            if (Columns.Count != content.Length)
            {
                throw new Exception("The number of row elements does not match the number of columns!");
            }

            rows.Add(content);
        }

        /// <summary>
        /// Refresh Table
        /// </summary>
        public void Refresh()
        {
            columns.Clear();
            // A new row list is created instead of clearing, so lists already read through Rows
            // keep their old contents.
            rows = new List<string[]>();
        }

        /// <summary>
        /// Clone the data from an instance
        /// </summary>
        public ITable Clone()
        {
            TableModel resultTable = new();

            foreach (var column in Columns)
            {
                resultTable.AddColumn(column.Clone());
            }

            foreach (var row in Rows)
            {
                // Rows are added by reference; only the cells are deep-cloned.
                resultTable.AddRow(row);
            }

            return resultTable;
        }

        /// <summary>
        /// Copy the data from an instance
        /// </summary>
        /// <param name="data">An instance of the table</param>
        public void Copy(ITable data)
        {
            // Clearing first lets a table be copied from itself without duplicating entries.
            Refresh();
            foreach (var column in data.Columns)
            {
                AddColumn(column.Clone());
            }

            foreach (var row in data.Rows)
            {
                AddRow(row);
            }
        }
    }
}
