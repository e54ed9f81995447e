/*
 * Decides whether to handle work offline, with or without an exception, either returning a bool or
 * throwing through the ThrowIf variants. It also throws for a bundle whose measurement timestamps
 * are inconsistent.
 */
using System;
using NIRS_brineLix_App.Models.Bundle;

namespace NIRS_brineLix_App.UX.Services.Offline
{
    public interface IOfflineProcessingChecker
    {
        bool HandleOffline();

        bool HandleOffline(Exception ex);

        void ThrowIfNotHandleOffline();

        void ThrowIfNotHandleOffline(Exception ex);

        void ThrowIfMeasurementTimestampInconsistent(NirsBundle bundle);
    }
}
