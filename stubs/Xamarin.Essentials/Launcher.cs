// Stand-in for Xamarin.Essentials.Browser and Email: prints what the phone would open.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Browser
    {
        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri));

        public static Task OpenAsync(Uri uri)
        {
            Console.WriteLine($"[browser] would open {uri.AbsoluteUri}");
            return Task.CompletedTask;
        }
    }

    public static class Email
    {
        public static Task ComposeAsync(string subject, string body, params string[] to)
        {
            Console.WriteLine($"[e-mail] would compose to {string.Join(", ", to ?? new string[0])}, subject: {subject}{Environment.NewLine}{body}");
            return Task.CompletedTask;
        }
    }
}
