// Part of the replacement of the PDF library: the laid-out pages are kept as lists of drawing
// operations (in points, origin top left) that are drawn once into the PDF and once into images.
using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using SkiaSharp;
using Telbebex.PDFCreator.Enums;
using Telbebex.PDFCreator.Models;

namespace Telbebex.PDFCreator.Helpers
{
    /// <summary>One drawing operation of a laid-out page.</summary>
    internal abstract record DrawOperation;

    /// <summary>A line of text in a box of the given width, aligned in it.</summary>
    internal record TextOperation(string Text, PDFDocumentFontModel Font, double X, double Y, double Width, EPDFDocumentHorizontalAlignments Alignment) : DrawOperation;

    /// <summary>A filled rectangle.</summary>
    internal record RectangleOperation(double X, double Y, double Width, double Height, PDFDocumentColorModel Color) : DrawOperation;

    /// <summary>A thin grey line.</summary>
    internal record LineOperation(double X1, double Y1, double X2, double Y2) : DrawOperation;

    /// <summary>An image (PNG, JPEG) scaled into a box.</summary>
    internal record ImageOperation(byte[] Data, double X, double Y, double Width, double Height) : DrawOperation;

    /// <summary>A laid-out page: its size in points and what is drawn on it.</summary>
    internal class LaidOutPage
    {
        public LaidOutPage(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; }
        public double Height { get; }
        public List<DrawOperation> Operations { get; } = new List<DrawOperation>();
    }

    /// <summary>Measures text and draws laid-out pages with PDFsharp (PDF) and SkiaSharp (images).</summary>
    internal static class PageDrawing
    {
        private static XGraphics measureContext;

        private static XFont GetFont(PDFDocumentFontModel font)
        {
            SystemFontResolver.Register();
            XFontStyleEx style = font.Bold ? (font.Italic ? XFontStyleEx.BoldItalic : XFontStyleEx.Bold) : (font.Italic ? XFontStyleEx.Italic : XFontStyleEx.Regular);
            return new XFont(SystemFontResolver.FamilyName, font.FontSize, style);
        }

        /// <summary>Width of <paramref name="text"/> in points.</summary>
        public static double MeasureWidth(string text, PDFDocumentFontModel font)
        {
            if (string.IsNullOrEmpty(text))
                return 0;
            measureContext ??= XGraphics.CreateMeasureContext(new XSize(2000, 2000), XGraphicsUnit.Point, XPageDirection.Downwards);
            lock (measureContext)
                return measureContext.MeasureString(text, GetFont(font)).Width;
        }

        /// <summary>Height of one line of text in points.</summary>
        public static double LineHeight(PDFDocumentFontModel font) => font.FontSize * 1.2;

        /// <summary>Splits <paramref name="text"/> into lines no wider than <paramref name="width"/>.</summary>
        public static List<string> Wrap(string text, PDFDocumentFontModel font, double width)
        {
            var lines = new List<string>();
            foreach (string paragraph in (text ?? string.Empty).Replace("\r", string.Empty).Split('\n'))
            {
                string line = string.Empty;
                foreach (string word in paragraph.Split(' '))
                {
                    string candidate = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && MeasureWidth(candidate, font) > width)
                    {
                        lines.Add(line);
                        line = word;
                    }
                    else
                    {
                        line = candidate;
                    }
                    // A word wider than the line is broken where it reaches the edge.
                    while (line.Length > 1 && MeasureWidth(line, font) > width)
                    {
                        int length = line.Length - 1;
                        while (length > 1 && MeasureWidth(line.Substring(0, length), font) > width)
                            length--;
                        lines.Add(line.Substring(0, length));
                        line = line.Substring(length);
                    }
                }
                lines.Add(line);
            }
            return lines;
        }

