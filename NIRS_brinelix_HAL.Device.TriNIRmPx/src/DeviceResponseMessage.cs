/*
 * Turns one text line from the device into an echo token and parameter tokens, then reads the
 * first parameter or all of them as numbers. Tokens are split on single spaces, so two spaces in a
 * row give an empty token. Parse failures do not throw: they become 0 or NaN.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Globalization;

namespace NIRS_brinelix_HAL.Device.TriNIRmPx
{
    public class DeviceResponseMessage
    {
        #region Public

        public string Echo { get; private set; }

        #endregion

        #region Private
        /// <summary>
        /// Accepts sign, decimal point and exponent, such as "-1.5e3". Thousands separators are
        /// rejected, and the invariant culture fixes '.' as the decimal mark whatever the host
        /// locale.
        /// </summary>
        private static readonly NumberStyles s_style = NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent
            | NumberStyles.AllowLeadingSign;
        private static readonly CultureInfo s_culture = CultureInfo.InvariantCulture;

        #endregion

 
        private struct MessageDescription
        {
            public const string MeasurementNoFlags = "dft-noflags";
        }

        private string FirstParameter { get;  set; }

        public string[] Parameter { get; private set; }

        public int ParameterCount { get; private set; }

       
        public DeviceResponseMessage(string responseString)
        {
            string[] contentArray = responseString.Split(' ');

            Echo = contentArray[0];
            // Counts every token, the echo included, so "gsf 100" gives 2 here while Parameter
            // holds one entry.
            ParameterCount = contentArray.Length;

            // A reply with no parameters gets an empty first parameter and an empty array, so the
            // As… readers return 0, NaN, "" or an empty array instead of failing on null.
            if (contentArray.Length >= 2)
            {
                FirstParameter = contentArray[1];
                Parameter = contentArray.Skip(1).ToArray();
            }
            else
            {
                FirstParameter = "";
                Parameter = Array.Empty<string>();
            }
        }

        ///<inheritdoc cref="int.TryParse(string, out int)"/>
        public int AsInt()
        {
            // TryParse leaves 0 on failure, so an empty or non-numeric reply reads as 0, the same
            // as a real zero.
            _ = int.TryParse(FirstParameter, out int retVal);
            return retVal;
        }

        ///<inheritdoc cref="float.TryParse(string, NumberStyles, IFormatProvider, out float)"/>
        public float AsFloat()
        {
            if (float.TryParse(FirstParameter, s_style, s_culture, out float retVal))
            {
                return retVal;
            }
            return float.NaN;
        }

        ///<inheritdoc cref="string.ToString()"/>
        public string AsString()
        {
            return FirstParameter;
        }

        ///<inheritdoc cref="float.TryParse(string, NumberStyles, IFormatProvider, out float)"/>
        public float[] AsFloatArray()
        {
            // The 18 tokens are the echo, the "dft-noflags" tag and 16 values. Only that exact
            // shape drops the tag before parsing. Any other reply parses all parameters, and the
            // tag becomes NaN if present.
            if ((ParameterCount == 18) &&
                (FirstParameter == MessageDescription.MeasurementNoFlags))
            {
                return Array.ConvertAll<string, float>(Parameter.Skip(1).ToArray(), p => float.TryParse(p, s_style, s_culture, out float number) ? number : float.NaN); ;
            }

            return Array.ConvertAll<string, float>(Parameter, p => float.TryParse(p, s_style, s_culture, out float number) ? number : float.NaN);
        }

        ///<inheritdoc cref="float.TryParse(string, NumberStyles, IFormatProvider, out float)"/>
        public ReadOnlyCollection<float> AsReadOnlyCollection_float()
        {
            return new ReadOnlyCollection<float>(AsFloatArray());
        }
    }
}
