 /*
  * Helpers that act on the framework's CalibrationDataForBlob during calibration validation. One
  * picks the single device that all items belong to; the other asks a measurement adapter for raw
  * measurements for each item and stores them on that item.
  */
 using System;
 using System.Linq;
using System.Threading.Tasks;
using NIRS_brineLix_App.Exceptions.Calibration;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_Framework.Models.Calibration;
using NIRS_brineLix_Framework.Services.Measurement;

 namespace NIRS_brineLix_App.Adapter.Framework.Extensions
 {
     public static class CalibrationDataForBlobExtensions
     {
         public static string ExtractDeviceId(this CalibrationDataForBlob @this)
         {
             Preconditions.ThrowIfNull(@this, nameof(@this));
             // Example: items from devices A, A and B give the distinct set {A, B}, which is two
             // ids, so the method throws. An empty list gives zero ids and throws as well.
             var deviceIds = @this.CalibrationDataList.Select(c => c.EncodedMeasurement.DeviceId).Distinct();
             if (deviceIds.Count() != 1)
             {
                 throw new CalibrationDataInvalidException(ErrorIdentifier.InvalidDeviceId);
             }

             return deviceIds.First();
         }
         
         public static async Task FillRawMeasurementList(this CalibrationDataForBlob @this, IMeasurementAdapter measurementAdapter)
         {
             Preconditions.ThrowIfNull(@this, nameof(@this));
             Preconditions.ThrowIfNull(measurementAdapter, nameof(measurementAdapter));
             // Items are handled one at a time in list order, and each is awaited before the next,
             // so a failure leaves the earlier items already filled.
             foreach (var calibrationDataItem in @this.CalibrationDataList)
             {
                 var multiMeasurement = calibrationDataItem.EncodedMeasurement.ToMultiMeasurement();
                 var rawMeasurementBundle = await measurementAdapter.GetRawMeasurementBundle(multiMeasurement);
                 calibrationDataItem.RawMeasurementList = rawMeasurementBundle.RawMeasurementList;
             }
         }
     }
 }
