/*
 * Defines a list cell whose XAML layout is driven by seven bindable properties. Three are booleans
 * that bind TwoWay by default, so a change on the cell side is written back to the bound source.
 * Four are strings that bind OneWay, flowing only from the source into the cell. Every value lives
 * in the Xamarin.Forms property store, and each CLR property only forwards to GetValue or
 * SetValue.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Templates.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DoubleSwitchWithRemarkCell : ViewCell
    {
        public DoubleSwitchWithRemarkCell()
        {
            // Builds the controls declared in the paired XAML, which XamlCompilation compiles at
            // build time, so it must run before any named element is used.
            InitializeComponent();
        }

        /// <summary>
        /// The registered name must match the wrapper property name, because XAML bindings resolve
        /// properties by this string; unset, the value is false.
        /// </summary>
        public static readonly BindableProperty IsPrimaryToggledProperty = BindableProperty.Create("IsPrimaryToggled", typeof(bool), typeof(DoubleSwitchWithRemarkCell), default(bool), BindingMode.TwoWay);
        public bool IsPrimaryToggled
        {
            get { return (bool)GetValue(IsPrimaryToggledProperty); }
            // Bindings set values through the property system and skip this setter, so logic added
            // here would not run on bound updates.
            set { SetValue(IsPrimaryToggledProperty, value); }
        }

        public static readonly BindableProperty IsSecondaryToggledProperty = BindableProperty.Create("IsSecondaryToggled", typeof(bool), typeof(DoubleSwitchWithRemarkCell), default(bool), BindingMode.TwoWay);
        public bool IsSecondaryToggled
        {
            get { return (bool)GetValue(IsSecondaryToggledProperty); }
            set { SetValue(IsSecondaryToggledProperty, value); }
        }

        /// <summary>
        /// Also TwoWay and false when unset.
        /// </summary>
        public static readonly BindableProperty IsSecondaryIndependentProperty = BindableProperty.Create("IsSecondaryIndependent", typeof(bool), typeof(DoubleSwitchWithRemarkCell), default(bool), BindingMode.TwoWay);
        public bool IsSecondaryIndependent
        {
            get { return (bool)GetValue(IsSecondaryIndependentProperty); }
            set { SetValue(IsSecondaryIndependentProperty, value); }
        }

        /// <summary>
        /// OneWay, so source changes reach the cell but nothing is written back; unset, the value
        /// is null.
        /// </summary>
        public static readonly BindableProperty PrimaryDetailProperty = BindableProperty.Create("PrimaryDetail", typeof(string), typeof(DoubleSwitchWithRemarkCell), default(string), BindingMode.OneWay);
        public string PrimaryDetail
        {
            get { return (string)GetValue(PrimaryDetailProperty); }
            set { SetValue(PrimaryDetailProperty, value); }
        }

        public static readonly BindableProperty RemarkProperty = BindableProperty.Create("Remark", typeof(string), typeof(DoubleSwitchWithRemarkCell), default(string), BindingMode.OneWay);
        public string Remark
        {
            get { return (string)GetValue(RemarkProperty); }
            set { SetValue(RemarkProperty, value); }
        }

        public static readonly BindableProperty SecondaryDetailProperty = BindableProperty.Create("SecondaryDetail", typeof(string), typeof(DoubleSwitchWithRemarkCell), default(string), BindingMode.OneWay);
        public string SecondaryDetail
        {
            get { return (string)GetValue(SecondaryDetailProperty); }
            set { SetValue(SecondaryDetailProperty, value); }
        }

        /// <summary>
        /// Follows the same OneWay, null-default pattern as the other strings.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string), typeof(DoubleSwitchWithRemarkCell), default(string), BindingMode.OneWay);
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
    }
}
