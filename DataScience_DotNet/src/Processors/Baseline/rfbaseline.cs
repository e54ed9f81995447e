/*
 * Estimates a smooth baseline under each spectrum with robust locally weighted regression and
 * subtracts it. Transform fits on the channel index 1..ColumnCount, not on the frequency axis. It
 * derives a window size and a skipping distance, then calls Baseline_inner once per row.
 * Baseline_inner repeats LwReg fits while reweighting points by their residuals. The first rounds
 * are one-sided, so peaks lose weight while points under the curve keep full weight, and the later
 * rounds are symmetric. LwReg fits a local line at selected points and fills the points between
 * them by linear interpolation.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics;
using MathNet.Numerics.Statistics;
using DataScience_DotNet.Helper;

using DataScience_DotNet.Models;

namespace DataScience_DotNet.Processors.Baseline
{
    public class Rfbaseline : Transformer<RfbaselineConfig, Rfbaseline>
    {
        private double Span => _Config.Span;
        private int[] Maxit => _Config.Maxit;
        private double B => _Config.B;
        private double? NoXP => _Config.NoXP;
        private Vector<double> Weight => _Config.Weight;

        public Rfbaseline(): base() { }   

        public Rfbaseline(RfbaselineConfig config) : base(config) {}
        
        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            Vector<double> x;
            // The abscissa is channel positions 1..ColumnCount, so Span and the spacing below
            // count channels regardless of spectral units.
            x = MathNetExtensions.Arange(1.0, spectra.X.ColumnCount + 1, 1.0);
            int size = x.Count;
            double qub;

            double ow = 0.0;
            // With x = 1..n, ow becomes (n-1)/100 for more than 100 channels. Example: n = 1001
            // gives 10, so after a fitted point, later points up to 10 channels away are
            // interpolated rather than fitted. At 100 channels or fewer, ow is 0 and every point
            // is fitted.
            if(size > 100)
            {
                ow = (x.Maximum() - x.Minimum()) / 100.0;
            }

            Vector<double> w;
            if(Weight == null)
            {
                w = Vector<double>.Build.Dense(size, 1.0);
            }
            else
            {
                // A configured Weight is used as is, so it must have one entry per channel for the
                // pointwise products in Baseline_inner.
                w = Weight;
            }            


            if (!NoXP.HasValue)
            {
                // qub is the number of points in each local window. Example: Span = 0.2 and 1001
                // channels give floor(200.2) = 200. The floor of 2 keeps a line fit possible for
                // tiny spans. A set NoXP overrides this directly.
                qub = Math.Max(Math.Floor(Span * size), 2.0);
            }
            else
            {
                qub = NoXP.Value;
            }

            
            Matrix<double> BaselineCorrections = Matrix<double>.Build.Dense(spectra.X.RowCount, spectra.X.ColumnCount);



            foreach (var spec in spectra.X.EnumerateRowsIndexed())
            {
                var (rind, y) = spec;
                var bl = Baseline_inner(x, y, Maxit, B, qub, w, ow);
                BaselineCorrections.SetRow(rind, bl);
            }

            // The corrected spectrum is each row minus its fitted baseline. The frequency axis and
            // units are carried over unchanged.
            Matrix<double> NewData = spectra.X.Subtract(BaselineCorrections);

            return new AlignedSpectra(NewData, spectra.Freq, spectra.FreqUnit, spectra.SpecUnit);
        

            
        }

        /// <summary>
        /// Maxit[0] is the number of one-sided reweighting rounds and Maxit[1] the number of
        /// symmetric ones. Example: Maxit = {2,3} gives mshort = 3 and mit = 6, with rounds running
        /// 1..7. Rounds 1–2 set one-sided weights, rounds 3–5 symmetric weights, and rounds 6–7
        /// refit without changing weights. B scales the residual cutoff, and d is the interpolation
        /// spacing passed on to LwReg.
        /// </summary>
        protected static Vector<double> Baseline_inner(Vector<double> x, Vector<double> y, int[] Maxit, double B, double qub, Vector<double> w, double d)
        {
            int mshort = Maxit[0] + 1;
            int mit = Maxit[0] + Maxit[1] + 1;
            int n = x.Count();
            Vector<double> yb;
            Vector<double> yy;
            double sigma;

            yb = Vector<double>.Build.Dense(n, 0.0);
            Vector<double> ow = Vector<double>.Build.Dense(n, 1.0);
            for(int round = 1; round <= mit+1; round++)
            {
                // Prior weights times robustness weights. In round 1 the robustness weights are
                // all 1, so the first fit uses only the prior weights.
                Vector<double> wt = w.PointwiseMultiply(ow);
                yb = LwReg(x, y, n, qub, wt, d);

                if(round < mit)
                {
                    yy = (y - yb).PointwiseMultiply(w.PointwiseSqrt());
                    // The median absolute residual divided by 0.6745 is the usual robust estimate
                    // of a normal standard deviation. It is zero when at least half the weighted
                    // residuals are zero, which makes r undefined, hence the exception.
                    sigma = MathNet.Numerics.Statistics.Statistics.Median(yy.PointwiseAbs()) / .6745;
                    if(sigma == 0)
                    {
                        throw new DataException("could not compute scale of residuals for iteration = i");
                    }
                    // r is the residual in units of sigma*B. Any point with r > 1 gets zero weight
                    // below. Example: B = 4 and sigma = 2 drop every point more than 8 from the
                    // curve.
                    var r = (yy / (sigma * B)).PointwiseAbs();

                    if(round < mshort)
                    {
                        for(int k = 0; k < n; k++)
                        {
                            // In the one-sided rounds, points below the current baseline keep full
                            // weight 1. The curve is then pulled toward the lower envelope rather
                            // than through peaks.
                            if(yy[k] < 0.0)
                            {
                                ow[k] = 1.0;
                            }
                            else if(r[k] > 1.0)
                            {
                                ow[k] = 0.0;
                            }
                            else
                            {
                                // (1+r)(1-r) = 1-r², so this is the biweight (1-r²)²: 1 at r = 0,
                                // falling to 0 at r = 1.
                                ow[k] = Math.Pow((1.0 + r[k]) * (1.0 - r[k]), 2.0);
                            }
                        }
                    }
                    else
                    {
                        for(int k = 0; k < n;k++)
                        {
                            if(r[k] > 1.0)
                            {
                                ow[k] = 0.0;
                            }
                            else
                            {
                                ow[k] = Math.Pow((1.0 + r[k]) * (1.0 - r[k]), 2.0);
                            }
                        }
                    }
                }
            }

            return yb;
        }

        /// <summary>
        /// Locally weighted linear fit of y on x, with f points per window and robustness weights
        /// ow. Points closer than d to the last fitted point are filled by interpolation. x must be
        /// sorted ascending. With fewer than two points, the single y value is returned.
        /// </summary>
        protected static Vector<double> LwReg(Vector<double> x, Vector<double> y, int n, double f, Vector<double> ow, double d)
        {
            double a = 0.0, b, c, B, k, A, P, denominat;
            int ll;
            int j1;

            if (n < 2)
            {
                return Vector<double>.Build.DenseOfArray(new double[] { y[0] });
            }
            else
            {
                Vector<double> yb = Vector<double>.Build.Dense(n, 0.0);
                Vector<double> w = Vector<double>.Build.Dense(n, 0.0);

                //  xtot is the interval width of the x values
                int xtot = (int)x[n - 1] - (int)x[0];
                int nleft = 0;
                // The window starts as indices 0..f-1, so f points. It only ever slides right as
                // NW advances.
                int nright = (int)f - 1;
                int lasto = -1;
                int NW = 0;

                do
                {
                    // Shift the window right while the point just past its right edge is closer to
                    // x[NW] than its left edge point, so the window stays the f nearest points.
                    while (nright < (n - 1))
                    {
                        double r1 = x[NW] - x[nleft];
                        double r2 = x[nright + 1] - x[NW];
                        if (r1 <= r2)
                        {
                            break;
                        }
                        nleft++;
                        nright++;
                    }

                    // The bandwidth is the distance to the farther window edge. Within 0.1% of it
                    // a point counts as the centre (weight 1), and beyond 99.9% it gets no weight.
                    denominat = Math.Max(x[NW] - x[nleft], x[nright] - x[NW]);
                    double h9 = 0.999 * denominat;
                    double h1 = .001 * denominat;
                    a = 0.0;

                    //Estimate weights over the range
                    for (j1 = nleft; j1 < n; j1++)
                    {
                        w[j1] = 0.0;
                        double r = Math.Abs(x[j1] - x[NW]);
                        if (r <= h9)
                        {
                            if (r > h1)
                            {
                                // Tricube kernel (1-(r/h)³)³, which is 1 at the centre and 0 at
                                // the bandwidth. It is then multiplied by the robustness weight.
                                w[j1] = Math.Pow(1.0 - Math.Pow(r / denominat, 3.0), 3.0);
                            }
                            else
                            {
                                w[j1] = 1.0;
                            }
                            w[j1] = ow[j1] * w[j1];
                            a += w[j1];
                        }
                        else if (x[j1] > x[NW])
                        {
                            // Points are sorted, so the first point to the right beyond the
                            // bandwidth ends the scan. ll is then the last index that could carry
                            // weight. If no break happens, ll = n-1.
                            break;
                        }
                    }
                    ll = j1 - 1;

                    
                    // When every weight is zero, the fit falls back to the observed value at this
                    // point.
                    if (a <= 0.0)
                    {
                        yb[NW] = y[NW];
                    }
                    else
                    {
                        for (j1 = nleft; j1 <= ll; j1++)
                        {
                            w[j1] = w[j1] / a;
                        }

                        // If span > 0 then improve the estimate with a weighted linear fit
                        if (denominat > 0)
                        {
                            A = 0.0;
                            for (j1 = nleft; j1 <= ll; j1++)
                            {
                                A += w[j1] * x[j1];
                            }

                            // With normalised weights, A is the weighted mean x. Rescaling each
                            // weight by 1 + (x[NW]-A)(x-A)/P makes the weighted sum below equal
                            // the local straight-line fit at x[NW]. Example: x = 1..5 with weights
                            // 0.2 and NW at x = 1 gives A = 3, P = 2 and new weights
                            // [0.6,0.4,0.2,0,-0.2]. With y = x, these yield 1.
                            b = x[NW] - A;
                            P = 0.0;
                            for (j1 = nleft; j1 <= ll; j1++)
                            {

                                P += w[j1] * (x[j1] - A) * (x[j1] - A);
                            }


                            // If the weighted spread of x is tiny compared with the full x range,
                            // the line step is skipped and a weighted mean is used.
                            if (Math.Sqrt(P) > 0.001 * xtot)
                            {
                                b = b / P;
                                for (j1 = nleft; j1 <= ll; j1++)
                                {
                                    w[j1] = w[j1] * (1.0 + (b * (x[j1] - A)));
                                }
                            }
                        }
                        yb[NW] = 0.0;
                        for (j1 = nleft; j1 <= ll; j1++)
                        {
                            yb[NW] = yb[NW] + w[j1] * y[j1];
                        }
                    }

                    // Linearly interpolate between points when the interval between successive points exceeds d

                    if (lasto < NW - 1)
                    {
                        // Points skipped since the previous fit lie on the straight line between
                        // yb[lasto] and yb[NW]. On the first pass lasto is -1 and NW is 0, so this
                        // block does not run.
                        B = x[NW] - x[lasto];
                        for (j1 = lasto + 1; j1 < NW; j1++)
                        {
                            k = (x[j1]-x[lasto])/B;
                            yb[j1] = k * yb[NW] + (1.0 - k) * yb[lasto];
                        }
                    }

                    /* Now check if any more x values are within d of the one just fitted
                     * At the end of this process lasto is the largest x value for which
                     * a value has been estimated
                    */
                    lasto = NW;
                    // Scan forward past the points within d of the point just fitted. Points with
                    // exactly the same x copy its fitted value and advance lasto.
                    c = x[lasto] + d;

                    for (NW = lasto+1; NW < n; NW++)
                    {
                        if (x[NW]> c)
                        {
                            break;
                        }
                        else if (x[NW] == x[lasto])
                        {
                            yb[NW] = yb[lasto];
                            lasto = NW;
                        }
                    }
                    // The next fit is at the last point still within d, or at the next point if
                    // none was. Example: d = 10 on integer x with lasto at x = 1 stops the scan at
                    // x = 12, so the next fit is at x = 11. With d = 0 every point is fitted. When
                    // the scan reaches the end, NW - 1 = n - 1, so the last point is always
                    // fitted.
                    NW = Math.Max(lasto + 1, NW - 1);
                } while (lasto < (n - 1));

                return yb;
            }
        }   

    }


}