        /// <summary>Draws the pages into a PDF file.</summary>
        public static void SavePdf(IList<LaidOutPage> pages, string path)
        {
            using var document = new PdfDocument();
            foreach (LaidOutPage laidOut in pages)
            {
                PdfPage page = document.AddPage();
                page.Width = XUnit.FromPoint(laidOut.Width);
                page.Height = XUnit.FromPoint(laidOut.Height);
                using XGraphics graphics = XGraphics.FromPdfPage(page);
                foreach (DrawOperation operation in laidOut.Operations)
                {
                    switch (operation)
                    {
                        case RectangleOperation r:
                            graphics.DrawRectangle(new XSolidBrush(ToXColor(r.Color)), r.X, r.Y, r.Width, r.Height);
                            break;
                        case LineOperation l:
                            graphics.DrawLine(new XPen(XColors.Gray, 0.5), l.X1, l.Y1, l.X2, l.Y2);
                            break;
                        case ImageOperation i:
                            using (var stream = new MemoryStream(i.Data))
                            using (XImage image = XImage.FromStream(stream))
                                graphics.DrawImage(image, i.X, i.Y, i.Width, i.Height);
                            break;
                        case TextOperation t:
                            XStringFormat format = t.Alignment switch
                            {
                                EPDFDocumentHorizontalAlignments.Center => XStringFormats.TopCenter,
                                EPDFDocumentHorizontalAlignments.Right => XStringFormats.TopRight,
                                _ => XStringFormats.TopLeft
                            };
                            graphics.DrawString(t.Text, GetFont(t.Font), new XSolidBrush(ToXColor(t.Font.FontColor)),
                                                new XRect(t.X, t.Y, t.Width, LineHeight(t.Font)), format);
                            break;
                    }
                }
            }
            document.Save(path);
        }

        /// <summary>Draws each page into a PNG image at <paramref name="dpi"/> dots per inch.</summary>
        public static List<Stream> ToImages(IList<LaidOutPage> pages, int dpi)
        {
            var images = new List<Stream>();
            float scale = dpi / 72f;
            var typefaces = new Dictionary<(bool, bool), SKTypeface>();
            foreach (LaidOutPage laidOut in pages)
            {
                using var bitmap = new SKBitmap((int)(laidOut.Width * scale), (int)(laidOut.Height * scale));
                using (var canvas = new SKCanvas(bitmap))
                {
                    canvas.Clear(SKColors.White);
                    canvas.Scale(scale);
                    foreach (DrawOperation operation in laidOut.Operations)
                    {
                        switch (operation)
                        {
                            case RectangleOperation r:
                                using (var paint = new SKPaint { Color = ToSKColor(r.Color), Style = SKPaintStyle.Fill })
                                    canvas.DrawRect((float)r.X, (float)r.Y, (float)r.Width, (float)r.Height, paint);
                                break;
                            case LineOperation l:
                                using (var paint = new SKPaint { Color = SKColors.Gray, StrokeWidth = 0.5f, IsAntialias = true })
                                    canvas.DrawLine((float)l.X1, (float)l.Y1, (float)l.X2, (float)l.Y2, paint);
                                break;
                            case ImageOperation i:
                                using (SKBitmap image = SKBitmap.Decode(i.Data))
                                    if (image is not null)
                                        canvas.DrawBitmap(image, new SKRect((float)i.X, (float)i.Y, (float)(i.X + i.Width), (float)(i.Y + i.Height)));
                                break;
                            case TextOperation t:
                                var key = (t.Font.Bold, t.Font.Italic);
                                if (!typefaces.TryGetValue(key, out SKTypeface typeface))
                                    typefaces[key] = typeface = SKTypeface.FromFile(SystemFontResolver.GetFontFile(t.Font.Bold, t.Font.Italic));
                                using (var paint = new SKPaint { Color = ToSKColor(t.Font.FontColor), IsAntialias = true, Typeface = typeface, TextSize = (float)t.Font.FontSize })
                                {
                                    float width = paint.MeasureText(t.Text);
                                    float x = t.Alignment switch
                                    {
                                        EPDFDocumentHorizontalAlignments.Center => (float)(t.X + (t.Width - width) / 2),
                                        EPDFDocumentHorizontalAlignments.Right => (float)(t.X + t.Width - width),
                                        _ => (float)t.X
                                    };
                                    canvas.DrawText(t.Text, x, (float)t.Y - paint.FontMetrics.Ascent, paint);
                                }
                                break;
                        }
                    }
                }
                var png = new MemoryStream();
                bitmap.Encode(png, SKEncodedImageFormat.Png, 90);
                png.Position = 0;
                images.Add(png);
            }
            foreach (SKTypeface typeface in typefaces.Values)
                typeface.Dispose();
            return images;
        }

        private static XColor ToXColor(PDFDocumentColorModel color) => XColor.FromArgb(color.Color_R, color.Color_G, color.Color_B);

        private static SKColor ToSKColor(PDFDocumentColorModel color) => new SKColor(color.Color_R, color.Color_G, color.Color_B);
    }
}
