/*
 * Shows the spectrometers known to the connected spectrometer manager and which one is active, and
 * opens a detail page for a chosen one. Both values are read from the manager in the constructor.
 * The collection is the manager's read-only observable collection, while the active spectrometer
 * is kept current by handling ActiveSpectrometerChanged. That subscription is made in the
 * constructor and removed only in Terminate, so Terminate must be called for the manager to stop
 * referencing this view model.
 */
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Events.Spectrometer;
using NIRS_brineLix_App.UX.Helpers.Spectrometer;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Services.Navigation;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace NIRS_brineLix_Mobile.ViewModels
{
	public class ConnectedSpectrometersViewModel : ViewModels.Base.ViewModelBase
	{
		private readonly IConnectedSpectrometerManager _connectedSpectrometerManager;

        /// <summary>
        /// Starts as a snapshot taken at construction and is replaced whenever the manager raises
        /// ActiveSpectrometerChanged.
        /// </summary>
        private ConnectedSpectrometer _activeSpectrometer;
		/// <summary>
		/// Holds the manager's collection itself, so additions and removals there are visible to
		/// bindings without reassigning this property.
		/// </summary>
		private ReadOnlyObservableCollection<ConnectedSpectrometer> _connectedSpectrometers;

		public ConnectedSpectrometersViewModel(IConnectedSpectrometerManager connectedSpectrometerManager, INavigationService navigationService, IThreadService threadService) : base(navigationService, threadService)
		{
			_connectedSpectrometerManager = connectedSpectrometerManager;

			Title = AppResources.Settings;

			_activeSpectrometer = _connectedSpectrometerManager.ActiveSpectrometer;
			_connectedSpectrometers = _connectedSpectrometerManager.ConnectedSpectrometers;

            NavigateBackCommand = new AppCommand(async () => await ExecuteNavigateBackCommand());
			NavigateToConnectedSpectrometerCommand = new AppCommand<ConnectedSpectrometer>(async (ConnectedSpectrometer c) => await ExecuteNavigateToConnectedSpectrometerCommand(c));

			RegisterEventHandlers();
		}

		private void RegisterEventHandlers()
		{
			_connectedSpectrometerManager.ActiveSpectrometerChanged += ConnectedSpectrometerManager_ActiveSpectrometerChanged;
		}

        private void DeregisterEventHandlers()
        {
            _connectedSpectrometerManager.ActiveSpectrometerChanged -= ConnectedSpectrometerManager_ActiveSpectrometerChanged;
        }

		#region Events

		private void ConnectedSpectrometerManager_ActiveSpectrometerChanged(object sender, ActiveSpectrometerChangedEventArgs e)
		{
			// The event argument carries the new active spectrometer, and assigning it through the
			// property notifies bindings.
			ActiveSpectrometer = e.ActiveSpectrometer;
		}
        
        #endregion

        #region Base View Model Members

		public override void Terminate()
		{
			DeregisterEventHandlers();
		}

        #endregion
        
		#region Properties

		public ConnectedSpectrometer ActiveSpectrometer
		{
			get => _activeSpectrometer;
			set => SetProperty(ref _activeSpectrometer, value);
		}

		public ReadOnlyObservableCollection<ConnectedSpectrometer> ConnectedSpectrometers
		{
			get => _connectedSpectrometers;
			set => SetProperty(ref _connectedSpectrometers, value);
		}

		#endregion
		
		#region Commands

		#region NavigateBack

		public IAppCommand NavigateBackCommand { get; }

		private async Task ExecuteNavigateBackCommand()
		{
			await _navigationService.NavigateBack();
		}

		#endregion

		#region NavigateToConnectedSpectrometer

		public IAppCommand NavigateToConnectedSpectrometerCommand { get; }

		/// <summary>
		/// The chosen spectrometer is passed as navigation data to the detail view model.
		/// </summary>
		private async Task ExecuteNavigateToConnectedSpectrometerCommand(ConnectedSpectrometer connectedSpectrometer)
		{
            await _navigationService.NavigateTo<ConnectedSpectrometerViewModel>(connectedSpectrometer);
        }

		#endregion

        #endregion
	}
}
