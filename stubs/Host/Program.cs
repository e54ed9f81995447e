// Stand-in for the Android head (MainActivity): sets up the platform, starts the app and passes typed lines on.
using System;

namespace NIRS_brineLix_Mobile.Host
{
    public static class Program
    {
        public static void Main()
        {
            var host = new HostApp(Console.Out);
            Console.WriteLine(HostApp.Help);
            string line;
            while ((line = Console.ReadLine()) != null && host.Input(line))
            {
            }
        }
    }
}
