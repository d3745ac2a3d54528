/*
 * Holds the server's reply about the latest application version and turns its error code into a
 * localized description. Newtonsoft maps version, publicationdate, link, updaterequired, error and
 * message, and assigning ErrorType runs SetErrorDescription at once. StatusCode carries no JSON
 * name; ActivationService fills it from the HTTP reply. Error handling follows ActivationResponse
 * but uses version-check message keys for the database, user-agent, unknown and format errors.
 */
using BuildingBlocks.Enums;
using BuildingBlocks.Services.Activation;
using BuildingBlocks.Services.Translation;
using Newtonsoft.Json;
using System;
using System.Net;

namespace Infrastructure.Services.Activation
{
    /// <summary>
    /// Server application version response
    /// </summary>
    public class VersionResponse : IVersionResponse
    {
        /// <summary>
        /// Used by SetErrorDescription, so it is assigned in the constructor before any ErrorType
        /// can be set.
        /// </summary>
        private readonly ITranslationService translationService;
        private EActivationErrors errorType;

        public VersionResponse(ITranslationService translationService)
        {
            this.translationService = translationService;

            Version = string.Empty;
            // Defaults to the current local time in the current culture's format, so a reply
            // lacking publicationdate still yields a date string.
            PublicationDate = DateTime.Now.ToString();
            Link = string.Empty;
            ErrorDescription = string.Empty;
            Message = string.Empty;
        }

        public HttpStatusCode StatusCode { get; set; }

        /// <summary>
        /// Current application version
        /// </summary>
        [JsonProperty("version")]
        public string Version { get; set; }

        /// <summary>
        /// Application release date
        /// </summary>
        [JsonProperty("publicationdate")]
        public string PublicationDate { get; set; }

        /// <summary>
        /// Application update link
        /// </summary>
        [JsonProperty("link")]
        public string Link { get; set; }

        /// <summary>
        /// Nullable, so it stays null when the reply omits updaterequired, which callers can tell
        /// apart from an explicit false.
        /// </summary>
        [JsonProperty("updaterequired")]
        public bool? UpdateRequired { get; set; }

        /// <summary>
        /// Each assignment recomputes ErrorDescription, so deserializing the error field fills the
        /// description as a side effect.
        /// </summary>
        [JsonProperty("error")]
        public EActivationErrors ErrorType
        {
            get => errorType;
            set
            {
                errorType = value;
                SetErrorDescription(value);
            }
        }

        /// <summary>
        /// Changed only by SetErrorDescription; it starts as an empty string from the constructor.
        /// </summary>
        public string ErrorDescription { get; private set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        /// <summary>
        /// Error description
        /// </summary>
        /// <param name="errorType"></param>
        private void SetErrorDescription(EActivationErrors errorType)
        {
            // A code without a case falls to default and leaves the earlier description unchanged.
            // The serial and license codes reuse the same keys as activation replies.
            switch (errorType)
            {
                case EActivationErrors.None:
                    ErrorDescription = string.Empty;
                    break;
                case EActivationErrors.DBConnectionError:
                    ErrorDescription = translationService.LocalizeInterface("msgDatabaseConnectionErrorToCheckAppVersion");
                    break;
                case EActivationErrors.InvalidUserAgent:
                    ErrorDescription = translationService.LocalizeInterface("msgInvalidUserAgentToCheckAppVersion");
                    break;
                case EActivationErrors.AbsentSerialParam:
                    ErrorDescription = translationService.LocalizeInterface("msgAbsentSerialNumber");
                    break;
                case EActivationErrors.SerialNumberNotFound:
                    ErrorDescription = translationService.LocalizeInterface("msgSerialNumberNotFound");
                    break;
                case EActivationErrors.AbsentLicenseNumberParam:
                    ErrorDescription = translationService.LocalizeInterface("msgAbsentLicenseNumber");
                    break;
                case EActivationErrors.LicenseNumberNotFound:
                    ErrorDescription = translationService.LocalizeInterface("msgLicenseNumberNotFound");
                    break;
                // These three license codes share the generic license-generation message.
                case EActivationErrors.LicenseDurationError:
                case EActivationErrors.EmptyLicenseKey:
                case EActivationErrors.EmptyKeyParams:
                    ErrorDescription = translationService.LocalizeInterface("msgLicenseGenerationError");
                    break;
                case EActivationErrors.ActivationError:
                    ErrorDescription = translationService.LocalizeInterface("msgUnknownCheckAppVersionError");
                    break;
                case EActivationErrors.ActivationResponseExceptionError:
                    ErrorDescription = translationService.LocalizeInterface("msgInvalidCheckAppVersionResponseFormat");
                    break;
                default:
                    break;
            }
        }
    }
}
