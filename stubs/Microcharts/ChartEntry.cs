// Stand-in for Microcharts.ChartEntry (package not served): one value of a chart with its labels and colour.
namespace Microcharts
{
    public class ChartEntry
    {
        public ChartEntry(float value) => Value = value;

        public float Value { get; }

        public string Label { get; set; }

        public string ValueLabel { get; set; }

        public SkiaSharp.SKColor Color { get; set; } = SkiaSharp.SKColors.Black;
    }
}
