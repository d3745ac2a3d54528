/*
 * Holds the activation server's reply and turns its error code into a localized description.
 * Newtonsoft maps the JSON fields serialnumber, status, expirationdate, error and message onto the
 * properties. Assigning ErrorType, whether through deserialization or in code, immediately runs
 * SetErrorDescription, which looks up the matching interface string through the translation
 * service. StatusCode has no JSON name; ActivationService fills it from the HTTP result.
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
    /// Server application activation response
    /// </summary>
    public class ActivationResponse : IActivationResponse
    {
        /// <summary>
        /// Must be assigned before ErrorType is first set, because the setter's lookup uses it; the
        /// constructor assigns it before anything else.
        /// </summary>
        private readonly ITranslationService translationService;

        /// <summary>
        /// Backing value for ErrorType; until the setter runs it holds the enum's default value,
        /// and ErrorDescription keeps the empty string set by the constructor.
        /// </summary>
        private EActivationErrors errorType;

        public ActivationResponse(ITranslationService translationService)
        {
            this.translationService = translationService;

            SerialNumber = string.Empty;
            // Defaults to the current local time formatted with the current culture, so a reply
            // without expirationdate still yields a date string.
            ExpirationDate = DateTime.Now.ToString();
            ErrorDescription = string.Empty;
            Message = string.Empty;
        }

        /// <summary>
        /// Software Id
        /// </summary>
        [JsonProperty("serialnumber")]
        public string SerialNumber { get; set; }

        /// <summary>
        /// License status 
        /// </summary>
        [JsonProperty("status")]
        public int Status { get; set; }

        /// <summary>
        /// Http response status
        /// </summary>
        public HttpStatusCode StatusCode { get; set; }

        /// <summary>
        /// Last License Date
        /// </summary>
        [JsonProperty("expirationdate")]
        public string ExpirationDate { get; set; }
        
        /// <summary>
        /// Setting this recomputes ErrorDescription, so the description is localized in the
        /// language active at that moment and is not refreshed if the language changes later.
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
        /// Set only by SetErrorDescription inside this class; it starts as an empty string.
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
            // Each listed code maps to one resource key. A value with no case, such as a number
            // outside the enum's members, falls to default and keeps whatever description was set
            // before.
            switch (errorType)
            {
                case EActivationErrors.None:
                    ErrorDescription = string.Empty;
                    break;
                case EActivationErrors.DBConnectionError:
                    ErrorDescription = translationService.LocalizeInterface("msgDatabaseConnectionErrorToCheckActivation");
                    break;
                case EActivationErrors.InvalidUserAgent:
                    ErrorDescription = translationService.LocalizeInterface("msgInvalidUserAgentToCheckActivation");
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
                // These three license errors share one generic license-generation message.
                case EActivationErrors.LicenseDurationError:
                case EActivationErrors.EmptyLicenseKey:
                case EActivationErrors.EmptyKeyParams:
                    ErrorDescription = translationService.LocalizeInterface("msgLicenseGenerationError");
                    break;
                case EActivationErrors.ActivationError:
                    ErrorDescription = translationService.LocalizeInterface("msgUnknownActivationError");
                    break;
                case EActivationErrors.ActivationResponseExceptionError:
                    ErrorDescription = translationService.LocalizeInterface("msgInvalidActivationResponseFormat");
                    break;
                default:
                    break;
            }
        }
    }
}
