/*
 * Stands in for the host application behind IAxisCloudIntegration. Each getter returns a new model
 * holding one fixed record with its own id, and operations are kept in memory. A write records the
 * operation and gives its transaction number a record id, which CheckTransactionNumber then finds,
 * so tests can detect repeats after a write. In both methods the account number is the record id
 * plus 1000.
 */
using System.Collections.Generic;
using Telbebex.IntegrationService.Interfaces;
using Telbebex.IntegrationService.Models.AxisCloud;

namespace Telbebex.IntegrationService.Tests
{
    /// <summary>
    /// The host application's side of the AxisCloud link: fixed data and an in-memory operation store.
    /// </summary>
    internal sealed class FakeHost : IAxisCloudIntegration
    {
        /// <summary>
        /// Maps transaction number to record id; only WriteOperationToDataBase fills it and
        /// CheckTransactionNumber reads it.
        /// </summary>
        public readonly Dictionary<string, long> StoredOperations = new Dictionary<string, long>();

        /// <summary>
        /// Every written operation in call order, including repeats of a transaction number.
        /// </summary>
        public readonly List<OperationModel> Written = new List<OperationModel>();

        public CurrentUserModel GetCurrentUserData() => new CurrentUserModel { CurrentUser = new UserFields { Id = 3, Name = "Anna" } };

        public CompanyModel GetCompanyData() => new CompanyModel { Company = new CompanyFields { Id = 1, Name = "Shop Ltd" } };

        public PartnersModel GetPartnersData()
        {
            var partners = new PartnersModel();
            partners.Partners.Add(new PartnerFields { Id = 5, Name = "Client Ltd" });
            return partners;
        }

        public PartnersGroupsModel GetPartnersGroupsData()
        {
            var groups = new PartnersGroupsModel();
            groups.PartnersGroups.Add(new PartnerGroupFields { Id = 6, Name = "Wholesale" });
            return groups;
        }

        public ObjectsModel GetObjectsData()
        {
            var objects = new ObjectsModel();
            objects.Objects.Add(new ObjectFields { Id = 7, Name = "Main store" });
            return objects;
        }

        public ProductsModel GetProductsData()
        {
            var products = new ProductsModel();
            products.Products.Add(new ProductFields { Id = 8, Name = "Green tea", PriceWithVAT = false, RetailPrice = 2.5 });
            return products;
        }

        public ProductsGroupsModel GetProductsGroupsData()
        {
            var groups = new ProductsGroupsModel();
            groups.ProductsGroups.Add(new ProductGroupFields { Id = 9, Name = "Drinks" });
            return groups;
        }

        public UsersModel GetUsersData()
        {
            var users = new UsersModel();
            users.Users.Add(new UserFields { Id = 10, Name = "Boris" });
            return users;
        }

        public PaymentButtonsModel GetPaymentTypesData()
        {
            var buttons = new PaymentButtonsModel();
            buttons.PaymentTypes.Add(new PaymentTypeFields { Id = 11, PaymentName = "Card" });
            return buttons;
        }

        /// <summary>
        /// Only serial DT000001 has earlier sales, with last number 41; any other serial gets 0.
        /// </summary>
        public long GetLastSaleNumber(string fiscalDeviceSerialNumber) => fiscalDeviceSerialNumber == "DT000001" ? 41 : 0;

        /// <summary>
        /// Only the login cashier with password 1234 passes.
        /// </summary>
        public bool CheckUserData(string login, string password) => login == "cashier" && password == "1234";

        public bool CheckTransactionNumber(string transactionNumber, out long recordId, out long acctNumber)
        {
            // For an unknown number TryGetValue leaves recordId at 0, so acctNumber comes out as
            // 1000 alongside false.
            bool known = StoredOperations.TryGetValue(transactionNumber, out recordId);
            acctNumber = recordId + 1000;
            return known;
        }

        public bool WriteOperationToDataBase(OperationModel operationData, string transactionNumber, out long recordId, out long acctNumber)
        {
            Written.Add(operationData);
            // Count is read before the entry is stored, so new numbers get ids 1, 2, 3 in turn.
            // Rewriting a known number while one entry is stored gives it id 2.
            recordId = StoredOperations[transactionNumber] = StoredOperations.Count + 1;
            acctNumber = recordId + 1000;
            // Writing never fails here, whatever the input.
            return true;
        }
    }
}
