/*
 * Evaluates a stored two-class support vector model. The config holds the support vectors as
 * matrix columns, dual coefficients, a bias, optional per-vector target values, a kernel and
 * optional sigmoid parameters ProbA and ProbB. Setup folds the targets into the coefficients and
 * chooses once between raw decision scores and probabilities, so it must run before Predict. A
 * score is the kernel matrix (samples by support vectors) times the coefficients plus the bias. In
 * probability mode, each score goes through a clamped sigmoid into a 2x2 pairwise matrix, which
 * the WuLinWeng2 iteration turns into one probability per class.
 */
using DataScience_DotNet.Helper;
using DataScience_DotNet.Models;
using DataScience_DotNet.Processors.Abstract;
using DataScience_DotNet.Processors.Interfaces;
using MathNet.Numerics.Distributions;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;
using MessagePack;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataScience_DotNet.Processors.Svm
{
    [MessagePackObject(true)]
    public class SupportVectorClassifierConfig : ProcessorConfig
    {
        /// <summary>
        /// Even when true, probabilities are produced only if both ProbA and ProbB are set;
        /// otherwise Setup falls back to scores.
        /// </summary>
        public bool PredictProba { get; init; } = true;

        public IKernel<IProcessorConfig> Kernel { get; init; } = new Kernels.LinearKernel();

        public Vector<double> DualCoefficients { get; init; }

        /// <summary>
        /// Each column is one support vector: Validate matches the column count to the
        /// coefficients, and K reads it with Column(svi).
        /// </summary>
        public Matrix<double> SupportVectors { get; init; }

        public double Bias { get; init; }

        public List<int> SupportTargetValues { get; init; }

        public List<string> ClassNames { get; init; }

        public double? ProbA { get; init; }

        public double? ProbB { get; init; }

        public override void Validate()
        {
            if (DualCoefficients.Count != SupportVectors.ColumnCount)
            {
                throw new ArgumentException("Dimension of dual coefficients and number of support vectors are not matching.");
            }

            if (SupportTargetValues != null && SupportTargetValues.Count != SupportVectors.ColumnCount)
            {
                throw new ArgumentException("Number of support vectors andsupport target values are not matching.");
            }

            if (ClassNames.Count != 2)
            {
                throw new ArgumentException("Only binary classification supported.");
            }

            if (PredictProba)
            {
                // The pairing of ProbA and ProbB is enforced only when PredictProba is true.
                if ((ProbA.HasValue && !ProbB.HasValue) || (!ProbA.HasValue && ProbB.HasValue))
                {
                    throw new ArgumentException("ProbA and ProbB have to be both null or non-null");
                }
            }
        }

        private bool SupportTargetValuesEquals(SupportVectorClassifierConfig other) => SupportTargetValues == null ? other.SupportTargetValues == null : other.SupportTargetValues != null && SupportTargetValues.SequenceEqual(other.SupportTargetValues);

        private bool ClassNamesEquals(SupportVectorClassifierConfig other) => ClassNames.SequenceEqual(other.ClassNames);

        private bool ProbEquals(SupportVectorClassifierConfig other)
        {
            // When this ProbA is unset, the result depends only on whether the other config's
            // ProbB is unset. Otherwise both of the other's values must be present and each must
            // match within the tolerances 1e-7 and 1e-5.
            if (!ProbA.HasValue)
            {
                return !other.ProbB.HasValue;
            }
            else if (!other.ProbA.HasValue || !other.ProbB.HasValue)
            {
                return false;
            }
            else
            {
                return Helper.Numerical.IsClose(ProbA.Value, other.ProbA.Value, 1.0E-7, 1.0E-5) && Helper.Numerical.IsClose(ProbB.Value, other.ProbB.Value, 1.0E-7, 1.0E-5);
            }
        }

        public bool Equals(SupportVectorClassifierConfig other)
        {
            if (other == null)
            {
                return false;
            }

            // Kernels are compared only through the hash codes of their configs.
            return DualCoefficients.AllClose(other.DualCoefficients, 1e-6)
                && SupportVectors.AllClose(other.SupportVectors, 1e-6)
                && Numerical.IsCloseAbsolute(Bias, other.Bias, 1e-7)
                && SupportTargetValuesEquals(other)
                && ClassNamesEquals(other)
                && ProbEquals(other)
                && PredictProba == other.PredictProba
                && Kernel.Config.GetHashCode() == other.Kernel.Config.GetHashCode();
        }

        public override bool Equals(ProcessorConfig other)
        {
            if (other == null)
            {
                return false;
            }

            var o = other as SupportVectorClassifierConfig;

            return o == null ? false : Equals(o);
        }
    }

    public class SupportVectorClassifier : Classifier<SupportVectorClassifierConfig, SupportVectorClassifier>
    {
        public SupportVectorClassifier() : base() { }

        public SupportVectorClassifier(SupportVectorClassifierConfig config) : base(config) { }

        /// <summary>
        /// Sigmoid outputs are clamped to [1e-7, 1 - 1e-7], so no pairwise probability is ever
        /// exactly 0 or 1.
        /// </summary>
        protected const double MIN_PROB = 1.0E-07;

        /// <summary>
        /// Assigned in Setup and null before it.
        /// </summary>
        protected Func<Matrix<double>, IPredictorResult> _Predict;

        protected List<string> ClassNames => _Config.ClassNames;

        protected Vector<double> AlphaTimesY { get; private set; }

        protected Matrix<double> SupportVectors => _Config.SupportVectors;

        protected double Bias => _Config.Bias;

        protected override void Setup()
        {
            if (Config.SupportTargetValues != null)
            {
                // Each coefficient is multiplied by its target value; for example, 0.5 with target
                // -1 becomes -0.5. Zeros.Include makes the map visit zero coefficients too.
                AlphaTimesY = Config.DualCoefficients.MapIndexed((i, coeff) => Config.SupportTargetValues[i] * coeff, Zeros.Include);
            }
            else
            {
                AlphaTimesY = Config.DualCoefficients;
            }

            if (Config.PredictProba && Config.ProbA.HasValue && Config.ProbB.HasValue)
            {
                _Predict = PredictProba;
            }
            else
            {
                _Predict = PredictScores;
            }
        }

        public override IPredictorResult Predict(Matrix<double> X) => _Predict(X);

        public IPredictorResult PredictScores(Matrix<double> X)
        {
            var scores = _PredictScores(X);

            // With Threshold 0.0, the single column of raw decision values is split at zero.
            var result = new BinaryClassifierResult
            {
                Predictions = Matrix<double>.Build.DenseOfColumnVectors(scores),
                Targets = ClassNames,
                Threshold = 0.0
            };

            return result;
        }

        public IPredictorResult PredictProba(Matrix<double> X)
        {
            var scores = _PredictScores(X);
            var prob = Probabilities(scores);

            var result = new MulticlassClassifierResult
            {
                Predictions = prob,
                Targets = this.ClassNames
            };

            return result;
        }

        /// <summary>
        /// K(X) is n by m and AlphaTimesY has length m, so the product gives one score per sample;
        /// Bias is then added to every entry.
        /// </summary>
        protected Vector<double> _PredictScores(Matrix<double> X) => K(X).Multiply(AlphaTimesY).Add(Bias);

        protected double K(int svi, Vector<double> x) => Config.Kernel.K(SupportVectors.Column(svi), x);

        /// <summary>
        /// Fills one kernel-matrix column with the kernel between support vector svi and each row
        /// of X.
        /// </summary>
        protected Vector<double> K(int svi, Matrix<double> X)
        {
            var res = Vector<double>.Build.Dense(X.RowCount);
            for (var i = 0; i < X.RowCount; i++) res[i] = K(svi, X.Row(i));
            return res;
        }

        protected Matrix<double> K(Matrix<double> X)
        {
            var res = Matrix<double>.Build.Dense(X.RowCount, SupportVectors.ColumnCount);
            for (var i = 0; i < SupportVectors.ColumnCount; i++) res.SetColumn(i, K(i, X));
            return res;
        }

        /// <summary>
        /// Computes 1/(1+exp(A*f+B)). The two branches give the same value but keep exp from
        /// overflowing for large magnitudes; for example, val 0 gives 0.5 and val 2 gives about
        /// 0.119.
        /// </summary>
        protected static double SigmoidPredict(double value, double ProbA, double ProbB)
        {
            var val = value * ProbA + ProbB;

            if (val >= 0)
            {
                return Math.Exp(-val) / (1 + Math.Exp(-val));
            }
            else
            {
                return 1.0 / (1 + Math.Exp(val));
            }
        }

        protected double SigmoidPredict(double value) => SigmoidPredict(value, Config.ProbA.Value, Config.ProbB.Value);

        protected static double SigmoidProbability(double value, double minProb) => Math.Min(Math.Max(value, minProb), 1 - minProb);

        protected double SigmoidProbability(double value) => SigmoidProbability(value, MIN_PROB);

        protected Matrix<double> PairwiseProbabilities(double score)
        {
            // Only the off-diagonal entries are read later, so the diagonal ones from the identity
            // are never used. A clamped probability of 0.8 gives [[1, 0.8], [0.2, 1]].
            var pairwise = Matrix<double>.Build.DenseIdentity(2);
            pairwise[0, 1] = SigmoidProbability(SigmoidPredict(score));
            pairwise[1, 0] = 1.0 - pairwise[0, 1];

            return pairwise;
        }

        protected IEnumerable<Matrix<double>> PairwiseProbabilities(Vector<double> scores) => scores.Select(score => PairwiseProbabilities(score));

        /// <summary>
        /// k is the number of class names, which Validate fixes at 2.
        /// </summary>
        protected Vector<double> Probabilities(Matrix<double> pairwiseProb) => WuLinWeng2(this.ClassNames.Count, pairwiseProb);

        protected Matrix<double> Probabilities(Vector<double> scores)
        {
            var pairwiseProb = PairwiseProbabilities(scores);
            var prob = Probabilities(pairwiseProb);

            // One row per sample and one column per class.
            return Matrix<double>.Build.DenseOfRowVectors(prob);
        }

        protected IEnumerable<Vector<double>> Probabilities(IEnumerable<Matrix<double>> pairwiseProb) => pairwiseProb.Select(r => Probabilities(r));

        /// <summary>
        /// Starts from equal probabilities and runs at most max(100, k) sweeps. It stops once every
        /// |(Qp)_i - p'Qp| is below 0.005/k, which is 0.0025 for two classes. Each coordinate step
        /// shifts p_j and then divides p and Qp by 1 + diff, so p keeps summing to 1.
        /// </summary>
        protected static Vector<double> WuLinWeng2(int k, Matrix<double> r)
        {
            var eps = 0.005 / k;
            var maxIter = Math.Max(100, k);

            var (p, Q) = WuLinWeng2Init(k, r);
            for (int t = 0; t < maxIter; t++)
            {
                var Qp = Q.Multiply(p);
                var pQp = p.DotProduct(Qp);

                double max_error = 0D;
                for (int i = 0; i < k; i++)
                {
                    var error = Math.Abs(Qp[i] - pQp);
                    if (error > max_error)
                    {
                        max_error = error;
                    };
                }

                if (max_error < eps) break;

                for (int j = 0; j < k; j++)
                {
                    // Q[j,j] is a sum of squared clamped probabilities, so it is at least 1e-14
                    // here and never zero.
                    var diff = (-Qp[j] + pQp) / Q[j, j];
                    p[j] += diff;
                    // Updates p'Qp for the changed p_j and the rescaling instead of recomputing
                    // the full product.
                    pQp = (pQp + diff * (diff * Q[j, j] + 2 * Qp[j])) / (1 + diff) / (1 + diff);
                    for (int i = 0; i < k; i++)
                    {
                        Qp[i] = (Qp[i] + diff * Q[j, i]) / (1 + diff);
                        p[i] /= (1 + diff);
                    }
                }
            }

            return p;
        }

        /// <summary>
        /// Sets Q[j,j] to the sum of r[i,j]^2 over i != j and Q[i,j] to -r[j,i]*r[i,j]. With r[0,1]
        /// = 0.8, Q is [[0.04, -0.16], [-0.16, 0.64]], and the iteration settles at p = (0.8, 0.2).
        /// </summary>
        protected static (Vector<double>, Matrix<double>) WuLinWeng2Init(int k, Matrix<double> r)
        {
            var prob = Vector<double>.Build.Dense(k, 1.0 / k);
            var Q = Matrix<double>.Build.Dense(k, k);

            for (int j = 0; j < k; j++)
            {
                Q[j, j] = 0.0;
                for (int i = 0; i < j; i++)
                {
                    var value = r[i, j];
                    Q[j, j] += value * value;
                    Q[j, i] = Q[i, j] = -r[j, i] * value;
                }
                for (int i = j + 1; i < k; i++)
                {
                    Q[j, j] += r[i, j] * r[i, j];
                }
            }

            return (prob, Q);
        }
    }
}
