/*
 * Validation attribute that accepts only ASCII letters, digits, whitespace, umlauts, ß, and the
 * characters - _ . and @; because of the * quantifier, an empty string passes.
 */
using NIRS_brineLix_Framework.Localization;
using System.ComponentModel.DataAnnotations;

namespace NIRS_brineLix_Framework.Validation
{
  public class GeneralIdentityRegExAttribute : RegularExpressionAttribute
  {
    public GeneralIdentityRegExAttribute() : base(@"^[-a-zA-Z0-9_\sÄÖÜäöüß.@]*$")
    {
      ErrorMessageResourceType = typeof(FrameworkResources);
      ErrorMessageResourceName = nameof(FrameworkResources.FRA9000_ModelValidationGeneralIdentityRegExViolation);
    }
  }
}
