/*
 * Keeps two app-bar elements in step with the view model set as BindingContext. The constructor
 * subscribes to its PropertyChanged event, then calls both update helpers once so values already
 * set at start are shown. The connection icon flashes while a spectrometer connection is in
 * progress. The calibration recommendation label is rebuilt from a localized template split at
 * braces, where placeholders 0 and 1 become bold spans and the rest plain spans. Every method
 * casts BindingContext to AppBarViewModel, so it must be of that type after InitializeComponent.
 */
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.UX.Models.Spectrometer;
using NIRS_brineLix_Mobile.Animations;
using NIRS_brineLix_Mobile.ViewModels;
using System;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Views
{
    public partial class AppBarView : ContentView
    {
        // ******************************************************************

        public AppBarView()
        {
            // InitializeComponent must run first, since the next line casts and subscribes to the
            // BindingContext it sets up.
            InitializeComponent();
            ((AppBarViewModel)BindingContext).PropertyChanged += AppBarView_PropertyChanged;

            // Animate now since this property may be true at app start and
            // since it doesn't change until next function trigger.
            AnimateConnectionIconIfConnecting();

            // PropertyChanged does not fire for a value already present, so the label is filled
            // once here.
            UpdateCalibrationRecommendationLabel();
        }

        // ******************************************************************

        private void AppBarView_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The two checks are independent, and any other property name is ignored.
            if (e.PropertyName == nameof(AppBarViewModel.IsConnectingSpectrometer))
            {
                AnimateConnectionIconIfConnecting();
            }
            if (e.PropertyName == nameof(AppBarViewModel.CalibrationRecommendationInfo))
            {
                UpdateCalibrationRecommendationLabel();
            }
        }

        // ******************************************************************

        private void UpdateCalibrationRecommendationLabel()
        {
            var info = ((AppBarViewModel)BindingContext).CalibrationRecommendationInfo;
            // The info is read on the calling thread, but FormattedText is assigned on the UI
            // thread, whichever thread raised the change.
            Device.BeginInvokeOnMainThread(() =>
            {
                calibrationRecommandationLabel.FormattedText = GetText(info);
            });
        }

        // ******************************************************************

        private static readonly char[] s_separators = new char[] { '{', '}' };
        private static FormattedString GetText(CalibrationRecommendationInfo info)
        {
            // Returning null clears the label when there is no info, calibration isn't
            // recommended, or the lead time is negative.
            if (info == null || !info.IsCalibrationRecommended || info.LeadTime < TimeSpan.Zero)
            {
                return null;
            }

            FormattedString formattedString = new FormattedString();

            // A zero lead time picks the immediate message, and a positive one the forewarning.
            // Splitting "Calibrate {0} within {1}." gives "Calibrate ", "0", " within ", "1", ".".
            string[] parts = (info.LeadTime == TimeSpan.Zero ?
                              AppResources.Spectrometer_CalibrationRecommandation :
                              AppResources.Spectrometer_CalibrationRecommandation_Forewarning).Split(s_separators);

            foreach (var part in parts)
            {
                switch (part)
                {
                    // The hardware name reads through info.ConnectedSpectrometer, so that must be
                    // set whenever the template holds {0}.
                    case "0":
                        formattedString.Spans.Add(new Span
                        {
                            Style = (Style)Application.Current.Resources["Style_Span_Transparent-Bold-Micro-Black"],
                            Text = info.ConnectedSpectrometer.HardwareInfo.HardwareName
                        });
                        break;

                    // TotalMinutes is a double, so a 90-second lead time passes 1.5 to
                    // Common_xMinutes.
                    case "1":
                        formattedString.Spans.Add(new Span
                        {
                            Style = (Style)Application.Current.Resources["Style_Span_Transparent-Bold-Micro-Black"],
                            Text = string.Format(AppResources.Common_xMinutes, info.LeadTime.TotalMinutes)
                        });
                        break;

                    // Text outside braces is kept as it is, including an empty piece when the
                    // template starts or ends with a placeholder.
                    default:
                        formattedString.Spans.Add(new Span
                        {
                            Style = (Style)Application.Current.Resources["Style_Span_Transparent-None-Micro-Black"],
                            Text = part
                        });
                        break;
                }
            }
            return formattedString;
        }


        // ******************************************************************

        private void AnimateConnectionIconIfConnecting()
        {
            var vm = ((AppBarViewModel)BindingContext);

            if (vm.IsConnectingSpectrometer)
            {
                var animation = new FlashingAnimation(connectionIcon);
                // The lambda reads the view model flag each time it is called, rather than a value
                // captured now.
                animation.Run(() => vm.IsConnectingSpectrometer);
            }
        }
    }

    // ********************************************************************
}
