/*
 * A StackLayout that chooses its actual orientation on every measure pass, starting from a
 * preferred orientation. It measures each visible child with no constraints and adds up their
 * widths and heights. It leaves the preferred axis only when that sum overflows the preferred axis
 * and still fits the other one. The base StackLayout then measures with the chosen orientation.
 * Setting the preference invalidates the layout, so the choice is made again.
 */
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Layouts
{
    /// <summary>
    /// Immutable record of a grid-style layout result: the number of visible children, the size of
    /// each cell, and the row and column counts.
    /// </summary>
    internal struct LayoutData
    {
        public int VisibleChildCount { get; private set; }
        public Size CellSize { get; private set; }
        public int Rows { get; private set; }
        public int Columns { get; private set; }

        public LayoutData(int visibleChildCount, Size cellSize, int rows, int columns)
        {
            VisibleChildCount = visibleChildCount;
            CellSize = cellSize;
            Rows = rows;
            Columns = columns;
        }
    }

    public class WrapStackLayout : StackLayout
    {
        public StackOrientation OrientationPreference
        {
            get => (StackOrientation)GetValue(OrientationPreferenceProperty);
            set => SetValue(OrientationPreferenceProperty, value);
        }

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            double requiredWidth = 0;
            double requiredHeight = 0;
            foreach (View child in Children)
            {
                if (child.IsVisible)
                {
                    // Infinite constraints give each child's natural size. Hidden children add
                    // nothing to either sum.
                    SizeRequest sizeRequest = child.Measure(double.PositiveInfinity, double.PositiveInfinity);
                    requiredWidth += sizeRequest.Request.Width;
                    requiredHeight += sizeRequest.Request.Height;
                }
            }

            if (OrientationPreference == StackOrientation.Vertical)
            {
                // Example: the preference is Vertical and three children are each 50 wide and 100
                // tall, giving a width sum of 150 and a height sum of 300. With a 200 by 250
                // constraint, 300 > 250 and 150 <= 200, so the layout turns Horizontal. With a 400
                // height it stays Vertical. An infinite constraint never counts as overflowing.
                Orientation = requiredHeight > heightConstraint && requiredWidth <= widthConstraint ? StackOrientation.Horizontal : StackOrientation.Vertical;
            }
            else
            {
                // This mirrors the vertical case: the layout switches to Vertical only when the
                // widths overflow and the heights still fit.
                Orientation = requiredWidth > widthConstraint && requiredHeight <= heightConstraint ? StackOrientation.Vertical : StackOrientation.Horizontal;
            }

            return base.OnMeasure(widthConstraint, heightConstraint);
        }

        /// <summary>
        /// The default binding mode is TwoWay. The change callback invalidates the layout, so
        /// OnMeasure runs again with the new preference.
        /// </summary>
        public static readonly BindableProperty OrientationPreferenceProperty = BindableProperty.Create(
            nameof(OrientationPreference), typeof (StackOrientation), typeof (WrapStackLayout), null, BindingMode.TwoWay, null,
            (bindable, oldvalue, newvalue) => ((WrapStackLayout) bindable).InvalidateLayout());
    }
}
