/*
 * A Xamarin.Forms OxyPlot view that draws each processed spectrum of a set of bundles as a
 * coloured line. Three bindable properties drive it. A new abscissa info relabels the x axis and
 * rebuilds the lines. New bundles rebuild the lines and, for an ObservableCollection, subscribe to
 * its changes. A new colour provider recolours the existing lines. A spectrum-to-line dictionary
 * is shared by rebuilds and incremental adds and removes, so a removed bundle's lines can be
 * found. Every path goes through PlotModelExtensions and ends with a data-invalidating redraw.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using NIRS_brineLix_App.Models.Bundle;
using NIRS_brineLix_App.Models.Spectrum;
using NIRS_brineLix_Mobile.Models.Spectrum;
using NIRS_brineLix_Mobile.Plots.Colors;
using NIRS_brineLix_Mobile.Plots.Spectra;
using OxyPlot.Xamarin.Forms;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Plots
{
    public class BundlesSpectraView : PlotView
    {
        public static readonly BindableProperty AbscissaInfoProperty = BindableProperty.Create(nameof(AbscissaInfo), typeof(AbscissaInfo), typeof(BundlesSpectraView), propertyChanged: OnAbscissaInfoPropertyChanged);

        public static readonly BindableProperty BundlesProperty = BindableProperty.Create(nameof(Bundles), typeof(IEnumerable<NirsBundle>), typeof(BundlesSpectraView), propertyChanged: OnBundlesPropertyChanged, propertyChanging: OnBundlesPropertyChanging);

        public static readonly BindableProperty ColorProviderProperty = BindableProperty.Create(nameof(ColorProvider), typeof(OxyColorProvider), typeof(BundlesSpectraView), propertyChanged: OnColorProviderPropertyChanged);
        
        /// <summary>
        /// The exact delegate attached to the current Bundles collection is kept so
        /// OnBundlesPropertyChanging can detach that same instance from the old collection.
        /// </summary>
        private NotifyCollectionChangedEventHandler _handler;

        /// <summary>
        /// Filled during rebuilds and updated by incremental add and remove. A full rebuild
        /// replaces it with a new dictionary rather than clearing it. The extension methods do
        /// nothing when it is null, so add and remove only take effect after some rebuild has
        /// created it.
        /// </summary>
        private Dictionary<ProcessedSpectrum, SpectrumLine> _spectrumToLineDict;

        public AbscissaInfo AbscissaInfo
        {
            get => (AbscissaInfo)GetValue(AbscissaInfoProperty);
            set => SetValue(AbscissaInfoProperty, value);
        }

        public IEnumerable<NirsBundle> Bundles
        {
            get => (IEnumerable<NirsBundle>)GetValue(BundlesProperty);
            set => SetValue(BundlesProperty, value);
        }

        public OxyColorProvider ColorProvider
        {
            get => (OxyColorProvider)GetValue(ColorProviderProperty);
            set => SetValue(ColorProviderProperty, value);
        }

        /// <summary>
        /// The model starts with both default axes so that ChangeAbscissa and RenameOrdinate later
        /// have axes to find. No lines are drawn until the bindable properties are set.
        /// </summary>
        public BundlesSpectraView() =>
            Model = new SpectrumPlotModel()
                .AddDefaultAbscissa()
                .AddDefaultOrdinate();

        private static void OnAbscissaInfoPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            UpdateAbscissaAndResetSpectra((BundlesSpectraView)bindable);
        }

        /// <summary>
        /// A fresh dictionary is created because ResetSpectra clears Series and then adds one entry
        /// per new line, so old mappings must not survive. Unlike the bundles path, the colour
        /// provider is not reset here. If bundles, abscissa info or provider is null, ResetSpectra
        /// leaves the lines as they are.
        /// </summary>
        private static void UpdateAbscissaAndResetSpectra(BundlesSpectraView bundlesSpectrumView)
        {
            bundlesSpectrumView._spectrumToLineDict = new Dictionary<ProcessedSpectrum, SpectrumLine>();
            bundlesSpectrumView.Model
                .ChangeAbscissa(bundlesSpectrumView.AbscissaInfo)
                .ResetSpectra(
                    bundlesSpectrumView.Bundles,
                    bundlesSpectrumView.AbscissaInfo,
                    bundlesSpectrumView.ColorProvider,
                    bundlesSpectrumView._spectrumToLineDict)
                .UpdatePlot(true);
        }

        private static void OnBundlesPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var bundlesSpectrumView = (BundlesSpectraView)bindable;

            // Only an ObservableCollection gets incremental updates. Any other enumerable is drawn
            // once, and later changes to it are not seen.
            if (newValue is ObservableCollection<NirsBundle> observableCollection)
            {
                bundlesSpectrumView._handler = (sender, e) => HandleCollectionChange(bundlesSpectrumView, e);
                observableCollection.CollectionChanged += bundlesSpectrumView._handler;
            }
            
            ResetSpectra(bundlesSpectrumView);
        }

        /// <summary>
        /// Runs before the value is replaced, while the stored handler is still the one attached to
        /// the old collection.
        /// </summary>
        private static void OnBundlesPropertyChanging(BindableObject bindable, object oldValue, object newValue)
        {
            if (oldValue is ObservableCollection<NirsBundle> observableCollection)
                observableCollection.CollectionChanged -= ((BundlesSpectraView)bindable)._handler;
        }
        
        /// <summary>
        /// Only Add, Remove and Reset are acted on. Other actions leave the plot unchanged.
        /// </summary>
        private static void HandleCollectionChange(BundlesSpectraView bundlesSpectrumView, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    IEnumerable<NirsBundle> addedBundles = e.NewItems.Cast<NirsBundle>();
                    AddSpectra(bundlesSpectrumView, addedBundles);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    IEnumerable<NirsBundle> removedBundles = e.OldItems.Cast<NirsBundle>();
                    RemoveSpectra(bundlesSpectrumView, removedBundles);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    ResetSpectra(bundlesSpectrumView);
                    break;
            }
        }

        /// <summary>
        /// The provider is not reset, so new lines continue its colour sequence after the lines
        /// already drawn.
        /// </summary>
        private static void AddSpectra(BundlesSpectraView bundlesSpectrumView, IEnumerable<NirsBundle> addedBundles)
        {
            bundlesSpectrumView.Model
                .AddSpectra(
                    addedBundles,
                    bundlesSpectrumView.AbscissaInfo,
                    bundlesSpectrumView.ColorProvider,
                    bundlesSpectrumView._spectrumToLineDict)
                .UpdatePlot(true);
        }

        /// <summary>
        /// Lines are located through the dictionary. Spectra with no mapped line are skipped.
        /// </summary>
        private static void RemoveSpectra(BundlesSpectraView bundlesSpectrumView, IEnumerable<NirsBundle> removedBundles)
        {
            bundlesSpectrumView.Model
                .RemoveSpectra(removedBundles, bundlesSpectrumView._spectrumToLineDict)
                .UpdatePlot(true);
        }

        /// <summary>
        /// The provider is reset before the rebuild, so lines take colours from a freshly reset
        /// provider instead of continuing from the previous lines. The ordinate title is also
        /// refreshed from the new bundles.
        /// </summary>
        private static void ResetSpectra(BundlesSpectraView bundlesSpectrumView)
        {
            bundlesSpectrumView._spectrumToLineDict = new Dictionary<ProcessedSpectrum, SpectrumLine>();
            bundlesSpectrumView.ColorProvider?.Reset();
            bundlesSpectrumView.Model
                .RenameOrdinate(bundlesSpectrumView.Bundles)
                .ResetSpectra(
                    bundlesSpectrumView.Bundles,
                    bundlesSpectrumView.AbscissaInfo,
                    bundlesSpectrumView.ColorProvider,
                    bundlesSpectrumView._spectrumToLineDict)
                .UpdatePlot(true);
        }

        private static void OnColorProviderPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            UpdateColors((BundlesSpectraView)bindable);
        }

        /// <summary>
        /// Every line series is recoloured in Series order from Next of the current provider. The
        /// provider is not reset first.
        /// </summary>
        private static void UpdateColors(BundlesSpectraView bundlesSpectrumView)
        {
            bundlesSpectrumView.Model
                .UpdateColors(bundlesSpectrumView.ColorProvider)
                .UpdatePlot(true);
        }
    }
}
