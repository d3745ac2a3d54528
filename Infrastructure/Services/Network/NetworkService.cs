using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using BuildingBlocks.Services.Configuration;
using BuildingBlocks.Services.Network;

namespace Infrastructure.Services.Network
{
    /// <summary>
    /// Common data of the program's requests to its web services (activation, version). The address
    /// of the services is taken from the environment variable <see cref="BaseAddressVariable"/>;
    /// without it the services are looked for on this machine.
    /// </summary>
    public class NetworkService : INetworkService
    {
        #region Constants

        /// <summary>
        /// Environment variable holding the address of the web services.
        /// </summary>
        public const string BaseAddressVariable = "POS_SERVICES_ADDRESS";

        /// <summary>
        /// Address of the web services when the environment names none: this machine.
        /// </summary>
        public const string DefaultBaseAddress = "http://127.0.0.1:5080";

        /// <summary>
        /// How long the connection check waits for an answer.
        /// </summary>
        private static readonly TimeSpan connectionTimeout = TimeSpan.FromSeconds(5);

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkService"/> class.
        /// </summary>
        /// <param name="configurationService">Configuration (the program's name for the user agent).</param>
        public NetworkService(IConfigurationService configurationService)
        {
            string address = Environment.GetEnvironmentVariable(BaseAddressVariable);
            BaseAddress = string.IsNullOrWhiteSpace(address) ? DefaultBaseAddress : address.Trim().TrimEnd('/');

            Version version = Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(1, 0);
            string appName = string.Concat((configurationService?.AppName ?? "Pos").Where(c => !char.IsWhiteSpace(c)));
            UserAgent = $"{appName}/{version.ToString(3)}";
        }

        #endregion

        #region Properties

        /// <inheritdoc/>
        public string BaseAddress { get; }

        /// <summary>
        /// The program's name and version, e.g. "Pos/1.2.0".
        /// </summary>
        public string UserAgent { get; }

        #endregion

        #region Public methods

        /// <summary>
        /// "?name=value&amp;name=value" in the dictionary's order, names and values escaped; an
        /// empty string for no parameters.
        /// </summary>
        public string PrepareParamString(SortedDictionary<string, string> parameters)
        {
            if (parameters is null || parameters.Count == 0)
            {
                return string.Empty;
            }

            return "?" + string.Join("&", parameters.Select(p => $"{Uri.EscapeDataString(p.Key)}={Uri.EscapeDataString(p.Value ?? string.Empty)}"));
        }

        /// <summary>
        /// Any HTTP answer counts as connected; a failed or timed-out request as not.
        /// </summary>
        public async Task<bool> CheckConnectionAsync()
        {
            try
            {
                using var client = new HttpClient { Timeout = connectionTimeout };
                client.DefaultRequestHeaders.Add("User-Agent", UserAgent);
                using HttpResponseMessage response = await client.GetAsync(BaseAddress);
                return true;
            }
            catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException or UriFormatException or InvalidOperationException)
            {
                return false;
            }
        }

        #endregion
    }
}
