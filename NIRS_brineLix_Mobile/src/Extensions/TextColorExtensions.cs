/*
 * Converts a TextColor level to black with an opacity read from the application resources, so the
 * Lighter, Normal and Darker levels differ only in their alpha value.
 */
using System.Collections.Generic;
using NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Extensions
{
    public static class TextColorExtensions
    {
        /// <summary>
        /// Filled once, the first time the class is used, from three alpha values in
        /// Application.Current.Resources. Application.Current must already exist and each key must
        /// hold a boxed double, or the static initializer throws and the type stays unusable. Later
        /// changes to those resources are not picked up.
        /// </summary>
        private static readonly Dictionary<TextColor, Color> s_colorByTextColor = new()
                                                                                  {
                                                                                          {
                                                                                                  TextColor.Lighter,
                                                                                                  Color.FromRgba(0.0, 0.0, 0.0, (double) Application.Current.Resources["AlphaChannel_Lighter"])
                                                                                          },
                                                                                          {
                                                                                                  TextColor.Normal,
                                                                                                  Color.FromRgba(0.0, 0.0, 0.0, (double) Application.Current.Resources["AlphaChannel_Normal"])
                                                                                          },
                                                                                          {
                                                                                                  TextColor.Darker,
                                                                                                  Color.FromRgba(0.0, 0.0, 0.0, (double) Application.Current.Resources["AlphaChannel_Darker"])
                                                                                          }
                                                                                  };

        public static Color ToColor(this TextColor @this)
        {
            // A value without an entry, such as an undefined enum value, falls back to the Normal
            // colour.
            if (!s_colorByTextColor.TryGetValue(@this, out Color value))
            {
                return s_colorByTextColor[TextColor.Normal];
            }

            return value;
        }
    }
}
