/*
 * Fluent helper that rejects null arguments, sets the binding on the object and returns the same
 * object so that construction and binding can be chained in one expression.
 */
using NIRS_brineLix_App;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Extensions
{
    public static class BindableObjectExtensions
    {
        public static T Bind<T>(this T @this, BindableProperty targetProperty, BindingBase binding)
            where T : BindableObject
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            Preconditions.ThrowIfNull(targetProperty, nameof(targetProperty));
            Preconditions.ThrowIfNull(binding, nameof(binding));

            @this.SetBinding(targetProperty, binding);

            return @this;
        }
    }
}
