using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Controls
{
    /// <summary>
    /// A progress bar that animates to CurrentCount / TotalCount whenever either count changes.
    /// </summary>
    public class AnimatedProgressBar : AppProgressBar
    {
        #region Bindable Properties

        /// <summary>
        ///     Identifies the <see cref="AnimationDuration"/> bindable property.
        /// </summary>
        public static readonly BindableProperty AnimationDurationProperty =
            BindableProperty.Create(
                nameof(AnimationDuration),
                typeof(uint),
                typeof(AnimatedProgressBar),
                null,
                BindingMode.TwoWay,
                null, null, null, null, null
            );

        /// <summary>
        ///     Identifies the <see cref="CurrentCount"/> bindable property.
        /// </summary>
        public static readonly BindableProperty CurrentCountProperty =
            BindableProperty.Create(
                nameof(CurrentCount),
                typeof(int),
                typeof(AnimatedProgressBar),
                null,
                BindingMode.TwoWay,
                null, OnCountPropertyChanged,
                null, null, null
            );

        /// <summary>
        ///     Identifies the <see cref="TotalCount"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TotalCountProperty =
            BindableProperty.Create(
                nameof(TotalCount),
                typeof(int),
                typeof(AnimatedProgressBar),
                1,
                BindingMode.TwoWay,
                ValidateTotalCountValue,
                OnCountPropertyChanged,
                null, null, null
            );

        #endregion

        #region Properties

        /// <summary>
        ///     The duration of the animation
        /// </summary>
        public uint AnimationDuration
        {
            // Passed to ProgressTo as the animation length in milliseconds.
            get => (uint)GetValue(AnimationDurationProperty);
            set => SetValue(AnimationDurationProperty, value);
        }

        /// <summary>
        ///     The amount of scans already done
        /// </summary>
        public int CurrentCount
        {
            get => (int)GetValue(CurrentCountProperty);
            set => SetValue(CurrentCountProperty, value);
        }

        /// <summary>
        ///     Total amount of scans planed
        /// </summary>
        public int TotalCount
        {
            get => (int)GetValue(TotalCountProperty);
            set => SetValue(TotalCountProperty, value);
        }

        #endregion

        /// <summary>
        /// Rejects zero and negative totals, so the division in SetMultiScanProgress never divides
        /// by zero. A rejected value leaves the previous total, starting at 1, in place.
        /// </summary>
        private static bool ValidateTotalCountValue(BindableObject bindable, object value)
        {
            return int.TryParse(value.ToString(), out int totalCountValue) && totalCountValue > 0;
        }

        /// <summary>
        ///     To handle the changing on the property <see cref="CurrentCountProperty" /> and <see cref="TotalCountProperty" />.
        /// </summary>
        private static void OnCountPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Render the progress bar on the UI interface
            Device.BeginInvokeOnMainThread(((AnimatedProgressBar)bindable).SetMultiScanProgress);
        }

        /// <summary>
        ///     Rendering a progress bar where the current progress deontated by the animated number of actual scan count
        ///     devided by the total scan amount.
        /// </summary>
        private void SetMultiScanProgress()
        {
            // Integer counts are widened first: 3 of 4 scans gives 0.75, not 0.
            double progressValue = CurrentCount / (double) TotalCount;
            // Only if the progress renders from start to finish it should render in animation.
            if (Progress < progressValue)
            {
                // Forward progress animates from the bar's current value.
                ProgressTo(progressValue, AnimationDuration, Easing.Linear);
            }
            else
            {
                // Reset to 0 (without animation), just to be sure that the progress to have correct render from 0 (zero)
                // to its maximum scans (In this case is full 100%).
                Progress = 0;
                // Equal or lower progress restarts from 0, so setting the same count again replays
                // the full animation.
                ProgressTo(progressValue, AnimationDuration, Easing.Linear);
            }
        }
    }
}
