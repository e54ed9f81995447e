/*
 * Builds the results page in code: it loads shared converters, creates platform-specific headers,
 * status labels, acquisition buttons, a spectra plot and a multi-select measurement list, and
 * binds each one by name to view-model properties and commands.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_Mobile.Behaviors;
using NIRS_brineLix_Mobile.Controls;
using NIRS_brineLix_Mobile.Pages;
using NIRS_brineLix_Mobile.Plots;
using Xamarin.Forms;
using ContentViews = NIRS_brineLix_Mobile.Templates.ContentViews;

namespace NIRS_brineLix_Mobile.Views
{
    public partial class DataCollectionResultsView : AppBarContentPage
    {
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.SetAndLoadSource(
                new Uri("/Converters/Converters.xaml;assembly=NIRS_brineLix_Mobile", UriKind.RelativeOrAbsolute),
                "Converters/Converters.xaml",
                typeof(DataCollectionResultsView).GetTypeInfo().Assembly,
                null);

            ContentViews.HeaderCommand CreateHeaderCommand(string commandPath, string icon)
            {
                var headerCommand = new ContentViews.HeaderCommand();
                headerCommand.SetBinding(ContentViews.HeaderCommand.CommandProperty, new Binding(commandPath));
                headerCommand.SetValue(ContentViews.HeaderCommand.IconProperty, icon);
                return headerCommand;
            }

            var mobileHeader = new ContentViews.Header { Style = FindStaticResource<Style>("UseCaseHeader") };
            mobileHeader.SetBinding(ContentViews.Header.BackButtonCommandProperty, new Binding("NavigateBackCommand"));
            mobileHeader.SetBinding(ContentViews.Header.TitleProperty, new Binding("Campaign.Name"));
            var mobileHeaderCommands = new ContentViews.HeaderCommandCollection();
            mobileHeaderCommands.Add(CreateHeaderCommand("NavigateToSettingsCommand", "cog"));
            mobileHeader.SetValue(ContentViews.Header.CommandsProperty, mobileHeaderCommands);

            var uwpHeader = new ContentViews.Header { Style = FindStaticResource<Style>("UseCaseHeader") };
            uwpHeader.SetBinding(ContentViews.Header.BackButtonCommandProperty, new Binding("NavigateBackCommand"));
            uwpHeader.SetBinding(ContentViews.Header.TitleProperty, new Binding("Campaign.Name"));
            var uwpHeaderCommands = new ContentViews.HeaderCommandCollection();
            uwpHeaderCommands.Add(CreateHeaderCommand("DeleteMeasurementsCommand", "trashcan"));
            uwpHeaderCommands.Add(CreateHeaderCommand("LoadMeasurementsCommand", "retry"));
            uwpHeaderCommands.Add(CreateHeaderCommand("NavigateToSettingsCommand", "cog"));
            uwpHeader.SetValue(ContentViews.Header.CommandsProperty, uwpHeaderCommands);

            var header = new OnPlatform<ContentView>();
            header.Platforms.Add(new On { Platform = new List<string> { Device.Android, Device.iOS }, Value = mobileHeader });
            header.Platforms.Add(new On { Platform = new List<string> { Device.UWP }, Value = uwpHeader });

            var compatibilityCheckingLabel = new SecureLabel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = FindStaticResource<Style>("MicroNoticeLabel"),
                Text = AppResources.SpectrometerCompatibilityChecking
            };
            compatibilityCheckingLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCheckingCompatibility"));

            var incompatibilityLabel = new SecureLabel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = FindStaticResource<Style>("MicroErrorLabel"),
                Text = AppResources.SpectrometerIncompatibilityWarning
            };
            incompatibilityLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsUseCaseCompatible", converter: FindStaticResource<IValueConverter>("InverseBoolConverter")));

            var headerLayout = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    (ContentView)header,
                    compatibilityCheckingLabel,
                    incompatibilityLabel
                }
            };

            var connectButton = new IconButton
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = FindStaticResource<Style>("HighlightedIconOnlyButton")
            };
            connectButton.SetBinding(Button.CommandProperty, new Binding("NavigateToSpectrometerSelectionCommand"));
            connectButton.SetValue(IconButton.IconProperty, "link");

            var connectionLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new SecureLabel { Style = FindStaticResource<Style>("MicroBoldLabel"), Text = AppResources.SpectrometerConnectionDemand },
                    connectButton
                }
            };
            connectionLayout.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("ActiveSpectrometer", converter: FindStaticResource<IValueConverter>("ValueIsNullConverter")));

            var startButton = new IconButton
            {
                Style = FindStaticResource<Style>("HighlightedIconButton"),
                Text = AppResources.Start
            };
            startButton.SetBinding(Button.CommandProperty, new Binding("StartAutoAcquisitionCommand"));
            startButton.SetValue(IconButton.IconProperty, "measure_sample");
            startButton.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsAutoAcquisitionRunning", converter: FindStaticResource<IValueConverter>("InverseBoolConverter")));

            var stopButton = new IconButton
            {
                Style = FindStaticResource<Style>("AlternativeIconButton"),
                Text = AppResources.Stop
            };
            stopButton.SetBinding(Button.CommandProperty, new Binding("StopAutoAcquisitionCommand"));
            stopButton.SetValue(IconButton.IconProperty, "cancel");
            stopButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAutoAcquisitionRunning"));

            var autoAcquisitionLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new SecureLabel
                    {
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Style = FindStaticResource<Style>("MicroBoldLabel"),
                        Text = AppResources.AutoAcquisitionMode
                    },
                    startButton,
                    stopButton
                }
            };
            autoAcquisitionLayout.SetBinding(VisualElement.IsVisibleProperty, new MultiBinding
            {
                Converter = FindStaticResource<IMultiValueConverter>("AllTrueMultiConverter"),
                Bindings =
                {
                    new Binding("ActiveSpectrometer", converter: FindStaticResource<IValueConverter>("ValueNotNullConverter")),
                    new Binding("IsAutoAcquisitionEnabled")
                }
            });

            var separator = new BoxView { Style = FindStaticResource<Style>("HorizontalSeperator") };
            separator.SetBinding(VisualElement.IsVisibleProperty, new MultiBinding
            {
                Converter = FindStaticResource<IMultiValueConverter>("AnyTrueMultiConverter"),
                Bindings =
                {
                    new Binding("ActiveSpectrometer", converter: FindStaticResource<IValueConverter>("ValueIsNullConverter")),
                    new Binding("IsAutoAcquisitionEnabled")
                }
            });

            var sampleLabel = new SecureLabel { HorizontalOptions = LayoutOptions.StartAndExpand, Style = FindStaticResource<Style>("MicroLabel") };
            sampleLabel.SetBinding(Label.TextProperty, new Binding("Sample.Identifier"));

            var sampleLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new SecureLabel { Style = FindStaticResource<Style>("MicroBoldLabel"), Text = AppResources.DataCollectionResultsView_Sample },
                    sampleLabel
                }
            };

            var totalRecordsLabel = new SecureLabel { HorizontalOptions = LayoutOptions.StartAndExpand, Style = FindStaticResource<Style>("MicroLabel") };
            totalRecordsLabel.SetBinding(Label.TextProperty, new Binding("Measurements.Count"));

            var newRecordsLabel = new SecureLabel { Style = FindStaticResource<Style>("MicroLabel") };
            newRecordsLabel.SetBinding(Label.TextProperty, new Binding("NewRecordsCount"));

            var recordsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new SecureLabel { Style = FindStaticResource<Style>("MicroBoldLabel"), Text = AppResources.DataCollectionResultsView_TotalRecords },
                    totalRecordsLabel,
                    new SecureLabel { Style = FindStaticResource<Style>("MicroBoldLabel"), Text = AppResources.DataCollectionResultsView_NewRecords },
                    newRecordsLabel
                }
            };

            spectra = new BundlesSpectraView
            {
                HeightRequest = 250,
                Style = FindStaticResource<Style>("Style_PlotView"),
                WidthRequest = 250
            };
            spectra.SetBinding(BundlesSpectraView.AbscissaInfoProperty, new Binding("AbscissaInfo"));
            spectra.SetBinding(BundlesSpectraView.BundlesProperty, new Binding("DisplayedMeasurements", mode: BindingMode.TwoWay));

            var spectraFrame = new Frame
            {
                Style = FindStaticResource<Style>("RoundedFrame"),
                Content = spectra
            };

            measurements = new CollectionView
            {
                SelectionMode = SelectionMode.Multiple,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical) { ItemSpacing = 10 }
            };
            measurements.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Measurements"));
            measurements.SetBinding(SelectableItemsView.SelectedItemsProperty, new Binding("SelectedMeasurements"));

            Behavior selectionChangedBehavior = new EventToCommandBehavior()
            {
                EventName = "SelectionChanged",
                Converter = FindStaticResource<IValueConverter>("SelectionChangedToNotifyCollectionChangedConverter")
            };

            selectionChangedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("HandleMeasurementSelectionChangeCommand"));
            measurements.Behaviors.Add(selectionChangedBehavior);

            var measurementsGrid = new Grid
            {
                Children =
                {
                    measurements
                }
            };

            var refreshView = new IndicatedRefreshView
            {
                Style = FindStaticResource<Style>("RefreshView"),
                Content = measurementsGrid
            };
            refreshView.SetBinding(IndicatedRefreshView.CommandProperty, new Binding("LoadMeasurementsCommand"));
            refreshView.SetBinding(IndicatedRefreshView.IsDeletingProperty, new Binding("IsDeletingMeasurements"));
            refreshView.SetBinding(IndicatedRefreshView.IsLoadingProperty, new Binding("IsLoadingMeasurements"));

            var contentLayout = new StackLayout
            {
                Padding = new Thickness(15, 0),
                Children =
                {
                    connectionLayout,
                    autoAcquisitionLayout,
                    separator,
                    sampleLayout,
                    recordsLayout,
                    spectraFrame,
                    refreshView
                }
            };

            var rootLayout = new StackLayout
            {
                Spacing = 10,
                Children =
                {
                    headerLayout,
                    contentLayout
                }
            };

            var itemTemplate = new DataTemplate();
            var measurementTemplate = new MeasurementTemplate
            {
                parentValues = new object[] { itemTemplate, measurements, measurementsGrid, refreshView, contentLayout, rootLayout, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)itemTemplate).LoadTemplate = measurementTemplate.LoadDataTemplate;
            measurements.ItemTemplate = itemTemplate;

            Content = rootLayout;
        }

        private T FindStaticResource<T>(string key) where T : class
        {
            // Page resources are checked before application resources. A value found under the key
            // but of another type becomes null through the `as` cast.
            if (Resources.TryGetValue(key, out object value))
                return value as T;

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as T;

            // A missing key gives null instead of throwing, so the style or converter is simply
            // left unset.
            return null;
        }
    }
}
