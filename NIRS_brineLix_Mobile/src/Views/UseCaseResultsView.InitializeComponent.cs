/*
 * Builds the results page in code: a header with per-platform commands, spectrometer and sample
 * prompts, a scan progress bar, a pull-to-refresh scorings list, and, stacked above them in one
 * grid, a hidden grey overlay and an invisible latest-scoring popup.
 */
using System;
using System.Collections.Generic;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_Mobile.AttachedProperties;
using NIRS_brineLix_Mobile.Controls;
using NIRS_brineLix_Mobile.Templates.ContentViews;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Views
{
    public partial class UseCaseResultsView : Pages.AppBarContentPage
    {
        private UseCaseResultsView useCaseResultsView;
        private CollectionView scorings;
        private ScoringPopup latestScoring;
        private Frame backgroundFrame;

        private void InitializeComponent()
        {
            useCaseResultsView = this;

            ResourceDictionary pageResources = new ResourceDictionary();
            pageResources.SetAndLoadSource(new Uri("/Converters/Converters.xaml;assembly=NIRS_brineLix_Mobile", UriKind.RelativeOrAbsolute),
                "Converters/Converters.xaml", typeof(UseCaseResultsView).Assembly, null);
            Resources = pageResources;

            Grid pageGrid = new Grid();

            StackLayout pageContent = new StackLayout();
            pageContent.Spacing = 10;

            StackLayout headerContent = new StackLayout();
            headerContent.Spacing = 0;

            Style promptButtonStyle = new Style(typeof(Button));
            promptButtonStyle.BasedOn = FindStaticResource<Style>("Button", headerContent.Resources);
            promptButtonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#0487EB") });
            promptButtonStyle.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(5) });
            promptButtonStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Color.White });
            OnPlatform<Page> parentPage = new OnPlatform<Page>();
            parentPage.Platforms.Add(new On { Platform = new List<string> { "UWP" }, Value = this });
            promptButtonStyle.Setters.Add(new Setter { Property = MeasureInvalidation.ParentPageProperty, Value = parentPage });
            headerContent.Resources.Add("PromptButton", promptButtonStyle);

            Style promptLayoutStyle = new Style(typeof(Layout));
            promptLayoutStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#CCEFFF") });
            promptLayoutStyle.Setters.Add(new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(10) });
            headerContent.Resources.Add("PromptLayout", promptLayoutStyle);

            OnPlatform<ContentView> pageHeader = new OnPlatform<ContentView>();

            Header iosHeader = new Header();
            iosHeader.Style = FindStaticResource<Style>("UseCaseHeader", headerContent.Resources);
            iosHeader.SetBinding(Header.TitleProperty, "UseCase.ShortName");
            HeaderCommand iosInformationCommand = new HeaderCommand();
            iosInformationCommand.SetBinding(HeaderCommand.CommandProperty, "NavigateToInformationCommand");
            iosInformationCommand.SetValue(HeaderCommand.IconProperty, "info");
            HeaderCommandCollection iosHeaderCommands = new HeaderCommandCollection();
            iosHeaderCommands.Add(iosInformationCommand);
            iosHeader.SetValue(Header.CommandsProperty, iosHeaderCommands);
            pageHeader.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = iosHeader });

            Header defaultHeader = new Header();
            defaultHeader.Style = FindStaticResource<Style>("UseCaseHeader", headerContent.Resources);
            defaultHeader.SetBinding(Header.TitleProperty, "UseCase.ShortName");
            HeaderCommand retryCommand = new HeaderCommand();
            retryCommand.SetBinding(HeaderCommand.CommandProperty, "LoadScoringsCommand");
            retryCommand.SetValue(HeaderCommand.IconProperty, "retry");
            HeaderCommand informationCommand = new HeaderCommand();
            informationCommand.SetBinding(HeaderCommand.CommandProperty, "NavigateToInformationCommand");
            informationCommand.SetValue(HeaderCommand.IconProperty, "info");
            HeaderCommandCollection defaultHeaderCommands = new HeaderCommandCollection();
            defaultHeaderCommands.Add(retryCommand);
            defaultHeaderCommands.Add(informationCommand);
            defaultHeader.SetValue(Header.CommandsProperty, defaultHeaderCommands);
            pageHeader.Platforms.Add(new On { Platform = new List<string> { "Android", "UWP" }, Value = defaultHeader });

            headerContent.Children.Add((ContentView)pageHeader);

            SecureLabel spectrometerCompatibilityNotice = new SecureLabel();
            spectrometerCompatibilityNotice.HorizontalOptions = LayoutOptions.FillAndExpand;
            spectrometerCompatibilityNotice.HorizontalTextAlignment = TextAlignment.Center;
            spectrometerCompatibilityNotice.SetBinding(VisualElement.IsVisibleProperty, "IsCheckingCompatibility");
            spectrometerCompatibilityNotice.Style = FindStaticResource<Style>("MicroNoticeLabel", headerContent.Resources);
            spectrometerCompatibilityNotice.SetValue(Label.TextProperty, AppResources.SpectrometerCompatibilityChecking);
            headerContent.Children.Add(spectrometerCompatibilityNotice);

            SecureLabel spectrometerIncompatibilityWarningLabel = new SecureLabel();
            spectrometerIncompatibilityWarningLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            spectrometerIncompatibilityWarningLabel.HorizontalTextAlignment = TextAlignment.Center;
            spectrometerIncompatibilityWarningLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsUseCaseCompatible",
                converter: FindStaticResource<IValueConverter>("InverseBoolConverter", headerContent.Resources)));
            spectrometerIncompatibilityWarningLabel.Style = FindStaticResource<Style>("MicroErrorLabel", headerContent.Resources);
            spectrometerIncompatibilityWarningLabel.SetValue(Label.TextProperty, AppResources.SpectrometerIncompatibilityWarning);
            headerContent.Children.Add(spectrometerIncompatibilityWarningLabel);

            StackLayout spectrometerPromptContent = new StackLayout();
            spectrometerPromptContent.SetBinding(VisualElement.IsVisibleProperty, new Binding("ActiveSpectrometer",
                converter: FindStaticResource<IValueConverter>("ValueIsNullConverter", headerContent.Resources)));
            spectrometerPromptContent.Orientation = StackOrientation.Horizontal;
            spectrometerPromptContent.Style = FindStaticResource<Style>("PromptLayout", headerContent.Resources);

            SecureLabel spectrometerPromptLabel = new SecureLabel();
            spectrometerPromptLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            spectrometerPromptLabel.Style = FindStaticResource<Style>("MicroBoldLabel", headerContent.Resources);
            spectrometerPromptLabel.SetValue(Label.TextProperty, AppResources.UseCase_ConnectSpectrometerPrompt);
            spectrometerPromptContent.Children.Add(spectrometerPromptLabel);

            Button connectButton = new Button();
            connectButton.SetBinding(Button.CommandProperty, "NavigateToSpectrometerSelectionCommand");
            connectButton.Style = FindStaticResource<Style>("PromptButton", headerContent.Resources);
            connectButton.Text = AppResources.Connect;
            connectButton.VerticalOptions = LayoutOptions.Center;
            spectrometerPromptContent.Children.Add(connectButton);

            headerContent.Children.Add(spectrometerPromptContent);

            StackLayout createSampleNeededPromptContent = new StackLayout();
            createSampleNeededPromptContent.Orientation = StackOrientation.Horizontal;
            createSampleNeededPromptContent.Style = FindStaticResource<Style>("PromptLayout", headerContent.Resources);

            MultiBinding createSampleNeededBinding = new MultiBinding();
            createSampleNeededBinding.Converter = FindStaticResource<IMultiValueConverter>("AllTrueMultiConverter", headerContent.Resources);
            createSampleNeededBinding.Bindings.Add(new Binding("ActiveSpectrometer",
                converter: FindStaticResource<IValueConverter>("ValueNotNullConverter", headerContent.Resources)));
            createSampleNeededBinding.Bindings.Add(new Binding("ArePredefinedMetadataValid",
                converter: FindStaticResource<IValueConverter>("InverseBoolConverter", headerContent.Resources)));
            createSampleNeededPromptContent.SetBinding(VisualElement.IsVisibleProperty, createSampleNeededBinding);

            SecureLabel createSampleNeededPromptLabel = new SecureLabel();
            createSampleNeededPromptLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            createSampleNeededPromptLabel.Style = FindStaticResource<Style>("MicroBoldLabel", headerContent.Resources);
            createSampleNeededPromptLabel.SetValue(Label.TextProperty, AppResources.UseCase_CreateSamplePrompt);
            createSampleNeededPromptContent.Children.Add(createSampleNeededPromptLabel);

            Button createSampleButton = new Button();
            createSampleButton.SetBinding(Button.CommandProperty, "NavigateToMetadataCommand");
            createSampleButton.Style = FindStaticResource<Style>("PromptButton", headerContent.Resources);
            createSampleButton.Text = AppResources.CreateSample;
            createSampleButton.VerticalOptions = LayoutOptions.Center;
            createSampleNeededPromptContent.Children.Add(createSampleButton);

            headerContent.Children.Add(createSampleNeededPromptContent);
            pageContent.Children.Add(headerContent);

            StackLayout sampleContent = new StackLayout();
            sampleContent.Padding = new Thickness(15, 0);

            StackLayout measurementSampleContainer = new StackLayout();
            measurementSampleContainer.Orientation = StackOrientation.Horizontal;

            MultiBinding measurementSampleBinding = new MultiBinding();
            measurementSampleBinding.Converter = FindStaticResource<IMultiValueConverter>("AllTrueMultiConverter");
            measurementSampleBinding.Bindings.Add(new Binding("ActiveSpectrometer",
                converter: FindStaticResource<IValueConverter>("ValueNotNullConverter")));
            measurementSampleBinding.Bindings.Add(new Binding("ArePredefinedMetadataValid"));
            measurementSampleContainer.SetBinding(VisualElement.IsVisibleProperty, measurementSampleBinding);

            SecureLabel measurementSampleLabel = new SecureLabel();
            measurementSampleLabel.Style = FindStaticResource<Style>("MicroBoldLabel");
            measurementSampleLabel.SetValue(Label.TextProperty, AppResources.UseCaseView_CurrentSample);
            measurementSampleContainer.Children.Add(measurementSampleLabel);

            SecureLabel measurementSampleIdentifierLabel = new SecureLabel();
            measurementSampleIdentifierLabel.Style = FindStaticResource<Style>("MicroLabel");
            measurementSampleIdentifierLabel.SetBinding(Label.TextProperty, new Binding("SampleIdentifier") { TargetNullValue = "-" });
            measurementSampleContainer.Children.Add(measurementSampleIdentifierLabel);

            IconButton measurementEditSample = new IconButton();
            measurementEditSample.SetBinding(Button.CommandProperty, "NavigateToMetadataCommand");
            measurementEditSample.HorizontalOptions = LayoutOptions.EndAndExpand;
            measurementEditSample.SetValue(IconButton.IconProperty, "qr");
            measurementEditSample.Style = FindStaticResource<Style>("HighlightedIconOnlyButton");
            measurementSampleContainer.Children.Add(measurementEditSample);

            sampleContent.Children.Add(measurementSampleContainer);

            BoxView separator = new BoxView();
            separator.Style = FindStaticResource<Style>("HorizontalSeperator");
            sampleContent.Children.Add(separator);

            StackLayout resultsContent = new StackLayout();

            StackLayout scoringPromptPlaceholderContainer = new StackLayout();
            scoringPromptPlaceholderContainer.SetBinding(VisualElement.IsVisibleProperty, new Binding("UseCase.NumberOfScans",
                converter: FindStaticResource<IValueConverter>("IsIntLargerThanConverter"), converterParameter: "1"));
            scoringPromptPlaceholderContainer.Orientation = StackOrientation.Horizontal;
            scoringPromptPlaceholderContainer.Spacing = 10;

            AnimatedProgressBar progressBar = new AnimatedProgressBar();
            progressBar.SetBinding(AnimatedProgressBar.CurrentCountProperty, "MultiMeasurementCount");
            progressBar.HorizontalOptions = LayoutOptions.FillAndExpand;
            progressBar.Style = FindStaticResource<Style>("AnimatedProgressBar");
            progressBar.SetBinding(AnimatedProgressBar.TotalCountProperty, "UseCase.NumberOfScans");
            scoringPromptPlaceholderContainer.Children.Add(progressBar);

            SecureLabel currentCountLabel = new SecureLabel();
            currentCountLabel.Style = FindStaticResource<Style>("MicroBoldLabel");
            FormattedString currentCountText = new FormattedString();
            Span currentCountSpan = new Span();
            currentCountSpan.SetBinding(Span.TextProperty, "MultiMeasurementCount");
            currentCountText.Spans.Add(currentCountSpan);
            currentCountText.Spans.Add(new Span { Text = "/" });
            Span maxCountSpan = new Span();
            maxCountSpan.SetBinding(Span.TextProperty, "UseCase.NumberOfScans");
            currentCountText.Spans.Add(maxCountSpan);
            currentCountLabel.FormattedText = currentCountText;
            scoringPromptPlaceholderContainer.Children.Add(currentCountLabel);

            resultsContent.Children.Add(scoringPromptPlaceholderContainer);

            IndicatedRefreshView refreshView = new IndicatedRefreshView();
            refreshView.SetBinding(IndicatedRefreshView.CommandProperty, "LoadScoringsCommand");
            refreshView.SetBinding(IndicatedRefreshView.IsDeletingProperty, "IsDeletingScorings");
            refreshView.SetBinding(IndicatedRefreshView.IsLoadingProperty, "IsLoadingScorings");
            refreshView.Style = FindStaticResource<Style>("RefreshView");

            Grid scoringsContainer = new Grid();

            scorings = new CollectionView();
            scorings.SetBinding(ItemsView.ItemsSourceProperty, "Scorings");
            scorings.SetValue(StructuredItemsView.ItemsLayoutProperty, new LinearItemsLayout(ItemsLayoutOrientation.Vertical)
            {
                ItemSpacing = 5
            });

            DataTemplate scoringTemplate = new DataTemplate();
            ScoringTemplate scoringTemplateLoader = new ScoringTemplate();
            scoringTemplateLoader.parentValues = new object[]
            {
                scoringTemplate,
                scorings,
                scoringsContainer,
                refreshView,
                resultsContent,
                sampleContent,
                pageContent,
                pageGrid,
                this
            };
            scoringTemplateLoader.root = this;
            ((Xamarin.Forms.Internals.IDataTemplate)scoringTemplate).LoadTemplate = scoringTemplateLoader.LoadDataTemplate;
            scorings.SetValue(ItemsView.ItemTemplateProperty, scoringTemplate);

            scoringsContainer.Children.Add(scorings);
            refreshView.SetValue(ContentView.ContentProperty, scoringsContainer);
            resultsContent.Children.Add(refreshView);
            sampleContent.Children.Add(resultsContent);
            pageContent.Children.Add(sampleContent);
            pageGrid.Children.Add(pageContent);

            backgroundFrame = new Frame();
            backgroundFrame.BackgroundColor = FindStaticResource<Color>("BackgroundOverlayGrey");
            backgroundFrame.HorizontalOptions = LayoutOptions.FillAndExpand;
            backgroundFrame.InputTransparent = true;
            backgroundFrame.IsVisible = false;
            backgroundFrame.VerticalOptions = LayoutOptions.FillAndExpand;
            pageGrid.Children.Add(backgroundFrame);

            latestScoring = new ScoringPopup();
            latestScoring.SetBinding(ScoringPopup.BundleProperty, "LatestScoring");
            latestScoring.CloseButtonClicked += CloseButton_Clicked;
            latestScoring.HorizontalOptions = LayoutOptions.Center;
            latestScoring.InputTransparent = true;
            latestScoring.Opacity = 0;
            latestScoring.SetBinding(ScoringPopup.OpenDetailsCommandProperty, "NavigateToDetailsCommand");
            latestScoring.SetBinding(ScoringPopup.NavigateToInformationCommandProperty, "NavigateToInformationCommand");
            latestScoring.SetBinding(ScoringPopup.ResultDisplayContentProviderProperty, "DisplayTemplate.PopupContentProvider");
            latestScoring.VerticalOptions = LayoutOptions.Center;
            pageGrid.Children.Add(latestScoring);

            Content = pageGrid;
        }

        private T FindStaticResource<T>(string key, ResourceDictionary localResources = null)
        {
            object value;
            // Keys are looked up in the given local dictionary first, then in the page's own
            // Resources, and last in the application's; a key missing from all three fails at the
            // final indexer.
            if (localResources != null && localResources.TryGetValue(key, out value))
                return (T)value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return (T)value;
            return (T)Application.Current.Resources[key];
        }
    }
}
