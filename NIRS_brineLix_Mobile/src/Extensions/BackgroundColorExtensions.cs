/*
 * Maps each result-style BackgroundColor to a Xamarin.Forms Color read from the application's
 * resource dictionary. The table is built once, on the type's first use, so Application.Current
 * and its resources must be loaded by then. A resource that is not a Color makes that first use
 * throw.
 */
using System.Collections.Generic;
using NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Extensions
{
    public static class BackgroundColorExtensions
    {
        /// <summary>
        /// Accent reads its color from "BrinelixGreen"; every other entry reads a resource named
        /// after itself.
        /// </summary>
        private static readonly Dictionary<BackgroundColor, Color> s_colorByBackgroundColor = new Dictionary<BackgroundColor, Color>
        {
            {BackgroundColor.Normal, (Color) Application.Current.Resources["Color_Normal"]},
            {BackgroundColor.Primary, (Color) Application.Current.Resources["Color_Primary"]},
            {BackgroundColor.PrimaryLighter, (Color) Application.Current.Resources["Color_Primary_Lighter"]},
            {BackgroundColor.PrimaryDarker, (Color) Application.Current.Resources["Color_Primary_Darker"]},
            {BackgroundColor.Accent, (Color) Application.Current.Resources["BrinelixGreen"]},
            {BackgroundColor.AccentLighter, (Color) Application.Current.Resources["Color_Accent_Lighter"]},
            {BackgroundColor.AccentDarker, (Color) Application.Current.Resources["Color_Accent_Darker"]},
            {BackgroundColor.Warn, (Color) Application.Current.Resources["Color_Warn"]},
            {BackgroundColor.WarnLighter, (Color) Application.Current.Resources["Color_Warn_Lighter"]},
            {BackgroundColor.WarnDarker, (Color) Application.Current.Resources["Color_Warn_Darker"]}
        };

        public static Color ToColor(this BackgroundColor @this)
        {
            // Any value with no entry, such as an integer cast to the enum, gets the Normal color
            // instead of throwing.
            return s_colorByBackgroundColor.TryGetValue(@this, out Color value) ? value : s_colorByBackgroundColor[BackgroundColor.Normal];
        }
    }
}
