namespace NIRS_brineLix_App.Localization
{
    /// <summary>
    /// 002's ErrorIdentifier names its resource keys as Localization.resources.X; they are the keys of AppResources.
    /// </summary>
    public class resources : AppResources
    {
    }
}
