/*
 * Pairs a backend region with a hardware token. The pair comes either from an identifier string
 * through Create, which gives null when the string is not a recognised region, or straight from
 * two existing objects.
 */
using NIRS_brineLix_App.Models.Backend;

namespace NIRS_brineLix_App.Models.Hardware
{
    public class BackendRegionCtsHardwareTokenPair
    {
        public static BackendRegionCtsHardwareTokenPair? Create(string backendIdentifier, CtsHardwareToken ctsHardwareToken)
        {
            // The token is checked before parsing, so a null token throws even when the identifier
            // would not parse.
            Preconditions.ThrowIfNull(ctsHardwareToken, nameof(ctsHardwareToken));

            if (BackendRegion.TryParse(backendIdentifier, out var backendRegion))
            {
                return new BackendRegionCtsHardwareTokenPair(backendRegion, ctsHardwareToken);
            }

            return null;
        }

        public BackendRegionCtsHardwareTokenPair(BackendRegion backendRegion, CtsHardwareToken ctsHardwareToken)
        {
            Preconditions.ThrowIfNull(backendRegion, nameof(backendRegion));
            Preconditions.ThrowIfNull(ctsHardwareToken, nameof(ctsHardwareToken));

            BackendRegion = backendRegion;
            CtsHardwareToken = ctsHardwareToken;
        }

        public BackendRegion BackendRegion { get; }
        public CtsHardwareToken CtsHardwareToken { get; }
    }
}
