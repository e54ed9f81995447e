// Stand-in for ZXing.Net.Mobile.Forms.ZXingScannerView (package not served): there is no camera, so the host
// hands over the text of a scanned code through DeliverScan, which the view passes on as a ZXing.Result
// while it is scanning.
using System.Text;
using System.Windows.Input;
using Xamarin.Forms;
using ZXing;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public static readonly BindableProperty IsScanningProperty = BindableProperty.Create(
            nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false, BindingMode.TwoWay);

        public static readonly BindableProperty ResultProperty = BindableProperty.Create(
            nameof(Result), typeof(Result), typeof(ZXingScannerView), null, BindingMode.TwoWay);

        public static readonly BindableProperty ScanResultCommandProperty = BindableProperty.Create(
            nameof(ScanResultCommand), typeof(ICommand), typeof(ZXingScannerView));

        public bool IsScanning
        {
            get => (bool)GetValue(IsScanningProperty);
            set => SetValue(IsScanningProperty, value);
        }

        public Result Result
        {
            get => (Result)GetValue(ResultProperty);
            set => SetValue(ResultProperty, value);
        }

        public ICommand ScanResultCommand
        {
            get => (ICommand)GetValue(ScanResultCommandProperty);
            set => SetValue(ScanResultCommandProperty, value);
        }

        /// <summary>Delivers a scanned QR code with the given text; ignored while not scanning. Tells whether it was taken.</summary>
        public bool DeliverScan(string text)
        {
            if (!IsScanning)
                return false;

            var result = new Result(text, Encoding.UTF8.GetBytes(text), new ResultPoint[0], BarcodeFormat.QR_CODE);
            Result = result;
            ICommand command = ScanResultCommand;
            if (command != null && command.CanExecute(result))
                command.Execute(result);
            return true;
        }
    }
}
