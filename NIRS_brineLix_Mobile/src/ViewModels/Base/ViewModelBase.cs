/*
 * Shared base for view models: it handles property change notification, default lifecycle hooks,
 * back-button navigation, and a cached list of commands whose can-execute state is re-evaluated on
 * the main thread. Property setters go through SetProperty, which stores a value only when it
 * differs and then raises PropertyChanged. SetPropertyAndRefreshCommands also re-evaluates every
 * command property. The command list is built by reflection on the first refresh and reused
 * afterwards, so commands must be assigned before any refresh runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Services.Navigation;

namespace NIRS_brineLix_Mobile.ViewModels.Base
{
    public abstract class ViewModelBase : System.ComponentModel.INotifyPropertyChanged
    {
        protected readonly INavigationService _navigationService;
        protected readonly IThreadService _threadService;

        /// <summary>
        /// Filled on the first RefreshCommands call with the values of the public IAppCommand
        /// properties. It stays null until then.
        /// </summary>
        private List<IAppCommand> _commands;

        private bool _isAppBarEnabled = true;
        private bool _showHomeButton = true;
        private string _title = "";

        public ViewModelBase(
            INavigationService navigationService,
            IThreadService threadService)
        {
            _navigationService = navigationService;
            _threadService = threadService;

            // This default action command can never execute. Derived classes override
            // ActionCommand to supply a working one.
            ActionCommand = new AppCommand(() => { },() => false);
        }

        public bool IsAppBarEnabled
        {
            get => _isAppBarEnabled;
            set => SetProperty(ref _isAppBarEnabled, value);
        }

        public bool ShowHomeButton
        {
            get => _showHomeButton;
            set => SetProperty(ref _showHomeButton, value);
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public virtual IAppCommand ActionCommand { get; }

        public virtual void Initialize(object navigationData) { }

        public virtual Task InitializeAsync(object navigationData)
        {
            return Task.CompletedTask;
        }

        public virtual void Terminate() { }

        public virtual void OnResume() { }

        public virtual void OnPause() { }

        /// <summary>
        /// Returns true when the press was handled by navigating back. Returns false when there is
        /// no page to go back to.
        /// </summary>
        public virtual bool OnBackButtonPressed()
        {
            if (_navigationService.CanNavigateBack())
            {
                _navigationService.NavigateBack();
                return true;
            }

            return false;
        }

        /// <summary>
        /// The default equality comparer decides whether anything changes. Setting Title to the
        /// string it already holds returns false, skips onChanged and raises no PropertyChanged.
        /// When the value does change, onChanged runs before the notification.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, Action onChanged=null, [CallerMemberName]string propertyName="")
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            InvokePropertyChanged(propertyName);
            return true;
        }

        protected bool SetPropertyAndRefreshCommands<T>(ref T backingStore, T value, Action onChanged=null, [CallerMemberName]string propertyName="")
        {
            bool result = SetProperty(ref backingStore, value, onChanged, propertyName);

            if (result)
            {
                RefreshCommands();
            }

            return result;
        }

        protected void RefreshCommands()
        {
            if (_commands == null)
            {
                RegisterAppCommands();
            }

            // The re-evaluation is posted to the main thread, so it runs asynchronously after this
            // method has returned.
            _threadService.BeginInvokeOnMainThread(() =>
            {
                _commands.ForEach(command => command.ChangeCanExecute());
            });

            void RegisterAppCommands()
            {
                // Only properties declared with exactly the type IAppCommand match. Each getter is
                // read once on this instance, so a command property that is later given a new
                // object is not refreshed.
                _commands = GetType().GetProperties()
                    .Where(property => property.PropertyType == typeof(IAppCommand))
                    .Select(property => (IAppCommand)property.GetMethod.Invoke(this, new object[0]))
                    .ToList();
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void InvokePropertyChanged([CallerMemberName] string propertyName="")
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
