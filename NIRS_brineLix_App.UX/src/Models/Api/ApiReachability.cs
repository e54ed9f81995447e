namespace NIRS_brineLix_App.UX.Models.Api
{
    /// <summary>
    /// Ordered from least to most connected, so a larger value means more reachable.
    /// </summary>
    public enum ApiReachability : int
    {
        Isolated = 0,
        NoInternet = 1,
        Unreachable = 2,
        Reachable = 3,
        // The names the app bar's icon converter uses.
        NotAuthenticated = Isolated,
        NoNetwork = NoInternet,
        NoConnection = Unreachable
    }
}
