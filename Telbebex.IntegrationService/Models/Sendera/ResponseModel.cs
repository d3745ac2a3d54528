/*
 * Carries an HTTP reply: its status code, the status description and the body as text.
 */
using System.Net;

namespace Telbebex.IntegrationService.Models.Sendera
{
    public class ResponseModel
    {
        public HttpStatusCode StatusCode { get; set; }
        public string StatusDescription { get; set; }
        public string Content { get; set; }
    }
}
