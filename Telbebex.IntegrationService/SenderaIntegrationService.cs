/*
 * Wraps an HttpClient to send authenticated GET requests to the Sendera service. Send builds the
 * request path from the description of an ESenderaActions value resolved against the base URL. It
 * adds a Basic Authorization header from the stored login and password. Status code, reason phrase
 * and any non-empty body go back in a ResponseModel, and exceptions are caught and reported in its
 * StatusDescription.
 */
using Telbebex.IntegrationService.Enums.Sendera;
using Telbebex.IntegrationService.Models.Sendera;
using Telbebex.CommonLibrary.Helpers;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Telbebex.IntegrationService
{
    public class SenderaIntegrationService : IDisposable
    {
        /// <summary>
        /// One client per instance, reused for every Send; the user agent is set once here.
        /// </summary>
        private HttpClient client;
        private readonly string baseURL;     
        /// <summary>
        /// SenderaIntegrationService constructor
        /// </summary>
        /// <param name="_baseURL">Base address of the Sendera service</param>
        public SenderaIntegrationService(string _login, string _password, string _baseURL)
        {
            client = new HttpClient();
            client.DefaultRequestHeaders.UserAgent.ParseAdd("Telbebex Warehouse Pro");
            baseURL = _baseURL;
            login = _login;
            password = _password;
          
        }

        string login;
        string password;
        public async Task<ResponseModel> Send(ESenderaActions senderaActions)
        {
            
            var response = new ResponseModel();
            using (HttpRequestMessage httpRequest = new HttpRequestMessage())
            {
                try
                {
                    httpRequest.Method = HttpMethod.Get;
                    httpRequest.RequestUri = new Uri(new Uri(baseURL), senderaActions.GetEnumDescription());
                    httpRequest.Headers.Clear();
                    // Basic credentials are Base64 of the UTF-8 text "login:password", rebuilt on
                    // every call.
                    string data = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(login + ":" + password));
                    httpRequest.Headers.Add("Authorization", data);
                    var httpResponse = await client.SendAsync(httpRequest);
                    response.StatusCode = httpResponse.StatusCode;
                    response.StatusDescription = httpResponse.ReasonPhrase;
                    // Content is filled only on a success status with a non-empty body; otherwise
                    // it keeps its default.
                    if (httpResponse.IsSuccessStatusCode)
                    {
                        string xmlReps = await httpResponse.Content.ReadAsStringAsync();
                        if (!string.IsNullOrEmpty(xmlReps))
                        {
                            response.Content = xmlReps;
                        }

                    }
                }
                catch (Exception ex)
                {
                    // On an exception StatusCode keeps its default and only the message is
                    // reported, so callers should check both fields.
                    response.StatusDescription = ex.Message;
                }

            }
            return response;
            
        }

        public ESenderaActions RequestAction{get;set;}

       

        public void Dispose()
        {
           
        }
    }
}
