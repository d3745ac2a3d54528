using System.Collections.Generic;
using System.Threading.Tasks;

namespace BuildingBlocks.Services.Network
{
    /// <summary>
    /// Common data of the program's requests to its web services.
    /// </summary>
    public interface INetworkService
    {
        /// <summary>
        /// Base address of the web services.
        /// </summary>
        string BaseAddress { get; }

        /// <summary>
        /// User agent sent with every request.
        /// </summary>
        string UserAgent { get; }

        /// <summary>
        /// Builds the query string of a request from its parameters.
        /// </summary>
        string PrepareParamString(SortedDictionary<string, string> parameters);

        /// <summary>
        /// Whether the web services answer at <see cref="BaseAddress"/>.
        /// </summary>
        Task<bool> CheckConnectionAsync();
    }
}
