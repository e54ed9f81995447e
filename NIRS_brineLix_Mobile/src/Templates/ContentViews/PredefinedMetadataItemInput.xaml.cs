/*
 * Shows an input for one predefined metadata item, picking a picker or a text entry by whether the
 * bound item offers a list of values. Setting Item swaps the view's ControlTemplate. The
 * input-changed handler sets a read-only flag that tells bindings to show the error message once
 * the user has changed or left the input.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NIRS_brineLix_Mobile.Models.Metadata;

namespace NIRS_brineLix_Mobile.Templates.ContentViews {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PredefinedMetadataItemInput : ContentView {
        /// <summary>
        /// Keys looked up in this view's own Resources when choosing the template for the bound
        /// item.
        /// </summary>
        private const string entryTemplateKey = "Entry";
        private const string pickerTemplateKey = "Picker";


        public PredefinedMetadataItemInput() {
            InitializeComponent();
        }

        /// <summary>
        /// Read-only bindable property: bindings can observe it, but only this class can change it,
        /// through this key; it starts false.
        /// </summary>
        private static readonly BindablePropertyKey IsErrorMessageVisiblePropertyKey = BindableProperty.CreateReadOnly(
            nameof(IsErrorMessageVisible),
            typeof(bool),
            typeof(PredefinedMetadataItemInput),
            false
        );

        public static readonly BindableProperty IsErrorMessageVisibleProperty = IsErrorMessageVisiblePropertyKey.BindableProperty;

        public bool IsErrorMessageVisible {
            get { return (bool)GetValue(IsErrorMessageVisibleProperty); }
            private set { SetValue(IsErrorMessageVisiblePropertyKey, value); }
        }

        public static readonly BindableProperty ItemProperty = BindableProperty.Create(
            nameof(Item),
            typeof(PredefinedMetadataInputItem),
            typeof(PredefinedMetadataItemInput),
            propertyChanged: OnItemPropertyChanged
        );


        public PredefinedMetadataInputItem Item {
            get { return (PredefinedMetadataInputItem)GetValue(ItemProperty); }
            set { SetValue(ItemProperty, value); }
        }

        /// <summary>
        /// For example, an item whose DisplayInfo.Values is non-null gets the picker template, and
        /// a null Values gets the entry template; a null or non-matching item clears the template
        /// so nothing is shown.
        /// </summary>
        private static void OnItemPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
            var itemInput = (PredefinedMetadataItemInput)bindable;
            var item = newValue as PredefinedMetadataInputItem;
            if (item == null) {
                itemInput.ControlTemplate = null;
                return;
            }

            itemInput.ControlTemplate = item.DisplayInfo.Values != null ? (ControlTemplate)itemInput.Resources[pickerTemplateKey] : (ControlTemplate)itemInput.Resources[entryTemplateKey];
        }


        /// <summary>
        /// Detaches itself from both events of the sending Entry or Picker, so the first change or
        /// unfocus sets the flag and later ones do nothing; other senders leave the flag untouched.
        /// </summary>
        private void View_InputChangedOrUnfocused(object sender, EventArgs e) {
            if (sender is Entry entry) {
                entry.TextChanged -= View_InputChangedOrUnfocused;
                entry.Unfocused -= View_InputChangedOrUnfocused;
            }
            else if (sender is Picker p) {
                p.SelectedIndexChanged -= View_InputChangedOrUnfocused;
                p.Unfocused -= View_InputChangedOrUnfocused;
            }
            else {
                return;
            }

            IsErrorMessageVisible = true;
        }
    }
}
