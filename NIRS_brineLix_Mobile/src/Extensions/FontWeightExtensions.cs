/*
 * Maps a display-template FontWeight to Xamarin.Forms FontAttributes: Bold becomes Bold, and
 * Normal or any other value becomes None.
 */
using NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Extensions
{
    public static class FontWeightExtensions
    {
        public static FontAttributes ToFontAttributes(this FontWeight @this) => @this switch
        {
                FontWeight.Normal => FontAttributes.None,
                FontWeight.Bold   => FontAttributes.Bold,
                _                 => FontAttributes.None
        };
    }
}
