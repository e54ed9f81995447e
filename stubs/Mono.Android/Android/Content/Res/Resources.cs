// Stand-in for Android.Content.Res.Resources and Configuration (Mono.Android): the phone's locales are this
// machine's UI culture; the app's resources are the files Resources/<type>/<name>.<ext> beside the program (the APK's
// res/, the only package here), with ids given out as they are first looked up.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.Graphics.Drawables;
using Android.OS;

namespace Android.Content.Res
{
    public class Resources
    {
        private const int FirstId = 0x7f000000;
        private static readonly string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        private static readonly List<string> Files = new List<string>();

        public Configuration Configuration => new Configuration();

        /// <summary>The id of the named resource of that type, 0 where the app has none.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            var folder = Path.Combine(Folder, defType);
            var file = Directory.Exists(folder) ? Directory.GetFiles(folder, name + ".*").FirstOrDefault() : null;
            if (file == null)
                return 0;
            lock (Files)
            {
                if (!Files.Contains(file))
                    Files.Add(file);
                return FirstId + Files.IndexOf(file);
            }
        }

        public Drawable GetDrawable(int id)
        {
            lock (Files)
                return new BitmapDrawable(this, Files[id - FirstId]);
        }
    }

    public class Configuration
    {
        public LocaleList Locales => new LocaleList(CultureInfo.CurrentUICulture);
    }
}
