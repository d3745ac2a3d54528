// Part of the replacement of the PDF library: the document elements its callers place in the
// content, the sections and the header/footer grids (paragraphs, spaces, images, grids, stacks).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Telbebex.PDFCreator.Enums;
using Telbebex.PDFCreator.Helpers;

namespace Telbebex.PDFCreator.Models
{
    /// <summary>An element of a document, laid out top to bottom in a given width (points).</summary>
    public abstract class PDFDocumentElement
    {
        /// <summary>Points per centimetre.</summary>
        internal const double PointsPerCm = 72 / 2.54;

        /// <summary>Height in points of the element laid out in <paramref name="width"/> points.</summary>
        internal abstract double Measure(double width);

        /// <summary>Adds the element's drawing at (<paramref name="x"/>, <paramref name="y"/>) to <paramref name="page"/>.</summary>
        internal abstract void Draw(LaidOutPage page, double x, double y, double width);
    }

    /// <summary>A paragraph of text, wrapped to the width.</summary>
    public class PDFDocumentParagraph : PDFDocumentElement
    {
        public PDFDocumentParagraph(string text, PDFDocumentFontModel font, EPDFDocumentHorizontalAlignments alignment)
        {
            Text = text ?? string.Empty;
            Font = font ?? new PDFDocumentFontModel();
            Alignment = alignment;
        }

        public string Text { get; }
        public PDFDocumentFontModel Font { get; }
        public EPDFDocumentHorizontalAlignments Alignment { get; }

        internal override double Measure(double width) => PageDrawing.Wrap(Text, Font, width).Count * PageDrawing.LineHeight(Font);

        internal override void Draw(LaidOutPage page, double x, double y, double width)
        {
            foreach (string line in PageDrawing.Wrap(Text, Font, width))
            {
                page.Operations.Add(new TextOperation(line, Font, x, y, width, Alignment));
                y += PageDrawing.LineHeight(Font);
            }
        }
    }

    /// <summary>Empty vertical space.</summary>
    public class PDFDocumentSpace : PDFDocumentElement
    {
        public PDFDocumentSpace(double height)
        {
            Height = height;
        }

        /// <summary>Height in centimetres.</summary>
        public double Height { get; }

        internal override double Measure(double width) => Height * PointsPerCm;

        internal override void Draw(LaidOutPage page, double x, double y, double width)
        {
        }
    }

    /// <summary>An image scaled to fit a box, keeping its proportions.</summary>
    public class PDFDocumentImage : PDFDocumentElement
    {
        private readonly int pixelWidth;
        private readonly int pixelHeight;

        public PDFDocumentImage(byte[] data, double width, EPDFDocumentHorizontalAlignments alignment, double height)
        {
            Data = data;
            Width = width;
            Height = height;
            Alignment = alignment;
            using var bitmap = SkiaSharp.SKBitmap.Decode(data);
            pixelWidth = bitmap?.Width ?? 0;
            pixelHeight = bitmap?.Height ?? 0;
        }

        public byte[] Data { get; }
        /// <summary>Box width in centimetres.</summary>
        public double Width { get; }
        /// <summary>Box height in centimetres.</summary>
        public double Height { get; }
        public EPDFDocumentHorizontalAlignments Alignment { get; }

        private (double w, double h) Size(double width)
        {
            double boxW = Math.Min(Width * PointsPerCm, width), boxH = Height * PointsPerCm;
            if (pixelWidth == 0 || pixelHeight == 0 || boxW <= 0 || boxH <= 0)
                return (0, 0);
            double scale = Math.Min(boxW / pixelWidth, boxH / pixelHeight);
            return (pixelWidth * scale, pixelHeight * scale);
        }

        internal override double Measure(double width) => Size(width).h;

        internal override void Draw(LaidOutPage page, double x, double y, double width)
        {
            var (w, h) = Size(width);
            if (w <= 0)
                return;
            double left = Alignment switch
            {
                EPDFDocumentHorizontalAlignments.Center => x + (width - w) / 2,
                EPDFDocumentHorizontalAlignments.Right => x + width - w,
                _ => x
            };
            page.Operations.Add(new ImageOperation(Data, left, y, w, h));
        }
    }

    /// <summary>Elements laid out one under the other.</summary>
    public class PDFDocumentStack : PDFDocumentElement
    {
        public List<PDFDocumentElement> Items { get; } = new List<PDFDocumentElement>();

        internal override double Measure(double width) => Items.Sum(i => i.Measure(width));

