/*
 * Code-behind for a calibration page that reacts to its view model's property changes. A change to
 * TotalSteps builds a row of small circles, one per step, each bound to the current step number. A
 * change to CalibrationFailed swaps the page content for a stored view when calibration has
 * failed. The constructor's subscription needs BindingContext to be an INotifyPropertyChanged
 * after InitializeComponent, or the cast throws.
 */
using System.ComponentModel;
using NIRS_brineLix_Mobile.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NIRS_brineLix_Mobile.ViewModels;
using NIRS_brineLix_Mobile.Converters.Calibration;
using Xamarin.Forms.Shapes;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalibrationView : AppBarContentPage
    {
        public CalibrationView()
        {
            InitializeComponent();
            ((INotifyPropertyChanged)BindingContext).PropertyChanged += CalibrationView_PropertyChanged;
        }

        private void CalibrationView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(CalibrationViewModel.TotalSteps))
                CreateCalibrationProgressVisualization();
            else if (e.PropertyName == nameof(CalibrationViewModel.CalibrationFailed))
                ReplaceContent();
        }

        private void CreateCalibrationProgressVisualization()
        {
            var totalSteps = (BindingContext as CalibrationViewModel).TotalSteps;
            double circleRadius;
            // Mobile platforms get smaller circles than other platforms.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                case Device.iOS:
                    circleRadius = 10;
                    break;
                default:
                    circleRadius = 15;
                    break;
            }
            for (int i = 1; i <= totalSteps; i++)
            {
                Ellipse circle = new Ellipse { HeightRequest = circleRadius, WidthRequest = circleRadius };
                // The circle's 1-based position is passed as the converter parameter, so each
                // circle's brush depends on StepNumber relative to that position.
                circle.SetBinding(Shape.FillProperty, new Binding(nameof(CalibrationViewModel.StepNumber), converter: new ProgressToBrushConverter(), converterParameter: i));
                progressStack.Children.Add(circle);
            }
        }

        private void ReplaceContent()
        {
            // Only a true flag changes anything; a change back to false leaves the current content
            // in place.
            if ((BindingContext as CalibrationViewModel).CalibrationFailed)
            {
                Content = (View)Resources["FailedCalibration"];
            }
        }
    }
}
