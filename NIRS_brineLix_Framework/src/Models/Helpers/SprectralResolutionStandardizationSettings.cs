using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;
using MathNet.Numerics;
using MathNet.Numerics.LinearAlgebra;
using MessagePack;

namespace NIRS_brineLix_Framework.Models.Helpers
{
    /// <summary>
    /// Used to normalize a sprectrum to a desired target spectral resolution represented by a target full width at half of appearence of the signal.
    /// Source: 'Performing spectral resolution normalization among devices based on a mathematical approach designed for handhold, low-cost micro- '… (2017)
    /// </summary>
    public class SprectralResolutionStandardizationSettings
    {
        /// <summary>
        /// The coefficients
        /// </summary>
        public List<double> Coefficients { get; set; }

        /// <summary>
        /// The target full width at half of maximum apperance
        /// </summary>
        public double TargetFWHM { get; set; }

        /// <summary>
        /// Mutates the caller's y list in place by inserting RepeatBoundary copies at each end.
        /// Wavelengths and y must have the same count, at least two, or the boundary extension
        /// throws.
        /// </summary>
        public List<double> Standardize(List<double> wavelengths, List<double> y)
        {
            var sizeOfInput = wavelengths.Count;

            //repeat the border values at the end and beginning of the sprectrum.
            y = ExtendedBoundaryRepeatedly(y, RepeatBoundary);

            //convert to vectors
            var Y = Vector<double>.Build.DenseOfEnumerable(y);

            //extrapolate the border values linearly at the beginning and end of the wavelengths.
            wavelengths = ExtendedBoundaryLinearly(wavelengths, RepeatBoundary);


            //create a vector of wavelengths
            var wavelengthVector = Vector<double>.Build.DenseOfEnumerable(wavelengths);

            //the polynomial representing original spectral resolution
            MathNet.Numerics.Polynomial poly = new MathNet.Numerics.Polynomial(Coefficients);

            //Apply the polynomial on the wavelengths
            var FWHM = wavelengths.Select(x => poly.Evaluate(x));
            // Squared so the target width can be combined in quadrature: the added Gaussian width
            // is sqrt(target² - current²).
            var FWHMvector = Vector<double>.Build.DenseOfEnumerable(FWHM).PointwisePower(2); //square 

            //calculate the delta
            var delta = (TargetFWHM * TargetFWHM) - FWHMvector;

            //delta will be a negative value if the FWHM is higher than the target FWHM.
            //this means that there is no way we can extrapolate lower values with the following algorithm

            var arg = Vector<double>.Build.DenseOfVector(delta.PointwiseSqrt()).PointwiseMultiply(wavelengthVector);

            //get alpha from arg
            var alpha = arg / Math.Sqrt(8 * Math.Log(2));

            // Gaussian normalisation factor per point, 1/(sqrt(2π)·alpha), so the kernel
            // integrates to one.
            var vj = 1 / (Math.Sqrt(2 * Math.PI)) / alpha;


            //calculate dl
            var dlSpace = wavelengthVector.SubVector(1, wavelengthVector.Count - 1) - wavelengthVector.SubVector(0, wavelengthVector.Count - 1);
            // The leading zero keeps dl the same length as the extended wavelength vector, so the
            // first point gets no weight in the sum.
            var dl = InsertZeroAsFirstElement(dlSpace);

            //create empty vector
            double[] ys = new double[sizeOfInput];

            // Only the original points are written out; the padded points exist only so the kernel
            // near the ends has neighbours to sum over.
            for(int i = 0; i < sizeOfInput;i++)
            {
                 
                //Because we've inserted some wavelengths in the end
                //So we'll have to move the index a bit to the right in both wavelengthVector and y_vector
                int actualIndex = i + RepeatBoundary;

                //Check if we wish to equalize or not:

                if (delta[actualIndex] <= 0 || arg[actualIndex] <= 1.5 * dl[actualIndex])
                {
                    //No point in rescomputing
                    ys[i] = y[actualIndex];
                    // Skipped when the device is already at or wider than the target, or when the
                    // kernel would span less than about one and a half sample steps.
                    continue;
                }

                //Recompute the actual spectrum to 
                //the approximated spectrum represented by our target FWHM
                var x_l = (wavelengthVector - wavelengths[actualIndex]) / alpha[actualIndex];
                var exponent = -0.5 * x_l.PointwisePower(2);
                // A discrete convolution over the whole extended spectrum, with each sample
                // weighted by its spacing dl.
                var vector = vj[actualIndex] * Y.PointwiseMultiply(dl).PointwiseMultiply(exponent.PointwiseExp());
                ys[i] = vector.Sum();
            }

            return ys.ToList();
        }


        private Vector<double> InsertZeroAsFirstElement(Vector<double> inputVector)
        {
            var listRepresentation = inputVector.ToList();
            listRepresentation.Insert(0, 0.0);
            return Vector<double>.Build.DenseOfEnumerable(listRepresentation);
        }

        /// <summary>
        /// Extends the values 'repeat' times before the first and after the last value
        /// The values on the boundaries are therefore linearly extrapolated
        /// </summary>
        /// <param name="x">the values to repeat from</param>
        /// <param name="repeat">the amount of repeats</param>
        /// <returns></returns>
        public static List<double> ExtendedBoundaryLinearly(List<double> x, int repeat)
        {
            // For example, a count of 5 with repeat 10 gives an array of 25, with the original
            // values at indices 10 to 14.
            var xnew = new double[x.Count + 2 * repeat];
            var firstx = x[0];
            var firsty = x[1] - x[0];
            var lastx = x[x.Count - 1];
            var lasty = lastx - x[x.Count - 2];
            for (int i = 0; i < repeat; i++)
            {
                // The float cast rounds the extrapolated values to single precision, while the
                // copied middle values keep double precision.
                xnew[i] = (float)(firstx - (repeat - i) * firsty);
                xnew[x.Count + i + repeat] = (float)(lastx + (i + 1) * lasty);
            }
            x.CopyTo(xnew, repeat);
            return xnew.ToList();
        }

        /// <summary>
        /// Repeatedly copies the the last and first values 'repeat' times
        /// </summary>
        /// <param name="x">the values to repeat</param>
        /// <param name="repeat">the amount of repeats</param>
        /// <returns></returns>
        public static List<double> ExtendedBoundaryRepeatedly(List<double> x, int repeat)
        {
            // Changes and returns the same list instance; an empty list throws on First().
            x.InsertRange(0, Enumerable.Repeat(x.First(), repeat));
            x.AddRange(Enumerable.Repeat(x.Last(), repeat));
            return x;
        }

        /// <summary>
        /// The number of padded samples added at each end, and the offset that maps an output index
        /// back into the extended vectors.
        /// </summary>
        public int RepeatBoundary { get; set; } = 10;
    }
}
