using NIRS_brineLix_App.Localization;

namespace NIRS_brineLix_App.Models.Calibration
{
    /// <summary>
    /// One step of a calibration as shown to the user: title, optional instruction and image, and
    /// whether the user has to start a scan.
    /// </summary>
    public class CalibrationStep
    {
        public CalibrationStep(int identifier, int stepNumber, string description, string? instruction, string? imageSource, bool scanRequired)
        {
            Preconditions.ThrowIfIntIsNonPositive(stepNumber, nameof(stepNumber));

            Identifier = identifier;
            StepNumber = stepNumber;
            Description = description;
            Instruction = instruction;
            ImageSource = imageSource;
            ScanRequired = scanRequired;
        }

        public int Identifier { get; }

        public int StepNumber { get; }

        public string Description { get; }

        public string? Instruction { get; }

        public string? ImageSource { get; }

        public bool ScanRequired { get; }

        /// <summary>
        /// The same step while the device works on it: no scan can be started.
        /// </summary>
        public CalibrationStep BuildPassivatedStep() => new CalibrationStep(Identifier, StepNumber, Description, Instruction, ImageSource, scanRequired: false);

        /// <summary>
        /// The step after the device steps, while the data is evaluated and stored.
        /// </summary>
        public static CalibrationStep BuildDataStorageStep(int totalDeviceSteps) =>
            new CalibrationStep(0, totalDeviceSteps + 1, AppResources.Calibration_DataStorage, null, Resources.Resources.ImageSource_Spinner_Green, scanRequired: false);

        public static CalibrationStep BuildSuccessStep(int totalDeviceSteps) =>
            new CalibrationStep(0, totalDeviceSteps + 2, AppResources.Calibration_Succeeded, null, Resources.Resources.ImageSource_Check_Green, scanRequired: false);
    }
}
