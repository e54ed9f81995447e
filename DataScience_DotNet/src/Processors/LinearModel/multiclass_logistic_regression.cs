/*
 * Multiclass logistic regression with softmax output. For each class, every row's linear score is
 * exponentiated into that class's column, and each row is then divided by its sum so its class
 * probabilities add to 1. Predict first checks that Betas, Alphas and Class agree in size with
 * each other and with the input. The config compares coefficients with AllClose and class names by
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using MessagePack;
using MathNet.Numerics;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;
using DataScience_DotNet.Helper;
using DataScience_DotNet.Processors.Interfaces;

namespace DataScience_DotNet.Processors.LinearModel
{
    [MessagePackObject(true)]
    public class MulticlassLogisticRegressionConfig : ProcessorConfig
    {
        public Matrix<double> Betas {get; init; }
        public Vector<double> Alphas {get; set; }
        public string[] Class {get; set;}

        public bool Equals(MulticlassLogisticRegressionConfig other)
        {
            if (other == null) { return false; }

            return Betas.AllClose(other.Betas)
                && Alphas.AllClose(other.Alphas)
                && Class.SequenceEqual(other.Class)
                ;
        }

        public override bool Equals(ProcessorConfig other)
        {
            if (other == null)
            {
                return false;
            }

            return other is MulticlassLogisticRegressionConfig config && this.Equals(config);
        }
    }

    public class MulticlassLogisticRegression : MulticlassClassifier<MulticlassLogisticRegressionConfig, MulticlassLogisticRegression>
    {
        public MulticlassLogisticRegression() : base() {}
        public MulticlassLogisticRegression(MulticlassLogisticRegressionConfig config) : base(config) {}

        [IgnoreMember]
        public Matrix<double> Betas { get { return _Config.Betas; } }

        [IgnoreMember]
        public Vector<double> Alphas { get { return _Config.Alphas; } }

        [IgnoreMember]
        public string[] Class { get { return _Config.Class; } }

        public override IPredictorResult Predict(Matrix<double> X)
        {
            // Betas has one row per class and one column per feature, so its column count must
            // equal the input's.
            if (Betas.ColumnCount != X.ColumnCount)
            {
                throw new System.ArithmeticException("Mismatch between number of features and model coefficients beta");
            }
            // Both coefficient sets need one entry per class name, since column i of the result is
            // labelled Class[i].
            if (Betas.RowCount != Class.Length)
            {
                throw new System.ArithmeticException("Mismatch between number of classes and model coefficients beta");
            }
            if (Alphas.Count != Class.Length)
            {
                throw new System.ArithmeticException("Mismatch between number of classes and model coefficient alpha");
            }
            // One row per sample, one column per class.
            Matrix<double> P = Matrix<double>.Build.Dense(X.RowCount, Betas.RowCount);
            foreach (var (i, b) in Betas.EnumerateRowsIndexed()) {
                // Unnormalized score exp(X·b + Alphas[i]) for class i; a score large enough makes
                // Exp return infinity, and the division below then yields NaN for that row.
                var  p = X.Multiply(b).Add(Alphas.At(i)).PointwiseExp();
                P.SetColumn(i, p);
            }
            // Dividing each row by its sum turns the scores into probabilities: exponentials 1 and
            // 3 give 0.25 and 0.75.
            var sumProbs = P.RowSums();
            foreach (var (i, row) in P.EnumerateRowsIndexed()) {
                var r = row.Divide(sumProbs.At(i));
                P.SetRow(i, r);
            }

            return new MulticlassClassifierResult
            {
                Predictions = P,
                Targets = new List<string>(Class)
            };
        }
    }
}
