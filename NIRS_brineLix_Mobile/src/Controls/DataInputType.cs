/*
 * Pairs each kind of input with an on-screen keyboard and a culture-aware check of the entered
 * text; the private constructor lets only the nested types derive, so callers use the three shared
 * static instances.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Controls
{
    public abstract class DataInputType
    {
        DataInputType() { }

        public abstract Keyboard Keyboard { get; }
        public abstract bool Validate(string value, CultureInfo cultureInfo);

        public static readonly DataInputType Integer = new IntegerInputType();
        public static readonly DataInputType Float = new FloatInputType();
        public static readonly DataInputType String = new StringInputType();

        public class IntegerInputType : DataInputType
        {
            public override Keyboard Keyboard => Keyboard.Numeric;

            public override bool Validate(string value, CultureInfo cultureInfo)
            {
                // Allows a sign and surrounding whitespace; text beyond Int32 range fails, e.g.
                // "3000000000" returns false.
                return Int32.TryParse(value, NumberStyles.Integer, cultureInfo, out _);
            }
        }

        public class FloatInputType : DataInputType
        {
            public override Keyboard Keyboard => Keyboard.Numeric;

            public override bool Validate(string value, CultureInfo cultureInfo)
            {
                // The culture sets the decimal separator, so "1,5" passes under a comma-decimal
                // culture but fails under the invariant one.
                return Single.TryParse(value, NumberStyles.Float, cultureInfo, out _);
            }
        }

        public class StringInputType : DataInputType
        {
            public override Keyboard Keyboard => Keyboard.Default;

            public override bool Validate(string value, CultureInfo cultureInfo)
            {
                // Any text passes, including null or empty.
                return true;
            }
        }
    }
}
