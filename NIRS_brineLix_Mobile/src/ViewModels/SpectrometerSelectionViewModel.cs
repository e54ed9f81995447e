/*
 * Lists the spectrometers found by the searcher and lets the user start a search or connect to
 * one. Two busy flags are kept in step with the searcher's and connection handler's events.
 * Subscriptions are made in the constructor and removed in Terminate, so the searcher and handler
 * keep this instance reachable until Terminate runs. The flags feed the can-execute checks: no
 * search can start while a search or connection is running, and no connection can start while
 * another is in progress. The remaining commands only navigate to related spectrometer pages.
 */
using System;
using System.Collections.ObjectModel;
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

    public class SpectrometerSelectionViewModel : ViewModelBase
    {
		// Private variables

		private readonly ISpectrometerConnectionProcessHandler _spectrometerConnectionProcessHandler;
        private readonly ISpectrometerSearcher _spectrometerSearcher;

        /// <summary>
        /// The searcher's own collection is taken by reference. Items it adds or removes therefore
        /// appear here through change notifications, without the property being reassigned.
        /// </summary>
        private ReadOnlyObservableCollection<Spectrometer> _availableSpectrometers;
        /// <summary>
        /// Starts false and is changed only by the searcher's events. The connecting flag, by
        /// contrast, is seeded from the handler's current state.
        /// </summary>
        private bool _isSearchingSpectrometers;
        private bool _isConnectingSpectrometer;

		

		// Constructors

		public SpectrometerSelectionViewModel(INavigationService navigationService, ISpectrometerConnectionProcessHandler spectrometerConnectionProcessHandler,
											  ISpectrometerSearcher spectrometerSearcher, IThreadService threadService) : base(navigationService, threadService)
		{
			_spectrometerConnectionProcessHandler = spectrometerConnectionProcessHandler;
            _spectrometerSearcher = spectrometerSearcher;

			Title = AppResources.Settings;

            _availableSpectrometers = spectrometerSearcher.AvailableSpectrometers;
            // Seeded from the handler, so a connection already running when the page opens keeps
            // the commands disabled. The field is set directly because the commands do not exist
            // yet.
            _isConnectingSpectrometer = _spectrometerConnectionProcessHandler.IsConnectingSpectrometer;

			NavigateBackCommand = new AppCommand(async () => await ExecuteNavigateBackCommand());
			NavigateToKnownSpectrometersCommand = new AppCommand(async () => await ExecuteNavigateToKnownSpectrometersCommand());
			NavigateToConnectedSpectrometersCommand = new AppCommand(async () => await ExecuteNavigateToConnectedSpectrometersCommand());
			SearchSpectrometersCommand = new AppCommand(async () => await ExecuteSearchSpectrometersCommand(), CanExecuteSearchSpectrometersCommand);
            ConnectSpectrometerCommand = new AppCommand<Spectrometer>(async (s) => await ExecuteConnectSpectrometerCommand(s), CanExecuteConnectSpectrometerCommand);

            // Registered after the commands are created, since each handler sets a flag whose
            // setter refreshes those commands.
            RegisterEventHandlers();
		}
        
        
        // Event handlers
        
        private void RegisterEventHandlers()
        {
            _spectrometerSearcher.SpectrometerSearchStarted += SpectrometerSearcher_SpectrometerSearchStarted;
            _spectrometerSearcher.SpectrometerSearchFinished += SpectrometerSearcher_SpectrometerSearchFinished;
            _spectrometerSearcher.SpectrometerSearchFailed += SpectrometerSearcher_SpectrometerSearchFailed;
            
            _spectrometerConnectionProcessHandler.SpectrometerConnectionStarted += SpectrometerConnectionProcessHandler_SpectrometerConnectionStarted;
            _spectrometerConnectionProcessHandler.SpectrometerConnectionFinished += SpectrometerConnectionProcessHandler_SpectrometerConnectionFinished;
        }

        /// <summary>
        /// Must mirror RegisterEventHandlers exactly. Removing a handler that was never added does
        /// nothing, but leaving one out keeps this instance subscribed.
        /// </summary>
        private void DeregisterEventHandlers()
        {
            _spectrometerSearcher.SpectrometerSearchStarted -= SpectrometerSearcher_SpectrometerSearchStarted;
            _spectrometerSearcher.SpectrometerSearchFinished -= SpectrometerSearcher_SpectrometerSearchFinished;
            _spectrometerSearcher.SpectrometerSearchFailed -= SpectrometerSearcher_SpectrometerSearchFailed;

            _spectrometerConnectionProcessHandler.SpectrometerConnectionStarted -= SpectrometerConnectionProcessHandler_SpectrometerConnectionStarted;
            _spectrometerConnectionProcessHandler.SpectrometerConnectionFinished -= SpectrometerConnectionProcessHandler_SpectrometerConnectionFinished;
        }
        
        private void SpectrometerSearcher_SpectrometerSearchStarted(object sender, EventArgs e)
        {
            IsSearchingSpectrometers = true;
        }
        
        private void SpectrometerSearcher_SpectrometerSearchFinished(object sender, EventArgs e)
        {
            IsSearchingSpectrometers = false;
        }

        /// <summary>
        /// A failed search clears the flag just as a finished one does, so the Search command can
        /// run again for a retry.
        /// </summary>
        private void SpectrometerSearcher_SpectrometerSearchFailed(object sender, EventArgs e)
        {
            IsSearchingSpectrometers = false;
        }

        private void SpectrometerConnectionProcessHandler_SpectrometerConnectionStarted(object sender, EventArgs e)
        {
            IsConnectingSpectrometer = true;
        }

        private void SpectrometerConnectionProcessHandler_SpectrometerConnectionFinished(object sender, EventArgs e)
        {
            IsConnectingSpectrometer = false;
        }
        
		
		// Application lifecycle

		public override void Terminate()
        {
            // The only place the subscriptions are removed; until it runs, the searcher and
            // connection handler keep updating this instance's flags.
            DeregisterEventHandlers();
        }
        
        
        // Properties
        
        public ReadOnlyObservableCollection<Spectrometer> AvailableSpectrometers
        {
            get => _availableSpectrometers;
            set => SetProperty(ref _availableSpectrometers, value);
        }
        
        public bool IsSearchingSpectrometers
        {
            get => _isSearchingSpectrometers;
            set => SetPropertyAndRefreshCommands(ref _isSearchingSpectrometers, value);
        }

        public bool IsConnectingSpectrometer
        {
            get => _isConnectingSpectrometer;
            set => SetPropertyAndRefreshCommands(ref _isConnectingSpectrometer, value);
        }
		
		
		
		// Commands

		public IAppCommand NavigateBackCommand { get; }

		private async Task ExecuteNavigateBackCommand()
		{
			await _navigationService.NavigateBack();
		}

		public IAppCommand NavigateToKnownSpectrometersCommand { get; }

		private async Task ExecuteNavigateToKnownSpectrometersCommand()
		{
            await _navigationService.NavigateTo<KnownSpectrometersViewModel>();
		}

        public IAppCommand NavigateToConnectedSpectrometersCommand { get; }

        private async Task ExecuteNavigateToConnectedSpectrometersCommand()
        {
            await _navigationService.NavigateTo<ConnectedSpectrometersViewModel>();
        }

        public IAppCommand SearchSpectrometersCommand { get; }

        private async Task ExecuteSearchSpectrometersCommand()
        {
            // The command only starts the search. IsSearchingSpectrometers changes through the
            // search started, finished and failed events, not here.
            await _spectrometerSearcher.StartSpectrometerSearch();
        }

		private bool CanExecuteSearchSpectrometersCommand()
		{
			// Example: while a connection runs, IsConnectingSpectrometer is true and this returns
			// false even if no search is active.
			return !IsSearchingSpectrometers && !IsConnectingSpectrometer;
		}

        public IAppCommand ConnectSpectrometerCommand { get; }

        private async Task ExecuteConnectSpectrometerCommand(Spectrometer spectrometer)
        {
            await _spectrometerConnectionProcessHandler.ConnectSpectrometer(spectrometer);
        }

        /// <summary>
        /// The spectrometer argument is ignored: only one connection at a time is allowed,
        /// whichever device is chosen.
        /// </summary>
        private bool CanExecuteConnectSpectrometerCommand(Spectrometer spectrometer)
        {
            return !IsConnectingSpectrometer;
        }
    }
}
