using NIRS_brineLix_Mobile.Plots.Colors;
using OxyPlot;
using OxyPlot.Axes;

namespace NIRS_brineLix_Mobile.Plots.Spectra
{
    /// <summary>
    /// Fixed left axis with panning and zooming off; its range is set by RescaleOrdinate.
    /// </summary>
    public class SpectrumOrdinate : LinearAxis
    {
        public static string Identifier { get; } = "Ordinate";

        public SpectrumOrdinate()
        {
            AxislineColor = CustomOxyColors.DarkGrey;
            AxislineStyle = LineStyle.Solid;
            FontSize = 8;
            IsPanEnabled = false;
            IsZoomEnabled = false;
            Key = Identifier;
            Position = AxisPosition.Left;
            TextColor = CustomOxyColors.DarkGrey;
            TitleFontSize = 11;
            TitleFontWeight = FontWeights.Bold;
            TickStyle = TickStyle.None;
        }
    }
}
