/*
 * Code-behind for a compiled-XAML page built on CustomContentPage, with no logic beyond loading
 * its markup.
 */
using NIRS_brineLix_Mobile.Controls;
using NIRS_brineLix_Mobile.Pages;
using NIRS_brineLix_Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MeasurementView : CustomContentPage
    {
        public MeasurementView()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
