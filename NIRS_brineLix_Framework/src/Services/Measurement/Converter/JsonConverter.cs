/*
 * Turns parsed measurement blocks into a JSON object of string maps, and writes such JSON to
 * files. ConvertOpusMeasurementDataToJson flattens each block's value lists into space-separated
 * invariant-culture strings and names the block by joining its non-empty name parts with
 * underscores. SaveJsonToFile writes the text under a JSON folder in the current directory.
 */
using Newtonsoft.Json;
using NIRS_brineLix_Framework.Services.Measurement.ThirdPartyMeasurementReader.Opus;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace NIRS_brineLix_Framework.Services.Measurement.Converter
{
    public static class JsonConverter
    {
        private const string fileExtension = ".json";
        private const string yValueSeparator = " ";
        private const string blockNamePartsSeparator = "_";


        public static string ConvertOpusMeasurementDataToJson(Dictionary<List<string>, Dictionary<string, List<object>>> data)
        {
            // Structure: dict["block name"]["data block key"]["values"]
            var convertedData = new Dictionary<string, Dictionary<string, string>>();
            foreach (var dataInBlock in data)
            {
                var tmp = new Dictionary<string, string>();

                foreach (var dataBlockKeyAndList in dataInBlock.Value)
                {
                    // convert values of a data block key to a string
                    var convertedValues = string.Join(yValueSeparator, dataBlockKeyAndList.Value.ToList().ConvertAll(i => Convert.ToString(i, CultureInfo.InvariantCulture)));
                    tmp.Add(dataBlockKeyAndList.Key, JsonEscape(convertedValues));
                }
                // Adjust name of Y_Values block
                if (dataInBlock.Key[0].Equals(BlockNamesEnum.Y_Values.ToString(), StringComparison.InvariantCultureIgnoreCase))
                {
                    // This blanks index 0 in the caller's own key list, so Y values land under the
                    // bare suffix. For example, ["Y_Values","AB"] becomes "AB",
                    // ["Data_Parameters","AB"] stays "Data_Parameters_AB", and ["", "Start"]
                    // becomes "Start".
                    dataInBlock.Key[0] = string.Empty;
                }

                var keyName = string.Join(blockNamePartsSeparator, dataInBlock.Key.ToArray().Where(s => !string.IsNullOrEmpty(s)));
                
                // Avoid Overwriting existing blocks
                if (convertedData.ContainsKey(keyName))
                {
                    // A second block with the same name is stored as name(2). A third would meet
                    // the existing (2) key, and Dictionary.Add would throw ArgumentException.
                    convertedData.Add(keyName + "(2)", tmp);
                }
                else
                {
                    convertedData.Add(keyName, tmp);    
                }
            }
            return JsonConvert.SerializeObject(convertedData);
        }

        /// <summary>
        /// Raw newline, carriage return and tab characters become two-character backslash
        /// sequences. JsonConvert then escapes those backslashes again, so a reader of the JSON
        /// gets literal backslash-n text back.
        /// </summary>
        private static string JsonEscape(string text)
        {
            // Escape new lines, tabs and carriage returns, because they are not formatted well in notepad
            return text.Replace("\n", @"\n").Replace("\r", @"\r").Replace("\t", @"\t");
        }

        public static void SaveJsonToFile(string json, string fileName)
        {
            var suffix = 1;
            var convertedFilename = fileName+fileExtension;
            var logDir =
                Environment.CurrentDirectory +
                "\\JSON\\";
            var path = logDir + convertedFilename;

            if (!Directory.Exists(logDir)) Directory.CreateDirectory(logDir);

            /**
             * Make sure default device name does not override a file.
             */
            while (fileName.Equals(OpusConstants.UnnamedInternalDevice, StringComparison.OrdinalIgnoreCase) &&
                   File.Exists(path))
            {
                // Only the default device name gets a suffix. If "Unnamed internal device.json"
                // and "Unnamed internal device_1.json" exist, the file is written as "..._2.json".
                // Any other name overwrites an existing file.
                convertedFilename = fileName + blockNamePartsSeparator + suffix + fileExtension;
                path = logDir + convertedFilename;
                suffix++;
            }

            File.WriteAllText(path, json);
            
        }
    }
}
