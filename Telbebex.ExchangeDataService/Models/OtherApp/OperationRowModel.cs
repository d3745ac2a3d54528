/*
 * Parses one delimited line of five fields into Acct, a product barcode or name, quantity, price
 * and one partner identifier. ParseData cuts the line with the private Split, which honours
 * double-quoted fields, then fills the properties in field order. It reports the result as a
 * status object instead of throwing.
 */
using Telbebex.CommonLibrary.Helpers.Validator;
using Telbebex.ExchangeDataService.Exceptions;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Telbebex.ExchangeDataService.Models.OtherApp
{
    public class OperationRowModel
    {
        public OperationRowModel()
        {
            Acct = 0;
            ProductName = string.Empty;
            ProductBarcode = string.Empty;
            Qtty = 0;
            Price = 0;
            PartnerName = string.Empty;
            PartnerTaxNumber = string.Empty;
            PartnerVATNumber = string.Empty;
            PartnerEMail = string.Empty;
        }

        public int Acct { get; set; }

        public string ProductName { get; set; }

        public string ProductBarcode { get; set; }

        public double Qtty { get; set; }

        public double Price { get; set; }

        public string PartnerName { get; set; }

        public string PartnerTaxNumber { get; set; }

        public string PartnerVATNumber { get; set; }

        public string PartnerEMail { get; set; }

        /// <summary>
        /// Parse an exchange row
        /// </summary>
        /// <param name="str">Exchange row</param>
        /// <param name="separator">Separator</param>
        /// <returns>Model with status and status description</returns>
        public StatusModel ParseData(string str, char separator)
        {
            string[] data = Split(str, separator);
            string value = string.Empty;

            // Exactly five fields are required. A line with four or six fields returns a plain
            // FormatException before any property is set.
            if (data.Length != 5)
            {
                return new StatusModel()
                {
                    IsSuccess = false,
                    ExceptionData = new FormatException()
                };
            }
            int index = 0;

            // When a field fails, the returned exception carries the field text and its zero-based
            // position. Properties filled from earlier fields stay set on this object.
            if (int.TryParse(data[index], out int intValue))
            {
                Acct = intValue;
                index++;
            }
            else
            {
                return new StatusModel()
                {
                    IsSuccess = false,
                    ExceptionData = new InvalidExchangeRowException(data[index], index)
                };
            }

            value = data[index];
            // The validator takes the value by reference, but the property receives the original
            // field text, not any changed value.
            if (BaseValidator.IsBarcode(ref value))
            {
                ProductBarcode = data[index];
            }
            else
            {
                ProductName = data[index];
            }
            index++;

            // Numbers are tried first with commas turned into dots in the invariant culture, so
            // 3,50 and 3.50 both give 3.5. If that fails, dots are turned into commas and the text
            // is parsed in the current culture.
            if (double.TryParse(data[index].Replace(",", "."), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double doubleValue) || double.TryParse(data[index].Replace(".", ","), out doubleValue))
            {
                Qtty = doubleValue;
                index++;
            }
            else
            {
                return new StatusModel()
                {
                    IsSuccess = false,
                    ExceptionData = new InvalidExchangeRowException(data[index], index)
                };
            }

            if (double.TryParse(data[index].Replace(",", "."), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out doubleValue) || double.TryParse(data[index].Replace(".", ","), out doubleValue))
            {
                Price = doubleValue;
                index++;
            }
            else
            {
                return new StatusModel()
                {
                    IsSuccess = false,
                    ExceptionData = new InvalidExchangeRowException(data[index], index)
                };
            }

            value = data[index];
            // The partner field is checked as tax number, then VAT number, then e-mail, and
            // anything else becomes the partner name, so this step never fails.
            if (BaseValidator.IsTaxNumber(ref value))
            {
                PartnerTaxNumber = data[index];
            }
            else if (BaseValidator.IsVATNumber(data[index]))
            {
                PartnerVATNumber = data[index];
            }
            else if (BaseValidator.IsEMail(data[index]))
            {
                PartnerEMail = data[index];
            }
            else
            {
                PartnerName = data[index];
            }

            return new StatusModel()
            {
                IsSuccess = true
            };
        }

        /// <summary>
        /// Walks the trimmed line once. A field that starts with a double quote runs until a quote
        /// directly followed by the separator, or the line end. An unquoted field runs to the next
        /// separator, and spaces before a field are skipped. Adjacent separators and a final
        /// separator both yield empty fields, so a;;b; gives a, empty, b, empty.
        /// </summary>
        private string[] Split(string str, char separator)
        {
            List<string> tmpRow = new List<string>();
            string newStr = string.Empty;
            str = str.Trim();

            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] == '"')
                {
                    i++;
                    newStr = string.Empty;
                    while (i < str.Length && (str[i] != '"' || i + 1 >= str.Length || str[i + 1] != separator))
                    {
                        // A closing quote in the last position is dropped, while other inner
                        // quotes are kept. For example, "He said ""hi""";2 first yields He said
                        // ""hi"" here.
                        if (str[i] != '"' || i != str.Length - 1)
                        {
                            newStr += str[i].ToString();
                        }
                        i++;
                    }
                    tmpRow.Add(newStr);
                    i++;
                }
                else if (str[i] != ' ')
                {
                    newStr = string.Empty;
                    while (i < str.Length && str[i] != separator)
                    {
                        newStr += str[i].ToString();
                        i++;
                    }
                    tmpRow.Add(newStr);
                }
            }
            // A separator in the last position leaves no text after it for the loop to add, so the
            // empty final field is added here.
            if (str.Length > 0 && str[str.Length - 1] == separator)
            {
                tmpRow.Add(string.Empty);
            }
            for (int i = 0; i < tmpRow.Count; i++)
            {
                tmpRow[i] = tmpRow[i].Trim();
                // Doubled quotes collapse to one, turning He said ""hi"" into He said "hi".
                tmpRow[i] = tmpRow[i].Replace("\"\"", "\"");
            }
            return tmpRow.ToArray();
        }
    }
}
