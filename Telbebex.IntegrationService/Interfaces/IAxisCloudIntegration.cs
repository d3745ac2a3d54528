using Telbebex.IntegrationService.Models.AxisCloud;

namespace Telbebex.IntegrationService.Interfaces
{
    /// <summary>
    /// IAxisCloudIntegration.
    /// </summary>
    public interface IAxisCloudIntegration
    {
        /// <summary>
        /// Get current user's data.
        /// <para>Returns the current user.</para>
        /// </summary>
        CurrentUserModel GetCurrentUserData();

        /// <summary>
        /// Get information about company.
        /// <para>Returns company's data.</para>
        /// </summary>
        CompanyModel GetCompanyData();

        /// <summary>
        /// Get partners data.
        /// <para>Returns the partners.</para>
        /// </summary>
        PartnersModel GetPartnersData();

        /// <summary>
        /// Get partners groups data.
        /// <para>Returns the partners groups.</para>
        /// </summary>
        PartnersGroupsModel GetPartnersGroupsData();

        /// <summary>
        /// Get objects data.
        /// <para>Returns the objects.</para>
        /// </summary>
        ObjectsModel GetObjectsData();

        /// <summary>
        /// Get products data.
        /// <para>Returns the products.</para>
        /// </summary>
        ProductsModel GetProductsData();

        /// <summary>
        /// Get products groups data.
        /// <para>Returns the products groups.</para>
        /// </summary>
        ProductsGroupsModel GetProductsGroupsData();

        /// <summary>
        /// Get users data.
        /// <para>Returns the users.</para>
        /// </summary>
        UsersModel GetUsersData();

        /// <summary>
        /// Get payment types data.
        /// <para>Returns the payment types.</para>
        /// </summary>
        PaymentButtonsModel GetPaymentTypesData();

        /// <summary>
        /// Get last operation number from a specified fiscal device.
        /// <para>Returns the last operation number.</para>
        /// </summary>
        /// <param name="fiscalDeviceSerialNumber">
        /// Serial number of the fiscal device.
        /// </param>
        long GetLastSaleNumber(string fiscalDeviceSerialNumber);

        /// <summary>
        /// Check user data.
        /// <para>Returns check result.</para>
        /// </summary>
        /// <param name="login">
        /// Login.
        /// </param>
        /// <param name="password">
        /// Password.
        /// </param>
        bool CheckUserData(string login, string password);

        /// <summary>
        /// Check for a specific transaction.
        /// <para>Returns check result.</para>
        /// </summary>
        /// <param name="transactionNumber">
        /// Transaction number.
        /// </param>
        bool CheckTransactionNumber(string transactionNumber, out long recordId, out long acctNumber);

        /// <summary>
        /// Write operation data to database.
        /// <para>Returns check result.</para>
        /// </summary>
        /// <param name="operationData">
        /// Operation data.
        /// </param>
        bool WriteOperationToDataBase(OperationModel operationData, string transactionNumber, out long recordId, out long acctNumber);
    }
}
