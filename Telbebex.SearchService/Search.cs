/*
 * Sends catalogue lookups over HTTP and reads typed XML replies. The constructor builds one
 * HttpClient that asks for XML, plus a QueryModel from the application id, the entry assembly
 * version and the language. GetInfo<T> takes the endpoint from T and posts the search text as an
 * encoded header. It deserializes the reply into T and reports the outcome through ResponseModel's
 * Status, Error and Data. Dispose releases the client.
 */
namespace Telbebex.SearchService
{
    using System;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Reflection;
    using System.Threading.Tasks;

    using Telbebex.CommonLibrary.Enums;
    using Telbebex.CommonLibrary.Helpers;
    using Telbebex.SearchService.Models;

    /// <summary>
    /// Online data search
    /// </summary>
    public class Search : IDisposable
    {
        #region Properties

        /// <summary>
        /// Base URL path
        /// </summary>
        private readonly string baseURL;

        /// <summary>
        /// HTTP client
        /// </summary>
        private HttpClient client;

        /// <summary>
        /// Search query model
        /// </summary>
        private QueryModel query;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Online data search
        /// </summary>
        /// <param name="applicationId">Sender application ID</param>
        /// <param name="language">Client language</param>
        /// <param name="baseURL">Base URL of the catalogue service</param>
        public Search(int applicationId, ELanguages language, string baseURL = "https://club.catalog.example/")
        {
            this.client = new HttpClient();
            // Set once as a default header, so every request from this client asks for XML.
            this.client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/xml"));

            this.baseURL = baseURL;

            var version = Assembly.GetEntryAssembly().GetName().Version;
            var appVersion = $"{version.Major.ToString()}.{version.Minor.ToString()}.{version.Build.ToString()}";

            this.query = new QueryModel(applicationId, appVersion, language);
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Generic search method
        /// </summary>
        /// <typeparam name="T">Searchable DTO object type</typeparam>
        /// <param name="searchData">Search parameter</param>
        /// <returns>Collection of items of DTO objects</returns>
        public async Task<ResponseModel<T>> GetInfo<T>(string searchData)
            where T : SearchableModel
        {
            var response = new ResponseModel<T>();
            // ResponseModel's constructor already created an instance of T, so its EndPoint can be
            // read before any request; an empty value returns an error with no network call.
            if (string.IsNullOrEmpty(response.Data.EndPoint))
            {
                response.Status = null;
                response.Error = new Exception("Incorrect data model!!!");
                response.Data = null;

                return response;
            }

            using (var httpRequest = new HttpRequestMessage())
            {
                try
                {
                    // The endpoint starts with '/', so it replaces any path in the base address
                    // and keeps only its scheme and host.
                    httpRequest.RequestUri = new Uri(new Uri(this.baseURL), response.Data.EndPoint);
                    httpRequest.Method = HttpMethod.Post;

                    httpRequest.Headers.Clear();
                    // Id, version, search text and language go in a "data" header; the POST has no
                    // body.
                    httpRequest.Headers.Add("data", this.query.GetQueryString(searchData));

                    var res = await this.client.SendAsync(httpRequest);

                    if (res.IsSuccessStatusCode)
                    {
                        var content = await res.Content.ReadAsStringAsync();
                        response.Status = res.StatusCode;
                        response.Error = null;

                        // An empty body leaves Data as the default instance from the constructor,
                        // not null.
                        if (!string.IsNullOrEmpty(content))
                        {
                            response.Data = content.DeserializeData<T>();
                        }
                    }
                    else
                    {
                        // A non-success reply is told apart from a failure by a set Status with a
                        // null Error.
                        response.Status = res.StatusCode;
                        response.Error = null;
                        response.Data = null;
                    }
                }
                catch (Exception ex)
                {
                    // A bad address, network failure or deserialization error ends here with a
                    // null Status. After Dispose, the null query also ends here, so the error is
                    // returned, not thrown.
                    response.Status = null;
                    response.Error = ex;
                    response.Data = null;
                }
            }

            return response;
        }

        /// <summary>
        /// Release allocated resources
        /// </summary>
        public void Dispose()
        {
            // Disposes the shared client, so this instance can't be reused for searches.
            this.client.Dispose();
            this.query = null;
        }

        #endregion
    }
}
