/*
 * Lookup tables and format strings for reading binary measurement files and naming their blocks.
 * The format strings use the character codes that ThirdPartyStruct understands. BlockTypes turns
 * an integer block type into a two-part name that JsonConverter later joins into a key. Each list
 * and dictionary is a static readonly field, which fixes only the reference, so their contents
 * stay editable and are shared by every caller in the process.
 */
using System.Collections.Generic;

namespace NIRS_brineLix_Framework.Services.Measurement.ThirdPartyMeasurementReader.Opus
{
    public static class OpusConstants
    {
        /// <summary>
        /// ThirdPartyStruct expands "4shh" into the groups "ssss" and "hh". That yields a
        /// 4-character string and two signed 16-bit values, three values in all, taking 4 + 2 + 2 =
        /// 8 bytes, which matches KeyFormatByteLength.
        /// </summary>
        public const string KeyByteFormat = "4shh";

        /// <summary>
        /// Grouped as "HH" and "II": two unsigned 16-bit values, then two unsigned 32-bit values,
        /// for four values and 2 + 2 + 4 + 4 = 12 bytes.
        /// </summary>
        public const string HeaderPositionFormat = "HHII";

        /// <summary>
        /// One 32-bit float per read, taking 4 bytes.
        /// </summary>
        public const string YBlockFormat = "f";

        /// <summary>
        /// Equals the byte total that ThirdPartyStruct computes for KeyByteFormat, so changing one
        /// without the other makes them disagree.
        /// </summary>
        public const int KeyFormatByteLength = 8;

        /// <summary>
        /// JsonConverter.SaveJsonToFile compares file names against this text, ignoring case. Only
        /// for this name does it append _1, _2 and so on instead of overwriting.
        /// </summary>
        public const string UnnamedInternalDevice = "Unnamed internal device";

        public const string UnnamedMeasurementFile = "UnnamedMeasurementFile";
        /// <summary>
        /// Serves as the first name part of blocks that have no Y_Values or Data_Parameters prefix.
        /// JsonConverter drops empty parts when joining names.
        /// </summary>
        private const string emptyString = "";

        public static readonly List<int> validSubTypeNumbersForSpectrum = new List<int> { 0x4000, 0x0 };

        /// <summary>
        /// Built from BlockNamesEnum.ToString(), so the names match the suffixes in BlockTypes
        /// exactly, with AB listed before TR.
        /// </summary>
        public static readonly List<string> PriorityBlockNamesForSpectrum = new List<string>
        {
            BlockNamesEnum.AB.ToString(),
            BlockNamesEnum.TR.ToString()
        };

        /// <summary>
        /// Also built from enum names, so the strings follow any renaming of KeyNamesEnum members.
        /// </summary>
        public static readonly List<string> InternalDeviceNameKeys = new List<string>
        {
            KeyNamesEnum.SRN.ToString(),
            KeyNamesEnum.INS.ToString()
        };

