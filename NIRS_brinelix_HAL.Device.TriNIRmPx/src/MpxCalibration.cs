using System;
using System.Collections.ObjectModel;
using System.Linq;
using NIRS_brinelix_HAL.Base;
using NIRS_brinelix_HAL.Base.Logging;
using NIRS_brinelix_HAL.Base.Models.Errors;
using NIRS_brinelix_HAL.Base.Models.Spectra;

namespace NIRS_brinelix_HAL.Device.TriNIRmPx
{
    /// <summary>
    /// Holds the open-port and reference scans for one device and gates spectrum creation on both
    /// being present and passing the ratio check. Every cached scan is already reduced to active
    /// pixels.
    /// </summary>
    public class MpxCalibration
    {
        #region Public

        /// <summary>
        /// Least expected ratio between reference and openport measurement.
        /// </summary>
        public const float LeastExpectedRatio = 1.5f;

        /// <summary>
        /// Cached reference measurement for ratio-to-reference calculation.
        /// </summary>
        public Spectrum<MpxCalibrationMetadata> Reference { get; private set; } = null;

        /// <summary>
        /// Cached open port measurement for ratio-to-openport calculation.
        /// </summary>
        public Spectrum<MpxCalibrationMetadata> Openport { get; private set; } = null;
        bool IsCalibrationSuccessful { get; set; } = false;

        /// <summary>
        /// Wavelengths derived from calibration wavelength argument info.
        /// </summary>
        public ReadOnlyCollection<float> Wavelengths { get; private set; }

        private bool[] ActivePixel { get; set; }
        private bool IsWavelengthSet { get; set; }
        public string? DeviceID { get; private set; }
        public string? SpectralVersion { get; private set; }
        public string? FirmwareVersion { get; private set; }

        #endregion

        /// <summary>
        /// Initialization with pre-measured wavelength array.
        /// </summary>
        /// <param name="wlArray">Array of wavelength in floating point value.</param>
        public MpxCalibration(float[] wlArray, string deviceID, string firmwareVersion)
        {
            // A pixel is active only when its wavelength is above zero, so zero or negative
            // entries mark inactive pixels. Later amplitude arrays must have the same length as
            // this array.
            ActivePixel = wlArray.Select(x => x > 0).ToArray();
            // An array with no positive wavelength leaves IsWavelengthSet false, so
            // IsMeasurementReady never returns true.
            IsWavelengthSet = ActivePixel.Any(pixel => pixel);
            // This runs the same filter as the amplitudes, so wavelengths and filtered amplitudes
            // line up index for index.
            Wavelengths = FilterActivePixel(new ReadOnlyCollection<float>(wlArray));

            DeviceID = deviceID;
            // The spectral version is fixed here and is not taken from any argument.
            SpectralVersion = "1.0";
            FirmwareVersion = firmwareVersion;
        }

        /// <summary>
        /// Get active pixel amplitudes. This is used for dark pixels cancellation by using
        /// known active/inactive pixel array definition.
        /// </summary>
        /// <param name="amplitudes">Amplitudes from sensor.</param>
        /// <returns>Active pixel amplitudes only.</returns>
        public ReadOnlyCollection<float> FilterActivePixel(ReadOnlyCollection<float> amplitudes)
        {
            // Amplitudes must cover every pixel, active or not. A count mismatch means the pixel
            // layout no longer matches this calibration, so the caller is told to recalibrate.
            if (amplitudes.Count != ActivePixel.Length)
            {
                throw new HalException("Pixel count invalid", HalError.HalErrorCode.HAL1010_DeviceNotReadyUncalibrated,
                    ErrorHandlingInstructions.Recalibrate, null);
            }

            // Indexed Where keeps amplitudes whose position is active. For example, wavelengths
            // {0, 900, 910, 0} keep indexes 1 and 2.
            return new ReadOnlyCollection<float>(amplitudes.Where((amplitude, index) => ActivePixel[index]).ToArray());
        }

