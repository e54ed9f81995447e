/*
 * Represents a hardware-layer error as a numbered code, an optional context string and a queue of
 * handling instructions. The static ErrorMessages table maps each code to a resource key. The
 * ErrorMessage getter turns that key into text from ErrorStrings, adds the code prefix taken from
 * the enum name, and puts Context into the text's placeholder. A code with no table entry gets a
 * diagnostic message and a logged warning instead. The constructors differ only in whether a
 * context is given and whether instructions arrive as one object, one ErrorHandlingInstructions
 * value or a sequence, which is copied into a new queue.
 */
using System;
using System.Collections.Generic;
using NIRS_brinelix_HAL.Base.Localization;
using NIRS_brinelix_HAL.Base.Logging;

namespace NIRS_brinelix_HAL.Base.Models.Errors
{
	public class HalError
	{
		/// <summary>
		/// Each member's number matches the digits in its name, and the thousands digit groups the
		/// codes the same way the ErrorMessages keys do (1 measurement, 2 calibration, 3 device, 4
		/// communication). HAL0000_UnknownError is 0 because it is the first member and has no
		/// explicit value.
		/// </summary>
		public enum HalErrorCode
		{
			HAL0000_UnknownError,
			HAL0010_Timeout = 10,
			HAL0020_DeviceDisposed = 20,
			BLE0030_DeviceMonitoring = 30,
			
			[Obsolete("Generic Errors should not be used. Please tell the user what whent wrong.")]
            HAL1000_GenericMeasurementError = 1000,
			HAL1010_DeviceNotReadyUncalibrated = 1010,
			HAL1011_DeviceNotReadyDeviceBusy = 1011,
			HAL1021_MeasurementMinimumLevelNotReached = 1021,
			HAL1022_MeasurementInsufficientQuality = 1022,
			HAL1023_InsufficientReflectance = 1023,
			HAL1024_InsufficientTransmittance = 1024,
			HAL1025_CooldownActive = 1025,
			HAL1030_ChecksumError = 1030,
			
			[Obsolete("Generic Errors should not be used. Please tell the user what went wrong.")]
            HAL2000_GenericCalibrationError = 2000,
			HAL2010_CalibrationUnsuccessful = 2010,
			HAL2020_ReferenceInvalid = 2020,
			HAL2021_UnexpectedRatio = 2021,
			HAL2022_InsufficientReferenceSignal = 2022,
			HAL2024_ReferenceVarianceError = 2024,
			HAL2030_CalibrationTimedOut = 2030,
			HAL2090_CalibrationStepError = 2090,
			HAL2091_CalibrationStepWrong = 2091,
			
			[Obsolete("Generic Errors should not be used. Please tell the user what went wrong.")]
            HAL3000_DeviceErrorGeneric = 3000,
			HAL3010_DeviceNotCorrectlyInitialized = 3010,
			HAL3020_DeviceBatteryEmpty = 3020,
			HAL3100_SensorTemperatureError = 3100,
			HAL3101_SensorTemperatureErrorPrecisionLowered = 3101,
			HAL3102_SensorTemperatureErrorPrecisionReset = 3102,
			HAL3103_SensorTemperatureErrorStabilizing = 3103,
			HAL3105_SensorTemperatureTargetReached = 3105,
			HAL3110_SensorTemperatureErrorTEC = 3110,
			HAL3120_SensorSkimmingFailed = 3120,
			HAL3200_CommandNotSupported = 3200,
			HAL3201_CommandNotSupportedFW = 3201,
			HAL3310_FirmwareUpdateError = 3310,
			HAL3311_FirmwareOTAUpdateNotSupportedFW = 3311,
			HAL3312_FirmwareOTAUpdateNotSupportedBL = 3312,
			HAL3313_FirmwareUpdateErrorChecksum = 3313,
			HAL3314_FirmwareUpdateErrorLenght = 3314,
			HAL3315_FirmwareUpdateErrorUpload = 3315,
			HAL3316_FirmwareUpdateErrorFileMissing = 3316,
			HAL3317_FirmwareUpdateErrorVersionUnchanged = 3317,
			HAL3318_FirmwareUpdateErrorReconnectFailed = 3318,
			HAL3321_FirmwareOutdated = 3321,
			HAL3401_SensorMovementDetected = 3401,
			
