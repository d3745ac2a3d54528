// Stand-in for the online catalogue search server (POST /CompanyInfoService/CompanyInfo,
// /ProductMetadataSharingService/GetSingle and /ProductMetadataSharingService/Get): decodes the request's "data"
// header as the catalogue client (part 008, EncryptHelper) encodes it and answers from the records in catalogue.xml.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace StandInServers
{
    /// <summary>
    /// Looks companies up by tax (Bulstat) or VAT number and products by barcode (or name, for the list) in a data file
    /// whose root holds &lt;Company&gt; and &lt;Good&gt; records in the very XML the catalogue client reads; answers
    /// with the record found (404 when none) or, for the list, &lt;ArrayOfGood&gt;.
    /// </summary>
    public sealed class CatalogueStandIn
    {
        /// <summary>
        /// Company lookup by tax or VAT number.
        /// </summary>
        public const string CompanyEndPoint = "/CompanyInfoService/CompanyInfo";

        /// <summary>
        /// Product lookup by barcode.
        /// </summary>
        public const string ProductEndPoint = "/ProductMetadataSharingService/GetSingle";

        /// <summary>
        /// Products by barcode or part of the name.
        /// </summary>
        public const string ProductsEndPoint = "/ProductMetadataSharingService/Get";

        private const int HashLength = 16;
        private const int EntropyLength = 3;
        private const string XmlContentType = "application/xml; charset=utf-8";

        private readonly XElement records;

        private CatalogueStandIn(XElement records) => this.records = records;

        /// <summary>
        /// Reads the records of <paramref name="file"/>.
        /// </summary>
        public static CatalogueStandIn Load(string file) => new CatalogueStandIn(XDocument.Load(file).Root);

        /// <summary>
        /// The fields of a "data" header: application id, application version, search data and language
        /// (two letters); null when the header is missing, not base64url or its MD5 does not match.
        /// </summary>
        /// <remarks>
        /// The header is base64url without padding of MD5(payload) + payload; the payload is the UTF-8 bytes of the
        /// fields joined with '|', each shifted by one of three digits (1-9, the digit at index % 3) appended at its
        /// end: down at even indexes, up at odd ones, modulo 256.
        /// </remarks>
        public static string[] DecodeQuery(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return null;
            }

            byte[] bytes;
            try
            {
                string base64 = data.Replace('-', '+').Replace('_', '/');
                bytes = Convert.FromBase64String(base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '='));
            }
            catch (FormatException)
            {
                return null;
            }

            if (bytes.Length < HashLength + EntropyLength
                || !MD5.HashData(bytes.AsSpan(HashLength)).AsSpan().SequenceEqual(bytes.AsSpan(0, HashLength)))
            {
                return null;
            }

            byte[] entropy = bytes[^EntropyLength..];
            if (entropy.Any(digit => digit is < 1 or > 9))
            {
                return null;
            }

            byte[] text = bytes[HashLength..^EntropyLength];
            for (int i = 0; i < text.Length; i++)
            {
                text[i] = (byte)(i % 2 == 0 ? text[i] + entropy[i % 3] : text[i] - entropy[i % 3]);
            }

            string[] fields = Encoding.UTF8.GetString(text).Split('|');
            return fields.Length < 4
                ? null
                : new[] { fields[0], fields[1], string.Join("|", fields[2..^1]), fields[^1] };
        }

        /// <summary>
        /// Answers a request to <paramref name="endPoint"/> with the "data" header <paramref name="data"/>.
        /// </summary>
        public Answer Respond(string endPoint, string data)
        {
            string[] query = DecodeQuery(data);
            if (query is null)
            {
                return Answer.Empty(HttpStatusCode.BadRequest);
            }

            string key = query[2].Trim();
            string language = query[3];
            XElement found = endPoint switch
            {
                CompanyEndPoint => records.Elements("Company").FirstOrDefault(company =>
                    Matches(company, "Bulstat", key) || Matches(company, "VatNumber", key)),
                // A product kept in several languages is answered in the request's language when it is there.
                ProductEndPoint => records.Elements("Good").Where(good => Matches(good, "Barcode", key))
                    .OrderByDescending(good => Matches(good, "LanguageCode", language)).FirstOrDefault(),
                _ => new XElement("ArrayOfGood", records.Elements("Good").Where(good => Matches(good, "Barcode", key)
                    || ((string)good.Element("Name") ?? string.Empty).Contains(key, StringComparison.CurrentCultureIgnoreCase)))
            };

            return found is null || key.Length == 0
                ? Answer.Empty(HttpStatusCode.NotFound)
                : new Answer(HttpStatusCode.OK, XmlContentType, found.ToString(SaveOptions.DisableFormatting));
        }

        private static bool Matches(XElement record, string element, string value) =>
            string.Equals(((string)record.Element(element))?.Trim(), value, StringComparison.OrdinalIgnoreCase);
    }
}
