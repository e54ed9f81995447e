/*
 * Supplies three file names as shared static strings.
 */
namespace NIRS_brineLix_App.Models.FileSystem
{
    public static class FileName
    {
        public static string CalibrationReferenceIdentifiers = "ReferenceTargetIdentifiers";

        public static string KnownSpectrometers = "KnownSpectrometers";

        public static string UseCasesRelations = "UseCasesRelations";
    }
}
