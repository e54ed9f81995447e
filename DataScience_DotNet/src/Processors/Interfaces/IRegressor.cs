/*
 * Contract for producing a sequence of doubles from either aligned spectra or a spectrum bundle.
 */
using DataScience_DotNet.Models;
using System.Collections.Generic;

namespace DataScience_DotNet.Processors.Interfaces
{
	public interface IRegressor
	{
		IEnumerable<double> Regress(AlignedSpectra spectra);
		IEnumerable<double> Regress(SpectrumBundle spectra);
	}
}
