/*
 * Exposes a single version string for the hardware abstraction.
 */
using System;

namespace NIRS_brineLix_App.Models.HardwareAbstraction
{
    public interface IHardwareAbstractionInfo
    {
        string Version { get; }
    }
}
