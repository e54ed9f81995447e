using System;

namespace NIRS_brineLix_App.Models.Api {
public class ApiPingUriBuilder : ApiUriBuilderBase {

    public static readonly ApiPingUriBuilder Instance = new ApiPingUriBuilder();

    /// <summary>
    /// Fixed path with no segments or queries, so one shared instance is enough.
    /// </summary>
    public override Uri ToRelativeUri() => new Uri("general/ping", UriKind.Relative);
}
}
