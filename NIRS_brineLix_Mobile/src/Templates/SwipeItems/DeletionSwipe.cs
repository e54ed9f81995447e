using System.Windows.Input;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Bundle;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Templates.SwipeItems
{
    /// <summary>
    /// The swipe action that deletes a bundle: the command gets the bundle.
    /// </summary>
    public class DeletionSwipe : Xamarin.Forms.SwipeItems
    {
        public static readonly BindableProperty BundleProperty = BindableProperty.Create(nameof(Bundle), typeof(NirsBundle), typeof(DeletionSwipe));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(DeletionSwipe));

        public DeletionSwipe()
        {
            var item = new SwipeItem { Text = AppResources.ScoringLong_Delete, IconImageSource = "trashcan_white.png" };
            item.SetBinding(MenuItem.CommandProperty, new Binding(nameof(Command), source: this));
            item.SetBinding(MenuItem.CommandParameterProperty, new Binding(nameof(Bundle), source: this));
            Add(item);
        }

        public NirsBundle Bundle
        {
            get => (NirsBundle)GetValue(BundleProperty);
            set => SetValue(BundleProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }
    }
}
