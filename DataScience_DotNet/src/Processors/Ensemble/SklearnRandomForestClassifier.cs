/*
 * Combines a list of decision-tree classifiers into a forest whose class scores are the plain
 * average of the trees' scores. Setup builds one DecisionTreeClassifier per stored node list, all
 * sharing the config's class list. Predict gathers every tree's prediction matrix, averages it row
 * by row and labels the columns with Config.Classes.
 */
using System;
using DataScience_DotNet.Helper;
using DataScience_DotNet.Models;
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Processors.Tree;
using MathNet.Numerics.LinearAlgebra;
using MessagePack;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace DataScience_DotNet.Processors.Ensemble
{
    [MessagePackObject(true)]
    public class SklearnRandomForestClassifierConfig
        : ProcessorConfig
    {
        public List<List<Node>> Trees { get; init; }
        public List<string> Classes { get; init; }

        /// <summary>
        /// Class names must match in the same order, since SequenceEqual is order-sensitive; the
        /// trees are compared through IsEqual.
        /// </summary>
        public bool Equals(SklearnRandomForestClassifierConfig other)
        {
            if (other == null)
            {
                return false;
            }

            else
            {
                return Trees.IsEqual(other.Trees) &&
                    Classes.SequenceEqual(other.Classes);
            }
        }

        public override bool Equals(ProcessorConfig other)
        {
            if (other == null)
            {
                return false;
            }

            return other is SklearnRandomForestClassifierConfig typed &&
                Equals(typed);
        }
    }

    public class SklearnRandomForestClassifier
        : Classifier<SklearnRandomForestClassifierConfig, SklearnRandomForestClassifier>
    {

        protected List<DecisionTreeClassifier> trees = new();

        public SklearnRandomForestClassifier() : base() { }

        public SklearnRandomForestClassifier(SklearnRandomForestClassifierConfig config) : base(config) { }

        protected override void Setup()
        {
            var classes = Config.Classes;

            // Trees are appended to the field list, so it grows by one entry per node list each
            // time Setup runs.
            foreach (var nodelist in Config.Trees)
            {
                var treeConfig = new DecisionTreeClassifierConfig { Classes = classes, Nodes = nodelist, Normalized = false };
                var tree = new DecisionTreeClassifier(treeConfig);
                trees.Add(tree);
            }
        }

        public override IPredictorResult Predict(Matrix<double> X)
        {
            var classes = Config.Classes;
            // The Select is deferred, so Count() and each pass of the inner loop enumerate it
            // again, calling Predict on every tree each time.
            var results = trees.Select(tree => tree.Predict(X).Predictions);
            var N = results.Count();
            var nSamples = X.RowCount;
            var nClasses = classes.Count();
            var predictions = Matrix<double>.Build.Dense(nSamples, nClasses);
            // N is the number of trees and each row of predictions holds one sample's class
            // scores.
            for (int i = 0; i < nSamples; i++)
            {
                var localpreds = Matrix<double>.Build.Dense(N, nClasses);
                foreach (var (item, j) in results.Select((item, j) => (item, j)))
                {
                    localpreds.SetRow(j, item.Row(i));
                }
                // Row i of every tree is stacked into an N-by-classes matrix, and its column sums
                // divided by N give the mean score. Two trees scoring {0.2, 0.8} and {0.6, 0.4}
                // average to {0.4, 0.6}.
                predictions.SetRow(i, localpreds.ColumnSums().Divide(N));
            }

            return new MulticlassClassifierResult
            {
                Predictions = predictions,
                Targets = Config.Classes
            };
        }
    }


}
