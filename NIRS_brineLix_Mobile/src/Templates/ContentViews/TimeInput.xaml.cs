/*
 * Exposes a title and a TimeRange as bindable properties, so a page using this view can bind both
 * to its own data.
 */
using NIRS_brineLix_Mobile.Models.Time;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Templates.ContentViews {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TimeInput : ContentView {
		/// <summary>
		/// Both properties default to null and bind two-way by default, so changes made inside the
		/// view flow back to the bound source without the page setting Mode.
		/// </summary>
		public static readonly BindableProperty TitleProperty = BindableProperty.Create(
			nameof(Title), typeof(string), typeof(TimeInput), null, BindingMode.TwoWay);
		public static readonly BindableProperty TimeRangeProperty = BindableProperty.Create(
			nameof(TimeRange), typeof(TimeRange), typeof(TimeInput), null, BindingMode.TwoWay);

		public TimeInput() {
			InitializeComponent();
		}

		public string Title {
			get { return (string) GetValue(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}
		/// <summary>
		/// Bindings call SetValue directly and skip these accessors, so any extra logic placed here
		/// would not run for bound updates.
		/// </summary>
		public TimeRange TimeRange {
			get { return (TimeRange) GetValue(TimeRangeProperty); }
			set { SetValue(TimeRangeProperty, value); }
		}
	}
}
