/*
 * Holds the serialized forest for RandomForestClassifier and compares two such configs, plus the
 * result bundle its prediction pass returns; MessagePackObject(true) keys each public property by
 * its name.
 */
using System;
using System.Linq;
using DataScience_DotNet.Processors.Interfaces;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;
using MessagePack;
using DataScience_DotNet.IO.Json;
using DataScience_DotNet.Helper;

namespace DataScience_DotNet.Processors.Ensemble 
{
    [MessagePackObject(true)]
    public class RandomForestClassifierConfig : ProcessorConfig
    {
        public int Ntree { get; set; }
        public string[] Classes { get; set; }
        public double[] Xbestsplit { get; set; }
        public int[] Treemap { get; set; }
        public int[] Nodestatus { get; set; }
        public int[] Bestvar { get; set; }
        public int[] Treesize { get; set; }
        public int[] Nodeclass { get; set; }

        /// <summary>
        /// Split thresholds are compared with the AllClose tolerance, while the integer arrays and
        /// class names must match element for element and in order.
        /// </summary>
        public bool Equals(RandomForestClassifierConfig other)
        {
            if (other == null) { return false; }
            // Enumerable.SequenceEqual throws ArgumentNullException when either array is null.
            return Numerical.IsCloseAbsolute(Ntree, other.Ntree)
                && Xbestsplit.AllClose(other.Xbestsplit)
                && Treemap.SequenceEqual(other.Treemap)
                && Nodestatus.SequenceEqual(other.Nodestatus)
                && Bestvar.SequenceEqual(other.Bestvar)
                && Treesize.SequenceEqual(other.Treesize)
                && Nodeclass.SequenceEqual(other.Nodeclass)
                && Classes.SequenceEqual(other.Classes)
                ;
        }

        /// <summary>
        /// A config of any other type compares unequal.
        /// </summary>
        public override bool Equals(ProcessorConfig other)
        {
            if (other == null)
            {
                return false;
            }

            return other is RandomForestClassifierConfig config && this.Equals(config);
        }
    }

    /// <summary>
    /// Output of RandomForest_Class: the vote tallies, the leaf classes and nodes from the last
    /// tree run, and the chosen 1-based class per row.
    /// </summary>
    internal class RFClassTree
    {
        public double[] Countts { get; }
        public int[] Jts { get; }
        public int[] Jet { get; }
        public int[] Node { get; }

        public RFClassTree(double[] countts, int[] jts, int[] jet, int[] node)
        {
            Countts = countts;
            Jts = jts;
            Jet = jet;
            Node = node;
        }
    }
}
