namespace NIRS_brineLix_App.Localization
{
    /// <summary>
    /// NIRS_brineLix_App's ErrorIdentifier names its resource keys as Localization.resources.X; they are the keys of AppResources.
    /// </summary>
    public class resources : AppResources
    {
    }
}
