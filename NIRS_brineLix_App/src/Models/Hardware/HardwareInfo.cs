/*
 * Immutable description of a piece of hardware: identifier, name, type, firmware version,
 * connection type and address, plus whether it reports battery and signal strength. Instances come
 * either from the public constructor or from LiteDB through the private one. Two instances count
 * as the same hardware when their addresses match, whatever the other fields hold.
 */
using System;
using System.Diagnostics;
using LiteDB;
using NIRS_brineLix_App.Extensions;

namespace NIRS_brineLix_App.Models.Hardware
{
    /// <summary>
    /// Shown in the debugger instead of the type name; ToString gives the shorter
    /// name-and-connection form.
    /// </summary>
    [DebuggerDisplay("Name: {HardwareName}, Connection: {ConnectionType}, Address: {HardwareAddress}")]
    public class HardwareInfo : IEquatable<HardwareInfo>
    {
        public HardwareInfo(
            string hardwareIdentifier,
            string hardwareName,
            string hardwareType,
            string firmwareVersion,
            ConnectionType connectionType,
            string hardwareAddress,
            bool hasBattery,
            bool hasSignalStrength)
        {
            // The four string fields checked here may not be null; the firmware version is stored
            // without a check.
            Preconditions.ThrowIfNull(hardwareIdentifier, nameof(hardwareIdentifier));
            Preconditions.ThrowIfNull(hardwareName, nameof(hardwareName));
            Preconditions.ThrowIfNull(hardwareType, nameof(hardwareType));
            Preconditions.ThrowIfNull(hardwareAddress, nameof(hardwareAddress));

            HardwareIdentifier = hardwareIdentifier;
            HardwareName = hardwareName;
            HardwareType = hardwareType;
            FirmwareVersion = firmwareVersion;
            ConnectionType = connectionType;
            HardwareAddress = hardwareAddress;
            HasBattery = hasBattery;
            HasSignalStrength = hasSignalStrength;
        }

        [BsonCtor]
        private HardwareInfo() { }


        [BsonField("HardwareIdentifier")]
        public string HardwareIdentifier { get; private init; }

        [BsonField("HardwareName")]
        public string HardwareName { get; private init; }

        [BsonField("HardwareType")]
        public string HardwareType { get; private init; }

        [BsonField("FirmwareVersion")]
        public string FirmwareVersion { get; private init; }

        [BsonField("ConnectionType")]
        public ConnectionType ConnectionType { get; private init; }

        /// <summary>
        /// Not stored; derived from ConnectionType through ToDisplayString each time it is read.
        /// </summary>
        [BsonIgnore]
        public string ConnectionDisplayType => ConnectionType.ToDisplayString();

        [BsonField("HardwareAddress")]
        public string HardwareAddress { get; private init; }

        [BsonField("HasBattery")]
        public bool HasBattery { get; private init; }

        [BsonField("HasSignalStrength")]
        public bool HasSignalStrength { get; private init; }

        #region Equality members

        public bool Equals(HardwareInfo? other)
        {
            if (other is null)
                return false;

            // Identity rule: only the address is compared, so records with different names but one
            // address are equal, and GetHashCode follows the same field.
            return HardwareAddress == other.HardwareAddress;
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as HardwareInfo);
        }

        public override int GetHashCode()
        {
            return HardwareAddress.GetHashCode();
        }

        public override string ToString()
        {
            return $"{HardwareName} ({ConnectionDisplayType})";
        }

        public static bool operator ==(HardwareInfo? left, HardwareInfo? right)
        {
            // object.Equals handles nulls and identical references before calling the virtual
            // Equals, so two null operands compare equal.
            return Equals(left, right);
        }

        public static bool operator !=(HardwareInfo? left, HardwareInfo? right)
        {
            return !Equals(left, right);
        }

        #endregion
    }
}
