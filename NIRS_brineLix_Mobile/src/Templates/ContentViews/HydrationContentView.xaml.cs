/*
 * Draws a hydration reading as two overlaid radial gauges on a 0–100 scale, with 65 as the
 * threshold. The constructor draws the value 0, and OnMoistureValueChanged redraws from each new
 * int value. SetRadialCharts decides which gauge shows the reading and which shows the threshold,
 * and GetChart builds each gauge from the entries it is given.
 */
using System.Windows.Input;
using Microcharts;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Templates.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HydrationContentView : ContentView
    {
        public ICommand NavigateToCommand
        {
            get { return (ICommand)GetValue(NavigateToCommandProperty); }
            set { SetValue(NavigateToCommandProperty, value); }
        }
        public bool IsDetails
        {
            get { return (bool)GetValue(IsDetailsProperty); }
            set { SetValue(IsDetailsProperty, value); }
        }
        /// <summary>
        /// Has no setter; it negates the same stored value that IsDetails reads.
        /// </summary>
        public bool IsNotDetails
        {
            get { return !(bool)GetValue(IsDetailsProperty); }
        }

        public int DisplayValue
        {
            get { return (int)GetValue(DisplayValueProperty); }
            set { SetValue(DisplayValueProperty, value); }
        }
        public HydrationContentView()
        {
            InitializeComponent();
            SetRadialCharts(0, this);
        }
        /// <summary>
        /// Above 65, the reading moves to chartViewOne and chartViewTwo is capped at 65. For
        /// example, 80 gives 80 on one and 65 on two, while 30 gives 65 on one and 30 on two.
        /// </summary>
        private static void SetRadialCharts(float actualValue, HydrationContentView hydrationContentView)
        {
            var maximumValue = 65f;
            ChartEntry[] chartEntries = null;
            ChartEntry[] chartEntriesOne = null;
            if (actualValue > maximumValue)
            {
                chartEntries = GetEntries(maximumValue, "#D3DB7B");
                chartEntriesOne = GetEntries(actualValue, "#B0BC0C");
            }
            else
            {
                chartEntries = GetEntries(actualValue, "#C1CA0A");
                chartEntriesOne = GetEntries(maximumValue, "#879D9A");
            }
            // Each array holds two entries with the same value: a fully transparent one and a
            // coloured one.
            ChartEntry[] GetEntries(float value, string color)
            {
                return new[]
                {
                new ChartEntry(value)
                {
                    Label = "x",
                    ValueLabel = "20",
                    Color = SKColor.Parse("#00FFFFFF")
                },
                new ChartEntry(value)
                {
                    Label = "A",
                    ValueLabel = "10",
                    Color = SKColor.Parse(color)
                },
            };
            }
            // chartViewOne is drawn with LineAreaAlpha 0 and chartViewTwo with 50.
            hydrationContentView.chartViewOne.Chart = GetChart(chartEntriesOne,0);
            hydrationContentView.chartViewTwo.Chart = GetChart(chartEntries, 50);
        }
        private static RadialGaugeChart GetChart(ChartEntry[] entries, byte LineAreaAlpha)
        {
            return new RadialGaugeChart()
            {
                Entries = entries,
                MaxValue = 100,
                LabelTextSize = 0,
                LineSize = 40,
                LineAreaAlpha = LineAreaAlpha,
                BackgroundColor = SKColor.Parse("#00FFFFFF")
            };
        }

        /// <summary>
        /// The cast requires newValue to be an int; any other type throws InvalidCastException.
        /// </summary>
        private static void OnMoistureValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (HydrationContentView)bindable;
            SetRadialCharts((int)newValue, view);
        }
    }
}
