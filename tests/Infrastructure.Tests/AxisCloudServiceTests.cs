/*
 * Runs AxisCloudService on a free local port against a temporary database and talks to it with raw
 * HTTP POSTs. Each POST body is a form-encoded action carrying the configured login as key and the
 * configured password as Id. The test reads items, posts one sale twice and tries two bad logins.
 * It then stops the service and checks the connection flag, the order of ConnectionStateChanged
 * values, and that a single operation was stored. Start must come before the first Ask, and Stop
 * sits in the finally block so the port is released even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.Settings;
using DataBase.Repositories;
using Infrastructure.Services.AxisCloud;
using Telbebex.CommonLibrary.Enums;
using Telbebex.IntegrationService.Models.AxisCloud;
using Xunit;

namespace Infrastructure.Tests
{
    public class AxisCloudServiceTests
    {
        /// <summary>
        /// Port 0 lets the system choose a free port. The port is released at once so the service
        /// can bind to it.
        /// </summary>
        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>Posts the query to the server on this machine and gives the body of the answer.</summary>
        private static async Task<string> Ask(int port, string query)
        {
            // Retries while the service may not be listening yet: up to 50 refusals, 100 ms apart,
            // which is about five seconds. On the 51st failure the filter is false and the
            // SocketException escapes to the test.
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    using var client = new TcpClient();
                    await client.ConnectAsync(IPAddress.Loopback, port);
                    NetworkStream stream = client.GetStream();
                    // Content-Length is the query's character count. That count equals its byte
                    // count only because SaleData escapes its XML into ASCII.
                    byte[] request = Encoding.UTF8.GetBytes($"POST / HTTP/1.1\r\nHost: localhost\r\nContent-Length: {query.Length}\r\n\r\n{query}");
                    await stream.WriteAsync(request);
                    // ReadToEndAsync returns only when the server closes the connection, so each
                    // Ask sends one request over its own connection.
                    string answer = await new StreamReader(stream, Encoding.UTF8).ReadToEndAsync();
                    // Returns the text after the first occurrence of "\n\n" in the answer.
                    return answer.Substring(answer.IndexOf("\n\n", StringComparison.Ordinal) + 2);
                }
                catch (SocketException) when (attempt < 50)
                {
                    await Task.Delay(100);
                }
            }
        }

        /// <summary>
        /// Builds a cash sales receipt of two units of product 1 at 12, so the stored amount should
        /// be 2 × 12 = 24. The XML is URL-escaped so it can travel as the OperationData form value.
        /// </summary>
        private static string SaleData()
        {
            var sale = new OperationModel();
            sale.Operation.DateOpened = new DateTime(2024, 3, 1, 10, 0, 0);
            sale.Operation.OperType = EOperTypes.Sale;
            sale.Operation.PartnerId = 1;
            sale.Operation.PaymentTypeId = (int)EPaymentTypes.Cash;
            sale.Operation.ECReceipt.ReceiptType = EECCheckTypes.SalesReceipt;
            sale.Operation.Items.Add(new OperationGoodsFields { ProductId = 1, ProductName = "Common item", Qtty = 2, Price = 12m, Note = string.Empty });
            using var writer = new StringWriter();
            new XmlSerializer(typeof(OperationModel)).Serialize(writer, sale);
            return Uri.EscapeDataString(writer.ToString());
        }

        [Fact]
        public async Task PhoneApplicationGetsItemsAndASaleSentTwiceIsWrittenOnce()
        {
            using var db = new TempDatabase();
            int port = FreePort();
            var settings = new Dictionary<ESettingKeys, ISettingsElement>
            {
                { ESettingKeys.AxisCloudIsUsed, new SettingValue("True") },
                { ESettingKeys.AxisCloudPort, new SettingValue(port.ToString()) },
                { ESettingKeys.AxisCloudLogin, new SettingValue("cashier") },
                { ESettingKeys.AxisCloudPassword, new SettingValue("1234") }
            };
            var service = new AxisCloudService(Doubles.Settings(settings), null, new ItemRepository(db.Options), new ItemsGroupRepository(db.Options),
                new PartnerRepository(db.Options), new PartnersGroupRepository(db.Options), new OperationHeaderRepository(db.Options),
                new PaymentTypesRepository(db.Options), new ExchangesRepository(db.Options), Doubles.Translator(), null);
            // Collects each ConnectionStateChanged value in order, for the check after Stop.
            var states = new List<bool>();
            service.ConnectionStateChanged += states.Add;
            service.Start();
            try
            {
                // "Common item" is read from the fresh database, and the accepted request also
                // sets IsConnected.
                Assert.Contains("<Name>Common item</Name>", await Ask(port, "Action=getItems&key=cashier&Id=1234"));
                Assert.True(service.IsConnected);

                string first = await Ask(port, $"Action=saveOperation&key=cashier&Id=1234&OperationData={SaleData()}");
                string second = await Ask(port, $"Action=saveOperation&key=cashier&Id=1234&OperationData={SaleData()}");
                Assert.Contains("<Status>SUCCESS</Status>", first);
                // The same sale posted twice gets the same answer, and the final database check
                // shows it was written once.
                Assert.Equal(first, second);

                // A wrong password and an unknown login each get an empty body, and neither adds a
                // value to states.
                Assert.Equal(string.Empty, await Ask(port, "Action=getItems&key=cashier&Id=wrong"));
                Assert.Equal(string.Empty, await Ask(port, "Action=getItems&key=someone&Id=1234"));
            }
            finally
            {
                service.Stop();
            }

            Assert.False(service.IsConnected);
            // There is a single true despite several accepted requests, followed by one false from
            // Stop.
            Assert.Equal(new[] { true, false }, states);
            var sale = (await new OperationHeaderRepository(db.Options).GetOperationsAsync(DateTime.MinValue, DateTime.MaxValue, 0, 0)).Single();
            // Amount 24 is 2 × 12 from SaleData, and Acct 1 is the number the stored sale
            // received.
            Assert.Equal((EOperTypes.Sale, 24m, 1L), (sale.OperType, sale.Amount, sale.Acct));
        }
    }
}
