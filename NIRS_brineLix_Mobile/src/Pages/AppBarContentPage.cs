using System;
using NIRS_brineLix_Mobile.Events.Keyboard;
using NIRS_brineLix_Mobile.Models.Keyboard;
using NIRS_brineLix_Mobile.Views;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Pages
{
    /// <summary>
    /// A page shown inside the app bar (AppBarView as control template); title and app bar state
    /// come from the view model.
    /// </summary>
    public class AppBarContentPage : CustomContentPage, IKeyboardAware
    {
        public static readonly BindableProperty IsAppBarEnabledProperty =
            BindableProperty.Create(nameof(IsAppBarEnabled), typeof(bool), typeof(AppBarContentPage), true);

        public static readonly BindableProperty ShowHomeButtonProperty =
            BindableProperty.Create(nameof(ShowHomeButton), typeof(bool), typeof(AppBarContentPage), true);

        public AppBarContentPage()
        {
            SetBinding(TitleProperty, new Binding("Title"));
            SetBinding(IsAppBarEnabledProperty, new Binding("IsAppBarEnabled"));
            SetBinding(ShowHomeButtonProperty, new Binding("ShowHomeButton"));
            ControlTemplate = new ControlTemplate(typeof(AppBarView));
        }

        public event EventHandler<KeyPressedEventArgs> KeyPressed;

        public bool IsAppBarEnabled
        {
            get => (bool)GetValue(IsAppBarEnabledProperty);
            set => SetValue(IsAppBarEnabledProperty, value);
        }

        public bool ShowHomeButton
        {
            get => (bool)GetValue(ShowHomeButtonProperty);
            set => SetValue(ShowHomeButtonProperty, value);
        }

        public void OnKeyPressed(string key)
        {
            KeyPressed?.Invoke(this, new KeyPressedEventArgs(key));
        }
    }
}
