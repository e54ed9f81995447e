/*
 * Predicts regression targets with a random forest whose trees are stored as flat parallel node
 * arrays in the config, one block of nrnodes entries per tree. Predict lays X out so each sample's
 * features are contiguous. PredictReg_RandomForest then walks every tree in turn and sums their
 * per-sample outputs, while PredictRegTree descends one tree from its root to a terminal node for
 * each sample. The result is the mean over trees, returned as a one-column matrix, and 1-based
 * node and feature numbers in the arrays are made 0-based while walking.
 */
using MessagePack;
using Newtonsoft.Json;
using System;
using System.Linq;
using DataScience_DotNet.Processors.Interfaces;
using static DataScience_DotNet.Helper.Numerical;
using MathNet.Numerics.LinearAlgebra;

namespace DataScience_DotNet.Processors.Ensemble
{
    [MessagePackObject(true)]
    public class RandomForestRegressorConfig
        : ProcessorConfig
    {
        public int Ntree { get; set; }
        public int[] LeftDaughter { get; set; }
        public double[] Xbestsplit { get; set; }
        public int[] RightDaughter { get; set; }
        public int[] Nodestatus { get; set; }
        public int[] Bestvar { get; set; }
        public int[] Treesize { get; set; }
        public double[] Nodeclass { get; set; }

        /// <summary>
        /// Ntree goes through the double-based absolute tolerance, and the integer arrays must
        /// match exactly and in order. The split values and node outputs must agree within 1e-6.
        /// </summary>
        public bool Equals(RandomForestRegressorConfig other)
        {
            if (other == null)
            {
                return false;
            }

            else
            {
                return IsCloseAbsolute(Ntree, other.Ntree, 1e-7) &&
                    LeftDaughter.SequenceEqual(other.LeftDaughter) &&
                    Xbestsplit.AllClose(other.Xbestsplit, 1e-6) &&
                    RightDaughter.SequenceEqual(other.RightDaughter) &&
                    Nodestatus.SequenceEqual(other.Nodestatus) &&
                    Bestvar.SequenceEqual(other.Bestvar) &&
                    Treesize.SequenceEqual(other.Treesize) &&
                    Nodeclass.AllClose(other.Nodeclass, 1e-6);
            }
        }

        public override bool Equals(ProcessorConfig other)
        {
            if (other == null)
            {
                return false;
            }

            return other is RandomForestRegressorConfig typed &&
                Equals(typed);
        }
    }
    /// <summary>
    /// Bundles the per-sample outputs of one tree with the 1-based index of the terminal node each
    /// sample reached.
    /// </summary>
    public class RegTree
    {
        public double[] Ypred { get; }
        public int[] Node { get; }

        public RegTree(double[] ypred, int[] node)
        {
            Ypred = ypred;
            Node = node;
        }
    }

