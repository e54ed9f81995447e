using System.Collections.Generic;
using LiteDB;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Models.Measurement;
using NIRS_brineLix_App.Models.Metadata;
using NIRS_brineLix_App.Models.Scoring;
using NIRS_brineLix_App.Models.Spectrum;
using NIRS_brineLix_App.Models.UseCase;
using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.Bundle {
public class NirsBundle : ILocalId {

    [JsonConstructor]
    public NirsBundle(
        Sample nirsSample,
        MultiMeasurementResult nirsMeasurement,
        List<ProcessedSpectrum> nirsSpectraList,
        Scoring.Scoring nirsScoring,
        List<MetadataItem> nirsMetadataList) {
        // Each list is checked for null elements. Sample, measurement and scoring are not checked
        // and may be null.
        Preconditions.ThrowIfEnumerableContainsNullValues(nirsSpectraList, nameof(nirsSpectraList));
        Preconditions.ThrowIfEnumerableContainsNullValues(nirsMetadataList, nameof(nirsMetadataList));
        NirsSample = nirsSample;
        NirsMeasurement = nirsMeasurement;
        NirsSpectraList = nirsSpectraList;
        NirsScoring = nirsScoring;
        NirsMetadataList = nirsMetadataList;
    }

    [BsonCtor]
    private NirsBundle() { }

    /// <summary>
    /// Left out of both BSON and JSON, so every round trip loses it and internal code must set it
    /// again. 0 means none is assigned.
    /// </summary>
    [BsonIgnore]
    [JsonIgnore]
    public int LocalId { get; internal set; } = default;

    [BsonField(nameof(NirsSample))]
    [JsonProperty(nameof(NirsSample))]
    public Sample NirsSample { get; private init; }

    [BsonField(nameof(NirsMeasurement))]
    [JsonProperty(nameof(NirsMeasurement))]
    public MultiMeasurementResult NirsMeasurement { get; private init; }

    [BsonField(nameof(NirsSpectraList))]
    [JsonProperty(nameof(NirsSpectraList))]
    public List<ProcessedSpectrum> NirsSpectraList { get; private init; }

    [BsonField(nameof(NirsScoring))]
    [JsonProperty(nameof(NirsScoring))]
    public Scoring.Scoring NirsScoring { get; private init; }

    [BsonField(nameof(NirsMetadataList))]
    [JsonProperty(nameof(NirsMetadataList))]
    public List<MetadataItem> NirsMetadataList { get; private init; }

    public bool BelongsToUseCase(UseCase.UseCase useCase) {
        // The measurement's use case wins. Scoring is read only when the measurement or its
        // identity is null. A bundle with neither never matches, and the comparison ignores case.
        var bundleUseCaseIdentity = NirsMeasurement?.UseCaseIdentity ?? NirsScoring?.UseCaseIdentity;
        if (bundleUseCaseIdentity is null) {
            return false;
        }
        return bundleUseCaseIdentity.EqualsOrdinalIgnoreCase(useCase?.UseCaseIdentity);
    }

    // Bundles are typically processed as a whole and may need to be updated.

    public NirsBundle With(List<ProcessedSpectrum> spectra) => new NirsBundle(NirsSample, NirsMeasurement, spectra, NirsScoring, NirsMetadataList);

    /// <summary>
    /// Both With overloads return a new bundle that keeps the sample, measurement and metadata.
    /// LocalId is not carried over and is 0 on the copy.
    /// </summary>
    public NirsBundle With(List<ProcessedSpectrum> spectra, Scoring.Scoring scoring) => new NirsBundle(NirsSample, NirsMeasurement, spectra, scoring, NirsMetadataList);
}
}
