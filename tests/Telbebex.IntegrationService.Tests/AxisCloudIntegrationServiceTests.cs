/*
 * Tests the integration listener over raw TCP. ListenerFixture picks a free loopback port, starts
 * one AxisCloudIntegrationService for the whole class with FakeHost as IAxisCloudIntegration, and
 * waits until the service reports Run. Post writes a form-encoded POST by hand and returns what
 * follows the status line. The tests check that each Action is answered from the host's data, that
 * a body arriving after the headers is still read, that wrong credentials get an empty body, and
 * that a repeated saveOperation is written only once.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Telbebex.IntegrationService.Enums.AxisCloud;
using Telbebex.IntegrationService.Interfaces;
using Xunit;

namespace Telbebex.IntegrationService.Tests
{
    /// <summary>
    /// One AxisCloud listener for the whole class, on a free port and reached through loopback.
    /// </summary>
    public sealed class ListenerFixture : IDisposable
    {
        internal readonly FakeHost Host = new FakeHost();

        public ListenerFixture()
        {
            // Port 0 lets the system pick a free port; the probe is stopped so the service can
            // bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            IAxisCloudIntegration integration = Host;
            // The constructor takes the integration by ref, so a local variable is needed.
            Service = new AxisCloudIntegrationService(ref integration, port);
            Service.StartListenerAsync((status, error) => { });
            // Waits at most 5000 ms and does not check the outcome; a listener that never starts
            // shows up as failed connects in Post.
            SpinWait.SpinUntil(() => Service.ServiceStatus == EServiceStatus.Run, 5000);
        }

        public AxisCloudIntegrationService Service { get; }

        /// <summary>
        /// Stops the shared listener once, after every test in the class has run.
        /// </summary>
        public void Dispose() => Service.StopListener();
    }

    /// <summary>
    /// Requests from the mobile app, answered through the host's IAxisCloudIntegration.
    /// </summary>
    public class AxisCloudIntegrationServiceTests : IClassFixture<ListenerFixture>
    {
        private readonly ListenerFixture fixture;

        public AxisCloudIntegrationServiceTests(ListenerFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Posts a form body the way the app does, the body <paramref name="pauseBeforeBody"/> ms after
        /// the headers, and returns the body of the answer.
        /// </summary>
        private string Post(string form, int pauseBeforeBody = 0)
        {
            using var client = new TcpClient();
            // Retries the connect every 20 ms while the listener is not yet accepting. After 100
            // failed attempts the filter no longer matches and the SocketException propagates.
            for (int attempt = 0; !client.Connected; attempt++)
            {
                try
                {
                    client.Connect(IPAddress.Loopback, fixture.Service.Port);
                }
                catch (SocketException) when (attempt < 100)
                {
                    Thread.Sleep(20);
                }
            }

            byte[] body = Encoding.UTF8.GetBytes(form);
            // Content-Length is the UTF-8 byte count of the body, not its character count.
            byte[] head = Encoding.UTF8.GetBytes("POST /Android/index.php HTTP/1.1\r\nHost: 127.0.0.1\r\n"
                + $"Content-Type: application/x-www-form-urlencoded\r\nContent-Length: {body.Length}\r\n\r\n");
            client.GetStream().Write(head);
            // With a pause, headers and body arrive in separate writes, so the service must wait
            // for the bytes that Content-Length announces.
            Thread.Sleep(pauseBeforeBody);
            client.GetStream().Write(body);
            // ReadToEnd returns only when the service closes the connection.
            string reply = new StreamReader(client.GetStream()).ReadToEnd();

            // The service's status line ends in two bare \n characters, and the rest of the reply
            // is returned as the body.
            Assert.StartsWith("HTTP/1.1 200 OK\n\n", reply);
            return reply.Substring("HTTP/1.1 200 OK\n\n".Length);
        }

        [Theory]
        [InlineData("getCurrentUser", "<Name>Anna</Name>")]
        [InlineData("getCompanyInfo", "<CompanyName>Shop Ltd</CompanyName>")]
        [InlineData("Login", "<Status>SUCCESS</Status>")]
        [InlineData("getPartnerGroups", "<Name>Wholesale</Name>")]
        [InlineData("getPartners", "<Company>Client Ltd</Company>")]
        [InlineData("getObjects", "<Name>Main store</Name>")]
        [InlineData("getItemGroups", "<Name>Drinks</Name>")]
        [InlineData("getItems", "<Name>Green tea</Name>")]
        [InlineData("getUsers", "<Name>Boris</Name>")]
        [InlineData("getPaymentButtons", "<Name>Card</Name>")]
        [InlineData("getLastNumberForFiscalDevice&FiscalDeviceSn=DT000001", "<LastNr>41</LastNr>")]
        public void Action_IsAnsweredWithTheHostsData(string action, string expected)
        {
            // Each action is sent with the key and Id pair that the tests treat as valid;
            // WrongCredentials changes one part at a time.
            Assert.Contains(expected, Post($"Action={action}&key=cashier&Id=1234"));
        }

        [Fact]
        public void Request_WhoseBodyComesLater_IsReadWhole()
        {
            Assert.Contains("<Name>Green tea</Name>", Post("Action=getItems&key=cashier&Id=1234", pauseBeforeBody: 200));
        }

        [Theory]
        [InlineData("key=cashier&Id=wrong")]
        [InlineData("key=someone&Id=1234")]
        public void WrongCredentials_GetAnEmptyAnswer(string credentials)
        {
            Assert.Equal(string.Empty, Post($"Action=getPartners&{credentials}"));
        }

        [Fact]
        public void SaveOperation_SentTwice_IsStoredOnce()
        {
            // A raw operation with id 77; it is escaped with Uri.EscapeDataString so its markup
            // survives form decoding.
            string operation = "<Root><Operation><id>77</id><DateOpened>2024:05:06 10:20:30</DateOpened><OperType>2</OperType>"
                + "<PartnerId>5</PartnerId><Amount>2.50</Amount><PricesWithVat>true</PricesWithVat>"
                + "<Items><Item><ItemId>8</ItemId><Qtty>1</Qtty><Price>2.50</Price></Item></Items></Operation></Root>";
            string form = "Action=saveOperation&key=cashier&Id=1234&OperationData=" + Uri.EscapeDataString(operation);

            string first = Post(form);
            string second = Post(form);

            Assert.Contains("<Status>SUCCESS</Status>", first);
            Assert.Contains("<Status>SUCCESS</Status>", second);
            // The repeated post still reports success and carries an Acct in its answer.
            Assert.Contains("<Acct>1001</Acct>", second);
            // FakeHost recorded exactly one write, so the second post of the same operation was
            // not stored again.
            var written = Assert.Single(fixture.Host.Written);
            Assert.Equal(77, written.Operation.Id);
            // DateOpened is sent in colon-separated form and must be parsed to the same DateTime.
            Assert.Equal(new DateTime(2024, 5, 6, 10, 20, 30), (DateTime)written.Operation.DateOpened);
            Assert.True(written.Operation.PricesWithVat);
            // The ItemId element of the item becomes ProductId on the written operation.
            Assert.Equal(8, written.Operation.Items[0].ProductId);
        }
    }
}
