/*
 * Reads data off ErrorIdentifier enum members: a code from the member name, and resource names
 * from attributes on the member's field.
 */
using System.Reflection;
using NIRS_brineLix_App.Attributes;
using NIRS_brineLix_App.Extensions;

namespace NIRS_brineLix_App.Models.Error
{
    public static class ErrorIdentifierExtensions
    {
        public static string GetCode(this ErrorIdentifier @this)
        {
            // The code is the text before the first underscore, e.g. a member named X12_Timeout
            // gives X12; a name without an underscore is returned whole.
            return @this.ToString().Split('_')[0];
        }

        public static string GetSubjectResourceName(this ErrorIdentifier @this)
        {
            var fieldInfo = @this.GetFieldInfo();
            // Null when the field or the attribute is missing.
            return fieldInfo?.GetCustomAttribute<MessageSubjectAttribute>()?.ResourceName;
        }

        public static string[] GetBodyResourceNames(this ErrorIdentifier @this)
        {
            var fieldInfo = @this.GetFieldInfo();
            return fieldInfo?.GetCustomAttribute<MessageBodyAttribute>()?.ResourceNames;
        }
    }
}
