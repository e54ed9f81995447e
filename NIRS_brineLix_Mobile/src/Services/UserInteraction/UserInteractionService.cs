/*
 * Shows alerts, yes/no decisions and action-sheet selections on whatever page is currently the
 * main page. Each dialog is started on the UI thread and awaited, so callers resume only after the
 * user answers. The selection methods pass the text of the option values to the platform and
 * convert the chosen text back into a typed result through the selection object.
 */
using System.Linq;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Message;
using NIRS_brineLix_App.Models.Selection;
using NIRS_brineLix_App.UX.Services.UserInteraction;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Services.UserInteraction
{
  public class UserInteractionService : IUserInteractionService
  {
    #region IUserInteractionService

    public Task ShowMessage(Message message, UserOption continueOption)
    {
      // The text of the continue option becomes the single button label.
      return Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage?.DisplayAlert(message.Subject, message.Body, continueOption.ToString()));
    }

    public Task<bool> ShowDecision(Message message, UserOption acceptOption, UserOption cancelOption)
    {
      // Yields true when the accept button is pressed and false for the cancel button.
      return Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage?.DisplayAlert(message.Subject, message.Body, acceptOption.ToString(), cancelOption.ToString()));
    }

    public async Task<SelectionResult<T>> ShowSelectionOptions<T>(string subject, StringBasedSelection<T> selection) where T : class
    {
      // No cancel or destruction button is offered, so the only buttons are the selection's item
      // texts.
      var selectedString = await Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage?.DisplayActionSheet(subject, null, null, selection.Items.Values.ToArray()));

      // The returned button text is turned back into the matching item by the selection itself.
      return selection.GetResultFor(selectedString);
    }

    public async Task<SelectionResult<T>> ShowSelectionOptions<T>(string subject, UserOption cancelOption, CancelableStringBasedSelection<T> selection) where T : class
    {
      // The cancel button label comes from the selection's CancelText; the cancelOption argument
      // is not used here.
      var selectedString = await Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage?.DisplayActionSheet(subject, selection.CancelText, null, selection.Items.Values.ToArray()));

      return selection.GetResultFor(selectedString);
    }

    #endregion
  }
}
