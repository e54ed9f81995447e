/*
 * Serializable settings for a decision tree classifier: the node list, the class names, and a
 * Normalized flag. Validation checks that each node carries one value per class; equality compares
 * nodes, class names in order, and the flag.
 */
using MessagePack;
using System;
using System.Collections.Generic;
using System.Linq;
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Helper;

namespace DataScience_DotNet.Processors.Tree
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class DecisionTreeClassifierConfig : ProcessorConfig
    {
        public List<Node> Nodes { get; init; }
        public List<string> Classes { get; init; }
        public bool Normalized { get; init; }

        public override void Validate()
        {
            // Each node's Values length must equal Classes.Count, e.g. three classes need three
            // values per node; a null Nodes throws.
            Nodes.ForEach(node => node.Validate(Classes.Count));
        }

        public bool Equals(DecisionTreeClassifierConfig other)
        {
            if (other == null)
                return false;

            // Node lists compare through IsEqual, while class names must match in the same order.
            return Nodes.IsEqual(other.Nodes)
                && Classes.SequenceEqual(other.Classes)
                && Normalized == other.Normalized;
        }

        public override bool Equals(ProcessorConfig other)
        {
            if (other == null)
                return false;

            var config = other as DecisionTreeClassifierConfig;
            if (config == null)
                return false;

            return Equals(config);
        }
    }
}
