using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.Activation;
using BuildingBlocks.Services.Models;
using Infrastructure.Services.Activation;
using Infrastructure.Services.Network;
using Infrastructure.Services.Search;
using StandInServers;
using Telbebex.CommonLibrary.Enums;
using Xunit;

namespace Infrastructure.Tests
{
    /// <summary>
    /// The program's clients of the outside servers against the stand-ins (stubs/servers) on loopback, pointed there
    /// the way a run is: through the POS_SERVICES_ADDRESS and POS_CATALOG_ADDRESS environment variables.
    /// </summary>
    public sealed class OutsideServersTests : IDisposable
    {
        private readonly StandInServer server;

        public OutsideServersTests()
        {
            int servicesPort = FreePort(), cataloguePort = FreePort();
            server = StandInServer.Start(new[] { "--services-port", servicesPort.ToString(), "--catalogue-port", cataloguePort.ToString(), "--last-version", "9.1.0" });
            Environment.SetEnvironmentVariable(NetworkService.BaseAddressVariable, $"http://127.0.0.1:{servicesPort}");
            Environment.SetEnvironmentVariable(SearchService.CatalogAddressVariable, $"http://127.0.0.1:{cataloguePort}/");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(NetworkService.BaseAddressVariable, null);
            Environment.SetEnvironmentVariable(SearchService.CatalogAddressVariable, null);
            server.Dispose();
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static ActivationService Activation() => new ActivationService(new NetworkService(null), Doubles.Translator());

        [Fact]
        public async Task ActivateLicense_TheLicenceServerRefuses_AndTheResponseStaysRefused()
        {
            IActivationResponse response = await Activation().ActivateLicenseAsync("SN-1", "ABCD12345678");

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal(EActivationErrors.LicenseNumberNotFound, response.ErrorType);
            Assert.Equal("msgLicenseNumberNotFound", response.Message);
            Assert.Equal(0, response.Status);
        }

        [Fact]
        public async Task CatalogueLookups_FillTheCompanyByVatNumber_AndTheItemByBarcodeInTheLanguage()
        {
            using var search = new SearchService();
            search.InitializeSearchService(ELanguages.Bulgarian, default(ESolutions));

            IPartner partner = await search.GetPartnerData("BG831642181");
            IItem item = await search.GetItemData("5901234123457");

            Assert.Equal("Sample Trade Ltd", partner.Name);
            Assert.Equal("831642181", partner.TaxNumber);
            Assert.Equal("Sofia", partner.City);
            Assert.Equal("Ivan Petrov", partner.Principal);
            Assert.Equal("Зелен чай 20 пакетчета", item.Name);
            Assert.Null(await search.GetPartnerData("000000000"));
        }
    }
}
