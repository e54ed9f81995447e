using LiteDB;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Models.Spectrometer.Status;

namespace NIRS_brineLix_App.Models.Spectrometer
{

	/// <summary>
	/// Definition of a known NIR spectrometer.
	/// </summary>
	public class KnownNirSpectrometer : KnownSpectrometer
	{
		/// <summary>
		/// Initializes a new <see cref="KnownNirSpectrometer"/>.
		/// </summary>
		/// <param name="hardwareInfo">Info about <see cref="HardwareInfo"/>.</param>
		/// <param name="hardwareCapabilities">Capabilities of the hardware.</param>
		/// <param name="connectionInfo">Info about the connection.</param>
		public KnownNirSpectrometer(HardwareInfo hardwareInfo, HardwareCapabilities hardwareCapabilities, ConnectionInfo connectionInfo )
		{
			// All three arguments are checked before any property is set, so a failed check never
			// leaves a partly filled instance.
			Preconditions.ThrowIfNull(hardwareInfo, nameof(hardwareInfo));
			Preconditions.ThrowIfNull(hardwareCapabilities, nameof(hardwareCapabilities));
			Preconditions.ThrowIfNull(connectionInfo, nameof(connectionInfo)); 

			HardwareInfo = hardwareInfo;
			HardwareCapabilities = hardwareCapabilities;
			ConnectionInfo = connectionInfo;
		}

		/// <summary>
		/// Parameterless constructor needed for LiteDB, but not used manually.
		/// </summary>
		[BsonCtor]
		private KnownNirSpectrometer()
		{
		}



		/// <summary>
		/// These setters are protected rather than private so LiteDB can fill them after calling
		/// the parameterless constructor; removing the setters would leave loaded instances empty.
		/// </summary>
		public override HardwareInfo HardwareInfo { get; protected set; }
		public override HardwareCapabilities HardwareCapabilities { get; protected set; }
		public override ConnectionInfo ConnectionInfo { get; protected set; }


	}
}
