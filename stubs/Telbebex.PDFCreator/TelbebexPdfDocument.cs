// Stands in for the PDF document class of the maker's PDF library: a document of page geometry,
// company/document data, header and footer grids and content, laid out into pages and written
// with PDFsharp (page images with SkiaSharp). Only the members its callers use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SkiaSharp;
using Telbebex.CommonLibrary;
using Telbebex.CommonLibrary.Enums;
using Telbebex.PDFCreator.Enums;
using Telbebex.PDFCreator.Helpers;
using Telbebex.PDFCreator.Models;

namespace Telbebex.PDFCreator
{
    /// <summary>
    /// A printable document. Lengths are in centimetres, font sizes in points. Content is added as
    /// elements; <see cref="RenderDocument"/> lays it out into pages, which <see cref="Save"/> writes
    /// as PDF and <see cref="ConvertPdfToImage"/> returns as PNG images.
    /// </summary>
    public class TelbebexPdfDocument
    {
        #region Fields
        private readonly List<List<PDFDocumentElement>> sections = new();
        private List<LaidOutPage> pages = new();
        private ESupportedPageFormats pageFormat;
        private EPageOrientations orientation;
        private static byte[] defaultHeaderImage;
        #endregion

        #region Constructors
        /// <summary>An A4 portrait document with 1 cm margins.</summary>
        public TelbebexPdfDocument() : this(ESupportedPageFormats.A4, EPageOrientations.Portrait, 1, 1, 1, 1, true)
        {
        }

        public TelbebexPdfDocument(ESupportedPageFormats pageFormat, EPageOrientations orientation, double leftIndentation, double topIndentation,
                                   double rightIndentation, double bottomIndentation, bool differentFirstPageHeaderFooter)
        {
            this.pageFormat = pageFormat;
            this.orientation = orientation;
            LeftIndentation = leftIndentation;
            TopIndentation = topIndentation;
            RightIndentation = rightIndentation;
            BottomIndentation = bottomIndentation;
            DifferentFirstPageHeaderFooter = differentFirstPageHeaderFooter;
            Saler = new PDFDocumentCompanyModel();
            Client = new PDFDocumentCompanyModel();
            Document = new PDFDocumentDecriptionModel();
            VATs = new PDFDocumentVATModel();
            Clear();
        }
        #endregion

        #region Page geometry
        public ESupportedPageFormats PageFormat { get => pageFormat; set => pageFormat = value; }
        public EPageOrientations Orientation { get => orientation; set => orientation = value; }

        /// <summary>Page width in centimetres for the format and orientation.</summary>
        public double PageWidth => Orientation == EPageOrientations.Landscape ? FormatSize.height : FormatSize.width;

        /// <summary>Page height in centimetres for the format and orientation.</summary>
        public double PageHeight => Orientation == EPageOrientations.Landscape ? FormatSize.width : FormatSize.height;

        public double LeftIndentation { get; set; }
        public double TopIndentation { get; set; }
        public double RightIndentation { get; set; }
        public double BottomIndentation { get; set; }

        /// <summary>Height reserved for the first page's header grid.</summary>
        public double FirstPageHeaderHeight { get; set; } = 3.5;

        /// <summary>Height reserved for the footer grids.</summary>
        public double FooterHeight { get; set; } = 1.5;

        /// <summary>When true, the first page of each section has its own header and footer grids.</summary>
        public bool DifferentFirstPageHeaderFooter { get; set; }

        private double WorkWidth => PageWidth - LeftIndentation - RightIndentation;

        private (double width, double height) FormatSize
        {
            get
            {
                PageSize size = typeof(ESupportedPageFormats).GetField(PageFormat.ToString())?.GetCustomAttribute<PageSize>();
                return size is null ? (21.0, 29.7) : (size.Width / 10, size.Height / 10);
            }
        }
        #endregion