        /// <summary>
        /// Sets calibration measurement for later use.
        /// </summary>
        /// <param name="amplitudes">Sensor amplitudes</param>
         /// <param name="sensorTemperature">Sensor temperature in celcius.</param>
        /// <param name="type">Type of calibration measurement.</param>
        /// <returns>True if both Reference and Openport have been set. False otherwise.</returns>
        public bool SetCalMeasurement(ReadOnlyCollection<float> amplitudes, float sensorTemperature, CalibrationMeasurementType type)
        {
            // Null or empty input leaves both cached scans and the calibration status unchanged,
            // and it still reports failure.
            if(amplitudes == null || amplitudes.Count == 0)
            {
                return false;
            }

            var metadata = new MpxCalibrationMetadata(sensorTemperature, ActivePixel);
            // The timestamp taken here is later copied into spectrum metadata as the calibration
            // time.
            var calMeas = new Spectrum<MpxCalibrationMetadata>(DateTime.UtcNow, FilterActivePixel(amplitudes), metadata);

            switch (type)
            {
                case CalibrationMeasurementType.OpenPortMeasurement:
                    Openport = calMeas;
                    break;
                case CalibrationMeasurementType.ReferencTargetMeasurement1:
                    Reference = calMeas;
                    break;
                // An unknown type stores nothing but still re-runs the check against whatever
                // scans are already cached.
                case CalibrationMeasurementType.Measurement:
                default: break;
            }

            // The status is recomputed on every call, so replacing one scan with a bad one clears
            // an earlier success.
            IsCalibrationSuccessful = CheckCalibrationMeasurements();
            return IsCalibrationSuccessful;

        }

        ///<inheritdoc cref="SetCalMeasurement(ReadOnlyCollection{float}, float, CalibrationMeasurementType)"/>
        public bool SetCalMeasurement((ReadOnlyCollection<float> amplitudes, float temperature) calibrationMeasurement,
            CalibrationMeasurementType type)
        {            
            return SetCalMeasurement(calibrationMeasurement.amplitudes, calibrationMeasurement.temperature, type);
        }

        private bool CheckCalibrationMeasurements()
        {
            // Until both scans are set, the result is false and no exception is thrown.
            if (Openport is null || Reference is null)
            {
                return false;
            }

            // This check sits outside the try, so a length mismatch propagates to the caller
            // instead of being logged.
            if (Reference.Amplitudes.Count != Openport.Amplitudes.Count)
            {
                throw new HalException("Calibration measurement data error", HalError.HalErrorCode.HAL2090_CalibrationStepError,
                    ErrorHandlingInstructions.Retry, null);
            }

            try
            {                
                // Ratios       
                for (int iamp = 0; iamp < Openport.Amplitudes.Count; iamp++)
                {
                    // The reference must be at least 1.5 times the open port at every pixel. For
                    // example, 300/200 = 1.5 passes, but 290/200 = 1.45 fails.
                    if(Reference.Amplitudes[iamp] / Openport.Amplitudes[iamp] < LeastExpectedRatio)
                    {
                        throw new HalException("Calibration measurement ratio error", HalError.HalErrorCode.HAL2021_UnexpectedRatio,
                            ErrorHandlingInstructions.Recalibrate, null);
                    }
                }                

                return true;
            }
            catch
            {
                // The ratio exception, or any other failure in the loop, is caught here and only
                // logged, so the caller just sees false.
                Logger.Instance.LogDebug("Calibration measurement cache corrupted");
            }

            return false;           
        }

        /// <summary>
        /// True if calibration is done and wavelength is given.
        /// </summary>
        /// <returns>True if parameters for measurement is valid.</returns>
        public bool IsMeasurementReady()
        {
            // Both conditions are required: a passed calibration and at least one positive
            // wavelength.
            return IsCalibrationSuccessful && IsWavelengthSet;
        }

        /// <summary>
        /// Reset calibration measurement and calibration status.
        /// </summary>
        public void ResetCalibrationMeasurement()
        {
            // Clearing the status as well as the scans keeps IsMeasurementReady false until two
            // new scans pass the check.
            IsCalibrationSuccessful = false;
            Openport = null;
            Reference = null;
        }


    }
}
