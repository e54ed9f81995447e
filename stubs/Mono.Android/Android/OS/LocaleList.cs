// Stand-in for Android.OS.LocaleList (Mono.Android): the cultures of this machine, most preferred first.
using System.Collections.Generic;
using System.Globalization;
using Java.Util;

namespace Android.OS
{
    public class LocaleList
    {
        private readonly List<Locale> _locales = new List<Locale>();

        public LocaleList(params CultureInfo[] cultures)
        {
            foreach (var culture in cultures)
                _locales.Add(new Locale(culture));
        }

        public Locale Get(int index) => index < _locales.Count ? _locales[index] : null;
    }
}
