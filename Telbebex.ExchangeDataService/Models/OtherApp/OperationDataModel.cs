/*
 * Reads delimited text of five-column operation rows and groups the parsed rows by their Acct
 * value. FillExchangeData first detects the column separator from the whole text. It then parses
 * each non-empty line with the row model and stops at the first bad line, recording why in
 * ParseDataStatus and IncorrectDataDescription. PrepareExchangeData writes the grouped rows back
 * out with a chosen separator, throwing if a row lacks a product, a positive quantity and price,
 * or a partner identifier. FillExchangeData must run first, since PrepareExchangeData reads only
 * ExchangeData.
 */
using Telbebex.CommonLibrary.Helpers.Validator;
using Telbebex.ExchangeDataService.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telbebex.ExchangeDataService.Models.OtherApp
{
    public class OperationDataModel
    {
        public OperationDataModel()
        {
            // The status starts as successful, so it reads true until a parse fails.
            ParseDataStatus = new StatusModel();
            ParseDataStatus.IsSuccess = true;
            ExchangeData = new Dictionary<int, List<OperationRowModel>>();
        }

        public StatusModel ParseDataStatus { get; internal set; }

        /// <summary>
        /// Set only when a line fails to parse. It then holds that line's own status: either a
        /// format error for a wrong field count, or the failing field's text and position.
        /// </summary>
        public StatusModel IncorrectDataDescription { get; internal set; }

        public Dictionary<int, List<OperationRowModel>> ExchangeData { get; private set; }

        public bool FillExchangeData(string data)
        {
            char separator = GetSeparator(data);
            /// If the data is incorrect, parse is failed and the exception is stored
            if (separator == char.MinValue)
            {
                // char.MinValue is how GetSeparator reports that no separator matched.
                // ExchangeData is left untouched in that case.
                ParseDataStatus.ExceptionData = new FormatException("Incorrect data format!!!");
                ParseDataStatus.IsSuccess = false;
                return ParseDataStatus.IsSuccess.Value;
            }
            OperationRowModel operationRow = null;
            StatusModel returnModel = null;
            // Lines ending in \r keep it here; the row parser trims it off along with other
            // surrounding whitespace.
            string[] exchangeRows = data.Split('\n');
            for (int index = 0; index < exchangeRows.Length; index++)
            {
                // Empty lines are skipped but still counted. The index reported for a bad line is
                // therefore its zero-based position among all lines, blank ones included.
                if (!string.IsNullOrEmpty(exchangeRows[index]))
                {
                    operationRow = new OperationRowModel();                    
                    returnModel = operationRow.ParseData(exchangeRows[index], separator);
                    /// If the data is correct, it adds in the exchange data dictionary by account ID
                    if (returnModel.IsSuccess.Value)
                    {
                        // Rows are grouped by Acct in the order they appear. This method does not
                        // clear ExchangeData, so a second call adds to the rows from the first.
                        if (ExchangeData.ContainsKey(operationRow.Acct))
                        {
                            ExchangeData[operationRow.Acct].Add(operationRow);
                        }
                        else
                        {
                            ExchangeData.Add(operationRow.Acct, new List<OperationRowModel>() { operationRow });
                        }
                    }
                    /// If the data is incorrect, parse is failed and the exception is stored
                    else
                    {
                        // Parsing stops at the first bad line, and rows added before it stay in
                        // ExchangeData.
                        ParseDataStatus.ExceptionData = new InvalidExchangeRowException(exchangeRows[index], index);
                        IncorrectDataDescription = returnModel;
                        ParseDataStatus.IsSuccess = false;                        
                        return ParseDataStatus.IsSuccess.Value;
                    }
                }
            }                        
            ParseDataStatus.IsSuccess = true;
            return ParseDataStatus.IsSuccess.Value;
        }

        /// <summary>
        /// Each row becomes Acct, product, quantity and price, each followed by the separator, then
        /// one partner identifier and a newline; with the default separator a row looks like 7 |
        /// &lt;barcode&gt; | 2 | 3.5 | &lt;tax number&gt;. A barcode is preferred over a name, and
        /// a tax number over a VAT number, e-mail or name. Quantity and price use the current
        /// culture's number format. A missing product or partner, or a quantity or price of zero or
        /// less, throws and discards the text built so far.
        /// </summary>
        public string PrepareExchangeData(string separator = " | ")
        {
            string exchangeRow = string.Empty;
            foreach (var exchangeData in ExchangeData)
            {            
                foreach (var item in ExchangeData[exchangeData.Key])
                {
                    exchangeRow += $"{item.Acct}{separator}";
                    if (!string.IsNullOrEmpty(item.ProductBarcode))
                    {
                        exchangeRow += $"{item.ProductBarcode}{separator}";
                    }
                    else if (!string.IsNullOrEmpty(item.ProductName))
                    {
                        exchangeRow += $"{item.ProductName}{separator}";
                    }
                    else
                    {
                        throw new ProductNameOrProductBarcodeIsEmptyException();
                    }

                    if (item.Qtty <= 0 || item.Price <= 0)
                    {
                        throw new QtyOrPriceIsNegativeOrZeroException();
                    }
                    exchangeRow += item.Qtty + separator;
                    exchangeRow += item.Price + separator;

                    if (!string.IsNullOrEmpty(item.PartnerTaxNumber))
                    {
                        exchangeRow += item.PartnerTaxNumber;
                    }
                    else if (!string.IsNullOrEmpty(item.PartnerVATNumber))
                    {
                        exchangeRow += item.PartnerVATNumber;
                    }
                    else if (!string.IsNullOrEmpty(item.PartnerEMail))
                    {
                        exchangeRow += item.PartnerEMail;
                    }
                    else if (!string.IsNullOrEmpty(item.PartnerName))
                    {
                        exchangeRow += item.PartnerName;
                    }
                    else
                    {
                        throw new PartnerTaxNumber_VATNumber_EmailOrNameIsEmptyException();
                    }
                    exchangeRow += $"\n";
                }
            }
            return exchangeRow;
        }

        /// <summary>
        /// Getting the separator by showing counts for all separators
        /// </summary>
        /// <param name="data">Exchange data</param>
        /// <param name="columnsCount">columns count</param>
        /// <returns>Separator or empty</returns>
        private char GetSeparator(string data, int columnsCount = 5)
        {
            // Each count starts at int.MaxValue and keeps the smallest per-row count among rows
            // that contain that character. Rows without the character, such as blank lines, leave
            // its count unchanged, and a row with extra separators does not raise the minimum.
            int commasCount = int.MaxValue;
            int semicolonssCount = int.MaxValue;
            int verticalLinesCount = int.MaxValue;
            int tabsCount = int.MaxValue;

            string[] rows = data.Split(char.Parse("\n"));

            foreach (var row in rows)
            {
                if (row.Contains(";"))
                {
                    int semicolonRowCount = 0;
                    for (int i = 0; i < row.Length; i++)
                    {
                        // Text between double quotes is skipped, so separators inside a quoted
                        // field are not counted. After the skip, i sits on the closing quote,
                        // which the check below ignores. For the row 1;"A, B";2;3,50;X this gives
                        // four semicolons and one comma.
                        if (row[i] == '"')
                        {
                            i++;
                            while (i < row.Count() && row[i] != '"')
                            {
                                i++;
                                continue;
                            }
                        }
                        if (i < row.Length && row[i] == ';')
                        {
                            semicolonRowCount++;
                        }
                    }
                    if (semicolonssCount > semicolonRowCount)
                    {
                        semicolonssCount = semicolonRowCount;
                    }
                }

                if (row.Contains(","))
                {
                    int commasRowCount = 0;
                    for (int i = 0; i < row.Length; i++)
                    {
                        if (row[i] == '"')
                        {
                            i++;
                            while (i < row.Count() && row[i] != '"')
                            {
                                i++;
                                continue;
                            }
                        }
                        if (i < row.Length && row[i] == ',')
                        {
                            commasRowCount++;
                        }
                    }
                    if (commasCount > commasRowCount)
                    {
                        commasCount = commasRowCount;
                    }
                }

                if (row.Contains("|"))
                {
                    int postPipeRowCount = 0;
                    for (int i = 0; i < row.Length; i++)
                    {
                        if (row[i] == '"')
                        {
                            i++;
                            while (i < row.Count() && row[i] != '"')
                            {
                                i++;
                                continue;
                            }
                        }
                        if (i < row.Length && row[i] == '|')
                        {
                            postPipeRowCount++;
                        }
                    }
                    if (verticalLinesCount > postPipeRowCount)
                    {
                        verticalLinesCount = postPipeRowCount;
                    }
                }

                if (row.Contains("\t"))
                {
                    int tabsRowCount = 0;
                    for (int i = 0; i < row.Length; i++)
                    {
                        if (row[i] == '"')
                        {
                            i++;
                            while (i < row.Count() && row[i] != '"')
                            {
                                i++;
                                continue;
                            }
                        }
                        if (i < row.Length && row[i] == char.Parse("\t"))
                        {
                            tabsRowCount++;
                        }
                    }
                    if (tabsCount > tabsRowCount)
                    {
                        tabsCount = tabsRowCount;
                    }
                }
            }

            // A separator is chosen when its minimum equals columnsCount - 1, which is four for
            // the default five columns. Separators are tried in the order comma, semicolon, pipe,
            // tab. In the example above, the comma minimum of 1 fails and the semicolon minimum of
            // 4 returns ';'.
            if (commasCount == columnsCount - 1)
            {
                return ',';
            }
            if (semicolonssCount == columnsCount - 1)
            {
                return ';';
            }
            if (verticalLinesCount == columnsCount - 1)
            {
                return '|';
            }
            if (tabsCount == columnsCount - 1)
            {
                return char.Parse("\t");
            }

            return char.MinValue;
        }
    }
}
