namespace NIRS_brineLix_Mobile.ViewModels.Base
{
    using System;
    using System.Reflection;
    using NIRS_brineLix_App.IoC;
    using NIRS_brineLix_Mobile.IoC;
    using Xamarin.Forms;

    /// <summary>
    /// A static utility class, provides auto wiring of a page or a view to its view model.
    /// </summary>
    public static class ViewModelLocator
    {
        /// <summary>
        /// An attached bindable property which can be set on a page or a view to enable auto wiring to its view model.
        /// </summary>
        public static readonly BindableProperty AutoWireViewModelProperty =
            BindableProperty.CreateAttached(
                "AutoWireViewModel",
                typeof(bool),
                typeof(ViewModelLocator),
                default(bool),
                propertyChanged: OnAutoWireViewModelChanged);

        /// <summary>
        /// The IoC container.
        /// </summary>
        private static readonly IContainer s_container;

        /// <summary>
        /// Initializes static members of the <see cref="ViewModelLocator"/> class.
        /// </summary>
        static ViewModelLocator()
        {
            // The static constructor runs on first use of the class. s_container is assigned only
            // after Build returns, so ServiceProvider must not be asked for services while the
            // container is still being built.
            s_container = new ContainerBuilder()
                .RegisterSingleton<ServiceProvider, IServiceProvider>()
                .FetchDependenciesFromPlatform()
                .Apply(RegisterViewModels)
                .Build();
        }

        /// <summary>
        /// Resolves the instance of the specified type.
        /// </summary>
        /// <typeparam name="T">The type which to resolve.</typeparam>
        /// <returns>The instance of the specified type.</returns>
        public static T Resolve<T>()
            where T : class
        {
            return s_container.Resolve<T>();
        }

        /// <summary>
        /// Registers the view models to the IoC container.
        /// </summary>
        /// <param name="builder">The IoC container builder to register service to.</param>
        private static void RegisterViewModels(ContainerBuilder builder)
        {
            // AppBarViewModel is a singleton, so every page shares one app bar state. All other
            // view models are transient, so each wired page gets a fresh instance.
            builder.RegisterSingleton<AppBarViewModel>()
                .RegisterTransient<AboutViewModel>()
                .RegisterTransient<AccountViewModel>()
                .RegisterTransient<AdvancedSettingsViewModel>()
                .RegisterTransient<ApplicationSettingsViewModel>()
                .RegisterTransient<ApplicationSettingDetailsViewModel>()
                .RegisterTransient<BarcodeScannerViewModel>()
                .RegisterTransient<CalibrationViewModel>()
                .RegisterTransient<CalibrationReferenceInputViewModel>()
                .RegisterTransient<SpectrometerCalibrationReferenceInputViewModel>()
                .RegisterTransient<ConnectedSpectrometersViewModel>()
                .RegisterTransient<ConnectedSpectrometerViewModel>()
                .RegisterTransient<ConsentBannerViewModel>()
                .RegisterTransient<ConsentPrivacyCenterViewModel>()
                .RegisterTransient<ContactViewModel>()
                .RegisterTransient<CultureSettingsViewModel>()
                .RegisterTransient<DataCollectionCampaignsViewModel>()
                .RegisterTransient<DataCollectionResultsViewModel>()
                .RegisterTransient<DataCollectionSamplesViewModel>()
                .RegisterTransient<DataCollectionSettingsViewModel>()
                .RegisterTransient<FirmwareUpdateViewModel>()
                .RegisterTransient<GeneralTermsViewModel>()
                .RegisterTransient<GlobalSettingsViewModel>()
                .RegisterTransient<HelpViewModel>()
                .RegisterTransient<HomeViewModel>()
                .RegisterTransient<InitializationViewModel>()
                .RegisterTransient<KnownSpectrometersViewModel>()
                .RegisterTransient<KnownSpectrometerViewModel>()
                .RegisterTransient<LogonViewModel>()
                .RegisterTransient<OnboardingViewModel>()
                .RegisterTransient<PrivacyNotesPreLogonViewModel>()
                .RegisterTransient<PrivacyNotesViewModel>()
                .RegisterTransient<QuickBehaviorSettingsViewModel>()
                .RegisterTransient<SettingsViewModel>()
                .RegisterTransient<SpectrometerSelectionViewModel>()
                .RegisterTransient<TimeoutSettingsViewModel>()
                .RegisterTransient<UseCaseDetailsViewModel>()
                .RegisterTransient<UseCaseInformationViewModel>()
                .RegisterTransient<UseCaseMetadataViewModel>()
                .RegisterTransient<UseCaseResultsViewModel>()
                .RegisterTransient<HealthDashboardViewModel>()
                .RegisterTransient<HydrationViewModel>()
                .RegisterTransient<MeasurementViewModel>();
        }

