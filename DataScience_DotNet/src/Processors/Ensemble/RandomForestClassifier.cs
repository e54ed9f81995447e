/*
 * Classifies rows with a random forest whose trees are stored as flat node arrays in the config,
 * using 1-based node, feature and class numbers. Predict reshapes the input and builds scratch
 * arrays. RandomForest_Class then sends every row through each tree via PredictClassTree and
 * tallies one vote per tree into countts. Predict finally turns those tallies into per-row class
 * shares. Each tree owns a block of nrnodes slots (the largest Treesize) in the node arrays and
 * twice that in Treemap, so tree j starts at offset j times nrnodes.
 */
using DataScience_DotNet.Helper;
using DataScience_DotNet.Processors.Interfaces;
using MathNet.Numerics.LinearAlgebra;
using System.Linq;
using static DataScience_DotNet.Helper.MathNetExtensions;

namespace DataScience_DotNet.Processors.Ensemble
{
    public class RandomForestClassifier
        : Classifier<RandomForestClassifierConfig, RandomForestClassifier>
    {
        public RandomForestClassifier()
            : base()
        {
        }

        public RandomForestClassifier(RandomForestClassifierConfig config)
            : base(config)
        {
        }

        /// <summary>
        /// Value in Nodestatus that marks a leaf; PredictClassTree stops descending when it reads
        /// it.
        /// </summary>
        public const int NODE_TERMINAL = -1;

        /// <summary>
        /// Read-through views of the config's forest arrays; IgnoreMember keeps MessagePack from
        /// serializing them on this class, since the data lives in the config.
        /// </summary>
        [MessagePack.IgnoreMember]
        public int Ntree { get { return _Config.Ntree; } }

        [MessagePack.IgnoreMember]
        public string[] Classes { get { return _Config.Classes; } }

        [MessagePack.IgnoreMember]
        public double[] Xbestsplit { get { return _Config.Xbestsplit; } }

        [MessagePack.IgnoreMember]
        public int[] Treemap { get { return _Config.Treemap; } }

        [MessagePack.IgnoreMember]
        public int[] Nodestatus { get { return _Config.Nodestatus; } }

        [MessagePack.IgnoreMember]
        public int[] Bestvar { get { return _Config.Bestvar; } }

        [MessagePack.IgnoreMember]
        public int[] Treesize { get { return _Config.Treesize; } }

        [MessagePack.IgnoreMember]
        public int[] Nodeclass { get { return _Config.Nodeclass; } }

        public override IPredictorResult Predict(Matrix<double> X)
        {
            var mdim = X.ColumnCount;
            var ntest = X.RowCount;
            // Transposing before taking the column-major array gives X in row-major order, so
            // feature m of row i sits at x[m + i * mdim], the index PredictClassTree uses.
            var x = X.Transpose().ToColumnMajorArray();

            // Every tree gets a block this large in the node arrays, so the stride between trees
            // equals the biggest tree.
            var nrnodes = Treesize.Max();
            var nclass = Classes.Count();
            // Equal cutoffs of 1/nclass, e.g. 0.25 each for four classes, so no class is favoured
            // when vote shares are ranked.
            var cutoff = Enumerable.Repeat(1.0 / nclass, nclass).ToArray();
            // A 1 marks every feature as numeric, so for calls from here PredictClassTree always
            // takes the threshold comparison.
            var cat = Enumerable.Repeat(1, X.ColumnCount).ToArray();
            var jts = Enumerable.Repeat(0, ntest).ToArray();
            var jet = Enumerable.Repeat(0, ntest).ToArray();
            var node = Enumerable.Repeat(0, ntest).ToArray();
            // Vote tallies laid out row by row: entries i*nclass through i*nclass+nclass-1 belong
            // to test row i.
            var countts = Enumerable.Repeat(0.0, ntest * nclass).ToArray();

            var output = RandomForest_Class(
                mdim,
                ntest,
                nclass,
                nrnodes,
                Ntree,
                x,
                Xbestsplit,
                cutoff,
                countts,
                Treemap,
                Nodestatus,
                cat,
                Nodeclass,
                jts,
                jet,
                Bestvar,
                node,
                Treesize
            );

            // The dense builder reads countts column-major into an nclass by ntest matrix, so
            // column i holds row i's tallies; the transpose gives one row per sample.
            var probs = Matrix<double>.Build.Dense(nclass, ntest, output.Countts).Transpose();
            // Every tree casts one vote per row, so each row sums to the tree count and dividing
            // yields vote shares: 3 trees voting 2 and 1 give 2/3 and 1/3.
            var predictions = probs.PointwiseDivide(probs.RowSums());

            return new MulticlassClassifierResult
            {
                Predictions = predictions,
                Targets = Config.Classes.ToList()
            };
        }

        /// <summary>
        /// Runs all trees over the test rows, adding votes into the caller's countts array, then
        /// picks a class per row into jet.
        /// </summary>
        private RFClassTree RandomForest_Class(
                    int mdim,
                    int ntest,
                    int nclass,
                    int nrnodes,
                    int ntree,
                    double[] x,
                    double[] xbestsplit,
                    double[] cutoff,
                    double[] countts,
                    int[] treemap,
                    int[] nodestatus,
                    int[] cat,
                    int[] nodeclass,
                    int[] jts,
                    int[] jet,
                    int[] bestvar,
                    int[] node,
                    int[] treesize)
        {

            // Start slot of the current tree in the node arrays; advanced by nrnodes after each
            // tree.
            int k = 0;

            for (int j = 0; j < ntree; j++)
            {
                // Treemap is offset by 2*k because it keeps two child entries per node slot.
                var output = PredictClassTree(x,
                                              ntest,
                                              mdim,
                                              treemap.SkipAndFill(2*k),
                                              nodestatus.SkipAndFill(k),
                                              xbestsplit.SkipAndFill(k),
                                              bestvar.SkipAndFill(k),
                                              nodeclass.SkipAndFill(k),
                                              treesize[j],
                                              cat,
                                              nclass,
                                              jts.SkipAndFill(k),
                                              node.SkipAndFill(k)
                                              );

                // Keep this tree's leaf classes and nodes; jts is read right below to cast the
                // votes.
                jts = output.Jts;
                node = output.Node;

                for (int i = 0; i < ntest; i++)
                {
                    // Leaf classes are 1-based, hence the -1: class 2 for row 3 with nclass 4
                    // increments countts[1 + 12].
                    countts[jts[i] - 1 + i * nclass]++;
                }

                k += nrnodes;
            }

            for (int n = 0; n < ntest; n++)
            {
                var cv = Enumerable.Repeat(0.0, nclass).ToArray();
                double crit = 0;
                var ncand = 0;

                for (int i = 0; i < nclass; i++)
                {
                    // Vote share scaled by the cutoff: 6 of 10 trees with cutoff 0.5 gives 6 / 10
                    // / 0.5 = 1.2.
                    cv[i] = countts[i + n * nclass] / ntree / cutoff[i];

                    if (cv[i] > crit)
                    {
                        // jet keeps the 1-based class numbering used by the tree leaves.
                        jet[n] = i + 1;
                        crit = cv[i];
                        ncand = 1;
                    }

                    // A share equal to the current best is settled by a random draw.
                    if (cv[i] == crit)
                    {
                        ncand++;

                        System.Random rnd = new();
                        if (rnd.NextDouble() < 1.0 / ncand)
                        {
                            jet[n] = i + 1;
                        }
                    }
                }
            }

            return new RFClassTree(countts, jts, jet, node);
        }

        /// <summary>
        /// Sends each of the n rows from the root of one tree down to a leaf, writing the leaf's
        /// 1-based class into jts and its 1-based node number into nodex; the node arrays arrive
        /// already positioned at this tree's slots.
        /// </summary>
        private static SingleTree PredictClassTree(double[] x,
                                   int n,
                                   int mdim,
                                   int[] treemap,
                                   int[] nodestatus,
                                   double[] xbestsplit,
                                   int[] bestvar,
                                   int[] nodeclass,
                                   int treesize,
                                   int[] cat,
                                   int nclass,
                                   int[] jts,
                                   int[] nodex)
        {
            for (int i = 0; i < n; i++)
            {
                // Every row starts at the root, slot 0.
                var k = 0;

                while (nodestatus[k] != NODE_TERMINAL)
                {
                    // Bestvar holds 1-based feature numbers.
                    var m = bestvar[k] - 1;
                    // Children of slot k sit at 2k (left) and 2k+1 (right) in treemap as 1-based
                    // node numbers, hence the -1 when assigning k.
                    var left = k * 2;
                    var right = 1 + k * 2;
                    var xv = m + i * mdim;

                    if (cat[m] == 1)
                    {
                        // Values at or below the split go left: with split 3.5, a value of 3.5
                        // goes left and 3.6 goes right.
                        k = x[xv] <= xbestsplit[k] ? treemap[left] - 1 : treemap[right] - 1;
                    }
                    else
                    {
                        k = (int)x[xv] - 1 + k >= 1 ? treemap[left] - 1 : treemap[right] - 1;
                    }
                }

                // nodeclass is indexed by the leaf slot and holds a 1-based class.
                jts[i] = nodeclass[k];
                nodex[i] = k + 1;
            }

            return new SingleTree(jts, nodex);
        }
    }

}
