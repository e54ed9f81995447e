using System;
using DataScience_DotNet.IO.Json;
using DataScience_DotNet.Scorers.Interfaces;
using Newtonsoft.Json.Linq;

namespace DataScience_DotNet.Scorers.IO.Json
{
    public class ScorerJsonInstantiator
    {
        /// <summary>
        /// Reads {"Version": tag, "Name": ..., "Tags": [...], "Definition": {...}}. The tag must be
        /// registered in the ScorerRegistry; an unknown tag throws KeyNotFoundException. The scorer
        /// is built through its constructor, so its own checks apply.
        /// </summary>
        public static IScorer Instantiate(string json)
        {
            var version = (string)JObject.Parse(json).GetValue("Version", StringComparison.OrdinalIgnoreCase);
            var scorerType = ScorerRegistry.Instance.Version2ScorerType[version];
            return (IScorer)new JsonFileReader().FromString(json, scorerType);
        }
    }
}
