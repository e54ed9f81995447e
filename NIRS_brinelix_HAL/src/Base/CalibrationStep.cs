/*
 * Describes one calibration step: its instruction id, whether it runs automatically, and an image
 * id. A static table maps each instruction id to a resource key. The message and title properties
 * resolve that key through the localized CalibrationStrings resources on every read, so the text
 * follows the current UI culture. Ids with no table entry produce a logged warning string rather
 * than an exception.
 */
#region Namespaces

using System.Collections.Generic;
using NIRS_brinelix_HAL.Base.Logging;
using NIRS_brinelix_HAL.Base.Localization;
#endregion

namespace NIRS_brinelix_HAL.Base
{
    public class CalibrationStep
    {
        #region Definitions and Resources

        /// <summary>
        /// Calibration Strings
        /// </summary>
        public static readonly Dictionary<CalibrationInstructionIds, string> CalibrationInstructions =
            new Dictionary<CalibrationInstructionIds, string>
            {
                [CalibrationInstructionIds.I1000_Reflection_Background_Default] =
                    "ReflectionBackgroundDefault",
                [CalibrationInstructionIds.I1001_Reflection_Background_Piano] =
                    "ReflectionBackgroundPiano",
                [CalibrationInstructionIds.I1100_Reflectance_Reference_Default] =
                    "ReflectionReferenceDefault",
                [CalibrationInstructionIds.I1101_Reflectance_Reference_Piano] =
                    "ReflectionReferencePiano",
                [CalibrationInstructionIds.I2000_Transmission_Background_Default] =
                    "TransmissionBackgroundDefault",
                [CalibrationInstructionIds.I2100_Transmission_Reference_Default] =
                    "TransmissionReferenceDefault",
                [CalibrationInstructionIds.I3000_Generic_WaitData] =
                    "WaitForData"
            };

        /// <summary>
        /// Indicates which Calibration needs to be done, Calibration need to be executed in the order of the enum instance
        /// </summary>
        public enum CalibrationInstructionIds
        {
            /// <summary>
            /// The values are not consecutive, so code must not treat them as indexes; NONE is 0
            /// and is therefore also the enum's default value.
            /// </summary>
            I1000_Reflection_Background_Default = 1000,
            I1001_Reflection_Background_Piano = 1001,
            I1100_Reflectance_Reference_Default = 1100,
            I1101_Reflectance_Reference_Piano = 1101,
            I2000_Transmission_Background_Default = 2000,
            I2100_Transmission_Reference_Default = 2100,
            I3000_Generic_WaitData = 3000,
            NONE = 0
        }

        #endregion

        #region Parameters

        public string InstructionMessage {
            get
            {
                // The null check also covers an entry added with a null value; either case logs a
                // warning and returns that warning as the text.
                if (!CalibrationInstructions.ContainsKey(CalibrationInstructionId) ||
                    CalibrationInstructions[CalibrationInstructionId] == null)
                {
                    var errorMessage = $"HalError: CalibrationInstruction text for {CalibrationInstructionId} not added yet";
                    Logger.Instance.LogWarning(errorMessage);
                    return errorMessage;
                }
                var calibrationInstructionString = CalibrationInstructions[CalibrationInstructionId];
                // ResourceManager.GetString returns null when the resources have no entry for the
                // key, so a table entry without a matching resource yields null, not the warning.
                return CalibrationStrings.ResourceManager.GetString(calibrationInstructionString);
            }
        }

        public string InstructionTitle
        {
            get
            {
                
                if (!CalibrationInstructions.ContainsKey(CalibrationInstructionId) ||
                    CalibrationInstructions[CalibrationInstructionId] == null)
                {
                    var errorMessage =
                        $"HalError: CalibrationInstruction title for {CalibrationInstructionId} not added yet";
                    Logger.Instance.LogWarning(errorMessage);
                    return errorMessage;
                }
                // The title key is the message key plus "Title", e.g.
                // I1000_Reflection_Background_Default reads "ReflectionBackgroundDefaultTitle".
                var calibrationInstructionString = CalibrationInstructions[CalibrationInstructionId]+"Title";
                return CalibrationStrings.ResourceManager.GetString(calibrationInstructionString);
            }
        }

        public CalibrationInstructionIds CalibrationInstructionId { get; }
        public bool Automatic { get; }
        public string ImageId { get; }

        #endregion

        #region Constructor

        /// <summary>
        /// Defaults describe a manual step with image id "0"; the id is not checked against the
        /// table here, so an unknown id only shows up when the text is read.
        /// </summary>
        public CalibrationStep(CalibrationInstructionIds calibrationInstuctionIdentifier, bool automatic=false, string imageIdentifier="0")
        {
            CalibrationInstructionId = calibrationInstuctionIdentifier;
            Automatic = automatic;
            ImageId = imageIdentifier;
        }

        #endregion
    }
}
