using Telbebex.IntegrationService.Enums.Sendera;
using Telbebex.IntegrationService.Models.Sendera;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Telbebex.IntegrationService
{
    public class SenderaIntegrationService : IDisposable
    {
        private HttpClient client;
        private readonly string baseURL;     
        /// <summary>
        /// SenderaIntegrationService constructor
        /// </summary>
        public SenderaIntegrationService(string _login, string _password)
        {
            client = new HttpClient();
            client.DefaultRequestHeaders.UserAgent.ParseAdd("Telbebex Warehouse Pro");
            baseURL = "http://192.168.60.58";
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
                    httpRequest.Headers.Clear();
                    string data = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(login));
                    httpRequest.Headers.Add("Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(login)));
                    var httpResponse = await client.SendAsync(httpRequest);
                    if (httpResponse.IsSuccessStatusCode)
                    {
                        string xmlReps = await httpResponse.Content.ReadAsStringAsync();
                        if (!string.IsNullOrEmpty(xmlReps))
                        {

                        }

                    }
                }
                catch (Exception)
                {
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