        #region Data
        public PDFDocumentCompanyModel Saler { get; set; }
        public PDFDocumentCompanyModel Client { get; set; }
        public PDFDocumentDecriptionModel Document { get; set; }
        public PDFDocumentVATModel VATs { get; set; }

        /// <summary>A blank PNG used when no header or footer image is given.</summary>
        public byte[] DefaultHeaderImage
        {
            get
            {
                if (defaultHeaderImage is null)
                {
                    using var bitmap = new SKBitmap(400, 100);
                    bitmap.Erase(SKColors.White);
                    using SKData data = bitmap.Encode(SKEncodedImageFormat.Png, 100);
                    defaultHeaderImage = data.ToArray();
                }
                return defaultHeaderImage;
            }
        }
        #endregion

        #region Grids and sections
        public PDFDocumentGrid FirstPageHeaderGrid { get; private set; }
        public PDFDocumentGrid FirstPageFooterGrid { get; private set; }
        public PDFDocumentGrid HeaderGrid { get; private set; }
        public PDFDocumentGrid FooterGrid { get; private set; }
        public PDFDocumentGrid CaptionSection { get; private set; }
        public PDFDocumentGrid AdditionalDataSection { get; private set; }

        /// <summary>True once the content has been laid out into pages.</summary>
        public bool IsRenderedDocument { get; private set; }
        #endregion

        #region Building
        /// <summary>Removes the content, the sections and the grids (the company, document and VAT data stay).</summary>
        public void Clear()
        {
            sections.Clear();
            sections.Add(new List<PDFDocumentElement>());
            pages = new List<LaidOutPage>();
            IsRenderedDocument = false;
            FirstPageHeaderGrid = FirstPageFooterGrid = HeaderGrid = FooterGrid = null;
            CaptionSection = AdditionalDataSection = null;
        }

        /// <summary>Starts a new section; its content begins on a new page.</summary>
        public void AddSection() => sections.Add(new List<PDFDocumentElement>());

        public void AddNewItemToContent(PDFDocumentElement item) => sections[^1].Add(item);

        /// <summary>Header grid of one row (a third and two thirds of the width) and footer grid of two halves.</summary>
        public void CreateDefaultHeaderFooterGrid()
        {
            FirstPageHeaderGrid = NewGrid(new[] { WorkWidth / 3, WorkWidth * 2 / 3 }, 1);
            FirstPageFooterGrid = NewGrid(new[] { WorkWidth / 2, WorkWidth / 2 }, 1);
            HeaderGrid = NewGrid(new[] { WorkWidth / 3, WorkWidth * 2 / 3 }, 1);
            FooterGrid = NewGrid(new[] { WorkWidth / 2, WorkWidth / 2 }, 1);
        }

        public void AddNewItemToFirsPageHeaderFooterGrid(EPDFDocumentAreas area, PDFDocumentElement item, int rowIndex = 0, int colIndex = 0)
        {
            AddToCell(area == EPDFDocumentAreas.Header ? FirstPageHeaderGrid : FirstPageFooterGrid, item, rowIndex, colIndex);
        }

        public void AddNewItemToHeaderFooterGrid(EPDFDocumentAreas area, PDFDocumentElement item, int rowIndex = 0, int colIndex = 0)
        {
            AddToCell(area == EPDFDocumentAreas.Header ? HeaderGrid : FooterGrid, item, rowIndex, colIndex);
        }

        /// <summary>The caption: client data and document data side by side.</summary>
        public void CreateCaptionSection(double[] columnsWidth, int rowsCount)
        {
            CaptionSection = NewGrid(columnsWidth ?? new[] { WorkWidth / 2, WorkWidth / 2 }, rowsCount);
        }

        /// <summary>The additional data under the items: payment, bank and deal data.</summary>
        public void CreateAdditionalDataSection(double[] columnsWidth, int rowsCount)
        {
            AdditionalDataSection = NewGrid(columnsWidth ?? new[] { WorkWidth / 2, WorkWidth / 2 }, rowsCount);
        }

