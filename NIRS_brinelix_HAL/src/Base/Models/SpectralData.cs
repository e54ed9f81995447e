/*
 * Plain container for one raw spectral reading with its pixel flags, wavelength offset and slope,
 * frequencies, temperatures, humidity, serial and timestamps. ToString renders every public
 * property as JSON through Newtonsoft, writing null arrays or serial as JSON null.
 */
using System;
using Newtonsoft.Json;

namespace NIRS_brinelix_HAL.Base.Models
{
  [Serializable]
  public class SpectralData
  {
    public ushort[] Amplitudes { get; set; }
    public ushort DftLength { get; set; }
    public uint Flags { get; set; }
    public ushort Humidity { get; set; }
    public float MaxAmplitude { get; set; }
    public ushort ModulationFrequency { get; set; }
    public ushort[] PixelFlags { get; set; }
    public ushort PixelWavelengthOffset { get; set; }
    public ushort PixelWavelengthSlope { get; set; }
    public ushort SamplingFrequency { get; set; }
    public string Serial { get; set; }
    public short TecTemperature { get; set; }
    public ushort Temperature { get; set; }
    public int Timestamp { get; set; }
    public int TimestampCalibrationData { get; set; }

    public override string ToString()
    {
      return JsonConvert.SerializeObject(this);
    }
  }
}
