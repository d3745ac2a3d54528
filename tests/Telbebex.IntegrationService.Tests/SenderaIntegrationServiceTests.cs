/*
 * Tests the Sendera client by pointing it at a loopback TcpListener that plays a one-shot HTTP
 * server. Exchange captures the request head the client sends and writes back a hand-built
 * HTTP/1.1 reply. The tests then check the request line, the Basic credentials and User-Agent
 * headers, and how the reply's status and body land in the response model.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Telbebex.IntegrationService.Enums.Sendera;
using Telbebex.IntegrationService.Models.Sendera;
using Xunit;

namespace Telbebex.IntegrationService.Tests
{
    /// <summary>
    /// The Sendera client against a one-request HTTP listener on loopback.
    /// </summary>
    public class SenderaIntegrationServiceTests
    {
        /// <summary>
        /// Sends <paramref name="action"/> to a listener that answers once with the given status
        /// line and body; returns the request head it received and the client's response model.
        /// </summary>
        private static async Task<(string Request, ResponseModel Response)> Exchange(ESenderaActions action, string status, string body)
        {
            // Port 0 lets the OS pick a free port, which is read back from LocalEndpoint when the
            // client's base address is built.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                using var sendera = new SenderaIntegrationService("office@shop.example", "secret", $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}");
                // Send is started but not awaited yet: awaiting it here would hang, since the
                // reply is only written after the connection is accepted below.
                Task<ResponseModel> sending = sendera.Send(action);

                using TcpClient client = await listener.AcceptTcpClientAsync();
                NetworkStream stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                var request = new StringBuilder();
                // Reads header lines until the blank line that ends the head, or a null at end of
                // stream; any request body is left unread.
                for (string line = await reader.ReadLineAsync(); !string.IsNullOrEmpty(line); line = await reader.ReadLineAsync())
                    request.AppendLine(line);
                // Content-Length must count the UTF-8 bytes, not the characters of the body.
                byte[] content = Encoding.UTF8.GetBytes(body);
                await stream.WriteAsync(Encoding.ASCII.GetBytes($"HTTP/1.1 {status}\r\nContent-Type: application/xml\r\nContent-Length: {content.Length}\r\nConnection: close\r\n\r\n"));
                await stream.WriteAsync(content);

                // The client's task is awaited only after the full reply has been written.
                return (request.ToString(), await sending);
            }
            finally
            {
                // Stopping in finally releases the port even when the exchange throws.
                listener.Stop();
            }
        }

        [Fact]
        public async Task Send_RequestsTheActionPathAndKeepsTheReply()
        {
            var (request, response) = await Exchange(ESenderaActions.Authorization, "200 OK", "<User Email=\"office@shop.example\" />");

            Assert.StartsWith("GET /api/users/ HTTP/1.1", request);
            // The expected value is Base64 of "email:password" encoded as UTF-8.
            Assert.Contains("Authorization: Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("office@shop.example:secret")), request);
            Assert.Contains("User-Agent: Telbebex Warehouse Pro", request);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("<User Email=\"office@shop.example\" />", response.Content);
        }

        [Fact]
        public async Task Send_ReportsAFailedAnswerWithoutContent()
        {
            var (request, response) = await Exchange(ESenderaActions.GetSingleDocument, "404 Not Found", "missing");

            Assert.StartsWith("GET /transfer/api/documents/DTObyProgramIdFilter HTTP/1.1", request);
            Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
            Assert.Equal("Not Found", response.StatusDescription);
            // On the 404 reply the body "missing" was sent, yet the model's Content must be null.
            Assert.Null(response.Content);
        }
    }
}
