#pragma warning disable 1591

namespace NIRS_brineLix_Mobile.Views {
    
    
    public partial class DataCollectionResultsView : NIRS_brineLix_Mobile.Pages.AppBarContentPage {
        
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(DataCollectionResultsView));
            this.spectra = global::Xamarin.Forms.NameScopeExtensions.FindByName<NIRS_brineLix_Mobile.Plots.BundlesSpectraView>(this, "spectra");
            this.measurements = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.CollectionView>(this, "measurements");
        }
        
        private object LoadMeasurementTemplate() {
            var normal = new global::Xamarin.Forms.VisualState { Name = "Normal" };
            var selected = new global::Xamarin.Forms.VisualState { Name = "Selected" };
            selected.Setters.Add(new global::Xamarin.Forms.Setter {
                Property = global::Xamarin.Forms.VisualElement.BackgroundColorProperty,
                Value = FindResource("BrinelixGreen")
            });
            var commonStates = new global::Xamarin.Forms.VisualStateGroup { Name = "CommonStates" };
            commonStates.States.Add(normal);
            commonStates.States.Add(selected);
            var groups = new global::Xamarin.Forms.VisualStateGroupList();
            groups.Add(commonStates);
            
            var deletion = new NIRS_brineLix_Mobile.Templates.SwipeItems.DeletionSwipe();
            deletion.SetBinding(NIRS_brineLix_Mobile.Templates.SwipeItems.DeletionSwipe.BundleProperty, new global::Xamarin.Forms.Binding("."));
            deletion.SetBinding(NIRS_brineLix_Mobile.Templates.SwipeItems.DeletionSwipe.CommandProperty,
                new global::Xamarin.Forms.Binding("BindingContext.DeleteMeasurementCommand",
                    source: new global::Xamarin.Forms.RelativeBindingSource(
                        global::Xamarin.Forms.RelativeBindingSourceMode.FindAncestor,
                        typeof(global::Xamarin.Forms.ContentPage))));
            
            var measurement = new NIRS_brineLix_Mobile.Templates.ContentViews.MeasurementShort();
            measurement.SetBinding(NIRS_brineLix_Mobile.Templates.ContentViews.MeasurementShort.BundleProperty, new global::Xamarin.Forms.Binding("."));
            
            var swipeView = new global::Xamarin.Forms.SwipeView();
            swipeView.Style = (global::Xamarin.Forms.Style)FindResource("SwipeView");
            swipeView.SetValue(global::Xamarin.Forms.VisualStateManager.VisualStateGroupsProperty, groups);
            swipeView.SetValue(global::Xamarin.Forms.SwipeView.RightItemsProperty, deletion);
            swipeView.Content = measurement;
            return swipeView;
        }
        
        private global::NIRS_brineLix_Mobile.Plots.BundlesSpectraView spectra;
        private global::Xamarin.Forms.CollectionView measurements;
        
        /// <summary>Creates a measurement row of the list through the page's LoadMeasurementTemplate.</summary>
        private sealed class MeasurementTemplate {
            public object[] parentValues;
            public DataCollectionResultsView root;
            public object LoadDataTemplate() => root.LoadMeasurementTemplate();
        }
        
        private object FindResource(string key) {
            if (this.Resources != null && this.Resources.TryGetValue(key, out var value))
                return value;
            return global::Xamarin.Forms.Application.Current.Resources[key];
        }
    }
}

#pragma warning restore 1591
