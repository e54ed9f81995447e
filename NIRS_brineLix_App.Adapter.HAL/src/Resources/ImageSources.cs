/*
 * Builds resource URIs for SVG images embedded in this assembly, under its Images folder.
 */
using System;

namespace NIRS_brineLix_App.Adapter.HAL.Resources
{
    internal static class ImageSources
    {
        /// <summary>
        /// The doubled braces leave a literal {0} placeholder after interpolation, which Get fills
        /// with the image name. The assembly's full name is URI-escaped before it is appended.
        /// </summary>
        private static readonly string s_imageSourceBase =
            $"resource://{typeof(ImageSources).Namespace}.Images.{{0}}.svg?assembly=" +
            Uri.EscapeUriString(typeof(ImageSources).Assembly.FullName);

        public static readonly string GenericWaitData = Get(@"GenericWaitData");
        public static readonly string ReflectanceBackgroundPiano = Get(@"ReflectanceBackgroundPiano");
        public static readonly string ReflectanceReferencePiano = Get(@"ReflectanceReferencePiano");

        public static string Get(string imageName) => string.Format(s_imageSourceBase, imageName);
    }
}
