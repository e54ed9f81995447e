/*
 * Names of the block types the Opus reader distinguishes: parameter blocks, several of them with
 * an _Rf variant, data blocks such as Y_Values, AB or TR, and history and info blocks. Each name
 * has an explicit number from 0 to 30, so existing numbers stay stable when new names are added.
 */
namespace NIRS_brineLix_Framework.Services.Measurement.ThirdPartyMeasurementReader.Opus
{
    public enum BlockNamesEnum
    {
        Acquisition_Parameters_Rf = 0,
        Acquisition_Parameters = 1,
        Optic_Parameters_Rf = 2,
        Optic_Parameters = 3,
        Sample_Parameters = 4,
        Instrument_Parameters = 5,
        Instrument_Parameters_Rf = 6,
        FT_Parameters = 7,
        FT_Parameters_Rf = 8,
        Lab_and_Process_Parameters = 9,
        SpecialBlock = 10,
        Start = 11,
        History = 12,
        Data_Parameters = 13,
        Y_Values = 14,
        IgSm = 15,
        IgRf = 16,
        PhSm = 17,
        ScSm_KM = 18,
        AB = 19,
        TR = 20,
        ScSm = 21,
        ScRf = 22,
        KM = 23,
        RAM = 24,
        Raman = 25,
        HeaderInfo = 26,
        Match = 27,
        Match_2nd_Chn = 28,
        MetaInfos = 29, // 8.1.27 to 7.6.21
        Info = 30 // 8.2.29
    }
}
