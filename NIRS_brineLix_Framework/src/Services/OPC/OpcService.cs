using NIRS_brineLix_Framework.Models.Bundles;
using NIRS_brineLix_Framework.Models.Calibration;
using NIRS_brineLix_Framework.Models.Measurements.MeasurementDataTypes;
using NIRS_brineLix_Framework.Services.Logging;
using NIRS_brineLix_Framework.Services.RawMeasurementStorage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NIRS_brineLix_Framework.Services.OPC
{
  /// <summary>
  /// Service to store and validate all obsolute open port calibration measurements.
  /// </summary>
  public class OpcService : IOpcService
  {
    private readonly IRawMeasurementStorageService _rawMeasurementStorageService;
    private readonly ILogService _logService;

    public const string OpcCalibrationContainerName = "opccalibration";
    private readonly int _opcCalibrationsCountToFetchFromStore = 9; // lates is always loaded from sensor, so we need to get 10 max.

    // deviatonTollerance is the percentage of accepted deviation between the 10 (or max nuber of) last resulting opc amplitudes.
    private readonly double _deviationTollerance = 10;
    private readonly double _pixelsAllowedOutOfBounds = 0.2;

    public OpcService(IRawMeasurementStorageService rawMeasurementStorageService, ILogService logService)
    {
      _rawMeasurementStorageService = rawMeasurementStorageService;
      _logService = logService;
    }

    /// <summary>
    /// The obsolute oipen port calibration must be combined
    /// from the latest 10 (or max) entries in the store.
    /// </summary>
    /// <param name="calibrationDataForBlob">The device's calibration measurement data.</param>
    /// <param name="last10MedianAmplitudes">The medians of the latest 10 (or max) corrected amplitudes</param>
    /// <param name="last10OpenPortCorrections ">The last open port corrections used to obtain the if their medians.</param>
    /// <returns>An OpenPortCalibration or null.</returns>
    public OpcCalibration UpdateCorrectedOpenPortAmplitude(CalibrationDataForBlob calibrationDataForBlob, List<double> last10MedianAmplitudes, List<OpcCalibration> last10OpenPortCorrections)
    {
      var opcCalibration = new OpcCalibration();
      calibrationDataForBlob.CalibrationDataList.ForEach(c =>
      {
        c.RawMeasurementList?.ForEach(m =>
        {
          if (m is MeasurementDataBrinelix2Opc rawMeasurement)
          {
            switch (c.MeasurementType)
            {
              case "OpenPortMeasurement":
                rawMeasurement.Latest10MedianAmplitudes = last10MedianAmplitudes;
                rawMeasurement.LastCalibrationIds = last10OpenPortCorrections.Select(opc => opc.CalibrationId).ToList();
                opcCalibration.OpenPortMeasurement = rawMeasurement;
                opcCalibration.CalibrationId = calibrationDataForBlob.Id;
                break;
              case "ReferencTargetMeasurement1":
                opcCalibration.ReferenceMeasurement = rawMeasurement;
                break;
            }
          }
        });
      });
      return opcCalibration;
    }

    /// <summary>
    /// Takes the last up to 10 stored calibration data entries,
    /// and the calibration data object, and returns the obsolute OpenPortMeasurement values.
    /// </summary>
    /// <param name="opcCalibrations">The stored up to 10 OpenPortCalibration measurements.</param>
    /// <param name="latestCalibrationDataForBlob">The latest calibration measurements.</param>
    /// <returns>List<double></returns>
    public List<double> GetCorrectedOpcValuesAndValidateLatestCalibrationData(List<OpcCalibration> opcCalibrations, CalibrationDataForBlob latestCalibrationDataForBlob)
    {
      // extract the latest open port measurement from the calibration data object
      var latestOpenPortCalibration = latestCalibrationDataForBlob.CalibrationDataList[0].RawMeasurementList[0];

      // Extract the corrected amplitudes from the oder OPC calibration measurements.
      var amplitudeLists = opcCalibrations.Select(dc => dc.OpenPortMeasurement.GetCorrectedAmplitudes()).ToList();

      // The latest open port measurement must be an OPC measurement, otherwise the calibration data is rejected.
      var deviceId = "";
      if (latestOpenPortCalibration is MeasurementDataBrinelix2Opc rawMeasurement)
      {
        amplitudeLists.Add(rawMeasurement.GetCorrectedAmplitudes());
        rawMeasurement.LastCalibrationIds = opcCalibrations.Select(dc => dc.CalibrationId).ToList();
        deviceId = rawMeasurement.DeviceId;
      }
      else
      {
        throw new Exception("latestCalibrationDataForBlob");
      }

      // create and instance of the opcCheck class, that check wether the data is according to our critera.
      var opcCheck = new OpenPortCalibrationCheck(amplitudeLists[0].Count);
      var medians = new List<double>();
      for (var i = 0; i < amplitudeLists[0].Count; i++)
      {
        // For each pixel, we verify whether the values are valid with respect to the tollerance, and correct amplitudes are availalbe and not out of bounds.
        var ampsOfSinglePixel = amplitudeLists.Select(amplitudes => amplitudes[i]);

        // Aggregate the validity of the ampls per pixel for a check if 80% of the pixels are valid overall.
        medians.Add(opcCheck.ValidateAmplitudesAndGetMedian(ampsOfSinglePixel));
      }

      latestCalibrationDataForBlob.Validity = opcCheck.Validate();
      if (!latestCalibrationDataForBlob.Validity.Ok)
      {
        _logService.TrackActionFailure("OpenPortCalibrationCheck", deviceId, latestCalibrationDataForBlob.Validity.Reason);
      }

      return medians;
    }

    /// <summary>
    /// Manages all calculation for an up-to-date open-port calibration object:
    /// 1. Load the OPC history from store
    /// 2. Calculate the medians of the OPC measurements.
    /// 3. Calculate the corrected amplitudes for every pixel, by takening the medians, of the latest 10 measurements.
    /// 4. Create a new OPC measurement list and store it in store.
    /// </summary>
    /// <param name="deviceId">The device identifier.</param>
    /// <param name="calibrationDataForBlob">The calibration data for BLOB.</param>
    /// <returns></returns>
    public async Task AddOpcInformationToCalibrationData(string deviceId, CalibrationDataForBlob calibrationDataForBlob)
    {
      // If the new calibration data we receive has not been checked and found valid,
      // we need no action here and return.
      if (!calibrationDataForBlob.CheckedAndValid) { return; }

      var last10OpenPortCorrections = (await _rawMeasurementStorageService.ReadMeasurementCacheAsListOf<OpcCalibration>(OpcCalibrationContainerName, deviceId, _opcCalibrationsCountToFetchFromStore)).FindAll(a => a.IsValid);

      // Calculates the median of the new opc amltitudes and checks wether 80% of the old ones are within tollerance.
      // When this is the case, the open port calibration is valid, we generate and store a new one from the last 10
      // calibration measurements.
      var last10Medians = GetCorrectedOpcValuesAndValidateLatestCalibrationData(last10OpenPortCorrections, calibrationDataForBlob);

      // Update the new calibration data with the new opc amplitudes for the new and the ones taken from store.
      // At the same time, create a new OpcCalibration object, to store on BLOB or update store..
      var opcCalibration = UpdateCorrectedOpenPortAmplitude(calibrationDataForBlob, last10Medians, last10OpenPortCorrections);

      // Store the new open port calibration in store.
      if (opcCalibration.IsValid & calibrationDataForBlob.CheckedAndValid)
      {
        await _rawMeasurementStorageService.FillMeasurementCache(opcCalibration, OpcCalibrationContainerName, deviceId);
      }
      else
      {
        _logService.TrackActionFailure("OpenPortCalibrationCheck", deviceId, "Invalid Opc Calibration.");
      }
    }

    /// <summary>
    /// Performs the OPC with the most recent OPC calibration.
    /// </summary>
    /// <param name="rawMeasurementBundle">The raw measurement bundle.</param>
    /// <returns></returns>
    public async Task PerformOpc(RawMeasurementBundle rawMeasurementBundle)
    {
      if (rawMeasurementBundle.CalibrationDataId > 0)
      {
        var opcCalibration = await _rawMeasurementStorageService.GetOpcCalibrationFromBlob(rawMeasurementBundle.CalibrationDataId);
        if (opcCalibration != null)
        {
          rawMeasurementBundle.RawMeasurementList.ForEach(r =>
          {
            ((MeasurementDataBrinelix2Opc)r).CorrectOpenPort(opcCalibration.ReferenceMeasurement, opcCalibration.OpenPortMeasurement);
          });
        }
        else
        {
          _logService.TrackActionFailure("OpcService", rawMeasurementBundle.DeviceId, "Could not load calibraton data from storage.");
        }
      }
      else
      {
        _logService.TrackActionFailure("OpcService", rawMeasurementBundle.DeviceId, "CalibrationDataId not set.");
      }
    }

  }
}
