using System.Threading.Tasks;
using NIRS_brineLix_App.Models.DevicePermission;
using NIRS_brineLix_App.Platform.ApplicationModel.Permissions;
using Xunit;
using Essentials = Xamarin.Essentials;

namespace NIRSbrineLix.Tests.Platform
{
    public class PermissionTests
    {
        // A platform permission whose answers the test sets; the Android name is new per test, so no marker is left over.
        private class FakePermission : Essentials.Permissions.BasePlatformPermission
        {
            internal static string Name;
            internal static Essentials.PermissionStatus Status;
            internal static bool Rationale;

            public override (string androidPermission, bool isRuntime)[] RequiredPermissions => new[] { (Name, true) };
            public override Task<Essentials.PermissionStatus> CheckStatusAsync() => Task.FromResult(Status);
            public override Task<Essentials.PermissionStatus> RequestAsync() => Task.FromResult(Status);
            public override bool ShouldShowRationale() => Rationale;
        }

        [Theory]
        [InlineData(Essentials.PermissionStatus.Granted, PermissionStatus.Granted)]
        [InlineData(Essentials.PermissionStatus.Restricted, PermissionStatus.Restricted)]
        [InlineData(Essentials.PermissionStatus.Disabled, PermissionStatus.Unavailable)]
        [InlineData(Essentials.PermissionStatus.Denied, PermissionStatus.Unknown)]
        public async Task StatusIsMapped(Essentials.PermissionStatus platform, PermissionStatus expected)
        {
            FakePermission.Name = PlatformData.Unique("android.permission.");
            FakePermission.Status = platform;

            Assert.Equal(expected, await new Permission<FakePermission>().CheckStatus());
        }

        [Theory]
        [InlineData(false, PermissionStatus.DeniedForever)]
        [InlineData(true, PermissionStatus.RationaleNeeded)]
        public async Task DenialAfterARequestIsRefined(bool rationale, PermissionStatus expected)
        {
            FakePermission.Name = PlatformData.Unique("android.permission.");
            FakePermission.Status = Essentials.PermissionStatus.Denied;
            FakePermission.Rationale = rationale;

            Assert.Equal(expected, await new Permission<FakePermission>().Request());
            Assert.Equal(expected, await new Permission<FakePermission>().CheckStatus());
        }

        [Fact]
        public async Task CameraIsGrantedOnRequest() =>
            Assert.Equal(PermissionStatus.Granted, await new Permissions().Camera.Request());
    }
}
