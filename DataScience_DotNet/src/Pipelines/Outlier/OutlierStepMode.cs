/*
 * Enumeration with a single member, FireWhenAny, explicitly numbered −1.
 */
namespace DataScience_DotNet.Pipelines.Outlier
{
    public enum OutlierStepMode
    {
        FireWhenAny = -1,
    }
}
