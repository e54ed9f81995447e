/*
 * Builds the home screen's set of tappable use-case icons from the view model, and swaps the
 * background image between portrait and landscape versions. The constructor picks the UWP or
 * default background and icon layout, then subscribes to size and view-model changes. Whenever the
 * view model reports a new UseCases value, the icons are cleared and rebuilt on the main thread.
 */
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_Mobile.Templates.ContentViews;
using NIRS_brineLix_Mobile.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.ComponentModel;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeView
    {
        private Image _background;

        /// <summary>
        /// Null until the first size change, so the first call always sets the background; after
        /// that it reloads only when the orientation flips.
        /// </summary>
        private bool? _isPortrait;
        private Layouts.WrapLayout _useCaseIcons;

        public HomeView()
        {
            InitializeComponent();
            // Every later use goes through these fields, so no other code needs to check the
            // platform.
            _background = Device.RuntimePlatform == "UWP" ? background_uwp : background;
            _useCaseIcons = Device.RuntimePlatform == "UWP" ? useCaseIcons_uwp : useCaseIcons;
            SizeChanged += OnSizeChanged;
            ((INotifyPropertyChanged)BindingContext).PropertyChanged += HomeView_PropertyChanged;
            // The cast throws if the binding context is not a HomeViewModel.
            AddUseCasesToHomeScreen((HomeViewModel)BindingContext);
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            // A square size, where Height equals Width, counts as landscape.
            bool isPortrait = Height > Width;
            if (!_isPortrait.HasValue || _isPortrait != isPortrait)
            {
                _isPortrait = isPortrait;
                _background.Source = ImageSource.FromFile(_isPortrait.Value ? "background_portrait.png" : "background_landscape.png");
            }
        }

        private void HomeView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(!(sender is HomeViewModel homeViewModel))
            {
                return;
            }
            if (e.PropertyName == nameof(homeViewModel.UseCases))
            {
                // Clearing before adding keeps the old icons from staying next to the new ones.
                Device.BeginInvokeOnMainThread(() =>
                {
                    ClearAllUseCasesFromHomeScreen();
                    AddUseCasesToHomeScreen(homeViewModel);
                });
            }
        }

        private void ClearAllUseCasesFromHomeScreen()
        {
            _useCaseIcons.Children.Clear();
        }

        private void AddUseCasesToHomeScreen(HomeViewModel homeViewModel)
        {
            var useCases = homeViewModel.UseCases;
            var navigationCommand = homeViewModel.NavigateCommand;
            foreach (var useCase in useCases)
            {
                AddUseCaseToHomeScreen(navigationCommand, useCase);
            }
        }

        private void AddUseCaseToHomeScreen(System.Windows.Input.ICommand navigationCommand, UseCase useCase)
        {
            UseCaseIcon useCaseIcon = new UseCaseIcon() { UseCase = useCase };
            // Each icon shares one command, and passing its use case as the parameter tells the
            // command which icon was tapped.
            useCaseIcon.GestureRecognizers.Add(new TapGestureRecognizer() { Command = navigationCommand, CommandParameter = useCase });
            AttachedProperties.Automation.BindableObject.SetBaseConventionTemplate(useCaseIcon, "button:HomeView.UseCase");
            _useCaseIcons.Children.Add(useCaseIcon);
        }
    }
}
