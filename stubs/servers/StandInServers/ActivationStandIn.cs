// Stand-in for the licence/activation server (GET /api/activation/getstatus/ and /api/activation/trylicense/).
// It ALWAYS refuses: every status and activation request gets a refusal; nothing (key, serial, date) makes it accept.
using System.Collections.Specialized;
using System.Net;
using System.Text.Json;
using BuildingBlocks.Enums;

namespace StandInServers
{
    /// <summary>
    /// Answers licence requests with a refusal in the JSON the program's activation service reads: HTTP 200 with
    /// "serialnumber", "status" 0 (no licence), "error" (an EActivationErrors code) and "message" (a translation key,
    /// which the licensing page shows translated). Its own rules pick only which refusal.
    /// </summary>
    public sealed class ActivationStandIn
    {
        /// <summary>
        /// Licence status request: the serial number is refused as not found (absent when the request names none).
        /// </summary>
        public Answer GetStatus(NameValueCollection query)
        {
            string serialNumber = query["serialnumber"];
            return string.IsNullOrEmpty(serialNumber)
                ? Refuse(serialNumber, EActivationErrors.AbsentSerialParam, "msgAbsentSerialNumber")
                : Refuse(serialNumber, EActivationErrors.SerialNumberNotFound, "msgSerialNumberNotFound");
        }

        /// <summary>
        /// Activation request: the licence key is refused as not found (absent serial or key when the request lacks one).
        /// </summary>
        public Answer TryLicense(NameValueCollection query)
        {
            string serialNumber = query["serialnumber"];
            if (string.IsNullOrEmpty(serialNumber))
            {
                return Refuse(serialNumber, EActivationErrors.AbsentSerialParam, "msgAbsentSerialNumber");
            }

            return string.IsNullOrEmpty(query["licensekey"])
                ? Refuse(serialNumber, EActivationErrors.AbsentLicenseNumberParam, "msgAbsentLicenseNumber")
                : Refuse(serialNumber, EActivationErrors.LicenseNumberNotFound, "msgLicenseNumberNotFound");
        }

        private static Answer Refuse(string serialNumber, EActivationErrors error, string message) =>
            new Answer(HttpStatusCode.OK, "application/json; charset=utf-8", JsonSerializer.Serialize(new
            {
                serialnumber = serialNumber ?? string.Empty,
                status = 0,
                error = (int)error,
                message
            }));
    }
}
