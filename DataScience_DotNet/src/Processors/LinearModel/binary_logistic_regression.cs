/*
 * Binary logistic regression: Predict scores each row as X·Betas + Alpha and maps the score
 * through the logistic function to the probability of the second class. It returns both class
 * probabilities with the class names as targets. The config compares coefficients with AllClose,
 * the scalars with absolute tolerance and class names in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MessagePack;
using MathNet.Numerics;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;
using DataScience_DotNet.Helper;
using DataScience_DotNet.Processors.Interfaces;

namespace DataScience_DotNet.Processors.LinearModel {
    [MessagePackObject(true)]
    public class BinaryLogisticRegressionConfig : ProcessorConfig
    {
        public Vector<double> Betas { get; init; }
        public double Alpha { get; set; }
        public string[] Class {get; set;}
        public double CutOff { get; set; }

        public bool Equals(BinaryLogisticRegressionConfig other)
        {
            if (other == null) { return false; }

            return Betas.AllClose(other.Betas)
                && Alpha.IsCloseAbsolute(other.Alpha) 
                && CutOff.IsCloseAbsolute(other.CutOff)
                && Class.SequenceEqual(other.Class)
                ;
        }

        public override bool Equals(ProcessorConfig other)
        {
            if (other == null)
            {
                return false;
            }

            return other is BinaryLogisticRegressionConfig config && this.Equals(config);
        }
    }

    public class BinaryLogisticRegression : BinaryClassifier<BinaryLogisticRegressionConfig, BinaryLogisticRegression>
    {
        public BinaryLogisticRegression() : base() {}
        public BinaryLogisticRegression(BinaryLogisticRegressionConfig config) : base(config) {}

        [IgnoreMember]
        public Vector<double> Betas { get { return _Config.Betas; } }

        [IgnoreMember]
        public double Alpha { get { return _Config.Alpha; } }

        [IgnoreMember]
        public string[] Class { get { return Config.Class; } }

        public override IPredictorResult Predict(Matrix<double> X)
        {
            // Betas needs one entry per column of X; the check throws before the product below
            // would fail.
            if (Betas.Count != X.ColumnCount)
            {
                throw new ArithmeticException("Mismatch between number of features and model coefficients");
            }
            Vector<double> s = X.Multiply(Betas).Add(Alpha);
            // DivideByThis(1) divides 1 by each element, so this computes 1/(1+exp(-s)): s = 0
            // gives 0.5, s = 2 gives about 0.88.
            var p1 = s.Multiply(-1.0).PointwiseExp().Add(1.0).DivideByThis(1);
            var p0 = 1.0 - p1;
            // Column 0 holds p0 and column 1 holds p1, matching Class[0] and Class[1] in the
            // targets.
            var P = Matrix<double>.Build.DenseOfColumns(new double[][] {p0.ToArray(), p1.ToArray()});
            return new MulticlassClassifierResult
            {
                Predictions = P,
                Targets = new List<string>(Class)
            };
        }
    }
}
