/*
 * Reads a page's BindingContext. The generic method casts with as, so an unset context and a
 * context of another type both give null. GetTypeOfBindingContext returns the runtime type, or
 * null when no context is set.
 */
using System;
using NIRS_brineLix_App;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Extensions
{
    public static class PageExtensions
    {
        public static T GetBindingContextAs<T>(this Page @this) where T : class
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));

            return @this.BindingContext as T;
        }

        public static Type GetTypeOfBindingContext(this Page @this)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));

            return @this.BindingContext?.GetType();
        }
    }
}
