/*
 * Builds the views for result display items. Each item becomes a horizontal StackLayout of a key
 * label and a value label, whose spans carry the item's result styles. AddResultViews walks an
 * item array and passes each shown item's view, with its array index, to the caller's action.
 */
using System;
using NIRS_brineLix_App;
using NIRS_brineLix_App.Models.DisplayTemplate.ResultDisplay;
using NIRS_brineLix_Mobile.Controls;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Extensions
{
    public static class ResultDisplayItemExtension
    {
        public static void AddResultViews(this ResultDisplayItem[] @this, Action<View, int> action, bool layoutAlwaysLeft = true)
        {
            Preconditions.ThrowIfNull(@this,  nameof(@this));
            Preconditions.ThrowIfNull(action, nameof(action));

            // The column is the array index, so skipped items leave gaps: items [a, null, c] call
            // the action with columns 0 and 2.
            for (var column = 0; column < @this.Length; column++)
            {
                ResultDisplayItem resultDisplayItem = @this[column];

                if (resultDisplayItem is null || !resultDisplayItem.ValueStyle.Show)
                {
                    continue;
                }

                // The single-item flag counts the whole array length, including null or hidden
                // entries.
                StackLayout resultStackLayout = GetResultView(resultDisplayItem, @this.Length == 1, layoutAlwaysLeft);

                action(resultStackLayout, column);
            }
        }

        public static StackLayout GetResultView(this ResultDisplayItem @this, bool isSingleItem, bool layoutAlwaysLeft)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));

            // A null separator becomes one space and a blank or whitespace separator is kept as it
            // is; any other separator is padded, so ":" becomes " : " and "" stays "".
            var separator = string.IsNullOrWhiteSpace(@this.Separator) ? @this.Separator ?? " " : " " + @this.Separator + " ";
            // Without left-aligned layout the separator is dropped entirely.
            separator = layoutAlwaysLeft ? separator : "";

            // When an item has no key style, the key is drawn with the value style and shown or
            // hidden according to it.
            NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle.ResultStyle keyResultStyle = @this.KeyStyle ?? @this.ValueStyle;

            var keyLabel = new SecureLabel {HorizontalOptions = LayoutOptions.Start}.AssignFormattedText();

            // Left mode aligns the value at the start. Otherwise the value is pushed to the end,
            // except for a lone item with a hidden key, which is centred.
            var layoutOptions = LayoutOptions.EndAndExpand;
            if (layoutAlwaysLeft)
            {
                layoutOptions = LayoutOptions.Start;
            }
            else if (isSingleItem && !keyResultStyle.Show)
            {
                layoutOptions = LayoutOptions.CenterAndExpand;
            }
            
            var valueLabel = new SecureLabel {HorizontalOptions = layoutOptions}.AssignFormattedText();

            // A hidden key still leaves an empty key label in the layout, since the label is added
            // either way.
            if (keyResultStyle.Show)
            {
                // ReSharper disable once PossibleNullReferenceException
                keyLabel.AddSpan(new Span().ApplyResultStyle(keyResultStyle).SetText(@this.KeyText))
                        .AddSpan(new Span().ApplyResultStyle(keyResultStyle).SetText(separator));
            }

            valueLabel.AddSpan(new Span().ApplyResultStyle(@this.ValueStyle).SetText(@this.ValueText));

            var stackLayout = new StackLayout {Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand};
            // ReSharper disable once PossibleNullReferenceException
            stackLayout.Children.Add(keyLabel);
            stackLayout.Children.Add(valueLabel);

            return stackLayout;
        }
    }
}
