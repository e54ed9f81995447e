/*
 * Builds the app bar view in code. Styles go into the local resources, then a four-row grid is
 * laid out: top status bar, calibration banner whose height is bound to IsCalibrationProposed,
 * page content, and bottom navigation. The grid sits in an absolute layout with a floating action
 * button, and each element is bound to view-model commands or template properties. StaticResource
 * looks up keys in local resources first, so a style must be added before a later style uses it as
 * BasedOn.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_Mobile.Controls;
using NIRS_brineLix_Mobile.ViewModels.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Automation = NIRS_brineLix_Mobile.AttachedProperties.Automation;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppBarView : ContentView
    {
        private Image connectionIcon;
        private Label calibrationRecommandationLabel;
        private Button actionButton;
        private AppBarView AppBar;

        private void InitializeComponent()
        {
            var converters = new ResourceDictionary();
            converters.SetAndLoadSource(
                new Uri("/Converters/Converters.xaml;assembly=NIRS_brineLix_Mobile", UriKind.RelativeOrAbsolute),
                "Converters/Converters.xaml",
                typeof(AppBarView).GetTypeInfo().Assembly,
                null);

            SetValue(ViewModelLocator.AutoWireViewModelProperty, true);
            SetValue(Automation.BindableObject.BaseConventionTemplateProperty, "page:AppBarView.Parent");

            // Styles
            Resources.Add("BarLayout", new Style(typeof(Layout))
            {
                Setters =
                {
                    new Setter { Property = BackgroundColorProperty, Value = Color.White }
                }
            });

            Resources.Add("TextLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
                    new Setter { Property = Label.FontSizeProperty, Value = 20d },
                    new Setter { Property = VerticalOptionsProperty, Value = LayoutOptions.Center }
                }
            });

            Resources.Add("TitleLabel", new Style(typeof(Label))
            {
                BasedOn = (Style)StaticResource("TextLabel"),
                Setters =
                {
                    new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.TailTruncation },
                    new Setter { Property = Label.TextColorProperty, Value = Color.Black }
                }
            });

            Resources.Add("NavigationLabel", new Style(typeof(Label))
            {
                BasedOn = (Style)StaticResource("TextLabel"),
                Setters =
                {
                    new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.NoWrap },
                    new Setter
                    {
                        Property = VisualStateManager.VisualStateGroupsProperty,
                        Value = CreateCommonStates(Label.TextColorProperty, StaticResource("BrinelixGreen"), StaticResource("Grey_cc"))
                    }
                }
            });

            Resources.Add("VerticalSeparator", new Style(typeof(BoxView))
            {
                Setters =
                {
                    new Setter { Property = BackgroundColorProperty, Value = StaticResource("Grey_dd") },
                    new Setter { Property = MarginProperty, Value = new Thickness(0, 8) },
                    new Setter { Property = WidthRequestProperty, Value = 2d }
                }
            });

            Resources.Add("NavigationButton", new Style(typeof(IconButton))
            {
                Setters =
                {
                    new Setter { Property = BackgroundColorProperty, Value = Color.White },
                    new Setter
                    {
                        Property = Button.ContentLayoutProperty,
                        Value = new Button.ButtonContentLayout(Button.ButtonContentLayout.ImagePosition.Top, 0)
                    },
                    new Setter { Property = Button.CornerRadiusProperty, Value = StaticResource("CornerRadiusButton") },
                    new Setter { Property = IconButton.IconColorProperty, Value = "green" },
                    new Setter { Property = HorizontalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter { Property = VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand }
                }
            });

            Resources.Add("ActionButtonFrame", new Style(typeof(Frame))
            {
                Setters =
                {
                    new Setter { Property = Frame.CornerRadiusProperty, Value = 40f },
                    new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(0) },
                    new Setter { Property = TranslationYProperty, Value = 15d },
                    new Setter
                    {
                        Property = VisualStateManager.VisualStateGroupsProperty,
                        Value = CreateCommonStates(BackgroundColorProperty, StaticResource("BrinelixGreen"), StaticResource("Grey_cc"))
                    }
                }
            });

            Resources.Add("ActionButton", new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter { Property = Button.BorderColorProperty, Value = Color.White },
                    new Setter { Property = Button.BorderWidthProperty, Value = 5d },
                    new Setter { Property = Button.CornerRadiusProperty, Value = 35 },
                    new Setter { Property = HeightRequestProperty, Value = 70d },
                    new Setter { Property = HorizontalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter { Property = VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter { Property = WidthRequestProperty, Value = 70d },
                    new Setter
                    {
                        Property = VisualStateManager.VisualStateGroupsProperty,
                        Value = CreateCommonStates(BackgroundColorProperty, StaticResource("BrinelixGreen"), StaticResource("Grey_cc"))
                    }
                }
            });

            Resources.Add(converters);

            // Main grid
            var mainGrid = new Grid { RowSpacing = 0 };
            AbsoluteLayout.SetLayoutBounds(mainGrid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainGrid, AbsoluteLayoutFlags.All);
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            var recommendationRow = new RowDefinition();
            recommendationRow.SetBinding(RowDefinition.HeightProperty,
                new Binding("IsCalibrationProposed", converter: (IValueConverter)StaticResource("BoolToRowHeightConverter")));
            mainGrid.RowDefinitions.Add(recommendationRow);
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(55) });

            // Top bar
            var topBar = new Grid
            {
                Padding = new Thickness(10, 0),
                Style = (Style)StaticResource("BarLayout")
            };
            Grid.SetRow(topBar, 0);
            topBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            topBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var titleGrid = new Grid { ColumnSpacing = 0 };
            Grid.SetColumn(titleGrid, 0);
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var homeLabel = new TapGestureLabel
            {
                Style = (Style)StaticResource("NavigationLabel"),
                Text = AppResources.Home
            };
            homeLabel.SetValue(Automation.BindableObject.BaseConventionTemplateProperty, "button:AppBarView.Home");
            Grid.SetColumn(homeLabel, 0);
            homeLabel.SetBinding(TapGestureLabel.CommandProperty, new Binding("NavigateToHomeCommand"));
            homeLabel.SetBinding(IsEnabledProperty, new TemplateBinding("IsAppBarEnabled"));
            homeLabel.SetBinding(IsVisibleProperty, new TemplateBinding("ShowHomeButton"));
            titleGrid.Children.Add(homeLabel);

            var titleSeparator = new SecureLabel
            {
                Padding = new Thickness(5, 0),
                Text = ">",
                VerticalOptions = LayoutOptions.Center
            };
            titleSeparator.SetValue(Automation.BindableObject.BaseConventionTemplateProperty, "label:AppBarView.TitleSeparator");
            Grid.SetColumn(titleSeparator, 1);
            titleSeparator.SetBinding(IsVisibleProperty, new TemplateBinding("ShowHomeButton"));
            titleGrid.Children.Add(titleSeparator);

            var titleLabel = new SecureLabel { Style = (Style)StaticResource("TitleLabel") };
            titleLabel.SetValue(Automation.BindableObject.BaseConventionTemplateProperty, "label:AppBarView.Title");
            Grid.SetColumn(titleLabel, 2);
            titleLabel.SetBinding(Label.TextProperty, new TemplateBinding("Title"));
            titleGrid.Children.Add(titleLabel);

            topBar.Children.Add(titleGrid);

            var statusLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 8
            };
            Grid.SetColumn(statusLayout, 1);
            statusLayout.SetBinding(IsEnabledProperty, new TemplateBinding("IsAppBarEnabled"));

            // Device status
            var deviceLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            var spectrometerTap = new TapGestureRecognizer();
            spectrometerTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("NavigateToSpectrometerCommand"));
            spectrometerTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new TemplateBinding("IsAppBarEnabled"));
            deviceLayout.GestureRecognizers.Add(spectrometerTap);

            connectionIcon = new Image();
            connectionIcon.SetBinding(Image.SourceProperty,
                new Binding("ActiveSpectrometer", converter: (IValueConverter)StaticResource("ConnectionIconConverter")));
            deviceLayout.Children.Add(connectionIcon);

            var calibrationIcon = new Image();
            calibrationIcon.SetBinding(IsVisibleProperty,
                new Binding("CalibrationStatus", converter: (IValueConverter)StaticResource("ValueNotNullConverter")));
            calibrationIcon.SetBinding(Image.SourceProperty,
                new Binding("CalibrationStatus.IsCalibrated", converter: (IValueConverter)StaticResource("CalibrationIconConverter")));
            deviceLayout.Children.Add(calibrationIcon);

            var batteryIcon = new Image();
            batteryIcon.SetBinding(IsVisibleProperty, new Binding("BatteryStatus.HasBattery"));
            batteryIcon.SetBinding(Image.SourceProperty,
                new Binding("BatteryStatus", converter: (IValueConverter)StaticResource("BatteryIconConverter")));
            deviceLayout.Children.Add(batteryIcon);

            var batteryLabel = new Label { Style = (Style)StaticResource("MicroBoldLabel") };
            batteryLabel.SetBinding(Label.TextProperty, new Binding("BatteryStatus.BatteryLevelText"));
            batteryLabel.SetBinding(Label.TextColorProperty,
                new Binding("BatteryStatus", converter: (IValueConverter)StaticResource("BatteryLevelTextColorConverter")));
            deviceLayout.Children.Add(batteryLabel);

            statusLayout.Children.Add(deviceLayout);

            statusLayout.Children.Add(new BoxView { Style = (Style)StaticResource("VerticalSeparator") });

            // Backend status
            var backendLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            var websiteTap = new TapGestureRecognizer();
            websiteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OpenCustomerWebsiteCommand"));
            websiteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new TemplateBinding("IsAppBarEnabled"));
            backendLayout.GestureRecognizers.Add(websiteTap);

            var reachabilityIcon = new Image();
            reachabilityIcon.SetBinding(Image.SourceProperty,
                new Binding("ApiReachability", converter: (IValueConverter)StaticResource("ApiReachabilityToImageSourceConverter")));
            backendLayout.Children.Add(reachabilityIcon);

            var backendStageLabel = new SecureLabel { VerticalOptions = LayoutOptions.Center };
            backendStageLabel.SetValue(Automation.BindableObject.BaseConventionTemplateProperty, "button:AppBarView.BackendStage");
            backendStageLabel.SetBinding(Label.TextProperty,
                new Binding("BackendStage", converter: (IValueConverter)StaticResource("BackendStageConverter")));
            backendLayout.Children.Add(backendStageLabel);

            statusLayout.Children.Add(backendLayout);
            topBar.Children.Add(statusLayout);
            mainGrid.Children.Add(topBar);

            // Calibration recommendation
            var recommendationGrid = new Grid
            {
                BackgroundColor = (Color)StaticResource("BrinelixOrange"),
                Padding = new Thickness(15, 5)
            };
            Grid.SetRow(recommendationGrid, 1);
            recommendationGrid.SetBinding(IsVisibleProperty, new Binding("IsCalibrationProposed"));
            recommendationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            recommendationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            recommendationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            recommendationGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            calibrationRecommandationLabel = new Label { VerticalOptions = LayoutOptions.Center };
            Grid.SetColumn(calibrationRecommandationLabel, 0);
            recommendationGrid.Children.Add(calibrationRecommandationLabel);

            var calibrateButton = new Button
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = (Style)StaticResource("NotificationButton"),
                Text = AppResources.Calibration,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(calibrateButton, 1);
            calibrateButton.SetBinding(Button.CommandProperty, new Binding("CalibrateCommand"));
            recommendationGrid.Children.Add(calibrateButton);

            var closeLabel = new Label
            {
                Padding = new Thickness(15, 0, 0, 0),
                Style = (Style)StaticResource("NotificationCloseLabel"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(closeLabel, 2);
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CloseCalibrationRecommendationCommand"));
            closeLabel.GestureRecognizers.Add(closeTap);
            recommendationGrid.Children.Add(closeLabel);

            mainGrid.Children.Add(recommendationGrid);

            // Page content
            var contentPresenter = new ContentPresenter();
            Grid.SetRow(contentPresenter, 2);
            mainGrid.Children.Add(contentPresenter);

            var shadingOverlay = new ShadingOverlayView
            {
                HeightRequest = 15,
                InputTransparent = true,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(shadingOverlay, 2);
            mainGrid.Children.Add(shadingOverlay);

            // Bottom bar
            var bottomBar = new Grid
            {
                BackgroundColor = Color.White,
                ColumnSpacing = 0
            };
            Grid.SetRow(bottomBar, 3);
            bottomBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            bottomBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var helpLayout = new StackLayout();
            Grid.SetColumn(helpLayout, 0);
            helpLayout.Children.Add(CreateNavigationButton("button:AppBarView.Help", "NavigateToHelpCommand", "appbar_help"));
            bottomBar.Children.Add(helpLayout);

            var settingsLayout = new StackLayout();
            Grid.SetColumn(settingsLayout, 1);
            settingsLayout.Children.Add(CreateNavigationButton("button:AppBarView.Settings", "NavigateToSettingsCommand", "appbar_settings"));
            bottomBar.Children.Add(settingsLayout);

            mainGrid.Children.Add(bottomBar);

            // Action button
            actionButton = new Button { Style = (Style)StaticResource("ActionButton") };
            actionButton.SetValue(Automation.BindableObject.BaseConventionTemplateProperty, "button:AppBarView.Action");
            actionButton.SetBinding(Button.CommandProperty, new TemplateBinding("BindingContext.ActionCommand"));

            var actionButtonFrame = new Frame
            {
                Style = (Style)StaticResource("ActionButtonFrame"),
                Content = actionButton
            };
            AbsoluteLayout.SetLayoutBounds(actionButtonFrame, new Rectangle(0.5, 1, 80, 80));
            AbsoluteLayout.SetLayoutFlags(actionButtonFrame, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);
            actionButtonFrame.SetBinding(IsEnabledProperty, new Binding("IsEnabled", source: actionButton));

            var rootLayout = new AbsoluteLayout();
            rootLayout.Children.Add(mainGrid);
            rootLayout.Children.Add(actionButtonFrame);

            AppBar = this;

            var nameScope = Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            RegisterName(nameScope, "AppBar", this);
            RegisterName(nameScope, "connectionIcon", connectionIcon);
            RegisterName(nameScope, "calibrationRecommandationLabel", calibrationRecommandationLabel);
            RegisterName(nameScope, "actionButton", actionButton);

            Content = rootLayout;
        }

        /// <summary>
        /// Visibility and enablement are both bound to IsAppBarEnabled, so disabling the bar also
        /// hides these buttons.
        /// </summary>
        private IconButton CreateNavigationButton(string automationTemplate, string commandPath, string icon)
        {
            var button = new IconButton();
            button.SetValue(Automation.BindableObject.BaseConventionTemplateProperty, automationTemplate);
            button.SetBinding(Button.CommandProperty, new Binding(commandPath));
            button.SetValue(IconButton.IconProperty, icon);
            button.SetBinding(IsEnabledProperty, new TemplateBinding("IsAppBarEnabled"));
            button.SetBinding(IsVisibleProperty, new TemplateBinding("IsAppBarEnabled"));
            button.Style = (Style)StaticResource("NavigationButton");
            return button;
        }

        /// <summary>
        /// Returns a fresh CommonStates group per call, setting one property to normalValue or
        /// disabledValue.
        /// </summary>
        private static VisualStateGroupList CreateCommonStates(BindableProperty property, object normalValue, object disabledValue)
        {
            var normal = new VisualState { Name = "Normal" };
            normal.Setters.Add(new Setter { Property = property, Value = normalValue });

            var disabled = new VisualState { Name = "Disabled" };
            disabled.Setters.Add(new Setter { Property = property, Value = disabledValue });

            var commonStates = new VisualStateGroup { Name = "CommonStates" };
            commonStates.States.Add(normal);
            commonStates.States.Add(disabled);

            return new VisualStateGroupList { commonStates };
        }

        private static void RegisterName(Xamarin.Forms.Internals.INameScope nameScope, string name, Element element)
        {
            nameScope.RegisterName(name, element);
            // An existing StyleId is kept, and only an unset one takes the registered name.
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }

        private object StaticResource(string key)
        {
            if (Resources.TryGetValue(key, out object value))
            {
                return value;
            }

            // Keys such as BrinelixGreen come from application resources. A key found in neither
            // place throws.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
