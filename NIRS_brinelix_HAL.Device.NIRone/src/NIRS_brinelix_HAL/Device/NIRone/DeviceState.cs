/*
 * Tracks what a NIRone scanner needs before it can measure: the parsed device info with its
 * derived wavelength axis, a configuration flag, and the reference and open-port calibration
 * spectra with their Unix-second timestamps. The open-port spectrum must be stored before the
 * reference one, because only SetRefCalMeasurement checks the pair. IsMeasurementReady combines
 * the three flags, and SpectraMeasurement reads the stored spectra, wavelengths and timestamps.
 */
using NIRS_brinelix_HAL.Base.Logging;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace NIRS_brinelix_HAL.Device.NIRone
{
    public class DeviceState
    {
        public DeviceInfo _myDeviceInfo;
        public volatile bool _isDeviceInfoSet;
        public bool IsConfigInitialized { get; set; }
        private bool RefCalDone { get; set; }
        public ReadOnlyCollection<float> RefCalMeasurement { get; private set; }
        public long TimestampCalRef { get; private set; }
        private bool OpenPortCalDone { get; set; }
        public ReadOnlyCollection<float> OpenPortCalMeasurement { get; private set; }
        public long TimestampCalOpenPort { get; private set; }
        public ReadOnlyCollection<float> Wavelengths { get; private set; }
        public int Rssi { get; set; }

        public DeviceState()
        {
            _myDeviceInfo = new DeviceInfo();
            IsConfigInitialized = false;
            RefCalDone = false;
            TimestampCalRef = 0;
            OpenPortCalDone = false;
            TimestampCalOpenPort = 0;
            Rssi = 0;
        }

        public bool SetRefCalMeasurement(float[] amplitudes)
        {
            RefCalMeasurement = new ReadOnlyCollection<float>(amplitudes);
            // The timestamp below is written even when the check fails, so it records the last
            // attempt, not the last valid calibration.
            RefCalDone = CheckCalibrationMeasurements();
            TimestampCalRef = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            return RefCalDone;
        }

        public void SetOpenPortCalMeasurement(float[] amplitudes)
        {
            OpenPortCalMeasurement = new ReadOnlyCollection<float>(amplitudes);
            OpenPortCalDone = true;
            TimestampCalOpenPort = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// Passes only if every open-port point has a reference value at least three times larger.
        /// For example, 0.9 over 0.2 gives 4.5 and passes, while 0.5 over 0.2 gives 2.5 and fails.
        /// A missing spectrum fails, and a reference list shorter than the open-port list makes the
        /// indexer throw, which is logged and counted as a failure.
        /// </summary>
        private bool CheckCalibrationMeasurements()
        {
            var minRatio = 3.0f;
            if (OpenPortCalMeasurement != null && RefCalMeasurement != null)
            {
                try
                {
                    for (int i = 0; i < OpenPortCalMeasurement.Count; i++)
                    {
                        if (((RefCalMeasurement[i] / OpenPortCalMeasurement[i]) < minRatio))
                        {
                            return false;
                        }
                    }

                    return true;
                }
                catch
                {
                    Logger.Instance.LogDebug("Calibration measurement cache corrupted");
                }
            }

            return false;
        }

        public bool IsMeasurementReady()
        {
            if (IsConfigInitialized && RefCalDone && OpenPortCalDone)
            {
                return true;
            }

            return false;
        }

        public void SetDeviceInfo(string infoMsg)
        {
            _myDeviceInfo = new DeviceInfo(infoMsg);

            // Builds one wavelength per whole unit from Min to Max inclusive, so Min 10 and Max 12
            // give 10, 11 and 12. With an unparsed info string both are 0 and the list holds a
            // single 0.
            int len = 1 + (int)(_myDeviceInfo.MaxWavelength - _myDeviceInfo.MinWavelength);
            var wavelengths = new List<float>();
            for (int i = 0; i < len; i++)
            {
                wavelengths.Add(_myDeviceInfo.MinWavelength + i);
            }
            Wavelengths = new ReadOnlyCollection<float>(wavelengths);

            // Written last through a volatile field, so a thread that reads true also sees the new
            // info and wavelengths.
            _isDeviceInfoSet = true;
        }
    }
}
