namespace DataScience_DotNet.Interfaces
{
    /// <summary>
    /// Marker for configurations; every configuration can check its own state.
    /// </summary>
    public interface IConfig : IValidate
    {
    }
}
