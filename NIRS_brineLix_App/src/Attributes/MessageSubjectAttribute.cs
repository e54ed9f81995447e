/*
 * Tags a property or field with one resource name, which the constructor stores as given, with no
 * validation.
 */
using System;

namespace NIRS_brineLix_App.Attributes
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class MessageSubjectAttribute : Attribute
    {
        public MessageSubjectAttribute(string resourceName)
        {
            ResourceName = resourceName;
        }

        public string ResourceName { get; }
    }
}
