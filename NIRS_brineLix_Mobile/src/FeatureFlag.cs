/*
 * Holds fixed on/off switches as static readonly booleans, alongside an empty partial App class
 * extending Application.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile
{
    public partial class App : Application
    {

    }

    public static class FeatureFlag
    {
        public static readonly bool ShowHealthApp = false;
        public static readonly bool ShowApplicationSettings = false;
        public static readonly bool ShowQuickViewBehavior = true;
    }
}
