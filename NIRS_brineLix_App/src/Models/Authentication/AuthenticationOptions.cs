using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.Authentication {
public class AuthenticationOptions {

    [JsonConstructor]
    public AuthenticationOptions(bool useEmbeddedWebView) {
        UseEmbeddedWebView = useEmbeddedWebView;
    }

    /// <summary>
    /// No default is set. A missing JSON value deserializes as false.
    /// </summary>
    public bool UseEmbeddedWebView { get; }
}
}
