namespace Telbebex.SearchService.Models
{
    using System;
    using System.Security.Cryptography;

    using Telbebex.CommonLibrary.Enums;
    using Telbebex.SearchService.Helpers;

    /// <summary>
    /// Query data model
    /// </summary>
    internal class QueryModel
    {
        #region Properties

        /// <summary>
        /// Application version
        /// </summary>
        internal string Version => this.version;

        /// <summary>
        /// Application ID
        /// </summary>
        private int productId;

        /// <summary>
        /// Application version
        /// </summary>
        private string version;

        /// <summary>
        /// Language code
        /// </summary>
        private string language;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Query data model
        /// </summary>
        /// <param name="productId">Product ID</param>
        /// <param name="productVersion">Product Version</param>
        /// <param name="language">Interface language</param>
        internal QueryModel(int productId, string productVersion, ELanguages language)
        {
            // GetQueryString joins the fields with '|' in this order: product ID, version, search
            // text, language.
            this.productId = productId;
            // Also exposed through Version.
            this.version = productVersion;
            // Stored upper-case, so a code of "en" is sent as "EN".
            this.language = language.Alpha2Code.ToUpper();
        }

        #endregion

        /// <summary>
        /// Conver item to query string
        /// </summary>
        /// <param name="searchData">Search parameter</param>
        /// <returns>Encrypt data</returns>
        internal string GetQueryString(string searchData) =>
            EncryptHelper.Encrypt(new[] { productId.ToString(), version, searchData, language });
    }
}
