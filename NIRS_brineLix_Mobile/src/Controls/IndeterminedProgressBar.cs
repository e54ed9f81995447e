/*
 * Progress bar that shows endless activity by filling from 0 to 1 over and over while IsRunning
 * and IsVisible are both true. After each fill the bar and progress colours are swapped and
 * progress drops to 0, so the next fill sweeps in the other colour over the previous one. Its own
 * BarColor and ProgressColor hide the base ones and are copied to them according to the current
 * swap state. StartAnimation runs on changes of IsRunning or IsVisible, and a flag under a lock
 * keeps only one loop running at a time.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Controls
{
    /// <inheritdoc />
    public class IndeterminedProgressBar : AppProgressBar
    {
        #region Fields

        /// <summary>
        /// True while an animation loop is active; read and written only inside _lock.
        /// </summary>
        private bool _isRunning;
        /// <summary>
        /// True when the base colours currently hold the swapped pair, i.e. the base bar shows
        /// ProgressColor and the base progress shows BarColor.
        /// </summary>
        private bool _isSwapped;
        private readonly object _lock = new object();

        #endregion

        #region Properties

        /// <summary>
        /// Length of one fill from 0 to 1 in milliseconds, as passed to ProgressTo.
        /// </summary>
        public static readonly BindableProperty AnimationDurationProperty = BindableProperty.Create(
            nameof(AnimationDuration),
            typeof(uint),
            typeof(IndeterminedProgressBar),
            null,
            BindingMode.TwoWay);

        public static readonly BindableProperty BarColorProperty = BindableProperty.Create(
            nameof(BarColor),
            typeof(Color),
            typeof(IndeterminedProgressBar),
            Color.Default,
            BindingMode.TwoWay,
            propertyChanged: OnBarColorPropertyChanged);

        public static readonly BindableProperty IsRunningProperty = BindableProperty.Create(
            nameof(IsRunning),
            typeof(bool),
            typeof(IndeterminedProgressBar),
            null,
            BindingMode.TwoWay);

        public static readonly BindableProperty ProgressColorProperty = BindableProperty.Create(
            nameof(ProgressColor),
            typeof(Color),
            typeof(IndeterminedProgressBar),
            Color.Default,
            BindingMode.TwoWay,
            propertyChanged: OnProgressColorPropertyChanged);

        #endregion

        #region Constructor

        public IndeterminedProgressBar()
        {
            PropertyChanged += IndeterminedProgressBar_PropertyChanged;
        }

        #endregion

        #region Event handlers

        private void IndeterminedProgressBar_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == IsRunningProperty.PropertyName || e.PropertyName == IsVisibleProperty.PropertyName)
            {
                StartAnimation();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// A colour change while swapped goes to the base progress colour rather than the base bar
        /// colour, so the change shows in the slot the colour currently occupies.
        /// </summary>
        private static void OnBarColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var p = (IndeterminedProgressBar)bindable;

            if (p._isSwapped)
            {
                ((ProgressBar)p).ProgressColor = p.BarColor;
                return;
            }

            ((AppProgressBar)p).BarColor = p.BarColor;
        }

        private static void OnProgressColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var p = (IndeterminedProgressBar)bindable;

            if (p._isSwapped)
            {
                ((AppProgressBar)p).BarColor = p.ProgressColor;
                return;
            }

            ((ProgressBar)p).ProgressColor = p.ProgressColor;
        }

        private void StartAnimation()
        {
            lock (_lock)
            {
                // RunAnimation sets _isRunning before its first await, and since the lock can be
                // re-entered on the same thread, it is already true when this lock is released, so
                // a second trigger cannot start a second loop.
                if (IsVisible && IsRunning && !_isRunning)
                {
                    RunAnimation();
                }
            }
        }

        private async Task RunAnimation()
        {
            lock (_lock)
            {
                _isRunning = true;
            }

            // Both conditions are re-checked only after each fill finishes, so stopping takes
            // effect at the end of the current sweep.
            while (IsVisible && IsRunning)
            {
                await ProgressTo(1, AnimationDuration, Easing.Linear);
                // Example: BarColor grey, ProgressColor blue; the first sweep is blue over grey,
                // after Swap the base bar is blue and progress grey, so the second sweep is grey
                // over blue.
                Swap();
            }

            // Restores the unswapped colours and empty progress so a later start begins from a
            // known state.
            Reset();

            lock (_lock)
            {
                _isRunning = false;
            }
        }

        private void Swap()
        {
            base.BarColor = _isSwapped ? BarColor : ProgressColor;
            Progress = 0;
            base.ProgressColor = _isSwapped ? ProgressColor : BarColor;
            _isSwapped = !_isSwapped;
        }

        private void Reset()
        {
            base.BarColor = BarColor;
            Progress = 0;
            base.ProgressColor = ProgressColor;
            _isSwapped = false;
        }


        #endregion

        #region Register Getters Setters

        public uint AnimationDuration
        {
            get => (uint)GetValue(AnimationDurationProperty);
            set => SetValue(AnimationDurationProperty, value);
        }

        public new Color BarColor
        {
            get => (Color)GetValue(BarColorProperty);
            set => SetValue(BarColorProperty, value);
        }

        public bool IsRunning
        {
            get => (bool)GetValue(IsRunningProperty);
            set => SetValue(IsRunningProperty, value);
        }

        public new Color ProgressColor
        {
            get => (Color)GetValue(ProgressColorProperty);
            set => SetValue(ProgressColorProperty, value);
        }

        #endregion
    }
}
