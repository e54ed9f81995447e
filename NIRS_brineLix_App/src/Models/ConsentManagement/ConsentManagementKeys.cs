/*
 * String key constants. All values are PascalCase except IsReadOnly, whose value "isReadOnly"
 * starts in lowercase, so case-sensitive lookups must use the constant.
 */
namespace NIRS_brineLix_App.Models.ConsentManagement
{
    public static class ConsentManagementKeys
    {
        public const string CustomGroupId = "CustomGroupId";

        public const string Parent = "Parent";

        public const string GroupName = "GroupName";

        public const string IsReadOnly = "isReadOnly";

        public const string Status = "Status";

        public const string SdkId = "SdkId";

        public const string Name = "Name";
    }
}
