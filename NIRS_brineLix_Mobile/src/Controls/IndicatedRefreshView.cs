/*
 * RefreshView whose pull-to-refresh command is held back while a delete or a load is in progress.
 * The base Command is replaced once with an internal command, and the public Command property
 * hides it and only stores the caller's command. IsDeleting and IsLoading each drive the refresh
 * indicator and disable the content while true.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Controls
{
    /// <inheritdoc />
    public class IndicatedRefreshView : RefreshView
    {
        #region Fields

        /// <summary>
        /// Copy of the bound Command, kept by the property-changed callback so ExecuteCommand can
        /// call it without going through the hidden property.
        /// </summary>
        private ICommand _command;

        #endregion

        #region Properties

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
            nameof(Command),
            typeof(ICommand),
            typeof(IndicatedRefreshView),
            null,
            BindingMode.TwoWay,
            propertyChanged: OnCommandPropertyChanged);

        public static readonly BindableProperty IsDeletingProperty = BindableProperty.Create(
            nameof(IsDeleting),
            typeof(bool),
            typeof(IndicatedRefreshView),
            null,
            BindingMode.TwoWay,
            propertyChanged: OnIsDeletingPropertyChanged);

        public static readonly BindableProperty IsLoadingProperty = BindableProperty.Create(
            nameof(IsLoading),
            typeof(bool),
            typeof(IndicatedRefreshView),
            null,
            BindingMode.TwoWay,
            propertyChanged: OnIsLoadingPropertyChanged);

        #endregion

        #region Constructor

        public IndicatedRefreshView()
        {
            // The base command always points at ExecuteCommand; setting the public Command never
            // replaces it.
            base.Command = new Command(ExecuteCommand);
        }

        #endregion

        #region Methods

        private static void OnCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((IndicatedRefreshView)bindable)._command = newValue as ICommand;
        }

        /// <summary>
        /// Both flags write the same IsRefreshing and Content.IsEnabled, so whichever flag changed
        /// last decides them.
        /// </summary>
        private static void OnIsDeletingPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var refreshView = (RefreshView)bindable;

            if (newValue is bool)
            {
                var isDeleting = (bool)newValue;
                refreshView.IsRefreshing = isDeleting;
                refreshView.Content.IsEnabled = !isDeleting;
            }
        }

        private static void OnIsLoadingPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var refreshView = (RefreshView)bindable;

            if (newValue is bool)
            {
                var isLoading = (bool)newValue;
                refreshView.IsRefreshing = isLoading;
                refreshView.Content.IsEnabled = !isLoading;
            }
        }

        /// <summary>
        /// A refresh started while IsDeleting or IsLoading is true is dropped rather than queued.
        /// </summary>
        private void ExecuteCommand()
        {
            if (IsDeleting || IsLoading)
            {
                return;
            }

            // CommandParameter here is the base RefreshView property; a null command makes this a
            // no-op.
            _command?.Execute(CommandParameter);
        }

        #endregion

        #region Register Getters Setters

        public new ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public bool IsDeleting
        {
            get => (bool)GetValue(IsDeletingProperty);
            set => SetValue(IsDeletingProperty, value);
        }

        public bool IsLoading
        {
            get => (bool)GetValue(IsLoadingProperty);
            set => SetValue(IsLoadingProperty, value);
        }

        #endregion
    }
}
