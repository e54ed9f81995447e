/*
 * Decodes a 32-bit calibration status word from the device into named flags and derives
 * DeviceReady from them. Assigning RawStatusCalibration is the only way the private-set flags
 * change: bits 0 to 27 map one to one onto flags, bits 28 and 29 form TECPercision, and bits 30
 * and 31 go into reserved fields. Until a word is assigned every flag is false, so DeviceReady is
 * false.
 */
using System;
using System.ComponentModel.DataAnnotations;
using NIRS_brinelix_HAL.Base.Localization;

namespace NIRS_brinelix_HAL.Base.Models
{
  public class DeviceStatusTriNirsd : DeviceStatus
  {
    public bool AckModeOn { get; private set; }

    public bool ButtonEnabled { get; private set; }

    public bool CalibrationRatioFail { get; private set; }

    public bool DarkCalOK { get; private set; }

    [Display(ResourceType = typeof(DeviceStrings), Name = "DeviceTemperature")]
    [DisplayFormat(DataFormatString = "{0:0.0 °C}")]
    public float DeviceTemperature { get; set; }

    public bool EnvironmentHumidityFail { get; private set; }

    public bool EnvironmentTemperatureFail { get; private set; }
    
    [Display(ResourceType = typeof(DeviceStrings), Name = "Humidity")]
    [DisplayFormat(DataFormatString = "{0:0} %")]
    public float Humidity { get; set; }

    public bool Manualopenportcalibration { get; private set; }

    public bool MeasurementCacheNotEmpty { get; private set; }

    public bool MeasurementOngoing { get; private set; }

    public bool PowerSaveMode { get; private set; }

    public bool RefCalMeanError { get; private set; }

    public bool RefCalMinAvgError { get; private set; }

    public bool RefCalOK { get; private set; }

    public bool RefCalVarError { get; private set; }

    public bool Selftestfailed { get; private set; }

    public bool SkimmingNeeded { get; private set; }
    public bool SkimmingFailed { get;private set; }
    public bool NewDefectPixelsDetected { get; private set; }
    public bool CoolDownActive { get; private set; }
    public bool FeedbackResultAwaited { get; private set; }
    public bool FeedbackResulsDisplaying { get; private set; }
    public bool TECControllerWorkaround { get; private set; }

    public uint TECPercision
    {
      get => _tECPercision;

      // Keeps only bits 28 and 29 of the full status word, giving 0 to 3; for 0x30000000 the value
      // is 3.
      private set => _tECPercision = (value >> 28) & 3;
    }
    /// <summary>
    /// Ready needs the system time set and TEC temperature OK, with no cool-down, TEC workaround,
    /// empty battery, self-test failure, power save or environment failure. For a word with only
    /// bits 0 and 3 set, this is true.
    /// </summary>
    public override bool DeviceReady => SystemTimeSet && !CoolDownActive && !TECControllerWorkaround && TECTempOK && !BatteryEmptyError && !Selftestfailed && !PowerSaveMode && !EnvironmentTemperatureFail && !EnvironmentHumidityFail;

    public uint RawStatusCalibration
    {
      get => _statusCalibration;

      set
      {
	// The raw word is stored first and every flag is then recomputed from it, so one assignment
	// replaces all earlier flag values, including BatteryEmptyError and CalibrationIsSuccessful on
	// the base class.
	_statusCalibration = value;
	this.TECTempOK = CheckBitLow(_statusCalibration, 0);
	this.TECError = CheckBitLow(_statusCalibration, 1);
	this.MeasurementOngoing = CheckBitLow(_statusCalibration, 2);
	this.SystemTimeSet = CheckBitLow(_statusCalibration, 3);
	this.CalibrationIsSuccessful = CheckBitLow(_statusCalibration, 4);
	this.DarkCalOK = CheckBitLow(_statusCalibration, 5);
	this.RefCalOK = CheckBitLow(_statusCalibration, 6);
	this.RefCalVarError = CheckBitLow(_statusCalibration, 7);
	this.RefCalMeanError = CheckBitLow(_statusCalibration, 8);
	this.TargetMissingError = CheckBitLow(_statusCalibration, 9);
	this.BatteryEmptyError = CheckBitLow(_statusCalibration, 10);
	this.AckModeOn = CheckBitLow(_statusCalibration, 11);
	this.MeasurementCacheNotEmpty = CheckBitLow(_statusCalibration, 12);
	this.ButtonEnabled = CheckBitLow(_statusCalibration, 13);
	this.Manualopenportcalibration = CheckBitLow(_statusCalibration, 14);
	this.Selftestfailed = CheckBitLow(_statusCalibration, 15);
	this.EnvironmentTemperatureFail = CheckBitLow(_statusCalibration, 16);
	this.EnvironmentHumidityFail = CheckBitLow(_statusCalibration, 17);
	this.PowerSaveMode = CheckBitLow(_statusCalibration, 18);
	this.RefCalMinAvgError = CheckBitLow(_statusCalibration, 19);
	this.CalibrationRatioFail = CheckBitLow(_statusCalibration, 20);
	this.SkimmingNeeded = CheckBitLow(_statusCalibration, 21);
	this.SkimmingFailed = CheckBitLow(_statusCalibration, 22);
	this.NewDefectPixelsDetected = CheckBitLow(_statusCalibration, 23);
	this.CoolDownActive = CheckBitLow(_statusCalibration, 24);
	this.FeedbackResultAwaited = CheckBitLow(_statusCalibration, 25);
	this.FeedbackResulsDisplaying = CheckBitLow(_statusCalibration, 26);
	this.TECControllerWorkaround = CheckBitLow(_statusCalibration, 27);
	// Receives the whole word because its setter does the shift and mask itself.
	this.TECPercision = _statusCalibration;
	this._reserved1 = CheckBitLow(_statusCalibration, 30);
	this._reserved2 = CheckBitLow(_statusCalibration, 31);
      }
    }

    public bool SystemTimeSet { get; private set; }

    public bool TargetMissingError { get; private set; }

    public bool TECError { get; private set; }

    [Display(ResourceType = typeof(DeviceStrings), Name = "TecTemperature")]
    [DisplayFormat(DataFormatString = "{0:0.0 °C}")]
    public float TecTemperature { get; set; }

    public bool TECTempOK { get; private set; }

    /// <summary>
    /// Despite the name, returns true when the bit at pos is set; positions of 32 or more throw.
    /// </summary>
    private bool CheckBitLow(uint b, int pos)
    {
      if (pos >= 32)
      {
	throw new ArgumentOutOfRangeException("Index out of range.");
      }

      // For pos 31 the shifted int is negative, but after promotion to long the masked result is
      // still nonzero when that bit is set.
      return (b & (1 << pos)) != 0U;
    }

    private uint _statusCalibration = 0U;
    private uint _tECPercision = 0U;
    private bool _reserved1;
    private bool _reserved2;
  }
}