        internal override void Draw(LaidOutPage page, double x, double y, double width)
        {
            foreach (PDFDocumentElement item in Items)
            {
                item.Draw(page, x, y, width);
                y += item.Measure(width);
            }
        }
    }

    /// <summary>A cell of a grid: its elements, background and borders.</summary>
    public class PDFDocumentGridCell
    {
        public List<PDFDocumentElement> Items { get; } = new List<PDFDocumentElement>();
        public PDFDocumentColorModel Background { get; set; }
        public EPDFDocumentBorderOptions Borders { get; set; }
    }

    /// <summary>The rows of a grid and their left indent.</summary>
    public class PDFDocumentGridRows : List<PDFDocumentGridCell[]>
    {
        /// <summary>Left indent of the rows as a length with unit, e.g. "2.5cm".</summary>
        public string LeftIndent { get; set; }

        internal double LeftIndentPoints
        {
            get
            {
                string text = (LeftIndent ?? string.Empty).Trim().ToLowerInvariant();
                double factor = PDFDocumentElement.PointsPerCm;
                if (text.EndsWith("cm")) text = text[..^2];
                else if (text.EndsWith("mm")) { text = text[..^2]; factor /= 10; }
                else if (text.EndsWith("pt")) { text = text[..^2]; factor = 1; }
                return double.TryParse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value * factor : 0;
            }
        }
    }

    /// <summary>
    /// A grid (table) of fixed column widths; its first <see cref="HeaderRowsCount"/> rows repeat on
    /// each page it runs over.
    /// </summary>
    public class PDFDocumentGrid : PDFDocumentElement
    {
        private const double Padding = 2;

        public PDFDocumentGrid(params double[] columnsWidth)
        {
            ColumnsWidth = columnsWidth;
        }

        /// <summary>Column widths in centimetres.</summary>
        public double[] ColumnsWidth { get; }

        public PDFDocumentGridRows Rows { get; } = new PDFDocumentGridRows();

        /// <summary>Rows repeated at the top of each page.</summary>
        public int HeaderRowsCount { get; set; }

        /// <summary>Adds an empty row and returns its cells.</summary>
        public PDFDocumentGridCell[] AddRow()
        {
            var row = Enumerable.Range(0, ColumnsWidth.Length).Select(_ => new PDFDocumentGridCell()).ToArray();
            Rows.Add(row);
            return row;
        }

        internal double MeasureRow(PDFDocumentGridCell[] row)
        {
            double height = 0;
            for (int i = 0; i < row.Length && i < ColumnsWidth.Length; i++)
                height = Math.Max(height, row[i].Items.Sum(e => e.Measure(ColumnsWidth[i] * PointsPerCm - 2 * Padding)) + 2 * Padding);
            return row.Any(c => c.Items.Count > 0) ? height : 0;
        }

        internal override double Measure(double width) => Rows.Sum(MeasureRow);

        internal override void Draw(LaidOutPage page, double x, double y, double width)
        {
            foreach (PDFDocumentGridCell[] row in Rows)
                y += DrawRow(page, row, x, y);
        }

        /// <summary>Draws one row and returns its height.</summary>
        internal double DrawRow(LaidOutPage page, PDFDocumentGridCell[] row, double x, double y)
        {
            double height = MeasureRow(row);
            double left = x + Rows.LeftIndentPoints;
            for (int i = 0; i < row.Length && i < ColumnsWidth.Length; i++)
            {
                double w = ColumnsWidth[i] * PointsPerCm;
                PDFDocumentGridCell cell = row[i];
                if (cell.Background is not null)
                    page.Operations.Add(new RectangleOperation(left, y, w, height, cell.Background));
                double top = y + Padding;
                foreach (PDFDocumentElement item in cell.Items)
                {
                    item.Draw(page, left + Padding, top, w - 2 * Padding);
                    top += item.Measure(w - 2 * Padding);
                }
                if (cell.Borders.HasFlag(EPDFDocumentBorderOptions.Left)) page.Operations.Add(new LineOperation(left, y, left, y + height));
                if (cell.Borders.HasFlag(EPDFDocumentBorderOptions.Top)) page.Operations.Add(new LineOperation(left, y, left + w, y));
                if (cell.Borders.HasFlag(EPDFDocumentBorderOptions.Right)) page.Operations.Add(new LineOperation(left + w, y, left + w, y + height));
                if (cell.Borders.HasFlag(EPDFDocumentBorderOptions.Bottom)) page.Operations.Add(new LineOperation(left, y + height, left + w, y + height));
                left += w;
            }
            return height;
        }
    }
}