    public class RandomForestRegressor
        : Regressor<RandomForestRegressorConfig, RandomForestRegressor>
    {
        public RandomForestRegressor()
            : base()
        {
        }

        public RandomForestRegressor(RandomForestRegressorConfig config)
            : base(config)
        {
        }

        /// <summary>
        /// Nodestatus value that marks a leaf; the descent in PredictRegTree stops at the first
        /// node carrying it.
        /// </summary>
        public const int NODE_TERMINAL = -1;

        /// <summary>
        /// These pass-throughs expose the config arrays to Predict. IgnoreMember keeps them out of
        /// MessagePack serialization, so only the config carries the data.
        /// </summary>
        [MessagePack.IgnoreMember]
        public int Ntree { get { return _Config.Ntree; } }

        [MessagePack.IgnoreMember]
        public int[] LeftDaughter { get { return _Config.LeftDaughter; } }

        [MessagePack.IgnoreMember]
        public int[] RightDaughter { get { return _Config.RightDaughter; } }

        [MessagePack.IgnoreMember]
        public double[] Xbestsplit { get { return _Config.Xbestsplit; } }

        [MessagePack.IgnoreMember]
        public int[] Nodestatus { get { return _Config.Nodestatus; } }

        [MessagePack.IgnoreMember]
        public int[] Bestvar { get { return _Config.Bestvar; } }

        [MessagePack.IgnoreMember]
        public int[] Treesize { get { return _Config.Treesize; } }

        [MessagePack.IgnoreMember]
        public double[] Nodeclass { get { return _Config.Nodeclass; } }

        public override IPredictorResult Predict(Matrix<double> X)
        {

            var mdim = X.ColumnCount;
            var ntest = X.RowCount;
            // Transposing and then reading column-major yields X row by row, so feature m of
            // sample i sits at m + i * mdim. With 3 features, sample 1's third feature (m = 2) is
            // at index 5.
            var x = X.Transpose().ToColumnMajorArray();

            // The largest tree size is the stride between trees in the flat node arrays; an empty
            // Treesize makes Max throw.
            var nrnodes = Treesize.Max();
            // Every feature is flagged 1, which makes each split in PredictRegTree a numeric
            // threshold comparison.
            var cat = Enumerable.Repeat(1, X.ColumnCount).ToArray();
            var y_pred = Enumerable.Repeat(0.0, ntest).ToArray();
            var node = Enumerable.Repeat(0, ntest).ToArray();

            var pred = PredictReg_RandomForest(
                x,
                y_pred,
                ntest,
                mdim,
                Ntree,
                LeftDaughter,
                RightDaughter,
                Nodestatus,
                Xbestsplit,
                Nodeclass,
                nrnodes,
                Bestvar,
                Treesize,
                cat,
                node);

            var output = new RegressorResult();
            output.Predictions = Matrix<double>.Build.DenseOfColumnArrays(new[] { pred });
            return output;
        }

        private static double[] PredictReg_RandomForest(double[] x,
                                                        double[] y_pred,
                                                        int ntest,
                                                        int mdim,
                                                        int ntree,
                                                        int[] leftDaughter,
                                                        int[] rightDaughter,
                                                        int[] nodestatus,
                                                        double[] xbestsplit,
                                                        double[] nodeclass,
                                                        int nrnodes,
                                                        int[] bestvar,
                                                        int[] treesize,
                                                        int[] cat,
                                                        int[] node)
        {
            // A single buffer is reused by every tree: each PredictRegTree call overwrites it, and
            // it is added into y_pred before the next tree runs.
            double[] ypred = Enumerable.Repeat(0.0, ntest).ToArray();
            int k = 0;

            for (int i = 0; i < ntree; i++)
            {
                // Each node array is handed over starting at offset k, so tree i reads the block
                // at i * nrnodes. With Treesize {5, 7, 6} the stride is 7 and the third tree
                // starts at 14.
                var output = PredictRegTree(x,
                                 ntest,
                                 mdim,
                                 leftDaughter.SkipAndFill(k),
                                 rightDaughter.SkipAndFill(k),
                                 nodestatus.SkipAndFill(k),
                                 ypred,
                                 xbestsplit.SkipAndFill(k),
                                 nodeclass.SkipAndFill(k),
                                 bestvar.SkipAndFill(k),
                                 treesize[i],
                                 cat,
                                 node);

                for (int j = 0; j < ntest; j++)
                {
                    y_pred[j] += ypred[j];
                }

                k += nrnodes;
            }
            // Averages the summed outputs: three trees giving 2.0, 4.0 and 6.0 for a sample yield
            // 4.0. With Ntree of 0 no tree is added and every entry becomes 0.0 / 0, which is NaN.
            y_pred = y_pred.Select(d => d / ntree).ToArray();

            return y_pred;
        }

        private static RegTree PredictRegTree(
                              double[] x,
                              int n,
                              int mdim,
                              int[] lDaughter,
                              int[] rDaughter,
                              int[] nodestatus,
                              double[] ypred,
                              double[] xbestsplit,
                              double[] nodeclass,
                              int[] bestvar,
                              int treesize,
                              int[] cat,
                              int[] nodex)
        {
            for (int i = 0; i < n; i++)
            {
                // Each sample starts its walk at the root, index 0.
                var k = 0;

                while (nodestatus[k] != NODE_TERMINAL)
                {
                    // Bestvar holds 1-based feature numbers, so subtracting 1 gives the column
                    // offset m used in the flattened row.
                    var m = bestvar[k] - 1;
                    var xv2 = m + i * mdim;

                    if (cat[m] == 1)
                    {
                        // Values at or below the split go to the left daughter. Daughter indices
                        // are 1-based, so a left daughter of 2 moves the walk to index 1.
                        k = x[xv2] <= xbestsplit[k] ? lDaughter[k] - 1 : rDaughter[k] - 1;
                    }
                    else
                    {
                        k = (int)x[xv2] - 1 + k >= 1 ? lDaughter[k] - 1 : rDaughter[k] - 1;
                    }
                }
                // The leaf's value is the tree's output for sample i, and nodex gets the leaf
                // index back in 1-based form. Nodex is shared across trees, so after the forest
                // loop it holds the last tree's leaves.
                ypred[i] = nodeclass[k];
                nodex[i] = k + 1;
            }

            return new RegTree(ypred, nodex);
        }
    }
}
