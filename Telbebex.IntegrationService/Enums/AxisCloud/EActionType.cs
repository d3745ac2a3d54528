namespace Telbebex.IntegrationService.Enums.AxisCloud
{
    /// <summary>
    /// Types of requests from an AxisCloud application.
    /// <para>
    /// Enum.
    /// </para>
    /// </summary>
    public enum EActionType
    {
        /// <summary>
        /// QueryModel parses the Action value into these names case-sensitively, with spaces turned
        /// into underscores, so renaming a member breaks that request.
        /// </summary>
        getCurrentUser,

        getCompanyInfo,

        Login,

        getPartnerGroups,

        getPartners,

        getObjects,

        getItemGroups,

        getItems,

        getUsers,

        getPaymentButtons,

        getLastNumberForFiscalDevice,

        saveOperation,

        Logout,

        /// <summary>
        /// Underscores in a member name match spaces in the incoming Action value.
        /// </summary>
        getincorrect_username_or_password,
    }
}
