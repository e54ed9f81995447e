/*
 * Builds the hydration card in code; the root grid binds to the view itself, so IsDetails shows
 * the details stack and edge box and hides the header icons and the NavigateToCommand overlay
 * button.
 */
using System;
using NIRS_brineLix_App.UX;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Shapes;
using NIRS_brineLix_App;
using NIRS_brineLix_Mobile.Templates.CustomControls;
using NIRS_brineLix_Mobile.Converters.Common;
using Microcharts.Forms;
using System.Windows.Input;
using System.Reactive.Linq;
using NIRS_brineLix_App.Localization;

namespace NIRS_brineLix_Mobile.Templates.ContentViews
{
    public partial class HydrationContentView : ContentView
    {
        private HydrationContentView hydrationContentView;
        private ChartView chartViewOne;
        private ChartView chartViewTwo;
        private Button OverlayButton;

        /// <summary>
        /// The cast throws if the stored resource has another type, such as a double read as Color.
        /// </summary>
        private static T GetResource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        private void InitializeComponent()
        {
            hydrationContentView = this;

            var inverseBoolConverter = new InverseBoolConverter();
            Resources.Add("InverseBoolConverter", inverseBoolConverter);

            var rootGrid = new Grid();
            rootGrid.BindingContext = this;

            var frame = new Frame
            {
                Margin = new Thickness(15, 0, 15, 0),
                Padding = new Thickness(0),
                CornerRadius = 10f,
                BorderColor = Color.White,
                BackgroundColor = Color.White
            };

            var mainStack = new StackLayout { Orientation = StackOrientation.Vertical };

            var contentGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(15)
            };
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.4, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.6, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) });

            var waterDropImage = new Image
            {
                Source = "water_drop.png",
                HeightRequest = 50,
                WidthRequest = 50,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            contentGrid.Children.Add(waterDropImage);

            var titleStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(titleStack, 0);
            Grid.SetColumn(titleStack, 1);
            Grid.SetColumnSpan(titleStack, 2);
            titleStack.Children.Add(new Label
            {
                Text = "Hydration",
                FontAttributes = FontAttributes.Bold,
                Margin = new Thickness(0),
                TextColor = GetResource<Color>("BrinelixGrey"),
                FontSize = GetResource<double>("FontSize18dp")
            });
            titleStack.Children.Add(new Label
            {
                Text = "You are doing great!",
                Margin = new Thickness(0, -4, 0, 0),
                FontAttributes = FontAttributes.Bold,
                TextColor = GetResource<Color>("HealthAppTextGrey"),
                FontSize = GetResource<double>("FontSize12dp")
            });
            contentGrid.Children.Add(titleStack);

            var sunImage = new Image
            {
                Source = "sun.png",
                HeightRequest = 30,
                Margin = new Thickness(0, -20, 0, 0),
                WidthRequest = 30,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            sunImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDetails", converter: inverseBoolConverter));
            Grid.SetRow(sunImage, 0);
            Grid.SetColumn(sunImage, 3);
            contentGrid.Children.Add(sunImage);

            var temperatureLabel = new Label
            {
                Text = "25° C",
                Margin = new Thickness(0, -20, 0, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = GetResource<Color>("BrinelixGrey"),
                FontSize = GetResource<double>("FontSize12dp")
            };
            temperatureLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDetails", converter: inverseBoolConverter));
            Grid.SetRow(temperatureLabel, 0);
            Grid.SetColumn(temperatureLabel, 4);
            contentGrid.Children.Add(temperatureLabel);

            var arrowImage = new Image
            {
                Source = "arrow.png",
                Margin = new Thickness(0, -20, 0, 0),
                HeightRequest = 25,
                WidthRequest = 25,
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            arrowImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDetails", converter: inverseBoolConverter));
            Grid.SetRow(arrowImage, 0);
            Grid.SetColumn(arrowImage, 5);
            contentGrid.Children.Add(arrowImage);

            var headerLine = new Line
            {
                X1 = 0,
                Y1 = 0,
                X2 = 4000,
                Y2 = 0,
                StrokeThickness = 2,
                Margin = new Thickness(0, 15, 0, 13),
                Stroke = new SolidColorBrush(Color.LightGray)
            };
            Grid.SetRow(headerLine, 1);
            Grid.SetColumn(headerLine, 0);
            Grid.SetColumnSpan(headerLine, 5);
            contentGrid.Children.Add(headerLine);

            chartViewOne = new ChartView
            {
                WidthRequest = 200,
                HeightRequest = 200,
                Margin = new Thickness(0, -35, 0, -40),
                StyleId = "chartViewOne"
            };
            Grid.SetColumn(chartViewOne, 0);
            Grid.SetRow(chartViewOne, 2);
            Grid.SetColumnSpan(chartViewOne, 2);
            contentGrid.Children.Add(chartViewOne);

            chartViewTwo = new ChartView
            {
                WidthRequest = 200,
                HeightRequest = 200,
                Margin = new Thickness(0, -35, 0, -40),
                StyleId = "chartViewTwo"
            };
            Grid.SetColumn(chartViewTwo, 0);
            Grid.SetRow(chartViewTwo, 2);
            Grid.SetColumnSpan(chartViewTwo, 2);
            contentGrid.Children.Add(chartViewTwo);

            var valueStack = new StackLayout
            {
                Margin = new Thickness(10, 3, 0, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Vertical
            };
            Grid.SetColumn(valueStack, 0);
            Grid.SetRow(valueStack, 2);
            Grid.SetColumnSpan(valueStack, 2);

            var percentStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            var displayValueLabel = new Label
            {
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.End,
                FontAttributes = FontAttributes.Bold,
                FontSize = GetResource<double>("FontSize27dp")
            };
            displayValueLabel.SetBinding(Label.TextProperty, new Binding("DisplayValue"));
            percentStack.Children.Add(displayValueLabel);
            percentStack.Children.Add(new Label
            {
                Text = " %",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.End,
                FontAttributes = FontAttributes.Bold,
                Margin = new Thickness(0, 0, 0, 3),
                FontSize = GetResource<double>("FontSize20dp")
            });
            valueStack.Children.Add(percentStack);
            valueStack.Children.Add(new Label
            {
                Margin = new Thickness(0, -15, 0, 0),
                Text = "Your Value",
                HorizontalOptions = LayoutOptions.Center,
                TextColor = GetResource<Color>("HealthAppTextGrey"),
                FontSize = GetResource<double>("FontSize12dp")
            });
            contentGrid.Children.Add(valueStack);

            var goalStack = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(40, 0, 0, 0)
            };
            Grid.SetRow(goalStack, 2);
            Grid.SetColumn(goalStack, 2);
            Grid.SetColumnSpan(goalStack, 3);
            goalStack.Children.Add(new Label
            {
                Text = "Daily goal",
                HorizontalOptions = LayoutOptions.Start,
                TextColor = GetResource<Color>("HealthAppTextGrey"),
                FontSize = GetResource<double>("FontSize12dp")
            });

            var goalText = new FormattedString();
            goalText.Spans.Add(new Span
            {
                Text = "65",
                FontSize = GetResource<double>("FontSize27dp"),
                FontAttributes = FontAttributes.Bold
            });
            goalText.Spans.Add(new Span
            {
                Text = " %",
                FontSize = GetResource<double>("FontSize15dp")
            });
            goalStack.Children.Add(new Label
            {
                TextColor = GetResource<Color>("BrinelixGrey"),
                HorizontalOptions = LayoutOptions.Start,
                FormattedText = goalText
            });

            var goalHintStack = new StackLayout
            {
                BackgroundColor = Color.FromRgb(246, 248, 248),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(5)
            };
            goalHintStack.Children.Add(new Image
            {
                Source = "info.png",
                Margin = new Thickness(0, 2, 2, 0),
                HeightRequest = 20,
                WidthRequest = 20,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            });
            goalHintStack.Children.Add(new Label
            {
                Text = "You reached your daily goal",
                TextColor = GetResource<Color>("HealthAppTextGrey"),
                FontSize = GetResource<double>("FontSize12dp")
            });
            goalStack.Children.Add(goalHintStack);
            contentGrid.Children.Add(goalStack);

            OverlayButton = new Button
            {
                Margin = new Thickness(-20),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Style = GetResource<Style>("HealthAppOverlayButton"),
                StyleId = "OverlayButton"
            };
            OverlayButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDetails", converter: inverseBoolConverter));
            OverlayButton.SetBinding(Button.CommandProperty, new Binding("NavigateToCommand", source: this));
            Grid.SetRow(OverlayButton, 0);
            Grid.SetColumn(OverlayButton, 0);
            Grid.SetColumnSpan(OverlayButton, 6);
            Grid.SetRowSpan(OverlayButton, 6);
            contentGrid.Children.Add(OverlayButton);

            mainStack.Children.Add(contentGrid);

            var detailsStack = new StackLayout
            {
                Padding = new Thickness(20),
                Spacing = 15
            };
            detailsStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDetails"));

            detailsStack.Children.Add(new Image
            {
                Source = "graph_hydration.png",
                HeightRequest = 160,
                Aspect = Aspect.AspectFit
            });
            detailsStack.Children.Add(new Line
            {
                X1 = 0,
                Y1 = 0,
                X2 = 4000,
                Y2 = 0,
                StrokeThickness = 2,
                Stroke = new SolidColorBrush(Color.LightGray)
            });

            var demandStack = new StackLayout();
            demandStack.Children.Add(new Label
            {
                Text = "Daily Water Demand",
                FontSize = GetResource<double>("FontSize15dp"),
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold
            });
            demandStack.Children.Add(new Label
            {
                Text = "1.5 liters of water (based on your activity level)",
                FontSize = GetResource<double>("FontSize12dp"),
                TextColor = GetResource<Color>("HealthAppTextGrey")
            });
            detailsStack.Children.Add(demandStack);

            detailsStack.Children.Add(new Image
            {
                Source = "graph_water.png",
                HeightRequest = 160,
                Aspect = Aspect.AspectFit
            });

            detailsStack.Children.Add(new Button
            {
                Text = "Add a drink",
                TextColor = GetResource<Color>("HealthAppBlue"),
                BorderColor = GetResource<Color>("HealthAppBlue"),
                BackgroundColor = Color.White,
                BorderWidth = 2,
                TextTransform = TextTransform.None,
                FontSize = GetResource<double>("FontSize15dp"),
                FontAttributes = FontAttributes.Bold,
                CornerRadius = 25
            });

            detailsStack.Children.Add(new Line
            {
                X1 = 0,
                Y1 = 0,
                X2 = 4000,
                Y2 = 0,
                StrokeThickness = 2,
                Stroke = new SolidColorBrush(Color.LightGray)
            });

            detailsStack.Children.Add(new Label
            {
                Text = "Average Values",
                FontSize = GetResource<double>("FontSize15dp"),
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold
            });

            var averagesStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 10
            };

            var ageAverage = new AverageValueContentView();
            ageAverage.SetValue(AverageValueContentView.TitleProperty, "Age");
            ageAverage.SetValue(AverageValueContentView.ValueProperty, "2");
            ageAverage.SetValue(AverageValueContentView.DescriptionProperty, "31-39 years");
            ageAverage.SetValue(AverageValueContentView.ImageProperty, ImageSource.FromFile("arrow_up.png"));
            averagesStack.Children.Add(ageAverage);

            var locationAverage = new AverageValueContentView();
            locationAverage.SetValue(AverageValueContentView.TitleProperty, "Location");
            locationAverage.SetValue(AverageValueContentView.ValueProperty, "5");
            locationAverage.SetValue(AverageValueContentView.DescriptionProperty, "Mannheim");
            locationAverage.SetValue(AverageValueContentView.ImageProperty, ImageSource.FromFile("arrow_down.png"));
            averagesStack.Children.Add(locationAverage);

            var genderAverage = new AverageValueContentView();
            genderAverage.SetValue(AverageValueContentView.TitleProperty, "Gender");
            genderAverage.SetValue(AverageValueContentView.ValueProperty, "9");
            genderAverage.SetValue(AverageValueContentView.DescriptionProperty, "Male");
            genderAverage.SetValue(AverageValueContentView.ImageProperty, ImageSource.FromFile("arrow_down.png"));
            averagesStack.Children.Add(genderAverage);

            detailsStack.Children.Add(averagesStack);

            detailsStack.Children.Add(new Line
            {
                X1 = 0,
                Y1 = 0,
                X2 = 4000,
                Y2 = 0,
                StrokeThickness = 2,
                Stroke = new SolidColorBrush(Color.LightGray)
            });

            var tipStack = new StackLayout();
            tipStack.Children.Add(new Image
            {
                Source = "light_bulb.png",
                Aspect = Aspect.AspectFit,
                HeightRequest = 40,
                WidthRequest = 40,
                Margin = new Thickness(0, 10, 0, 10),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand
            });
            tipStack.Children.Add(new Label
            {
                Text = "Did you know?",
                FontSize = GetResource<double>("FontSize15dp"),
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold
            });
            tipStack.Children.Add(new Label
            {
                Text = "Sufficient fluid intake helps you lose weight. This is because the onset of hunger can also be a sign of dehydration, so when you first feel hungry, drink a glass of water instead of eating something. The more water you drink, the fewer calories you can consume.",
                FontSize = GetResource<double>("FontSize12dp"),
                TextColor = GetResource<Color>("HealthAppTextGrey")
            });
            tipStack.Children.Add(new Label
            {
                Text = " Read article",
                FontSize = GetResource<double>("FontSize12dp"),
                TextColor = GetResource<Color>("HealthAppBlue"),
                FontAttributes = FontAttributes.Bold
            });
            detailsStack.Children.Add(tipStack);

            mainStack.Children.Add(detailsStack);

            var detailsSpacer = new BoxView
            {
                HeightRequest = 50,
                BackgroundColor = Color.FromRgb(237, 241, 240)
            };
            detailsSpacer.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDetails"));
            mainStack.Children.Add(detailsSpacer);

            frame.Content = mainStack;
            rootGrid.Children.Add(frame);

            var edgeBox = new BoxView
            {
                HorizontalOptions = LayoutOptions.End,
                BackgroundColor = Color.White,
                CornerRadius = new CornerRadius(15),
                Margin = new Thickness(0, 0, -5, 0),
                WidthRequest = 15
            };
            edgeBox.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDetails"));
            rootGrid.Children.Add(edgeBox);

            Content = rootGrid;
        }
    }
}
