/*
 * Creates the Xamarin.Forms page for a view model type T. Page is written in full because the
 * enclosing namespace is itself named Page.
 */
using Xamarin.Forms;
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.Services.Page
{
    public interface IPageService
    {
        Xamarin.Forms.Page CreatePageFor<T>()
            where T : ViewModelBase;
    }
}
