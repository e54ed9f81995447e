/*
 * Parameterless marker attribute that may be applied only to properties.
 */
using System;

namespace NIRS_brineLix_App.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class EncryptedAttribute : Attribute
    {
        public EncryptedAttribute()
        {

        }
    }
}
