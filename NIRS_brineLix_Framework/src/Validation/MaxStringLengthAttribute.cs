/*
 * String length limit whose error message comes from the framework's FRA9002 resource instead of
 * the default text.
 */
using NIRS_brineLix_Framework.Localization;
using System.ComponentModel.DataAnnotations;

namespace NIRS_brineLix_Framework.Validation
{
  public class MaxStringLengthAttribute : StringLengthAttribute
  {
    public MaxStringLengthAttribute(int length) : base(length)
    {
      ErrorMessageResourceType = typeof(FrameworkResources);
      ErrorMessageResourceName = nameof(FrameworkResources.FRA9002_ModelValidationStringLength);
    }
  }
}
