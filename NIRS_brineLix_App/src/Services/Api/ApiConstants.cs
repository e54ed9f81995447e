/*
 * Supplies the parts of backend API requests: the API version value, header names, URL path
 * segments, query parameter names and endpoint paths grouped by area. All are compile-time
 * constants, so changing one requires recompiling every assembly that uses it.
 */
namespace NIRS_brineLix_App.Services.Api
{
    public static class ApiConstants
    {
        /// <summary>
        /// Shares its name with HeaderKeys.ApiVersion; that one is the header name, and this one is
        /// the value.
        /// </summary>
        public const string ApiVersion = "10";

        public static class HeaderKeys
        {
            public const string ApiVersion = "Api-Version";
            /// <summary>
            /// Lower-case, unlike the other header keys; HTTP treats header names
            /// case-insensitively.
            /// </summary>
            public const string ApiSupportedVersions = "api-supported-versions";
            public const string AppVersion = "App-Version";
            public const string PlatformName = "Platform-Name";
            public const string PlatformVersion = "Platform-Version";
        }

        public static class PathSegments
        {
            /// <summary>
            /// Single path segments without slashes, unlike the endpoint constants, which already
            /// contain one.
            /// </summary>
            public const string Binary = "binary";
            public const string Check = "check";
            public const string Id = "id";
            public const string Identity = "identity";
            public const string Manifest = "manifest";
            public const string Picture = "picture";
            public const string Token = "token";
            public const string WithSpectra = "withSpectra";
        }

        public static class QueryKeys
        {
            /// <summary>
            /// Query parameter names in camelCase; the code building each request supplies their
            /// values.
            /// </summary>
            public const string AppIdentity = "appIdentity";
            public const string BuildId = "buildId";
            public const string CampaignName = "campaignName";
            public const string DeviceId = "deviceId";
            public const string FirmwareVersion = "firmwareVersion";
            public const string IsClosedEquals = "isClosedEquals";
            public const string Model = "model";
            public const string Order = "order";
            public const string PageNumber = "pageNumber";
            public const string SampleIdentifier = "sampleIdentifier";
        }

        public static class Endpoints
        {
            public static class Enduser
            {
                /// <summary>
                /// Relative paths with no leading or trailing slash, each prefixed by the enduser
                /// area.
                /// </summary>
                public const string App = "enduser/app";
                /// <summary>
                /// Plural apps, unlike App above; the two are distinct paths.
                /// </summary>
                public const string AppSettings = "enduser/apps/settings";
                public const string UserManagement = "enduser/userManagement";
                public const string UserSignUp = "enduser/userSignUp";
                public const string UseCase = "enduser/useCase";
                public const string Display = "enduser/display";
                /// <summary>
                /// The constant name differs from its path: ParameterTemplate maps to
                /// enduser/parameter.
                /// </summary>
                public const string ParameterTemplate = "enduser/parameter";
                /// <summary>
                /// Scoring maps to nirsScoring, separate from the ScoringWebservice path.
                /// </summary>
                public const string Scoring = "enduser/nirsScoring";
                public const string ScoringWebservice = "enduser/scoringWebservice";
                public const string Firmware = "enduser/firmware";
                public const string Culture = "enduser/culture";
                public const string Campaign = "enduser/campaign";
                public const string Measurement = "enduser/measurement";
                public const string CalibrationData = "enduser/calibrationData";
                public const string CalibrationReferenceTarget = "enduser/calibrationReferenceTarget";
                public const string Feedback = "enduser/feedback";
                public const string Device = "enduser/device";
            }

            public static class General
            {
                /// <summary>
                /// General paths sit outside the enduser area.
                /// </summary>
                public const string Ping = "general/ping";
                public const string Version = "general/version";
            }
        }
    }
}
