using System.Globalization;
using Android.Widget;
using NIRS_brineLix_Mobile.Controls;
using NIRS_brineLix_Mobile.Host;
using NIRSbrineLix.Tests.Mobile;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace NIRSbrineLix.Tests.Droid
{
    /// <summary>NIRS_brineLix_Mobile.Droid's entry renderers as its [assembly: ExportRenderer] lines register them, created as the host does and typed into key by key.</summary>
    [Collection("Mobile")]
    public class RendererTests
    {
        public RendererTests()
        {
            _ = TestPlatform.App;
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }

        private static void Type(Entry entry, params string[] keys)
        {
            var native = Assert.IsType<EditText>(HostPlatform.CreateRenderer(entry).View);
            foreach (var key in keys)
                native.EditableText.Replace(native.EditableText.Length(), native.EditableText.Length(), new Java.Lang.String(key));
        }

        [Fact]
        public void NumericEntryDropsAKeyThatLeavesItsRangeOrDoublesALeadingZero()
        {
            var minutes = new NumericEntry { Minimum = 0, Maximum = 59 };
            var seconds = new NumericEntry { Minimum = 0, Maximum = 59 };

            Type(minutes, "7", "5");
            Type(seconds, "0", "0", "5");

            Assert.Equal("7", minutes.Text);
            Assert.Equal("05", seconds.Text);
        }

        [Fact]
        public void DataEntryDropsAKeyThatMakesItsTextInvalidForItsType()
        {
            var temperature = new DataEntry { DataInputType = DataInputType.Float, CultureInfo = CultureInfo.InvariantCulture };

            Type(temperature, "2", "a", "1", ".", "5", "c");

            Assert.Equal("21.5", temperature.Text);
        }
    }
}
