using MathNet.Numerics;
using MathNet.Numerics.LinearAlgebra;
using NIRS_brineLix_Framework.Exceptions;
using NIRS_brineLix_Framework.Models.Bundles;
using NIRS_brineLix_Framework.Models.Measurements;
using NIRS_brineLix_Framework.Models.Measurements.MeasurementDataTypes;
using NIRS_brineLix_Framework.Services.Measurement.ThirdPartyMeasurementReader.Opus;
using NIRS_brineLix_Framework.Services.RawMeasurementStorage;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace NIRS_brineLix_Framework.Services.Measurement
{
    /// <summary>
    /// This class implements the specific processing rules to receive data from an external source (the Bruker .NET FT-IR spectrometer) for further processing by the NIRS framework. 
    /// </summary>    

    public class MeasurementAdapter_Opus : MeasurementAdapterBase, IMeasurementAdapter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MeasurementAdapter_Opus"/> class.        
        /// </summary>
        /// <param name="measurementAdapterAuxiliaries">A MeasurementAdapterAuxiliaries instance.</param>
        /// <exception cref="ArgumentNullException">
        /// measurementAdapterAuxiliaries
        /// </exception>
        public MeasurementAdapter_Opus(IMeasurementAdapterAuxiliaries measurementAdapterAuxiliaries)
        {
            _schemaId = "Opus";
            _measurementAdapterAux = measurementAdapterAuxiliaries ?? throw new ArgumentNullException(nameof(measurementAdapterAuxiliaries));
        }

        private Dictionary<List<string>, Dictionary<string, List<object>>> _dataBlocks;
        private readonly IMeasurementAdapterAuxiliaries _measurementAdapterAux;
        private readonly string _containerName = "measurements";

        /// <inheritdoc />
        /// <summary>
        /// Converts incoming data received from any external source measurement data contract "MultiMeasurement" into the raw measurement bundle data contrat "RawMeasurement".
        /// This method is specifically tailored for Bruker's Opus MIR method where all the distinct blocks are saved within one measurement file.
        /// </summary>
        /// <param name="multiMeasurement"></param>
        /// <returns></returns>
        /// <exception cref="MeasurementAdapterException">A measurement adapter has encountered a problem. Contact the development team. ErrrorCode: FRA9005; MultiMeasurement is Null or does not contain any data.</exception>
        /// <exception cref="MeasurementAdapterException">A measurement adapter has encountered a problem. Contact the development team. ErrrorCode: FRA9007; Does not support MultiMeasurement with more then one item in the list (yet).</exception>
        /// <exception cref="MeasurementAdapterException">A measurement adapter has encountered a problem. Contact the development team. ErrrorCode: FRA9010; Could not generate the raw measurement.</exception>
        public Task<RawMeasurementBundle> GetRawMeasurementBundle(MultiMeasurement multiMeasurement)
        {
            // Safety checks
            if (multiMeasurement?.EncodedDataList == null)
                throw new MeasurementAdapterException("FRA9005_MultiMeasurementNull");
            if (multiMeasurement.EncodedDataList.Count != 1)
                throw new MeasurementAdapterException("FRA9007_OpusNotReadyforMultiMeasurement", multiMeasurement.EncodedDataList.Count);

            var rawMeasurement = new MeasurementDataOpus
            {
                ByteArray = _measurementAdapterAux.DecodeBase64String(multiMeasurement.EncodedDataList[0])
            };

            // This should never happen
            if (rawMeasurement == null)
                throw new MeasurementAdapterException("FRA9010_CouldNotGenerateRawMeasurement", multiMeasurement.Id);

            // write all content into an return an rawMeasurementBundle
            var rawMeasurementBundle = new RawMeasurementBundle()
            {
                CalibrationDataId = multiMeasurement.CalibrationDataId,
                DeviceId = multiMeasurement.DeviceId,
                DeviceConfigIdentity = multiMeasurement.DeviceConfigIdentity,
                SchemaId = _schemaId,
                RawMeasurementList = new List<IRawMeasurement> { rawMeasurement },
                EncodedDataList = multiMeasurement.EncodedDataList
            };

            return Task.FromResult(rawMeasurementBundle);
        }

        /// <inheritdoc />
        /// <summary>
        /// Itentifier for the storage services, where the temporary identfier base is replaced with the stored identifier (e.g., bacause the measurement is stored on a Azure cloud)
        /// </summary>
        /// <param name="rawMeasurementBundle"></param>
        /// <param name="rawMeasurementStorageService"></param>
        /// <returns></returns>
        public override async Task<string> Store(RawMeasurementBundle rawMeasurementBundle, IRawMeasurementStorageService rawMeasurementStorageService)
        {
            var byteArray =
            ((MeasurementDataOpus)rawMeasurementBundle.RawMeasurementList[0]).ByteArray;

            return await rawMeasurementStorageService.StoreByteArrayAsByteArrayOnBlob(byteArray, _containerName);
        }

        #region Compute Spectra and getFullMeasurementData
        /// <inheritdoc />
        /// 
        /// <summary>
        /// Convert the bytearray included in rawMeasurementBundle.RawMeasurementList[0] into a spectra object. 
        /// </summary>
        /// <param name="rawMeasurementBundle"></param>
        /// <returns>A (intermediate) spectrum object which can be used within the NIRS framework or ranged down depending on the use-case. </returns>
        /// 

        public Task<List<Spectrum>> ComputeSpectra(RawMeasurementBundle rawMeasurementBundle)
        {
            ExtractMeasurementFileContent(
       ((MeasurementDataOpus)rawMeasurementBundle.RawMeasurementList[0]).ByteArray);

            var spectrum = CreateSpectrum();
            spectrum.Device = rawMeasurementBundle.DeviceId;

            return Task.FromResult(new List<Spectrum> { spectrum });
        }

        public string GetFileName()
        {
            string filename = "UnnamedMeasurementFile";

            foreach (var dataBlock in _dataBlocks)
            {
                if (dataBlock.Key[1].Equals(BlockNamesEnum.Instrument_Parameters.ToString(),
                    StringComparison.InvariantCulture))
                {
                    if (dataBlock.Value.TryGetValue(KeyNamesEnum.INS.ToString(), out List<object> values))
                        filename = Convert.ToString(values.First());
                }
                else if (dataBlock.Key[1].Equals(BlockNamesEnum.History.ToString(),
                    StringComparison.InvariantCulture))
                {
                    if (dataBlock.Value.TryGetValue(BlockNamesEnum.History.ToString(), out List<object> values))
                    {
                        filename = values[2].ToString();
                        break;
                    }
                }
            }

            // Remove all characters not allowed in file names
            filename = Regex.Replace(filename, "[<>:\"/\\\\|?*]", "-");
            return filename;
        }

        public Dictionary<List<string>, Dictionary<string, List<object>>> GetFullMeasurementData(MultiMeasurement measurement)
        {
            try
            {
                _dataBlocks = new Dictionary<List<string>, Dictionary<string, List<object>>>();
                var byteArray = _measurementAdapterAux.DecodeBase64String(measurement.EncodedDataList[0]);
                ExtractMeasurementFileContent(byteArray);
                return _dataBlocks;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e.InnerException);
            }
        }

        private Spectrum AssignSpectrumFields(KeyValuePair<List<string>, Dictionary<string, List<object>>> yBlock)
        {
            var spectrum = new Spectrum();
            var dataBlockName = yBlock.Key[1];
            var spectrumValues = ConvertDynamicListToFloatList(yBlock.Value["Values"]);
            try
            {
                //Searching the matching Data Parameter block to the "y"-block.
                var dataParameterBlock = GetMatchingBlock(yBlock);
                if (dataParameterBlock.TryGetValue(KeyNamesEnum.NPT.ToString(), out var numberOfDataPoints) &&
                    (int)numberOfDataPoints[0] > spectrumValues.Count)
                    throw new ThirdPartyMeasurementException("FRA9014_MeasurementAdapterOpus_MatchingBlockNotFound");

                spectrum.Ylabel = OpusConstants.SpectrumLabels[dataBlockName][1];
                spectrum.Y.AddRange(spectrumValues);

                spectrum.Xlabel = OpusConstants.SpectrumLabels[dataBlockName][0];
                spectrum.X.AddRange(CreateXValueListFromDataParameterBlock(dataParameterBlock));
            }
            catch (NullReferenceException)
            {
                throw new ThirdPartyMeasurementException("FRA9014_MeasurementAdapterOpus_MatchingBlockNotFound");
            }

            return spectrum;
        }

        private List<float> ConvertDynamicListToFloatList(IEnumerable<object> dynamicList)
        {
            return dynamicList.Select(x => (float)x).ToList();
        }

        private string CreateSimpleValueFormat(string format, int amount)
        {
            return amount > 0 ? string.Concat(Enumerable.Repeat(format, amount)) : string.Empty;
        }

        private List<KeyValuePair<List<string>, Dictionary<string, List<object>>>> RemoveDuplicatesFromYBlocksList(List<KeyValuePair<List<string>, Dictionary<string, List<object>>>> yBlocks)
        {
            var uniqueKeys = new List<string>();
            yBlocks.Reverse();
            for (var j = yBlocks.Count - 1; j >= 0; j--)
            {
                var yBlock = yBlocks[j];
                var key = yBlock.Key[0] + yBlock.Key[1] + yBlock.Key[2];
                if (!uniqueKeys.Contains(key))
                    uniqueKeys.Add(key);
                else
                    yBlocks.RemoveAt(j);
            }
            return yBlocks;
        }

        private Spectrum CreateSpectrum()
        {
            var spectrum = new Spectrum();
            // Find the specific y block names and remove duplicates, create the spectrum with the correct subtype.
            foreach (var yBlockName in OpusConstants.PriorityBlockNamesForSpectrum)
            {
                var yBlocks = GetYBlocksByName(yBlockName);
                var yBlocksList = RemoveDuplicatesFromYBlocksList(yBlocks.ToList());

                if (yBlocksList.Any())
                {
                    //There shouldn't be duplicates with the same subtype, only search within the list of valid subtypes.
                    foreach (var yBlock in yBlocksList)
                    {
                        var subtype = Convert.ToInt32(yBlock.Key[2]);
                        if (OpusConstants.validSubTypeNumbersForSpectrum.Contains(subtype))
                        {
                            spectrum = AssignSpectrumFields(yBlock);
                            break;
                        }
                    }
                    if (!string.IsNullOrEmpty(spectrum.Ylabel))
                        break;
                }
            }

            if (string.IsNullOrEmpty(spectrum.Ylabel))
            {
                var priorityBlockNames = string.Join(", ", OpusConstants.PriorityBlockNamesForSpectrum);
                throw new ThirdPartyMeasurementException("FRA9016_MeasurementAdapterOpus_SpectrumBlockNotFound", priorityBlockNames);
            }

            return spectrum;
        }

        private List<float> CreateXValueListFromDataParameterBlock(IReadOnlyDictionary<string, List<object>> dataParameterBlock)
        {
            var xValues = new List<float>();
            var firstXValue = (double)dataParameterBlock[KeyNamesEnum.FXV.ToString()][0];
            var lastXValue = (double)dataParameterBlock[KeyNamesEnum.LXV.ToString()][0];
            var numberOfDataPoints = (int)dataParameterBlock[KeyNamesEnum.NPT.ToString()][0];
            var deltaX = (lastXValue - firstXValue) / (numberOfDataPoints - 1);
            var currentIndex = firstXValue;
            for (var j = 0; j < numberOfDataPoints; j++)
            {
                xValues.Add((float)currentIndex);
                currentIndex += deltaX;
            }
            return xValues;
        }
        #endregion

        #region Reading and Extracting Methods

        private void ExtractMeasurementFileContent(byte[] byteArray)
        {
            _dataBlocks = new Dictionary<List<string>, Dictionary<string, List<object>>>();
            foreach (var positionsOfDataBlock in ReadPositionsOfDataBlocks(byteArray))
            {
                var dataBlockType = (ushort)positionsOfDataBlock[0];
                var dataBlockSubType = (ushort)positionsOfDataBlock[1];
                var dataBlockLength = (uint)positionsOfDataBlock[2];
                var dataBlockPosition = (int)(uint)positionsOfDataBlock[3];

                if (OpusConstants.BlockTypes.TryGetValue(dataBlockType, out var blockNameParts))
                {
                    var values = new Dictionary<string, List<object>>();
                    var newBlockNameParts = new List<string>(blockNameParts);
                    if (newBlockNameParts[0].Equals(BlockNamesEnum.Y_Values.ToString(), StringComparison.InvariantCulture))
                    {
                        var availableValues = dataBlockPosition >= 0 && dataBlockPosition < byteArray.Length
                            ? (byteArray.Length - dataBlockPosition) / sizeof(float)
                            : 0;
                        var format = CreateSimpleValueFormat("f", (int)Math.Min(dataBlockLength, (uint)availableValues));
                        var dataset = ThirdPartyMeasurementReader.ThirdPartyStruct.UnpackFrom(format, byteArray, dataBlockPosition);
                        values.Add(KeyNamesEnum.Values.ToString(), dataset);
                    }
                    else if (newBlockNameParts[1].Equals(BlockNamesEnum.SpecialBlock.ToString(), StringComparison.OrdinalIgnoreCase) ||
                        newBlockNameParts[0].Equals(BlockNamesEnum.SpecialBlock.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        if (OpusConstants.SpecialBlocks.TryGetValue(dataBlockSubType, out var subTypeName))
                        {
                            if (subTypeName.Equals(BlockNamesEnum.History.ToString(), StringComparison.InvariantCulture))
                            {
                                var dataset = ReadHistoryBlock(byteArray, dataBlockPosition, (int)Math.Min(dataBlockLength * 4L, byteArray.Length));
                                values.Add(subTypeName, dataset);
                            }
                            newBlockNameParts[0] = newBlockNameParts[1];
                            newBlockNameParts[1] = subTypeName;
                        }
                    }
                    else
                        values = ReadKeyValueDataBlock(byteArray, dataBlockPosition);

                    _dataBlocks.Add(new List<string> { newBlockNameParts[0], newBlockNameParts[1], Convert.ToString(dataBlockSubType, CultureInfo.InvariantCulture) }, values);
                }
            }
            RemoveAndAdjustYValues();
        }

        private List<object> GetHeaderDetails(byte[] byteArray)
        {
            var singleDataBlockTotalBytes = ThirdPartyMeasurementReader.ThirdPartyStruct.GetTotalBytesFromFormatterString("HHII");
            var details = new List<object>();
            for (var i = 0; i + singleDataBlockTotalBytes <= byteArray.Length;)
            {
                details = ThirdPartyMeasurementReader.ThirdPartyStruct.UnpackFrom(
                "HHII", byteArray, i);
                var dataBlockType = (ushort)details[0];
                if (OpusConstants.BlockTypes.TryGetValue(dataBlockType, out var blockNameParts))
                    if (blockNameParts[1].Equals(BlockNamesEnum.HeaderInfo.ToString(), StringComparison.InvariantCulture))
                        return details;
                i += singleDataBlockTotalBytes;
            }
            if (details.Any())
                return details;
            throw new ThirdPartyMeasurementException("FRA9015_MeasurementAdapterOpus_HeaderNotFound", details.ElementAtOrDefault(0), details.ElementAtOrDefault(1));
        }

        private Dictionary<string, List<object>> GetMatchingBlock(KeyValuePair<List<string>, Dictionary<string, List<object>>> block)
        {
            var oppositeBlockName = block.Key[0].Equals(BlockNamesEnum.Y_Values.ToString(), StringComparison.InvariantCulture)
                ? BlockNamesEnum.Data_Parameters.ToString()
                : BlockNamesEnum.Y_Values.ToString();

            // Find the matching block for an y-block and vice versa.
            var matchingBlocks = new List<Dictionary<string, List<object>>>();
            foreach (var dataBlock in _dataBlocks)
            {
                if (dataBlock.Key[0].Equals(oppositeBlockName, StringComparison.InvariantCulture) &&
                    dataBlock.Key[1].Equals(block.Key[1], StringComparison.InvariantCulture) && //Match MirSpc / SatSpc / NirSpc or ScSpc
                    dataBlock.Key[2].Equals(block.Key[2], StringComparison.InvariantCulture))   //Match subtype
                {
                    matchingBlocks.Add(dataBlock.Value);
                }
            }

            // Find closest match, with the help of the number of data points.
            var matchingBlock = new Dictionary<string, List<object>>();
            if (matchingBlocks.Count > 1)
            {
                if (oppositeBlockName.Equals(BlockNamesEnum.Data_Parameters.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    matchingBlock = matchingBlocks.First();
                    var smallestDifference = 5000;
                    var numberOfDataPointsInyBlock = block.Value.First().Value.Count;
                    foreach (var curBlock in matchingBlocks)
                    {
                        if (curBlock.TryGetValue(KeyNamesEnum.NPT.ToString(), out var values))
                        {
                            var numberOfDataPointsInOtherBlock = (int)values.First();
                            var difference =
                                Math.Abs(numberOfDataPointsInyBlock - numberOfDataPointsInOtherBlock);
                            if (smallestDifference > difference)
                            {
                                smallestDifference = difference;
                                matchingBlock = curBlock;
                            }
                        }
                    }
                }
            }
            else if (matchingBlocks.Count == 1)
                matchingBlock = matchingBlocks.First();


            return matchingBlock;
        }

        private IEnumerable<KeyValuePair<List<string>, Dictionary<string, List<object>>>> GetYBlocksByName(string priorityBlockName)
        {
            // search for the specific yBlock by name, take all and not only one.
            return _dataBlocks
                .Select(x => x)
                .Where(x => x.Key[1].Equals(priorityBlockName, StringComparison.InvariantCulture)
                            && x.Key[0].Equals(BlockNamesEnum.Y_Values.ToString(), StringComparison.InvariantCulture));
        }

        /// <summary>
        /// Read the history data block with the data type of string.
        /// </summary>
        /// <param name="byteArray"></param>
        /// <param name="dataPosition"></param>
        /// <param name="dataByteLength"></param>
        /// <returns></returns>
        private List<object> ReadHistoryBlock(byte[] byteArray, int dataPosition, int dataByteLength)
        {
            var historyDetails = new List<object>();
            var emptyBytesinARow = 0;
            for (var j = Math.Max(dataPosition, 0); j < dataPosition + dataByteLength && j < byteArray.Length; j++)
            {
                //find strings with the help of tab separator bytes
                if (byteArray[j] == 9)
                {
                    if (emptyBytesinARow > 0)
                    {
                        //use the bytes before a separator to find the beginning and length of text.
                        var data = ThirdPartyMeasurementReader.ThirdPartyStruct.UnpackFrom(emptyBytesinARow + OpusConstants.DataTypes[2],
                            byteArray, j - emptyBytesinARow);
                        // Found a bug where a history entry would be repeated 40 times. Convert to string and trim to prevent that.
                        var detail = Convert.ToString(RemoveZeroBytes(data[0])).Trim();
                        if (!string.IsNullOrEmpty(detail))
                            historyDetails.Add(detail);
                    }
                    emptyBytesinARow = 0; // Always applicable
                }
                else emptyBytesinARow++;
            }
            return historyDetails;
        }

        private Dictionary<string, List<object>> ReadKeyValueDataBlock(byte[] byteArray, int position)
        {
            //x-block
            //data block is a combination of key(strings with length of four bytes) and values with 2xvariable bytes.
            var values = new Dictionary<string, List<object>>();
            var beginning = position;
            var startNextSearch = false;
            while (!startNextSearch)
            {
                var dataPart = ThirdPartyMeasurementReader.ThirdPartyStruct.UnpackFrom("4shh", byteArray, beginning);
                var dataType = (short)dataPart[1];
                var valueBytes = (short)dataPart[2] * 2;
                var format = OpusConstants.DataTypes[dataType];
                var key = (string)RemoveZeroBytes(dataPart[0]);
                var fullFormat = string.Empty;

                //addition of valueBytes for a string:  for example 70striInformation was transmit, 70 depicts the total byte length of the string "Information"
                if (format == OpusConstants.DataTypes[2])
                    fullFormat += valueBytes;

                fullFormat += format;
                beginning += OpusConstants.KeyFormatByteLength;
                if (!key.Contains(KeyNamesEnum.END.ToString()))
                {
                    var value = RemoveZeroBytes(
                        ThirdPartyMeasurementReader.ThirdPartyStruct.UnpackFrom(fullFormat, byteArray, beginning)[0]);
                    beginning += ThirdPartyMeasurementReader.ThirdPartyStruct.GetTotalBytesFromFormatterString(fullFormat);
                    values.Add(key, new List<object> { value });
                }
                else startNextSearch = true;
            }
            return values;
        }

        private List<List<object>> ReadPositionsOfDataBlocks(byte[] byteArray)
        {
            //get some information from the header and move to the beginning of the data block positions. 
            var positionsOfDataBlock = new List<List<object>>();
            var singleDataBlockTotalBytes = ThirdPartyMeasurementReader.ThirdPartyStruct.GetTotalBytesFromFormatterString("HHII");
            var details = GetHeaderDetails(byteArray);
            var totalAmountOfDataBlocks = (uint)details[2];
            var beginningOfDataBlockPositions = (int)(uint)details[3] + singleDataBlockTotalBytes;
            var endOfDataBlockPositions = beginningOfDataBlockPositions + totalAmountOfDataBlocks * 4u;
            for (var curDataPosition = beginningOfDataBlockPositions;
                curDataPosition >= 0 && curDataPosition < endOfDataBlockPositions && curDataPosition <= byteArray.Length - singleDataBlockTotalBytes;
                curDataPosition += singleDataBlockTotalBytes)
            {
                var dataBlockPosition = ThirdPartyMeasurementReader.ThirdPartyStruct.UnpackFrom("HHII", byteArray, curDataPosition);
                if ((ushort)dataBlockPosition[0] > 0 || ((ushort)dataBlockPosition[1] > 0 && (uint)dataBlockPosition[2] > 0 && (uint)dataBlockPosition[3] > 0))
                    positionsOfDataBlock.Add(dataBlockPosition);
            }
            return positionsOfDataBlock;
        }

        private void RemoveAndAdjustYValues()
        {
            foreach (var dataBlock in _dataBlocks)
            {
                // Identify correct Y-Values 
                if (dataBlock.Key[0].Equals(BlockNamesEnum.Y_Values.ToString(), StringComparison.InvariantCulture))
                {
                    var values = dataBlock.Value[KeyNamesEnum.Values.ToString()];
                    try
                    {
                        var matchingBlock = GetMatchingBlock(dataBlock);
                        matchingBlock.TryGetValue(KeyNamesEnum.CSF.ToString(), out var cSF);
                        matchingBlock.TryGetValue(KeyNamesEnum.NPT.ToString(), out var nPT);

                        if (nPT != null)
                        {
                            var totalDataPoints = (int)nPT.First();
                            // Shorten each individual Y Value list to the amount of the corresponding NPT Value 
                            if (totalDataPoints >= 0 && values.Count > totalDataPoints)
                            {
                                values.RemoveRange(totalDataPoints, values.Count - totalDataPoints);
                            }
                        }
                        if (cSF != null)
                        {
                            var cSValue = (float)(double)cSF.First();
                            // Scale each Y Value by the corresponding CSF 
                            for (var j = 0; j < values.Count; j++)
                                values[j] = (float)values[j] * cSValue;
                        }
                    }
                    catch (NullReferenceException)
                    {
                        // No matching data parameter block found, ignore and continue to the next datablock.
                    }
                }
            }
        }

        private object RemoveZeroBytes(object dynamicValue)
        {
            var type = dynamicValue.GetType().ToString();
            return type.Equals("System.String", StringComparison.InvariantCulture) ? Convert.ToString(dynamicValue, CultureInfo.InvariantCulture).Replace("\0", string.Empty) : dynamicValue;
        }
        #endregion
    }
}
