/*
 * Converts objects to and from JSON with Newtonsoft.Json, using one settings object built in the
 * constructor and shared by both directions. Deserialize wraps every parse failure in a
 * DeserializationException that keeps the input text.
 */
using System;
using System.Globalization;
using NIRS_brineLix_App.Exceptions;
using NIRS_brineLix_App.Exceptions.Serialization;
using Newtonsoft.Json;

namespace NIRS_brineLix_App.Services.Serialization
{
    public class SerializationService : ISerializationService
    {
        private readonly JsonSerializerSettings _serializerSettings;

        public SerializationService()
        {
            // Dates are read as DateTimeOffset and numbers use invariant culture, and null members
            // are left out when writing.
            _serializerSettings = new JsonSerializerSettings
            {
                Culture = CultureInfo.InvariantCulture,
                DateParseHandling = DateParseHandling.DateTimeOffset,
                NullValueHandling = NullValueHandling.Ignore,
            };
            // Enums are written and read by name, so renaming an enum member breaks existing JSON.
            _serializerSettings.Converters.Add(new Newtonsoft.Json.Converters.StringEnumConverter());
        }

        public string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, _serializerSettings);
        }

        public TResult Deserialize<TResult>(string value)
        {
            // A null input throws here, before the try, so it is not wrapped as a
            // DeserializationException.
            Preconditions.ThrowIfNull(value, nameof(value));

            try
            {
                return JsonConvert.DeserializeObject<TResult>(value, _serializerSettings);
            }
            catch (Exception ex)
            {
                var deserializationException = new DeserializationException(value, ex);
                // When the failure is an ErrorException, its Error is copied so callers such as
                // ResourceService can show it.
                if ( ex is ErrorException errorException )
                {
                    deserializationException.DisplayError = errorException.Error;
                }
                throw deserializationException;
            }
        }
    }
}
