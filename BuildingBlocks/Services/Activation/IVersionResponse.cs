using System.Net;
using BuildingBlocks.Enums;

namespace BuildingBlocks.Services.Activation
{
    /// <summary>
    /// Answer of the version server: the latest version of the program.
    /// </summary>
    public interface IVersionResponse
    {
        /// <summary>
        /// HTTP status of the answer.
        /// </summary>
        HttpStatusCode StatusCode { get; set; }

        /// <summary>
        /// Latest version.
        /// </summary>
        string Version { get; set; }

        /// <summary>
        /// Publication date of the latest version.
        /// </summary>
        string PublicationDate { get; set; }

        /// <summary>
        /// Download link.
        /// </summary>
        string Link { get; set; }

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
