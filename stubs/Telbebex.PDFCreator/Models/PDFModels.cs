// Stands in for the data models of the PDF library: the labelled values, company, document and
// VAT descriptions, fonts, colours and table descriptions its callers fill in.
using System;
using System.Collections.Generic;
using Telbebex.PDFCreator.Enums;

namespace Telbebex.PDFCreator.Models
{
    /// <summary>A labelled value printed as "label: value".</summary>
    public class PDFDocumentRecord
    {
        public PDFDocumentRecord(string label, string value)
        {
            Label = label ?? string.Empty;
            Value = value ?? string.Empty;
        }

        public string Label { get; }

        public string Value { get; }
    }

    /// <summary>Data of a company (our company or the client) printed in the document head.</summary>
    public class PDFDocumentCompanyModel
    {
        // A document without a partner still relabels the (empty) name of its client.
        public PDFDocumentRecord Name { get; set; } = new PDFDocumentRecord(string.Empty, string.Empty);
        public PDFDocumentRecord Address { get; set; }
        public PDFDocumentRecord Principal { get; set; }
        public PDFDocumentRecord Phone { get; set; }
        public PDFDocumentRecord TaxNumber { get; set; }
        public PDFDocumentRecord VATNumber { get; set; }
        public PDFDocumentRecord BankName { get; set; }
        public PDFDocumentRecord BIC { get; set; }
        public PDFDocumentRecord IBAN { get; set; }
        public PDFDocumentRecord StoreName { get; set; }

        /// <summary>The company's records in print order.</summary>
        internal IEnumerable<PDFDocumentRecord> Records => new[] { Name, StoreName, Address, Principal, Phone, TaxNumber, VATNumber };

        /// <summary>The company's bank records in print order.</summary>
        internal IEnumerable<PDFDocumentRecord> BankRecords => new[] { BankName, BIC, IBAN };
    }

    /// <summary>Description of the printed document: name, number, date, payment and deal data.</summary>
    public class PDFDocumentDecriptionModel
    {
        public string DocumentName { get; set; }
        public string DocumentDescription { get; set; }
        public string DocumentAuthenticity { get; set; }
        public string SourceDocumentDescription { get; set; }
        public PDFDocumentRecord DocumentNumber { get; set; }
        public PDFDocumentRecord DocumentDate { get; set; }
        public PDFDocumentRecord TaxDate { get; set; }
        public PDFDocumentRecord PaymentType { get; set; }
        public PDFDocumentRecord DocumentSum { get; set; }
        public PDFDocumentRecord DealReason { get; set; }
        public PDFDocumentRecord DealPlace { get; set; }
        public PDFDocumentRecord DealDescription { get; set; }
        public PDFDocumentRecord Note { get; set; }
        public PDFDocumentRecord ReceivedBy { get; set; }
        public PDFDocumentRecord CreatedBy { get; set; }
    }

    /// <summary>An RGB colour.</summary>
    public class PDFDocumentColorModel
    {
        public PDFDocumentColorModel()
        {
        }

        public PDFDocumentColorModel(byte r, byte g, byte b)
        {
            Color_R = r;
            Color_G = g;
            Color_B = b;
        }

        public byte Color_R { get; set; }
        public byte Color_G { get; set; }
        public byte Color_B { get; set; }
    }

    /// <summary>Font of a text: family, size in points, style and colour.</summary>
    public class PDFDocumentFontModel
    {
        public EPDFDocumentSupportedFontFamilies FontName { get; set; } = EPDFDocumentSupportedFontFamilies.RobotoCondensed_Regular;
        public double FontSize { get; set; } = 10;
        public bool IsBold { get; set; }
        public bool IsItalic { get; set; }
        public PDFDocumentColorModel FontColor { get; set; } = new PDFDocumentColorModel();

        internal bool Bold => IsBold || FontName == EPDFDocumentSupportedFontFamilies.RobotoCondensed_Bold;

        internal bool Italic => IsItalic || FontName == EPDFDocumentSupportedFontFamilies.RobotoCondensed_Italic;
    }

    /// <summary>One cell of a two-column grid.</summary>
    public class PDFDocumentCellModel
    {
        public string Value { get; set; } = string.Empty;
        public EPDFDocumentHorizontalAlignments HorizontalAlignment { get; set; } = EPDFDocumentHorizontalAlignments.Left;
        public PDFDocumentFontModel Font { get; set; } = new PDFDocumentFontModel();
    }

    /// <summary>One row of a two-column grid.</summary>
    public class PDFDocumentTwoColumnsDataModel
    {
        public PDFDocumentCellModel FirstColumnValue { get; set; }
        public PDFDocumentCellModel SecondColumnValue { get; set; }
    }

    /// <summary>A column of a data table: its caption and the alignment of its values.</summary>
    public class PDFDocumentTableCellModel
    {
        /// <summary>Numbers are aligned right, other values left.</summary>
        public PDFDocumentTableCellModel(string value, Type valueType)
            : this(value, IsNumber(valueType) ? EPDFDocumentHorizontalAlignments.Right : EPDFDocumentHorizontalAlignments.Left)
        {
        }

        public PDFDocumentTableCellModel(string value, EPDFDocumentHorizontalAlignments horizontalAlignment)
        {
            Value = value ?? string.Empty;
            HorizontalAlignment = horizontalAlignment;
        }

        public string Value { get; }

        public EPDFDocumentHorizontalAlignments HorizontalAlignment { get; }

        private static bool IsNumber(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type == typeof(int) || type == typeof(long) || type == typeof(uint) || type == typeof(ulong) || type == typeof(short)
                || type == typeof(decimal) || type == typeof(double) || type == typeof(float);
        }
    }

    /// <summary>A data table: columns, rows of text and its look.</summary>
    public class PDFDocumentTableModel
    {
        public List<PDFDocumentTableCellModel> Columns { get; } = new List<PDFDocumentTableCellModel>();
        public List<string[]> Rows { get; } = new List<string[]>();
        public PDFDocumentFontModel HeaderFont { get; set; } = new PDFDocumentFontModel();
        public PDFDocumentFontModel ContentFont { get; set; } = new PDFDocumentFontModel();
        public PDFDocumentColorModel HeaderBackground { get; set; } = new PDFDocumentColorModel(211, 211, 211);
        public PDFDocumentColorModel ContentBackground { get; set; } = new PDFDocumentColorModel(255, 255, 255);
        public PDFDocumentColorModel EvenRowsBackground { get; set; } = new PDFDocumentColorModel(240, 240, 240);
        public bool DifferentEvenRowsBackground { get; set; }
        public EPDFDocumentBorderOptions BorderLocation { get; set; } = EPDFDocumentBorderOptions.All;

        public void AddRow(string[] row) => Rows.Add(row);
    }

    /// <summary>One VAT rate of the VAT summary.</summary>
    public class PDFDocumentVATRecord
    {
        public PDFDocumentRecord VATRate { get; set; }
        public PDFDocumentRecord VATBase { get; set; }
        public PDFDocumentRecord VATSum { get; set; }
    }

    /// <summary>The VAT summary: one record per rate and the total.</summary>
    public class PDFDocumentVATModel
    {
        public IList<PDFDocumentVATRecord> VATRecords { get; set; }
        public PDFDocumentRecord TotalVATs { get; set; }
    }
}
