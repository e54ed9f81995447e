/*
 * Creates the page for a view model by naming convention, mapping each view model type to a view
 * type in the same assembly and building it by reflection.
 */
using Xamarin.Forms;
using System;
using NIRS_brineLix_Mobile.ViewModels.Base;
using System.Reflection;

namespace NIRS_brineLix_Mobile.Services.Page
{
  public class PageService : IPageService
  {
    public Xamarin.Forms.Page CreatePageFor<T>() where T : ViewModelBase
    {
      Type GetViewTypeForViewModel()
      {
        // Replaces every occurrence, including namespace segments, so X.ViewModels.HomeViewModel
        // becomes X.Views.HomeView.
        var viewModelName = typeof(T).FullName.Replace("ViewModel", "View");

        var assemblyName = typeof(T).GetTypeInfo().Assembly.FullName;

        return Type.GetType(viewModelName + ", " + assemblyName);
      }

      var pageType = GetViewTypeForViewModel();

      if (pageType == null) throw new ArgumentException($"Cannot locate page type for {typeof(T)}");

      // The view type needs a public parameterless constructor and must derive from Page, or this
      // line throws.
      return (Xamarin.Forms.Page)Activator.CreateInstance(pageType);
    }
  }
}
