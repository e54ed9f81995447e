/*
 * Maps each result-style FontSize to a point size read from the application's resources. The table
 * is built on the type's first use, so the resources must be loaded by then.
 */
using System.Collections.Generic;
using NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Extensions
{
    public static class FontSizeExtensions
    {
        private static readonly Dictionary<FontSize, double> s_doubleByFontSize = new Dictionary<FontSize, double>
        {
            {FontSize.XS, (double) Application.Current.Resources["FontSizeNano"]},
            {FontSize.SM, (double) Application.Current.Resources["FontSizeMicro"]},
            {FontSize.Normal, (double) Application.Current.Resources["FontSizeSmall"]},
            {FontSize.LG, (double) Application.Current.Resources["FontSizeMedium"]},
            {FontSize.XL, (double) Application.Current.Resources["FontSizeLarge"]}
        };

        public static double ToDouble(this FontSize @this)
        {
            // Any value without an entry falls back to the Normal size, which reads
            // "FontSizeSmall".
            return s_doubleByFontSize.TryGetValue(@this, out double value) ? value : s_doubleByFontSize[FontSize.Normal];
        }
    }
}
