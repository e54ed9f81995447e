using NIRS_brineLix_App.Models.Hardware;

namespace NIRS_brineLix_App.Models.Spectrometer.Status
{
	/// <summary>
	/// UI model for the battery status.
	/// </summary>
	public class BatteryStatus
	{
		/// <summary>
		/// A new instance is built on each access; NaN marks the level as absent, and the warning
		/// is always off.
		/// </summary>
		public static BatteryStatus NoBattery => new BatteryStatus(false, float.NaN, false);

		/// <summary>
		/// Factory for creating a <see cref="BatteryStatus"/> form a <see cref="HardwareStatus"/>.
		/// </summary>
		/// <param name="hardwareStatus">Hardware battery status data.</param>
		/// <returns>Battery status object.</returns>
		public static BatteryStatus FromHardwareStatus(HardwareStatus hardwareStatus)
		{
			Preconditions.ThrowIfNull(hardwareStatus, nameof(hardwareStatus));

			// The battery level is passed through unchanged, so it is expected to already be in
			// percent from 0 to 100.
			return new BatteryStatus(hardwareStatus.Battery, hardwareStatus.BatteryEmptyWarning);
		}

		/// <summary>
		/// Initializes a new <see cref="BatteryStatus"/>.
		/// </summary>
		/// <param name="batteryLevel">Level of the battery in percent ranging from 0 to 100.</param>
		/// <param name="batteryEmptyWarning">Activate battery empty warning?</param>
		public BatteryStatus(float batteryLevel, bool batteryEmptyWarning) 
			: this(true, batteryLevel, batteryEmptyWarning)
		{

		}

		private BatteryStatus(bool hasBattery, float batteryLevel, bool batteryEmptyWarning)
		{
			HasBattery = hasBattery;
			BatteryLevel = batteryLevel;
			BatteryEmptyWarning = batteryEmptyWarning;

		}

		public bool HasBattery { get; }
		public float BatteryLevel { get; }

		/// <summary>
		/// Display string version of <see cref="BatteryLevel"/> in percent.
		/// </summary>
		public string BatteryLevelText 
		{
			get
			{
				// An empty text is shown when there is no battery or no level, rather than "NaN
				// %".
				if (!HasBattery || float.IsNaN(BatteryLevel))
				{
					return ""; 
				}

				// F0 rounds to whole percent, so 47.6 shows as "48 %".
				return $"{BatteryLevel:F0} %";
			} 
		}
		public bool BatteryEmptyWarning { get; }
	}
}
