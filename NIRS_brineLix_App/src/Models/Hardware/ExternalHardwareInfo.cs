/*
 * Describes the extra information kept for one piece of external hardware as a LiteDB document,
 * with LocalId as the document id and every other property stored under a named BSON field.
 * Records for one device can be selected with the expression built by the static factory. Two
 * instances are equal when their five data properties match; LocalId is left out, so a stored copy
 * and an unsaved copy with the same data compare equal and hash alike.
 */
using LiteDB;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Firmware;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;

namespace NIRS_brineLix_App.Models.Hardware
{
    /// <summary>
    /// This class models additional hardware information, which are part of the
    /// external hardware interface.
    /// </summary>
    public class ExternalHardwareInfo : ILocalId, IEquatable<ExternalHardwareInfo>
    {
        /// <summary>
        /// Returned as an expression tree rather than a delegate, so a LINQ-style query can inspect
        /// the comparison instead of running it.
        /// </summary>
        public static Expression<Func<ExternalHardwareInfo, bool>> InfoBelongsToHardwareIdentifierExpression(
            string hardwareIdentifier
        ) => info => info.HardwareIdentifier == hardwareIdentifier;

        public ExternalHardwareInfo(
            string hardwareIdentifier,
            string hardwareConfigurationIdentity,
            string schemaIdentity,
            HardwareSetup hardwareSetup,
            FirmwareUpdateInfo firmwareUpdateInfo
        ) {
            // Only the identifier and the firmware info are required; configuration identity,
            // schema identity and setup may be null.
            Preconditions.ThrowIfNull(hardwareIdentifier, nameof(hardwareIdentifier));
            Preconditions.ThrowIfNull(firmwareUpdateInfo, nameof(firmwareUpdateInfo));
            HardwareIdentifier = hardwareIdentifier;
            HardwareConfigurationIdentity = hardwareConfigurationIdentity;
            SchemaIdentity = schemaIdentity;
            HardwareSetup = hardwareSetup;
            FirmwareUpdateInfo = firmwareUpdateInfo;
        }

        /// <summary>
        /// Parameterless constructor through which LiteDB creates an instance and then fills the
        /// init-only properties.
        /// </summary>
        [BsonCtor]
        [SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "Used in Deserialization")]
        private ExternalHardwareInfo() { }

        /// <summary>
        /// The public constructor never sets this, so it stays 0 until the mapper supplies it.
        /// </summary>
        [BsonId]
        public int LocalId { get; private init; }

        [BsonField(name: "HardwareIdentifier")]
        public string HardwareIdentifier { get; private init; }

        [BsonField(name: "HardwareConfigurationIdentity")]
        public string HardwareConfigurationIdentity { get; private init; }

        [BsonField(name: "SchemaIdentity")]
        public string SchemaIdentity { get; private init; }

        [BsonField(name: "HardwareSetup")]
        public HardwareSetup HardwareSetup { get; private init; }

        [BsonField(name: "FirmwareUpdateInfo")]
        public FirmwareUpdateInfo FirmwareUpdateInfo { get; private init; }

        /// <summary>
        /// Static Equals is used for HardwareSetup because it may be null, while FirmwareUpdateInfo
        /// is non-null after the public constructor's check.
        /// </summary>
        public bool Equals(ExternalHardwareInfo? other) =>
            other != null &&
            (
                ReferenceEquals(this, other) ||
                (
                    HardwareIdentifier == other.HardwareIdentifier &&
                    HardwareConfigurationIdentity == other.HardwareConfigurationIdentity &&
                    SchemaIdentity == other.SchemaIdentity &&
                    Equals(HardwareSetup, other.HardwareSetup) &&
                    FirmwareUpdateInfo.Equals(other.FirmwareUpdateInfo)
                )
            );

        public override bool Equals(object? obj) => Equals(obj as ExternalHardwareInfo);

        /// <summary>
        /// Hashes the same five fields that Equals compares, so equal instances give equal hash
        /// codes.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(HardwareIdentifier, HardwareConfigurationIdentity, SchemaIdentity, HardwareSetup, FirmwareUpdateInfo);
    }
}
