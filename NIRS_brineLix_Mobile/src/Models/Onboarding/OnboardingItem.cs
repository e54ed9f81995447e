using System.Collections.Generic;
using System.Linq;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.UseCase;

namespace NIRS_brineLix_Mobile.Models.Onboarding
{
    /// <summary>
    /// One topic of the onboarding; ResourceKey names the page resource (in OnboardingView) that
    /// shows it.
    /// </summary>
    public class OnboardingItem
    {
        public OnboardingItem(string title, string resourceKey)
        {
            Title = title;
            ResourceKey = resourceKey;
        }

        public string Title { get; }

        public string ResourceKey { get; }

        /// <summary>
        /// The use case topic is shown only when there are use cases.
        /// </summary>
        public static IReadOnlyList<OnboardingItem> GetItems(IEnumerable<UseCase> useCases)
        {
            var items = new List<OnboardingItem> { new OnboardingItem(AppResources.Spectrometer, "Onboarding_Spectrometer") };
            if (useCases != null && useCases.Any())
                items.Add(new OnboardingItem(AppResources.GlobalSettingsView_UseCases, "Onboarding_UseCases"));
            items.Add(new OnboardingItem(AppResources.MeasureSample, "Onboarding_Measurement"));
            items.Add(new OnboardingItem(AppResources.Settings, "Onboarding_Settings"));
            return items;
        }
    }
}
