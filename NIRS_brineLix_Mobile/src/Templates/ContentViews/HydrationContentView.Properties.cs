/*
 * Declares the bindable properties through which a page binds a details flag, a navigation command
 * and a displayed integer to this view, each using two-way binding by default.
 */
using NIRS_brineLix_App.Localization;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Windows.Input;
using Microcharts;
using SkiaSharp;

namespace NIRS_brineLix_Mobile.Templates.ContentViews
{
    public partial class HydrationContentView : ContentView
    {

        #region IsDetails
        /// <summary>
        /// Starts as false; the two-way default lets a value set inside the view flow back to the
        /// bound source.
        /// </summary>
        public static readonly BindableProperty IsDetailsProperty =
            BindableProperty.Create(propertyName: nameof(IsDetails),
                returnType: typeof(bool),
                declaringType: typeof(HydrationContentView),
                defaultValue: false,
                defaultBindingMode: BindingMode.TwoWay);
        #endregion

        #region NavigateToCommand
        /// <summary>
        /// Starts with no command; the two-way default also pushes changes back to the source.
        /// </summary>
        public static readonly BindableProperty NavigateToCommandProperty =
           BindableProperty.Create(propertyName: nameof(NavigateToCommand),
               returnType: typeof(ICommand),
               declaringType: typeof(HydrationContentView),
               defaultValue: null,
               defaultBindingMode: BindingMode.TwoWay);
        #endregion

        #region MoistureValue
        /// <summary>
        /// Xamarin.Forms calls OnMoistureValueChanged with the old and new values whenever this
        /// property's value changes.
        /// </summary>
        public static readonly BindableProperty DisplayValueProperty =
          BindableProperty.Create(propertyName: nameof(DisplayValue),
              returnType: typeof(int),
              declaringType: typeof(HydrationContentView),
              defaultValue: null,
              defaultBindingMode: BindingMode.TwoWay,
              propertyChanged: OnMoistureValueChanged);
        #endregion


    }
}
