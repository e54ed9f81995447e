/*
 * Precomputes, for one log-scale smoothness and one signal length, the factorization terms of the
 * unit-weight pentadiagonal Whittaker system, so IRLS can reuse them for every spectrum of that
 * length.
 */
using System;

namespace DataScience_DotNet.Processors.Baseline
{
    public class IRLSCoefficients
    {
        public double[] c { get; protected set; }
        public double[] d { get; protected set; }
        public double[] e { get; protected set; }

        public static IRLSCoefficients Create(double Lambda, int n)
        {
            // Lambda is a base-10 exponent: Lambda 0 gives Lam 1, so c[0] = 2, d[0] = -1, e[0] =
            // 0.5 and c[1] = 1 + 5 - 2 = 4.
            var Lam = Math.Pow(10, Lambda);
            var c = new double[n];
            var d = new double[n];
            var e = new double[n];
            var i = 0;
            var j = 0;

            c[0] = 1 + Lam;
            d[0] = -2 * Lam / c[0];
            e[0] = Lam / c[0];

            c[1] = 1 + 5 * Lam - c[0] * d[0] * d[0];
            d[1] = (-4 * Lam - c[0] * d[0] * e[0]) / c[1];
            e[1] = Lam / c[1];

            for (var k = 2; k < n - 2; k++)
            {
                i = k - 1;
                j = k - 2;
                c[k] = 1 + 6 * Lam - d[i] * d[i] * c[i] - e[j] * e[j] * c[j];
                d[k] = (-4 * Lam - c[i] * d[i] * e[i]) / c[k];
                e[k] = Lam / c[k];
            }

            i = n - 3;
            // Indexing with j = n - 4 requires n to be at least 4.
            j = n - 4;
            c[n - 2] = 1 + 5 * Lam - d[i] * d[i] * c[i] - e[j] * e[j] * c[j];
            d[n - 2] = (-2 * Lam - c[i] * d[i] * e[i]) / c[n - 2];

            i = n - 2;
            j = n - 3;
            c[n - 1] = 1 + Lam - d[i] * d[i] * c[i] - e[j] * e[j] * c[j];
            // Pivots and ratios are returned swapped because WhittakerSmoothArray divides by d and
            // multiplies by c; e[n-2], e[n-1] and the last ratio stay zero.
            return new IRLSCoefficients { c = d, d = c, e = e };
        }
    }
}
