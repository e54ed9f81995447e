/*
 * Picks the measurement adapter for a device. Create asks the device info service for the device's
 * schema id and looks that id up in a static table that maps schema ids to adapter types. It then
 * resolves the matching type from the service provider, so each adapter's lifetime and constructor
 * arguments, such as the auxiliaries, come from the container registration. A schema id with no
 * entry in the table ends in FRA9003.
 */
using NIRS_brineLix_Framework.Exceptions;
using NIRS_brineLix_Framework.Services.Info;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NIRS_brineLix_Framework.Services.Measurement
{
  public class MeasurementAdapterFactory : IMeasurementAdapterFactory
  {
    // Refistry that maps a device schema id to the corresponding measurement interpreter.
    public static readonly Dictionary<string, Type> KnownDeviceSchemata = new Dictionary<string, Type>
    {
      { "R00", typeof(MeasurementAdapter_R00) },
      { "T00", typeof(MeasurementAdapter_T00) },
      { "R13", typeof(MeasurementAdapter_R13) },
      { "T13", typeof(MeasurementAdapter_T13) },
      { "R16", typeof(MeasurementAdapter_R16) },
      { "OPC", typeof(MeasurementAdapter_OPC) },
      { "OPC_R17",  typeof(MeasurementAdapter_OPC_R17) },
      { "OPC_SRS", typeof(MeasurementAdapter_OPC_SRS) },
      { "OPC_SRS_R17", typeof(MeasurementAdapter_OPC_SRS_R17) },
      { "T16", typeof(MeasurementAdapter_T16) },
      { "R17", typeof(MeasurementAdapter_R17) },
      { "T17", typeof(MeasurementAdapter_T17) },
      { "T17.1", typeof(MeasurementAdapter_T17_1) },
      { "T17.2", typeof(MeasurementAdapter_T17_2) },
      { "N00", typeof(MeasurementAdapter_N00) },
      { "M00", typeof(MeasurementAdapter_M00) },
      { "M01", typeof(MeasurementAdapter_M01) },
      { "Opus", typeof(MeasurementAdapter_Opus) },
      { "Q00", typeof(MeasurementAdapter_Q00) },
      { "Q01", typeof(MeasurementAdapter_Q01) },
      { "S03", typeof(MeasurementAdapter_S03) },
    };

    private readonly IDeviceInfoService _deviceInfoService;
    private readonly IServiceProvider _serviceProvider;
    /// <summary>
    /// Both dependencies are stored without null checks, so a null argument only fails later, when
    /// Create is called.
    /// </summary>
    public MeasurementAdapterFactory(IServiceProvider serviceProvider, IDeviceInfoService deviceInfoService)
    {
      _serviceProvider = serviceProvider;
      _deviceInfoService = deviceInfoService;
    }

    /// <summary>
    /// Creates instance of IMeasurementAdapter corresponding to the device's schema.
    /// </summary>
    /// <param name="deviceId">The device serial or ID.</param>
    /// <returns>Instance of IMeasurementAdapter.</returns>
    /// <exception cref="NIRS_brineLix_Framework.Exceptions.MeasurementDataInconsistentException">FRA9003_CannotFindMeasurementAdapter</exception>
    public async Task<IMeasurementAdapter> Create(string deviceId)
    {
      var schemaId = await _deviceInfoService.GetSchemaOfDevice(deviceId);

      // The dictionary uses the default ordinal, case-sensitive comparer, so "t17.1" will not
      // match "T17.1". On a miss, schema is left null, and a null schemaId makes TryGetValue
      // itself throw ArgumentNullException.
      KnownDeviceSchemata.TryGetValue(schemaId, out Type schema);
      // GetService returns null for a type that is not registered in the container, so a known
      // schema whose adapter was never registered gives a null result here instead of an
      // exception.
      return schema == null
        ? throw new MeasurementDataInconsistentException("FRA9003_CannotFindMeasurementAdapter", schemaId)
        : (IMeasurementAdapter)_serviceProvider.GetService(schema);
    }
  }
}
