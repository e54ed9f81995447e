/*
 * Shows one input row per predefined metadata item by rebuilding the metadataStack children
 * whenever ItemsSource is given a new value. The static change callback clears the stack and wraps
 * each item in a PredefinedMetadataItemInput, added through the AddItem extension.
 */
using System.Collections.Generic;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_Mobile.Extensions;
using NIRS_brineLix_Mobile.Models.Metadata;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Templates.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PredefinedMetadataInput : ContentView
    {
        /// <summary>
        /// No default value is given, so ItemsSource starts as null and the stack stays empty until
        /// it is set.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable<PredefinedMetadataInputItem>), typeof(PredefinedMetadataInput), propertyChanged: OnItemsSourcePropertyChanged);

        public IEnumerable<PredefinedMetadataInputItem> ItemsSource
        {
            get => GetValue(ItemsSourceProperty) as IEnumerable<PredefinedMetadataInputItem>;
            set => SetValue(ItemsSourceProperty, value);
        }

        public PredefinedMetadataInput()
        {
            InitializeComponent();
        }

        static void OnItemsSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            PredefinedMetadataInput self = (PredefinedMetadataInput)bindable;

            // Clearing first drops old rows even when the new value is null or not an item
            // sequence.
            self.metadataStack.Children.Clear();

            var items = newValue as IEnumerable<PredefinedMetadataInputItem>;
            if (items != null)
            {
                // Rows follow enumeration order; edits inside the same collection are not
                // observed, only assigning a new value rebuilds.
                foreach (PredefinedMetadataInputItem meta in items)
                {
                    self.metadataStack.AddItem(new PredefinedMetadataItemInput
                    {
                        Item = meta
                    });
                }
            }
        }
    }
}