        public void AddNewItemToCaptionSection(PDFDocumentElement item, int rowIndex = 0, int colIndex = 0) => AddToCell(CaptionSection, item, rowIndex, colIndex);

        public void AddNewItemToAdditionalDataSection(PDFDocumentElement item, int rowIndex = 0, int colIndex = 0) => AddToCell(AdditionalDataSection, item, rowIndex, colIndex);

        /// <summary>Width in centimetres of column <paramref name="index"/> of <paramref name="grid"/>.</summary>
        public double GetColumnWidth(PDFDocumentGrid grid, int index) => grid.ColumnsWidth[index];
        #endregion

        #region Elements
        public PDFDocumentParagraph CreateParagraph(string text, PDFDocumentFontModel font, EPDFDocumentHorizontalAlignments alignment)
            => new PDFDocumentParagraph(text, font, alignment);

        public PDFDocumentSpace CreateSpace(double height) => new PDFDocumentSpace(height);

        public PDFDocumentImage CreateImageObject(MemoryStream image, double width, EPDFDocumentHorizontalAlignments alignment, double height)
            => new PDFDocumentImage(image.ToArray(), width, alignment, height);

        /// <summary>A grid of two columns filled from <paramref name="rows"/>.</summary>
        public PDFDocumentGrid CreateAndFillGrid(List<PDFDocumentTwoColumnsDataModel> rows, double firstColumnWidth, double secondColumnWidth, PDFDocumentColorModel background)
        {
            var grid = new PDFDocumentGrid(firstColumnWidth, secondColumnWidth);
            foreach (PDFDocumentTwoColumnsDataModel row in rows)
            {
                PDFDocumentGridCell[] cells = grid.AddRow();
                FillCell(cells[0], row.FirstColumnValue, background);
                FillCell(cells[1], row.SecondColumnValue, background);
            }
            return grid;
        }

        /// <summary>A data table: header row of the column captions, then the rows.</summary>
        public PDFDocumentGrid CreateAndFillTable(PDFDocumentTableModel table, double[] columnsWidth)
        {
            var grid = new PDFDocumentGrid(columnsWidth) { HeaderRowsCount = 1 };
            EPDFDocumentBorderOptions borders = table.BorderLocation;
            PDFDocumentGridCell[] header = grid.AddRow();
            for (int i = 0; i < header.Length && i < table.Columns.Count; i++)
            {
                header[i].Background = table.HeaderBackground;
                header[i].Borders = borders == EPDFDocumentBorderOptions.None ? EPDFDocumentBorderOptions.Bottom : borders;
                header[i].Items.Add(new PDFDocumentParagraph(table.Columns[i].Value, table.HeaderFont, table.Columns[i].HorizontalAlignment));
            }
            for (int r = 0; r < table.Rows.Count; r++)
            {
                PDFDocumentGridCell[] cells = grid.AddRow();
                for (int i = 0; i < cells.Length && i < table.Rows[r].Length; i++)
                {
                    cells[i].Background = table.DifferentEvenRowsBackground && r % 2 == 1 ? table.EvenRowsBackground : table.ContentBackground;
                    cells[i].Borders = borders;
                    var alignment = i < table.Columns.Count ? table.Columns[i].HorizontalAlignment : EPDFDocumentHorizontalAlignments.Left;
                    cells[i].Items.Add(new PDFDocumentParagraph(table.Rows[r][i], table.ContentFont, alignment));
                }
            }
            return grid;
        }

        /// <summary>The items table of a document.</summary>
        public PDFDocumentGrid PrepareOperationData(double[] columnsWidth, PDFDocumentTableModel table) => CreateAndFillTable(table, columnsWidth);

        /// <summary>Our company's data (label and value columns).</summary>
        public PDFDocumentGrid PrepareOurCompanyData(double labelWidth, double valueWidth) => RecordsGrid(Saler?.Records, labelWidth, valueWidth, null);

