// Stand-in for Android.OS.Build (Mono.Android): the API level this phone reports, from NIRS_ANDROID_SDK (default 33).
using System;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get; } =
                (BuildVersionCodes)(int.TryParse(Environment.GetEnvironmentVariable("NIRS_ANDROID_SDK"), out var level) ? level : 33);
        }
    }
}
