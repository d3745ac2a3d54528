using System;
using System.Threading.Tasks;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Search;
using Infrastructure.Models.BaseModels;
using Telbebex.CommonLibrary.Enums;
using Telbebex.SearchService;
using Telbebex.SearchService.Models;

namespace Infrastructure.Services.Search
{
    /// <summary>
    /// Looks up items and companies in the online catalogue through the catalogue client. The address
    /// of the catalogue is taken from the environment variable <see cref="CatalogAddressVariable"/>;
    /// without it the catalogue is looked for on this machine.
    /// </summary>
    public class SearchService : ISearchService, IDisposable
    {
        /// <summary>
        /// Environment variable holding the address of the catalogue.
        /// </summary>
        public const string CatalogAddressVariable = "POS_CATALOG_ADDRESS";

        /// <summary>
        /// Address of the catalogue when the environment names none: this machine.
        /// </summary>
        public const string DefaultCatalogAddress = "http://127.0.0.1:5081/";

        private Telbebex.SearchService.Search search;

        /// <summary>
        /// Starts a client for the language, sent as the program's application id; the client of an
        /// earlier call is released.
        /// </summary>
        public void InitializeSearchService(ELanguages language, ESolutions solution)
        {
            string address = Environment.GetEnvironmentVariable(CatalogAddressVariable);
            Telbebex.SearchService.Search previous = search;
            search = new Telbebex.SearchService.Search((int)solution, language ?? ELanguages.English,
                string.IsNullOrWhiteSpace(address) ? DefaultCatalogAddress : address.Trim());
            previous?.Dispose();
        }

        /// <summary>
        /// The catalogue's item of the barcode (name and barcode); null when the catalogue knows none,
        /// can't be reached or the service is not initialized.
        /// </summary>
        public async Task<IItem> GetItemData(string barcode)
        {
            if (search is null || string.IsNullOrWhiteSpace(barcode))
            {
                return null;
            }

            ResponseModel<ProductModel> response = await search.GetInfo<ProductModel>(barcode.Trim());
            return response.Error is null && !string.IsNullOrEmpty(response.Data?.Name)
                ? new ItemModel { Name = response.Data.Name, Barcode = barcode.Trim() }
                : null;
        }

        /// <summary>
        /// The catalogue's company of the key (tax number); null when the catalogue knows none, can't
        /// be reached or the service is not initialized.
        /// </summary>
        public async Task<IPartner> GetPartnerData(string key)
        {
            if (search is null || string.IsNullOrWhiteSpace(key))
            {
                return null;
            }

            ResponseModel<CompanyModel> response = await search.GetInfo<CompanyModel>(key.Trim());
            CompanyModel company = response.Data;
            return response.Error is null && !string.IsNullOrEmpty(company?.Name)
                ? new PartnerModel
                {
                    Name = company.Name,
                    TaxNumber = company.TaxNumber,
                    VATNumber = company.VatNumber,
                    City = company.City,
                    Address = company.Address,
                    Principal = company.Principal
                }
                : null;
        }

        /// <summary>
        /// Releases the catalogue client.
        /// </summary>
        public void Dispose()
        {
            search?.Dispose();
            search = null;
        }
    }
}
