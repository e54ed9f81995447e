/*
 * Shows one consent category: setting the bindable ConsentCategory property rebuilds the view from
 * the category's data. The change callback picks the switch style from the category's IsChangeable
 * flag. It then fills the stack layout with one ConsentCategoryItemView per item, in the
 * category's order. The callback relies on the XAML-created stackLayout and consentSwitch, so it
 * depends on the constructor having run.
 */
using NIRS_brineLix_App.Models.ConsentManagement;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Templates.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConsentCategoryView : ContentView
    {
        /// <summary>
        /// The default is null, and every assignment of a different value runs
        /// OnConsentCategoryPropertyChanged.
        /// </summary>
        public static readonly BindableProperty ConsentCategoryProperty =
            BindableProperty.Create(nameof(ConsentCategory), typeof(ConsentCategory), typeof(ConsentCategoryView), null,
                propertyChanged: OnConsentCategoryPropertyChanged);

        static void OnConsentCategoryPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Null or non-ConsentCategory values skip the whole rebuild, so the previous style and
            // item rows stay in place.
            if (newValue is ConsentCategory consentCategory)
            {
                var consentCategoryView = (ConsentCategoryView) bindable;

                // Clearing first means a new category replaces the old rows instead of appending
                // to them.
                consentCategoryView.stackLayout.Children.Clear();

                if (!consentCategory.IsChangeable)
                {
                    // Both style keys are looked up in the application-level resources when each
                    // category is set.
                    consentCategoryView.consentSwitch.Style =
                        (Style) Application.Current.Resources["SwitchDisabled"];
                }
                else
                {
                    consentCategoryView.consentSwitch.Style = (Style) Application.Current.Resources["SwitchGreen"];
                }

                foreach (var consentCategoryItem in consentCategory.ConsentCategoryItems)
                {
                    var consentCategoryItemView = new ConsentCategoryItemView()
                    {
                        ConsentCategoryItem = consentCategoryItem
                    };
                    
                    // Every item row gets the same base convention template string.
                    AttachedProperties.Automation.BindableObject.SetBaseConventionTemplate(consentCategoryItemView, "container:ConsentCategoryView.Item");
                    
                    consentCategoryView.stackLayout.Children.Add(consentCategoryItemView);
                }
            }
        }

        public ConsentCategory ConsentCategory
        {
            get => (ConsentCategory) GetValue(ConsentCategoryProperty);
            set => SetValue(ConsentCategoryProperty, value);
        }


        public ConsentCategoryView()
        {
            // This creates stackLayout and consentSwitch, which the property-changed callback
            // uses.
            InitializeComponent();
        }
    }
}
