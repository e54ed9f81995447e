/*
 * Pulses a VisualElement's opacity from full to zero and back within one cycle, and loops while a
 * caller-supplied predicate returns true. Run commits two child opacity animations under an
 * identifier unique to this instance, and IsRunning and Abort use that identifier to find it.
 */
using System;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Animations
{
    public class FlashingAnimation
    {
        private const double relativeBeginOfFadeOut = 0.0;
        /// <summary>
        /// The fade-out fills the first half of the cycle and the fade-in the second: with 1000 ms,
        /// opacity goes 1→0 over 0–500 ms and 0→1 over 500–1000 ms.
        /// </summary>
        private const double relativeFinishOfFadeOut = 0.5;

        private const double relativeBeginOfFadeIn = 0.5;
        private const double relativeFinishOfFadeIn = 1.0;

        private const double noOpacity = 0.0;
        private const double fullOpacity = 1.0;

        private readonly VisualElement _visualElement;
        private readonly string _animationIdentifier;

        public uint AnimationCycleDurationInMillis { get; set; } = 1000;
        /// <summary>
        /// 16 ms between frames gives about 62 frames per second.
        /// </summary>
        public uint TimeBetweenFramesInMilis { get; set; } = 16;
        public Easing Easing { get; set; } = Easing.Linear;

        /// <summary>
        ///     Initializes a new instance of the <see cref="FlashingAnimation" />  class.
        /// </summary>
        /// <param name="visualElement">Animated element</param>
        public FlashingAnimation(VisualElement visualElement)
        {
            _visualElement = visualElement;
            _animationIdentifier = Guid.NewGuid().ToString();
        }

        /// <summary>
        ///     Returns true if animation is running.
        /// </summary>
        public bool IsRunning => _visualElement.AnimationIsRunning(_animationIdentifier);

        /// <summary>
        ///     Performs fade in and out animation.
        /// </summary>
        /// <param name="repeat">Callback called from UI thread. If returns true animation is repeated.</param>
        public void Run(Func<bool> repeat = null)
        {
            var animation = new Animation
            {
                {
                    relativeBeginOfFadeOut, relativeFinishOfFadeOut,
                    new Animation(v => _visualElement.Opacity = v, fullOpacity, noOpacity)
                },
                {
                    relativeBeginOfFadeIn, relativeFinishOfFadeIn,
                    new Animation(v => _visualElement.Opacity = v, noOpacity, fullOpacity)
                },
            };

            // Here the easing shapes the whole cycle rather than each child. The repeat predicate
            // is evaluated when a cycle ends, and a true result starts another cycle.
            animation.Commit(
                _visualElement,
                _animationIdentifier,
                TimeBetweenFramesInMilis,
                AnimationCycleDurationInMillis,
                Easing,
                (v, c) => ResetOpacity(c),
                repeat);
        }

        /// <summary>
        /// An aborted flash restores full opacity, so the element is not left invisible or
        /// half-faded.
        /// </summary>
        private void ResetOpacity(bool canceled)
        {
            if (canceled)
                _visualElement.Opacity = fullOpacity;
        }

        /// <summary>
        ///     Aborts running animation.
        /// </summary>
        public void Abort()
        {
            _visualElement.AbortAnimation(_animationIdentifier);
        }
    }
}
