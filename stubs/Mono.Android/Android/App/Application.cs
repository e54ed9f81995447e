// Stand-in for Android.App.Application and Activity (Mono.Android): the one app context and the activity in front.
using Android.Content;

namespace Android.App
{
    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    public class Activity : Context
    {
    }
}
