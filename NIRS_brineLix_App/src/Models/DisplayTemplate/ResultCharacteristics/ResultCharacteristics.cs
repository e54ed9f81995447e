/*
 * Turns a raw result string into display text for one key of a given data type. A composite format
 * template is built from an optional value format and an optional unit. The setters adopt a new
 * format or unit only after formatting a sample value with it, so Format is either the default
 * "{0}" or a template that has formatted a value of type T without error. FormatValue parses with
 * the invariant culture and falls back to the raw text when parsing fails.
 */
using System;
using System.Globalization;
using NIRS_brineLix_App.Models.DisplayTemplate.DataTypes;

namespace NIRS_brineLix_App.Models.DisplayTemplate.ResultCharacteristics
{
    public class ResultCharacteristics<T> : IResultCharacteristics<T>, IResultCharacteristics
    {
        private readonly IDataType<T> _dataType;
        private string? _valueFormat;
        private string? _unit;

        public ResultCharacteristics(IDataType<T> dataType, string key, string displayName, string separator)
        {
            Preconditions.ThrowIfNull(dataType, nameof(dataType));
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(key, nameof(key));
            _dataType = dataType;
            DisplayName = !string.IsNullOrWhiteSpace(displayName) ? displayName : key;
            Format = CreateFormat(null, null);
            Separator = separator;
        }

        public DataTypeIdentifier DataTypeIdentifier => _dataType.Identifier;

        public string DisplayName { get; }

        public string Format { get; private set; }

        public string Separator { get; }

        public bool SetValueFormat(string valueFormat, T validationValue)
        {
            try
            {
                string format = CreateFormat(valueFormat, _unit);

                // The sample is formatted only to trigger a FormatException; the output is thrown
                // away, and no field changes on failure. Example: value format "{0:F2}" with unit
                // "mg/l" gives "{0:F2} mg/l".
                string.Format(format, validationValue);
                _valueFormat = valueFormat;
                Format = format;

                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        public bool SetUnit(string unit, T validationValue)
        {
            try
            {
                string format = CreateFormat(_valueFormat, unit);

                // A unit that contains braces, such as "{x}", yields the template "{0} {x}". That
                // template fails string.Format, so the unit is rejected and false is returned.
                string.Format(format, validationValue);
                _unit = unit;
                Format = format;

                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        private string CreateFormat(string? valueFormat, string? unit)
        {
            if (string.IsNullOrWhiteSpace(valueFormat))
            {
                if (string.IsNullOrWhiteSpace(unit))
                {
                    return "{0}";
                }

                return "{0} " + unit;
            }

            if (string.IsNullOrWhiteSpace(unit))
            {
                return valueFormat!;
            }

            return valueFormat + " " + unit;
        }

        public string FormatValue(string value)
        {
            if (!_dataType.TryParse(value, CultureInfo.InvariantCulture, out T parsedValue))
            {
                // When parsing fails, the raw text goes into the same template, so the unit is
                // still appended; a null value becomes an empty string.
                return string.Format(Format, value ?? "");
            }

            // Parsing uses the invariant culture, but this string.Format overload formats with the
            // current culture.
            return string.Format(Format, parsedValue);
        }
    }
}
