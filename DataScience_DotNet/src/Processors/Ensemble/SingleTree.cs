/*
 * Holds one tree's per-row results: the leaf's 1-based class in Jts and its 1-based node number in
 * Node.
 */
using MathNet.Numerics.LinearAlgebra;

namespace DataScience_DotNet.Processors.Ensemble 
{
    internal class SingleTree
    {
        public int[] Jts { get; }
        public int[] Node { get; }

        public SingleTree(int[] jts, int[] node)
        {
            Jts = jts;
            Node = node;
        }
    }
}