			[Obsolete("Generic Errors should not be used. Please tell the user what went wrong.")]
			HAL4000_CommunicationGenericError = 4000,
			HAL4010_CommunicationResponseMismatch = 4010,
			HAL4020_CommunicationStatusMalformed = 4020,
			/// <summary>
			/// HAL4030_BufferNotEmpty has no ErrorMessages entry, so its ErrorMessage is the
			/// fallback text.
			/// </summary>
			HAL4030_BufferNotEmpty = 4030,
			HAL4100_CommunicationConnectionFailed = 4100,
			/// <summary>
			/// HAL5000 has no underscore and no ErrorMessages entry, so reading its ErrorMessage
			/// takes the fallback path.
			/// </summary>
			HAL5000 = 5000,
		}

		/// <summary>
		/// Maps each code to a resource key in ErrorStrings, not to display text. The key is looked
		/// up on each read of ErrorMessage, so the text follows the current UI culture. Any code
		/// that is not listed here gets the fallback message.
		/// </summary>
		public static readonly Dictionary<HalErrorCode, string>
			ErrorMessages = new Dictionary<HalErrorCode, string>
			{
				{ HalErrorCode.HAL0000_UnknownError, "Unknown"},
				{ HalErrorCode.HAL0010_Timeout, "Timeout"},
				{ HalErrorCode.HAL0020_DeviceDisposed, "DeviceDisposed"},
				{ HalErrorCode.BLE0030_DeviceMonitoring, "DeviceMonitoring"},
				// Measurement
				{ HalErrorCode.HAL1000_GenericMeasurementError, "Measurement-ErrorGeneric" },
				{ HalErrorCode.HAL1010_DeviceNotReadyUncalibrated, "Measurement-DeviceNotReadyUncalibrated" },
				{ HalErrorCode.HAL1011_DeviceNotReadyDeviceBusy, "Measurement-DeviceNotReadyDeviceBusy" },
				{ HalErrorCode.HAL1021_MeasurementMinimumLevelNotReached, "Measurement-MinimumLevelNotReached" },
				{ HalErrorCode.HAL1022_MeasurementInsufficientQuality, "Measurement-MeasurementInsufficientQuality" },
				{ HalErrorCode.HAL1023_InsufficientReflectance, "Measurement-InsufficientReflectance" },
				{ HalErrorCode.HAL1024_InsufficientTransmittance, "Measurement-InsufficientTransmittance" },
				{ HalErrorCode.HAL1025_CooldownActive, "Measurement-CooldownActive" },
				{ HalErrorCode.HAL1030_ChecksumError, "Measurement-ChecksumError" },
				//Calibration
				{ HalErrorCode.HAL2000_GenericCalibrationError, "Calibration-ErrorGeneric" },
				{ HalErrorCode.HAL2010_CalibrationUnsuccessful, "Calibration-Unsuccessful" },
				{ HalErrorCode.HAL2020_ReferenceInvalid, "Calibration-ReferenceInvalid" },
				{ HalErrorCode.HAL2021_UnexpectedRatio, "Calibration-UnexpectedRatio" },
				{ HalErrorCode.HAL2022_InsufficientReferenceSignal, "Calibration-InsufficientReferenceSignal"},
				{ HalErrorCode.HAL2024_ReferenceVarianceError, "Calibration-ReferenceVarianceError" },
				{ HalErrorCode.HAL2030_CalibrationTimedOut, "Calibration-CalibrationTimedOut"},
				{ HalErrorCode.HAL2090_CalibrationStepError, "Calibration-StepError"},
				{ HalErrorCode.HAL2091_CalibrationStepWrong, "Calibration-WrongStep"},
				// Device
				// HAL3000 obsolete
				{ HalErrorCode.HAL3010_DeviceNotCorrectlyInitialized, "Device-NotCorrectlyInitialized"},
				{ HalErrorCode.HAL3020_DeviceBatteryEmpty, "Device-DeviceBatteryEmpty"},
				{ HalErrorCode.HAL3100_SensorTemperatureError, "Device-SensorTemperatureError"},
				{ HalErrorCode.HAL3101_SensorTemperatureErrorPrecisionLowered, "Device-SensorTemperatureErrorPrecisionLowered"},
				{ HalErrorCode.HAL3102_SensorTemperatureErrorPrecisionReset, "Device-SensorTemperatureErrorPrecisionReset"},
				{ HalErrorCode.HAL3103_SensorTemperatureErrorStabilizing, "Device-SensorTemperatureErrorStabilizing"},
				{ HalErrorCode.HAL3105_SensorTemperatureTargetReached, "Device-SensorTemperatureTargetReached"},
				{ HalErrorCode.HAL3110_SensorTemperatureErrorTEC, "Device-SensorTemperatureErrorTEC"},
				{ HalErrorCode.HAL3120_SensorSkimmingFailed, "Device-SensorSkimmingFailed"},
				{ HalErrorCode.HAL3200_CommandNotSupported, "Device-CommandNotSupported" },
				{ HalErrorCode.HAL3201_CommandNotSupportedFW, "Device-CommandNotSupportedFW" },
				{ HalErrorCode.HAL3310_FirmwareUpdateError, "Device-FirmwareUpdateError"},
				{ HalErrorCode.HAL3311_FirmwareOTAUpdateNotSupportedFW, "Device-FirmwareOTAUpdateNotSupportedFW"},
				{ HalErrorCode.HAL3312_FirmwareOTAUpdateNotSupportedBL, "Device-FirmwareOTAUpdateNotSupportedBL"},
				{ HalErrorCode.HAL3313_FirmwareUpdateErrorChecksum, "Device-FirmwareUpdateErrorChecksum"},
				{ HalErrorCode.HAL3314_FirmwareUpdateErrorLenght, "Device-FirmwareUpdateErrorLenght"},
				{ HalErrorCode.HAL3315_FirmwareUpdateErrorUpload, "Device-FirmwareUpdateErrorUpload"},
				{ HalErrorCode.HAL3316_FirmwareUpdateErrorFileMissing, "Device-FirmwareUpdateErrorFileMissing"},
				{ HalErrorCode.HAL3317_FirmwareUpdateErrorVersionUnchanged, "Device-FirmwareUpdateErrorVersionUnchanged"},
				{ HalErrorCode.HAL3318_FirmwareUpdateErrorReconnectFailed, "Device-FirmwareUpdateErrorReconnectFailed"},
				{ HalErrorCode.HAL3321_FirmwareOutdated, "Device-FirmwareOutdated"},
				{ HalErrorCode.HAL3401_SensorMovementDetected, "Device-SensorMovementDetected"},
				//Communication
				{ HalErrorCode.HAL4000_CommunicationGenericError, "Communication-GenericError"},
				{ HalErrorCode.HAL4010_CommunicationResponseMismatch, "Communication-ResponseMismatch"},
				{ HalErrorCode.HAL4020_CommunicationStatusMalformed, "Communication-StatusMalformed"},
				{ HalErrorCode.HAL4100_CommunicationConnectionFailed, "Communication-ConnectionFailed"},
			};

