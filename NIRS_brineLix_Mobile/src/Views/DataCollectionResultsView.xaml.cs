/*
 * Shows data collection results: the spectra plot gets a repeating palette, and while the page is
 * visible it listens to its view model so that a NewRecordsCount change scrolls the measurements
 * list to the top. The handler is attached on appearing and detached on disappearing.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DataCollectionResultsView : Pages.AppBarContentPage {
        public DataCollectionResultsView() {
            InitializeComponent();

            this.spectra.ColorProvider = new Plots.Colors.RepeatAllProvider(Plots.Colors.CustomOxyPalettes.Spectra);
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            ((ViewModels.Base.ViewModelBase)this.BindingContext).PropertyChanged += DataCollectionResultsView_PropertyChanged;
        }

        /// <summary>
        /// Detaching here balances OnAppearing, so a hidden page no longer reacts to view model
        /// changes.
        /// </summary>
        protected override void OnDisappearing() {
            base.OnDisappearing();
            ((ViewModels.Base.ViewModelBase)this.BindingContext).PropertyChanged -= DataCollectionResultsView_PropertyChanged;
        }

        private void DataCollectionResultsView_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == "NewRecordsCount") {
                // The scroll runs on the UI thread because the change event may be raised from
                // elsewhere.
                Device.BeginInvokeOnMainThread(() => {
                    this.measurements.ScrollTo(index: 0, position: ScrollToPosition.MakeVisible, animate: true);
                });
            }
        }
    }
    }
