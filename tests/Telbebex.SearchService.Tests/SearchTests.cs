/*
 * Tests Search.GetInfo against a fake HTTP server. A TcpListener on a free loopback port accepts
 * one connection, records the request head and sends back a fixed status and XML body. Each test
 * then checks the request line and headers the client sent. It also checks how the response model
 * reports status, error and parsed data for company and product look-ups, a failed status and a
 * truncated body.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Telbebex.CommonLibrary.Enums;
using Telbebex.SearchService;
using Telbebex.SearchService.Models;
using Xunit;

namespace Telbebex.SearchService.Tests
{
    /// <summary>
    /// Catalogue look-ups against a one-request HTTP listener on loopback.
    /// </summary>
    public class SearchTests
    {
        /// <summary>
        /// Runs one look-up against a listener that answers with the given status line and body;
        /// returns the request head it received and the parsed response.
        /// </summary>
        private static async Task<(string Request, ResponseModel<T> Response)> LookUp<T>(string searchData, string status, string body)
            where T : SearchableModel
        {
            // Port 0 lets the system pick a free port, read back from LocalEndpoint to build the
            // base URL.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                using var search = new Search(3, ELanguages.Bulgarian, $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/");
                // The look-up starts but is not awaited yet. It can only finish after the listener
                // below accepts and answers, so awaiting here would hang.
                Task<ResponseModel<T>> asking = search.GetInfo<T>(searchData);

                using TcpClient client = await listener.AcceptTcpClientAsync();
                NetworkStream stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                var request = new StringBuilder();
                // Reads header lines until the blank line that ends them, or null at end of
                // stream; the request body is never read.
                for (string line = await reader.ReadLineAsync(); !string.IsNullOrEmpty(line); line = await reader.ReadLineAsync())
                    request.AppendLine(line);
                // Content-Length must count UTF-8 bytes, not characters, so the body is encoded
                // first.
                byte[] content = Encoding.UTF8.GetBytes(body);
                // The exact length and Connection: close tell the client where the response ends.
                await stream.WriteAsync(Encoding.ASCII.GetBytes($"HTTP/1.1 {status}\r\nContent-Type: application/xml; charset=utf-8\r\nContent-Length: {content.Length}\r\nConnection: close\r\n\r\n"));
                await stream.WriteAsync(content);

                return (request.ToString(), await asking);
            }
            finally
            {
                // Stopping the listener in finally frees the port even when the look-up throws.
                listener.Stop();
            }
        }

        [Fact]
        public async Task GetInfo_PostsToTheCompanyServiceAndParsesTheCompany()
        {
            var (request, response) = await LookUp<CompanyModel>("831642181", "200 OK",
                "<Company><CompanyName>Shop Ltd</CompanyName><Bulstat>831642181</Bulstat><VatNumber>BG831642181</VatNumber>"
                + "<City>Sofia</City><Mol>Ivan Petrov</Mol><IsVatRegistered>true</IsVatRegistered><Extra>kept</Extra></Company>");

            // Company look-ups POST to this path.
            Assert.StartsWith("POST /CompanyInfoService/CompanyInfo HTTP/1.1", request);
            Assert.Contains("Accept: application/xml", request);
            // The search data travels only in the encoded "data" header.
            Assert.Matches(new Regex("^data: [A-Za-z0-9_-]{40,}\r?$", RegexOptions.Multiline), request);
            // The raw number appears nowhere in the head, neither in the path nor in any other
            // header.
            Assert.DoesNotContain("831642181", request);
            Assert.Equal(HttpStatusCode.OK, response.Status);
            Assert.Null(response.Error);
            Assert.Equal("Shop Ltd", response.Data.Name);
            Assert.Equal("BG831642181", response.Data.VatNumber);
            // The Mol element fills Principal.
            Assert.Equal("Ivan Petrov", response.Data.Principal);
            Assert.True(response.Data.IsVatRegistered);
            // An element with no matching property is kept in OtherElements; here there is exactly
            // one.
            Assert.Equal("Extra", Assert.Single(response.Data.OtherElements).Name);
        }

        [Fact]
        public async Task GetInfo_ParsesAProductFromTheProductService()
        {
            var (request, response) = await LookUp<ProductModel>("5901234123457", "200 OK",
                "<Good><Name>Green tea</Name><Measure>pcs</Measure><LanguageCode>bg</LanguageCode><Barcode>5901234123457</Barcode><Rating>4</Rating></Good>");

            Assert.StartsWith("POST /ProductMetadataSharingService/GetSingle HTTP/1.1", request);
            Assert.Equal("Green tea", response.Data.Name);
            // The barcode is parsed as an unsigned 64-bit number.
            Assert.Equal(5901234123457UL, response.Data.Barcode);
            Assert.Equal(4, response.Data.Rating);
        }

        [Fact]
        public async Task GetInfo_ReportsAFailedAnswerWithoutData()
        {
            // A 404 sets Status but leaves Error null and Data null, whatever the body holds.
            var (_, response) = await LookUp<CompanyModel>("000000000", "404 Not Found", "<Error>unknown</Error>");

            Assert.Equal(HttpStatusCode.NotFound, response.Status);
            Assert.Null(response.Error);
            Assert.Null(response.Data);
        }

        [Fact]
        public async Task GetInfo_ReportsAnUnreadableAnswerAsError()
        {
            // A body cut off mid-element fails to parse. Status stays null and Error is set, even
            // though the server answered 200.
            var (_, response) = await LookUp<CompanyModel>("831642181", "200 OK", "<Company><CompanyName>Shop");

            Assert.Null(response.Status);
            Assert.NotNull(response.Error);
            Assert.Null(response.Data);
        }
    }
}