		public HalErrorCode ErrorId { get; }

		/// <summary>
		/// Null unless a constructor with a context argument was used; when it is set, it fills the
		/// {0} placeholder of the localized text.
		/// </summary>
		public string Context { get; private set; }

		public string ErrorMessage
		{
			get
			{
				if (ErrorMessages.TryGetValue(ErrorId, out string key))
				{
                    // Every key except the calibration timeout gets the code prefix added. For
                    // example, HAL1022_MeasurementInsufficientQuality becomes the resource text
                    // for Measurement-MeasurementInsufficientQuality, then a space, then HAL1022.
                    // ResourceManager.GetString returns null for a missing resource, and
                    // interpolation turns that into an empty string, which leaves only " HAL1022".
                    var result=key switch
                    {
                        "Calibration-CalibrationTimedOut" => ErrorStrings.ResourceManager.GetString(key),
                        _ => $"{ErrorStrings.ResourceManager.GetString(key)} {ExtractErrorCode(ErrorId)}"
                    };

					if (Context == null)
					{
						return result;
					}
					
					// string.Format throws FormatException if the localized text has braces that
					// are not a valid placeholder for one argument, such as {1}. It also throws if
					// the text is null, which can only happen with the timeout key because that
					// result is not interpolated.
					return string.Format(result, Context);
				}

				// Reached for codes that are absent from ErrorMessages. The warning is logged on
				// every read of this property, not once per error, and the caller name is passed
				// explicitly so the warning is attributed to ErrorMessage.
				var message = $"HalError: Error message {ErrorId} not added yet";
				// ReSharper disable once ExplicitCallerInfoArgument
				Logger.BaseInstance.LogWarning(message, null, nameof(ErrorMessage));
				return message;
			}
		}

