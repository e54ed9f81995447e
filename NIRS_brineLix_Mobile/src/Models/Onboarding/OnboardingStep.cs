using System.Collections.Generic;
using NIRS_brineLix_App.Localization;

namespace NIRS_brineLix_Mobile.Models.Onboarding
{
    /// <summary>
    /// A position in the onboarding: 0 is the welcome page, 1..n the items.
    /// </summary>
    public class OnboardingStep
    {
        private static readonly OnboardingItem s_welcomeItem = new OnboardingItem(AppResources.Welcome, "Onboarding_Welcome");

        private readonly IReadOnlyList<OnboardingItem> _items;

        private OnboardingStep(IReadOnlyList<OnboardingItem> items, int position)
        {
            _items = items;
            PositionOfItemToShow = position;
        }

        public static OnboardingStep WelcomeStepFor(IReadOnlyList<OnboardingItem> items) => new OnboardingStep(items, 0);

        public static OnboardingStep FirstStepFor(IReadOnlyList<OnboardingItem> items) => new OnboardingStep(items, 1);

        public int PositionOfItemToShow { get; }

        public int TotalCountOfItems => _items.Count;

        public bool IsWelcomeStep => PositionOfItemToShow == 0;

        public bool IsLastStep => PositionOfItemToShow >= TotalCountOfItems;

        public OnboardingItem ItemToShow => IsWelcomeStep ? s_welcomeItem : _items[PositionOfItemToShow - 1];

        public OnboardingStep NextStep() => new OnboardingStep(_items, PositionOfItemToShow + 1);
    }
}
