/*
 * Maps Left and Right key presses to the commands of the page's previous and next buttons, and at
 * construction passes the view model's details content provider to the item template of the
 * scorings list.
 */
using System.Windows.Input;
using NIRS_brineLix_App.Models.DisplayTemplate.ResultDisplay;
using NIRS_brineLix_Mobile.Events.Keyboard;
using NIRS_brineLix_Mobile.Extensions;
using NIRS_brineLix_Mobile.Models.Keyboard;
using NIRS_brineLix_Mobile.Pages;
using NIRS_brineLix_Mobile.Services.Keyboard;
using NIRS_brineLix_Mobile.Templates.ContentViews;
using NIRS_brineLix_Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Key = NIRS_brineLix_Mobile.Models.Keyboard.Key;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UseCaseDetailsView : AppBarContentPage
    {
        public UseCaseDetailsView()
        {
            InitializeComponent();

            KeyPressed+= UseCaseDetailsView_KeyPressed;
            
            // Must follow InitializeComponent, which creates the scorings control this method
            // changes.
            SetContentProviderForScoringDetails();
        }

        private void UseCaseDetailsView_KeyPressed(object sender, KeyPressedEventArgs e)
        {
            if (e.Key == Key.Left)
                ExecuteButtonCommand(previousButton);

            if (e.Key == Key.Right)
                ExecuteButtonCommand(nextButton);
        }

        /// <summary>
        /// The key press runs the same command and parameter as tapping the button, and CanExecute
        /// is checked first so the key does nothing whenever the command reports it cannot run.
        /// </summary>
        private void ExecuteButtonCommand(Button button)
        {
            var command = button.Command;
            var parameter = button.CommandParameter;

            if (command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }

        private void SetContentProviderForScoringDetails()
        {
            IResultDisplayContentProvider? detailsContentProvider = this.GetBindingContextAs<UseCaseDetailsViewModel>().DisplayTemplate?.DetailsContentProvider;
            
            // Values set on the template are applied to each view it creates; when no provider
            // exists, the template keeps its defaults.
            if (detailsContentProvider != null)
                scorings.ItemTemplate.Values.Add(ScoringDetails.ResultDisplayContentProviderProperty, detailsContentProvider);
        }
    }
}
