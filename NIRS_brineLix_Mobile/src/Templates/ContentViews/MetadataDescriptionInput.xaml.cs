/*
 * A content view with a bindable Description string that binds two-way by default, and a tap
 * handler that clears the editor's text.
 */
using System;
using NIRS_brineLix_App.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Templates.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MetadataDescriptionInput : ContentView
    {
        /// <summary>
        /// Defaults to null and uses TwoWay mode, so bindings push edits back to the source without
        /// setting Mode themselves.
        /// </summary>
        public static readonly BindableProperty DescriptionProperty = BindableProperty.Create(nameof(Description), typeof(string), typeof(MetadataDescriptionInput),null,BindingMode.TwoWay);         
        public MetadataDescriptionInput()
        {
            // Loads the XAML and assigns the editor field that the tap handler uses.
            InitializeComponent();
        }

        private void TapGestureLabel_Tapped(object sender, EventArgs e)
        {
            editor.Text = null;
        }

        public string Description
        {
            // Returns null until a value is set or bound.
            get => (string)GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }
    }
}
