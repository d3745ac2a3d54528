using System.Net;
using BuildingBlocks.Enums;

namespace BuildingBlocks.Services.Activation
{
    /// <summary>
    /// Answer of the licence server to a status or activation request.
    /// </summary>
    public interface IActivationResponse
    {
        /// <summary>
        /// Serial number the answer is for.
        /// </summary>
        string SerialNumber { get; set; }

        /// <summary>
        /// Licence status code.
        /// </summary>
        int Status { get; set; }

        /// <summary>
        /// HTTP status of the answer.
        /// </summary>
        HttpStatusCode StatusCode { get; set; }

        /// <summary>
        /// Expiration date of the licence.
        /// </summary>
        string ExpirationDate { get; set; }

        /// <summary>
        /// Error code.
        /// </summary>
        EActivationErrors ErrorType { get; set; }

        /// <summary>
        /// Translated description of the error.
        /// </summary>
        string ErrorDescription { get; }

        /// <summary>
        /// Message of the server.
        /// </summary>
        string Message { get; set; }
    }
}
