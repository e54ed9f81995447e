/*
 * Turns a SelectionChangedEventArgs into a NotifyCollectionChangedEventArgs by comparing how many
 * items the previous and current selections hold, and reports the items that differ.
 */
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Converters.Common
{
    public class SelectionChangedToNotifyCollectionChangedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is SelectionChangedEventArgs eventArgs))
            {
                throw new ArgumentException($"Parameter {nameof(value)} must be of type {typeof(SelectionChangedEventArgs)}", nameof(value));
            }

            if (eventArgs.CurrentSelection.Count > eventArgs.PreviousSelection.Count)
            {
                // Except is a set difference with default equality, so duplicates collapse.
                // Example: previous [A], current [A, B] yields Add with [B].
                var added = eventArgs.CurrentSelection.Except(eventArgs.PreviousSelection).ToList();
                return new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, added);
            }
            else if (eventArgs.CurrentSelection.Count < eventArgs.PreviousSelection.Count)
            {
                // Example: previous [A, B], current [B] yields Remove with [A].
                var removed = eventArgs.PreviousSelection.Except(eventArgs.CurrentSelection).ToList();
                return new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removed);
            }
            else
            {
                // Equal counts give Reset with no items, even when the selection moved from A to
                // B.
                return new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
