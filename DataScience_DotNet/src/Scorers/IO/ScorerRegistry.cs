/*
 * Maps version tags to scorer types and to the declared types of their Definition property, so one
 * tag resolves to both. The shared Instance is created with the two v1 scorer types already
 * registered.
 */
using DataScience_DotNet.Processors;
using DataScience_DotNet.Scorers.Interfaces;
using System;
using System.Collections.Generic;

namespace DataScience_DotNet.Scorers.IO
{
    public class ScorerRegistry
    {
        public static ScorerRegistry Instance { get; } = new();
        public Dictionary<string, Type> Version2ScorerType { get; }
        public Dictionary<string, Type> Version2DefinitionType { get; }

        public ScorerRegistry()
        {
            this.Version2ScorerType = new();
            this.Version2DefinitionType = new();

            this.Register<v1.Scorer>(v1.Scorer.VersionTag);
            this.Register<v1.SubScorer>(v1.SubScorer.VersionTag);
        }

        public void Register<T>(string versionTag) where T: IScorer
        {
            var scorerType = typeof(T);
            var definitionProperty = scorerType.GetProperty("Definition");
            // Indexer assignment means registering the same tag again replaces the earlier entries
            // instead of throwing.
            this.Version2ScorerType[versionTag] = scorerType;
            this.Version2DefinitionType[versionTag] = definitionProperty.PropertyType;
        }
    }
}
