using OxyPlot;

namespace NIRS_brineLix_Mobile.Plots
{
    /// <summary>
    /// The plot model of a spectra view, without legend or frame.
    /// </summary>
    public class SpectrumPlotModel : PlotModel
    {
        public SpectrumPlotModel()
        {
            IsLegendVisible = false;
            PlotAreaBorderThickness = new OxyThickness(0);
        }
    }
}
