/*
 * Talks to the activation server over HTTP to get license status, activate a license and fetch the
 * latest application version. The two license calls put their parameters in a sorted dictionary,
 * add a hash computed over them, and append the result to a fixed API path on the network
 * service's base address. All three calls send a GET with freshly reset headers on one shared
 * HttpClient and deserialize the body. When deserialization yields null, they fall back to a
 * response flagged ActivationResponseExceptionError that carries the raw text. GetSoftwareIdAsync
 * builds on GetStatusAsync.
 */
using BuildingBlocks.Services.Activation;
using BuildingBlocks.Services.Network;
using BuildingBlocks.Services.Translation;
using Infrastructure.Helpers;
using Infrastructure.Helpers.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Infrastructure.Services.Activation
{
    /// <summary>
    /// Server application activation service
    /// </summary>
    public class ActivationService : IActivationService
    {
        /// <summary>
        /// Created once per service and reused for every request; its DefaultRequestHeaders are
        /// shared state, which is why each method clears and re-adds them before sending.
        /// </summary>
        private readonly HttpClient client;
        private readonly INetworkService networkService;
        private readonly ITranslationService translationService;

        private readonly Uri baseAddress;
        public ActivationService(INetworkService networkService, ITranslationService translationService)
        {
            client = new HttpClient();
            this.networkService = networkService;
            this.translationService = translationService;
            // Parsed once here. A relative path starting with a slash replaces any path this
            // address has, so only its scheme, host and port reach the request.
            baseAddress = new Uri(networkService.BaseAddress);
        }

        /// <summary>
        /// Get activation status
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        public async Task<IActivationResponse> GetStatusAsync(string serialNumber)
        {
            var parameters = new SortedDictionary<string, string>
            {
                { "serialnumber", serialNumber }
            };
            // The hash is computed before it is added, so it covers only serialnumber. The sorted
            // dictionary gives a fixed key order, and hash then sorts ahead of serialnumber in the
            // final string.
            parameters.Add("hash", HashComputer.ComputeRequestHash(parameters));
            var uri = new Uri(baseAddress, "/api/activation/getstatus/" + networkService.PrepareParamString(parameters));

            client.DefaultRequestHeaders.Clear();
            client.DefaultRequestHeaders.Add("ContentType", "text/html; charset=UTF-8");
            client.DefaultRequestHeaders.Add("User-Agent", networkService.UserAgent);
            // The body is read whatever the HTTP status is. An error page therefore still goes
            // through deserialization and, if that yields null, becomes the Message of the
            // fallback response.
            var statusResult = await client.GetAsync(uri);
            var stringResult = await statusResult.Content.ReadAsStringAsync();
            IActivationResponse response = stringResult.ToClass<ActivationResponse>(new ActivationResponseCreator(translationService));
            if (response == null)
            {
                response = new ActivationResponse(translationService) { ErrorType = BuildingBlocks.Enums.EActivationErrors.ActivationResponseExceptionError, Message = stringResult };
            }
            // Callers judge transport success by this field, as GetSoftwareIdAsync does,
            // separately from the ErrorType reported in the body.
            response.StatusCode = statusResult.StatusCode;
            return response;

        }

        /// <summary>
        /// Try set license
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="licenseKey"></param>
        /// <returns></returns>
        public async Task<IActivationResponse> ActivateLicenseAsync(string serialNumber, string licenseKey)
        {
            var parameters = new SortedDictionary<string, string>
            {
                { "serialnumber", serialNumber },
                { "licensekey", licenseKey }
            };
            // Here the hash covers licensekey and serialnumber, and the sorted order then places
            // hash, licensekey and serialnumber.
            parameters.Add("hash", HashComputer.ComputeRequestHash(parameters));
            var uri = new Uri(baseAddress, "/api/activation/trylicense/" + networkService.PrepareParamString(parameters));

            client.DefaultRequestHeaders.Clear();
            client.DefaultRequestHeaders.Add("ContentType", "text/html; charset=UTF-8");
            client.DefaultRequestHeaders.Add("User-Agent", networkService.UserAgent);
            var licenseResult = await client.GetAsync(uri);
            var stringResult = await licenseResult.Content.ReadAsStringAsync();
            IActivationResponse response = stringResult.ToClass<ActivationResponse>(new ActivationResponseCreator(translationService));
            if (response == null)
            {
                response = new ActivationResponse(translationService) { ErrorType = BuildingBlocks.Enums.EActivationErrors.ActivationResponseExceptionError, Message = stringResult };
            }
            response.StatusCode = licenseResult.StatusCode;
            return response;
        }

        /// <summary>
        /// Get actual version of application
        /// </summary>
        /// <returns></returns>
        public async Task<IVersionResponse> GetActualAppVersionAsync()
        {
            // The version check sends no parameters or hash.
            var uri = new Uri(baseAddress, "/api/version/getlastversion/");
            client.DefaultRequestHeaders.Clear();
            client.DefaultRequestHeaders.Add("ContentType", "text/html; charset=UTF-8");
            client.DefaultRequestHeaders.Add("User-Agent", networkService.UserAgent);
            var versionResponse = await client.GetAsync(uri);
            var stringResult = await versionResponse.Content.ReadAsStringAsync();
            IVersionResponse ver = stringResult.ToClass<VersionResponse>(new VersionResponseCreator(translationService));
            if (ver == null)
            {
                ver = new VersionResponse(translationService) { ErrorType = BuildingBlocks.Enums.EActivationErrors.ActivationResponseExceptionError, Message = stringResult };
            }
            ver.StatusCode = versionResponse.StatusCode;
            return ver;
        }

        /// <summary>
        /// Get software id from service
        /// </summary>
        /// <param name="defaultSerialNumber"></param>
        /// <returns>Software id</returns>
        public async Task<string> GetSoftwareIdAsync(string defaultSerialNumber)
        {
            var status = await GetStatusAsync(defaultSerialNumber);
            // Only a 200 reply returns a serial number; any other status throws. A 200 whose body
            // fails to deserialize returns the fallback response's empty SerialNumber.
            if (status.StatusCode == System.Net.HttpStatusCode.OK)
            {
                return status.SerialNumber;
            }
            throw new Exception("The server is not responding!");
        }
    }


}
