/*
 * Adds a parameterless Regress that yields doubles to the predictor result contract.
 */
using System.Collections.Generic;

namespace DataScience_DotNet.Processors.Interfaces
{
	public interface IRegressorResult : IPredictorResult
	{
		IEnumerable<double> Regress();
	}
}