        /// <summary>The client's data (label and value columns).</summary>
        public PDFDocumentGrid PrepareClientData(double labelWidth, double valueWidth) => RecordsGrid(Client?.Records, labelWidth, valueWidth, null);

        /// <summary>Document name, original/copy mark, number, date and the source document.</summary>
        public PDFDocumentStack PrepareDocumentData(double labelWidth, double valueWidth)
        {
            var stack = new PDFDocumentStack();
            var title = new PDFDocumentFontModel { FontSize = 16, IsBold = true };
            stack.Items.Add(new PDFDocumentParagraph(Document?.DocumentName, title, EPDFDocumentHorizontalAlignments.Center));
            if (!string.IsNullOrEmpty(Document?.DocumentAuthenticity))
                stack.Items.Add(new PDFDocumentParagraph(Document.DocumentAuthenticity, new PDFDocumentFontModel { IsItalic = true }, EPDFDocumentHorizontalAlignments.Center));
            stack.Items.Add(RecordsGrid(new[] { Document?.DocumentNumber, Document?.DocumentDate }, labelWidth, valueWidth, null));
            if (!string.IsNullOrEmpty(Document?.SourceDocumentDescription))
                stack.Items.Add(new PDFDocumentParagraph(Document.SourceDocumentDescription, new PDFDocumentFontModel { FontSize = 9 }, EPDFDocumentHorizontalAlignments.Center));
            return stack;
        }

        /// <summary>The VAT summary at the right: base and VAT of each rate, then the total.</summary>
        public PDFDocumentGrid PrepareVATData(double labelWidth, double valueWidth, EPDFDocumentHorizontalAlignments labelAlignment, PDFDocumentFontModel labelFont,
                                              EPDFDocumentBorderOptions borders, EPDFDocumentHorizontalAlignments valueAlignment, PDFDocumentFontModel valueFont,
                                              PDFDocumentColorModel totalBackground, PDFDocumentFontModel totalFont)
        {
            var grid = new PDFDocumentGrid(labelWidth, valueWidth);
            grid.Rows.LeftIndent = $"{(WorkWidth - labelWidth - valueWidth).ToString(System.Globalization.CultureInfo.InvariantCulture)}cm";
            labelFont ??= new PDFDocumentFontModel { FontSize = 9 };
            valueFont ??= new PDFDocumentFontModel { FontSize = 9 };
            foreach (PDFDocumentVATRecord vat in VATs?.VATRecords ?? new List<PDFDocumentVATRecord>())
            {
                foreach (PDFDocumentRecord record in new[] { vat.VATBase, vat.VATSum })
                {
                    PDFDocumentGridCell[] cells = grid.AddRow();
                    cells[0].Borders = cells[1].Borders = borders;
                    cells[0].Items.Add(new PDFDocumentParagraph(record?.Label, labelFont, labelAlignment));
                    cells[1].Items.Add(new PDFDocumentParagraph(record?.Value, valueFont, valueAlignment));
                }
            }
            if (VATs?.TotalVATs is not null)
            {
                PDFDocumentGridCell[] total = grid.AddRow();
                total[0].Background = total[1].Background = totalBackground ?? new PDFDocumentColorModel(30, 144, 255);
                total[0].Items.Add(new PDFDocumentParagraph(VATs.TotalVATs.Label, totalFont ?? labelFont, labelAlignment));
                total[1].Items.Add(new PDFDocumentParagraph(VATs.TotalVATs.Value, totalFont ?? valueFont, valueAlignment));
            }
            return grid;
        }

        /// <summary>Payment method and the sum in words.</summary>
        public PDFDocumentGrid PreparePaymentData(double labelWidth, double valueWidth, PDFDocumentFontModel labelFont)
            => RecordsGrid(new[] { Document?.PaymentType, Document?.DocumentSum }, labelWidth, valueWidth, labelFont);

