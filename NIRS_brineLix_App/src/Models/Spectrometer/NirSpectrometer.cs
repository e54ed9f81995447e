using NIRS_brineLix_App.Models.Hardware;

namespace NIRS_brineLix_App.Models.Spectrometer
{
	/// <summary>
	/// Definition of a NIR spectrometer.
	/// </summary>
	public class NirSpectrometer : Spectrometer
	{
		/// <summary>
		/// Initializes a new <see cref="NirSpectrometer"/>.
		/// </summary>
		/// <param name="hardwareInfo">Info about <see cref="HardwareInfo"/>.</param>
		public NirSpectrometer(HardwareInfo hardwareInfo)
		{
			// A null hardware info is rejected here, so HardwareInfo is never null on an instance
			// built through this constructor.
			Preconditions.ThrowIfNull(hardwareInfo, nameof(hardwareInfo));

			HardwareInfo = hardwareInfo;
		}

		public override HardwareInfo HardwareInfo { get; protected set; }
	}
}