        /// <summary>
        /// Every entry maps a block type code to exactly two name parts, [prefix, suffix], where
        /// the prefix is empty, Y_Values or Data_Parameters. JsonConverter reads index 0 to find
        /// Y_Values blocks. Traced through it, 4111 yields key "AB", 4127 yields
        /// "Data_Parameters_AB" and 24 yields "Start". A duplicate key here would make the class
        /// fail to initialise.
        /// </summary>
        public static readonly Dictionary<int, List<string>> BlockTypes = new Dictionary<int, List<string>>
        {
            { 0, new List<string> { emptyString, BlockNamesEnum.SpecialBlock.ToString() } },
            { 24, new List<string> { emptyString, BlockNamesEnum.Start.ToString() } },
            { 32, new List<string> { emptyString, BlockNamesEnum.Instrument_Parameters.ToString() } },
            { 40, new List<string> { emptyString, BlockNamesEnum.Instrument_Parameters_Rf.ToString() } },
            { 48, new List<string> { emptyString, BlockNamesEnum.Acquisition_Parameters.ToString() } },
            { 56, new List<string> { emptyString, BlockNamesEnum.Acquisition_Parameters_Rf.ToString() } },
            { 64, new List<string> { emptyString, BlockNamesEnum.FT_Parameters.ToString() } },
            { 72, new List<string> { emptyString, BlockNamesEnum.FT_Parameters_Rf.ToString() } },
            { 96, new List<string> { emptyString, BlockNamesEnum.Optic_Parameters.ToString() } },
            { 104, new List<string> { emptyString, BlockNamesEnum.Optic_Parameters_Rf.ToString() } },
            { 160, new List<string> { emptyString, BlockNamesEnum.Sample_Parameters.ToString() } },
            { 176, new List<string> { emptyString, BlockNamesEnum.Lab_and_Process_Parameters.ToString() } },
            {
                1031, new List<string>
                {
                    BlockNamesEnum.Y_Values.ToString(),
                    BlockNamesEnum.ScSm.ToString()
                }
            },
            {
                1035, new List<string>
                {
                    BlockNamesEnum.Y_Values.ToString(),
                    BlockNamesEnum.ScRf.ToString()
                }
            },
            {
                1047, new List<string>
                {
                    BlockNamesEnum.Data_Parameters.ToString(),
                    BlockNamesEnum.ScSm.ToString()
                }
            },
            {
                1051, new List<string>
                {
                    BlockNamesEnum.Data_Parameters.ToString(),
                    BlockNamesEnum.ScRf.ToString()
                }
            },
            {
                2055, new List<string>
                {
                    BlockNamesEnum.Y_Values.ToString(),
                    BlockNamesEnum.IgSm.ToString()
                }
            },
            {
                2059, new List<string>
                {
                    BlockNamesEnum.Y_Values.ToString(),
                    BlockNamesEnum.IgRf.ToString()
                }
            },
            {
                2071, new List<string>
                {
                    BlockNamesEnum.Data_Parameters.ToString(),
                    BlockNamesEnum.IgSm.ToString()
                }
            },
            {
                2075, new List<string>
                {
                    BlockNamesEnum.Data_Parameters.ToString(),
                    BlockNamesEnum.IgRf.ToString()
                }
            },
            {
                3079, new List<string>
                {
                    BlockNamesEnum.Y_Values.ToString(),
                    BlockNamesEnum.PhSm.ToString()
                }
            },
            {
                3095, new List<string>
                {
                    BlockNamesEnum.Data_Parameters.ToString(),
                    BlockNamesEnum.PhSm.ToString()
                }
            },
            {
                4111, new List<string>
                {
                    BlockNamesEnum.Y_Values.ToString(),
                    BlockNamesEnum.AB.ToString()
                }
            },
            {
                4127, new List<string>
                {
                    BlockNamesEnum.Data_Parameters.ToString(),
                    BlockNamesEnum.AB.ToString()
                }
            },
            {
                5135, new List<string>
                {
                    BlockNamesEnum.Y_Values.ToString(),
                    BlockNamesEnum.TR.ToString()
                }
            },
            {
                5151, new List<string>
                {
                    BlockNamesEnum.Data_Parameters.ToString(),
                    BlockNamesEnum.TR.ToString()
                }
            },
            {
                6159, new List<string>
                {
                    BlockNamesEnum.Y_Values.ToString(),
                    BlockNamesEnum.KM.ToString()
                }
            },
            {
                6175, new List<string>
                {
                    BlockNamesEnum.Data_Parameters.ToString(),
                    BlockNamesEnum.KM.ToString()
                }
            },
            {
                10255, new List<string>
                {
                    BlockNamesEnum.Y_Values.ToString(),
                    BlockNamesEnum.RAM.ToString()
                }
            },
            {
                10271, new List<string>
                {
                    BlockNamesEnum.Data_Parameters.ToString(),
                    BlockNamesEnum.RAM.ToString()
                }
            },
            {
                12303, new List<string>
                {
                    BlockNamesEnum.Y_Values.ToString(),
                    BlockNamesEnum.ScSm_KM.ToString()
                }
            },
            {
                12319, new List<string>
                {
                    BlockNamesEnum.Data_Parameters.ToString(),
                    BlockNamesEnum.ScSm_KM.ToString()
                }
            },
            { 13312, new List<string> { emptyString, BlockNamesEnum.HeaderInfo.ToString() } },
            {
                22543, new List<string>
                {
                    BlockNamesEnum.Y_Values.ToString(),
                    BlockNamesEnum.Match.ToString()
                }
            },
            {
                22559, new List<string>
                {
                    BlockNamesEnum.Data_Parameters.ToString(),
                    BlockNamesEnum.Match.ToString()
                }
            },
            {
                55311, new List<string>
                {
                    BlockNamesEnum.Y_Values.ToString(),
                    BlockNamesEnum.Match_2nd_Chn.ToString()
                }
            },
            {
                55327, new List<string>
                {
                    BlockNamesEnum.Data_Parameters.ToString(),
                    BlockNamesEnum.Match_2nd_Chn.ToString()
                }
            },
            {
                524288, new List<string>
                {
                    emptyString,
                    BlockNamesEnum.MetaInfos.ToString()
                }
            }
        };

