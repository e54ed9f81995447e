using System;
using System.Linq;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Layouts
{
    /// <summary>
    /// Lays its visible children out in equal cells, row by row, as many per row as fit.
    /// </summary>
    public class WrapLayout : Layout<View>
    {
        public static readonly BindableProperty ColumnSpacingProperty = BindableProperty.Create(nameof(ColumnSpacing), typeof(double), typeof(WrapLayout), 5.0,
            propertyChanged: (bindable, oldValue, newValue) => ((WrapLayout)bindable).InvalidateLayout());

        public static readonly BindableProperty RowSpacingProperty = BindableProperty.Create(nameof(RowSpacing), typeof(double), typeof(WrapLayout), 5.0,
            propertyChanged: (bindable, oldValue, newValue) => ((WrapLayout)bindable).InvalidateLayout());

        public double ColumnSpacing
        {
            get => (double)GetValue(ColumnSpacingProperty);
            set => SetValue(ColumnSpacingProperty, value);
        }

        public double RowSpacing
        {
            get => (double)GetValue(RowSpacingProperty);
            set => SetValue(RowSpacingProperty, value);
        }

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            LayoutData data = GetLayoutData(widthConstraint, heightConstraint);
            if (data.VisibleChildCount == 0)
                return new SizeRequest();

            var size = new Size(
                data.CellSize.Width * data.Columns + ColumnSpacing * (data.Columns - 1),
                data.CellSize.Height * data.Rows + RowSpacing * (data.Rows - 1));
            return new SizeRequest(size);
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            LayoutData data = GetLayoutData(width, height);
            if (data.VisibleChildCount == 0)
                return;

            int index = 0;
            foreach (View child in Children.Where(child => child.IsVisible))
            {
                int row = index / data.Columns;
                int column = index % data.Columns;
                var bounds = new Rectangle(
                    x + column * (data.CellSize.Width + ColumnSpacing),
                    y + row * (data.CellSize.Height + RowSpacing),
                    data.CellSize.Width,
                    data.CellSize.Height);
                LayoutChildIntoBoundingRegion(child, bounds);
                index++;
            }
        }

        private LayoutData GetLayoutData(double width, double height)
        {
            var visibleChildren = Children.Where(child => child.IsVisible).ToList();
            if (visibleChildren.Count == 0)
                return new LayoutData(0, Size.Zero, 0, 0);

            var cellSize = new Size();
            foreach (View child in visibleChildren)
            {
                SizeRequest request = child.Measure(double.PositiveInfinity, double.PositiveInfinity);
                cellSize = new Size(Math.Max(cellSize.Width, request.Request.Width), Math.Max(cellSize.Height, request.Request.Height));
            }

            int columns = double.IsPositiveInfinity(width) || cellSize.Width <= 0
                ? visibleChildren.Count
                : Math.Max(1, (int)((width + ColumnSpacing) / (cellSize.Width + ColumnSpacing)));
            columns = Math.Min(columns, visibleChildren.Count);
            int rows = (visibleChildren.Count + columns - 1) / columns;

            return new LayoutData(visibleChildren.Count, cellSize, rows, columns);
        }
    }
}
