/*
 * Carries a success flag and a bundle collection for events about several bundles. Both are set
 * once in the constructor, and the collection is stored without a null check.
 */
using System;
using NIRS_brineLix_App.UX.Models.Bundle;

namespace NIRS_brineLix_App.UX.Events.Bundle
{
    public class BundlesEventArgs : System.EventArgs
    {
        public BundlesEventArgs(bool success, BundleCollection bundles)
        {
            Success = success;
            Bundles = bundles;
        }

        public bool Success { get; }
        public BundleCollection Bundles { get; }
    }
}
