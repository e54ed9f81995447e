/*
 * A content view that holds a web view and an error label and shows exactly one of them, depending
 * on whether the latest navigation succeeded. It also exposes bindable ErrorMessage and Source
 * properties.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Templates.ContentViews
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class WebDocument : ContentView
  {
    public WebDocument()
    {
      InitializeComponent();

      webView.Navigated += (sender, e) =>
      {
        // Any result other than Success, such as a failure or a cancel, hides the web view and
        // shows the error label.
        var visible = e.Result == WebNavigationResult.Success;

        webView.IsVisible = visible;
        errorLabel.IsVisible = !visible;
      };
    }

    public string ErrorMessage
    {
      get => (string)GetValue(ErrorMessageProperty);
      set => SetValue(ErrorMessageProperty, value);
    }

    /// <summary>
    /// Registered with a null default and one-way binding, and with no change callback, so setting
    /// the property only stores the value.
    /// </summary>
    public static readonly BindableProperty ErrorMessageProperty =
        BindableProperty.Create(
          "ErrorMessage",
          typeof(string),
          typeof(WebDocument),
          null,
          BindingMode.OneWay);

    public WebViewSource Source
    {
      get => (WebViewSource)GetValue(SourceProperty);
      set => SetValue(SourceProperty, value);
    }

    /// <summary>
    /// Registered like ErrorMessageProperty: null default, one-way, no change callback.
    /// </summary>
    public static readonly BindableProperty SourceProperty =
   BindableProperty.Create(
     "Source",
     typeof(WebViewSource),
     typeof(WebDocument),
     null,
     BindingMode.OneWay);
  }
}
