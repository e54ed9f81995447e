/*
 * Holds a timestamped spectrum and provides element-wise reference and dark corrections plus
 * MessagePack encoding. Keys 0 to 2 fix the serialized field order, and the serialization
 * constructor lets MessagePack rebuild instances; Wavelength may be null.
 */
using System;
using System.Collections.ObjectModel;
using MessagePack;

namespace NIRS_brinelix_HAL.Base.Models.Spectra
{
  [MessagePackObject]
  public class BasicSpectrum
  {
    [Key(0)]
    public DateTime Timestamp { get; set; }
    [Key(1)]
    public ReadOnlyCollection<float> Amplitudes { get; set; }
    [Key(2)]
    public ReadOnlyCollection<float> Wavelength { get; set; }
    
    [SerializationConstructor]
    public BasicSpectrum(DateTime timestamp, ReadOnlyCollection<float> amplitudes, ReadOnlyCollection<float> wavelength = null)
    {
      Timestamp = timestamp;
      Amplitudes = amplitudes;
      Wavelength = wavelength;
    }
    
    public static ReadOnlyCollection<float> ReferenceCorrection(ReadOnlyCollection<float> sample, ReadOnlyCollection<float> reference)
    {
      // Lengths must match; each output point is sample over reference, so 0.5 over 2 gives 0.25,
      // and a zero reference yields infinity or NaN rather than an exception.
      if (sample.Count != reference.Count)
      {
        throw new ArgumentOutOfRangeException(nameof(reference));
      }

      var corrected = new float[sample.Count];
      for (var i = 0; i < sample.Count; i++)
      {
        corrected[i] = sample[i] / reference[i];
      }

      return new ReadOnlyCollection<float>(corrected);
    }
    
    public static ReadOnlyCollection<float> ReferenceAndDarkCorrection(ReadOnlyCollection<float> sample, ReadOnlyCollection<float> reference, ReadOnlyCollection<float> dark)
    {
      if (sample.Count != reference.Count)
      {
        throw new ArgumentOutOfRangeException(nameof(reference));
      }

      if (sample.Count != dark.Count)
      {
        throw new ArgumentOutOfRangeException(nameof(dark));
      }
      
      var corrected = new float[sample.Count];
      for (var i = 0; i < sample.Count; i++)
      {
        // Subtracts dark from both sample and reference before dividing: sample 1.2, reference 2.2
        // and dark 0.2 give 1.0 over 2.0, or 0.5.
        corrected[i] = (sample[i] - dark[i]) / (reference[i] - dark[i]);
      }

      return new ReadOnlyCollection<float>(corrected);
    }

    public virtual string Encode()
    {
      // Serializes with the default MessagePack options and returns the bytes as a Base64 string.
      return Convert.ToBase64String(MessagePackSerializer.Serialize(this));
    }
  }
}
