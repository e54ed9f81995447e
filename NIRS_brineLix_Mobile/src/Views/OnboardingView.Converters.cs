/*
 * Static helpers on the onboarding page that turn an OnboardingViewModel into values for its skip,
 * next and ready buttons and its title. The tuple-returning helpers null-check their input and
 * pair a value with true; when the view model or step is missing they return default, so the flag
 * tells a real value apart from an absent one. The pass-through helpers return the view model, its
 * OnboardingStep or its ItemToShow, and they assume that view model (and, for ItemToShow, the
 * step) is non-null.
 */
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Pages;
using NIRS_brineLix_Mobile.ViewModels;

namespace NIRS_brineLix_Mobile.Views
{
    public partial class OnboardingView : CustomContentPage
    {
        #region convert methods

        /// <summary>
        /// Yields (ResourceKey, true) only when the view model, its step and ItemToShow all exist;
        /// any missing link gives (null, false).
        /// </summary>
        static (string resourceKey, bool val) convertToTitle(OnboardingViewModel b)
        {
            if(b?.OnboardingStep?.ItemToShow != null)
                return (b.OnboardingStep.ItemToShow.ResourceKey, true);
            return default;
        }
            
        static object convertToSkipButtonCommand(OnboardingViewModel b)
        {
            return b;
        }
        
        static object convertToSkipButtonTitle(OnboardingViewModel b)
        {
            return b.OnboardingStep;
        }
        
        /// <summary>
        /// Reads through OnboardingStep without a check, so it needs a step to be set.
        /// </summary>
        static object convertToSkipButtongetLocalizedTitle(OnboardingViewModel b)
        {
            return b.OnboardingStep.ItemToShow;
        }

        
        /// <summary>
        /// Any non-null view model gives (SkipCommand, true), even if SkipCommand itself is null; a
        /// null view model gives (null, false).
        /// </summary>
        static (IAppCommand cmd, bool val) convertToSkipButtonIsVisible(OnboardingViewModel b)
        {
            if (b is { } d)
                return (d.SkipCommand, true);
            return default;
        }
        
        static object convertToNextButtonCommand(OnboardingViewModel b)
        {
            return b;
        }
        
        /// <summary>
        /// On a last step this gives (true, true) and on an earlier step (false, true); with no
        /// step it gives (false, false), so only the second flag separates "not last" from "no
        /// step".
        /// </summary>
        static (bool val1, bool val) convertToNextButtonTitle(OnboardingViewModel b)
        {
            if (b?.OnboardingStep is { } d) {
                return (d.IsLastStep, true);
            }
            return default;
        }
        
        static object convertToNextButtonTitle2(OnboardingViewModel b)
        {
            return b;
        }
        
        static object convertToNextButtonTitle3(OnboardingViewModel b)
        {
            return b.OnboardingStep;
        }

        
        static (IAppCommand cmd, bool val) convertToNextButtonIsVisible(OnboardingViewModel b)
        {
            if (b is { } d)
                return (d.NextCommand, true);
            return default;
        }
        
        static object convertToReadyButtonCommand(OnboardingViewModel b)
        {
            return b;
        }
        
        /// <summary>
        /// Same IsLastStep pairing as the next button's title helper.
        /// </summary>
        static (bool val1, bool val) convertToReadyButtonTitle(OnboardingViewModel b)
        {
            if (b?.OnboardingStep is { } d) {
                return (d.IsLastStep, true);
            }
            return default;
        }
        
        static object convertToReadyButtonTitle2(OnboardingViewModel b)
        {
            return b;
        }
        
        static object convertToReadyButtonTitle3(OnboardingViewModel b)
        {
            return b.OnboardingStep;
        }
        
        /// <summary>
        /// Pairs ReadyCommand with true for any non-null view model.
        /// </summary>
        static (IAppCommand cmd, bool val) convertToReadyButtonIsVisible(OnboardingViewModel b)
        {
            if (b is { } d)
                return (d.ReadyCommand, true);
            return default;
        }

        static object convertToReadyButtonIsVisible2(OnboardingViewModel b)
        {
            return b;
        }

        /// <summary>
        /// Same IsLastStep pairing as above.
        /// </summary>
        static (bool val1, bool val) convertToReadyButtonIsVisible3(OnboardingViewModel b)
        {
            if (b?.OnboardingStep is { } d) {
                return (d.IsLastStep, true);
            }
            return default;
        }

        static object convertToReadyButtonIsVisible4(OnboardingViewModel b)
        {
            return b;
        }

        static object convertToReadyButtonIsVisible5(OnboardingViewModel b)
        {
            return b.OnboardingStep;
        }
        #endregion
    }
}
