/*
 * Combines scoring with version, name and tags plus an untyped definition, and declares a contract
 * that maps string-keyed response dictionaries.
 */
using System;
using System.Collections.Generic;

namespace DataScience_DotNet.Scorers.Interfaces
{
	public interface IScorer: IScore, IScorerInfo
	{
		object GetDefinition();
	}

	public interface IScorerInfo
	{
		string Version { get; }
		string Name { get; }
		List<string> Tags { get; }
	}

	public interface ITransformResponseMaps
	{
		Dictionary<string, ScoringResponse> Transform(Dictionary<string, ScoringResponse> response);
	}
}