        /// <summary>Our company's bank, BIC and IBAN.</summary>
        public PDFDocumentGrid PrepareBankData(double labelWidth, double valueWidth, PDFDocumentFontModel labelFont)
            => RecordsGrid(Saler?.BankRecords, labelWidth, valueWidth, labelFont);

        /// <summary>Tax date, deal reason, place, description and note.</summary>
        public PDFDocumentGrid PrepareDealDescriptionData(double labelWidth, double valueWidth, PDFDocumentFontModel labelFont)
            => RecordsGrid(new[] { Document?.TaxDate, Document?.DealReason, Document?.DealPlace, Document?.DealDescription, Document?.Note }, labelWidth, valueWidth, labelFont);

        /// <summary>Signature lines of the recipient and the creator, side by side.</summary>
        public PDFDocumentGrid PrepareSignatureData(double[] columnsWidth, int columnsCount)
        {
            var grid = new PDFDocumentGrid(columnsWidth ?? Enumerable.Repeat(WorkWidth / Math.Max(columnsCount, 1), Math.Max(columnsCount, 1)).ToArray());
            PDFDocumentGridCell[] cells = grid.AddRow();
            PDFDocumentRecord[] records = { Document?.ReceivedBy, Document?.CreatedBy };
            for (int i = 0; i < cells.Length && i < records.Length; i++)
            {
                cells[i].Items.Add(new PDFDocumentSpace(1));
                cells[i].Items.Add(new PDFDocumentParagraph($"{records[i]?.Label}: ____________________", new PDFDocumentFontModel { FontSize = 9 }, EPDFDocumentHorizontalAlignments.Left));
                cells[i].Items.Add(new PDFDocumentParagraph(records[i]?.Value, new PDFDocumentFontModel { FontSize = 9 }, EPDFDocumentHorizontalAlignments.Center));
            }
            return grid;
        }
        #endregion

        #region Output
        /// <summary>Lays the sections out into pages; each section starts on a new page.</summary>
        public void RenderDocument()
        {
            var result = new List<LaidOutPage>();
            foreach (List<PDFDocumentElement> section in sections)
            {
                var flow = new PageFlow(this, result);
                foreach (PDFDocumentElement element in section)
                    flow.Add(element);
            }
            pages = result;
            IsRenderedDocument = true;
        }

        /// <summary>True when the file exists and another process holds it open.</summary>
        public static bool FileIsLocked(string path)
        {
            if (!File.Exists(path))
                return false;
            try
            {
                using var stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                return false;
            }
            catch (IOException)
            {
                return true;
            }
        }

        /// <summary>Writes the rendered pages to a PDF file.</summary>
        public void Save(string path) => PageDrawing.SavePdf(pages, path);

        /// <summary>The rendered pages as PNG images (150 dpi unless given).</summary>
        public List<Stream> ConvertPdfToImage(int? dpi) => PageDrawing.ToImages(pages, dpi ?? 150);
        #endregion

        #region Private helpers
        private static PDFDocumentGrid NewGrid(double[] columnsWidth, int rowsCount)
        {
            var grid = new PDFDocumentGrid(columnsWidth);
            for (int i = 0; i < Math.Max(rowsCount, 1); i++)
                grid.AddRow();
            return grid;
        }

        private static void AddToCell(PDFDocumentGrid grid, PDFDocumentElement item, int rowIndex, int colIndex)
        {
            while (grid.Rows.Count <= rowIndex)
                grid.AddRow();
            grid.Rows[rowIndex][colIndex].Items.Add(item);
        }

        private static void FillCell(PDFDocumentGridCell cell, PDFDocumentCellModel value, PDFDocumentColorModel background)
        {
            cell.Background = background;
            if (value is not null)
                cell.Items.Add(new PDFDocumentParagraph(value.Value, value.Font, value.HorizontalAlignment));
        }

