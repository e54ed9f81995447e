using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

namespace NIRSbrineLix.Tests.Start
{
    public class StartTests
    {
        /// <summary>Runs the host as the start command does (own process: Xamarin.Forms and the app's container are per process).</summary>
        [Fact]
        public void StartShowsTheSplashAsksTheRegionAndThenShowsTheConsentBanner()
        {
            var data = Path.Combine(Path.GetTempPath(), "nirs-start-tests-" + Guid.NewGuid().ToString("N"));
            var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "NIRS_brineLix_Mobile.Host.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            info.Environment["NIRS_DATA_DIR"] = data;
            var output = new StringBuilder();
            using var host = Process.Start(info);
            host.OutputDataReceived += (_, e) => { lock (output) output.AppendLine(e.Data); };
            host.ErrorDataReceived += (_, e) => { };
            host.BeginOutputReadLine();
            host.BeginErrorReadLine();
            try
            {
                var splash = WaitFor(output, "== InitializationView ==");
                Assert.True(WaitFor(output, "-- Choose a region --") > splash);
                host.StandardInput.WriteLine("1");
                WaitFor(output, "== ConsentBannerView ==");
                host.StandardInput.WriteLine("quit");
                Assert.True(host.WaitForExit(10000));
            }
            finally
            {
                if (!host.HasExited)
                    host.Kill(true);
                if (Directory.Exists(data))
                    Directory.Delete(data, true);
            }
        }

        private static int WaitFor(StringBuilder output, string text)
        {
            for (var waited = 0; waited < 60000; waited += 50)
            {
                lock (output)
                {
                    var at = output.ToString().IndexOf(text, StringComparison.Ordinal);
                    if (at >= 0)
                        return at;
                }

                Thread.Sleep(50);
            }

            lock (output)
                throw new Xunit.Sdk.XunitException($"'{text}' not shown:\n{output}");
        }
    }
}
