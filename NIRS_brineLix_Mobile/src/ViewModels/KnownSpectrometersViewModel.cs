using System.Collections.Generic;
using System.Threading.Tasks;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Helpers.Spectrometer;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.ViewModels
{
    /// <summary>
    /// The list of known spectrometers; one opens its details. The list is read again whenever the
    /// page shows, so a spectrometer removed on the details page is gone on return.
    /// </summary>
    public class KnownSpectrometersViewModel : ViewModelBase
    {
        private readonly IKnownSpectrometerManager _knownSpectrometerManager;

        private List<KnownSpectrometer> _knownSpectrometers;

        public KnownSpectrometersViewModel(IKnownSpectrometerManager knownSpectrometerManager, INavigationService navigationService, IThreadService threadService)
            : base(navigationService, threadService)
        {
            _knownSpectrometerManager = knownSpectrometerManager;

            Title = AppResources.Settings;

            NavigateBackCommand = new AppCommand(async () => await _navigationService.NavigateBack());
            NavigateToKnownSpectrometerCommand = new AppCommand<KnownSpectrometer>(async knownSpectrometer => await ExecuteNavigateToKnownSpectrometerCommand(knownSpectrometer));
        }

        public override void OnResume()
        {
            KnownSpectrometers = _knownSpectrometerManager.GetKnownSpectrometers();
        }

        public List<KnownSpectrometer> KnownSpectrometers
        {
            get => _knownSpectrometers;
            set => SetProperty(ref _knownSpectrometers, value);
        }

        public IAppCommand NavigateBackCommand { get; }

        public IAppCommand NavigateToKnownSpectrometerCommand { get; }

        private Task ExecuteNavigateToKnownSpectrometerCommand(KnownSpectrometer knownSpectrometer)
        {
            return _navigationService.NavigateTo<KnownSpectrometerViewModel>(knownSpectrometer);
        }
    }
}