		/// <summary>
		/// Takes the enum name up to its first underscore. For example, BLE0030_DeviceMonitoring
		/// gives BLE0030, and a name with no underscore, such as HAL5000, comes back whole.
		/// </summary>
		private object ExtractErrorCode(HalErrorCode errorId)
		{
			return errorId.ToString().Split('_')[0];
		}

		/// <summary>
		/// The getter returns the queue object itself, so a consumer that dequeues removes that
		/// instruction for every other holder of this HalError. Instructions come out in the order
		/// they were supplied.
		/// </summary>
		public Queue<ErrorHandlingInstruction> ErrorHandlingInstructions { get; }

		/// <summary>
		/// Wraps the single instruction in a one-element queue, so callers see a queue whichever
		/// constructor was used.
		/// </summary>
		public HalError(HalErrorCode errorId, ErrorHandlingInstruction errorHandlingInstruction)
		{
			this.ErrorId = errorId;
			this.ErrorHandlingInstructions = new Queue<ErrorHandlingInstruction>(
				new List<ErrorHandlingInstruction> {errorHandlingInstruction});
		}

		/// <summary>
		/// Creates an ErrorHandlingInstruction from the ErrorHandlingInstructions value before
		/// queuing it, because the queue holds instruction objects rather than the raw value.
		/// </summary>
		public HalError(HalErrorCode errorId, ErrorHandlingInstructions errorHandlingInstruction)
		{
			this.ErrorId = errorId;
			this.ErrorHandlingInstructions = new Queue<ErrorHandlingInstruction>(
				new List<ErrorHandlingInstruction>
					{new ErrorHandlingInstruction(errorHandlingInstruction)});
		}

		/// <summary>
		/// Copies the sequence into a new queue in enumeration order. A null sequence makes the
		/// Queue constructor throw ArgumentNullException, and an empty sequence gives an empty
		/// queue.
		/// </summary>
		public HalError(HalErrorCode errorId, IEnumerable<ErrorHandlingInstruction> errorHandlingInstructions)
		{
			this.ErrorId = errorId;
			this.ErrorHandlingInstructions = new Queue<ErrorHandlingInstruction>(errorHandlingInstructions);
		}

		/// <summary>
		/// Same as the single-instruction constructor, but it also sets Context, which ErrorMessage
		/// then formats into the text.
		/// </summary>
		public HalError(HalErrorCode errorId, string context, ErrorHandlingInstruction errorHandlingInstruction)
		{
			this.ErrorId = errorId;
			this.Context = context;
			this.ErrorHandlingInstructions = new Queue<ErrorHandlingInstruction>(
				new List<ErrorHandlingInstruction> {errorHandlingInstruction});
		}

		/// <summary>
		/// Same as the ErrorHandlingInstructions constructor, with Context also set for message
		/// formatting.
		/// </summary>
		public HalError(HalErrorCode errorId, string context, ErrorHandlingInstructions errorHandlingInstruction)
		{
			this.ErrorId = errorId;
			this.Context = context;
			this.ErrorHandlingInstructions = new Queue<ErrorHandlingInstruction>(
				new List<ErrorHandlingInstruction>
					{new ErrorHandlingInstruction(errorHandlingInstruction)});
		}

		/// <summary>
		/// Same as the sequence constructor, with Context also set; null and empty sequences behave
		/// the same way.
		/// </summary>
		public HalError(HalErrorCode errorId, string context, IEnumerable<ErrorHandlingInstruction> errorHandlingInstructions)
		{
			this.ErrorId = errorId;
			this.Context = context;
			this.ErrorHandlingInstructions = new Queue<ErrorHandlingInstruction>(errorHandlingInstructions);
		}
	}
}
