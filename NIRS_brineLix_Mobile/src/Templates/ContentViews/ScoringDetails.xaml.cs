/*
 * Shows one NIRS measurement bundle as a stack of labels inside a colored frame. The view rebuilds
 * itself whenever its Bundle property is set. Each rebuild clears the results stack and then shows
 * one of three things: nothing for a null bundle, an offline cached notice when the bundle has no
 * scoring, or a heading followed by result rows. The result rows and the frame color come from
 * ResultDisplayContentProvider. The styles and the default provider are read from the application
 * resources when the type is initialized.
 */
using NIRS_brineLix_Mobile.Extensions;
using NIRS_brineLix_Mobile.Plots;
using NIRS_brineLix_Mobile.Models.ResultDisplay;
using NIRS_brineLix_Mobile.Models.Spectrum;
using NIRS_brineLix_App.Models.Bundle;
using NIRS_brineLix_App.Models.DisplayTemplate.ResultDisplay;
using NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle;
using NIRS_brineLix_Mobile.Plots.Colors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Windows.Input;

namespace NIRS_brineLix_Mobile.Templates.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScoringDetails : ContentView
    {
        /// <summary>
        /// No change callback is registered, so setting AbscissaInfo only stores the value and
        /// never rebuilds the displayed results.
        /// </summary>
        public static readonly BindableProperty AbscissaInfoProperty =
            BindableProperty.Create(
                nameof(AbscissaInfo),
                typeof(AbscissaInfo),
                typeof(ScoringDetails),
                null);

        /// <summary>
        /// Each effective change of Bundle, including to null, calls DisplayBundle, which rebuilds
        /// the results stack from scratch.
        /// </summary>
        public static readonly BindableProperty BundleProperty =
            BindableProperty.Create(
                nameof(Bundle),
                typeof(NirsBundle),
                typeof(ScoringDetails),
                null,
                propertyChanged: (bindable, oldValue, newValue) => { ((ScoringDetails)bindable).DisplayBundle(); });

        /// <summary>
        /// Like AbscissaInfo, DeleteCommand is only stored and does not trigger a rebuild.
        /// </summary>
        public static readonly BindableProperty DeleteCommandProperty =
            BindableProperty.Create(
                nameof(DeleteCommand),
                typeof(ICommand),
                typeof(ScoringDetails),
                null);
        
        /// <summary>
        /// The default provider is created once at type initialization and shared by every
        /// instance. It needs the four ResultStyle keys already present in
        /// Application.Current.Resources. Replacing the provider later does not refresh the view
        /// until Bundle is set again.
        /// </summary>
        public static readonly BindableProperty ResultDisplayContentProviderProperty =
            BindableProperty.Create(
                nameof(ResultDisplayContentProvider),
                typeof(IResultDisplayContentProvider),
                typeof(ScoringDetails),
                new DefaultResultDisplayContentProvider(
                     ResultDisplayStyle.From((ResultStyle)Application.Current.Resources["ResultStyle_Default_Result_Key"], (ResultStyle)Application.Current.Resources["ResultStyle_Default_Result_Value"]),
                     ResultDisplayStyle.From((ResultStyle)Application.Current.Resources["ResultStyle_Default_Outlier_Key"], (ResultStyle)Application.Current.Resources["ResultStyle_Default_Outlier_Value"])));

        /// <summary>
        /// Both styles are looked up once when the type is initialized, so the application
        /// resources must be loaded before the first ScoringDetails is created.
        /// </summary>
        static readonly Style s_resultLabelStyle = (Style)Application.Current.Resources["NanoLabel"];
        static readonly Style s_cachedLabelStyle = (Style)Application.Current.Resources["MicroGreyLabel"];
                
        public ScoringDetails()
        {
            // InitializeComponent must run first because it creates the named XAML elements
            // (spectra, scoringResultsStack, bundleFrame) used here and in DisplayBundle.
            InitializeComponent();
            spectra.ColorProvider = new RepeatAllProvider(CustomOxyPalettes.Spectra);
        }
            
        public AbscissaInfo AbscissaInfo
        {
            get => (AbscissaInfo)GetValue(AbscissaInfoProperty);
            set => SetValue(AbscissaInfoProperty, value);
        }

        public NirsBundle Bundle
        {
            get => (NirsBundle)GetValue(BundleProperty);
            set => SetValue(BundleProperty, value);
        }

        public ICommand DeleteCommand
        {
            get => (ICommand)GetValue(DeleteCommandProperty);
            set => SetValue(DeleteCommandProperty, value);
        }

        public IResultDisplayContentProvider ResultDisplayContentProvider
        {
            get => (IResultDisplayContentProvider)GetValue(ResultDisplayContentProviderProperty);
            set => SetValue(ResultDisplayContentProviderProperty, value);
        }

        void DisplayBundle()
        {
            // Clearing comes before the null checks, so a null or unscored bundle still removes
            // the previous results instead of leaving them visible.
            ClearPrevious();

            NirsBundle bundle = Bundle;
            if (bundle == null)
            {
                return;
            }

            // An unscored bundle shows only the cached notice, so no background color, heading or
            // result rows are applied.
            if (bundle.NirsScoring == null)
            {
                DisplayCachedLabel();
                return;
            }

            ResultDisplayContent resultDisplayContent =
                ResultDisplayContentProvider.CreateResultDisplayContent(bundle.NirsScoring);

            SetBackgroundColorOfFrame(resultDisplayContent.BackgroundColor);

            // The heading is added before the result items, so it stays the first child of the
            // stack.
            SetResultLabel(bundle.NirsScoring.IsLocalScoring);
            
            DisplayScoringResults(resultDisplayContent.ResultDisplayItems);
        }

        void ClearPrevious()
        {
            scoringResultsStack.Children.Clear();
        }

        void DisplayCachedLabel()
        {
            Label cachedLabel = new Label()
            {
                Style = s_cachedLabelStyle,
                Text = NIRS_brineLix_App.Localization.AppResources.Offline_MeasurementCached
            };
            
            // The label is wrapped in a horizontal StackLayout through the project's layout
            // extensions before being added.
            scoringResultsStack.Children.Add(new StackLayout().Horizontal().AddItem(cachedLabel));
        }

        void SetBackgroundColorOfFrame(BackgroundColor backgroundColor)
        {
            bundleFrame.BackgroundColor = backgroundColor.ToColor();
        }

        void SetResultLabel(bool isLocalScoring)
        {
            Label heading = new Label()
            {
                Style = s_resultLabelStyle,
                Text = isLocalScoring
                    ? NIRS_brineLix_App.Localization.AppResources.Results + " (" + NIRS_brineLix_App.Localization.AppResources.LocalAnalysis + ")"
                    : NIRS_brineLix_App.Localization.AppResources.Results
            };
            
            scoringResultsStack.Children.Add(heading);
        }

        void DisplayScoringResults(ResultDisplayItem[] resultDisplayItems)
        {
            // The callback ignores the index and appends each view it receives to the stack below
            // the heading; layoutAlwaysLeft is passed as true.
            resultDisplayItems.
            AddResultViews((resultView, index) => scoringResultsStack.Children.Add(resultView), 
                           layoutAlwaysLeft: true);
        }
    }
}
