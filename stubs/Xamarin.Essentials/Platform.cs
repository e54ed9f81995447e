// Stand-in for Xamarin.Essentials.Platform: the app context and the activity in front (Mono.Android stand-in).
using Android.App;
using Android.Content;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Activity CurrentActivity { get; } = new Activity();

        public static Context AppContext => Application.Context;
    }
}
