/*
 * Immutable pair of a firmware version and a reference to its stored binary, built by Json.NET
 * through the marked constructor and compared by both values.
 */
using System;
using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.Firmware
{
    public class FirmwareInfo : IEquatable<FirmwareInfo>
    {
        [JsonConstructor]
        public FirmwareInfo(
            string firmwareVersion,
            string firmwareBlobReference)
        {
            // Only the version is required; the blob reference may be null, which
            // FirmwareUpdateInfo reads as an update that cannot be fetched.
            Preconditions.ThrowIfNull(firmwareVersion, nameof(firmwareVersion));

            FirmwareVersion = firmwareVersion;
            FirmwareBlobReference = firmwareBlobReference;
        }

        [JsonProperty("FirmwareVersion")]
        public string FirmwareVersion { get; }

        [JsonProperty("FirmwareBlobReference")]
        public string FirmwareBlobReference { get; }

        #region Equality members

        public bool Equals(FirmwareInfo? other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return
                FirmwareVersion == other.FirmwareVersion &&
                FirmwareBlobReference == other.FirmwareBlobReference;
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as FirmwareInfo);
        }

        public override int GetHashCode()
        {
            // Hashes the same two fields Equals compares, so equal instances produce equal hash
            // codes.
            return HashCode.Combine(
                FirmwareVersion, FirmwareBlobReference);
        }

        #endregion
    }
}
