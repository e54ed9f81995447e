/*
 * Enumerates three variance-based outlier cleaning modes, each with an explicit value.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Common.Extensions;
using DataScience_DotNet.Common;
using DataScience_DotNet.Models;
using Newtonsoft.Json;
using static System.Linq.Enumerable;
using static Common.Num;

namespace DataScience_DotNet.Processors.Spectral.Outliers
{
    public enum CleanOutlierByVarianceMode
    {
        /// <summary>
        /// RelStd is 0, so an unset value of this enum means RelStd.
        /// </summary>
        RelStd = 0,
        Scaled = 1,
        Std = 2
    }
}
