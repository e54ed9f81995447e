/*
 * One node of a decision tree, linking to its children by integer index, splitting on a feature
 * and threshold, and carrying per-class values.
 */
using DataScience_DotNet.Helper;
using MathNet.Numerics.LinearAlgebra;
using MessagePack;
using System;
using System.Linq;

namespace DataScience_DotNet.Processors.Tree
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class Node : IEquatable<Node>
    {
        public int LeftChild { get; init; }
        public int RightChild { get; init; }
        public int Feature { get; init; }
        public double Threshold { get; init; }
        public Vector<double> Values { get; set; }

        public bool Equals(Node other)
        {
            // Values are compared within a 1e-06 tolerance, so tiny rounding differences still
            // count as equal; the other fields must match exactly.
            return LeftChild == other.LeftChild && RightChild == other.RightChild && Feature == other.Feature
                && Threshold == other.Threshold && Values.AllClose(other.Values, 1e-06);
        }

        public void Validate(int NumClasses)
        {
            if (NumClasses != Values.Count)
                throw new ArgumentException("Dimensions of classes and values do not match.");
        }

        public void NormalizeValues()
        {
            // Scales the values to sum to 1, e.g. [2, 6] becomes [0.25, 0.75]; all-zero values
            // give NaN entries.
            Values = Values.Divide(Values.Sum());
        }

        /// <summary>
        /// A LeftChild of -1 marks a leaf; RightChild is not checked.
        /// </summary>
        public bool IsLeaf() => LeftChild == -1;
    }
}
