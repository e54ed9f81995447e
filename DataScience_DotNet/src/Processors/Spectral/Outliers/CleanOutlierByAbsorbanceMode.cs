/*
 * Absorbance-based outlier cleaning mode with a single member.
 */
using System.ComponentModel.DataAnnotations;
using DataScience_DotNet.Models;
using Newtonsoft.Json;

namespace DataScience_DotNet.Processors.Spectral.Outliers
{
    public enum CleanOutlierByAbsorbanceMode
    {
        /// <summary>
        /// Set to -1, so the enum's default value of 0 is not Any.
        /// </summary>
        Any = -1,
    }
}
