/*
 * Fluent helpers that place views into a Xamarin.Forms Grid and append row definitions, each
 * returning the same grid so that calls can be chained. The span overload sets the attached span
 * properties and then delegates to the basic overload, which sets the column and row and adds the
 * child.
 */
using NIRS_brineLix_App;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Extensions
{
    public static class GridExtensions
    {
        /// <summary>
        /// Column and row default to 0, so AddItem(grid, view) puts the view in the top-left cell.
        /// Both attached properties are set before the child is added to the grid.
        /// </summary>
        public static Grid AddItem(this Grid @this, View item, int column = 0, int row = 0)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            Preconditions.ThrowIfNull(item,  nameof(item));
            Preconditions.ThrowIfIntIsNegative(column, nameof(column));
            Preconditions.ThrowIfIntIsNegative(row,    nameof(row));

            Grid.SetColumn(item, column);
            Grid.SetRow(item,    row);

            @this.Children.Add(item);
            return @this;
        }

        /// <summary>
        /// Spans must be at least 1 and rowSpan defaults to 1, so AddItem(grid, view, 0, 2, 3)
        /// covers columns 0 to 2 of row 2.
        /// </summary>
        public static Grid AddItem(this Grid @this, View item, int column, int row, int columnSpan, int rowSpan = 1)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            Preconditions.ThrowIfNull(item,  nameof(item));
            Preconditions.ThrowIfIntIsNegative(column, nameof(column));
            Preconditions.ThrowIfIntIsNegative(row,    nameof(row));
            Preconditions.ThrowIfIntIsNonPositive(columnSpan, nameof(columnSpan));
            Preconditions.ThrowIfIntIsNonPositive(rowSpan,    nameof(rowSpan));

            Grid.SetColumnSpan(item, columnSpan);
            Grid.SetRowSpan(item,    rowSpan);

            return AddItem(@this, item, column, row);
        }

        public static Grid AddAutoHeightRow(this Grid @this)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));

            // An Auto row takes the height of its tallest content.
            @this.RowDefinitions.Add(new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)});
            return @this;
        }

        public static Grid AddStarHeightRow(this Grid @this)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));

            // A star row of weight 1 shares the leftover height equally with the other weight-1
            // star rows.
            @this.RowDefinitions.Add(new RowDefinition {Height = new GridLength(1, GridUnitType.Star)});
            return @this;
        }
    }
}
