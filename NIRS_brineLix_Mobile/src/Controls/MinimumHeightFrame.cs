/*
 * Frame that never measures shorter than MinimumHeight. The height is raised to the minimum in
 * both the requested and the minimum size, while widths pass through unchanged, and changing
 * MinimumHeight forces a new measure so the layout picks it up.
 */
using System;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Controls
{
    public class MinimumHeightFrame : Frame
    {
        #region Properties

        public static readonly BindableProperty MinimumHeightProperty = BindableProperty.Create(
            nameof(MinimumHeight),
            typeof(double),
            typeof(MinimumHeightFrame),
            null,
            BindingMode.TwoWay,
            propertyChanged: OnMinimumHeightPropertyChanged);

        public double MinimumHeight
        {
            get => (double)GetValue(MinimumHeightProperty);
            set => SetValue(MinimumHeightProperty, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Without invalidation the old measured size would stay in use until something else
        /// triggered a layout pass.
        /// </summary>
        private static void OnMinimumHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((MinimumHeightFrame)bindable).InvalidateMeasure();
        }

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            var sizeRequest = base.OnMeasure(widthConstraint, heightConstraint);

            // Example: with MinimumHeight 60, a content request of 40 becomes 60 and a request of
            // 80 stays 80.
            return new SizeRequest
            {
                Request = new Size
                {
                    Height = Math.Max(sizeRequest.Request.Height, MinimumHeight),
                    Width = sizeRequest.Request.Width
                },
                Minimum = new Size
                {
                    Height = Math.Max(sizeRequest.Minimum.Height, MinimumHeight),
                    Width = sizeRequest.Minimum.Width
                }
            };
        }

        #endregion
    }
}
