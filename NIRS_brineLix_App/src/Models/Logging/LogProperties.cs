/*
 * Collects string key-value pairs to attach to a log entry, built up through chained Add calls
 * that each return the same instance. Typed helpers turn HTTP messages, status mismatches,
 * cultures, tokens and other values into entries under fixed keys, and helpers with a nullable
 * argument return unchanged on null. Most helpers go through AddOrAppend, but the network-access,
 * OneTrust and validity helpers call Dictionary.Add, so repeating one of those on the same
 * instance throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Models.Culture;
using NIRS_brineLix_App.Models.DeviceConnectivity;
using NIRS_brineLix_App.Models.Spectrometer.Calibration;
using NIRS_brineLix_App.Models.Spectrometer.Status;
using NIRS_brineLix_App.Models.User;
using NIRS_brineLix_App.Models.Validation;

using OneTrust;

using JetBrains.Annotations;

using CultureInfo = System.Globalization.CultureInfo;

namespace NIRS_brineLix_App.Models.Logging
{
    [PublicAPI]
    public class LogProperties
    {
        /// <summary>
        /// Joins the permitted statuses of a mismatch into one value; for example, permitted A and
        /// B become "A,B".
        /// </summary>
        private const string separator = ",";
        private const string cultureIdentity = "Culture identity";
        private const string cultureInfoName = "Culture info name";
        private const string currentStatus = "Current status";
        private const string errorCode = "Error code";
        private const string exceptionType = "Exception type";
        private const string httpMethod = "Http method";
        private const string httpStatusCode = "Http status code";
        private const string identity = "Identity";
        private const string invalidityReason = "Invalidity reason";
        private const string networkAccess = "Network access";
        private const string otEventName = "OT event name";
        private const string otEventProperties = "OT event properties";
        private const string permittedStatus = "Permitted status";
        private const string requestUri = "Request uri";
        private const string responseUri = "Response uri";
        private const string sender = "Sender";
        private const string statusCode = "Status code";
        private const string timeOfCheck = "Time of check";
        private const string tokenCreation = "Token creation";
        private const string tokenExpiration = "Token expiration";
        /// <summary>
        /// ToDictionary uses this as the sender value when Sender is null or blank.
        /// </summary>
        private const string unknown = "Unknown";

        /// <summary>
        /// Both constructors build a fresh dictionary and ToDictionary returns a copy, so outside
        /// code never holds this one.
        /// </summary>
        private readonly Dictionary<string, string> _properties;

        /// <summary>
        /// Create an empty set of log properties.
        /// </summary>
        public LogProperties()
        {
            _properties = new Dictionary<string, string>();
        }

        /// <summary>
        /// Create a set of log properties.
        /// </summary>
        /// <param name="properties">key-value pairs to create LogProperties from; null entries will be filtered out</param>
        public LogProperties(Dictionary<string, string>? properties)
        {
            // Copies into a new dictionary and drops entries with null values. A null argument
            // gives an empty set, and later additions do not change the caller's dictionary.
            _properties = properties?.Where(kvp => kvp.Value != null)
                .ToDictionary(kvp => kvp.Key, kvp => kvp.Value) ?? new Dictionary<string, string>();
        }

        /// <summary>
        /// Sender is not stored in the dictionary; ToDictionary writes it under "Sender" at read
        /// time.
        /// </summary>
        public string? Sender { get; set; }

        public LogProperties Add(string key, string value)
        {
            // Blank keys and null values are ignored silently, so the chain continues instead of
            // throwing.
            if (string.IsNullOrWhiteSpace(key) || value == null)
            {
                return this;
            }

            _properties.AddOrAppend(key, value);

            return this;
        }

        public LogProperties Add(LogProperties? logProperties)
        {
            // Merges only the other set's stored entries; its Sender is not carried over, so the
            // receiver keeps its own.
            logProperties?._properties?.ForEach(logProperty =>
            {
                _properties.AddOrAppend(logProperty.Key, logProperty.Value);
            });

            return this;
        }

        public LogProperties AddCalibratorStatusMismatch(CalibratorStatusMismatch? statusMismatch)
        {
            if (statusMismatch == null)
            {
                return this;
            }

            // Uses the same "Current status" and "Permitted status" keys as
            // AddSpectrometerStatusMismatch, so both kinds of mismatch land under the same names.
            _properties.AddOrAppend(currentStatus, statusMismatch.Current.ToString());
            _properties.AddOrAppend(permittedStatus, string.Join(separator, statusMismatch.Permitted));

            return this;
        }

        public LogProperties AddCulture(ReducedCulture? culture)
        {
            if (culture is null)
            {
                return this;
            }

            _properties.AddOrAppend(cultureIdentity, culture.CultureIdentity);

            return this;
        }

        public LogProperties AddCultureInfo(CultureInfo? cultureInfo)
        {
            if (cultureInfo == null)
            {
                return this;
            }

            _properties.AddOrAppend(cultureInfoName, cultureInfo.Name);

            return this;
        }

        public LogProperties AddErrorCode(string? errorCode)
        {
            if (errorCode == null)
            {
                return this;
            }

            // Qualified with the class name because the parameter of the same name hides the
            // constant; the identity, network access, status code and time of check helpers do the
            // same.
            _properties.AddOrAppend(LogProperties.errorCode, errorCode);

            return this;
        }

        public LogProperties AddExceptionType(Exception? ex)
        {
            if (ex == null)
            {
                return this;
            }

            // Records only the short type name, without the namespace or the message.
            _properties.AddOrAppend(exceptionType, ex.GetType().Name);

            return this;
        }

        public LogProperties AddHttpRequestMessage(HttpRequestMessage? requestMessage)
        {
            if (requestMessage == null)
            {
                return this;
            }

            _properties.AddOrAppend(httpMethod, requestMessage.Method.ToString());
            // A request without a URI is recorded with an empty string rather than skipped.
            _properties.AddOrAppend(LogProperties.requestUri, requestMessage.RequestUri?.ToString() ?? "");
            // Of all the request headers, only the one named exactly "Api-Version" is copied.
            requestMessage.Headers.Where(header => header.Key == "Api-Version").ForEach(header =>
            {
                _properties.AddOrAppend(header.Key, header.Value);
            });

            return this;
        }

        public LogProperties AddHttpResponseMessage(HttpResponseMessage? responseMessage)
        {
            if (responseMessage == null)
            {
                return this;
            }

            _properties.AddOrAppend(httpStatusCode, responseMessage.StatusCode.ToString());
            // Takes the URI from the request that this response answers, and records an empty
            // string when either the request or its URI is missing.
            _properties.AddOrAppend(LogProperties.responseUri, responseMessage.RequestMessage?.RequestUri?.ToString() ?? "");
            // Copies only the "api-supported-versions" header, under its own name.
            responseMessage.Headers.Where(header => header.Key == "api-supported-versions").ForEach(header =>
            {
                _properties.AddOrAppend(header.Key, header.Value);
            });

            return this;
        }

        public LogProperties AddIdentity(string? identity)
        {
            if (identity == null)
            {
                return this;
            }

            _properties.AddOrAppend(LogProperties.identity, identity);

            return this;
        }

        public LogProperties AddNetworkAccess(NetworkAccess networkAccess)
        {
            // Dictionary.Add throws ArgumentException when the key already exists, so this can be
            // called only once per instance.
            _properties.Add(LogProperties.networkAccess, networkAccess.ToString());

            return this;
        }

        public LogProperties AddOneTrustEventArgs(OneTrustEventArgs? oneTrustEventArgs)
        {
            if (oneTrustEventArgs is null)
            {
                return this;
            }

            // This also uses plain Add, so a second OneTrust event on the same instance throws.
            // The property bag is recorded, as its ToString text, only when it is present.
            _properties.Add(otEventName, oneTrustEventArgs.eventName.ToString());
            if (oneTrustEventArgs.eventPropertybag is not null)
            {
                _properties.Add(otEventProperties, oneTrustEventArgs.eventPropertybag.ToString());
            }

            return this;
        }

        public LogProperties AddReasonedValidity(ReasonedValidity? reasonedValidity)
        {
            // Skips both a null validity and one with no reason, so only a validity that carries a
            // reason is recorded.
            if (reasonedValidity?.InvalidityReason == null)
            {
                return this;
            }

            _properties.Add(invalidityReason, reasonedValidity.InvalidityReason);

            return this;
        }

        public LogProperties AddSpectrometerStatusMismatch(SpectrometerStatusMismatch? statusMismatch)
        {
            if (statusMismatch == null)
            {
                return this;
            }

            _properties.AddOrAppend(currentStatus, statusMismatch.Current.ToString());
            _properties.AddOrAppend(permittedStatus, string.Join(separator, statusMismatch.Permitted));

            return this;
        }

        public LogProperties AddStatusCode(int statusCode)
        {
            _properties.AddOrAppend(LogProperties.statusCode, statusCode.ToString());

            return this;
        }

        public LogProperties AddTimeOfCheck(DateTimeOffset timeOfCheck)
        {
            // DateTimeOffset.ToString uses the current culture's format, so the recorded text
            // depends on the device settings.
            _properties.AddOrAppend(LogProperties.timeOfCheck, timeOfCheck.ToString());

            return this;
        }

        public LogProperties AddUserToken(UserToken? userToken)
        {
            if (userToken == null)
            {
                return this;
            }

            // Records only the creation and expiry times, not the token itself.
            _properties.AddOrAppend(tokenCreation, userToken.CreatedAt.ToString());
            _properties.AddOrAppend(tokenExpiration, userToken.ExpiresAt.ToString());

            return this;
        }

        public Dictionary<string, string> ToDictionary()
        {
            // Starts from a copy of the stored entries and then sets "Sender" through the indexer,
            // which overwrites any earlier "Sender" entry; with Sender null, the result holds
            // "Sender" = "Unknown".
            return new Dictionary<string, string>(_properties)
            {
                [sender] = string.IsNullOrWhiteSpace(Sender) ? unknown : Sender
            };
        }
    }
}