        /// <summary>
        /// Gets the AutoWireViewModel value of a bindable.
        /// </summary>
        /// <param name="bindable">The page or view which value is getting.</param>
        /// <returns>The value of AutoWireViewModel property.</returns>
        public static bool GetAutoWireViewModel(BindableObject bindable)
        {
            // The attached property stores a bool and defaults to false, so the unboxing cast
            // cannot fail for values set through SetAutoWireViewModel.
            return (bool)bindable.GetValue(AutoWireViewModelProperty);
        }

        /// <summary>
        /// Sets the AutoWireViewModel value of a bindable to the specified value.
        /// </summary>
        /// <param name="bindable">The page or view which value is setting.</param>
        /// <param name="value">The value to set.</param>
        public static void SetAutoWireViewModel(BindableObject bindable, bool value)
        {
            bindable.SetValue(AutoWireViewModelProperty, value);
        }

        /// <summary>
        /// Handles the changed event of the AutoWireViewModelProperty.
        /// </summary>
        /// <param name="bindable">The page or view which value is changed.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private static void OnAutoWireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Xamarin.Forms raises this callback only when the value actually changes. Because the
            // default is false, setting the property to true on a page triggers wiring once.
            // Non-Element bindables are ignored because only an Element has a BindingContext.
            var view = bindable as Element;
            if (view == null)
            {
                return;
            }

            var viewModelType = GetTypeOfAssociatedViewModel(view);
            // A page without a matching view model keeps its current BindingContext.
            if (viewModelType == null)
            {
                return;
            }

            BindViewToViewModel(view, viewModelType);
        }

        /// <summary>
        /// Gets the view model type which corresponds to the specified view type.
        /// </summary>
        /// <param name="view">The view with a view model.</param>
        /// <returns>The view model type, or null if none is found.</returns>
        private static Type GetTypeOfAssociatedViewModel(Element view)
        {
            var viewType = view.GetType();
            // Every occurrence of "View" in the full type name is replaced, namespace included.
            // For example, "NIRS_brineLix_Mobile.Views.HomeView" becomes
            // "NIRS_brineLix_Mobile.ViewModels.HomeViewModel". Views and view models must
            // therefore follow matching folder and class naming.
            var viewName = viewType.FullName.Replace("View", "ViewModel");
            var viewAssemblyName = viewType.GetTypeInfo().Assembly.FullName;
            // Qualifying the name with the view's assembly makes the lookup search only that
            // assembly, so the view model must live beside the view.
            var viewModelName = $"{viewName}, {viewAssemblyName}";
            // Type.GetType returns null instead of throwing when no such type exists, and the
            // caller treats that as "no view model".
            return Type.GetType(viewModelName);
        }

        /// <summary>
        /// Binds the view to its view model.
        /// </summary>
        /// <param name="view">The view to be wired.</param>
        /// <param name="viewModelType">The view model to be wired.</param>
        private static void BindViewToViewModel(Element view, Type viewModelType)
        {
            // Child elements inherit this BindingContext unless they set their own.
            view.BindingContext = s_container.Resolve(viewModelType);
        }

        /// <summary>
        /// An IServiceProvider implementation which resolves services from the IoC container.
        /// </summary>
        private class ServiceProvider : IServiceProvider
        {
            /// <summary>
            /// Gets service of the specified type.
            /// </summary>
            /// <param name="serviceType">The service type.</param>
            /// <returns>The service instance.</returns>
            public object GetService(Type serviceType)
            {
                // Resolves through the same container that builds the view models, so services
                // resolved here share the singleton instances registered above.
                return s_container.Resolve(serviceType);
            }
        }
    }
}
