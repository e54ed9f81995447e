/*
 * Code-behind for a compiled-XAML page built on AppBarContentPage, whose constructor only loads
 * its markup.
 */
using System.Reactive.Disposables;
using System.Runtime.CompilerServices;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_Mobile.Pages;
using NIRS_brineLix_Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UseCaseMetadataView : AppBarContentPage
	{
		public UseCaseMetadataView()
		{
			// Builds the controls declared in XAML; named elements stay null until this runs.
			InitializeComponent();
		}
	}
}
