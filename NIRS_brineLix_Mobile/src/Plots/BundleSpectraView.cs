/*
 * Shows the spectra of a bundle in an OxyPlot view and keeps the plot in step with three bindable
 * properties: the abscissa description, the bundle and the color provider. Each property has a
 * static change callback that casts the bindable back to this view, reads all three current values
 * and runs a chain of calls on the plot model ending in UpdatePlot(true). The plot is therefore
 * redrawn with whatever the other two properties hold at that moment. An abscissa or bundle change
 * rebuilds the spectra, while a color provider change only recolors them.
 */
using NIRS_brineLix_App.Models.Bundle;
using NIRS_brineLix_Mobile.Models.Spectrum;
using NIRS_brineLix_Mobile.Plots.Colors;
using NIRS_brineLix_Mobile.Plots.Spectra;
using OxyPlot;
using OxyPlot.Xamarin.Forms;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Plots
{
    public class BundleSpectraView : PlotView
    {
        #region Bindable Properties

        /// <summary>
        /// Sets up the model with default axes before any binding applies, since every change
        /// callback dereferences Model without a null check.
        /// </summary>
        public BundleSpectraView()
        {
            Model = new SpectrumPlotModel()
                .AddDefaultAbscissa()
                .AddDefaultOrdinate();
        }

        public static readonly BindableProperty AbscissaInfoProperty = BindableProperty.Create(
            propertyName: nameof(AbscissaInfo),
            returnType: typeof(AbscissaInfo),
            declaringType: typeof(BundleSpectraView),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnAbscissaInfoPropertyChanged);


        public static readonly BindableProperty BundleProperty = BindableProperty.Create(
            propertyName: nameof(Bundle),
            returnType: typeof(NirsBundle),
            declaringType: typeof(BundleSpectraView),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnBundlePropertyChanged);


        public static readonly BindableProperty ColorProviderProperty = BindableProperty.Create(
            propertyName: nameof(ColorProvider),
            returnType: typeof(OxyColorProvider),
            declaringType: typeof(BundleSpectraView),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnColorProviderPropertyChanged);

        #endregion Bindable Properties

        #region Public Properties

        public AbscissaInfo AbscissaInfo
        {
            get => (AbscissaInfo)GetValue(AbscissaInfoProperty);
            set => SetValue(AbscissaInfoProperty, value);
        }

        public NirsBundle Bundle
        {
            get => (NirsBundle)GetValue(BundleProperty);
            set => SetValue(BundleProperty, value);
        }

        public OxyColorProvider ColorProvider
        {
            get => (OxyColorProvider)GetValue(ColorProviderProperty);
            set => SetValue(ColorProviderProperty, value);
        }

        #endregion Public Properties

        #region Private Methods

        private static void OnAbscissaInfoPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            UpdateAbscissaAndResetSpectra((BundleSpectraView)bindable);
        }

        /// <summary>
        /// Switches the axis first and then rebuilds the spectra, so the series are recomputed
        /// against the new abscissa rather than the old one.
        /// </summary>
        private static void UpdateAbscissaAndResetSpectra(BundleSpectraView bundleSpectrumView)
        {
            bundleSpectrumView
                .Model
                .ChangeAbscissa(bundleSpectrumView.AbscissaInfo)
                .ResetSpectra(bundleSpectrumView.Bundle, bundleSpectrumView.AbscissaInfo, bundleSpectrumView.ColorProvider)
                .UpdatePlot(true);
        }

        private static void OnBundlePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ResetSpectra((BundleSpectraView)bindable);
        }

        /// <summary>
        /// Resets the color provider before rebuilding, so a new bundle gets its colors from the
        /// provider's starting state; a null provider is skipped here but still passed on to
        /// ResetSpectra.
        /// </summary>
        private static void ResetSpectra(BundleSpectraView bundleSpectrumView)
        {
            bundleSpectrumView.ColorProvider?.Reset();

            bundleSpectrumView
                .Model
                .RenameOrdinate(bundleSpectrumView.Bundle)
                .ResetSpectra(bundleSpectrumView.Bundle, bundleSpectrumView.AbscissaInfo, bundleSpectrumView.ColorProvider)
                .UpdatePlot(true);
        }

        private static void OnColorProviderPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            UpdateColors((BundleSpectraView)bindable);
        }

        /// <summary>
        /// Only recolors the existing series; the spectra and axes are left as they are.
        /// </summary>
        private static void UpdateColors(BundleSpectraView bundleSpectrumView)
        {
            bundleSpectrumView
                .Model
                .UpdateColors(bundleSpectrumView.ColorProvider)
                .UpdatePlot(true);
        }

        #endregion Private Methods
    }
}
