/*
 * Label whose measuring returns a zero size instead of throwing when an ObjectDisposedException
 * occurs, so a layout pass over a label whose native resources are gone can still complete.
 */
using System;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Controls
{
    /// <inheritdoc />
    public class SecureLabel : Label
    {
        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            try
            {
                return base.OnMeasure(widthConstraint, heightConstraint);
            }
            catch (ObjectDisposedException)
            {
                return new SizeRequest(Size.Zero);
            }
        }
    }
}
