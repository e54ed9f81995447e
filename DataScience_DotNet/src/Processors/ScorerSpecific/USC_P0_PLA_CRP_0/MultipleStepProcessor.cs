/*
 * Reduces a set of spectra to one row of peak-position features. Setup builds one Savitzky-Golay
 * filter per configured window, polynomial order and derivative. GetFeature needs that list: it
 * derives the spectra with each filter, takes row 0 of the shared L1Median output, and fits a
 * parabola near the matching CWLS position to locate its extremum. Transform puts these features
 * into a single-row spectrum indexed 0, 1, 2 and so on, optionally centered on their mean.
 */
namespace DataScience_DotNet.Processors.ScorerSpecific.USC_P0_PLA_CRP_0
{

    using DataScience_DotNet.Helper;
    using DataScience_DotNet.Models;
    using DataScience_DotNet.Processors.Derivatives;
    using DataScience_DotNet.Processors.Median;
    using MathNet.Numerics;
    using MathNet.Numerics.LinearAlgebra;
    using MathNet.Numerics.LinearRegression;
    using MathNet.Numerics.Statistics;
    using System.Collections.Generic;
    using System.Linq;

    public class MultipleStepProcessor : Transformer<MultipleStepProcessorConfig, MultipleStepProcessor>
    {
        protected List<SavitzkyGolay> sgProcessors;

        /// <summary>
        /// This field is static, so every instance shares this processor with eps 0.001.
        /// </summary>
        public static L1Median l1MedianProc = new L1Median(new L1MedianConfig
        {
            eps = 0.001
        });

        private Vector<double> Windows => _Config.Windows;
        private Vector<double> Polys => _Config.Polys;
        private Vector<double> Derivs => _Config.Derivs;
        private Vector<double> CWLS => _Config.CWLS;

        public MultipleStepProcessor() { }
        public MultipleStepProcessor(MultipleStepProcessorConfig config) : base(config) { }

        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            double[] features = GetFeature(spectra);
            // The new frequency axis is just the feature index, running from 0 to the count minus
            // 1.
            Vector<double> feature_wavenumber = Vector<double>.Build.Dense(features.Length, i => i);
            Matrix<double> feature_values = Matrix<double>.Build.Dense(1, features.Length);
            feature_values.SetRow(0, features);
            if (Config.Center)
            {
                feature_values.SetRow(0, feature_values.Row(0) - Statistics.Mean(feature_values.Row(0)));
            }
            return (AlignedSpectra)Transformed(spectra)
                .WithUpdatedFreq(feature_wavenumber)
                .WithUpdatedX(feature_values);
        }

        protected override void Setup()
        {
            // Windows, Polys and Derivs are read at the same index, so Polys and Derivs need at
            // least as many entries as Windows. Their values are truncated to int.
            int windowSize = Windows.Size();
            sgProcessors = new(windowSize);
            for (int i = 0; i < windowSize; i++)
            {
                var SG_config = new SavitzkyGolayConfig()
                {
                    WindowLength = (int)Windows[i],
                    PolyOrder = (int)Polys[i],
                    Deriv = (int)Derivs[i],
                    Delta = 1.0
                };
                sgProcessors.Add(new SavitzkyGolay(SG_config));
            }
        }

        /// <summary>
        /// Get feature as the position of the extremum of a quadratic fit in specified sav-golay-derivative ranges
        /// </summary>
        public double[] GetFeature(AlignedSpectra spectra)
        {
            int featureSize = Windows.Size();
            double[] result = new double[featureSize];
            for (int i = 0; i < featureSize; i++)
            {
                var spectraDerivative = sgProcessors[i].Transform(spectra);
                spectraDerivative = l1MedianProc.Transform(spectraDerivative);
                Vector<double> freqDerivative = spectraDerivative.Freq;
                Vector<double> specDerivative = spectraDerivative.X.Row(0);
                // Points whose frequency lies within 8 of CWLS[i] form the fitting window.
                var window_indices = (freqDerivative - CWLS[i]).PointwiseAbs().SelectIndices(d => d <= 8).ToArray();

                // A quadratic needs at least three points, so fewer points give the feature 0.
                if (window_indices.Length < 3)
                {
                    result[i] = 0.0;
                    continue;
                }

                var x_data = (freqDerivative.VectorSub(window_indices) - CWLS[i]).ToArray();
                var y_data = specDerivative.VectorSub(window_indices).ToArray();
                var poly_params = Fit.Polynomial(x_data, y_data, 2, DirectRegressionMethod.QR);
                // Fit.Polynomial returns the coefficients lowest order first, so the vertex lies
                // at -c1 / (2 c2) relative to CWLS[i]. For example, y = 1 + 2x - x^2 gives -0.5 *
                // 2 / -1 = 1.
                result[i] = -0.5 * poly_params[1] / poly_params[2];
            }
            return result;
        }
    }
}
