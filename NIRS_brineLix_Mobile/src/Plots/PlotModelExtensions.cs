/*
 * Fluent extension methods on an OxyPlot PlotModel that manage the spectrum axes and line series.
 * Most return the same model so calls can be chained, and UpdatePlot ends a chain. Axes are found
 * by their type, SpectrumAbscissa or SpectrumOrdinate. A null model throws; a null argument or
 * missing axis makes a method return the model unchanged. Each created line takes one colour from
 * the provider. The dictionary overloads record which line belongs to which spectrum so
 * RemoveSpectra can delete it later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Models.Bundle;
using NIRS_brineLix_App.Models.Spectrum;
using NIRS_brineLix_Mobile.Models.Spectrum;
using NIRS_brineLix_Mobile.Plots.Colors;
using NIRS_brineLix_Mobile.Plots.Spectra;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;

namespace NIRS_brineLix_Mobile.Plots
{
    public static class PlotModelExtensions
    {
        /// <summary>
        /// Passing true makes OxyPlot reread series data rather than only re-rendering.
        /// </summary>
        public static void UpdatePlot(this PlotModel plotModel, bool updateData)
        {
            ThrowIfNull(plotModel);

            try
            {
                // Prevents exceptions during navigation, as the plot can be updated,
                // while the it is getting disposed.
                plotModel.InvalidatePlot(updateData);
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private static void ThrowIfNull(PlotModel plotModel)
        {
            if (plotModel is null)
                throw new ArgumentNullException(nameof(plotModel));
        }

        public static PlotModel AddDefaultAbscissa(this PlotModel plotModel)
        {
            ThrowIfNull(plotModel);

            plotModel.Axes.Add(new SpectrumAbscissa());
            return plotModel;
        }

        /// <summary>
        /// Returns null when no SpectrumAbscissa was added. Callers treat that as nothing to
        /// change.
        /// </summary>
        public static Axis GetAbscissa(this PlotModel plotModel)
        {
            ThrowIfNull(plotModel);

            return plotModel.Axes
                .FirstOrDefault(axis => axis is SpectrumAbscissa);
        }

        public static PlotModel ChangeAbscissa(this PlotModel plotModel, AbscissaInfo abscissaInfo)
        {
            ThrowIfNull(plotModel);

            if (abscissaInfo is null)
                return plotModel;

            Axis abscissa = plotModel.GetAbscissa();
            if (abscissa is null)
                return plotModel;

            ChangeAbscissa(abscissa, abscissaInfo);
            return plotModel;
        }

        /// <summary>
        /// When Ascending is false, start and end positions are swapped, which draws the axis
        /// reversed, with values increasing from right to left.
        /// </summary>
        private static void ChangeAbscissa(Axis abscissa, AbscissaInfo abscissaInfo)
        {
            abscissa.Title = abscissaInfo.Titel;
            abscissa.Unit = abscissaInfo.Unit;
            abscissa.StartPosition = abscissaInfo.Ascending ? 0 : 1;
            abscissa.EndPosition = abscissaInfo.Ascending ? 1 : 0;
        }

        public static PlotModel AddDefaultOrdinate(this PlotModel plotModel)
        {
            ThrowIfNull(plotModel);

            plotModel.Axes.Add(new SpectrumOrdinate());
            return plotModel;
        }

        public static Axis GetOrdinate(this PlotModel plotModel)
        {
            ThrowIfNull(plotModel);

            return plotModel.Axes
                .FirstOrDefault(axis => axis is SpectrumOrdinate);
        }

        public static PlotModel RenameOrdinate(this PlotModel plotModel, NirsBundle bundle) =>
            plotModel.RenameOrdinate(new[] { bundle });

        public static PlotModel RenameOrdinate(this PlotModel plotModel, IEnumerable<NirsBundle> bundles)
        {
            ThrowIfNull(plotModel);

            if (bundles is null)
                return plotModel;

            Axis ordinate = plotModel.GetOrdinate();
            if (ordinate is null)
                return plotModel;

            // The title comes from the Ylabel of the first spectrum of the first bundle only. An
            // empty sequence, or a first bundle with no spectra list, gives a null title even if
            // later bundles have spectra.
            ordinate.Title = bundles.FirstOrDefault()?.NirsSpectraList?.FirstOrDefault()?.Ylabel;
            return plotModel;
        }

        /// <summary>
        /// A null bundle becomes a null sequence, so the other overload returns early.
        /// </summary>
        public static PlotModel RescaleOrdinate(this PlotModel plotModel, NirsBundle bundle, int stepCount = 5, double minStepSize = 0.01) =>
            plotModel.RescaleOrdinate(bundle is null ? null : new[] { bundle }, stepCount, minStepSize);

        public static PlotModel RescaleOrdinate(this PlotModel plotModel, IEnumerable<NirsBundle> bundles, int stepCount = 5, double minStepSize = 0.01)
        {
            ThrowIfNull(plotModel);

            // Too low of a step count/size would lead to issues with the spectra rendering.
            if (stepCount < 1)
                throw new ArgumentException("Value of stepCount must be larger than 1", nameof(stepCount));
            if (minStepSize <= 0)
                throw new ArgumentException("Value of minStepSize must be larger than 0", nameof(minStepSize));

            if (bundles is null)
                return plotModel;

            Axis ordinate = plotModel.GetOrdinate();
            if (ordinate is null)
                return plotModel;

            // This is a lazy query, so Any, Min and Max each enumerate the spectra again.
            IEnumerable<float> yValues = bundles
                .Where(bundle => !(bundle.NirsSpectraList is null))
                .SelectMany(bundle => bundle.NirsSpectraList
                .SelectMany(spectrum => spectrum.Y));
            if (!yValues.Any())
                return plotModel;

            RescaleOrdinate(stepCount, minStepSize, ordinate, yValues);
            return plotModel;
        }

        private static void RescaleOrdinate(int stepCount, double minStepSize, Axis ordinate, IEnumerable<float> yValues)
        {
            // The order matters. CalculateMajorStep reads the Minimum and Maximum just assigned.
            ordinate.Minimum = CalculateMinimum(ordinate, yValues);
            ordinate.Maximum = CalculateMaximum(ordinate, yValues);
            ordinate.MajorStep = CalculateMajorStep(ordinate, stepCount, minStepSize);
        }

        /// <param name="axis">Just used for its <see cref="Axis.Minimum"/> property.</param>
        private static double CalculateMinimum(Axis axis, IEnumerable<float> yValues)
        {
            // Example: a lowest y of 0.237 rounds to 0.24 and becomes 0.23. The smaller of that
            // and the current axis minimum wins, so the range only widens, and a negative result
            // is clamped to 0.
            double minimum = Math.Round(yValues.Min(), 2) - 0.01;
            double roundedMinimum = Math.Min(axis.Minimum, minimum);
            roundedMinimum = roundedMinimum < 0 ? 0 : roundedMinimum;

            return roundedMinimum;
        }

        /// <param name="axis">Just used for its <see cref="Axis.Maximum"/> property.</param>
        private static double CalculateMaximum(Axis axis, IEnumerable<float> yValues)
        {
            // Example: a highest y of 1.234 rounds to 1.23 and becomes 1.24. The axis maximum
            // never shrinks below its current value.
            double maximum = Math.Round(yValues.Max(), 2) + 0.01;
            return Math.Max(axis.Maximum, maximum);
        }

        private static double CalculateMajorStep(Axis axis, int stepCount, double minStepSize)
        {
            // Example: a range of 0.23 to 1.24 with 5 steps gives 1.01 / 5 = 0.202, which rounds
            // to 0.2. A range that rounds to a zero step falls back to minStepSize.
            double majorStep = Math.Round((axis.Maximum - axis.Minimum) / stepCount, 2);
            majorStep = majorStep > 0 ? majorStep : minStepSize;

            return majorStep;
        }

        /// <summary>
        /// This overload keeps no dictionary, so lines added here cannot later be removed through
        /// RemoveSpectra. If any argument is null, existing series are left uncleared.
        /// </summary>
        public static PlotModel ResetSpectra(
            this PlotModel plotModel,
            NirsBundle bundle,
            AbscissaInfo abscissaInfo,
            OxyColorProvider colorProvider)
        {
            ThrowIfNull(plotModel);

            if (bundle is null || abscissaInfo is null || colorProvider is null)
                return plotModel;

            plotModel.Series.Clear();

            bundle.NirsSpectraList?.ForEach(processedSpectrum =>
                CreateAndAddSpectrumLine(plotModel, processedSpectrum, abscissaInfo, colorProvider));

            return plotModel;
        }

        /// <summary>
        /// Series are cleared but the dictionary is not. A spectrum already present as a key, or
        /// listed twice, makes Dictionary.Add throw.
        /// </summary>
        public static PlotModel ResetSpectra(
            this PlotModel plotModel,
            IEnumerable<NirsBundle> bundles,
            AbscissaInfo abscissaInfo,
            OxyColorProvider colorProvider,
            Dictionary<ProcessedSpectrum, SpectrumLine> spectrumToLineDict)
        {
            ThrowIfNull(plotModel);

            if (bundles is null || abscissaInfo is null || colorProvider is null || spectrumToLineDict is null)
                return plotModel;

            plotModel.Series.Clear();

            bundles
                .Where(bundle => !(bundle.NirsSpectraList is null))
                .SelectMany(bundle => bundle.NirsSpectraList)
                .ForEach(processedSpectrum =>
                    CreateAndAddSpectrumLine(plotModel, processedSpectrum, abscissaInfo, colorProvider, spectrumToLineDict));

            return plotModel;
        }

        /// <summary>
        /// Appends lines without clearing existing series. The same duplicate-key rule as
        /// ResetSpectra applies.
        /// </summary>
        public static PlotModel AddSpectra(
            this PlotModel plotModel,
            IEnumerable<NirsBundle> bundles,
            AbscissaInfo abscissaInfo,
            OxyColorProvider colorProvider,
            Dictionary<ProcessedSpectrum, SpectrumLine> spectrumToLineDict)
        {
            ThrowIfNull(plotModel);

            if (bundles is null || abscissaInfo is null || colorProvider is null || spectrumToLineDict is null)
                return plotModel;

            bundles
                .Where(bundle => !(bundle.NirsSpectraList is null))
                .SelectMany(bundle => bundle.NirsSpectraList)
                .ForEach(processedSpectrum =>
                    CreateAndAddSpectrumLine(plotModel, processedSpectrum, abscissaInfo, colorProvider, spectrumToLineDict));

            return plotModel;
        }

        private static void CreateAndAddSpectrumLine(
            PlotModel plotModel,
            ProcessedSpectrum processedSpectrum,
            AbscissaInfo abscissaInfo,
            OxyColorProvider colorProvider,
            Dictionary<ProcessedSpectrum, SpectrumLine> spectrumToLineDict)
        {
            SpectrumLine line = CreateAndAddSpectrumLine(plotModel, processedSpectrum, abscissaInfo, colorProvider);
            spectrumToLineDict.Add(processedSpectrum, line);
        }

        private static SpectrumLine CreateAndAddSpectrumLine(
            PlotModel plotModel,
            ProcessedSpectrum processedSpectrum,
            AbscissaInfo abscissaInfo,
            OxyColorProvider colorProvider)
        {
            // Each line consumes one Next value, so colours follow the enumeration order of
            // bundles and then spectra.
            var line = new SpectrumLine(processedSpectrum, abscissaInfo) { Color = colorProvider.Next };
            plotModel.Series.Add(line);

            return line;
        }

        public static PlotModel RemoveSpectra(
            this PlotModel plotModel,
            IEnumerable<NirsBundle> bundles,
            Dictionary<ProcessedSpectrum, SpectrumLine> spectrumToLineDict)
        {
            ThrowIfNull(plotModel);

            if (bundles is null || spectrumToLineDict is null)
                return plotModel;

            bundles
                .Where(bundle => !(bundle.NirsSpectraList is null))
                .SelectMany(bundle => bundle.NirsSpectraList)
                .ForEach(processedSpectrum =>
                    RemoveSpectrumLine(plotModel, processedSpectrum, spectrumToLineDict));

            return plotModel;
        }

        /// <summary>
        /// The series is removed first and then the dictionary entry. A spectrum with no entry is
        /// ignored.
        /// </summary>
        private static void RemoveSpectrumLine(
            PlotModel plotModel,
            ProcessedSpectrum processedSpectrum,
            Dictionary<ProcessedSpectrum, SpectrumLine> spectrumToLineDict)
        {
            if (spectrumToLineDict.TryGetValue(processedSpectrum, out SpectrumLine line))
            {
                plotModel.Series.Remove(line);
                spectrumToLineDict.Remove(processedSpectrum);
            }
        }

        public static PlotModel UpdateColors(this PlotModel plotModel, OxyColorProvider colorProvider)
        {
            ThrowIfNull(plotModel);

            if (colorProvider is null)
                return plotModel;

            plotModel.Series.ForEach(series => ResetLineColor(series, colorProvider));

            return plotModel;
        }

        /// <summary>
        /// Only LineSeries instances are recoloured. Other series keep their colour and do not
        /// consume a colour from the provider.
        /// </summary>
        private static void ResetLineColor(Series series, OxyColorProvider colorProvider)
        {
            if (series is LineSeries line)
                line.Color = colorProvider.Next;
        }
    }
}
