/*
 * Makes a VisualElement visible almost at once, holds it at full opacity for the cycle, and hides
 * it again at the very end, all as one Xamarin.Forms animation committed under a name unique to
 * this instance. Run builds two child animations on the element's Opacity and commits them.
 * IsRunning and Abort look up the same name, so they only see animations started by this instance.
 * Optional callbacks report the end of each fade and of the whole cycle.
 */
using System;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Animations
{
    public class FadeInOutAnimation
    {
        private const double relativeBeginOfFadeIn = 0.0;
        /// <summary>
        /// The fade-in takes the first 0.1% of the cycle: with the default 250 ms that is 0 to 0.25
        /// ms, so the element effectively appears immediately.
        /// </summary>
        private const double relativeFinishOfFadeIn = 0.001;

        /// <summary>
        /// In the same way the fade-out spans 249.75 to 250 ms by default.
        /// </summary>
        private const double relativeBeginOfFadeOut = 0.999;
        private const double relativeFinishOfFadeOut = 1.0;

        private const double noOpacity = 0.0;
        private const double fullOpacity = 1.0;

        private readonly VisualElement _visualElement;
        private readonly string _animationIdentifier;

        public uint AnimationCycleDurationInMillis { get; set; } = 250;
        public uint TimeBetweenFramesInMillis { get; set; } = 16;
        public Easing Easing { get; set; } = Easing.CubicInOut;

        /// <summary>
        ///     Initializes a new instance of the <see cref="FadeInOutAnimation" /> class.
        /// </summary>
        /// <param name="visualElement">Animated element</param>
        public FadeInOutAnimation(VisualElement visualElement)
        {
            _visualElement = visualElement;
            // A fresh GUID per instance keeps this animation's name apart from other animations
            // running on the same element.
            _animationIdentifier = Guid.NewGuid().ToString();
        }

        public bool IsRunning => _visualElement.AnimationIsRunning(_animationIdentifier);

        /// <summary>
        ///     Performs fade in and out animation.
        /// </summary>
        /// <param name="fadeInFinished">Callback called after fade in finishes</param>
        /// <param name="fadeOutFinished">Callback called after fade out finishes</param>
        /// <param name="animationFinished">Callback called when whole animation finishes</param>
        public void Run(
            Action fadeInFinished = null,
            Action fadeOutFinished = null,
            Action animationFinished = null)
        {
            var animation = new Animation
            {
                {
                    relativeBeginOfFadeIn,
                    relativeFinishOfFadeIn,
                    new Animation(
                        v => _visualElement.Opacity = v,
                        noOpacity,
                        fullOpacity,
                        Easing,
                        fadeInFinished)
                },
                {
                    relativeBeginOfFadeOut,
                    relativeFinishOfFadeOut,
                    new Animation(
                        v => _visualElement.Opacity = v,
                        fullOpacity,
                        noOpacity,
                        Easing,
                        fadeOutFinished)
                },
            };

            // The easing is applied to each child fade, so the commit itself gets none.
            animation.Commit(
                _visualElement,
                _animationIdentifier,
                TimeBetweenFramesInMillis,
                AnimationCycleDurationInMillis,
                null,
                (_, canceled) =>
                {
                    // An aborted run leaves the element hidden, and animationFinished still runs
                    // whether or not the run was canceled.
                    if (canceled)
                        _visualElement.Opacity = noOpacity;

                    animationFinished?.Invoke();
                });
        }

        /// <summary>
        ///     Aborts running animation.
        /// </summary>
        public bool Abort()
        {
            return _visualElement.AbortAnimation(_animationIdentifier);
        }
    }
}
