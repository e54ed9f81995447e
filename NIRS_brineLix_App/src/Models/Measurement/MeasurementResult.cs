/*
 * Immutable record of one device reading: a timestamp, a hardware identifier, an encryption flag
 * and an encoded payload, with a null identifier or payload rejected.
 */
using NIRS_brineLix_App.Models.Time;
using System;

namespace NIRS_brineLix_App.Models.Measurement
{
    public class MeasurementResult
    {
        public MeasurementResult(long timestamp, string hardwareIdentifier, bool encrypted, string encodedData)
        {
            Preconditions.ThrowIfNull(hardwareIdentifier, nameof(hardwareIdentifier));
            Preconditions.ThrowIfNull(encodedData, nameof(encodedData));

            // The incoming long passes through SecondsTimestampConverter and only the local
            // DateTimeOffset is kept, so the raw number can't be read back.
            Timestamp = new SecondsTimestampConverter(timestamp).ToLocalDateTimeOffset();
            HardwareIdentifier = hardwareIdentifier;
            Encrypted = encrypted;
            EncodedData = encodedData;
        }

        public DateTimeOffset Timestamp { get; }

        public string HardwareIdentifier { get; }

        public bool Encrypted { get; }

        public string EncodedData { get; }
    }
}
