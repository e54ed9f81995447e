/*
 * Required-value check whose failure message comes from the framework's FRA9001 resource instead
 * of the default text.
 */
using NIRS_brineLix_Framework.Localization;
using System.ComponentModel.DataAnnotations;

namespace NIRS_brineLix_Framework.Validation
{
  public class RequiredPropertyAttribute : RequiredAttribute
  {
    public RequiredPropertyAttribute()
    {
      ErrorMessageResourceType = typeof(FrameworkResources);
      ErrorMessageResourceName = nameof(FrameworkResources.FRA9001_ModelValidationRequired);
    }
  }
}
