/*
 * Computes descriptive statistics over a numeric sample once and exposes them as JSON strings.
 * Either constructor copies and sorts the input, which the SortedArrayStatistics calls in Evaluate
 * rely on. Evaluate fills Statistics1, Statistics2 and Outlier and then sets Evaluated, so the
 * three strings stay null until it has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MathNet.Numerics.Statistics;
using Newtonsoft.Json;
using NIRS_brinelix_HAL.Base.HalExtensions;

namespace NIRS_brinelix_HAL.Base
{
  public class HalStatistics
  {
    private readonly float[] _data;

    /// <summary>
    /// Converts each element with Convert.ToSingle, so T must be convertible to float.
    /// </summary>
    public static HalStatistics Create<T>(IEnumerable<T> data)
    {
      return new HalStatistics(
        data.Select(f => Convert.ToSingle(f)));
    }
    
    public HalStatistics(float[] data)
    {
      // Copies before sorting so the caller's array keeps its own order.
      _data = new float[data.Length];
      data.CopyTo(_data,0);
      Array.Sort(_data);
    }
    
    public HalStatistics(IEnumerable<float> data)
    {
      _data = data.ToArray();
      Array.Sort(_data);
    }

    public bool Evaluated { get; set; }
    public string Statistics1 { get; private set; }
    public string Statistics2 { get; private set; }
    public string Outlier { get; private set; }

    /// <summary>
    /// Later calls return at once while Evaluated is true; setting it back to false forces a fresh
    /// computation.
    /// </summary>
    public void Evaluate()
    {
      if (Evaluated)
      {
        return;
      }
      // Mean
      var avg = _data.Mean();
      // Sum of squares of residues
      var vr = _data.Select(val => (val - avg) * (val - avg)).Sum();
      var quantile25 = SortedArrayStatistics.QuantileCustom(_data, 0.25, QuantileDefinition.Excel);
      var quantile75 = SortedArrayStatistics.QuantileCustom(_data, 0.75, QuantileDefinition.Excel);

      var iqr = quantile75 - quantile25;
      // Tukey fences: with quartiles 10 and 20 the IQR is 10, so values above 35 or below 5 are
      // counted as outliers.
      var maxWhisker = quantile75 + 1.5 * iqr;
      var minWhisker = quantile25 - 1.5 * iqr;

      var maxOutliers = _data.Where(n => n > maxWhisker).Count();
      var minOutliers = _data.Where(n => n < minWhisker).Count();

      var stat1 = new Dictionary<string, string>
      {
	{"H10", _data.ToList().TakeLast(_data.Length/10).Mean().ToString("F2")},
	{"L10", _data.ToList().TakeFirst(_data.Length/10).Mean().ToString("F2")},
	{"Avg", _data.Mean().ToString("F2")},
	{"Med", SortedArrayStatistics.Median(_data).ToString("F2")},
	{"SD", _data.StandardDeviation().ToString("F4")},
	{"Min", SortedArrayStatistics.Minimum(_data).ToString()},
	{"Max", SortedArrayStatistics.Maximum(_data).ToString()}
      };
      
      var stat2 = new Dictionary<string, string>
      {
	{"Quantile25", quantile25.ToString("F2")},
	{"Quantile75", quantile75.ToString("F2")},
	{"SumOfSquaresOfResidues", vr.ToString("F4")}
      };
      
      var stat3 = new Dictionary<string, string>
      {
	{"Upper", maxOutliers.ToString()},
	{"Lower", minOutliers.ToString()}
      };


      Statistics1 = JsonConvert.SerializeObject(stat1);
      Statistics2 = JsonConvert.SerializeObject(stat2);
      Outlier = JsonConvert.SerializeObject(stat3);

      Evaluated = true;
    }
  }
}
