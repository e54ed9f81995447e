/*
 * Extends BasicSpectrum with typed metadata at MessagePack key 3, after the base keys 0 to 2. The
 * shorter constructor leaves Wavelength null. Encode uses the contractless resolver, so a metadata
 * type without MessagePack attributes can still be serialized.
 */
using System;
using System.Collections.ObjectModel;
using MessagePack;
using MessagePack.Resolvers;

namespace NIRS_brinelix_HAL.Base.Models.Spectra
{
  [MessagePackObject]
  public class Spectrum<T> : BasicSpectrum
  {
    [Key(3)]
    public T Metadata { get; set; }
    
    
    public Spectrum(DateTime timestamp, ReadOnlyCollection<float> amplitudes, T metadata) : base(timestamp, amplitudes)
    {
      this.Metadata = metadata;
    }
    
    [SerializationConstructor]
    public Spectrum(DateTime timestamp, ReadOnlyCollection<float> amplitudes, ReadOnlyCollection<float> wavelength, T metadata) : base(timestamp, amplitudes, wavelength)
    {
      this.Metadata = metadata;
    }
    
    public override string Encode()
    {
      return Convert.ToBase64String(MessagePackSerializer.Serialize(this, ContractlessStandardResolver.Options));
    }
  }
}
