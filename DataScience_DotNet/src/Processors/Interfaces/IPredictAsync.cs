/*
 * Asynchronously returns a list of predictions for aligned spectra; TPred must be a formattable,
 * equatable value type, for example double.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DataScience_DotNet.Models;

namespace DataScience_DotNet.Processors.Interfaces
{
    public interface IPredictAsync<TPred> where TPred :
        struct, IEquatable<TPred>, IFormattable
    {
        Task<List<TPred>> PredictAsync(AlignedSpectra spectra);
    }
}
