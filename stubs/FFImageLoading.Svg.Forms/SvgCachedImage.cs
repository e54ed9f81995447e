// Stand-in for FFImageLoading.Svg.Forms.SvgCachedImage (package not served): a view that names an SVG by a
// "resource://<resource name>?assembly=<assembly name>" source, or by a file path, and opens it on request.
using System;
using System.IO;
using System.Reflection;
using Xamarin.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(
            nameof(Source), typeof(string), typeof(SvgCachedImage));

        public string Source
        {
            get => (string)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        /// <summary>Opens the SVG that Source names; null when there is none.</summary>
        public Stream OpenSource()
        {
            string source = Source;
            if (string.IsNullOrEmpty(source))
                return null;
            if (!source.StartsWith("resource://", StringComparison.Ordinal))
                return File.Exists(source) ? File.OpenRead(source) : null;

            string[] parts = source.Substring("resource://".Length).Split(new[] { "?assembly=" }, 2, StringSplitOptions.None);
            if (parts.Length < 2)
                return null;
            return Assembly.Load(new AssemblyName(Uri.UnescapeDataString(parts[1]))).GetManifestResourceStream(parts[0]);
        }
    }
}
