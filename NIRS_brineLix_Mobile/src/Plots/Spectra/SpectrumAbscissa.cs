/*
 * A non-interactive bottom linear axis for spectrum plots, with grey line and text, no ticks and a
 * centred bold title. Its Key is set to the shared Identifier, so series can reference it by that
 * key.
 */
using NIRS_brineLix_Mobile.Plots.Colors;
using OxyPlot;
using OxyPlot.Axes;

namespace NIRS_brineLix_Mobile.Plots.Spectra
{
    public class SpectrumAbscissa : LinearAxis
    {
        public static string Identifier { get; } = "Abscissa";

        public SpectrumAbscissa()
        {
            AxislineColor = CustomOxyColors.DarkGrey;
            AxislineStyle = LineStyle.Solid;
            AxisTitleDistance = 10;
            FontSize = 8;
            IsPanEnabled = false;
            IsZoomEnabled = false;
            Key = Identifier;
            Position = AxisPosition.Bottom;
            TextColor = CustomOxyColors.DarkGrey;
            TitleFontSize = 11;
            TitleFontWeight = FontWeights.Bold;
            TitlePosition = 0.5;
            TickStyle = TickStyle.None;
        }
    }
}