        /// <summary>
        /// Kept apart from BlockTypes: these two codes map to a single name rather than to a
        /// two-part list.
        /// </summary>
        public static readonly Dictionary<int, string> SpecialBlocks = new Dictionary<int, string>
        {
            { 16488, BlockNamesEnum.History.ToString() },
            { 8, BlockNamesEnum.Info.ToString() }
        };

        /// <summary>
        /// Must stay declared above SpectrumLabels. Static initializers run in text order, and
        /// SpectrumLabels reads XLabels["WN"] while it is built. In the reverse order XLabels would
        /// still be null and the class would fail to initialise.
        /// </summary>
        public static readonly Dictionary<string, string> XLabels = new Dictionary<string, string>
        {
            { "WN", "Wavenumber cm-1" }
        };

        /// <summary>
        /// Each list is [x-axis label, y-axis label] for a spectrum block name. The keys are AB, TR
        /// and Raman, and any other name throws KeyNotFoundException on indexer lookup.
        /// </summary>
        public static readonly Dictionary<string, List<string>> SpectrumLabels =
            new Dictionary<string, List<string>>
            {
                {
                    BlockNamesEnum.AB.ToString(),
                    new List<string>
                    {
                        XLabels["WN"],
                        "Absorbance Units"
                    }
                },
                {
                    BlockNamesEnum.TR.ToString(),
                    new List<string>
                    {
                        XLabels["WN"],
                        "Transmittance [%]"
                    }
                },
                {
                    BlockNamesEnum.Raman.ToString(),
                    new List<string>
                    {
                        XLabels["WN"],
                        "Raman Intensity"
                    }
                }
            };

        /// <summary>
        /// Maps a short type code to a ThirdPartyStruct format character: 0 gives "i" (4-byte
        /// signed int), 1 gives "d" (8-byte double), and 2 to 5 all give "s" (one byte per
        /// character). Other codes are absent, so an indexer lookup throws KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<short, string> DataTypes = new Dictionary<short, string>
        {
            { 0, "i" },
            { 1, "d" },
            { 2, "s" },
            { 3, "s" },
            { 4, "s" },
            { 5, "s" }
        };
        /// <summary>
        /// A regex character class matching the characters Windows forbids in file names. Used with
        /// Regex.Replace and the dash below, "a/b:c" becomes "a-b-c".
        /// </summary>
        public const string FilenameRegexFilter = @"[<>:""/\\|?*]";
        public const string FilenameRegexReplaceString = "-";
    }
}
