/*
 * Builds a corrected spectrum from raw sensor amplitudes and tags it with device and calibration
 * details. MpxMetadata is serialized by MessagePack with property names as keys and rebuilt
 * through its constructor.
 */
using MessagePack;
using NIRS_brinelix_HAL.Base.Models.Errors;
using NIRS_brinelix_HAL.Base.Models.Spectra;
using System;
using System.Collections.ObjectModel;
using NIRS_brinelix_HAL.Base;

namespace NIRS_brinelix_HAL.Device.TriNIRmPx
{
    [MessagePackObject(true)]
    public class MpxMetadata
    {        
        public string DeviceID { get; private set; }
        public string SpectralVersion { get; private set; }
        public string FirmwareVersion { get; private set; }
        /// <summary>
        /// Device sensor temperature at time the spectrum was recorded.
        /// </summary>
        public float SensorTemperature { get; private set; }
        public int Rssi { get; private set; }
        public DateTime TimestampCalReference { get; private set; }
        public DateTime TimestampCalOpenPort { get; private set; }



        [SerializationConstructor]
        public MpxMetadata(string? deviceID, string? spectralVersion, string? firmwareVersion,
            int rssi, float sensorTemperature,DateTime timestampCalReference, DateTime timestampCalOpenPort)
        {            
            DeviceID = deviceID;
            SpectralVersion = spectralVersion;
            FirmwareVersion = firmwareVersion;
            Rssi = rssi;
            SensorTemperature = sensorTemperature;
            TimestampCalOpenPort = timestampCalOpenPort;
            TimestampCalReference = timestampCalReference;
        }        

        /// <summary>
        /// Rssi defaults to 0 when the caller has no signal reading.
        /// </summary>
        public static Spectrum<MpxMetadata> CreateSpectrum(ReadOnlyCollection<float> amplitudes, MpxCalibration calibration,
            float sensorTemperature, int rssi = 0)
        {
            if(amplitudes is null)
            {
                throw new ArgumentNullException(nameof(amplitudes));
            }

            if(calibration is null)
            {
                throw new ArgumentNullException(nameof(calibration));
            }

            // Ready means the open port and reference ratio check passed and at least one
            // wavelength was positive. This check also guarantees Reference and Openport are
            // non-null below.
            if (!calibration.IsMeasurementReady())
            {
				throw new HalException("Calibration lost", HalError.HalErrorCode.HAL1010_DeviceNotReadyUncalibrated,
                    ErrorHandlingInstructions.Recalibrate, null);
            }

            // FilterActivePixel throws if the amplitude count differs from the wavelength array
            // the calibration was built with. The kept pixels then line up one to one with the
            // cached reference and open port amplitudes.
            var refOpenCorrect = Spectrum<MpxMetadata>.ReferenceAndDarkCorrection(calibration.FilterActivePixel(amplitudes),
                calibration.Reference.Amplitudes, calibration.Openport.Amplitudes);
            // Storing both calibration timestamps lets a spectrum be traced to the exact open port
            // and reference measurements that corrected it.
            var specificMetaData = new MpxMetadata(calibration.DeviceID, calibration.SpectralVersion,
                calibration.FirmwareVersion, rssi, sensorTemperature, calibration.Reference.Timestamp, calibration.Openport.Timestamp);

            // The timestamp is taken at creation, after correction, not when the sensor sampled.
            // The wavelengths are the calibration's active pixel set, matching the corrected
            // values.
            return new Spectrum<MpxMetadata>(DateTime.UtcNow, refOpenCorrect, calibration.Wavelengths, specificMetaData);
        }
    }
}
