/*
 * Renders a bundle's scoring results into a grid inside a frame. Setting Bundle triggers
 * DisplayBundle, which first empties the grid. If the bundle has no scoring, it shows a single
 * "cached" label. Otherwise it asks ResultDisplayContentProvider for display content, colors the
 * frame with it, writes a header label in row 0 and lays the result views out below. A single
 * result spans both columns, while several are placed two per row. The default provider and both
 * label styles are read from application resources when the type is first used, so those resources
 * must already be loaded by then.
 */
using System.Windows.Input;

using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Bundle;
using NIRS_brineLix_App.Models.DisplayTemplate.ResultDisplay;
using NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle;

using NIRS_brineLix_Mobile.Extensions;
using NIRS_brineLix_Mobile.Models.ResultDisplay;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Templates.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScoringList : ContentView
    {
        /// <summary>
        /// Every change of Bundle, including a change to null, rebuilds the grid through
        /// DisplayBundle.
        /// </summary>
        public static readonly BindableProperty BundleProperty =
            BindableProperty.Create(nameof(Bundle),
                                    typeof(NirsBundle),
                                    typeof(ScoringList),
                                    defaultValue: default(NirsBundle),
                                    defaultBindingMode: BindingMode.OneWay,
                                    propertyChanged: (bindable, oldValue, newValue) => ((ScoringList)bindable).DisplayBundle());

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ScoringList));

        /// <summary>
        /// The default provider is built once for the type and is shared by every ScoringList that
        /// does not set its own provider.
        /// </summary>
        public static readonly BindableProperty ResultDisplayContentProviderProperty =
            BindableProperty.Create(nameof(ResultDisplayContentProvider),
                                    typeof(IResultDisplayContentProvider),
                                    typeof(ScoringList),
                                    defaultValue: new DefaultResultDisplayContentProvider(
                                                      resultStyle: ResultDisplayStyle.From(
                                                              key: (ResultStyle)Application.Current.Resources["ResultStyle_Default_Result_Key"],
                                                              value: (ResultStyle)Application.Current.Resources["ResultStyle_Default_Result_Value"]),
                                                      outlierStyle: ResultDisplayStyle.From(
                                                              key: (ResultStyle)Application.Current.Resources["ResultStyle_Default_Outlier_Key"],
                                                              value: (ResultStyle)Application.Current.Resources["ResultStyle_Default_Outlier_Value"])));

        public NirsBundle Bundle {
            get => (NirsBundle)GetValue(BundleProperty);
            set => SetValue(BundleProperty, value);
        }

        public ICommand Command {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public IResultDisplayContentProvider ResultDisplayContentProvider {
            get => (IResultDisplayContentProvider)GetValue(ResultDisplayContentProviderProperty);
            set => SetValue(ResultDisplayContentProviderProperty, value);
        }

        private static readonly Style s_resultLabelStyle = (Style)Application.Current.Resources["NanoLabel"];
        private static readonly Style s_cachedLabelStyle = (Style)Application.Current.Resources["MicroGreyLabel"];

        public ScoringList()
        {
            InitializeComponent();
        }

        private void DisplayBundle()
        {
            // Clearing comes first so each rebuild starts from an empty grid; without it, rows
            // from the previous bundle would stay and the new rows would be appended after them. A
            // null bundle therefore leaves the grid empty.
            ClearPrevious();

            var bundle = Bundle;
            if (bundle == null) {
                return;
            }

            // A bundle without scoring shows only the cached label, with no provider call, no
            // header and no results.
            if (bundle.NirsScoring == null) {
                DisplayCachedLabel();
                return;
            }

            var resultDisplayContent = ResultDisplayContentProvider.CreateResultDisplayContent(bundle.NirsScoring);

            SetBackgroundColorOfFrame(resultDisplayContent.BackgroundColor);
            // The header is added before the results so that it takes row 0, which is why result
            // rows are placed at index + 1.
            SetResultLabel(bundle.NirsScoring.IsLocalScoring);
            DisplayScoringResults(resultDisplayContent.ResultDisplayItems);
        }

        private void ClearPrevious()
        {
            scoringResultsGrid.Children.Clear();
            scoringResultsGrid.RowDefinitions.Clear();
        }

        private void DisplayCachedLabel()
        {
            var cachedLabel = new Label {
                Style = s_cachedLabelStyle,
                Text = AppResources.Cached
            };

            scoringResultsGrid
                .AddAutoHeightRow()
                .AddItem(cachedLabel, 0, 0, columnSpan: 2);
        }

        private void SetBackgroundColorOfFrame(BackgroundColor backgroundColor)
        {
            bundleFrame.BackgroundColor = backgroundColor.ToColor();
        }


        private void SetResultLabel(bool isLocalScoring)
        {
            // For local scoring, the localized local-analysis text is appended to the header in
            // parentheses.
            string resultText = isLocalScoring ? $"{AppResources.Results} ({AppResources.LocalAnalysis})" : AppResources.Results;

            var resultsLabel = new Label {
                Style = s_resultLabelStyle,
                Text = resultText
            };

            scoringResultsGrid
                .AddAutoHeightRow()
                .AddItem(resultsLabel, 0, 0, columnSpan: 2);
        }

        private void DisplayScoringResults(ResultDisplayItem[] resultDisplayItems)
        {
            // Only an array of exactly one item uses the full-width layout; every other length
            // goes to the two-column layout.
            if (resultDisplayItems.Length == 1) {
                FillOneColumnScoringResultsGrid(resultDisplayItems);
            } else {
                FillTwoColumnScoringResultsGrid(resultDisplayItems);
            }
        }

        private void FillOneColumnScoringResultsGrid(ResultDisplayItem[] resultDisplayItems)
        {
            // Each item gets its own row, offset by one past the header and spanning both columns,
            // so item 0 lands in row 1.
            resultDisplayItems.AddResultViews(
                (resultView, index) => scoringResultsGrid
                .AddAutoHeightRow()
                .AddItem(resultView, 0, (index + 1), columnSpan: 2),
                true
            );
        }

        private void FillTwoColumnScoringResultsGrid(ResultDisplayItem[] resultDisplayItems)
        {
            resultDisplayItems.AddResultViews(
                (resultView, index) => {
                    // A new row is added only for even indices, so each odd item shares the row
                    // opened by the item before it.
                    if (index % 2 == 0) {
                        scoringResultsGrid.AddAutoHeightRow();
                    }
                    // The column alternates with index % 2, and the row is index / 2 plus one for
                    // the header. For example, index 3 goes to column 1, row 2, beside index 2 in
                    // column 0.
                    scoringResultsGrid.AddItem(resultView, (index % 2), ((index / 2) + 1));
                },
                true
            );
        }
    }
}
