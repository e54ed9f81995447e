/*
 * Carries the success flag of a bundle event and an optional bundle that defaults to null, so
 * handlers must check Bundle before using it.
 */
using System;
using NIRS_brineLix_App.Models.Bundle;

namespace NIRS_brineLix_App.UX.Events.Bundle
{
    public class BundleEventArgs : System.EventArgs
    {
        public BundleEventArgs(bool success, NirsBundle bundle = null)
        {
            Success = success;
            Bundle = bundle;
        }

        public bool Success { get; }
        public NirsBundle Bundle { get; }
    }
}
