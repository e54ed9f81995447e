/*
 * Shows a measurement bundle's scoring results in a popup. Setting Bundle calls DisplayBundle.
 * DisplayBundle first resets the grid and the colors, then updates the alien warning. If the
 * bundle has no scoring, it shows a cached-measurement label. Otherwise it asks
 * ResultDisplayContentProvider for a background color and result items, and adds one grid row per
 * item. The close button only raises CloseButtonClicked, so hiding the popup is up to the
 * subscriber.
 */
using NIRS_brineLix_App.Models.Bundle;
using NIRS_brineLix_App.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using NIRS_brineLix_App.Models.DisplayTemplate.ResultDisplay;
using NIRS_brineLix_Mobile.Extensions;
using NIRS_brineLix_Mobile.Models.ResultDisplay;
using System.Windows.Input;
using ResultStyle = NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle;

namespace NIRS_brineLix_Mobile.Templates.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScoringPopup : ContentView
    {
        /// <summary>
        /// The callback runs on every new value, including null, which leaves the popup cleared and
        /// with no results.
        /// </summary>
        public static readonly BindableProperty BundleProperty = BindableProperty.Create(nameof(Bundle), typeof(NirsBundle), typeof(ScoringPopup), propertyChanged: (bindable, oldValue, newValue) =>
        {
            ((ScoringPopup)bindable).DisplayBundle();
        }, defaultValue: null, defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty OpenDetailsCommandProperty = BindableProperty.Create(nameof(OpenDetailsCommand), typeof(ICommand), typeof(ScoringPopup), defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty NavigateToInformationCommandProperty = BindableProperty.Create(nameof(NavigateToInformationCommand), typeof(ICommand), typeof(ScoringPopup), defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// The default provider is built once, from four ResultStyle resources, when the static
        /// fields are initialised. Those resource keys must already exist in
        /// Application.Current.Resources at that point. Every popup that doesn't set its own
        /// provider shares this one instance.
        /// </summary>
        public static readonly BindableProperty ResultDisplayContentProviderProperty = BindableProperty.Create(
            propertyName: nameof(ResultDisplayContentProvider),
            returnType: typeof(IResultDisplayContentProvider),
            declaringType: typeof(ScoringPopup),
            defaultValue: new DefaultResultDisplayContentProvider(
                ResultDisplayStyle.From((ResultStyle.ResultStyle)Application.Current.Resources["ResultStyle_Popup_Result_Key"], (ResultStyle.ResultStyle)Application.Current.Resources["ResultStyle_Popup_Result_Value"]),
                ResultDisplayStyle.From((ResultStyle.ResultStyle)Application.Current.Resources["ResultStyle_Popup_Outlier_Key"], (ResultStyle.ResultStyle)Application.Current.Resources["ResultStyle_Popup_Outlier_Value"])));

        /// <summary>
        /// Read once from application resources for all instances, so the SmallLabel style must
        /// exist before the type is first used.
        /// </summary>
        private static readonly Style s_cachedLabelStyle = (Style)Application.Current.Resources["SmallLabel"];

        private readonly Color _originalScoringResultsFrameBackgroundColor;

        public event EventHandler CloseButtonClicked;

        public ScoringPopup()
        {
            InitializeComponent();

            // Captured after InitializeComponent so the color set in XAML is kept. ClearPrevious
            // restores it, so a color from an earlier bundle doesn't carry over.
            _originalScoringResultsFrameBackgroundColor = scoringResultsFrame.BackgroundColor;
            closeButton.BackgroundColor = _originalScoringResultsFrameBackgroundColor;
        }

        public NirsBundle Bundle
        {
            get => (NirsBundle)GetValue(BundleProperty);
            set => SetValue(BundleProperty, value);
        }

        public ICommand OpenDetailsCommand
        {
            get => (ICommand)GetValue(OpenDetailsCommandProperty);
            set => SetValue(OpenDetailsCommandProperty, value);
        }

        public ICommand NavigateToInformationCommand
        {
            get => (ICommand)GetValue(NavigateToInformationCommandProperty);
            set => SetValue(NavigateToInformationCommandProperty, value);
        }

        public IResultDisplayContentProvider ResultDisplayContentProvider
        {
            get => (IResultDisplayContentProvider)GetValue(ResultDisplayContentProviderProperty);
            set => SetValue(ResultDisplayContentProviderProperty, value);
        }

        private void DisplayBundle()
        {
            // Runs before the null check, so setting Bundle to null still empties the grid and
            // restores the original colors.
            ClearPrevious();

            var bundle = Bundle;
            if (bundle is null)
            {
                return;
            }

            // Runs before the scoring null check; with no scoring, IsAlien falls back to false and
            // the warning frame is hidden.
            InitAlienDetectionWarning(bundle);

            var scoring = bundle.NirsScoring;
            if (scoring is null)
            {
                DisplayCachedLabel();
                return;
            }

            var displayContent = ResultDisplayContentProvider.CreateResultDisplayContent(scoring);
            SetBackgroundColorOfFrame(displayContent.BackgroundColor);
            DisplayScoringResults(displayContent.ResultDisplayItems);
        }

        private void InitAlienDetectionWarning(NirsBundle bundle)
        {
            var isAlien = bundle?.NirsScoring?.IsAlien ?? false;
            var alienDescription = bundle?.NirsScoring?.AlienDescription;
            alienWarningFrame.IsVisible = isAlien;
            // A null description still shows text, using the localized fallback. An empty
            // description hides only the text, while the frame still follows IsAlien.
            alienWarningText.IsVisible = alienDescription is null || alienDescription.Length > 0;
            alienWarningText.Text = alienDescription ?? AppResources.Alien_ProbeNotMatchingWarning;
        }

        private void ClearPrevious()
        {
            scoringResultsFrame.BackgroundColor = _originalScoringResultsFrameBackgroundColor;
            closeButton.BackgroundColor = _originalScoringResultsFrameBackgroundColor;
            // Row definitions are cleared along with the children, so new rows start again at
            // index 0.
            scoringResultsGrid.Children.Clear();
            scoringResultsGrid.RowDefinitions.Clear();
        }

        private void DisplayCachedLabel()
        {
            var label = new Label
            {
                Style = s_cachedLabelStyle,
                Text = AppResources.Offline_MeasurementCached
            };
            // Row 0 is valid here because ClearPrevious has just emptied the grid and this is its
            // only row.
            scoringResultsGrid.AddStarHeightRow().AddItem(label, row: 0);
        }

        private void SetBackgroundColorOfFrame(ResultStyle.BackgroundColor backgroundColor)
        {
            scoringResultsFrame.BackgroundColor = backgroundColor.ToColor();
            // The close button takes the frame's color so the two match for each result.
            closeButton.BackgroundColor = backgroundColor.ToColor();
        }

        private void DisplayScoringResults(ResultDisplayItem[] resultDisplayItems)
        {
            resultDisplayItems.AddResultViews((resultView, index) =>
            {
                // Each view gets a fresh auto-height row. The index matches that row because the
                // grid started empty, e.g. the third item goes into row 2.
                scoringResultsGrid.AddAutoHeightRow().AddItem(resultView, row: index);
            });
        }

        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            // Forwards the original EventArgs with the popup as sender; nothing happens when there
            // is no subscriber.
            CloseButtonClicked?.Invoke(this, e);
        }
    }
}
