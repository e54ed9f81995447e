// Stand-in for the Android head (MainActivity): sets up the platform as Forms.Init does, registers NIRS_brineLix_Mobile.Droid's IoC
// composition as the IDependencies the app's ViewModelLocator asks DependencyService for, loads and starts the
// App, and passes typed lines on.
using System;
using NIRS_brineLix_App.IoC;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Host
{
    public static class Program
    {
        public static void Main()
        {
            var host = new HostApp(Console.Out);
            Console.WriteLine(HostApp.Help);
            Start(host);
            string line;
            while ((line = Console.ReadLine()) != null && host.Input(line))
            {
            }
        }

        /// <summary>What MainActivity.OnCreate does: the app's dependencies, then LoadApplication(new App()).</summary>
        public static void Start(HostApp host)
        {
            DependencyService.Register<IDependencies, Droid.IoC.Dependencies>();
            host.Start(() => new App());
        }
    }
}
