// Stand-in for Android.Content.Res.Resources and Configuration (Mono.Android): the phone's locales are this
// machine's UI culture.
using System.Globalization;
using Android.OS;

namespace Android.Content.Res
{
    public class Resources
    {
        public Configuration Configuration => new Configuration();
    }

    public class Configuration
    {
        public LocaleList Locales => new LocaleList(CultureInfo.CurrentUICulture);
    }
}
