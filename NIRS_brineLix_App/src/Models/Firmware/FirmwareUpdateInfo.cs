/*
 * Describes whether a firmware update exists, by when it becomes mandatory and which firmware to
 * install, and derives a classification from those values each time it is read. ClassifyUpdate
 * grades the update, and ConsiderSpectrometerStatus refines that grade for a connected
 * spectrometer whose status demands an update. LiteDB stores only the three raw fields and
 * rebuilds instances through the private constructor, ignoring the derived members.
 */
using System;
using LiteDB;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Models.Spectrometer.Status;

namespace NIRS_brineLix_App.Models.Firmware
{
    public class FirmwareUpdateInfo : IEquatable<FirmwareUpdateInfo>
    {
        public FirmwareUpdateInfo(
            bool isUpdateAvailable,
            DateTimeOffset? updateMandatoryBy,
            FirmwareInfo? firmwareInfo)
        {
            IsUpdateAvailable = isUpdateAvailable;
            UpdateMandatoryBy = updateMandatoryBy;
            FirmwareInfo = firmwareInfo;
        }

        /// <summary>
        /// Used by LiteDB only; the private init setters are then filled from the stored fields.
        /// </summary>
        [BsonCtor]
        private FirmwareUpdateInfo() { }


        /// <summary>
        /// Not stored: recomputed from the raw fields on every read.
        /// </summary>
        [BsonIgnore]
        public FirmwareUpdateClassification Classification => ClassifyUpdate();

        [BsonField("IsUpdateAvailable")]
        public bool IsUpdateAvailable { get; private init; }

        [BsonIgnore]
        public bool IsUpdatePossible => FirmwareInfo?.FirmwareBlobReference != null;

        [BsonField("UpdateMandatoryBy")]
        public DateTimeOffset? UpdateMandatoryBy { get; private init; }

        [BsonField("FirmwareInfo")]
        public FirmwareInfo? FirmwareInfo { get; private init; }


        /// <summary>
        /// Checks run in order: no update first, then a missing blob reference, then
        /// UpdateMandatoryBy. Example: available, blob reference set and UpdateMandatoryBy not in
        /// the past gives Optional; the same without a blob reference gives UnavailableOptional.
        /// </summary>
        private FirmwareUpdateClassification ClassifyUpdate()
        {
            if (!IsUpdateAvailable)
                return FirmwareUpdateClassification.NoUpdate;

            if (FirmwareInfo?.FirmwareBlobReference == null)
            {
                return UpdateMandatoryBy.IsInPast()
                    ? FirmwareUpdateClassification.UnavailableMandatory
                    : FirmwareUpdateClassification.UnavailableOptional;
            }

            return UpdateMandatoryBy.IsInPast()
                ? FirmwareUpdateClassification.Mandatory
                : FirmwareUpdateClassification.Optional;
        }

        public FirmwareUpdateClassification ConsiderSpectrometerStatus(ConnectedSpectrometer connectedSpectrometer)
        {
            Preconditions.ThrowIfNull(connectedSpectrometer, nameof(connectedSpectrometer));

            // Any status other than FirmwareUpdateRequired leaves the plain classification
            // unchanged.
            if (connectedSpectrometer.Status.Value != SpectrometerStatus.FirmwareUpdateRequired)
                return Classification;

            // Example: Optional becomes HardwareRequired and NoUpdate becomes HardwareMissing; any
            // classification value not listed here throws.
            return Classification switch
            {
                FirmwareUpdateClassification.Optional or FirmwareUpdateClassification.Mandatory => FirmwareUpdateClassification.HardwareRequired,
                FirmwareUpdateClassification.NoUpdate or FirmwareUpdateClassification.UnavailableOptional or FirmwareUpdateClassification.UnavailableMandatory => FirmwareUpdateClassification.HardwareMissing,
                _ => throw new InvalidOperationException(),
            };
        }


        #region Equality members

        public bool Equals(FirmwareUpdateInfo? other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Classification and IsUpdatePossible are derived, so they are evaluated anew for each
            // comparison and hash.
            return
                Classification == other.Classification &&
                IsUpdateAvailable == other.IsUpdateAvailable &&
                IsUpdatePossible == other.IsUpdatePossible &&
                UpdateMandatoryBy == other.UpdateMandatoryBy &&
                Equals(FirmwareInfo, other.FirmwareInfo);
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as FirmwareUpdateInfo);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(
                Classification,
                IsUpdateAvailable,
                IsUpdatePossible,
                UpdateMandatoryBy,
                FirmwareInfo);
        }

        #endregion
    }
}
