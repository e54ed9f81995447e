/*
 * Collects measurement results for one use case from one spectrometer until the use case's scan
 * count is reached, then combines them into a single multi measurement result. Add refuses new
 * results once Finished is true. Timestamp, hardware identifier and encryption flag come from the
 * first result, and calibration values come from the spectrometer's status at conversion time.
 * CreateNewProcess starts an empty collection for the same spectrometer and use case.
 */
using System.Collections.Generic;
using System.Linq;
using NIRS_brineLix_App.Models.Measurement;
using NIRS_brineLix_App.Models.Metadata;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Models.UseCase;

namespace NIRS_brineLix_App.UX.Models.Measurement
{
    using UseCase = NIRS_brineLix_App.Models.UseCase.UseCase;
    // Class for wrapping a list of MeasurementResults (for multi measurements e.g. alcohol method 0 etc.) as a MultiMeasurementResult
    public class MultiMeasurementProcess
    {
        public UseCase UseCase { get; }

        private readonly ConnectedSpectrometer _connectedSpectrometer;
        private readonly List<MeasurementResult> _measurementResults;

        public MultiMeasurementProcess(ConnectedSpectrometer connectedSpectrometer, UseCase useCase)
        {
            Preconditions.ThrowIfNull(connectedSpectrometer, nameof(connectedSpectrometer));
            Preconditions.ThrowIfNull(useCase, nameof(useCase));

            _connectedSpectrometer = connectedSpectrometer;
            _measurementResults = new List<MeasurementResult>();
            UseCase = useCase;
        }

        public int MeasurementCount { get => _measurementResults.Count; }

        /// <summary>
        /// Tests equality: with NumberOfScans 3 this becomes true after the third successful Add.
        /// With NumberOfScans 0 it is true from the start, so Add never accepts a result.
        /// </summary>
        public bool Finished { get => MeasurementCount == UseCase.NumberOfScans; }

        // returns if adding was successfull
        public bool Add(MeasurementResult measurementResult)
        {
            Preconditions.ThrowIfNull(measurementResult, nameof(measurementResult));

            if (Finished)
            {
                return false;
            }

            _measurementResults.Add(measurementResult);
            return true;
        }

        /// <summary>
        /// At least one result must have been added, because index 0 is read and an empty list
        /// throws ArgumentOutOfRangeException. A null campaign gives a null name. The encoded data
        /// keep the order in which results were added.
        /// </summary>
        public MultiMeasurementResult ToMultiMeasurementResult(Campaign campaign, System.Guid appIdentity)
        {
            return new MultiMeasurementResult(0,
                                              UseCase.UseCaseIdentity,
                                              _measurementResults[0].Timestamp,
                                              _measurementResults[0].HardwareIdentifier,
                                              _connectedSpectrometer.CalibrationStatus.Value.IsOfflineCalibration,
                                              _connectedSpectrometer.CalibrationStatus.Value.OfflineCalibrationIdentifier,
                                              _connectedSpectrometer.CalibrationStatus.Value.CalibrationDataId,
                                              campaign?.Name,
                                              _measurementResults[0].Encrypted,
                                              _measurementResults.Select(encodedMeasurement => encodedMeasurement.EncodedData).ToList(),
                                              false,
                                              appIdentity);
        }

        /// <summary>
        /// Collected results are not carried over, so the new process starts at a count of zero.
        /// </summary>
        public MultiMeasurementProcess CreateNewProcess()
        {
            return new MultiMeasurementProcess(_connectedSpectrometer, UseCase);
        }
    }
}