        /// <summary>A label/value grid of the records that have a label or a value.</summary>
        private static PDFDocumentGrid RecordsGrid(IEnumerable<PDFDocumentRecord> records, double labelWidth, double valueWidth, PDFDocumentFontModel labelFont)
        {
            var grid = new PDFDocumentGrid(labelWidth, valueWidth);
            foreach (PDFDocumentRecord record in (records ?? Enumerable.Empty<PDFDocumentRecord>()).Where(r => r is not null && (r.Label.Length > 0 || r.Value.Length > 0)))
            {
                PDFDocumentGridCell[] cells = grid.AddRow();
                cells[0].Items.Add(new PDFDocumentParagraph(record.Label.Length > 0 ? record.Label + ":" : string.Empty, labelFont ?? new PDFDocumentFontModel { FontSize = 9, IsBold = true }, EPDFDocumentHorizontalAlignments.Left));
                cells[1].Items.Add(new PDFDocumentParagraph(record.Value, new PDFDocumentFontModel { FontSize = 9 }, EPDFDocumentHorizontalAlignments.Left));
            }
            return grid;
        }

        /// <summary>Places elements on pages, starting new pages (with their header and footer) as needed.</summary>
        private class PageFlow
        {
            private readonly TelbebexPdfDocument document;
            private readonly List<LaidOutPage> pages;
            private readonly double left, width;
            private LaidOutPage page;
            private double y, bottom;

            public PageFlow(TelbebexPdfDocument document, List<LaidOutPage> pages)
            {
                this.document = document;
                this.pages = pages;
                left = document.LeftIndentation * PDFDocumentElement.PointsPerCm;
                width = document.WorkWidth * PDFDocumentElement.PointsPerCm;
                NewPage(true);
            }

            public void Add(PDFDocumentElement element)
            {
                if (element is PDFDocumentGrid grid && grid.Measure(width) > bottom - y)
                {
                    AddSplit(grid);
                    return;
                }
                double height = element.Measure(width);
                if (height > bottom - y && y > Top)
                    NewPage(false);
                element.Draw(page, left, y, width);
                y += height;
            }

            /// <summary>Places a grid row by row, repeating its header rows on each new page.</summary>
            private void AddSplit(PDFDocumentGrid grid)
            {
                for (int r = 0; r < grid.Rows.Count; r++)
                {
                    double height = grid.MeasureRow(grid.Rows[r]);
                    if (height > bottom - y && y > Top)
                    {
                        NewPage(false);
                        if (r >= grid.HeaderRowsCount)
                            for (int h = 0; h < grid.HeaderRowsCount; h++)
                                y += grid.DrawRow(page, grid.Rows[h], left, y);
                    }
                    y += grid.DrawRow(page, grid.Rows[r], left, y);
                }
            }

            private double Top { get; set; }

            private void NewPage(bool firstOfSection)
            {
                double cm = PDFDocumentElement.PointsPerCm;
                page = new LaidOutPage(document.PageWidth * cm, document.PageHeight * cm);
                pages.Add(page);
                bool first = firstOfSection && document.DifferentFirstPageHeaderFooter;
                PDFDocumentGrid header = first ? document.FirstPageHeaderGrid : document.HeaderGrid;
                PDFDocumentGrid footer = first ? document.FirstPageFooterGrid : document.FooterGrid;
                double top = document.TopIndentation * cm;
                header?.Draw(page, left, top, width);
                // The first page reserves its header height, or more when the header grid is taller.
                double headerHeight = Math.Max(first ? document.FirstPageHeaderHeight * cm : 0, header?.Measure(width) ?? 0);
                double footerTop = page.Height - document.BottomIndentation * cm - (footer is null ? 0 : document.FooterHeight * cm);
                footer?.Draw(page, left, footerTop, width);
                Top = y = top + headerHeight;
                bottom = footerTop;
            }
        }
        #endregion
    }
}
