/*
 * Builds the consent page by rendering one ConsentCategoryView per entry in the view model's
 * ConsentGroups into preferenceGroupStack. The list is built once in the constructor and rebuilt
 * whenever the view model reports that ConsentGroups changed. Size changes update a stored
 * orientation flag.
 */
using System;
using System.ComponentModel;

using NIRS_brineLix_App.Models.ConsentManagement;
using NIRS_brineLix_Mobile.Pages;
using NIRS_brineLix_Mobile.Templates.ContentViews;
using NIRS_brineLix_Mobile.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Automation = NIRS_brineLix_Mobile.AttachedProperties.Automation;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConsentPrivacyCenterView : CustomContentPage
    {
        /// <summary>
        /// Null until the first size change, so the first comparison always records a value.
        /// </summary>
        private bool? _isPortrait;

        public ConsentPrivacyCenterView()
        {
            InitializeComponent();

            // The BindingContext must already implement INotifyPropertyChanged here, because the
            // cast result is used directly.
            SizeChanged += OnSizeChanged;
            (BindingContext as INotifyPropertyChanged).PropertyChanged += ConsentPrivacyCenterView_PropertyChanged;

            GenerateConsentGroups();
        }

        private void ConsentPrivacyCenterView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ConsentPrivacyCenterViewModel.ConsentGroups))
            {
                GenerateConsentGroups();
            }
        }

        private void GenerateConsentGroups()
        {
            // Clearing first keeps a rebuild from duplicating frames. Null groups leave the stack
            // empty.
            preferenceGroupStack.Children.Clear();

            ConsentPrivacyCenterViewModel vm = (ConsentPrivacyCenterViewModel)BindingContext;
            if (vm.ConsentGroups == null) return;

            foreach (ConsentCategory group in vm.ConsentGroups)
            {
                ConsentCategoryView preferenceFrame = new ConsentCategoryView { ConsentCategory = group };
                Automation.BindableObject.SetBaseConventionTemplate(preferenceFrame, "container:ConsentPrivacyCenterView.PreferenceGroup");
                preferenceGroupStack.Children.Add(preferenceFrame);
            }
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            // A square size counts as landscape. For example, 400 by 400 gives false.
            bool isPortrait = Height > Width;

            if (_isPortrait != isPortrait)
            {
                _isPortrait = isPortrait;
            }
        }
    }
}
