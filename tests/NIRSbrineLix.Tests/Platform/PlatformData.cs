using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace NIRSbrineLix.Tests.Platform
{
    /// <summary>Points the stand-ins' data folder (NIRS_DATA_DIR) at a temp folder when the test assembly loads.</summary>
    internal static class PlatformData
    {
        [ModuleInitializer]
        internal static void SetDataFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "nirs-platform-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("NIRS_DATA_DIR", folder);
            AppDomain.CurrentDomain.ProcessExit += (_, _) => { if (Directory.Exists(folder)) Directory.Delete(folder, true); };
        }

        internal static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N");
    }
}
