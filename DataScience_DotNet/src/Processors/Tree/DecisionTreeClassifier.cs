/*
 * Classifies each sample by walking a decision tree stored as a flat node list, with the root at
 * index 0. At each internal node the sample moves to the LeftChild index when its feature value is
 * at most the threshold, and to the RightChild index otherwise. It stops at a leaf, whose Values
 * vector becomes that sample's row of class scores. Setup normalizes node values once, unless the
 * config says they are already normalized.
 */
using System.Collections.Generic;
using System.Linq;
using DataScience_DotNet.Helper;
using DataScience_DotNet.Models;
using DataScience_DotNet.Processors.Abstract;
using DataScience_DotNet.Processors.Interfaces;
using MathNet.Numerics.Distributions;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;

namespace DataScience_DotNet.Processors.Tree
{
    public class DecisionTreeClassifier : Classifier<DecisionTreeClassifierConfig, DecisionTreeClassifier>
    {
        public DecisionTreeClassifier() : base() { }

        public DecisionTreeClassifier(DecisionTreeClassifierConfig config) : base(config) { }


        protected List<Node> Nodes => _Config.Nodes;

        protected Node Root => _Config.Nodes[0];

        protected override void Setup()
        {
            // Normalization changes the node objects held by the config in place.
            if (!Config.Normalized) Config.Nodes.ForEach(node => node.NormalizeValues());
        }

        public override IPredictorResult Predict(Matrix<double> X)
        {
            // Every leaf's Values vector must have the same length, since the rows are stacked
            // into one matrix.
            var pred = Matrix<double>.Build.DenseOfRows(X.EnumerateRows().Select(row => GetSampleValues(row)));

            var result = new MulticlassClassifierResult
            {
                Predictions = pred,
                Targets = this.Config.Classes,
            };

            return result;
        }

        protected Vector<double> GetSampleValues(Vector<double> x)
        {
            var node = Root;
            while (!node.IsLeaf())
            {
                // A value equal to the threshold goes left.
                if (x[node.Feature] <= node.Threshold)
                {
                    node = Nodes[node.LeftChild];
                }
                else
                {
                    node = Nodes[node.RightChild];
                }
            }
            return node.Values;
        }
    }
}
