/*
 * Fixed set of named folders: the private constructor allows no others, and with no Equals
 * override instances compare by reference. None has an empty name and adds nothing to a combined
 * path.
 */
namespace NIRS_brineLix_App.Models.FileSystem
{
    public class Folder
    {
        private Folder(string name)
        {
            Name = name;
        }


        public string Name { get; }


        public override string ToString()
        {
            return Name;
        }


        public static Folder None { get; } = new("");
        public static Folder CalibrationReferences { get; } = new("CalibrationReferences");
        public static Folder Spectrometers { get; } = new("Spectrometers");
        public static Folder UseCases { get; } = new("UseCases");
    }
}
