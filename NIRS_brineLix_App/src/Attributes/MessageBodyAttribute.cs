/*
 * Tags a property or field with resource names, storing the params array exactly as passed to the
 * constructor.
 */
using System;

namespace NIRS_brineLix_App.Attributes
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class MessageBodyAttribute : Attribute
    {
        public MessageBodyAttribute(params string[] resourceNames)
        {
            ResourceNames = resourceNames;
        }

        public string[] ResourceNames { get; }
    }
}
