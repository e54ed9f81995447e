/*
 * Displays a consent category in a Xamarin.Forms view whose switch style follows the bound item.
 * Assigning a non-null ConsentCategoryItem runs the change callback, which picks a style from the
 * application resources based on whether the item can be changed.
 */
using NIRS_brineLix_App.Models.ConsentManagement;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Templates.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConsentCategoryItemView : ContentView
    {
        public static readonly BindableProperty ConsentCategoryItemProperty =
            BindableProperty.Create(
            "ConsentCategoryItem",
            typeof(ConsentCategoryItem),
            typeof(ConsentCategoryItemView),
            propertyChanged: OnConsentCategoryItemPropertyChanged);

        private static void OnConsentCategoryItemPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var consentCategoryItem = newValue as ConsentCategoryItem;

            // A null value, including a cleared binding, leaves the switch's previous style in
            // place.
            if (consentCategoryItem is null)
            {
                return;
            }

            var view = (ConsentCategoryItemView) bindable;

            // Items that cannot be changed get "SwitchDisabled" and all others get "SwitchGreen".
            // Both keys must be present in the application resources.
            if (!consentCategoryItem.IsChangeable)
            {
                view.consentSwitch.Style = (Style)Application.Current.Resources["SwitchDisabled"];
            }
            else
            {
                view.consentSwitch.Style = (Style)Application.Current.Resources["SwitchGreen"];
            }
        }

        public ConsentCategoryItem ConsentCategoryItem
        {
            get => (ConsentCategoryItem) GetValue(ConsentCategoryItemProperty);
            set => SetValue(ConsentCategoryItemProperty, value);
        }

        public ConsentCategoryItemView() => InitializeComponent();
    }
}
