/*
 * Validates an object and, when it fails, tells the user why in a message dialog before returning
 * the outcome.
 */
using NIRS_brineLix_App;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Message;
using NIRS_brineLix_App.UX.Services.UserInteraction;
using NIRS_brineLix_Mobile.Models.Validation;
using System.Linq;
using System.Threading.Tasks;

namespace NIRS_brineLix_Mobile.Services.Validation
{
  public class ValidatableObjectHandler : IValidatableObjectHandler
  {
    private readonly IUserInteractionService _userInteractionService;

    public ValidatableObjectHandler(IUserInteractionService userInteractionService)
    {
      _userInteractionService = userInteractionService;
    }

    public async Task<bool> ShowDialogIfInvalid<T>(IValidatableObject<T> validatableObject)
    {
      // A null argument throws here, before Validate is ever called.
      Preconditions.ThrowIfNull(validatableObject, nameof(validatableObject));

      if (!validatableObject.Validate())
      {
        // Only the first error message is shown; if the list is empty, the general
        // invalid-settings text is used instead.
        var errorText = validatableObject.ErrorMessages.FirstOrDefault() ?? AppResources.SettingsInvalidMessage;

        // Awaiting keeps the caller from going on until the user has dismissed the message.
        await _userInteractionService.ShowMessage(new Message(AppResources.SettingsInvalidTitle, errorText), UserOption.Continue);
      }

      // This reads IsValid after validation rather than reusing the result of Validate.
      return validatableObject.IsValid;
    }
  }
}
